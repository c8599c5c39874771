/*
 * Declares the strategy's user settings and adds four buttons to the Chart Trader panel that raise
 * divert and flatten flags. The settings are auto-properties tagged for the strategy's parameter
 * list, grouped by name and ordered by their Display Order values. The buttons are wired up from
 * OnStateChange: on entering Historical, CreateWPFControls is queued on the chart's dispatcher to
 * find the chart window, build two button grids and subscribe to the window's tab changes. From
 * then on, TabChangedHandler inserts or removes the grids as this chart's tab gains or loses
 * selection, with panelActive keeping Insert and Remove from running twice in a row. On
 * Terminated, DisposeWPFControls unhooks the handlers and takes the grids out.
 */
#region Using declarations
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;
using NinjaTrader.Cbi;
using NinjaTrader.Gui.Chart;
using SharpDX;
using SharpDX.Direct2D1;
using NinjaTrader.Gui;

#endregion

namespace NinjaTrader.NinjaScript.Strategies.TELSAVEL
{
    public partial class EbbnFlow41 : Strategy
    {
        #region Properties
        /// <summary>
        /// Opens group "3. Alternate Stop/Exit Options" at Order 332, so it lists before the
        /// time-based exit flags that follow at 340 and up.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "ADDAdvancedBarStop", Description = "ADDAdvancedBarStop", Order = 332, GroupName = "3. Alternate Stop/Exit Options")]
        public bool ADDAdvancedBarStop
        { get; set; }

