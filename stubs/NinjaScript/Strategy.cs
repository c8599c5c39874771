// Stand-in for the platform's strategy base: its settings as plain values and a managed-order simulation.
// A market order fills at the next bar's open; stop, limit and MIT orders fill when a later bar's price path
// (open, the nearer extreme, the other extreme, close) reaches their price, at the open if it gapped through.
// A stop loss and profit target set for an entry signal are placed when that entry fills, and an exit
// order is cancelled once nothing is left of the entries it exits.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NinjaTrader.Cbi;

namespace NinjaTrader.NinjaScript
{
	public enum EntryHandling { AllEntries }
	public enum MaximumBarsLookBack { TwoHundredFiftySix, Infinite }
	public enum OrderFillResolution { Standard, High }
	public enum StartBehavior { WaitUntilFlat }
	public enum RealtimeErrorHandling { StopCancelClose }
	public enum StopTargetHandling { PerEntryExecution, ByStrategyPosition }
	public enum CalculationMode { Ticks, Price }

	public abstract partial class StrategyBase : NinjaScriptBase
	{
		/// <summary>An entry fill and what is left of it.</summary>
		class Entry
		{
			public Order Order;
			public int Remaining;
			public bool IsLong { get { return Order.OrderAction == OrderAction.Buy; } }
		}

		class ExitSetting
		{
			public CalculationMode Mode;
			public double Value;
			public bool IsMIT;
		}

		readonly List<Order> working = new List<Order>();
		IEnumerable<Order> Managed { get { return working.Where(o => o.Atm == null); } }
		readonly List<Entry> entries = new List<Entry>();
		readonly Dictionary<string, ExitSetting> stopLosses = new Dictionary<string, ExitSetting>();
		readonly Dictionary<string, ExitSetting> profitTargets = new Dictionary<string, ExitSetting>();
		readonly List<string> trades = new List<string>();
		/// <summary>The bar and signal name of each exit execution, oldest first.</summary>
		readonly List<(int Bar, string Name)> exitExecutions = new List<(int, string)>();
		int orderCount, executionCount;
		double[] path;

		public int EntriesPerDirection { get; set; } = 1;
		public EntryHandling EntryHandling { get; set; }
		/// <summary>
		/// This is stored only, so nothing here flattens a position at the session end. When it is
		/// true, the platform does that ExitOnSessionCloseSeconds before the close.
		/// </summary>
		public bool IsExitOnSessionCloseStrategy { get; set; }
		public int ExitOnSessionCloseSeconds { get; set; }
		/// <summary>
		/// This is stored only. A limit or profit-target order here fills as soon as the path
		/// touches its price, which the platform's backtest does only with this set to true; with
		/// false, the platform wants the price to trade through it.
		/// </summary>
		public bool IsFillLimitOnTouch { get; set; }
		/// <summary>
		/// This is stored only: a Series here keeps every value whatever this says, while the
		/// platform with TwoHundredFiftySix keeps only the last 256 of a script's own Series.
		/// </summary>
		public MaximumBarsLookBack MaximumBarsLookBack { get; set; }
		/// <summary>
		/// This is stored only: every fill is judged on the bar's own open, extremes and close,
		/// while the platform with High checks orders against a finer series.
		/// </summary>
		public OrderFillResolution OrderFillResolution { get; set; }
		/// <summary>
		/// This is stored only: fills here are never moved by it, whereas the platform's backtest
		/// moves market and stop fills by this many ticks.
		/// </summary>
		public int Slippage { get; set; }
		public StartBehavior StartBehavior { get; set; }
		public TimeInForce TimeInForce { get; set; }
		/// <summary>
		/// This is stored only: every order change and fill is printed whatever this says, while
		/// the platform prints its order traces only when it is true.
		/// </summary>
		public bool TraceOrders { get; set; }
		public RealtimeErrorHandling RealtimeErrorHandling { get; set; }
		/// <summary>
		/// This is stored only: each entry fill always gets its own stop and target, as with
		/// PerEntryExecution. ByStrategyPosition, under which the platform sizes them to the whole
		/// position, has no effect here.
		/// </summary>
		public StopTargetHandling StopTargetHandling { get; set; }
		/// <summary>
		/// This is stored only: orders are accepted from the first bar, whereas the platform's
		/// strategies process no order method before this many bars.
		/// </summary>
		public int BarsRequiredToTrade { get; set; }
		public bool IsInstantiatedOnEachOptimizationIteration { get; set; }
		public int DefaultQuantity { get; set; } = 1;

