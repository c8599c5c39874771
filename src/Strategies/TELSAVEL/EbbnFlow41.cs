/*
 * Holds the run-time state of a NinjaTrader strategy and its licensing constructor. Scalar fields
 * track price levels, three-bar trend progress, order handles, pending-order counts, trailing-stop
 * prices and trade restriction flags. A second group keeps references to WPF grids, rows and
 * buttons for a Chart Trader button panel, next to public bool flags. Six Series<double> fields
 * are hidden from the property grid and from XML serialization. The constructor registers a vendor
 * license whose fallback callback decides by instrument type.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Xml.Serialization;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.Gui.Chart;
using NinjaTrader.NinjaScript.DrawingTools;
namespace NinjaTrader.NinjaScript.Strategies.TELSAVEL
{
    public partial class EbbnFlow41 : Strategy
    {
        //instance variables
        private double 
            CurrentHighestBarCloseWhenFlat = 0, 
            CurrentLowestBarCloseWhenFlat, 
            CurrTakeTradeLONGLocation = 0, 
            CurrTakeTrade2NDLONGLocation = 0, 
            CurrTakeTradeSHORTLocation, 
            CurrTakeTrade2NDSHORTLocation;

        /// <summary>
        /// In a comma-separated declaration an initializer applies only to its own name, so
        /// UpbarAhigh, UpbarBhigh, UpbarChigh and ThreeUpbarHigh get none. As class fields they
        /// still start at 0.0, the default for double, so every field in this group begins at zero.
        /// </summary>
        private double 
            UpbarAhigh, 
            UpbarAlow = 0, 
            UpbarBhigh, 
            UpbarBlow = 0, 
            UpbarChigh, 
            UpbarClow = 0, 
            ThreeUpbarHigh, 
            ThreeUpbarLow = 0;
        /// <summary>
        /// The uptrend flag starts false and its step counter on the next line starts at zero,
        /// matching the mirrored downtrend pair further down.
        /// </summary>
        private bool InThreeBarUptrend = false;
        private int STEPSThreeBarUPTREND = 0;
        /// <summary>
        /// Mirrors the uptrend block, but the explicit zeros sit on the highs instead of the lows;
        /// the rest default to 0.0, so this group also starts at zero.
        /// </summary>
        private double 
            DownbarAhigh = 0, 
            DownbarAlow, 
            DownbarBhigh = 0, 
            DownbarBlow, 
            DownbarChigh = 0, 
            DownbarClow, 
            ThreeDownbarHigh = 0, 
            ThreeDownbarLow;
        private bool InThreeBarDowntrend = false; 
        private int STEPSThreeBarDOWNTREND = 0;

        /// <summary>
        /// Order references are null until assigned, so a null handle here means no order object
        /// has been stored in that slot yet.
        /// </summary>
        private NinjaTrader.Cbi.Order 
            Long1ordervar, 
            Long2ordervar, 
            Short1ordervar, 
            Short2ordervar;

        /// <summary>
        /// Four separate counters, one per first or second, long or short slot, each starting at
        /// zero.
        /// </summary>
        private int 
            Set1stPendingLongOrderCount = 0, 
            Set2ndPendingLongOrderCount = 0, 
            Set1stPendingShortOrderCount = 0, 
            Set2ndPendingShortOrderCount = 0;

        /// <summary>
        /// Entry and trail-stop prices for the first long and short trades start at 0.0, and the
        /// bar count beside them starts at 0.
        /// </summary>
        private double Long1EntryLocationForSettingStop = 0;
        private int BarTrailTrade1StopCount = 0;
        private double LONG1BarTrailStopLocation = 0;
        private double Short1EntryLocationForSettingStop = 0;
        private double SHORT1BarTrailStopLocation = 0;

        private int EnsureTrailingResetWhenFlat = 0;

        /// <summary>
        /// Same layout for the second trades, with its own bar counter, so the two trades' trail
        /// state can be kept apart.
        /// </summary>
        private double Long2EntryLocationForSettingStop = 0;
        private int BarTrailTrade2StopCount = 0;
        private double LONG2BarTrailStopLocation = 0; 
        private double Short2EntryLocationForSettingStop = 0;
        private double SHORT2BarTrailStopLocation = 0;

        private bool 
            SixETimeRestrict = false; 

        private int HalfHourResetSteps = 0;
        private bool HalfHourDivertRestrict = false; 
        private int HalfHourDivertSteps = 0;

        /// <summary>
        /// Mixed initializers again; the members without one, such as SkippingLong1StopLocation,
        /// still start at 0.0, so all twelve prices begin at zero.
        /// </summary>
        private double 
            SkippingLong1Location = 0, 
            SkippingLong1StopLocation, 
            SkippingLong1TargetLocation = 0, 
            SkippingLong2Location = 0, 
            SkippingLong2StopLocation, 
            SkippingLong2TargetLocation = 0, 
            SkippingShort1Location, 
            SkippingShort1StopLocation = 0, 
            SkippingShort1TargetLocation, 
            SkippingShort2Location, 
            SkippingShort2StopLocation = 0, 
            SkippingShort2TargetLocation;

        /// <summary>
        /// Five flags, each starting false.
        /// </summary>
        private bool 
            HalfHourDivertLock = false, 
            PendingLiveLong1Order = false, 
            PendingLiveShort1Order = false, 
            PendingDivertedLong1Order = false, 
            PendingDivertedShort1Order = false;

        private int 
            CB = 0, 
            DivertedEntryBar = 0;

        /// <summary>
        /// Volume accumulators are double rather than int, and both start at zero.
        /// </summary>
        private double 
            TriggerBarVolume = 0, 
            AfterTriggerToEntryVolume = 0;
        private int VFTB = 0;
        private double 
            BarInProgressAfterTriggerToEntryVolume = 0, 
            CloseOf240BarWhenExceeds3xSMAVolume = 0;
        private bool RestrictTrades240BarExceeds3xSMAVolume = false;

        private bool 
            FreezeAdvanceXtimesVOLSMA = false;

        private double 
            FreezeLocationXtimesVOLSMA = 0;

        private int 
            ATRFB = 0, 
            ATR2FB = 0;

        private double ATRFreezeRangeCenter = 0;

        private bool FreezeAdvanceATR = false;

        /// <summary>
        /// Both multipliers start at 0, so any product taken with them is zero until they are
        /// assigned.
        /// </summary>
        private double 
            ATRFreezeAdvanceIfXBarsPriorDayMultiplier = 0, 
            ATRFreezePercentagePriorDayMultiplier = 0;

        private int 
            PDBT = 0, 
            PDBTN = 0, 
            PriorDayBarTweeksRating = 0;

        private double 
            ATRUPMOVEReleaseRetrace = 0, 
            ATRDOWNMOVEReleaseRetrace = 0;

        private bool YMATRBadHalfHoursRestrict = false;

        private bool BreakEvenActivate = false;

        private int 
            RAIXT = 0, 
            MAIXT = 0, 
            FAIXT = 0, 
            MAIGT = 0, 
            FAIGT = 0, 
            DLOGT = 0, 
            DSOGT = 0, 
            FCIRE = 0, 
            PSOGC = 0, 
            FRBAR = 0, 
            PSCAN = 0;

        private int 
            VWAP3CB = 0, 
            VWAP7CB = 0, 
            Retrace11CB = 0, 
            Retrace14CB = 0, 
            Retrace11bCB = 0, 
            Retrace14bCB = 0;

        private bool 
            StopOnThreeBarTrendChangeTrigger = false, 
            AlertOnThreeBarTrendChangeUpTrigger = false, 
            AlertOnThreeBarTrendChangeDownTrigger = false;

        private bool 
            OnlyAllowTradesBehindVWAPAllow = false, 
            OnlyAllowTradesBehindRetraceAllow = false;

        private bool 
            EnableShortTargetMoveDOWN = false, 
            EnableShortTargetMoveUP = false;

        private double 
            CurrentBarCloseRetraceTarget = 0;
        private bool EnableShortTargetMoveRETRACE = false;

        private bool 
            CloseBarRetraceActivate = false;

        private int CBTCB = 0;

        private bool 
            StartInDivertedModeHasTriggered = false, 
            VWAPChartCommentTriggerLong = false, 
            VWAPChartCommentTriggerShort = false, 
            ThreeBarTrendChangeToUpVWAPComment = false, 
            ThreeBarTrendChangeToDownVWAPComment = false, 
            RetraceChartCommentTriggerLong = false, 
            RetraceChartCommentTriggerShort = false;

        /// <summary>
        /// SGShortHighestHigh, SGShortTradeLow and SGLongHighForming have no initializer but still
        /// start at 0.0. The two allow flags on the next declaration start false.
        /// </summary>
        private double 
            SGShortHighestHigh, 
            SGShortLowForming = 0, 
            SGShortTradeLow, 
            SGLongLowestLow = 0, 
            SGLongHighForming, 
            SGLongTradeHigh = 0;

        private bool 
            SGAllowTradeShort, 
            SGAllowTradeLong;

        private bool 
            SGSwitchUpLongTrueDownShortFalse = false;

        private int 
            SGLongSteps = 0, 
            SGShortSteps = 0;

        private bool SG2InUptrend = false;
        /// <summary>
        /// The blank line inside the declaration separates four top-side fields from four
        /// bottom-side fields. All eight doubles start at zero whether or not they carry an
        /// initializer.
        /// </summary>
        private double 
            SG2Top = 0,
            SG2LowerTopPending, 
            SG2TopResidual = 0, 
            SG2TopResidualNOTRADE = 0, 

            SG2Bottom, 
            SG2HigherBottomPending = 0, 
            SG2BottomResidual, 
            SG2BottomResidualNOTRADE;
        private int SG2CB = 0;
        private bool SG2DirectionToStartRunOnce = false;
        private bool 
            SG2AllowTrendContinuationTradeLong = false,
            SG2AllowTrendContinuationTradeShort = false;

        private double 
            SG2TopResidualExtraForTrendContinuation = 0, 
            SG2BottomResidualExtraForTrendContinuation;

        /// <summary>
        /// Twelve int fields, X0 through X9 plus Y and Z, each explicitly zero.
        /// </summary>
        private int 
            SG2TrendTrackingX0 = 0, 
            SG2TrendTrackingX1 = 0, 
            SG2TrendTrackingX2 = 0, 
            SG2TrendTrackingX3 = 0, 
            SG2TrendTrackingX4 = 0, 
            SG2TrendTrackingX5 = 0, 
            SG2TrendTrackingX6 = 0, 
            SG2TrendTrackingX7 = 0, 
            SG2TrendTrackingX8 = 0, 
            SG2TrendTrackingX9 = 0, 
            SG2TrendTrackingY = 0, 
            SG2TrendTrackingZ = 0;

        private bool 
            SG2TrendTrackingUpdate = false;

        /// <summary>
        /// Five int fields with no initializer, which as class fields still start at zero.
        /// </summary>
        private int 
            SG2TrendTrackingZ4prior, 
            SG2TrendTrackingZ3prior, 
            SG2TrendTrackingZ2prior, 
            SG2TrendTrackingZ1prior, 
            SG2TrendTrackingLast;

        private bool 
            SG2TrendTradeSuspend = false;

        private bool PreSetupLimitEntryFloatingLocked = false;
        private double PreSetupLONGLimitEntryFloatingPriceLocation = 0;
        /// <summary>
        /// Fourteen order handles, lettered A to G for each side, all null until assigned. They
        /// line up by letter and side with the fourteen limit prices declared next, which all start
        /// at 0.0.
        /// </summary>
        private NinjaTrader.Cbi.Order 
            Long1PREAordervar,
            Long1PREBordervar, 
            Long1PRECordervar, 
            Long1PREDordervar, 
            Long1PREEordervar, 
            Long1PREFordervar, 
            Long1PREGordervar, 
            Short1PREAordervar, 
            Short1PREBordervar, 
            Short1PRECordervar, 
            Short1PREDordervar, 
            Short1PREEordervar, 
            Short1PREFordervar, 
            Short1PREGordervar;

        private double 
            PreSetupLimitPriceA = 0, 
            PreSetupLimitPriceB = 0, 
            PreSetupLimitPriceC = 0, 
            PreSetupLimitPriceD = 0, 
            PreSetupLimitPriceE = 0, 
            PreSetupLimitPriceF = 0, 
            PreSetupLimitPriceG = 0, 
            PreSetupLimitSHORTPriceA = 0, 
            PreSetupLimitSHORTPriceB = 0, 
            PreSetupLimitSHORTPriceC = 0, 
            PreSetupLimitSHORTPriceD = 0, 
            PreSetupLimitSHORTPriceE = 0, 
            PreSetupLimitSHORTPriceF = 0, 
            PreSetupLimitSHORTPriceG = 0;
        private bool PreSetupGapCausesEntry = false;

        private bool TempDisableSection = false;

        private double 
            GapMonitorClosePrice = 0;
        private bool GapFreezeAdvance = false;
        private double GapFreezeLocation = 0;

        /// <summary>
        /// The session iterator is null until an instance is created. The two int switches start at
        /// zero, and RealTimeState starts false without an initializer.
        /// </summary>
        private NinjaTrader.Data.SessionIterator mySessionIterator;
        private int mySessionBeginSwitch = 0;
        private int mySessionEndSwitch = 0;
        private bool RealTimeState;

        /// <summary>
        /// Submission, revision, cancellation and execution counters start at zero. OERcalculation
        /// is a double so it can hold a fractional value, unlike the int counters around it.
        /// </summary>
        private int OERcalcSubmissions = 0;
        private int OERcalcRevisions = 0;
        private int OERcalcCancellations = 0;
        private double OERcalculation = 0;
        private int OERcalcExecutions = 0;

        /// <summary>
        /// Starts null, not as an empty string.
        /// </summary>
        private String PositionForExitEmail;

        //Chart Trader Button Panel
        private System.Windows.Controls.RowDefinition 
            addedRow1,
            addedRow2;

        private ChartTab chartTab;

        private Chart chartWindow;

        private System.Windows.Controls.Grid 
            chartTraderGrid,
            chartTraderButtonsGrid,
            lowerButtonsGrid,
            upperButtonsGrid;

        /// <summary>
        /// The button array is null until allocated, and panelActive starts false.
        /// </summary>
        private System.Windows.Controls.Button[] buttonsArray;

        private bool panelActive;

        private System.Windows.Controls.TabItem tabItem;

        /// <summary>
        /// These are public fields, not properties, so other code can set them directly. All four
        /// start false.
        /// </summary>
        public bool ForcedDivertOn = false;
        public bool ForcedDivertOff = false;
        public bool ForcedDivertReset = false;
        public bool Button4FlattenDivertedTrade = false;

        /// <summary>
        /// Browsable(false) hides the series from the property grid and XmlIgnore keeps it out of
        /// XML serialization, since a Series&lt;double&gt; holds per-bar values rather than a
        /// setting. Each series field is null until instantiated.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public Series<double> PlotVWAPUpperLong;

        [Browsable(false)]
        [XmlIgnore]
        public Series<double> PlotVWAPLowerLong;

        [Browsable(false)]
        [XmlIgnore]
        public Series<double> PlotVWAPUpperShort;

        [Browsable(false)]
        [XmlIgnore]
        public Series<double> PlotVWAPLowerShort;

        [Browsable(false)]
        [XmlIgnore]
        public Series<double> PlotRetraceVWAPUpperLong;

        [Browsable(false)]
        [XmlIgnore]
        public Series<double> PlotRetraceVWAPLowerShort;

        public EbbnFlow41()
        {
            // The lambda is handed over as a callback and is not run inside the constructor, so
            // Instrument is read only when the callback runs. It returns false for
            // InstrumentType.Future and true for any other type, for example a stock or forex
            // instrument.
            VendorLicense("PrisaLia", "EbbnFlow", "http://www.vendor.example", "support@vendor.example", () => 
            { 
                //Code to execute if license was not provided. This function runs at run-time
                if (Instrument.MasterInstrument.InstrumentType == InstrumentType.Future)
                    return false;
                // Reached for every instrument type other than Future.
                return true;
            });
        }
    }
}
