// Stand-in for the platform's ATM strategies: an entry order managed by a template's stop and target, apart
// from the strategy's own position. Templates are plain text files in the start program's --atm-templates
// folder, NAME.txt with the lines Quantity=, StopLossTicks= and ProfitTargetTicks=.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using NinjaTrader.Cbi;

namespace NinjaTrader.NinjaScript
{
	public abstract partial class StrategyBase
	{
		class AtmStrategy
		{
			public Order Entry;
			public double StopLossTicks, ProfitTargetTicks;
			public int Quantity;
			public bool IsLong { get { return Entry.OrderAction == OrderAction.Buy; } }
		}

		readonly Dictionary<string, AtmStrategy> atmStrategies = new Dictionary<string, AtmStrategy>();
		readonly Dictionary<string, Order> atmEntries = new Dictionary<string, Order>();

		public string GetAtmStrategyUniqueId()
		{
			return Guid.NewGuid().ToString("N");
		}

		/// <summary>An unknown template answers the callback with an error and places nothing.</summary>
		public void AtmStrategyCreate(OrderAction action, OrderType orderType, double limitPrice, double stopPrice, TimeInForce timeInForce, string orderId, string strategyTemplateName, string atmStrategyId, Action<ErrorCode, string> callback)
		{
			string file = Run.AtmTemplates == null ? null : Path.Combine(Run.AtmTemplates, strategyTemplateName + ".txt");
			if (file == null || !File.Exists(file))
			{
				Run.Event("ATM template '" + strategyTemplateName + "' not found");
				callback(ErrorCode.UnknownAtmTemplate, atmStrategyId);
				return;
			}
			var template = File.ReadAllLines(file).Select(l => l.Split('=')).Where(f => f.Length == 2).ToDictionary(f => f[0].Trim(), f => double.Parse(f[1], CultureInfo.InvariantCulture));
			var atm = new AtmStrategy { StopLossTicks = template["StopLossTicks"], ProfitTargetTicks = template["ProfitTargetTicks"] };
			atm.Entry = Submit(action, orderType, (int)template["Quantity"], orderType == OrderType.StopMarket ? stopPrice : limitPrice, strategyTemplateName, "", null, atm);
			atmStrategies[atmStrategyId] = atm;
			atmEntries[orderId] = atm.Entry;
			callback(ErrorCode.NoError, atmStrategyId);
		}

		/// <summary>Average fill price, filled quantity and state of the entry; empty for an unknown order id.</summary>
		public string[] GetAtmStrategyEntryOrderStatus(string orderId)
		{
			if (!atmEntries.TryGetValue(orderId, out var entry))
				return new string[0];
			return new[] { entry.AverageFillPrice.ToString(CultureInfo.InvariantCulture), entry.Filled.ToString(CultureInfo.InvariantCulture), entry.OrderState.ToString() };
		}

		public MarketPosition GetAtmStrategyMarketPosition(string atmStrategyId)
		{
			var atm = Atm(atmStrategyId);
			return atm == null || atm.Quantity == 0 ? MarketPosition.Flat : atm.IsLong ? MarketPosition.Long : MarketPosition.Short;
		}

		public int GetAtmStrategyPositionQuantity(string atmStrategyId)
		{
			return Atm(atmStrategyId)?.Quantity ?? 0;
		}

		public double GetAtmStrategyPositionAveragePrice(string atmStrategyId)
		{
			var atm = Atm(atmStrategyId);
			return atm == null || atm.Quantity == 0 ? 0 : atm.Entry.AverageFillPrice;
		}

		/// <summary>In currency: points from the average price to the last close, times quantity and point value.</summary>
		public double GetAtmStrategyUnrealizedProfitLoss(string atmStrategyId)
		{
			var atm = Atm(atmStrategyId);
			if (atm == null || atm.Quantity == 0)
				return 0;
			return (Close[0] - atm.Entry.AverageFillPrice) * (atm.IsLong ? 1 : -1) * atm.Quantity * Instrument.MasterInstrument.PointValue;
		}

		AtmStrategy Atm(string atmStrategyId)
		{
			return atmStrategies.TryGetValue(atmStrategyId, out var atm) ? atm : null;
		}

		/// <summary>The entry's fill places the template's stop and target; either one's fill closes the ATM position and cancels the other.</summary>
		void FillAtm(Order order, double price)
		{
			var atm = (AtmStrategy)order.Atm;
			Filled(order, order.Quantity, price);
			Executed(order, order.Quantity, price);
			if (order == atm.Entry)
			{
				atm.Quantity = order.Quantity;
				var exit = atm.IsLong ? OrderAction.Sell : OrderAction.BuyToCover;
				int away = atm.IsLong ? 1 : -1;
				if (atm.StopLossTicks > 0)
					Submit(exit, OrderType.StopMarket, atm.Quantity, price - away * atm.StopLossTicks * TickSize, "Stop loss", order.Name, null, atm);
				if (atm.ProfitTargetTicks > 0)
					Submit(exit, OrderType.Limit, atm.Quantity, price + away * atm.ProfitTargetTicks * TickSize, "Profit target", order.Name, null, atm);
				return;
			}
			Trade(atm.Entry, order.Quantity, order, price);
			atm.Quantity = 0;
			foreach (var other in working.Where(o => o.Atm == atm).ToList())
				Cancel(other);
		}
	}
}
