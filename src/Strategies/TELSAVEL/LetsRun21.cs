/*
 * Adds two empty grids as extra rows to the Chart Trader panel of the chart running this strategy,
 * and keeps them visible only while that chart's tab is selected. When the strategy reaches the
 * Historical state, creation is queued on the chart's dispatcher; when it reaches Terminated,
 * removal is queued the same way. CreateWPFControls builds the grids and rows once, then hooks tab
 * selection so TabChangedHandler calls InsertWPFControls or RemoveWPFControls as the user switches
 * tabs. The panelActive flag is the shared state that stops rows from being added twice or removed
 * when absent.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using System.Linq;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;
using NinjaTrader.Gui.Tools;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.Indicators;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Timers;
using NinjaTrader.Gui.SuperDom;
using System.Windows.Shell;
using System.Windows.Forms;
using System.Windows;

namespace NinjaTrader.NinjaScript.Strategies.TELSAVEL
{
    public partial class LetsRun21 : Strategy
    {
        /// <summary>
        /// Row definitions built once in CreateWPFControls and reused on every insert, so the
        /// remove calls can find these exact instances in the parent grids.
        /// </summary>
        private System.Windows.Controls.RowDefinition addedRow1, addedRow2;
        private NinjaTrader.Gui.Chart.ChartTab chartTab;
        private NinjaTrader.Gui.Chart.Chart chartWindow;
        private System.Windows.Controls.Grid chartTraderGrid;
        private System.Windows.Controls.Grid chartTraderButtonsGrid;
        private System.Windows.Controls.Grid lowerButtonsGrid;
        private System.Windows.Controls.Grid upperButtonsGrid;
        /// <summary>
        /// True only between an InsertWPFControls call and the next RemoveWPFControls call; both
        /// methods test it first, which makes repeated tab events harmless.
        /// </summary>
        private bool panelActive;
        private System.Windows.Controls.TabItem tabItem;

        public LetsRun21()
        {
            // Registers the licensing call from the constructor and passes ix as a delegate; ix
            // reads the instrument type, so it depends on Instrument being set when it is called.
            VendorLicense("PrisaLia", "LetsRun", "http://vendor.example", "support@vendor.example", ix);
        }

        /// <summary>
        /// Only the Historical and Terminated states trigger UI work, so the panel is created once
        /// when data starts loading and torn down once at the end.
        /// </summary>
        protected override void OnStateChange()
        {
            if (State == State.SetDefaults)
            {
                Name = "LetsRun21";
            }
            else if (State == State.Historical)
            {
                // ChartControl is null when the strategy runs without a chart, and then no UI is
                // built. WPF objects may only be touched on the chart's UI thread, so creation is
                // queued on its dispatcher instead of running here.
                if (ChartControl != null)
                    ChartControl.Dispatcher.InvokeAsync(new Action(() => CallCreateWPFControls()));
            }
            else if (State == State.Terminated)
            {
                // Disposal is queued on the same dispatcher, so it runs after any creation queued
                // earlier for this chart.
                if (ChartControl != null)
                    ChartControl.Dispatcher.InvokeAsync(new Action(() => CallDisposeWPFControls()));
            }
        }

        // 1. INITIAL SETTINGS
        // ------------------------------------------------------------------
        // 1.A -STRATEGY CONTROLS: these are within the parameter settings window.   
        // ------------------------------------------------------------------
        [NinjaScriptPropertyAttribute]
        [Range(int.MinValue, -1)]
        [Display(Name = "LowHighTriggerDistance", GroupName = "Parameters", Order = 10)]
        public int LowHighTriggerDistance { get; set; }

        /// <summary>
        /// Range(1, …) rejects zero and negative tick counts in the parameters window. In the same
        /// way, the Range(int.MinValue, -1) above accepts only negative trigger distances.
        /// </summary>
        [Display(Name = "InvalidateFromLowHighResetTicks", GroupName = "Parameters", Order = 20)]
        [Range(1, int.MaxValue)]
        [NinjaScriptPropertyAttribute]
        public int InvalidateFromLowHighResetTicks { get; set; }

        /// <summary>
        /// Zero is allowed here, unlike the target and stop below, which must be at least 1.
        /// </summary>
        [Range(0, int.MaxValue)]
        [Display(Name = "MinimumBarsSinceExitExecution", GroupName = "Parameters", Order = 25)]
        [NinjaScriptPropertyAttribute]
        public int MinimumBarsSinceExitExecution { get; set; }

        [Display(Name = "Trade1Target", GroupName = "Parameters", Order = 30)]
        [NinjaScriptPropertyAttribute]
        [Range(1, int.MaxValue)]
        public int Trade1Target { get; set; }

        [NinjaScriptPropertyAttribute]
        [Range(1, int.MaxValue)]
        [Display(Name = "Trade1Stop", GroupName = "Parameters", Order = 40)]
        public int Trade1Stop { get; set; }

        [Display(Name = "DynamicallyAdjustStopToXTicksBehindEntryBarOnBarClose", GroupName = "Parameters", Order = 41)]
        [Range(0, int.MaxValue)]
        [NinjaScriptPropertyAttribute]
        public int DynamicallyAdjustStopToXTicksBehindEntryBarOnBarClose { get; set; }

        /// <summary>
        /// A value of 0 passes validation, while Trade1Target and Trade1Stop start their ranges at
        /// 1.
        /// </summary>
        [Display(Name = "Trade1BREAKEVEN", GroupName = "Parameters", Description = "Trade1BREAKEVEN", Order = 50)]
        [NinjaScriptPropertyAttribute]
        [Range(0, int.MaxValue)]
        public int Trade1BREAKEVEN { get; set; }

        [NinjaScriptPropertyAttribute]
        [Display(Name = "UseMITOrders", GroupName = "Parameters", Description = "UseMITOrders", Order = 55)]
        public bool UseMITOrders { get; set; }

        [Display(Name = "UseSIMULATEDStop", GroupName = "Parameters", Description = "UseSIMULATEDStop", Order = 56)]
        [NinjaScriptPropertyAttribute]
        public bool UseSIMULATEDStop { get; set; }

        [NinjaScriptPropertyAttribute]
        [Display(Name = "OutputandTradeID", GroupName = "Parameters", Order = 60)]
        public string OutputandTradeID { get; set; }

        [NinjaScriptPropertyAttribute]
        [Range(1, int.MaxValue)]
        [Display(Name = "ThreeBarIndicatorBarSizeMinutes", GroupName = "Parameters", Description = "ThreeBarIndicatorBarSizeMinutes", Order = 70)]
        public int ThreeBarIndicatorBarSizeMinutes { get; set; }

        [NinjaScriptPropertyAttribute]
        [Range(1, int.MaxValue)]
        [Display(Name = "SecondThreeBarIndicatorBarSizeMinutes", GroupName = "Parameters", Description = "SecondThreeBarIndicatorBarSizeMinutes", Order = 80)]
        public int SecondThreeBarIndicatorBarSizeMinutes { get; set; }

        [Display(Name = "InThreeBarUptrendToStart", GroupName = "Parameters", Description = "InThreeBarUptrendToStart", Order = 90)]
        [NinjaScriptPropertyAttribute]
        public bool InThreeBarUptrendToStart { get; set; }

        [Display(Name = "SecondInThreeBarUptrendToStart", GroupName = "Parameters", Description = "SecondInThreeBarUptrendToStart", Order = 120)]
        [NinjaScriptPropertyAttribute]
        public bool SecondInThreeBarUptrendToStart { get; set; }
               
        [Display(Name = "RequireFirstAndSecondTrendMatch", GroupName = "Parameters", Description = "RequireFirstAndSecondTrendMatch", Order = 122)]
        [NinjaScriptPropertyAttribute]
        public bool RequireFirstAndSecondTrendMatch { get; set; }

        [NinjaScriptPropertyAttribute]
        [Display(Name = "SecondThreeBarMUSTBEINSIDEThreeBar", GroupName = "Parameters", Description = "SecondThreeBarMUSTBEINSIDEThreeBar", Order = 124)]
        public bool SecondThreeBarMUSTBEINSIDEThreeBar { get; set; }

        [Display(Name = "LongsOnlyIgnoreThreeBarTrend", GroupName = "Parameters", Description = "LongsOnlyIgnoreThreeBarTrend", Order = 150)]
        [NinjaScriptPropertyAttribute]
        public bool LongsOnlyIgnoreThreeBarTrend { get; set; }

        [NinjaScriptPropertyAttribute]
        [Display(Name = "ShortsOnlyIgnoreThreeBarTrend", GroupName = "Parameters", Description = "ShortsOnlyIgnoreThreeBarTrend", Order = 152)]
        public bool ShortsOnlyIgnoreThreeBarTrend { get; set; }

        [NinjaScriptPropertyAttribute]
        [Display(Name = "LongsOnlyWHENINThreeBarTrend", GroupName = "Parameters", Description = "LongsOnlyWHENINThreeBarTrend", Order = 154)]
        public bool LongsOnlyWHENINThreeBarTrend { get; set; }

        [Display(Name = "ShortsOnlyWHENINThreeBarTrend", GroupName = "Parameters", Description = "ShortsOnlyWHENINThreeBarTrend", Order = 155)]
        [NinjaScriptPropertyAttribute]
        public bool ShortsOnlyWHENINThreeBarTrend { get; set; }

        [Display(Name = "LongsOnlyWHENINThreeBarDOWNTrend", GroupName = "Parameters", Description = "LongsOnlyWHENINThreeBarDOWNTrend", Order = 156)]
        [NinjaScriptPropertyAttribute]
        public bool LongsOnlyWHENINThreeBarDOWNTrend { get; set; }

        [NinjaScriptPropertyAttribute]
        [Display(Name = "ShortsOnlyWHENINThreeBarUPTrend", GroupName = "Parameters", Description = "ShortsOnlyWHENINThreeBarUPTrend", Order = 157)]
        public bool ShortsOnlyWHENINThreeBarUPTrend { get; set; }

        [Display(Name = "LongOrShortDisregardTrend", GroupName = "Parameters", Description = "LongOrShortDisregardTrend", Order = 158)]
        [NinjaScriptPropertyAttribute]
        public bool LongOrShortDisregardTrend { get; set; }

        [NinjaScriptPropertyAttribute]
        [Display(Name = "ADDAdvancedBarStop", GroupName = "Parameters", Description = "ADDAdvancedBarStop", Order = 159)]
        public bool ADDAdvancedBarStop { get; set; }

        [NinjaScriptPropertyAttribute]
        [Display(Name = "StopOnThreeBarTrendChanges", GroupName = "Parameters", Description = "StopOnThreeBarTrendChanges", Order = 160)]  
        public bool StopOnThreeBarTrendChanges { get; set; }
        
        [Range(0, int.MaxValue)]
        [Display(Name = "StopAfterNumberOfDays", GroupName = "Parameters", Description = "StopAfterNumberOfDays", Order = 190)]
        [NinjaScriptPropertyAttribute]
        public int StopAfterNumberOfDays { get; set; }

        [Display(Name = "StopOnInvalidation", GroupName = "Parameters", Description = "StopOnInvalidation", Order = 191)]
        [NinjaScriptPropertyAttribute]
        public bool StopOnInvalidation { get; set; }

        [Display(Name = "WhenInThreeBarDownAllowLongsInRangeOfLowestBarOfThreeBarOnly", GroupName = "Parameters", Description = "WhenInThreeBarDownAllowLongsInRangeOfLowestBarOfThreeBarOnly", Order = 192)]
        [NinjaScriptPropertyAttribute]
        public bool WhenInThreeBarDownAllowLongsInRangeOfLowestBarOfThreeBarOnly { get; set; }

        /// <summary>
        /// These properties are private, unlike the public parameters around them, although they
        /// carry the same attributes.
        /// </summary>
        [NinjaScriptPropertyAttribute]
        [Display(Name = "TurnAlertsOn", GroupName = "Parameters", Description = "TurnAlertsOn", Order = 200)]
        private bool TurnAlertsOn { get; set; }

        [NinjaScriptPropertyAttribute]
        [Display(Name = "NoLongUnlessAboveNumberOverCurrDayLow", GroupName = "Parameters", Description = "NoLongUnlessAboveNumberOverCurrDayLow", Order = 210)]
        [Range(0, int.MaxValue)]
        private int NoLongUnlessAboveNumberOverCurrDayLow { get; set; }

        [NinjaScriptPropertyAttribute]
        [Display(Name = "NoLongUnlessBelowNumberUnderPrevDayHigh", GroupName = "Parameters", Description = "NoLongUnlessBelowNumberUnderPrevDayHigh", Order = 220)]
        private bool NoLongUnlessBelowNumberUnderPrevDayHigh { get; set; }

        [Display(Name = "TradeOPPOSITEOfWhatsPrescribed", GroupName = "Parameters", Description = "TradeOPPOSITEOfWhatsPrescribed", Order = 230)]
        [NinjaScriptPropertyAttribute]
        private bool TradeOPPOSITEOfWhatsPrescribed { get; set; }
        
        /// <summary>
        /// An Order of 1000 places this entry after every other parameter in the group, whose
        /// orders run from 10 to 230.
        /// </summary>
        [Display(Name = "SwitchMinimumBarsSinceExitExecutionFrom930to10AM", GroupName = "Parameters", Order = 1000)]
        [NinjaScriptPropertyAttribute]
        [Range(0, int.MaxValue)]
        public int SwitchMinimumBarsSinceExitExecutionFrom930to10AM { get; set; }

        #region WPF Handling
        /// <summary>
        /// Runs on the UI thread through CallCreateWPFControls. If the chart control is not inside
        /// a Chart window, it stops before any grid, row or event hook is created, and the fields
        /// stay null.
        /// </summary>
        protected void CreateWPFControls()
        {
            chartWindow = System.Windows.Window.GetWindow(ChartControl.Parent) as NinjaTrader.Gui.Chart.Chart;

            if (chartWindow == null)
                return;

            // The Chart Trader control's content is taken as the outer grid; its first child is
            // the button grid that receives the upper row.
            chartTraderGrid = (chartWindow.FindFirst("ChartWindowChartTraderControl") as NinjaTrader.Gui.Chart.ChartTrader).Content as System.Windows.Controls.Grid;
            chartTraderButtonsGrid = chartTraderGrid.Children[0] as System.Windows.Controls.Grid;

            upperButtonsGrid = new System.Windows.Controls.Grid();
            // The upper grid spans 3 columns of the button grid and the lower grid spans 4 columns
            // of the outer grid; both grids are created empty.
            System.Windows.Controls.Grid.SetColumnSpan(upperButtonsGrid, 3);
            lowerButtonsGrid = new System.Windows.Controls.Grid();
            System.Windows.Controls.Grid.SetColumnSpan(lowerButtonsGrid, 4);

            // Fixed heights in WPF device-independent units: 31 for the row in the button grid and
            // 40 for the row in the outer grid.
            addedRow1 = new System.Windows.Controls.RowDefinition { Height = new System.Windows.GridLength(31) };
            addedRow2 = new System.Windows.Controls.RowDefinition { Height = new System.Windows.GridLength(40) };

            // The rows are inserted right away only if this chart's tab is already in front;
            // otherwise the first matching tab switch inserts them.
            if (TabSelected())
                InsertWPFControls();

            // The subscription is made only after every field above is set, because the handler
            // calls Insert and Remove, which use those fields.
            chartWindow.MainTabControl.SelectionChanged += TabChangedHandler;
        }

        /// <summary>
        /// Reached from the Terminated state. The handler is detached first so a late tab switch
        /// cannot re-insert the rows after they are removed.
        /// </summary>
        public void DisposeWPFControls()
        {
            if (chartWindow != null)
                chartWindow.MainTabControl.SelectionChanged -= TabChangedHandler;

            RemoveWPFControls();
        }

        /// <summary>
        /// Appends one row to each of the two grids and places a new grid in it. The panelActive
        /// guard makes a second call a no-op.
        /// </summary>
        public void InsertWPFControls()
        {
            if (panelActive)
                return;

            chartTraderButtonsGrid.RowDefinitions.Add(addedRow1);
            // Count - 1 is the index of the row just added; if the button grid had 5 rows, it now
            // has 6 and the upper grid goes in row 5.
            System.Windows.Controls.Grid.SetRow(upperButtonsGrid, chartTraderButtonsGrid.RowDefinitions.Count - 1);
            chartTraderButtonsGrid.Children.Add(upperButtonsGrid);

            chartTraderGrid.RowDefinitions.Add(addedRow2);
            System.Windows.Controls.Grid.SetRow(lowerButtonsGrid, chartTraderGrid.RowDefinitions.Count - 1);
            chartTraderGrid.Children.Add(lowerButtonsGrid);

            // Set after both rows are in place, so RemoveWPFControls knows there is something to
            // take out.
            panelActive = true;
        }

        /// <summary>
        /// Undoes InsertWPFControls by removing each grid and then the row it was placed in, using
        /// the same row objects that were added.
        /// </summary>
        protected void RemoveWPFControls()
        {
            // Returns at once if nothing is inserted. This covers disposal when creation stopped
            // early or the tab was never selected.
            if (!panelActive)
                return;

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
            // Cleared so that a later tab switch back to this chart can insert the rows again.
            panelActive = false;
        }

        /// <summary>
        /// Scans every tab in the window and returns true only when a tab whose chart is this
        /// strategy's ChartControl is also the selected item; with several charts in one window,
        /// only the owning tab counts.
        /// </summary>
        private bool TabSelected()
        {
            bool tabSelected = false;
            foreach (System.Windows.Controls.TabItem tab in chartWindow.MainTabControl.Items)
            {
                if ((tab.Content as NinjaTrader.Gui.Chart.ChartTab).ChartControl == ChartControl && tab == chartWindow.MainTabControl.SelectedItem)
                    tabSelected = true;
            }
            return tabSelected;
        }

        /// <summary>
        /// Responds only when something was newly selected. It then re-checks the whole window
        /// through TabSelected instead of trusting the added item alone.
        /// </summary>
        private void TabChangedHandler(object sender, SelectionChangedEventArgs e)
        {
            // A selection change that adds nothing, such as a pure deselection, leaves the panel
            // as it is.
            if (e.AddedItems.Count <= 0)
                return;

            // SelectionChanged is a routed event, so items that are not tab items, or tabs without
            // chart content, end the handler without any change.
            tabItem = e.AddedItems[0] as System.Windows.Controls.TabItem;
            if (tabItem == null)
                return;

            chartTab = tabItem.Content as NinjaTrader.Gui.Chart.ChartTab;
            if (chartTab == null)
                return;

            // Selecting this chart's tab inserts the rows and selecting any other chart tab
            // removes them; the panelActive guard absorbs repeats.
            if (TabSelected())
                InsertWPFControls();
            else
                RemoveWPFControls();
        }
        #endregion

        /// <summary>
        /// Returns false for futures instruments and true for every other instrument type; the
        /// constructor passes this method to VendorLicense.
        /// </summary>
        private bool ix()
        {
            if (Instrument.MasterInstrument.InstrumentType == InstrumentType.Future)
                return false;
            else
                return true;
        }
        /// <summary>
        /// Thin wrapper around creating the controls.
        /// </summary>
        private void CallCreateWPFControls()
        {
            CreateWPFControls();
        }

        /// <summary>
        /// Dispatcher target for the Terminated state, mirroring CallCreateWPFControls for
        /// teardown.
        /// </summary>
        private void CallDisposeWPFControls()
        {
            DisposeWPFControls();
        }
    }
}