		public Position Position { get; } = new Position();

		protected virtual void OnOrderUpdate(Order order, double limitPrice, double stopPrice, int quantity, int filled, double averageFillPrice, OrderState orderState, DateTime time, ErrorCode error, string nativeError) { }
		protected virtual void OnExecutionUpdate(Execution execution, string executionId, double price, int quantity, MarketPosition marketPosition, string orderId, DateTime time) { }
		protected virtual void OnPositionUpdate(Position position, double averagePrice, int quantity, MarketPosition marketPosition) { }

		#region Entries and exits
		public Order EnterLong(int quantity, string signalName) { return Enter(OrderAction.Buy, quantity, signalName); }
		public Order EnterShort(int quantity, string signalName) { return Enter(OrderAction.SellShort, quantity, signalName); }

		/// <summary>A market order that closes what is left of the entries named fromEntrySignal.</summary>
		public Order ExitLong(string fromEntrySignal) { return Exit(OrderAction.Sell, OrderType.Market, 0, 0, "Sell", fromEntrySignal); }
		public Order ExitShort(string fromEntrySignal) { return Exit(OrderAction.BuyToCover, OrderType.Market, 0, 0, "Buy to cover", fromEntrySignal); }

		public Order ExitLong(string signalName, string fromEntrySignal) { return Exit(OrderAction.Sell, OrderType.Market, 0, 0, signalName, fromEntrySignal); }
		public Order ExitShort(string signalName, string fromEntrySignal) { return Exit(OrderAction.BuyToCover, OrderType.Market, 0, 0, signalName, fromEntrySignal); }

		/// <summary>Price exits stay working until filled or cancelled.</summary>
		public Order ExitLongMIT(int barsInProgressIndex, bool isLiveUntilCancelled, int quantity, double price, string signalName, string fromEntrySignal) { return Exit(OrderAction.Sell, OrderType.MIT, quantity, price, signalName, fromEntrySignal); }
		public Order ExitShortMIT(int barsInProgressIndex, bool isLiveUntilCancelled, int quantity, double price, string signalName, string fromEntrySignal) { return Exit(OrderAction.BuyToCover, OrderType.MIT, quantity, price, signalName, fromEntrySignal); }
		public Order ExitLongStopMarket(int barsInProgressIndex, bool isLiveUntilCancelled, int quantity, double stopPrice, string signalName, string fromEntrySignal) { return Exit(OrderAction.Sell, OrderType.StopMarket, quantity, stopPrice, signalName, fromEntrySignal); }
		public Order ExitShortStopMarket(int barsInProgressIndex, bool isLiveUntilCancelled, int quantity, double stopPrice, string signalName, string fromEntrySignal) { return Exit(OrderAction.BuyToCover, OrderType.StopMarket, quantity, stopPrice, signalName, fromEntrySignal); }

		/// <summary>Bars since the exit execution exitExecutionsAgo back (0: the last) named signalName ("": any), -1 when there is none.</summary>
		public int BarsSinceExitExecution(int barsInProgressIndex, string signalName, int exitExecutionsAgo)
		{
			var exits = exitExecutions.Where(x => signalName == "" || x.Name == signalName).Reverse().ToList();
			return exitExecutionsAgo < exits.Count ? CurrentBar - exits[exitExecutionsAgo].Bar : -1;
		}

		/// <summary>No mail leaves the machine: the mail is printed.</summary>
		public void SendMail(string to, string subject, string text)
		{
			Run.Event("mail to=" + to + " subject=\"" + subject + "\" body=\"" + text + "\"");
		}

		/// <summary>Whether series1 crossed above series2 within the last lookBackPeriod bars.</summary>
		public bool CrossAbove(ISeries<double> series1, ISeries<double> series2, int lookBackPeriod)
		{
			for (int i = 0; i < lookBackPeriod && i < CurrentBar; i++)
				if (series1[i] > series2[i] && series1[i + 1] <= series2[i + 1])
					return true;
			return false;
		}