        /// <summary>
        /// The three clock-named exit flags use Orders 340, 350 and 360, so the grid lists them in
        /// time-of-day order.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "ExitAt1230PM", Description = "ExitAt1230PM", Order = 340, GroupName = "3. Alternate Stop/Exit Options")]
        public bool ExitAt1230PM
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "ExitAt1300PM", Description = "ExitAt1300PM", Order = 350, GroupName = "3. Alternate Stop/Exit Options")]
        public bool ExitAt1300PM
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "ExitAt235PM", Description = "ExitAt235PM", Order = 360, GroupName = "3. Alternate Stop/Exit Options")]
        public bool ExitAt235PM
        { get; set; }

        /// <summary>
        /// Shares Order 360 with ExitAt235PM, so the grid does not fix which of the two lists
        /// first.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "ExitAt455PMFriday", Description = "ExitAt455PMFriday", Order = 360, GroupName = "3. Alternate Stop/Exit Options")]
        public bool ExitAt455PMFriday
        { get; set; }

        /// <summary>
        /// Last entry of group 3, at Order 362.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "StopOnThreeBarTrendChangeOnly", Description = "StopOnThreeBarTrendChangeOnly", Order = 362, GroupName = "3. Alternate Stop/Exit Options")]
        public bool StopOnThreeBarTrendChangeOnly
        { get; set; }

        /// <summary>
        /// Declared private, so only code inside the class can read or set it, and it is filed
        /// under the plain "Parameters" group rather than a numbered one.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "AlertOnThreeBarTrendChange", Description = "AlertOnThreeBarTrendChange", Order = 362, GroupName = "Parameters")]
        private bool AlertOnThreeBarTrendChange
        { get; set; }

        /// <summary>
        /// Another private switch in the "Parameters" group, at Order 370.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "IncompleteAddVolumeFilter", Description = "IncompleteAddVolumeFilter", Order = 370, GroupName = "Parameters")]
        private bool IncompleteAddVolumeFilter
        { get; set; }

        /// <summary>
        /// A double multiplier, with no Range attribute, so any value the type holds is accepted,
        /// including zero and negatives.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "RestrictAdvanceIfLESSXtimesVOLSMA", Description = "RestrictAdvanceIfLESSXtimesVOLSMA", Order = 380, GroupName = "Parameters")]
        private double RestrictAdvanceIfLESSXtimesVOLSMA
        { get; set; }

        /// <summary>
        /// Opens "4. Advanced Use Features" at Order 390; as a double with no Range attribute it
        /// takes fractional multipliers.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "RestrictAdvanceIfXtimesVOLSMA", Description = "RestrictAdvanceIfXtimesVOLSMA", Order = 390, GroupName = "4. Advanced Use Features")]
        public double RestrictAdvanceIfXtimesVOLSMA
        { get; set; }

        /// <summary>
        /// Listed right after RestrictAdvanceIfXtimesVOLSMA at Order 400 in the same group, and it
        /// has no Range limit either.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "FreezeAdvanceIfXtimesVOLSMA", Description = "FreezeAdvanceIfXtimesVOLSMA", Order = 400, GroupName = "4. Advanced Use Features")]
        public double FreezeAdvanceIfXtimesVOLSMA
        { get; set; }

        /// <summary>
        /// Private bool in "Parameters" at Order 410.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "LimitTimeCloseToAgainstTrendWhenLocked", Description = "LimitTimeCloseToAgainstTrendWhenLocked", Order = 410, GroupName = "Parameters")]
        private bool LimitTimeCloseToAgainstTrendWhenLocked
        { get; set; }

        /// <summary>
        /// The Range attribute keeps this bar count at 1 or more, so zero and negative counts are
        /// refused when the value is entered.
        /// </summary>
        [NinjaScriptProperty]
        [Range(1, int.MaxValue)]
        [Display(Name = "ATRFreezeAdvanceIfXBars", Description = "ATRFreezeAdvanceIfXBars", Order = 420, GroupName = "Parameters")]
        private int ATRFreezeAdvanceIfXBars
        { get; set; }

        /// <summary>
        /// A double with no Range attribute, so the accepted values are not bounded here.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "ATRFreezePercentage", Description = "ATRFreezePercentage", Order = 430, GroupName = "Parameters")]
        private double ATRFreezePercentage
        { get; set; }

        /// <summary>
        /// Private bool in "Parameters" at Order 440.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "AddPriorDayBarTweeks", Description = "AddPriorDayBarTweeks", Order = 440, GroupName = "Parameters")]
        private bool AddPriorDayBarTweeks
        { get; set; }

        /// <summary>
        /// Private bool in "Parameters" at Order 450.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "YMATRBadHalfHoursOnly", Description = "YMATRBadHalfHoursOnly", Order = 450, GroupName = "Parameters")]
        private bool YMATRBadHalfHoursOnly
        { get; set; }

        /// <summary>
        /// Range(1, int.MaxValue) keeps this whole-number distance at 1 or more.
        /// </summary>
        [NinjaScriptProperty]
        [Range(1, int.MaxValue)]
        [Display(Name = "MaxDistFromVWAPforSetup", Description = "MaxDistFromVWAPforSetup", Order = 460, GroupName = "Parameters")]
        private int MaxDistFromVWAPforSetup
        { get; set; }

        /// <summary>
        /// The Range attribute keeps this at 1 or more.
        /// </summary>
        [NinjaScriptProperty]
		[Display(Name = "FreezeCancelifRangeExceeds", Description = "FreezeCancelifRangeExceeds", Order = 470, GroupName = "Parameters")]
        [Range(1, int.MaxValue)]
        private int FreezeCancelifRangeExceeds
        { get; set; }

        /// <summary>
        /// Private bool in "Parameters" at Order 480, listed just after FreezeCancelifRangeExceeds.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "SeparateFreezeCancelAboveBelowVWAP", Description = "SeparateFreezeCancelAboveBelowVWAP", Order = 480, GroupName = "Parameters")]
        private bool SeparateFreezeCancelAboveBelowVWAP
        { get; set; }

        /// <summary>
        /// An int in group 4 with no Range attribute, so zero and negative tick counts are
        /// accepted.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "VWAPInteractionTicks", Description = "VWAPInteractionTicks", Order = 482, GroupName = "4. Advanced Use Features")]
        public int VWAPInteractionTicks
        { get; set; }

        /// <summary>
        /// Range(0, 120) bounds this double, so entries above 120 or below 0 are refused and 0 is
        /// the smallest value allowed.
        /// </summary>
        [NinjaScriptProperty]
        [Range(0, 120)]
        [Display(Name = "ThreeBarRetraceDisallowAndStop", Description = "ThreeBarRetraceDisallowAndStop", Order = 484, GroupName = "4. Advanced Use Features")]
        public double ThreeBarRetraceDisallowAndStop
        { get; set; }

        /// <summary>
        /// Has the same 0 to 120 bounds as ThreeBarRetraceDisallowAndStop, which lists just before
        /// it at Order 484.
        /// </summary>
        [NinjaScriptProperty]
        [Range(0, 120)]
        [Display(Name = "AfterRetraceAllowIfTicksBeyondVWAP", Description = "AfterRetraceAllowIfTicksBeyondVWAP", Order = 486, GroupName = "4. Advanced Use Features")]
        public double AfterRetraceAllowIfTicksBeyondVWAP
        { get; set; }

        /// <summary>
        /// An int in group 4 at Order 488, with no Range attribute.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "FreezeIfGapXTicks", Description = "FreezeIfGapXTicks", Order = 488, GroupName = "4. Advanced Use Features")]
        public int FreezeIfGapXTicks
        { get; set; }

        /// <summary>
        /// Listed directly after FreezeIfGapXTicks at Order 489, so the two gap settings sit next
        /// to each other in the grid.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "GapFreezeRangeTicksFromCenter", Description = "GapFreezeRangeTicksFromCenter", Order = 489, GroupName = "4. Advanced Use Features")]
        public int GapFreezeRangeTicksFromCenter
        { get; set; }

        /// <summary>
        /// Private bool in "Parameters" at Order 490.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "TESTINGONLYTurnOnLongOnStop", Description = "TESTINGONLYTurnOnLongOnStop", Order = 490, GroupName = "Parameters")]
        private bool TESTINGONLYTurnOnLongOnStop
        { get; set; }

        /// <summary>
        /// Public bool in group 4 at Order 500.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "RequireBarResetonStoporBarTrail", Description = "RequireBarResetonStoporBarTrail", Order = 500, GroupName = "4. Advanced Use Features")]
        public bool RequireBarResetonStoporBarTrail
        { get; set; }

        /// <summary>
        /// Last entry of group 4, at Order 510.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "NoMinSinceExitBars", Description = "NoMinSinceExitBars", Order = 510, GroupName = "4. Advanced Use Features")]
        public bool NoMinSinceExitBars
        { get; set; }

        /// <summary>
        /// Private bool at Order 518, just before the per-slot flags that begin at 520.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "SelectDivertHalfHours", Description = "SelectDivertHalfHours", Order = 518, GroupName = "Parameters")]
        private bool SelectDivertHalfHours
        { get; set; }
        #region Divert Half Hours

        /// <summary>
        /// There is one flag per half hour, from 0000 to 2330, with Order rising by 10 per slot so
        /// the grid lists them in clock order. For example, Divert0000 is 520, Divert0030 is 530
        /// and Divert2330 is 1030. The group header is named "5. Select Divert Half Hours", and the
        /// leading digit keeps the group in sequence after groups 3 and 4 when groups are sorted by name.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "Divert0000", Description = "Divert0000", Order = 520, GroupName = "5. Select Divert Half Hours")]
        public bool Divert0000
        { get; set; }

        /// <summary>
        /// Every Divert flag is a plain bool auto-property, so all default to false unless
        /// something sets them.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "Divert0030", Description = "Divert0030", Order = 530, GroupName = "5. Select Divert Half Hours")]
        public bool Divert0030
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert0100", Description = "Divert0100", Order = 540, GroupName = "5. Select Divert Half Hours")]
        public bool Divert0100
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert0130", Description = "Divert0130", Order = 550, GroupName = "5. Select Divert Half Hours")]
        public bool Divert0130
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert0200", Description = "Divert0200", Order = 560, GroupName = "5. Select Divert Half Hours")]
        public bool Divert0200
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert0230", Description = "Divert0230", Order = 570, GroupName = "5. Select Divert Half Hours")]
        public bool Divert0230
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert0300", Description = "Divert0300", Order = 580, GroupName = "5. Select Divert Half Hours")]
        public bool Divert0300
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert0330", Description = "Divert0330", Order = 590, GroupName = "5. Select Divert Half Hours")]
        public bool Divert0330
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert0400", Description = "Divert0400", Order = 600, GroupName = "5. Select Divert Half Hours")]
        public bool Divert0400
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert0430", Description = "Divert0430", Order = 610, GroupName = "5. Select Divert Half Hours")]
        public bool Divert0430
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert0500", Description = "Divert0500", Order = 620, GroupName = "5. Select Divert Half Hours")]
        public bool Divert0500
        { get; set; }

        /// <summary>
        /// Each of the four ThisIsSEPARATE flags, at 0525, 0625, 0725 and 0825, takes its own Order
        /// slot between two half hours, so every flag after it moves down by one. For example,
        /// Divert0530 gets 640 rather than 630.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "Divert0525ThisIsSEPARATE", Description = "Divert0525ThisIsSEPARATE", Order = 630, GroupName = "5. Select Divert Half Hours")]
        public bool Divert0525ThisIsSEPARATE
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert0530", Description = "Divert0530", Order = 640, GroupName = "5. Select Divert Half Hours")]
        public bool Divert0530
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert0600", Description = "Divert0600", Order = 650, GroupName = "5. Select Divert Half Hours")]
        public bool Divert0600
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert0625ThisIsSEPARATE", Description = "Divert0625ThisIsSEPARATE", Order = 660, GroupName = "5. Select Divert Half Hours")]
        public bool Divert0625ThisIsSEPARATE
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert0630", Description = "Divert0630", Order = 670, GroupName = "5. Select Divert Half Hours")]
        public bool Divert0630
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert0700", Description = "Divert0700", Order = 680, GroupName = "5. Select Divert Half Hours")]
        public bool Divert0700
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert0725ThisIsSEPARATE", Description = "Divert0725ThisIsSEPARATE", Order = 690, GroupName = "5. Select Divert Half Hours")]
        public bool Divert0725ThisIsSEPARATE
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert0730", Description = "Divert0730", Order = 700, GroupName = "5. Select Divert Half Hours")]
        public bool Divert0730
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert0800", Description = "Divert0800", Order = 710, GroupName = "5. Select Divert Half Hours")]
        public bool Divert0800
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert0825ThisIsSEPARATE", Description = "Divert0825ThisIsSEPARATE", Order = 720, GroupName = "5. Select Divert Half Hours")]
        public bool Divert0825ThisIsSEPARATE
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert0830", Description = "Divert0830", Order = 730, GroupName = "5. Select Divert Half Hours")]
        public bool Divert0830
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert0900", Description = "Divert0900", Order = 740, GroupName = "5. Select Divert Half Hours")]
        public bool Divert0900
        { get; set; }

        /// <summary>
        /// Divert0930 sits at Order 750, ten below Divert1000.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "Divert0930", Description = "Divert0930", Order = 750, GroupName = "5. Select Divert Half Hours")]
        public bool Divert0930
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert1000", Description = "Divert1000", Order = 760, GroupName = "5. Select Divert Half Hours")]
        public bool Divert1000
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert1030", Description = "Divert1030", Order = 770, GroupName = "5. Select Divert Half Hours")]
        public bool Divert1030
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert1100", Description = "Divert1100", Order = 780, GroupName = "5. Select Divert Half Hours")]
        public bool Divert1100
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert1130", Description = "Divert1130", Order = 790, GroupName = "5. Select Divert Half Hours")]
        public bool Divert1130
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert1200", Description = "Divert1200", Order = 800, GroupName = "5. Select Divert Half Hours")]
        public bool Divert1200
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert1230", Description = "Divert1230", Order = 810, GroupName = "5. Select Divert Half Hours")]
        public bool Divert1230
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert1300", Description = "Divert1300", Order = 820, GroupName = "5. Select Divert Half Hours")]
        public bool Divert1300
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert1330", Description = "Divert1330", Order = 830, GroupName = "5. Select Divert Half Hours")]
        public bool Divert1330
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert1400", Description = "Divert1400", Order = 840, GroupName = "5. Select Divert Half Hours")]
        public bool Divert1400
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert1430", Description = "Divert1430", Order = 850, GroupName = "5. Select Divert Half Hours")]
        public bool Divert1430
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert1500", Description = "Divert1500", Order = 860, GroupName = "5. Select Divert Half Hours")]
        public bool Divert1500
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert1530", Description = "Divert1530", Order = 870, GroupName = "5. Select Divert Half Hours")]
        public bool Divert1530
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert1600", Description = "Divert1600", Order = 880, GroupName = "5. Select Divert Half Hours")]
        public bool Divert1600
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert1630", Description = "Divert1630", Order = 890, GroupName = "5. Select Divert Half Hours")]
        public bool Divert1630
        { get; set; }

        /// <summary>
        /// From Divert1700 onward no extra slots come between the half hours, so each Order is
        /// exactly 10 above the one before, up to 1030 for Divert2330.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "Divert1700", Description = "Divert1700", Order = 900, GroupName = "5. Select Divert Half Hours")]
        public bool Divert1700
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert1730", Description = "Divert1730", Order = 910, GroupName = "5. Select Divert Half Hours")]
        public bool Divert1730
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert1800", Description = "Divert1800", Order = 920, GroupName = "5. Select Divert Half Hours")]
        public bool Divert1800
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert1830", Description = "Divert1830", Order = 930, GroupName = "5. Select Divert Half Hours")]
        public bool Divert1830
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert1900", Description = "Divert1900", Order = 940, GroupName = "5. Select Divert Half Hours")]
        public bool Divert1900
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert1930", Description = "Divert1930", Order = 950, GroupName = "5. Select Divert Half Hours")]
        public bool Divert1930
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert2000", Description = "Divert2000", Order = 960, GroupName = "5. Select Divert Half Hours")]
        public bool Divert2000
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert2030", Description = "Divert2030", Order = 970, GroupName = "5. Select Divert Half Hours")]
        public bool Divert2030
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert2100", Description = "Divert2100", Order = 980, GroupName = "5. Select Divert Half Hours")]
        public bool Divert2100
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert2130", Description = "Divert2130", Order = 990, GroupName = "5. Select Divert Half Hours")]
        public bool Divert2130
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert2200", Description = "Divert2200", Order = 1000, GroupName = "5. Select Divert Half Hours")]
        public bool Divert2200
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert2230", Description = "Divert2230", Order = 1010, GroupName = "5. Select Divert Half Hours")]
        public bool Divert2230
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert2300", Description = "Divert2300", Order = 1020, GroupName = "5. Select Divert Half Hours")]
        public bool Divert2300
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Divert2330", Description = "Divert2330", Order = 1030, GroupName = "5. Select Divert Half Hours")]
        public bool Divert2330
        { get; set; }

        #endregion

        #endregion
        /// <summary>
        /// Takes both button grids and their added rows out of the Chart Trader layout. The early
        /// return on panelActive makes a second call a no-op, so a tab change followed by
        /// termination does not remove twice.
        /// </summary>
        protected void RemoveWPFControls()
        {
            if (!panelActive)
                return;

            if (chartTraderButtonsGrid != null || upperButtonsGrid != null)
            {
                // Removes the exact RowDefinition instance built in CreateWPFControls, not simply
                // the last row, so rows other code may have added stay in place.
                chartTraderButtonsGrid.Children.Remove(upperButtonsGrid);
                chartTraderButtonsGrid.RowDefinitions.Remove(addedRow1);
            }
            if (chartTraderButtonsGrid != null || lowerButtonsGrid != null)
            {
                // The lower grid and its row were added to the outer chartTraderGrid rather than
                // to the inner buttons grid, so they are removed from there.
                chartTraderGrid.Children.Remove(lowerButtonsGrid);
                chartTraderGrid.RowDefinitions.Remove(addedRow2);
            }

            // Clearing the flag lets InsertWPFControls add the same grids and rows back the next
            // time this chart's tab is selected.
            panelActive = false;
        }
        /// <summary>
        /// Looks through every tab of the chart window for one whose ChartTab hosts this strategy's
        /// ChartControl and checks whether that tab is the selected item. It returns true only when
        /// both hold, so a window showing another chart's tab gives false.
        /// </summary>
        private bool TabSelected()
        {
            bool found = false;

            // Loops over every tab without stopping early, so found ends true if any matching tab
            // is the selected one.
            foreach (System.Windows.Controls.TabItem tabItem in chartWindow.MainTabControl.Items)
                if ((tabItem.Content as NinjaTrader.Gui.Chart.ChartTab).ChartControl == ChartControl)
                    if (tabItem == chartWindow.MainTabControl.SelectedItem)
                        found = true;

            return found;
        }

        /// <summary>
        /// Runs on the chart window's tab SelectionChanged event. SelectionChanged is a routed
        /// event that can also bubble up from selectors nested inside a tab, so the guards below
        /// drop any event whose first added item is not a TabItem holding a ChartTab.
        /// </summary>
        private void TabChangedHandler(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // AddedItems is empty when the event only removed a selection, and there is then no
            // new tab to test.
            if (e.AddedItems.Count <= 0)
                return;

            // Keeps the newly selected tab and its ChartTab in the shared tabItem and chartTab
            // fields before deciding.
            tabItem = e.AddedItems[0] as System.Windows.Controls.TabItem;
            if (tabItem == null)
                return;

            chartTab = tabItem.Content as NinjaTrader.Gui.Chart.ChartTab;
            if (chartTab == null)
                return;

            // Inserts when this strategy's chart is now showing and removes otherwise. Both calls
            // check panelActive, so switching between two other tabs causes no repeated removal.
            if (TabSelected())
                InsertWPFControls();
            else
                RemoveWPFControls();
        }
        /// <summary>
        /// Returns false only when the master instrument type is Stock, and true for futures,
        /// forex, options and every other type.
        /// </summary>
        private bool IsNotStockInstrument()
        {
            if (Instrument.MasterInstrument.InstrumentType == InstrumentType.Stock)
                return false;
            return true;
        }
        /// <summary>
        /// Thin wrapper so the dispatcher lambda in OnStateChange calls one fixed entry point for
        /// building the controls.
        /// </summary>
        private void CreateControls()
        {
            CreateWPFControls();
        }
        /// <summary>
        /// Matching wrapper for teardown, also queued on the dispatcher from OnStateChange.
        /// </summary>
        private void DisposeControls()
        {
            DisposeWPFControls();
        }

        /// <summary>
        /// Sets the display name in SetDefaults, builds the buttons on entering Historical and
        /// tears them down on Terminated.
        /// </summary>
        protected override void OnStateChange()
        {
            if (State == State.SetDefaults)
            {
                Description = @"EbbnFlow41";
                Name = "EbbnFlow41";
            }
            else if (State == State.Historical)
            {
                // The chart-trader panel is built on the chart's UI thread.
                if (ChartControl != null)
                    ChartControl.Dispatcher.InvokeAsync(new Action(() => CreateControls()));
            }
            else if (State == State.Terminated)
            {
                // Teardown is queued on the UI thread as well, because WPF elements may only be
                // touched from the thread that owns them. DisposeWPFControls checks chartWindow
                // and buttonsArray for null, which covers the case where the strategy terminates
                // before the build ran.
                if (ChartControl != null)
                    ChartControl.Dispatcher.InvokeAsync(new Action(() => DisposeControls()));
            }
        }

        /// <summary>
        /// Runs on the UI thread when "Divert On" is clicked. It only ever sets ForcedDivertOn to
        /// true and never clears it.
        /// </summary>
        protected void Button1Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ForcedDivertOn = true;
        }

        /// <summary>
        /// "Divert Off" button: sets ForcedDivertOff to true and does nothing else.
        /// </summary>
        protected void Button2Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ForcedDivertOff = true;
        }

        /// <summary>
        /// "Divert Reset" button: sets ForcedDivertReset to true.
        /// </summary>
        protected void Button3Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ForcedDivertReset = true;
        }

        /// <summary>
        /// "Flatten Diverted" button: sets Button4FlattenDivertedTrade to true without placing any
        /// order itself.
        /// </summary>
        protected void Button4Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Button4FlattenDivertedTrade = true;
        }

        /// <summary>
        /// Finds the Chart Trader grids of the window that hosts this chart and builds the two
        /// button grids, the rows to host them and the four buttons with their click handlers. It
        /// then inserts the grids at once if this chart's tab is showing, and subscribes to tab
        /// changes so later switches are tracked.
        /// </summary>
        protected void CreateWPFControls()
        {
            // GetWindow walks up from the chart control to its top-level window, and the cast
            // yields null when that window is not a Chart. In that case nothing is built or
            // subscribed.
            chartWindow = System.Windows.Window.GetWindow(ChartControl.Parent) as NinjaTrader.Gui.Chart.Chart;

            if (chartWindow == null)
                return;

            // Finds the Chart Trader control by its element name, and its content Grid becomes the
            // outer layout that later receives the lower button grid.
            chartTraderGrid = (chartWindow.FindFirst("ChartWindowChartTraderControl") as NinjaTrader.Gui.Chart.ChartTrader).Content as System.Windows.Controls.Grid;
            // The first child of that outer grid is the inner buttons grid that later receives the
            // upper button grid.
            chartTraderButtonsGrid = chartTraderGrid.Children[0] as System.Windows.Controls.Grid;

            // Two buttons in the upper grid and two in the lower one, each grid with a margin
            // column between its buttons.
            upperButtonsGrid = new System.Windows.Controls.Grid();
            // Spanning 3 columns lets the upper grid stretch across the inner grid's columns
            // instead of sitting in column 0 only.
            System.Windows.Controls.Grid.SetColumnSpan(upperButtonsGrid, 3);
            upperButtonsGrid.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition());
            // The middle column is a fixed gap as wide as the application's MarginBase resource,
            // while the two outer star columns share the rest equally.
            upperButtonsGrid.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition() { Width = new System.Windows.GridLength((double)System.Windows.Application.Current.FindResource("MarginBase")) });
            upperButtonsGrid.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition());

            lowerButtonsGrid = new System.Windows.Controls.Grid();
            // The lower grid spans 4 columns of the outer grid but has the same three-column
            // layout as the upper grid.
            System.Windows.Controls.Grid.SetColumnSpan(lowerButtonsGrid, 4);
            lowerButtonsGrid.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition());
            lowerButtonsGrid.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition() { Width = new System.Windows.GridLength((double)System.Windows.Application.Current.FindResource("MarginBase")) });
            lowerButtonsGrid.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition());

            // Both rows are created once and reused on every insert and remove, which lets
            // RemoveWPFControls find them by instance. Heights are 31 and 40 device-independent
            // units.
            addedRow1 = new System.Windows.Controls.RowDefinition { Height = new System.Windows.GridLength(31) };
            addedRow2 = new System.Windows.Controls.RowDefinition { Height = new System.Windows.GridLength(40) };

            // Borrows the platform's BasicEntryButton style so the new buttons look like the
            // built-in Chart Trader buttons.
            var style = System.Windows.Application.Current.FindResource("BasicEntryButton") as System.Windows.Style;
            string[] captions = { "Divert On", "Divert Off", "Divert Reset", "Flatten Diverted" };
            buttonsArray = new System.Windows.Controls.Button[4];
            for (int i = 0; i < 4; i++)
            {
                buttonsArray[i] = new System.Windows.Controls.Button
                {
                    Content = captions[i],
                    Height = 30,
                    Margin = new System.Windows.Thickness(0, 0, 0, 0),
                    Padding = new System.Windows.Thickness(0, 0, 0, 0),
                    Style = style
                };
                // Even indexes go to column 0 and odd ones to column 2, leaving column 1 as the
                // gap. For example, i = 3 gives 3 % 2 = 1, so "Flatten Diverted" lands in column 2
                // beside "Divert Reset".
                System.Windows.Controls.Grid.SetColumn(buttonsArray[i], i % 2 == 0 ? 0 : 2);
            }

            // Each button's index in buttonsArray matches its caption and handler: 0 is On, 1 is
            // Off, 2 is Reset and 3 is Flatten.
            buttonsArray[0].Click += new System.Windows.RoutedEventHandler(Button1Click);
            buttonsArray[1].Click += new System.Windows.RoutedEventHandler(Button2Click);
            buttonsArray[2].Click += new System.Windows.RoutedEventHandler(Button3Click);
            buttonsArray[3].Click += new System.Windows.RoutedEventHandler(Button4Click);

            // Buttons 0 and 1 form the upper pair and buttons 2 and 3 the lower pair, which
            // matches the column split made above.
            upperButtonsGrid.Children.Add(buttonsArray[0]);
            upperButtonsGrid.Children.Add(buttonsArray[1]);
            lowerButtonsGrid.Children.Add(buttonsArray[2]);
            lowerButtonsGrid.Children.Add(buttonsArray[3]);

            // Handles the tab already showing at build time, since SelectionChanged fires only on
            // later switches.
            if (TabSelected())
                InsertWPFControls();

            // Subscribing after the initial insert means the handler only reacts to switches that
            // happen after this point.
            chartWindow.MainTabControl.SelectionChanged += TabChangedHandler;
        }

        /// <summary>
        /// Unsubscribes from tab changes first, so a tab switch during teardown cannot put the
        /// grids back. It then detaches the click handlers and removes the grids if they are
        /// showing.
        /// </summary>
        public void DisposeWPFControls()
        {
            if (chartWindow != null)
                chartWindow.MainTabControl.SelectionChanged -= TabChangedHandler;

            // buttonsArray stays null when CreateWPFControls returned early, and the check avoids
            // touching buttons that were never made.
            if (buttonsArray != null)
            {
                buttonsArray[0].Click -= Button1Click;
                buttonsArray[1].Click -= Button2Click;
                buttonsArray[2].Click -= Button3Click;
                buttonsArray[3].Click -= Button4Click;
            }

            // Relies on the panelActive check inside RemoveWPFControls, so this is harmless when
            // the grids were never inserted.
            RemoveWPFControls();
        }

        /// <summary>
        /// Appends one row to each target grid and places the matching button grid in it. The
        /// panelActive check stops a second call from adding the same elements twice, which WPF
        /// rejects for an element that already has a parent.
        /// </summary>
        public void InsertWPFControls()
        {
            if (panelActive)
                return;

            // The row is added before SetRow so Count - 1 names the new row. For example, an inner
            // grid with 4 rows grows to 5, and the upper grid goes into row index 4.
            chartTraderButtonsGrid.RowDefinitions.Add(addedRow1);
            System.Windows.Controls.Grid.SetRow(upperButtonsGrid, chartTraderButtonsGrid.RowDefinitions.Count - 1);
            chartTraderButtonsGrid.Children.Add(upperButtonsGrid);

            // Same steps on the outer Chart Trader grid: add addedRow2, point the lower grid at
            // the new last index, then add it as a child.
            chartTraderGrid.RowDefinitions.Add(addedRow2);
            System.Windows.Controls.Grid.SetRow(lowerButtonsGrid, chartTraderGrid.RowDefinitions.Count - 1);
            chartTraderGrid.Children.Add(lowerButtonsGrid);

            // Set only after both grids are in place, and it stays true until RemoveWPFControls
            // clears it.
            panelActive = true;
        }
	}
}
