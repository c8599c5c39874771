/*
 * Adds two empty grids to the chart trader panel of the chart running this NinjaTrader strategy,
 * and shows them only while that chart's tab is selected. Building and tearing down are queued on
 * the chart's dispatcher when the strategy enters Historical and Terminated states.
 * CreateWPFControls makes the grids and row definitions once. InsertWPFControls and
 * RemoveWPFControls then add and remove those same objects as tab selection changes, with
 * panelActive keeping each step from running twice in a row. The file also declares the strategy's
 * parameters with their allowed ranges and registers a licence check that rejects one instrument
 * type.
 */
#region Using declarations
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows.Controls;
using NinjaTrader.Cbi;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;
using NinjaTrader.Gui.SuperDom;
using NinjaTrader.Gui.Tools;
using NinjaTrader.Data;
using NinjaTrader.NinjaScript;
using NinjaTrader.Core.FloatingPoint;
using NinjaTrader.NinjaScript.DrawingTools;
#endregion

//This namespace holds Strategies in this folder and is required. Do not change it. 
namespace NinjaTrader.NinjaScript.Strategies.TELSAVEL
{
    public partial class LetsRun21HARDCODELargeLongWhenInThreeBarDown : Strategy
    {
		/// <summary>
		/// addedRow1 belongs to the buttons grid and addedRow2 to the outer chart trader grid. The
		/// same instances are reused on every insert, so RemoveWPFControls can find them by
		/// reference.
		/// </summary>
		private RowDefinition addedRow1, addedRow2;
		private ChartTab chartTab;
		private Chart chartWindow;
		private Grid chartTraderGrid;
		private Grid chartTraderButtonsGrid;
		private Grid lowerButtonsGrid;
		private Grid upperButtonsGrid;
		/// <summary>
		/// True only while the added rows and grids sit in the chart trader. It is set by
		/// InsertWPFControls and cleared by RemoveWPFControls.
		/// </summary>
		private bool panelActive;
		private TabItem tabItem;

		public LetsRun21HARDCODELargeLongWhenInThreeBarDown()
		{
			// The licence registration receives IsInstrumentTypeAllowed as its instrument check.
			VendorLicense("PrisaLia", "LetsRun", "http://vendor.example", "support@vendor.example", IsInstrumentTypeAllowed);
		}

		/// <summary>
		/// Chart work is queued through the chart's Dispatcher because WPF elements may only be
		/// changed on the thread that owns them. With no ChartControl, nothing is built and nothing
		/// needs removing.
		/// </summary>
		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
				Name = "LetsRun21HARDCODELargeLongWhenInThreeBarDown";
			else if (State == State.Historical)
			{
				// The grids are created when historical processing starts, so the panel appears
				// before any real-time data.
				if (ChartControl != null) ChartControl.Dispatcher.InvokeAsync(new Action(() => CallCreateWPFControls()));
			}
			else if (State == State.Terminated)
			{
				// Teardown is also queued on the dispatcher. It unsubscribes the tab handler and
				// takes out whatever was inserted.
				if (ChartControl != null) ChartControl.Dispatcher.InvokeAsync(new Action(() => CallDisposeWPFControls()));
			}
		}

        /// <summary>
        /// Only negative values are accepted, from -1 downward. Zero and positive distances fail
        /// validation.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "LowHighTriggerDistance", Order = 10, GroupName = "Parameters")]
        [Range(int.MinValue, -1)]
        private int LowHighTriggerDistance{ get; set; }

        [NinjaScriptProperty]
        [Display(Name = "InvalidateFromLowHighResetTicks", Order = 20, GroupName = "Parameters")]
        [Range(1, int.MaxValue)]
        private int InvalidateFromLowHighResetTicks { get; set; }
		