		public bool CrossBelow(ISeries<double> series1, ISeries<double> series2, int lookBackPeriod)
		{
			for (int i = 0; i < lookBackPeriod && i < CurrentBar; i++)
				if (series1[i] < series2[i] && series1[i + 1] >= series2[i + 1])
					return true;
			return false;
		}

		/// <summary>The live order behind an order reference kept from historical processing: here orders keep their objects into real time.</summary>
		public Order GetRealtimeOrder(Order historicalOrder)
		{
			return historicalOrder;
		}

		public void SetStopLoss(string fromEntrySignal, CalculationMode mode, double value, bool isSimulatedStop) { SetExit(stopLosses, fromEntrySignal, mode, value, false); }
		public void SetProfitTarget(string fromEntrySignal, CalculationMode mode, double value, bool isMIT) { SetExit(profitTargets, fromEntrySignal, mode, value, isMIT); }

		Order Enter(OrderAction action, int quantity, string signalName)
		{
			bool isLong = action == OrderAction.Buy;
			int sameDirection = entries.Count(e => e.IsLong == isLong) + Managed.Count(o => o.IsEntry && (o.OrderAction == OrderAction.Buy) == isLong);
			if (sameDirection >= EntriesPerDirection)
			{
				Run.Event("ignored " + action + " '" + signalName + "': EntriesPerDirection " + EntriesPerDirection + " reached");
				return null;
			}
			// Reversal: an entry against the position first closes what no working exit closes yet.
			var closing = isLong ? OrderAction.BuyToCover : OrderAction.Sell;
			int open = entries.Where(e => e.IsLong != isLong).Sum(e => e.Remaining) - Managed.Where(o => o.OrderAction == closing && o.OrderType == OrderType.Market).Sum(o => o.Quantity);
			if (open > 0)
				Submit(closing, OrderType.Market, open, 0, "Close position", "", null);
			return Submit(action, OrderType.Market, quantity, 0, signalName, "", null);
		}

		/// <summary>
		/// An exit order, for the whole of the entries it exits when quantity is 0; ignored when there is nothing to
		/// exit. One submitted again under the same names while the first is working changes that order.
		/// </summary>
		Order Exit(OrderAction action, OrderType type, int quantity, double price, string signalName, string fromEntrySignal)
		{
			var order = new Order { OrderAction = action, FromEntrySignal = fromEntrySignal };
			int open = ExitedBy(order).Sum(e => e.Remaining);
			if (open == 0)
			{
				Run.Event("ignored " + action + " " + type + " '" + signalName + "': no open entry '" + fromEntrySignal + "'");
				return null;
			}
			quantity = quantity == 0 ? open : Math.Min(quantity, open);
			var same = Managed.FirstOrDefault(o => o.Name == signalName && o.FromEntrySignal == fromEntrySignal && o.OrderAction == action && o.OrderType == type && o.ForEntry == null);
			if (same != null)
			{
				Change(same, price, quantity);
				return same;
			}
			return Submit(action, type, quantity, price, signalName, fromEntrySignal, null);
		}

		Order Submit(OrderAction action, OrderType type, int quantity, double price, string name, string fromEntrySignal, Entry forEntry, object atm = null)
		{
			var order = new Order
			{
				OrderId = (++orderCount).ToString(CultureInfo.InvariantCulture), OrderAction = action, OrderType = type, Quantity = quantity,
				Price = price, Name = name, FromEntrySignal = fromEntrySignal, ForEntry = forEntry, Atm = atm, Time = Time[0], OrderState = OrderState.Working,
				From = pathPosition,
			};
			working.Add(order);
			Notify(order);
			return order;
		}

		void Notify(Order order)
		{
			Run.Event("order " + order);
			if (order.Atm != null)
				return;
			OnOrderUpdate(order, order.OrderType == OrderType.Limit || order.OrderType == OrderType.MIT ? order.Price : 0, order.OrderType == OrderType.StopMarket ? order.Price : 0,
				order.Quantity, order.Filled, order.AverageFillPrice, order.OrderState, Time[0], ErrorCode.NoError, "");
		}

