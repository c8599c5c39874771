// Stand-in for the platform's order, execution and position values that the strategies receive from the
// managed-order simulation in Strategy.cs.
using System;
using System.Globalization;

namespace NinjaTrader.Cbi
{
	public enum MarketPosition { Flat, Long, Short }
	public enum OrderAction { Buy, Sell, SellShort, BuyToCover }
	public enum OrderType { Market, Limit, StopMarket, MIT }
	public enum OrderState { Working, PartFilled, Filled, Cancelled }
	public enum ErrorCode { NoError, UnknownAtmTemplate }
	public enum TimeInForce { Day, Gtc }

	public class Order
	{
		public string OrderId { get; internal set; }
		/// <summary>The signal name the order was submitted under.</summary>
		public string Name { get; internal set; }
		public string FromEntrySignal { get; internal set; }
		public OrderAction OrderAction { get; internal set; }
		public OrderType OrderType { get; internal set; }
		public OrderState OrderState { get; internal set; }
		public int Quantity { get; internal set; }
		public int Filled { get; internal set; }
		public double AverageFillPrice { get; internal set; }
		/// <summary>The price of a stop, limit or MIT order.</summary>
		public double Price { get; internal set; }
		public DateTime Time { get; internal set; }

		internal bool IsEntry { get { return OrderAction == OrderAction.Buy || OrderAction == OrderAction.SellShort; } }
		internal bool IsBuy { get { return OrderAction == OrderAction.Buy || OrderAction == OrderAction.BuyToCover; } }
		/// <summary>Where on the current bar's price path the order was placed; it may fill only after that.</summary>
		internal double From;
		/// <summary>The entry fill that a stop loss or profit target protects (null: every entry named FromEntrySignal).</summary>
		internal object ForEntry;
		/// <summary>The ATM strategy that placed the order (null: a managed order).</summary>
		internal object Atm;

		public override string ToString()
		{
			return OrderAction + " " + OrderType + " '" + Name + "' qty=" + Quantity
				+ (OrderType == OrderType.Market ? "" : " price=" + Price.ToString(CultureInfo.InvariantCulture))
				+ (string.IsNullOrEmpty(FromEntrySignal) ? "" : " from='" + FromEntrySignal + "'") + " " + OrderState;
		}
	}

	public class Execution
	{
		public string ExecutionId { get; internal set; }
		public Order Order { get; internal set; }
		public string Name { get { return Order.Name; } }
		public double Price { get; internal set; }
		public int Quantity { get; internal set; }
		public MarketPosition MarketPosition { get; internal set; }
		public DateTime Time { get; internal set; }

		public override string ToString()
		{
			return "Execution " + ExecutionId + " '" + Name + "' " + MarketPosition + " " + Quantity + " @ " + Price.ToString(CultureInfo.InvariantCulture) + " " + Time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}
	}

	public class Position
	{
		public MarketPosition MarketPosition { get; internal set; }
		public int Quantity { get; internal set; }
		public double AveragePrice { get; internal set; }
	}
}