        /// <summary>
        /// Zero is allowed here, while the target and stop below must be at least 1.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "MinimumBarsSinceExitExecution", Order = 25, GroupName = "Parameters")]
        [Range(0, int.MaxValue)]
        private int MinimumBarsSinceExitExecution { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Trade1Target", Order = 30, GroupName = "Parameters")]
        [Range(1, int.MaxValue)]
		private int Trade1Target { get; set; }
        [NinjaScriptProperty]
        [Display(Name = "Trade1Stop", Order = 40, GroupName = "Parameters")]
        [Range(1, int.MaxValue)]
        public int Trade1Stop{ get; set; }
        /// <summary>
        /// Zero is within range for this tick count.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "DynamicallyAdjustStopToXTicksBehindEntryBarOnBarClose", Order = 41, GroupName = "Parameters")]
        [Range(0, Int32.MaxValue)]
        public int DynamicallyAdjustStopToXTicksBehindEntryBarOnBarClose { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Trade1BREAKEVEN", Description = "Trade1BREAKEVEN", Order = 50, GroupName = "Parameters")]
        [Range(0, int.MaxValue)]
        public int Trade1BREAKEVEN
        { get; set; }
		
		[NinjaScriptProperty]
        [Display(Name = "UseMITOrders", Description = "UseMITOrders", Order = 55, GroupName = "Parameters")]
        public bool UseMITOrders
        { get; set; }
		
		[NinjaScriptProperty]
        [Display(Name = "UseSIMULATEDStop", Description = "UseSIMULATEDStop", Order = 56, GroupName = "Parameters")]
        public bool UseSIMULATEDStop
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "OutputandTradeID", Order = 60, GroupName = "Parameters")]
        public string OutputandTradeID{ get; set; }

        [NinjaScriptProperty]
        [Display(Name = "ThreeBarIndicatorBarSizeMinutes", Description = "ThreeBarIndicatorBarSizeMinutes", Order = 70, GroupName = "Parameters")]
        [Range(1, int.MaxValue)]
        private int ThreeBarIndicatorBarSizeMinutes
        { get; set; }
		