		void Cancel(Order order)
		{
			working.Remove(order);
			order.OrderState = OrderState.Cancelled;
			Notify(order);
		}

		void SetExit(Dictionary<string, ExitSetting> settings, string fromEntrySignal, CalculationMode mode, double value, bool isMIT)
		{
			var setting = settings[fromEntrySignal] = new ExitSetting { Mode = mode, Value = value, IsMIT = isMIT };
			bool isStop = settings == stopLosses;
			// Working stops and targets of open entries follow the new setting.
			foreach (var order in Managed.Where(o => o.ForEntry != null && (o.OrderType == OrderType.StopMarket) == isStop).ToList())
			{
				var entry = (Entry)order.ForEntry;
				if (fromEntrySignal == "" || entry.Order.Name == fromEntrySignal)
					Change(order, ExitPrice(entry, setting, isStop), order.Quantity);
			}
		}

		void Change(Order order, double price, int quantity)
		{
			if (order.Price == price && order.Quantity == quantity)
				return;
			order.Price = price;
			order.Quantity = quantity;
			order.From = pathPosition;
			Notify(order);
		}

		double ExitPrice(Entry entry, ExitSetting setting, bool isStop)
		{
			if (setting.Mode == CalculationMode.Price)
				return setting.Value;
			int away = entry.IsLong == isStop ? -1 : 1;
			return entry.Order.AverageFillPrice + away * setting.Value * TickSize;
		}

		/// <summary>What is left of the entries that an exit order exits.</summary>
		IEnumerable<Entry> ExitedBy(Order exit)
		{
			bool isLong = exit.OrderAction == OrderAction.Sell;
			return entries.Where(e => e.IsLong == isLong && (exit.ForEntry != null ? e == exit.ForEntry : exit.FromEntrySignal == "" || e.Order.Name == exit.FromEntrySignal));
		}
		#endregion

		#region Fills
		/// <summary>Where the price is on the current bar's path: 0 at the open, growing with each tick of travel.</summary>
		double pathPosition;

		/// <summary>Fills the working orders that the new bar reaches, before the script sees the bar.</summary>
		internal override void BeforeBarUpdate()
		{
			double open = Open[0], high = High[0], low = Low[0];
			path = high - open <= open - low ? new[] { open, high, low, Close[0] } : new[] { open, low, high, Close[0] };
			pathPosition = 0;
			foreach (var order in working.ToList())
				order.From = 0;
			foreach (var order in working.Where(o => o.OrderType == OrderType.Market).ToList())
				if (working.Contains(order))
					Fill(order, open);
			while (true)
			{
				Order next = null;
				double at = double.MaxValue, price = 0;
				foreach (var order in working.Where(o => o.OrderType != OrderType.Market))
					if (Reaches(order, out double p, out double fill) && p < at)
					{
						next = order; at = p; price = fill;
					}
				if (next == null)
					break;
				pathPosition = at;
				Fill(next, price);
			}
			pathPosition = path.Zip(path.Skip(1), (a, b) => Math.Abs(b - a)).Sum();
		}

		/// <summary>The first point on the path, after the order was placed, where the price reaches it.</summary>
		bool Reaches(Order order, out double at, out double fill)
		{
			bool up = order.IsBuy == (order.OrderType == OrderType.StopMarket);
			Func<double, bool> hit = p => up ? p >= order.Price : p <= order.Price;
			double s = 0;
			for (int k = 0; k < 3; k++)
			{
				double a = path[k], b = path[k + 1], length = Math.Abs(b - a);
				if (s + length >= order.From)
				{
					double start = Math.Max(s, order.From), startPrice = a + Math.Sign(b - a) * (start - s);
					if (hit(startPrice))
					{
						at = start; fill = startPrice;
						return true;
					}
					if (hit(b))
					{
						at = s + Math.Abs(order.Price - a); fill = order.Price;
						return true;
					}
				}
				s += length;
			}
			at = fill = 0;
			return false;
		}

		void Fill(Order order, double price)
		{
			if (order.Atm != null)
			{
				FillAtm(order, price);
				return;
			}
			var exited = order.IsEntry ? null : ExitedBy(order).ToList();
			int quantity = order.IsEntry ? order.Quantity : Math.Min(order.Quantity, exited.Sum(e => e.Remaining));
			if (quantity == 0)
			{
				Cancel(order);
				return;
			}
			Filled(order, quantity, price);

			if (order.IsEntry)
			{
				var entry = new Entry { Order = order, Remaining = quantity };
				entries.Add(entry);
				Protect(entry, stopLosses, true);
				Protect(entry, profitTargets, false);
			}
			else
			{
				int left = quantity;
				foreach (var entry in exited)
				{
					int closed = Math.Min(left, entry.Remaining);
					if (closed == 0)
						break;
					entry.Remaining -= closed;
					left -= closed;
					Trade(entry.Order, closed, order, price);
				}
				entries.RemoveAll(e => e.Remaining == 0);
				exitExecutions.Add((CurrentBar, order.Name));
				foreach (var orphan in Managed.Where(o => !o.IsEntry && !ExitedBy(o).Any()).ToList())
					Cancel(orphan);
			}

			Position.MarketPosition = entries.Count == 0 ? MarketPosition.Flat : entries[0].IsLong ? MarketPosition.Long : MarketPosition.Short;
			Position.Quantity = entries.Sum(e => e.Remaining);
			Position.AveragePrice = Position.Quantity == 0 ? 0 : entries.Sum(e => e.Remaining * e.Order.AverageFillPrice) / Position.Quantity;

			var execution = Executed(order, quantity, price);
			OnExecutionUpdate(execution, execution.ExecutionId, price, quantity, execution.MarketPosition, order.OrderId, execution.Time);
			OnPositionUpdate(Position, Position.AveragePrice, Position.Quantity, Position.MarketPosition);
		}

		/// <summary>Places the stop loss or profit target set for the entry's signal name (or for all entries).</summary>
		void Protect(Entry entry, Dictionary<string, ExitSetting> settings, bool isStop)
		{
			if (!settings.TryGetValue(entry.Order.Name, out var setting) && !settings.TryGetValue("", out setting))
				return;
			Submit(entry.IsLong ? OrderAction.Sell : OrderAction.BuyToCover, isStop ? OrderType.StopMarket : setting.IsMIT ? OrderType.MIT : OrderType.Limit,
				entry.Remaining, ExitPrice(entry, setting, isStop), isStop ? "Stop loss" : "Profit target", entry.Order.Name, entry);
		}

		void Filled(Order order, int quantity, double price)
		{
			working.Remove(order);
			order.Filled = quantity;
			order.AverageFillPrice = price;
			order.OrderState = OrderState.Filled;
			Notify(order);
		}

		Execution Executed(Order order, int quantity, double price)
		{
			var execution = new Execution
			{
				ExecutionId = (++executionCount).ToString(CultureInfo.InvariantCulture), Order = order, Price = price, Quantity = quantity, Time = Time[0],
				MarketPosition = order.IsBuy ? MarketPosition.Long : MarketPosition.Short,
			};
			Run.Event("fill " + execution);
			return execution;
		}

		void Trade(Order entry, int quantity, Order exit, double price)
		{
			bool isLong = entry.OrderAction == OrderAction.Buy;
			double ticks = (price - entry.AverageFillPrice) / TickSize * (isLong ? 1 : -1);
			trades.Add("trade '" + entry.Name + "' " + (isLong ? "Long" : "Short") + " " + quantity + " @ " + Text(entry.AverageFillPrice)
				+ " -> '" + exit.Name + "' @ " + Text(price) + " ticks=" + Text(Math.Round(ticks, 4)));
		}

		static string Text(double value) { return value.ToString(CultureInfo.InvariantCulture); }

		internal override void Report()
		{
			foreach (var trade in trades)
				Run.Out.WriteLine(trade);
			Run.Out.WriteLine("trades: " + trades.Count);
		}
		#endregion
	}
}

namespace NinjaTrader.Gui.NinjaScript
{
	public abstract class StrategyRenderBase : NinjaTrader.NinjaScript.StrategyBase { }
}