        [NinjaScriptProperty]
        [Display(Name = "SecondThreeBarIndicatorBarSizeMinutes", Description = "SecondThreeBarIndicatorBarSizeMinutes", Order = 80, GroupName = "Parameters")]
        [Range(1, int.MaxValue)]
        private int SecondThreeBarIndicatorBarSizeMinutes
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "InThreeBarUptrendToStart", Description = "InThreeBarUptrendToStart", Order = 90, GroupName = "Parameters")]
        private bool InThreeBarUptrendToStart
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "SecondInThreeBarUptrendToStart", Description = "SecondInThreeBarUptrendToStart", Order = 120, GroupName = "Parameters")]
        private bool SecondInThreeBarUptrendToStart
        { get; set; }
        [NinjaScriptProperty]
        [Display(Name = "RequireFirstAndSecondTrendMatch", Description = "RequireFirstAndSecondTrendMatch", Order = 122, GroupName = "Parameters")]
        private bool RequireFirstAndSecondTrendMatch
        { get; set; }
        [NinjaScriptProperty]
        [Display(Name = "SecondThreeBarMUSTBEINSIDEThreeBar", Description = "SecondThreeBarMUSTBEINSIDEThreeBar", Order = 124, GroupName = "Parameters")]
        private bool SecondThreeBarMUSTBEINSIDEThreeBar
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "LongsOnlyIgnoreThreeBarTrend", Description = "LongsOnlyIgnoreThreeBarTrend", Order = 150, GroupName = "Parameters")]
        private bool LongsOnlyIgnoreThreeBarTrend
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "ShortsOnlyIgnoreThreeBarTrend", Description = "ShortsOnlyIgnoreThreeBarTrend", Order = 152, GroupName = "Parameters")]
        private bool ShortsOnlyIgnoreThreeBarTrend
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "LongsOnlyWHENINThreeBarTrend", Description = "LongsOnlyWHENINThreeBarTrend", Order = 154, GroupName = "Parameters")]
        private bool LongsOnlyWHENINThreeBarTrend
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "ShortsOnlyWHENINThreeBarTrend", Description = "ShortsOnlyWHENINThreeBarTrend", Order = 155, GroupName = "Parameters")]
        private bool ShortsOnlyWHENINThreeBarTrend
        { get; set; }
        [NinjaScriptProperty]
        [Display(Name = "LongsOnlyWHENINThreeBarDOWNTrend", Description = "LongsOnlyWHENINThreeBarDOWNTrend", Order = 156, GroupName = "Parameters")]
        private bool LongsOnlyWHENINThreeBarDOWNTrend
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "ShortsOnlyWHENINThreeBarUPTrend", Description = "ShortsOnlyWHENINThreeBarUPTrend", Order = 157, GroupName = "Parameters")]
        private bool ShortsOnlyWHENINThreeBarUPTrend
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "LongOrShortDisregardTrend", Description = "LongOrShortDisregardTrend", Order = 158, GroupName = "Parameters")]
        private bool LongOrShortDisregardTrend
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "ADDAdvancedBarStop", Description = "ADDAdvancedBarStop", Order = 159, GroupName = "Parameters")]
        private bool ADDAdvancedBarStop
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "StopOnThreeBarTrendChanges", Description = "StopOnThreeBarTrendChanges", Order = 160, GroupName = "Parameters")]
        private bool StopOnThreeBarTrendChanges
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "StopAfterNumberOfDays", Description = "StopAfterNumberOfDays", Order = 190, GroupName = "Parameters")]
        [Range(0, Int32.MaxValue)]
        private int StopAfterNumberOfDays
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "StopOnInvalidation", Description = "StopOnInvalidation", Order = 191, GroupName = "Parameters")]
        private bool StopOnInvalidation
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "WhenInThreeBarDownAllowLongsInRangeOfLowestBarOfThreeBarOnly", Description = "WhenInThreeBarDownAllowLongsInRangeOfLowestBarOfThreeBarOnly", Order = 192, GroupName = "Parameters")]
        private bool WhenInThreeBarDownAllowLongsInRangeOfLowestBarOfThreeBarOnly
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "TurnAlertsOn", Description = "TurnAlertsOn", Order = 200, GroupName = "Parameters")]
        private bool TurnAlertsOn
        { get; set; }
		
        [NinjaScriptProperty]
        [Display(Name = "NoLongUnlessAboveNumberOverCurrDayLow", Description = "NoLongUnlessAboveNumberOverCurrDayLow", Order = 210, GroupName = "Parameters")]
		[Range(0, Int32.MaxValue)]
        private int NoLongUnlessAboveNumberOverCurrDayLow
        { get; set; }
		
        [NinjaScriptProperty]
        [Display(Name = "NoLongUnlessBelowNumberUnderPrevDayHigh", Description = "NoLongUnlessBelowNumberUnderPrevDayHigh", Order = 220, GroupName = "Parameters")]
        private bool NoLongUnlessBelowNumberUnderPrevDayHigh
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "TradeOPPOSITEOfWhatsPrescribed", Description = "TradeOPPOSITEOfWhatsPrescribed", Order = 230, GroupName = "Parameters")]
        private bool TradeOPPOSITEOfWhatsPrescribed
        { get; set; }
		

        /// <summary>
        /// Zero is allowed, the same as for MinimumBarsSinceExitExecution.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "SwitchMinimumBarsSinceExitExecutionFrom930to10AM", Order = 1000, GroupName = "Parameters")]
        [Range(0, int.MaxValue)]
        private int SwitchMinimumBarsSinceExitExecutionFrom930to10AM { get; set; }
		
		/// <summary>
		/// If the chart's parent window is not a Chart, the method returns before anything is
		/// assigned or subscribed, so the later Remove calls find panelActive false and do nothing.
		/// Otherwise it builds an upper grid spanning 3 columns and a lower grid spanning 4, with
		/// rows 31 and 40 device-independent pixels high. The grids are inserted at once only when
		/// this chart's tab is the one showing. Otherwise the tab handler inserts them later.
		/// </summary>
		protected void CreateWPFControls()
		{
			chartWindow = System.Windows.Window.GetWindow(ChartControl.Parent) as Chart;
			if (chartWindow == null) return;
			// This assumes the window contains the chart trader control and that the buttons grid
			// is its first child.
			chartTraderGrid = (chartWindow.FindFirst("ChartWindowChartTraderControl") as ChartTrader).Content as Grid;
			chartTraderButtonsGrid = chartTraderGrid.Children[0] as Grid;
			upperButtonsGrid = new Grid();
			Grid.SetColumnSpan(upperButtonsGrid, 3);
			lowerButtonsGrid = new Grid();
			Grid.SetColumnSpan(lowerButtonsGrid, 4);
			addedRow1 = new RowDefinition { Height = new System.Windows.GridLength(31) };
			addedRow2 = new RowDefinition { Height = new System.Windows.GridLength(40) };
			if (TabSelected()) InsertWPFControls();
			// This subscription must be undone in DisposeWPFControls. Otherwise tab changes would
			// keep inserting the panel after the strategy ends.
			chartWindow.MainTabControl.SelectionChanged += TabChangedHandler;
		}
		public void DisposeWPFControls()
		{
			// The handler is detached before removal so that a tab change cannot re-add the grids
			// during teardown.
			if (chartWindow != null) chartWindow.MainTabControl.SelectionChanged -= TabChangedHandler;
			RemoveWPFControls();
		}
		public void InsertWPFControls()
		{
			// The guard stops the same row definition and grid from being added a second time
			// while already present.
			if (panelActive) return;
			chartTraderButtonsGrid.RowDefinitions.Add(addedRow1);
			// The new row was just appended, so its index is Count - 1. For example, a buttons
			// grid with 5 rows grows to 6, and the upper grid goes into row 5.
			Grid.SetRow(upperButtonsGrid, chartTraderButtonsGrid.RowDefinitions.Count - 1);
			chartTraderButtonsGrid.Children.Add(upperButtonsGrid);
			chartTraderGrid.RowDefinitions.Add(addedRow2);
			Grid.SetRow(lowerButtonsGrid, chartTraderGrid.RowDefinitions.Count - 1);
			chartTraderGrid.Children.Add(lowerButtonsGrid);
			panelActive = true;
		}
		protected void RemoveWPFControls()
		{
			// When nothing was inserted, there is nothing to take out. This also covers the case
			// where CreateWPFControls returned early.
			if (!panelActive) return;
			if (chartTraderButtonsGrid != null || upperButtonsGrid != null)
			{
				chartTraderButtonsGrid.Children.Remove(upperButtonsGrid);
				chartTraderButtonsGrid.RowDefinitions.Remove(addedRow1);
			}
			if (chartTraderButtonsGrid != null || lowerButtonsGrid != null)
			{
				chartTraderGrid.Children.Remove(lowerButtonsGrid);
				chartTraderGrid.RowDefinitions.Remove(addedRow2);
			}
			// Clearing the flag lets the next InsertWPFControls add the same objects again.
			panelActive	= false;
		}
		/// <summary>
		/// Every tab in the window is checked. The result is true only when a tab holds this
		/// strategy's ChartControl and that tab is also the selected item.
		/// </summary>
		private bool TabSelected()
		{
			bool tabFound = false;
			foreach (TabItem tab in chartWindow.MainTabControl.Items)
			{
				if ((tab.Content as ChartTab).ChartControl == ChartControl && tab == chartWindow.MainTabControl.SelectedItem)
					tabFound = true;
			}
			return tabFound;
		}
		private void TabChangedHandler(object sender, SelectionChangedEventArgs e)
		{
			// Events with no added item are ignored, as are items that are not TabItems holding a
			// ChartTab content.
			if (e.AddedItems.Count <= 0) return;
			tabItem	= e.AddedItems[0] as TabItem;
			if (tabItem == null) return;
			chartTab = tabItem.Content as ChartTab;
			if (chartTab == null) return;
			// The decision uses TabSelected rather than the event's item. Switching to another
			// chart's tab therefore removes the panel, and switching back inserts it again.
			if (TabSelected()) InsertWPFControls();
			else RemoveWPFControls();
		}
		private bool IsInstrumentTypeAllowed()
		{
			// Returns false only for the instrument type whose enum value is 2. Every other type
			// is allowed.
			if (Instrument.MasterInstrument.InstrumentType == (InstrumentType)2) return false;
			return true;
		}
		/// <summary>
		/// These wrappers give the dispatcher a parameterless call to queue for creation and
		/// disposal.
		/// </summary>
		private void CallCreateWPFControls()
		{
			CreateWPFControls();
		}
		private void CallDisposeWPFControls()
		{
			DisposeWPFControls();
		}
    }
}
