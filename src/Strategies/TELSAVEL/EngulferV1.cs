/*
 * Runs a NinjaTrader strategy that trades up to four long slots and four short slots (Trade1 to
 * Trade4), each with its own pattern. A slot fires when a bar opens across a line of two 144-bar
 * regression channels of width 2 and width 1, while the bar before it opened or closed on the
 * other side. OnBarUpdate checks each enabled slot on every closed bar. For a signal it closes any
 * opposite position, then enters, and records the entry close, a two-bar body target and the
 * five-bar extreme of opens and closes. OnOrderUpdate tracks each slot's entry order by name, and
 * OnExecutionUpdate attaches a stop and a target when an entry fills and clears the slot's state
 * when either exit fills. With target switching on, a close past the five-bar extreme moves the
 * target to the entry close, and three bars later the slot either re-targets the body target
 * clamped at the wide band or, if it has already exited, enters again.
 */
using System;
using System.ComponentModel.DataAnnotations;
using NinjaTrader.Cbi;
using NinjaTrader.NinjaScript.DrawingTools;

namespace NinjaTrader.NinjaScript.Strategies.TELSAVEL
{
    /// <summary>
    /// Every slot keeps its own copy of each flag, price and order reference in separate fields. A
    /// change to one slot's behaviour therefore means editing its block in OnBarUpdate, its branch
    /// in OnOrderUpdate and its region in OnExecutionUpdate. The matching blocks of the other seven
    /// slots repeat the same logic with their own field names.
    /// </summary>
    public class EngulferV1 : Strategy
    {
        #region Variables


        private bool								LRISwitchTrueWhenAboveRG							= false;
        private bool								LRISwitchTrueWhenBelowRG							= false;
        private bool								Donotrunsetequaltotruebecausealwaysfalse			= false; //this is set false so intended
        private int									Barcount0											= 0;
        private	bool								Slowtoppingpreventerstep1							= false;
        private	bool								Slowbottomingpreventerstep1							= false;
   
        private int									Barcount1											= 0;
        private int									Barcount2											= 0;
        private int									Barcount3											= 0;
        private int									Barcount4											= 0;
        private int									Barcount5											= 0;
        private int									Barcount6											= 0;

        private int									LRISecondDipLimiterONWATCHSwitch					= 0;
        private int									LRISecondBreakoutLimiterONWATCHSwitch				= 0;
        private bool								LRISecondBreakoutLimiterACTUALSwitch				= false;
        private bool								LRISecondDipLimiterACTUALSwitch						= false;
        int                                         LastBlockedEntryBar                                 = 0;


////4 trades constructs


        private string								atmStrategyId										= string.Empty;
        private string								orderId												= string.Empty;
        private bool								isAtmStrategyCreated								= false;


        /// <summary>
        /// True from the bar a Trade1 short is signalled until a fill of its stop or target resets
        /// it in OnExecutionUpdate. While it is true, this slot's entry pattern check is skipped
        /// and the violation, break-even and red-move steps can act. The three-bar follow-up takes
        /// its in-trade branch instead of its second-try branch.
        /// </summary>
        private	bool								InShortingRegimineTrade1Short						= false;
        /// <summary>
        /// Close of the bar that signalled the Trade1 short, and 0 while the slot is idle. After a
        /// violation with TargetTicks 0 it is the new target. It is also the break-even stop price
        /// and the level a close must exceed before the red target move applies.
        /// </summary>
        private	double								ShortTargetChangeToLocationTrade1Short				= 0;
        /// <summary>
        /// Engulf target for Trade1 short: the entry close minus the bodies of the entry bar and
        /// the bar before it. Only the three-bar follow-up reads it, and it clamps the value so the
        /// target is never below the wide channel's lower band.
        /// </summary>
        private double								ShortTargetOriginalLocationTrade1Short				= 0;
        /// <summary>
        /// Highest open or close among the five bars ending at the entry bar. It starts at 0 and
        /// the entry steps only ever raise it, so after a fill reset the next entry computes a
        /// fresh five-bar high. A later close above it is the violation that starts target
        /// switching.
        /// </summary>
        private	double								TrackingBarProgressUpTrade1Short					= 0;
        /// <summary>
        /// Bar index at which the Trade1 short violation fired. Both follow-up blocks act only on
        /// the bar exactly three bars after this one.
        /// </summary>
        private	int									ShortSequenceViolatingBarTrade1						= 0;
        /// <summary>
        /// Limits the violation step to once per regime. It is set when the step fires and cleared
        /// only by the fill reset in OnExecutionUpdate.
        /// </summary>
        private	bool								changedisableTrade1Short							= false;

        /// <summary>
        /// Long counterpart of the Trade1 short regime flag, with the same lifetime: set when a
        /// long is signalled and cleared by a fill of that slot's stop or target.
        /// </summary>
        private	bool								InBuyingRegimineTrade1Long							= false;
        /// <summary>
        /// These long prices have no initializer here. SetDefaults and every long fill reset set
        /// them to 1000000, and because the long side tracks a minimum, the first lower bar price
        /// replaces that start value.
        /// </summary>
        private	double								LongTargetChangeToLocationTrade1Long;
        private double								LongTargetOriginalLocationTrade1Long;
        /// <summary>
        /// Lowest open or close among the five bars ending at the long entry bar. A later close
        /// below it is the long violation.
        /// </summary>
        private	double								TrackingBarProgressDownTrade1Long;
        /// <summary>
        /// Bar index of the Trade1 long violation, compared with the current bar three bars later.
        /// </summary>
        private	int									LongSequenceViolatingBarTrade1						= 0;
        private	bool								changeLongdisableTrade1Long							= false;
        /// <summary>
        /// Run-once guards for the red target move. Each is set when its slot's target moves to the
        /// narrow channel band and cleared by that slot's fill reset, so the move happens at most
        /// once per regime.
        /// </summary>
        private bool								InRedShortTargetMoveRunOnceTrade1Short				= false;
        private	bool								InRedLongTargetMoveRunOnceTrade1Long				= false;
        /// <summary>
        /// While false, a stop or target fill resets the slot's regime in OnExecutionUpdate. The
        /// violation step sets it false before moving the target, so the reset still runs when the
        /// moved target fills.
        /// </summary>
        private bool								BypassOnExecUpdateTrade1Short						= false;
        private bool								BypassOnExecUpdateTrade1Long						= false;
        private bool								YellowOrdinaryShortTargetChangeDisabledTrade1Short	= false;
        private bool								YellowOrdinaryLongTargetChangeDisabledTrade1Long	= false;
        /// <summary>
        /// The violation step sets these true, and a new entry or the three-bar follow-up sets them
        /// false again.
        /// </summary>
        private bool								EngulfOrdinaryShortTargetChangeDisabledTrade1Short	= false;
        private bool								EngulfOrdinaryLongTargetChangeDisabledTrade1Long	= false;

        /// <summary>
        /// Entry order references, set by OnOrderUpdate from the order name. While one is non-null
        /// its slot's whole block in OnBarUpdate is skipped. It becomes null when the entry is
        /// cancelled unfilled, or in OnExecutionUpdate once the entry is no longer part-filled.
        /// </summary>
        private NinjaTrader.Cbi.Order				Long1ordervar;
        private NinjaTrader.Cbi.Order				Short1ordervar;
        /// <summary>
        /// Target references. Besides the MIT targets, the opposite-direction closing calls in
        /// OnBarUpdate store their market exits here because they reuse the same target signal
        /// names. A fill of such an exit is therefore handled in OnExecutionUpdate as a target
        /// fill.
        /// </summary>
        private NinjaTrader.Cbi.Order				EngulferL1TargetOrder;
        private NinjaTrader.Cbi.Order				EngulferS1TargetOrder;
        /// <summary>
        /// Stop references, set when an entry fills with StopTicks above 0 and again by the
        /// break-even step. Each is cleared together with its target reference when either of them
        /// fills.
        /// </summary>
        private NinjaTrader.Cbi.Order				EngulferL1StopOrder;
        private NinjaTrader.Cbi.Order				EngulferS1StopOrder;

        /// <summary>
        /// Trade2 state, with the same roles as the Trade1 fields above. Trade2 signals use the
        /// narrow channel's outer bands for entry.
        /// </summary>
        private	bool								InShortingRegimineTrade2Short						= false;
        private	double								ShortTargetChangeToLocationTrade2Short				= 0;
        private	double								ShortTargetOriginalLocationTrade2Short				= 0;
        private	double								TrackingBarProgressUpTrade2Short					= 0;
        private	int									ShortSequenceViolatingBarTrade2						= 0;
        private	bool								changedisableTrade2Short							= false;

        private	bool								InBuyingRegimineTrade2Long							= false;
        private	double								LongTargetChangeToLocationTrade2Long;
        private double								LongTargetOriginalLocationTrade2Long;
        private	double								TrackingBarProgressDownTrade2Long;
        private	int									LongSequenceViolatingBarTrade2						= 0;
        private	bool								changeLongdisableTrade2Long							= false;
        private bool								InRedShortTargetMoveRunOnceTrade2Short				= false;
        private	bool								InRedLongTargetMoveRunOnceTrade2Long				= false;
        /// <summary>
        /// One bypass flag serves both Trade2 long and Trade2 short. Either side's violation step
        /// sets it false, and both sides' fill resets read it.
        /// </summary>
        private bool								BypassOnExecUpdateTrade2							= false;
        private bool								YellowOrdinaryShortTargetChangeDisabledTrade2Short	= false;
        private bool								YellowOrdinaryLongTargetChangeDisabledTrade2Long	= false;
        private bool								EngulfOrdinaryShortTargetChangeDisabledTrade2Short	= false;
        private bool								EngulfOrdinaryLongTargetChangeDisabledTrade2Long	= false;

        /// <summary>
        /// Trade2 order references. The entry ones gate Trade2's blocks in OnBarUpdate the same way
        /// Long1ordervar and Short1ordervar gate Trade1's.
        /// </summary>
        private NinjaTrader.Cbi.Order				Long2ordervar;
        private NinjaTrader.Cbi.Order				Short2ordervar;
        private NinjaTrader.Cbi.Order				EngulferL2TargetOrder;
        private NinjaTrader.Cbi.Order				EngulferS2TargetOrder;
        private NinjaTrader.Cbi.Order				EngulferL2StopOrder;
        private NinjaTrader.Cbi.Order				EngulferS2StopOrder;

        /// <summary>
        /// Trade3 state, with the same roles as Trade1's. Trade3 signals are crossings of the
        /// channel middle line.
        /// </summary>
        private	bool								InShortingRegimineTrade3Short						= false;
        private	double								ShortTargetChangeToLocationTrade3Short				= 0;
        private	double								ShortTargetOriginalLocationTrade3Short				= 0;
        private	double								TrackingBarProgressUpTrade3Short					= 0;
        private	int									ShortSequenceViolatingBarTrade3						= 0;
        private	bool								changedisableTrade3Short							= false;

        private	bool								InBuyingRegimineTrade3Long							= false;
        private	double								LongTargetChangeToLocationTrade3Long;
        private double								LongTargetOriginalLocationTrade3Long;
        private	double								TrackingBarProgressDownTrade3Long;
        private	int									LongSequenceViolatingBarTrade3						= 0;
        private	bool								changeLongdisableTrade3Long							= false;
        private bool								InRedShortTargetMoveRunOnceTrade3Short				= false;
        private	bool								InRedLongTargetMoveRunOnceTrade3Long				= false;
        /// <summary>
        /// Shared by Trade3 long and short, like the Trade2 bypass flag.
        /// </summary>
        private bool								BypassOnExecUpdateTrade3							= false;
        private bool								YellowOrdinaryShortTargetChangeDisabledTrade3Short	= false;
        private bool								YellowOrdinaryLongTargetChangeDisabledTrade3Long	= false;
        private bool								EngulfOrdinaryShortTargetChangeDisabledTrade3Short	= false;
        private bool								EngulfOrdinaryLongTargetChangeDisabledTrade3Long	= false;

        /// <summary>
        /// Trade3 order references, tracked and cleared the same way as Trade1's.
        /// </summary>
        private NinjaTrader.Cbi.Order				Long3ordervar;
        private NinjaTrader.Cbi.Order				Short3ordervar;
        private NinjaTrader.Cbi.Order				EngulferL3TargetOrder;
        private NinjaTrader.Cbi.Order				EngulferS3TargetOrder;
        private NinjaTrader.Cbi.Order				EngulferL3StopOrder;
        private NinjaTrader.Cbi.Order				EngulferS3StopOrder;

        /// <summary>
        /// Trade4 state. A Trade4 signal is a bar opening back inside the narrow channel after the
        /// bar before it opened outside the wide one.
        /// </summary>
        private	bool								InShortingRegimineTrade4Short						= false;
        private	double								ShortTargetChangeToLocationTrade4Short				= 0;
        private	double								ShortTargetOriginalLocationTrade4Short				= 0;
        private	double								TrackingBarProgressUpTrade4Short					= 0;
        private	int									ShortSequenceViolatingBarTrade4						= 0;
        private	bool								changedisableTrade4Short							= false;

        private	bool								InBuyingRegimineTrade4Long							= false;
        private	double								LongTargetChangeToLocationTrade4Long;
        private double								LongTargetOriginalLocationTrade4Long;
        private	double								TrackingBarProgressDownTrade4Long;
        private	int									LongSequenceViolatingBarTrade4						= 0;
        private	bool								changeLongdisableTrade4Long							= false;
        private bool								InRedShortTargetMoveRunOnceTrade4Short				= false;
        private	bool								InRedLongTargetMoveRunOnceTrade4Long				= false;
        /// <summary>
        /// Shared by Trade4 long and short.
        /// </summary>
        private bool								BypassOnExecUpdateTrade4							= false;
        private bool								YellowOrdinaryShortTargetChangeDisabledTrade4Short	= false;
        private bool								YellowOrdinaryLongTargetChangeDisabledTrade4Long	= false;
        private bool								EngulfOrdinaryShortTargetChangeDisabledTrade4Short	= false;
        private bool								EngulfOrdinaryLongTargetChangeDisabledTrade4Long	= false;

        /// <summary>
        /// Trade4 order references.
        /// </summary>
        private NinjaTrader.Cbi.Order				Long4ordervar;
        private NinjaTrader.Cbi.Order				Short4ordervar;
        private NinjaTrader.Cbi.Order				EngulferL4TargetOrder;
        private NinjaTrader.Cbi.Order				EngulferS4TargetOrder;
        private NinjaTrader.Cbi.Order				EngulferL4StopOrder;
        private NinjaTrader.Cbi.Order				EngulferS4StopOrder;

////4 trades constructs ---- end
            
        private bool								RunonceA = false;
        /// <summary>
        /// These make the historical position text and the long/short mode text draw once. Each is
        /// set true on its first qualifying bar, so later bars skip that drawing.
        /// </summary>
        private bool								Runonce2 = false;

        #endregion

        #region Indicator Declarations
        private NinjaTrader.NinjaScript.Indicators.LinReg LinReg1;
        /// <summary>
        /// Source of PlotF: a 14-bar linear regression intercept of Close. The strategy only plots
        /// it; no entry or exit rule reads it.
        /// </summary>
        private NinjaTrader.NinjaScript.Indicators.LinRegIntercept LinRegIntercept1;
        /// <summary>
        /// RegressionChannel1 has width 2 and RegressionChannel2 has width 1, both over 144 bars of
        /// Close. With the same period and input they share one middle line, and the width-2 bands
        /// lie at or outside the width-1 bands.
        /// </summary>
        private NinjaTrader.NinjaScript.Indicators.RegressionChannel RegressionChannel1;
        private NinjaTrader.NinjaScript.Indicators.RegressionChannel RegressionChannel2;
        #endregion

        #region Licensing
        /// <summary>
        /// Registers the license check, passing IsSupportedInstrument as the callback that decides
        /// whether the current instrument may be used.
        /// </summary>
        public EngulferV1()
        {
            VendorLicense("PrisaLia", "Engulfer", "http://www.vendor.example", "support@vendor.example", IsSupportedInstrument);
        }

        /// <summary>
        /// Callback for the license check. It returns false only for stock instruments, so every
        /// other instrument type is accepted.
        /// </summary>
        private bool IsSupportedInstrument()
        {
            if (Instrument.MasterInstrument.InstrumentType == InstrumentType.Stock)
            {
                return false;
            }
            return true;
        }
        #endregion

        #region Set Defaults

        /// <summary>
        /// Handles lifecycle stages. SetDefaults fills parameters and plots, DataLoaded builds the
        /// indicators, and Realtime swaps historical order references for live ones; Configure and
        /// Historical do nothing.
        /// </summary>
        protected override void OnStateChange()
        {
            if (State == State.SetDefaults)
            {
                #region Description, Name, и пр.
                Description					= @"EngulferV1:  ";
                Name						= "EngulferV1";
                // OnBarClose runs OnBarUpdate once per completed bar. In the entry rules, index 0
                // is therefore the bar that just closed and index 1 is the bar before it.
                Calculate					= NinjaTrader.NinjaScript.Calculate.OnBarClose;
                // Allows up to four entries in one direction with AllEntries handling. This lets
                // Trade1 to Trade4 each hold a leg under its own signal name at the same time.
                EntriesPerDirection			= 4;
                EntryHandling				= NinjaTrader.NinjaScript.EntryHandling.AllEntries;
                // Positions are held through the session close. ExitOnSessionCloseSeconds matters
                // only when that flag is true.
                IsExitOnSessionCloseStrategy = false;
                ExitOnSessionCloseSeconds	= 30;
                IsFillLimitOnTouch			= false;
                // Series keep 256 bars of history, more than the five-bar lookback the entry steps
                // read.
                MaximumBarsLookBack			= NinjaTrader.NinjaScript.MaximumBarsLookBack.TwoHundredFiftySix;
                OrderFillResolution			= NinjaTrader.NinjaScript.OrderFillResolution.Standard;
                Slippage					= 0;
                // WaitUntilFlat makes a strategy that ends historical processing holding a
                // position wait for that position to go flat before it places live orders.
                StartBehavior				= NinjaTrader.NinjaScript.StartBehavior.WaitUntilFlat;
                TimeInForce					= NinjaTrader.Cbi.TimeInForce.Gtc;
                TraceOrders					= false;
                // On a realtime order error, StopCancelClose stops the strategy, cancels its
                // working orders and closes its position.
                RealtimeErrorHandling		= NinjaTrader.NinjaScript.RealtimeErrorHandling.StopCancelClose;
                StopTargetHandling			= NinjaTrader.NinjaScript.StopTargetHandling.PerEntryExecution;
                					BarsRequiredToTrade	= 20; // Default setting for BarsRequiredToTrade is 20
                					// Disable this property for performance gains in Strategy Analyzer optimizations
                					// See the Help Guide for additional information
                					IsInstantiatedOnEachOptimizationIteration = true;
                #endregion 

                #region Bools
                // All eight slots start enabled. Each flag gates its slot's block in OnBarUpdate
                // and its region in OnExecutionUpdate.
                EnableEngulfTrade4Long				= true;
                EnableEngulfTrade4Short				= true;
                EnableEngulfTrade3Long				= true;
                EnableEngulfTrade3Short				= true;
                EnableEngulfTrade2Long				= true;
                EnableEngulfTrade2Short				= true;
                EnableEngulfTrade1Long				= true;
                EnableEngulfTrade1Short				= true;
                #endregion 

                #region Other
                // TargetTicks 0 selects the engulf-body targets; any value above 0 uses a fixed
                // tick distance instead.
                TargetTicks								= 0;
                StopTicks								= 0;
               
 
                LRISwitchTrueWhenAboveRG				= false;
                LRISwitchTrueWhenBelowRG				= false;
                Donotrunsetequaltotruebecausealwaysfalse= false; //this is set false so intended
                Barcount0								= 0;
                Slowtoppingpreventerstep1				= false;
                Slowbottomingpreventerstep1				= false;

                LastBlockedEntryBar                     = 0;

                                            // Starting with every violation guard clear lets each
                                            // slot run its violation step once in its first
                                            // regime.
                                            changedisableTrade4Short	= false;
                                            changeLongdisableTrade4Long	= false;

                                            changedisableTrade3Short	= false;
                                            changeLongdisableTrade3Long	= false;

                                            changedisableTrade2Short	= false;
                                            changeLongdisableTrade2Long	= false;

                                            changedisableTrade1Short	= false;
                                            changeLongdisableTrade1Long	= false;



                                        // Long prices start at 1000000 because they track
                                        // minimums: the first comparisons against lower bar prices
                                        // replace the start value. The long fill reset tests for
                                        // values below 1000000 to decide whether a long slot has
                                        // state to clear.
                                        LongTargetChangeToLocationTrade4Long    = 1000000;
                                        TrackingBarProgressDownTrade4Long       = 1000000;
                                        LongTargetChangeToLocationTrade3Long    = 1000000;
                                        TrackingBarProgressDownTrade3Long       = 1000000;
                                        LongTargetChangeToLocationTrade2Long    = 1000000;
                                        TrackingBarProgressDownTrade2Long       = 1000000;
                                        LongTargetChangeToLocationTrade1Long    = 1000000;
                                        TrackingBarProgressDownTrade1Long       = 1000000;

                                        LongTargetOriginalLocationTrade1Long    = 1000000;
                                        LongTargetOriginalLocationTrade2Long    = 1000000;
                                        LongTargetOriginalLocationTrade3Long    = 1000000;
                                        LongTargetOriginalLocationTrade4Long    = 1000000;

                RunonceA								= false;
                Runonce2								= false;
                // Break-even moves start off. The red-move switch, the target-switching switch and
                // both MoreAggressive flags are not assigned here, so they start false, the
                // default for bool.
                StopToBreakEvenAfterAnyClosePastMidLineAndWhileGreen		= false;
                // True limits order placement to realtime bars, through the state check in every
                // slot block of OnBarUpdate.
                DisallowHistoricalTrades				= true;
                // This later assignment overrides the 0 set above, so by default the protective
                // stop sits 800 ticks from the average fill price.
                StopTicks                               = 800;

                // The default suffix for every signal name. OnOrderUpdate matches it too, and the
                // position text shows it.
                TradeNameAppend							= ".AppendTextHere";
                DisallowHistoricalTrades				= true;
                #endregion

                #region Действия индикатора визуальные

                // The order of the AddPlot calls fixes each plot's index in Values. PlotA to PlotF
                // become Values[0] to Values[5], which OnBarUpdate fills with the channel lines
                // and the intercept.
                AddPlot(System.Windows.Media.Brushes.CornflowerBlue, "PlotA");
                AddPlot(System.Windows.Media.Brushes.CornflowerBlue, "PlotB");
                AddPlot(System.Windows.Media.Brushes.CornflowerBlue, "PlotC");
                AddPlot(System.Windows.Media.Brushes.LightGray, "PlotD");
                AddPlot(System.Windows.Media.Brushes.LightGray, "PlotE");
                AddPlot(System.Windows.Media.Brushes.Yellow, "PlotF");

                #endregion

            }
            else if (State == State.Configure)
            {
            }
            else if (State == State.DataLoaded)
            {
                #region Ind
                // Built in DataLoaded, once bar data exists. The 144-bar period matches the
                // minimum bar count that OnBarUpdate waits for before it plots or trades.
                LinReg1 = LinReg(Close, 144);
                LinRegIntercept1 = LinRegIntercept(Close, 14);
                RegressionChannel1 = RegressionChannel(Close, 144,2);
                RegressionChannel2 = RegressionChannel(Close, 144, 1);


                #endregion
            }
            else if (State == State.Historical)
            {

            }
            else if (State == State.Realtime)
            {
                #region Transitions historical order references to realtime
                // When the strategy goes live, each stored order from the historical run is
                // swapped for its realtime counterpart with GetRealtimeOrder. Without this, the
                // reference comparisons in OnExecutionUpdate and the null gates in OnBarUpdate
                // would keep pointing at historical order objects.
                if (Long4ordervar		!= null)
                    Long4ordervar		= GetRealtimeOrder(Long4ordervar);
                if (Long3ordervar		!= null)
                    Long3ordervar		= GetRealtimeOrder(Long3ordervar);
                if (Long2ordervar		!= null)
                    Long2ordervar		= GetRealtimeOrder(Long2ordervar);
                if (Long1ordervar		!= null)
                    Long1ordervar		= GetRealtimeOrder(Long1ordervar);
                if (Short4ordervar		!= null)
                    Short4ordervar		= GetRealtimeOrder(Short4ordervar);
                if (Short3ordervar		!= null)
                    Short3ordervar		= GetRealtimeOrder(Short3ordervar);
                if (Short2ordervar		!= null)
                    Short2ordervar		= GetRealtimeOrder(Short2ordervar);
                if (Short1ordervar		!= null)
                    Short1ordervar		= GetRealtimeOrder(Short1ordervar);


                // The same swap for the stop references, then the target references, long side
                // before short side.
                if (EngulferL4StopOrder		!= null)
                    EngulferL4StopOrder	= GetRealtimeOrder(EngulferL4StopOrder);
                if (EngulferL3StopOrder	!= null)
                    EngulferL3StopOrder	= GetRealtimeOrder(EngulferL3StopOrder);
                if (EngulferL2StopOrder  != null)
                    EngulferL2StopOrder	= GetRealtimeOrder(EngulferL2StopOrder);
                if (EngulferL1StopOrder	!= null)
                    EngulferL1StopOrder	= GetRealtimeOrder(EngulferL1StopOrder);
                if (EngulferL4TargetOrder	!= null)
                    EngulferL4TargetOrder	= GetRealtimeOrder(EngulferL4TargetOrder);
                if (EngulferL3TargetOrder  != null)
                    EngulferL3TargetOrder	= GetRealtimeOrder(EngulferL3TargetOrder);
                if (EngulferL2TargetOrder	!= null)
                    EngulferL2TargetOrder	= GetRealtimeOrder(EngulferL2TargetOrder);
                if (EngulferL1TargetOrder	!= null)
                    EngulferL1TargetOrder	= GetRealtimeOrder(EngulferL1TargetOrder);

                if (EngulferS4StopOrder	!= null)
                    EngulferS4StopOrder	= GetRealtimeOrder(EngulferS4StopOrder);
                if (EngulferS3StopOrder	!= null)
                    EngulferS3StopOrder		= GetRealtimeOrder(EngulferS3StopOrder);
                if (EngulferS2StopOrder	!= null)
                    EngulferS2StopOrder		= GetRealtimeOrder(EngulferS2StopOrder);
                if (EngulferS1StopOrder	!= null)
                    EngulferS1StopOrder		= GetRealtimeOrder(EngulferS1StopOrder);
                if (EngulferS4TargetOrder	!= null)
                    EngulferS4TargetOrder	= GetRealtimeOrder(EngulferS4TargetOrder);
                if (EngulferS3TargetOrder  != null)
                    EngulferS3TargetOrder	= GetRealtimeOrder(EngulferS3TargetOrder);
                if (EngulferS2TargetOrder	!= null)
                    EngulferS2TargetOrder	= GetRealtimeOrder(EngulferS2TargetOrder);
                if (EngulferS1TargetOrder	!= null)
                    EngulferS1TargetOrder	= GetRealtimeOrder(EngulferS1TargetOrder);


                #endregion
            }
        }
        #endregion

        #region TheBars
        /// <summary>
        /// Called on each bar update event
        /// </summary>
        protected override void OnBarUpdate()
        {
            #region MINORx
            // Only updates from the primary bar series run the logic below.
            if (BarsInProgress != 0)
            return;
            // Waits until the primary series has 144 bars, the channel period. The trading blocks
            // wait one bar more through their CurrentBar > 144 checks, so plots start on bar 144
            // and trading on bar 145.
            if (CurrentBars[0] < 144)
            return;
            #endregion   

            #region Lri display
            // Each bar copies indicator values into the plots: the wide channel's middle, lower
            // and upper lines, the narrow channel's lower and upper lines, then the 14-bar
            // intercept.
            Values[0][0] = RegressionChannel1.Middle[0];
            Values[1][0] = RegressionChannel1.Lower[0];
            Values[2][0] = RegressionChannel1.Upper[0];
            Values[3][0] = RegressionChannel2.Lower[0];
            Values[4][0] = RegressionChannel2.Upper[0];
            Values[5][0] = LinRegIntercept1[0];
            #endregion



            #region Defaults
            // Shows a warning on every bar while no protective stop is configured. The fixed tag
            // means the text is replaced each time rather than stacked.
            if (StopTicks == 0)
                Draw.TextFixed(this, "Trender Fixed text_printoncenostopset", "No Stoploss Set", NinjaTrader.NinjaScript.DrawingTools.TextPosition.BottomRight);


            // Mode text: the first matching case draws and sets Runonce2, which skips the later
            // cases on this bar and on every later bar. This case tests only Trade4's flags. A
            // combination that matches none of the three cases draws no mode text.
            if (EnableEngulfTrade4Short && EnableEngulfTrade4Long && Runonce2 == false)
            {
                Draw.TextFixed(this, "Trender Fixed text_printoncenostopset2", "Set to take Longs and Shorts", NinjaTrader.NinjaScript.DrawingTools.TextPosition.TopRight);
                Runonce2 = true;
            }

            // Longs only: all four short slots are off and Trade4 long is on.
            if (!EnableEngulfTrade1Short && !EnableEngulfTrade2Short && !EnableEngulfTrade3Short && !EnableEngulfTrade4Short && EnableEngulfTrade4Long && Runonce2 == false)
            {
                Draw.TextFixed(this, "Trender Fixed text_printoncenostopset2", "Set to take Longs Only", NinjaTrader.NinjaScript.DrawingTools.TextPosition.TopRight);
                Runonce2 = true;
            }

            // Shorts only: Trade4 short is on and all four long slots are off.
            if (EnableEngulfTrade4Short && !EnableEngulfTrade1Long && !EnableEngulfTrade2Long && !EnableEngulfTrade3Long && !EnableEngulfTrade4Long && Runonce2 == false)
            {
                Draw.TextFixed(this, "Trender Fixed text_printoncenostopset2", "Set to take Shorts Only", NinjaTrader.NinjaScript.DrawingTools.TextPosition.TopRight);
                Runonce2 = true;
            }
            #endregion
            #region AAAA
            if (DisallowHistoricalTrades)
            {
                // With historical trading disallowed, this draws the position summary once, on the
                // first historical bar that gets this far. OnExecutionUpdate redraws the same tag
                // on every execution.
                if (State == State.Historical && RunonceA == false)
                {
                    Draw.TextFixed(this, "Trender Fixed text_1", "Engulfer Position " + Convert.ToString(Position.Quantity) + " " + Convert.ToString(Position.MarketPosition) + ". Average: " + Convert.ToString(Position.AveragePrice) + "     Trade Name Append Text: " + TradeNameAppend.ToString(), NinjaTrader.NinjaScript.DrawingTools.TextPosition.BottomLeft);
                    RunonceA = true;
                }
            }
            #endregion

            #region TBB
            // Trade1 short block. It runs only when the slot is enabled, past bar 144, with no
            // pending Trade1 short entry, and in an allowed state. Its steps run in a fixed order:
            // entry pattern, violation, three-bar follow-up, break-even, then red target move.
            // Later steps see what earlier steps set on the same bar; a fresh entry, for example,
            // raises the five-bar high to at least Close[0], so the violation test cannot pass on
            // the entry bar.
            if ((EnableEngulfTrade1Short == true))
            {
                if ((CurrentBar > 144))
                {
                    // Skipped while a Trade1 short entry order is tracked, so nothing here runs
                    // between submitting the entry and its complete fill.
                    if (Short1ordervar == null)
                    {
                        // Reduces to: always on realtime bars, and on historical bars only when
                        // DisallowHistoricalTrades is false. For example, Historical with the flag
                        // true makes both halves false, so no historical orders are placed; any
                        // other state, such as the transition, also gives false.
                        if (((State == State.Realtime || State == State.Historical) && DisallowHistoricalTrades == false) || (State == State.Realtime && DisallowHistoricalTrades == true))
                        {
                            #region GGGGG
                            // A new Trade1 short is looked for only while the slot has no active
                            // regime.
                            if (InShortingRegimineTrade1Short == false)
                            {
                                // Trade1 short pattern: the previous bar opened or closed above
                                // the wide lower band and opened above the narrow lower band. The
                                // signal bar then opens below the wide lower band, and closes
                                // below it too unless MoreAggressiveShorts is on.
                                if (Close[1] > RegressionChannel1.Lower[1] || Open[1] > RegressionChannel1.Lower[1])
                                {
                                    if (Open[1] > RegressionChannel2.Lower[1])
                                    {
                                        // MoreAggressiveShorts skips only the close test. The open
                                        // test below still applies, so an aggressive signal needs
                                        // the bar to open below the band but lets it close
                                        // anywhere.
                                        if (Close[0] < RegressionChannel1.Lower[0] || MoreAggressiveShorts)
                                        {
                                            if (Open[0] < RegressionChannel1.Lower[0])
                                            {
                                                // Before shorting, any long position is closed with
                                                // a named market exit for each of the four long
                                                // entry signals, not just Trade1's.
                                                if (Position.MarketPosition == MarketPosition.Long)
                                                {
                                                    EngulferL1TargetOrder = ExitLong    ("EngulferL1Target" + TradeNameAppend.ToString(),             "EngulferTrade1L" + TradeNameAppend.ToString());
                                                    EngulferL2TargetOrder = ExitLong    ("EngulferL2Target" + TradeNameAppend.ToString(),             "EngulferTrade2L" + TradeNameAppend.ToString());
                                                    EngulferL3TargetOrder = ExitLong    ("EngulferL3Target" + TradeNameAppend.ToString(),             "EngulferTrade3L" + TradeNameAppend.ToString());
                                                    EngulferL4TargetOrder = ExitLong    ("EngulferL4Target" + TradeNameAppend.ToString(),             "EngulferTrade4L" + TradeNameAppend.ToString());
                                                }

                                                // The signal name must equal the one OnOrderUpdate
                                                // matches ("EngulferTrade1S" plus TradeNameAppend).
                                                // Otherwise the entry reference is never set and no
                                                // stop or target is attached in OnExecutionUpdate.
                                                EnterShort(Convert.ToInt32(DefaultQuantity),                              "EngulferTrade1S" + TradeNameAppend.ToString());

                                                // These ten steps raise the tracker to the highest
                                                // open or close of bars 4 back to 0. Example, from a
                                                // tracker of 0, with open/close pairs 101/103,
                                                // 103/104, 104/102, 102/105 and 104.5/99 from oldest
                                                // to newest: the tracker ends at 105, so a later
                                                // close of 105.25 is a violation.
                                                if (TrackingBarProgressUpTrade1Short < Close[4])
                                                {
                                                    TrackingBarProgressUpTrade1Short = Close[4];
                                                }
                                                if (TrackingBarProgressUpTrade1Short < Open[4])
                                                {
                                                    TrackingBarProgressUpTrade1Short = Open[4];
                                                }

                                                if (TrackingBarProgressUpTrade1Short < Close[3])
                                                {
                                                    TrackingBarProgressUpTrade1Short = Close[3];
                                                }

                                                if (TrackingBarProgressUpTrade1Short < Open[3])
                                                {
                                                    TrackingBarProgressUpTrade1Short = Open[3];
                                                }

                                                if (TrackingBarProgressUpTrade1Short < Close[2])
                                                {
                                                    TrackingBarProgressUpTrade1Short = Close[2];
                                                }

                                                if (TrackingBarProgressUpTrade1Short < Open[2])
                                                {
                                                    TrackingBarProgressUpTrade1Short = Open[2];
                                                }

                                                if (TrackingBarProgressUpTrade1Short < Close[1])
                                                {
                                                    TrackingBarProgressUpTrade1Short = Close[1];
                                                }

                                                if (TrackingBarProgressUpTrade1Short < Open[1])
                                                {
                                                    TrackingBarProgressUpTrade1Short = Open[1];
                                                }

                                                if (TrackingBarProgressUpTrade1Short < Close[0])
                                                {
                                                    TrackingBarProgressUpTrade1Short = Close[0];
                                                }

                                                if (TrackingBarProgressUpTrade1Short < Open[0])
                                                {
                                                    TrackingBarProgressUpTrade1Short = Open[0];
                                                }

                                                // The entry close is kept as the fallback target
                                                // after a violation and as the break-even price.
                                                ShortTargetChangeToLocationTrade1Short = Close[0];
                                                // Example: previous bar open 101 and close 104 (body
                                                // 3), signal bar open 103.5 and close 100 (body
                                                // 3.5), so the target is 100 - 6.5 = 93.5. Bodies go
                                                // through Math.Abs, so the colour of either bar does
                                                // not matter.
                                                ShortTargetOriginalLocationTrade1Short = Close[0] - (Math.Abs(Open[1] - Close[1]) + Math.Abs(Open[0] - Close[0]));
                                                // From here until a stop or target fill, this slot's
                                                // entry check above is skipped.
                                                InShortingRegimineTrade1Short = true;
                                                EngulfOrdinaryShortTargetChangeDisabledTrade1Short = false;
                                            }
                                        }
                                    }
                                }
                            }
                            #endregion
                            #region BBBBZ
                            // Violation: with target switching on, a close above the five-bar high
                            // recorded at entry. It runs at most once per regime, because
                            // changedisableTrade1Short is set below and only the fill reset clears
                            // it.
                            if ((InShortingRegimineTrade1Short == true) && UseTargetSwitchingWithZeroTickTargetTHISISMORECONSERVATIVE && Close[0] > (TrackingBarProgressUpTrade1Short) && changedisableTrade1Short == false)
                            {
                                // Prints to the output window with Times[0][1], the previous bar's
                                // time, not the violating bar's.
                                Print(Times[0][1] + " short1 has a 1 of 1-2 ");
                                // Keeps the fill handler's reset active. When the moved target
                                // fills, the regime ends and the three-bar follow-up can take its
                                // second-try branch.
                                BypassOnExecUpdateTrade1Short = false;
                                // Saved so the follow-up blocks can act on bar CurrentBars[0] + 3.
                                ShortSequenceViolatingBarTrade1 = CurrentBars[0];
                                // With TargetTicks above 0 the target moves to the violating close
                                // minus that many ticks. Close 101 with 8 ticks of 0.25, for
                                // example, gives 99.
                                if (TargetTicks > 0)
                                {
                                    ExitShortMIT(0, true, Convert.ToInt32(DefaultQuantity), Close[0] - TargetTicks * TickSize,           "EngulferS1Target" + TradeNameAppend.ToString(), "EngulferTrade1S" + TradeNameAppend.ToString());
                                }
                                // With TargetTicks 0 the target becomes the entry close. For
                                // example, with an entry close of 100 and a violating close of
                                // 101, the cover order waits at 100, so the trade exits near its
                                // entry price if price falls back.
                                if (TargetTicks == 0)
                                {
                                    ExitShortMIT(0, true, Convert.ToInt32(DefaultQuantity), (ShortTargetChangeToLocationTrade1Short), "EngulferS1Target" + TradeNameAppend.ToString(), "EngulferTrade1S" + TradeNameAppend.ToString());
                                    Draw.Text(this, "Trender Text_01012fb " + Convert.ToString(CurrentBars[0]), "s1 new t: " + (ShortTargetChangeToLocationTrade1Short).ToString(), 0, Low[0] - 180 * TickSize);

                                }

                                // Blocks a second violation step for this regime.
                                changedisableTrade1Short = true;
                                // The tag "Trender Text_91s " plus the bar number is shared by all
                                // four short slots. If two of them mark a violation on the same
                                // bar, only the later label remains.
                                Draw.Text(this, "Trender Text_91s " + Convert.ToString(CurrentBars[0]), "1", 0, (Low[0] + -60 * TickSize));
                                EngulfOrdinaryShortTargetChangeDisabledTrade1Short = true;
                            }
                            #endregion
                            #region OOO

                            // Three bars after the violation, while the trade is still in its
                            // regime, the target moves again. Only the bar exactly three later
                            // matches: a violation on bar 500 acts on bar 503 only. The CurrentBar
                            // > 144 gate keeps the initial value 0 from ever matching bar 3.
                            if (((ShortSequenceViolatingBarTrade1 + 3) == CurrentBars[0]) && UseTargetSwitchingWithZeroTickTargetTHISISMORECONSERVATIVE && (InShortingRegimineTrade1Short == true))
                            {
                                // With TargetTicks above 0 the target is re-priced from this bar's
                                // close minus the ticks.
                                if (TargetTicks > 0)
                                {
                                    ExitShortMIT(0, true, Convert.ToInt32(DefaultQuantity), Close[0] - TargetTicks * TickSize, "EngulferS1Target" + TradeNameAppend.ToString(), "EngulferTrade1S" + TradeNameAppend.ToString());
                                }
                                if (TargetTicks == 0)
                                {
                                    // With TargetTicks 0 the engulf target is used, but never
                                    // below the wide lower band. Example: an engulf target of 93.5
                                    // with a lower band at 95 gives 95, while 96 with the same
                                    // band stays 96.
                                    if (ShortTargetOriginalLocationTrade1Short >= RegressionChannel1.Lower[0])
                                    {
                                        ExitShortMIT(0, true, Convert.ToInt32(DefaultQuantity), (ShortTargetOriginalLocationTrade1Short), "EngulferS1Target" + TradeNameAppend.ToString(), "EngulferTrade1S" + TradeNameAppend.ToString());
                                        Draw.Text(this, "Trender Text_01012fb " + Convert.ToString(CurrentBars[0]), "s1 new t: " + ShortTargetOriginalLocationTrade1Short.ToString(), 0, Low[0] - 180 * TickSize);

                                    }
                                    else if (ShortTargetOriginalLocationTrade1Short < RegressionChannel1.Lower[0])
                                    {
                                        ExitShortMIT(0, true, Convert.ToInt32(DefaultQuantity), (RegressionChannel1.Lower[0]), "EngulferS1Target" + TradeNameAppend.ToString(), "EngulferTrade1S" + TradeNameAppend.ToString());
                                        Draw.Text(this, "Trender Text_01012fb " + Convert.ToString(CurrentBars[0]), "s1 new t: " + RegressionChannel1.Lower[0].ToString(), 0, Low[0] - 180 * TickSize);
                                    }
                                }

                                // Marks the follow-up with "2" at the same offset and under the
                                // same shared tag as the violation's "1".
                                Draw.Text(this, "Trender Text_92s " + Convert.ToString(CurrentBars[0]), "2", 0, (Low[0] + -60 * TickSize));

                                // Marks the ordinary target as enabled again now that the
                                // follow-up has set it.
                                EngulfOrdinaryShortTargetChangeDisabledTrade1Short = false;
                            }


                            // Second try: the violation was three bars ago and the regime has
                            // since ended. That only happens through the fill reset in
                            // OnExecutionUpdate, so the moved target or the stop has filled. The
                            // slot shorts again on this bar. This block and the one above need
                            // opposite regime values, so both never run on the same bar.
                            if (((ShortSequenceViolatingBarTrade1 + 3) == CurrentBars[0]) && UseTargetSwitchingWithZeroTickTargetTHISISMORECONSERVATIVE && (InShortingRegimineTrade1Short == false))
                            {
                                // The same four-leg long exit as at entry.
                                if (Position.MarketPosition == MarketPosition.Long)
                                {
                                    EngulferL1TargetOrder = ExitLong("EngulferL1Target" + TradeNameAppend.ToString(), "EngulferTrade1L" + TradeNameAppend.ToString());
                                    EngulferL2TargetOrder = ExitLong("EngulferL2Target" + TradeNameAppend.ToString(), "EngulferTrade2L" + TradeNameAppend.ToString());
                                    EngulferL3TargetOrder = ExitLong("EngulferL3Target" + TradeNameAppend.ToString(), "EngulferTrade3L" + TradeNameAppend.ToString());
                                    EngulferL4TargetOrder = ExitLong("EngulferL4Target" + TradeNameAppend.ToString(), "EngulferTrade4L" + TradeNameAppend.ToString());
                                }
                                // The target is sent before the new entry and priced from this
                                // bar: the close minus TargetTicks, or, with TargetTicks 0, the
                                // close minus the bodies of this bar and the previous one.
                                // OnExecutionUpdate later sends another target under the same
                                // signal name, priced from the average fill.
                                if (TargetTicks > 0)
                                {
                                    EngulferS1TargetOrder = ExitShortMIT(0, true, Convert.ToInt32(DefaultQuantity), Close[0] - TargetTicks * TickSize, "EngulferS1Target" + TradeNameAppend.ToString(), "EngulferTrade1S" + TradeNameAppend.ToString());
                                    Draw.Text(this, "Trender Text_010121322fb " + Convert.ToString(CurrentBars[0]), "2nd try trade", 0, Low[0] - 200 * TickSize);
                                }
                                if (TargetTicks == 0)
                                {
                                    // Example: close 98 with bodies of 1.5 and 2 gives a target of
                                    // 94.5.
                                    EngulferS1TargetOrder = ExitShortMIT(0, true, Convert.ToInt32(DefaultQuantity), (Close[0] - (Math.Abs(Open[1] - Close[1]) + Math.Abs(Open[0] - Close[0]))), "EngulferS1Target" + TradeNameAppend.ToString(), "EngulferTrade1S" + TradeNameAppend.ToString());
                                    Draw.Text(this, "Trender Text_010122ndfb " + Convert.ToString(CurrentBars[0]), "2nd try trade" + (Close[0] - (Math.Abs(Open[1] - Close[1]) + Math.Abs(Open[0] - Close[0]))).ToString(), 0, Low[0] - 200 * TickSize);
                                }

                                // Re-entry under the same Trade1 short name, so OnOrderUpdate
                                // tracks it in Short1ordervar and OnExecutionUpdate attaches its
                                // stop and target.
                                EnterShort(Convert.ToInt32(DefaultQuantity), "EngulferTrade1S" + TradeNameAppend.ToString());

                                // The fill reset set the tracker to 0, so these steps compute a
                                // fresh five-bar high from bars 4 to 0.
                                if (TrackingBarProgressUpTrade1Short < Close[4])
                                {
                                    TrackingBarProgressUpTrade1Short = Close[4];
                                }
                                if (TrackingBarProgressUpTrade1Short < Open[4])
                                {
                                    TrackingBarProgressUpTrade1Short = Open[4];
                                }

                                if (TrackingBarProgressUpTrade1Short < Close[3])
                                {
                                    TrackingBarProgressUpTrade1Short = Close[3];
                                }

                                if (TrackingBarProgressUpTrade1Short < Open[3])
                                {
                                    TrackingBarProgressUpTrade1Short = Open[3];
                                }

                                if (TrackingBarProgressUpTrade1Short < Close[2])
                                {
                                    TrackingBarProgressUpTrade1Short = Close[2];
                                }

                                if (TrackingBarProgressUpTrade1Short < Open[2])
                                {
                                    TrackingBarProgressUpTrade1Short = Open[2];
                                }

                                if (TrackingBarProgressUpTrade1Short < Close[1])
                                {
                                    TrackingBarProgressUpTrade1Short = Close[1];
                                }

                                if (TrackingBarProgressUpTrade1Short < Open[1])
                                {
                                    TrackingBarProgressUpTrade1Short = Open[1];
                                }

                                if (TrackingBarProgressUpTrade1Short < Close[0])
                                {
                                    TrackingBarProgressUpTrade1Short = Close[0];
                                }

                                if (TrackingBarProgressUpTrade1Short < Open[0])
                                {
                                    TrackingBarProgressUpTrade1Short = Open[0];
                                }

                                // Entry close for the second try, read again by the break-even and
                                // red-move steps.
                                ShortTargetChangeToLocationTrade1Short = Close[0];
                                // The regime is active again. The fill reset also cleared
                                // changedisableTrade1Short, so one more violation step can follow.
                                InShortingRegimineTrade1Short = true;
                                EngulfOrdinaryShortTargetChangeDisabledTrade1Short = false;
                            }

                            #endregion
                            #region yyyy
                            // Break-even: once a close is at or below both the entry close and the
                            // wide channel's midline, the Trade1 short stop is moved to the entry
                            // close. The same stop signal name changes the working stop order.
                            if ((StopToBreakEvenAfterAnyClosePastMidLineAndWhileGreen
                            && (Position.MarketPosition == MarketPosition.Short)
                            && (Close[0] <= ShortTargetChangeToLocationTrade1Short)
                            && (Close[0] <= (RegressionChannel1.Middle[0]))))
                            {
                                // Runs on every bar the condition holds and sends the stop at the
                                // same price each time. After a fill reset the entry close is 0,
                                // so no positive close passes the close test and the step stays
                                // idle.
                                EngulferS1StopOrder = ExitShortStopMarket(0, true, Convert.ToInt32(DefaultQuantity), ShortTargetChangeToLocationTrade1Short, "EngulferS1Stop" + TradeNameAppend.ToString(), "EngulferTrade1S" + TradeNameAppend.ToString());
                                Draw.Text(this, "Trender Text_93 " + Convert.ToString(CurrentBars[0]), "S1.BE", 0, Low[0] - 60 * TickSize);
                            }

                            // Red target move: the switch is on, the position is short, the close
                            // is above the entry close (a losing bar) yet still at or below the
                            // wide channel middle. The run-once flag limits it to one move per
                            // regime.
                            if ((TargetToLowerBandAfterAnyClosePastMidLineAndWhileRed
                            && (Position.MarketPosition == MarketPosition.Short)
                            && (Close[0] > ShortTargetChangeToLocationTrade1Short)
                            && (Close[0] <= (RegressionChannel1.Middle[0]))
                            && InRedShortTargetMoveRunOnceTrade1Short == false))
                            {
                                // The target moves to the narrow channel's lower band, which sits
                                // at or above the wide lower band. Example: entry close 100, close
                                // 100.75, middle 101, so the target goes to the narrow lower band,
                                // say 98.5.
                                EngulferS1TargetOrder = ExitShortMIT(0, true, Convert.ToInt32(DefaultQuantity), RegressionChannel2.Lower[0], "EngulferS1Target" + TradeNameAppend.ToString(), "EngulferTrade1S" + TradeNameAppend.ToString());
                                // Stays true until the Trade1 short fill reset, so later red bars
                                // do not move the target again.
                                InRedShortTargetMoveRunOnceTrade1Short = true;
                                Draw.Text(this, "Trender Text_S.RedTarMv " + Convert.ToString(CurrentBars[0]), "S.RedTarMv", 0, Low[0] - 60 * TickSize);
                            }
                            #endregion
                        }
                    }
                }
            }
            #endregion

            #region TBB
            // Trade1 long block, the mirror of the Trade1 short block: same gates and step order,
            // with highs and lows swapped and the long trackers starting from 1000000.
            if ((EnableEngulfTrade1Long == true) )
            {
                if ((CurrentBar > 144))
                {
                    // Skipped while a Trade1 long entry order is tracked, until OnExecutionUpdate
                    // clears the reference after the complete fill.
                    if (Long1ordervar == null)
                    {
                        // Same state rule as the short side: realtime bars always, historical bars
                        // only when historical trades are allowed.
                        if (((State == State.Realtime || State == State.Historical) && DisallowHistoricalTrades == false) || (State == State.Realtime && DisallowHistoricalTrades == true))
                        {
                            #region GGGG
                            if (InBuyingRegimineTrade1Long == false)
                            {
                                // Trade1 long pattern: the previous bar opened or closed below the
                                // wide upper band and opened below the narrow upper band. The
                                // signal bar then opens above the wide upper band, and closes
                                // above it unless MoreAggressiveLongs is on.
                                if (Close[1] < RegressionChannel1.Upper[1] || Open[1] < RegressionChannel1.Upper[1])
                                {
                                    if (Open[1] < RegressionChannel2.Upper[1])
                                    {
                                        // MoreAggressiveLongs waives only the close test; the open
                                        // must still be above the band.
                                        if (Close[0] > RegressionChannel1.Upper[0] || MoreAggressiveLongs)
                                        {
                                            if (Open[0] > RegressionChannel1.Upper[0])
                                            {
                                                // Any short position is closed first, with a market
                                                // exit for each of the four short entry signals,
                                                // stored in the short target references.
                                                if (Position.MarketPosition == MarketPosition.Short)
                                                {
                                                    EngulferS1TargetOrder = ExitShort("EngulferS1Target" + TradeNameAppend.ToString(), "EngulferTrade1S" + TradeNameAppend.ToString());
                                                    EngulferS2TargetOrder = ExitShort("EngulferS2Target" + TradeNameAppend.ToString(), "EngulferTrade2S" + TradeNameAppend.ToString());
                                                    EngulferS3TargetOrder = ExitShort("EngulferS3Target" + TradeNameAppend.ToString(), "EngulferTrade3S" + TradeNameAppend.ToString());
                                                    EngulferS4TargetOrder = ExitShort("EngulferS4Target" + TradeNameAppend.ToString(), "EngulferTrade4S" + TradeNameAppend.ToString());
                                                }

                                                // The entry name that OnOrderUpdate matches to set
                                                // Long1ordervar.
                                                EnterLong(Convert.ToInt32(DefaultQuantity), "EngulferTrade1L" + TradeNameAppend.ToString());

                                                // Lowers the tracker to the lowest open or close of
                                                // bars 4 to 0. From 1000000, with pairs 99/97,
                                                // 97/96, 96/98, 98/95.5 and 96.5/100 from oldest to
                                                // newest, the tracker ends at 95.5, so a later close
                                                // of 95.25 is a long violation.
                                                if (TrackingBarProgressDownTrade1Long > Close[4])
                                                {
                                                    TrackingBarProgressDownTrade1Long = Close[4];
                                                }

                                                if (TrackingBarProgressDownTrade1Long > Open[4])
                                                {
                                                    TrackingBarProgressDownTrade1Long = Open[4];
                                                }

                                                if (TrackingBarProgressDownTrade1Long > Close[3])
                                                {
                                                    TrackingBarProgressDownTrade1Long = Close[3];
                                                }

                                                if (TrackingBarProgressDownTrade1Long > Open[3])
                                                {
                                                    TrackingBarProgressDownTrade1Long = Open[3];
                                                }

                                                if (TrackingBarProgressDownTrade1Long > Close[2])
                                                {
                                                    TrackingBarProgressDownTrade1Long = Close[2];
                                                }

                                                if (TrackingBarProgressDownTrade1Long > Open[2])
                                                {
                                                    TrackingBarProgressDownTrade1Long = Open[2];
                                                }

                                                if (TrackingBarProgressDownTrade1Long > Close[1])
                                                {
                                                    TrackingBarProgressDownTrade1Long = Close[1];
                                                }

                                                if (TrackingBarProgressDownTrade1Long > Open[1])
                                                {
                                                    TrackingBarProgressDownTrade1Long = Open[1];
                                                }

                                                if (TrackingBarProgressDownTrade1Long > Close[0])
                                                {
                                                    TrackingBarProgressDownTrade1Long = Close[0];
                                                }

                                                if (TrackingBarProgressDownTrade1Long > Open[0])
                                                {
                                                    TrackingBarProgressDownTrade1Long = Open[0];
                                                }

                                                // The entry close, read later as the violation
                                                // target, the long break-even stop price and the
                                                // threshold for the red move.
                                                LongTargetChangeToLocationTrade1Long = Close[0];
                                                // Example: previous bar open 99 and close 96 (body
                                                // 3), signal bar open 96.5 and close 100 (body 3.5),
                                                // so the target is 100 + 6.5 = 106.5.
                                                LongTargetOriginalLocationTrade1Long = Close[0] + (Math.Abs(Open[1] - Close[1]) + Math.Abs(Open[0] - Close[0]));
                                                // Blocks further Trade1 long entry checks until a
                                                // stop or target fill resets the regime.
                                                InBuyingRegimineTrade1Long = true;
                                                EngulfOrdinaryLongTargetChangeDisabledTrade1Long = false;
                                            }
                                        }
                                    }
                                }
                            }
                            #endregion
                            #region AAAA
                            // Long violation: with target switching on, a close below the five-bar
                            // low recorded at entry. It fires once per regime.
                            if ((InBuyingRegimineTrade1Long == true) && UseTargetSwitchingWithZeroTickTargetTHISISMORECONSERVATIVE &&  (Close[0] < (TrackingBarProgressDownTrade1Long)) && changeLongdisableTrade1Long == false)
                            {
                                Print(Times[0][1] + " LONG1 has a 1 of 1-2 ");
                                // Keeps the Trade1 long fill reset active for when the moved
                                // target fills.
                                BypassOnExecUpdateTrade1Long = false;

                                // Compared with the current bar by the follow-up blocks three bars
                                // later.
                                LongSequenceViolatingBarTrade1 = CurrentBars[0];
                                // The target moves to this close plus TargetTicks. Close 99 with 8
                                // ticks of 0.25, for example, gives 101.
                                if (TargetTicks > 0)
                                {
                                    ExitLongMIT(0, true, Convert.ToInt32(DefaultQuantity), Close[0] + TargetTicks * TickSize, "EngulferL1Target" + TradeNameAppend.ToString(), "EngulferTrade1L" + TradeNameAppend.ToString());

                                }
                                // With TargetTicks 0 the target becomes the entry close, for
                                // example 100 after a violating close of 99. The long is then sold
                                // if price recovers to its entry.
                                if (TargetTicks == 0)
                                {
                                    ExitLongMIT(0, true, Convert.ToInt32(DefaultQuantity), LongTargetChangeToLocationTrade1Long, "EngulferL1Target" + TradeNameAppend.ToString(), "EngulferTrade1L" + TradeNameAppend.ToString());
                                }

                                // Blocks a second violation step until the fill reset.
                                changeLongdisableTrade1Long = true;
                                // The label "1" sits 360 ticks above the high. Its tag "Trender
                                // Text_91 " is shared with the Trade2 and Trade4 long violation
                                // labels, so on a shared bar only the last one drawn remains.
                                Draw.Text(this, "Trender Text_91 " + Convert.ToString(CurrentBars[0]), "1", 0, (High[0] + 360 * TickSize));
                                EngulfOrdinaryLongTargetChangeDisabledTrade1Long = true;
                            }
                            #endregion
                            #region OOO

                            // Three bars after the violation, with the long still in its regime.
                            // Only the TargetTicks 0 case moves the target here; with TargetTicks
                            // above 0 the block just draws its label and clears the flag.
                            if (((LongSequenceViolatingBarTrade1 + 3) == CurrentBars[0]) && UseTargetSwitchingWithZeroTickTargetTHISISMORECONSERVATIVE && (InBuyingRegimineTrade1Long == true))
                            {
                                if (TargetTicks == 0)
                                {
                                    // The engulf target is used, but no higher than the wide upper
                                    // band. Example: 106.5 with an upper band at 105 gives 105,
                                    // while 104 with the same band stays 104.
                                    if (LongTargetOriginalLocationTrade1Long <= RegressionChannel1.Upper[0])
                                    {
                                        ExitLongMIT(0, true, Convert.ToInt32(DefaultQuantity), (LongTargetOriginalLocationTrade1Long), "EngulferL1Target" + TradeNameAppend.ToString(), "EngulferTrade1L" + TradeNameAppend.ToString());
                                        Draw.Text(this, "Trender Text_01012fb " + Convert.ToString(CurrentBars[0]), "L1 new t: " + LongTargetOriginalLocationTrade1Long.ToString(), 0, High[0] + 180 * TickSize);

                                    }
                                    else if (LongTargetOriginalLocationTrade1Long > RegressionChannel1.Upper[0])
                                    {
                                        ExitLongMIT(0, true, Convert.ToInt32(DefaultQuantity), (RegressionChannel1.Upper[0]), "EngulferL1Target" + TradeNameAppend.ToString(), "EngulferTrade1L" + TradeNameAppend.ToString());
                                        Draw.Text(this, "Trender Text_01012fb " + Convert.ToString(CurrentBars[0]), "L1 new t: " + RegressionChannel1.Upper[0].ToString(), 0, High[0] + 180 * TickSize);
                                    }
                                }

                                // The follow-up label "2", 60 ticks above the high.
                                Draw.Text(this, "Trender Text_92 " + Convert.ToString(CurrentBars[0]), "2", 0, (High[0] + 60 * TickSize));

                                EngulfOrdinaryLongTargetChangeDisabledTrade1Long = false;
                            }

                            // Second-try long: a stop or target fill ended the regime in the three
                            // bars since the violation, so the slot buys again now.
                            if (((LongSequenceViolatingBarTrade1 + 3) == CurrentBars[0]) && UseTargetSwitchingWithZeroTickTargetTHISISMORECONSERVATIVE && (InBuyingRegimineTrade1Long == false))
                            {
                                // Closes any short for all four short signals before buying.
                                if (Position.MarketPosition == MarketPosition.Short)
                                {
                                    EngulferS1TargetOrder = ExitShort("EngulferS1Target" + TradeNameAppend.ToString(), "EngulferTrade1S" + TradeNameAppend.ToString());
                                    EngulferS2TargetOrder = ExitShort("EngulferS2Target" + TradeNameAppend.ToString(), "EngulferTrade2S" + TradeNameAppend.ToString());
                                    EngulferS3TargetOrder = ExitShort("EngulferS3Target" + TradeNameAppend.ToString(), "EngulferTrade3S" + TradeNameAppend.ToString());
                                    EngulferS4TargetOrder = ExitShort("EngulferS4Target" + TradeNameAppend.ToString(), "EngulferTrade4S" + TradeNameAppend.ToString());
                                }
                                // The target is sent before the entry and is always the engulf
                                // target from this bar and the previous one, whatever TargetTicks
                                // is. Example: close 97 with bodies of 1 and 2 gives 100.
                                EngulferL1TargetOrder = ExitLongMIT(0, true, Convert.ToInt32(DefaultQuantity), Close[0] + (Math.Abs(Open[1] - Close[1]) + Math.Abs(Open[0] - Close[0])), "EngulferL1Target" + TradeNameAppend.ToString(), "EngulferTrade1L" + TradeNameAppend.ToString());

                                // Re-entry under the Trade1 long name, tracked again by
                                // OnOrderUpdate.
                                EnterLong(Convert.ToInt32(DefaultQuantity), "EngulferTrade1L" + TradeNameAppend.ToString());

                                // The fill reset set the tracker back to 1000000, so these steps
                                // give a fresh five-bar low.
                                if (TrackingBarProgressDownTrade1Long > Close[4])
                                {
                                    TrackingBarProgressDownTrade1Long = Close[4];
                                }

                                if (TrackingBarProgressDownTrade1Long > Open[4])
                                {
                                    TrackingBarProgressDownTrade1Long = Open[4];
                                }

                                if (TrackingBarProgressDownTrade1Long > Close[3])
                                {
                                    TrackingBarProgressDownTrade1Long = Close[3];
                                }

                                if (TrackingBarProgressDownTrade1Long > Open[3])
                                {
                                    TrackingBarProgressDownTrade1Long = Open[3];
                                }

                                if (TrackingBarProgressDownTrade1Long > Close[2])
                                {
                                    TrackingBarProgressDownTrade1Long = Close[2];
                                }

                                if (TrackingBarProgressDownTrade1Long > Open[2])
                                {
                                    TrackingBarProgressDownTrade1Long = Open[2];
                                }

                                if (TrackingBarProgressDownTrade1Long > Close[1])
                                {
                                    TrackingBarProgressDownTrade1Long = Close[1];
                                }

                                if (TrackingBarProgressDownTrade1Long > Open[1])
                                {
                                    TrackingBarProgressDownTrade1Long = Open[1];
                                }

                                if (TrackingBarProgressDownTrade1Long > Close[0])
                                {
                                    TrackingBarProgressDownTrade1Long = Close[0];
                                }

                                if (TrackingBarProgressDownTrade1Long > Open[0])
                                {
                                    TrackingBarProgressDownTrade1Long = Open[0];
                                }

                                // The new entry close for the break-even and red-move steps.
                                LongTargetChangeToLocationTrade1Long = Close[0];

                                // The regime is active again. The fill reset cleared the violation
                                // guard, so one more violation step may follow.
                                InBuyingRegimineTrade1Long = true;
                                EngulfOrdinaryLongTargetChangeDisabledTrade1Long = false;
                            }
                            #endregion
                            #region ZZZZ

                            // Long break-even: a long position and a close at or above both the
                            // entry close and the wide middle line. It repeats on every bar these
                            // hold. After a fill reset the entry close is 1000000, so ordinary
                            // prices fail the close test.
                            if ((StopToBreakEvenAfterAnyClosePastMidLineAndWhileGreen
                            && (Position.MarketPosition == MarketPosition.Long)
                            && (Close[0] >= LongTargetChangeToLocationTrade1Long )
                            && (Close[0] >= (RegressionChannel1.Middle[0]))))
                            {
                                // The Trade1 long stop moves to the entry close under the Trade1
                                // long stop name.
                                EngulferL1StopOrder = ExitLongStopMarket(0, true, Convert.ToInt32(DefaultQuantity), LongTargetChangeToLocationTrade1Long, "EngulferL1Stop" + TradeNameAppend.ToString(), "EngulferTrade1L" + TradeNameAppend.ToString());
                                Draw.Text(this, "Trender Text_94 " + Convert.ToString(CurrentBars[0]), "L.BE", 0, High[0] + 60 * TickSize);
                            }

                            // Red move for longs: a close below the entry close yet at or above
                            // the wide middle line, at most once per regime.
                            if ((TargetToLowerBandAfterAnyClosePastMidLineAndWhileRed
                            && (Position.MarketPosition == MarketPosition.Long)
                            && (Close[0] < LongTargetChangeToLocationTrade1Long )
                            && (Close[0] >= (RegressionChannel1.Middle[0]))
                            && InRedLongTargetMoveRunOnceTrade1Long == false))
                            {
                                // The target moves to the narrow upper band, which sits at or
                                // below the wide upper band. Example: entry close 100, close 99.5,
                                // middle 99, so the target goes to the narrow upper band, say
                                // 101.5.
                                EngulferL1TargetOrder = ExitLongMIT(0, true, Convert.ToInt32(DefaultQuantity), RegressionChannel2.Upper[0], "EngulferL1Target" + TradeNameAppend.ToString(), "EngulferTrade1L" + TradeNameAppend.ToString());
                                // Cleared only by the Trade1 long fill reset.
                                InRedLongTargetMoveRunOnceTrade1Long = true;
                                Draw.Text(this, "Trender Text_L.RedTarMv " + Convert.ToString(CurrentBars[0]), "L.RedTarMv", 0, High[0] + 60 * TickSize);
                            }
                            #endregion
                        }
                    }
                }
            }
            #endregion

            #region TBB
            // Trade2 short block: the same structure as Trade1 short but keyed to the narrow
            // channel. With a positive TargetTicks it also sends a target together with the entry.
            if (EnableEngulfTrade2Short == true && (CurrentBar > 144))
            {
                if ((CurrentBar > 144))
                {
                    // Skipped while a Trade2 short entry order is tracked.
                    if ((Short2ordervar == null))
                    {
                        if (((State == State.Realtime || State == State.Historical) && DisallowHistoricalTrades == false) || (State == State.Realtime && DisallowHistoricalTrades == true))
                        {
                            #region GGGG
                            if (InShortingRegimineTrade2Short == false)
                            {
                                // Trade2 short pattern: the previous bar opened or closed above
                                // the narrow lower band and opened above the channel middle. The
                                // signal bar opens below the narrow lower band, and closes below
                                // it unless MoreAggressiveShorts is on.
                                if (Close[1] > RegressionChannel2.Lower[1] || Open[1] > RegressionChannel2.Lower[1])
                                {
                                    if (Open[1] > RegressionChannel2.Middle[1])
                                    {
                                        if (Close[0] < RegressionChannel2.Lower[0] || MoreAggressiveShorts)
                                        {
                                            if (Open[0] < RegressionChannel2.Lower[0])
                                            {
                                                // Closes all four long legs before shorting.
                                                if (Position.MarketPosition == MarketPosition.Long)
                                                {
                                                    EngulferL1TargetOrder = ExitLong("EngulferL1Target" + TradeNameAppend.ToString(), "EngulferTrade1L" + TradeNameAppend.ToString());
                                                    EngulferL2TargetOrder = ExitLong("EngulferL2Target" + TradeNameAppend.ToString(), "EngulferTrade2L" + TradeNameAppend.ToString());
                                                    EngulferL3TargetOrder = ExitLong("EngulferL3Target" + TradeNameAppend.ToString(), "EngulferTrade3L" + TradeNameAppend.ToString());
                                                    EngulferL4TargetOrder = ExitLong("EngulferL4Target" + TradeNameAppend.ToString(), "EngulferTrade4L" + TradeNameAppend.ToString());
                                                }

                                                // With TargetTicks above 0, a target is sent before
                                                // the entry at this close minus TargetTicks; close
                                                // 200 with 10 ticks of 0.25 gives 197.5.
                                                // OnExecutionUpdate sends another target from the
                                                // average fill.
                                                if (TargetTicks > 0)
                                                {
                                                    EngulferS2TargetOrder = ExitShortMIT(0, true, Convert.ToInt32(DefaultQuantity), Close[0] - TargetTicks * TickSize, "EngulferS2Target" + TradeNameAppend.ToString(), "EngulferTrade2S" + TradeNameAppend.ToString());
                                                }

                                                // The entry name that OnOrderUpdate matches to set
                                                // Short2ordervar.
                                                EnterShort(Convert.ToInt32(DefaultQuantity), "EngulferTrade2S" + TradeNameAppend.ToString());

                                                // Raises the Trade2 short tracker to the highest
                                                // open or close of the last five bars, starting from
                                                // 0 after a reset.
                                                if (TrackingBarProgressUpTrade2Short < Close[4])
                                                {
                                                    TrackingBarProgressUpTrade2Short = Close[4];
                                                }
                                                if (TrackingBarProgressUpTrade2Short < Open[4])
                                                {
                                                    TrackingBarProgressUpTrade2Short = Open[4];
                                                }

                                                if (TrackingBarProgressUpTrade2Short < Close[3])
                                                {
                                                    TrackingBarProgressUpTrade2Short = Close[3];
                                                }

                                                if (TrackingBarProgressUpTrade2Short < Open[3])
                                                {
                                                    TrackingBarProgressUpTrade2Short = Open[3];
                                                }

                                                if (TrackingBarProgressUpTrade2Short < Close[2])
                                                {
                                                    TrackingBarProgressUpTrade2Short = Close[2];
                                                }

                                                if (TrackingBarProgressUpTrade2Short < Open[2])
                                                {
                                                    TrackingBarProgressUpTrade2Short = Open[2];
                                                }

                                                if (TrackingBarProgressUpTrade2Short < Close[1])
                                                {
                                                    TrackingBarProgressUpTrade2Short = Close[1];
                                                }

                                                if (TrackingBarProgressUpTrade2Short < Open[1])
                                                {
                                                    TrackingBarProgressUpTrade2Short = Open[1];
                                                }

                                                if (TrackingBarProgressUpTrade2Short < Close[0])
                                                {
                                                    TrackingBarProgressUpTrade2Short = Close[0];
                                                }

                                                if (TrackingBarProgressUpTrade2Short < Open[0])
                                                {
                                                    TrackingBarProgressUpTrade2Short = Open[0];
                                                }

                                                // Entry close for Trade2 short: the target after a
                                                // violation, the break-even stop price and the
                                                // red-move threshold.
                                                ShortTargetChangeToLocationTrade2Short = Close[0];
                                                // Example: bodies of 2 and 2.5 below a close of 200
                                                // give an engulf target of 195.5.
                                                ShortTargetOriginalLocationTrade2Short = Close[0] - (Math.Abs(Open[1] - Close[1]) + Math.Abs(Open[0] - Close[0]));
                                                // The regime is on; new Trade2 short entries are
                                                // blocked until the fill reset.
                                                InShortingRegimineTrade2Short = true;
                                                EngulfOrdinaryShortTargetChangeDisabledTrade2Short = false;
                                            }
                                        }
                                    }
                                }
                            }
                            #endregion
                            #region BBBBZ
                            // Trade2 short violation: a close above its five-bar high, once per
                            // regime, with target switching on.
                            if ((InShortingRegimineTrade2Short == true) && UseTargetSwitchingWithZeroTickTargetTHISISMORECONSERVATIVE && Close[0] > (TrackingBarProgressUpTrade2Short) && changedisableTrade2Short == false)
                            {
                                // Prints with the previous bar's time, Times[0][1].
                                Print(Times[0][1] + " short2 has a 1 of 1-2 ");
                                // This bypass flag is also read by the Trade2 long fill reset.
                                BypassOnExecUpdateTrade2 = false;
                                // Start bar for the Trade2 short three-bar follow-up.
                                ShortSequenceViolatingBarTrade2 = CurrentBars[0];
                                // TargetTicks above 0 moves the target to this close minus the
                                // ticks. TargetTicks 0 moves it to the entry close instead, for
                                // example 200 after a violating close of 201.
                                if (TargetTicks > 0)
                                {
                                    ExitShortMIT(0, true, Convert.ToInt32(DefaultQuantity), Close[0] - TargetTicks * TickSize, "EngulferS2Target" + TradeNameAppend.ToString(), "EngulferTrade2S" + TradeNameAppend.ToString());
                                }
                                if (TargetTicks == 0)
                                {
                                    ExitShortMIT(0, true, Convert.ToInt32(DefaultQuantity), (ShortTargetChangeToLocationTrade2Short), "EngulferS2Target" + TradeNameAppend.ToString(), "EngulferTrade2S" + TradeNameAppend.ToString());
                                    // Drawn under the Trade1 tag "Trender Text_01012fb ", so on a
                                    // bar where Trade1 short also draws under that tag only the
                                    // later label remains.
                                    Draw.Text(this, "Trender Text_01012fb " + Convert.ToString(CurrentBars[0]), "s2 new t: " + (ShortTargetChangeToLocationTrade2Short).ToString(), 0, Low[0] - 180 * TickSize);

                                }

                                // Guards against a second Trade2 short violation step in this
                                // regime.
                                changedisableTrade2Short = true;
                                Draw.Text(this, "Trender Text_91s " + Convert.ToString(CurrentBars[0]), "1", 0, (Low[0] + -60 * TickSize));
                                EngulfOrdinaryShortTargetChangeDisabledTrade2Short = true;
                            }
                            #endregion
                            #region OOO

                            // Trade2 short follow-up while still in regime. The clamp is against
                            // the wide lower band, not the narrow band used for the entry.
                            if (((ShortSequenceViolatingBarTrade2 + 3) == CurrentBars[0]) && UseTargetSwitchingWithZeroTickTargetTHISISMORECONSERVATIVE && (InShortingRegimineTrade2Short == true))
                            {
                                if (TargetTicks > 0)
                                {
                                    ExitShortMIT(0, true, Convert.ToInt32(DefaultQuantity), Close[0] - TargetTicks * TickSize, "EngulferS2Target" + TradeNameAppend.ToString(), "EngulferTrade2S" + TradeNameAppend.ToString());
                                }
                                if (TargetTicks == 0)
                                {
                                    // Example: an engulf target of 195.5 with a wide lower band at
                                    // 196 gives 196.
                                    if (ShortTargetOriginalLocationTrade2Short >= RegressionChannel1.Lower[0])
                                    {
                                        ExitShortMIT(0, true, Convert.ToInt32(DefaultQuantity), (ShortTargetOriginalLocationTrade2Short), "EngulferS2Target" + TradeNameAppend.ToString(), "EngulferTrade2S" + TradeNameAppend.ToString());
                                        Draw.Text(this, "Trender Text_02022fb " + Convert.ToString(CurrentBars[0]), "s2 new t: " + ShortTargetOriginalLocationTrade2Short.ToString(), 0, Low[0] - 180 * TickSize);
                                    }
                                    else if (ShortTargetOriginalLocationTrade2Short < RegressionChannel1.Lower[0])
                                    {
                                        ExitShortMIT(0, true, Convert.ToInt32(DefaultQuantity), (RegressionChannel1.Lower[0]), "EngulferS2Target" + TradeNameAppend.ToString(), "EngulferTrade2S" + TradeNameAppend.ToString());
                                        Draw.Text(this, "Trender Text_02022fb " + Convert.ToString(CurrentBars[0]), "s2 new t: " + RegressionChannel1.Lower[0].ToString(), 0, Low[0] - 180 * TickSize);
                                    }
                                    // This draws under Trade1's tag, at the same place as the label
                                    // above, so it lies over it and replaces a Trade1 label of this bar.
                                    Draw.Text(this, "Trender Text_01012fb " + Convert.ToString(CurrentBars[0]), "s2 new t: " + ShortTargetOriginalLocationTrade2Short.ToString(), 0, Low[0] - 180 * TickSize);

                                }

                                // The label "2" under the tag shared by all short slots.
                                Draw.Text(this, "Trender Text_92s " + Convert.ToString(CurrentBars[0]), "2", 0, (Low[0] + -60 * TickSize));

                                EngulfOrdinaryShortTargetChangeDisabledTrade2Short = false;
                            }


                            // Second-try Trade2 short: its regime ended through a stop or target
                            // fill within the three bars since the violation.
                            if (((ShortSequenceViolatingBarTrade2 + 3) == CurrentBars[0]) && UseTargetSwitchingWithZeroTickTargetTHISISMORECONSERVATIVE && (InShortingRegimineTrade2Short == false))
                            {
                                // Closes all four long legs before the new short.
                                if (Position.MarketPosition == MarketPosition.Long)
                                {
                                    EngulferL1TargetOrder = ExitLong("EngulferL1Target" + TradeNameAppend.ToString(), "EngulferTrade1L" + TradeNameAppend.ToString());
                                    EngulferL2TargetOrder = ExitLong("EngulferL2Target" + TradeNameAppend.ToString(), "EngulferTrade2L" + TradeNameAppend.ToString());
                                    EngulferL3TargetOrder = ExitLong("EngulferL3Target" + TradeNameAppend.ToString(), "EngulferTrade3L" + TradeNameAppend.ToString());
                                    EngulferL4TargetOrder = ExitLong("EngulferL4Target" + TradeNameAppend.ToString(), "EngulferTrade4L" + TradeNameAppend.ToString());
                                }
                                // The target is sent before the entry: the close minus
                                // TargetTicks, or, when TargetTicks is 0, the close minus the
                                // bodies of this bar and the previous one.
                                if (TargetTicks > 0)
                                {
                                    EngulferS2TargetOrder = ExitShortMIT(0, true, Convert.ToInt32(DefaultQuantity), Close[0] - TargetTicks * TickSize, "EngulferS2Target" + TradeNameAppend.ToString(), "EngulferTrade2S" + TradeNameAppend.ToString());
                                    Draw.Text(this, "Trender Text_010121322fb " + Convert.ToString(CurrentBars[0]), "2nd try trade", 0, Low[0] - 200 * TickSize);
                                }
                                if (TargetTicks == 0)
                                {
                                    EngulferS2TargetOrder = ExitShortMIT(0, true, Convert.ToInt32(DefaultQuantity), (Close[0] - (Math.Abs(Open[1] - Close[1]) + Math.Abs(Open[0] - Close[0]))), "EngulferS2Target" + TradeNameAppend.ToString(), "EngulferTrade2S" + TradeNameAppend.ToString());

                                    Draw.Text(this, "Trender Text_010122ndfb " + Convert.ToString(CurrentBars[0]), "2nd try trade" + (Close[0] - (Math.Abs(Open[1] - Close[1]) + Math.Abs(Open[0] - Close[0]))).ToString(), 0, Low[0] - 200 * TickSize);
                                }

                                // Re-entry under the Trade2 short name.
                                EnterShort(Convert.ToInt32(DefaultQuantity), "EngulferTrade2S" + TradeNameAppend.ToString());

                                // A fresh five-bar high, computed up from the 0 the fill reset
                                // left.
                                if (TrackingBarProgressUpTrade2Short < Close[4])
                                {
                                    TrackingBarProgressUpTrade2Short = Close[4];
                                }
                                if (TrackingBarProgressUpTrade2Short < Open[4])
                                {
                                    TrackingBarProgressUpTrade2Short = Open[4];
                                }

                                if (TrackingBarProgressUpTrade2Short < Close[3])
                                {
                                    TrackingBarProgressUpTrade2Short = Close[3];
                                }

                                if (TrackingBarProgressUpTrade2Short < Open[3])
                                {
                                    TrackingBarProgressUpTrade2Short = Open[3];
                                }

                                if (TrackingBarProgressUpTrade2Short < Close[2])
                                {
                                    TrackingBarProgressUpTrade2Short = Close[2];
                                }

                                if (TrackingBarProgressUpTrade2Short < Open[2])
                                {
                                    TrackingBarProgressUpTrade2Short = Open[2];
                                }

                                if (TrackingBarProgressUpTrade2Short < Close[1])
                                {
                                    TrackingBarProgressUpTrade2Short = Close[1];
                                }

                                if (TrackingBarProgressUpTrade2Short < Open[1])
                                {
                                    TrackingBarProgressUpTrade2Short = Open[1];
                                }

                                if (TrackingBarProgressUpTrade2Short < Close[0])
                                {
                                    TrackingBarProgressUpTrade2Short = Close[0];
                                }

                                if (TrackingBarProgressUpTrade2Short < Open[0])
                                {
                                    TrackingBarProgressUpTrade2Short = Open[0];
                                }

                                // The new entry close; the regime becomes active again on the next
                                // line.
                                ShortTargetChangeToLocationTrade2Short = Close[0];
                                InShortingRegimineTrade2Short = true;
                                EngulfOrdinaryShortTargetChangeDisabledTrade2Short = false;
                            }
                            #endregion
                            #region yyyy
                            // Trade2 short break-even: a short position with a close at or below
                            // both the Trade2 entry close and the wide middle. It is re-sent on
                            // each qualifying bar and stays idle after a reset to 0.
                            if ((StopToBreakEvenAfterAnyClosePastMidLineAndWhileGreen
                            && (Position.MarketPosition == MarketPosition.Short)
                            && (Close[0] <= ShortTargetChangeToLocationTrade2Short)
                            && (Close[0] <= (RegressionChannel1.Middle[0]))))
                            {
                                // The Trade2 short stop moves to the Trade2 entry close under the
                                // Trade2 stop name.
                                EngulferS2StopOrder = ExitShortStopMarket(0, true, Convert.ToInt32(DefaultQuantity), ShortTargetChangeToLocationTrade2Short, "EngulferS2Stop" + TradeNameAppend.ToString(), "EngulferTrade2S" + TradeNameAppend.ToString());
                                Draw.Text(this, "Trender Text_93 " + Convert.ToString(CurrentBars[0]), "S2.BE", 0, Low[0] - 60 * TickSize);
                            }

                            // Red move for Trade2 short: a close above the entry close yet at or
                            // below the wide middle, once per regime.
                            if ((TargetToLowerBandAfterAnyClosePastMidLineAndWhileRed
                            && (Position.MarketPosition == MarketPosition.Short)
                            && (Close[0] > ShortTargetChangeToLocationTrade2Short)
                            && (Close[0] <= (RegressionChannel1.Middle[0]))
                            && InRedShortTargetMoveRunOnceTrade2Short == false))
                            {
                                // The Trade2 short target moves to the narrow lower band.
                                EngulferS2TargetOrder = ExitShortMIT(0, true, Convert.ToInt32(DefaultQuantity), RegressionChannel2.Lower[0], "EngulferS2Target" + TradeNameAppend.ToString(), "EngulferTrade2S" + TradeNameAppend.ToString());
                                InRedShortTargetMoveRunOnceTrade2Short = true;
                                Draw.Text(this, "Trender Text_S.RedTarMv " + Convert.ToString(CurrentBars[0]), "S2.RedTarMv", 0, Low[0] - 60 * TickSize);
                            }
                            #endregion
                        }
                    }
                }
            }
            #endregion

            #region TBB
            // Trade2 long block, the mirror of Trade2 short on the narrow upper band. Unlike the
            // short side, it sends no target together with the entry.
            if ((EnableEngulfTrade2Long== true) && (CurrentBar > 144))
            {
                if ((CurrentBar > 144))
                {
                    // Skipped while a Trade2 long entry order is tracked.
                    if ((Long2ordervar == null ))
                    {
                        if (((State == State.Realtime || State == State.Historical) && DisallowHistoricalTrades == false) || (State == State.Realtime && DisallowHistoricalTrades == true))
                        {
                            #region GGGG
                            if (InBuyingRegimineTrade2Long == false)
                            {
                                // Trade2 long pattern: the previous bar opened or closed below the
                                // narrow upper band and opened below the middle. The signal bar
                                // opens above the narrow upper band and, unless
                                // MoreAggressiveLongs is on, closes above it.
                                if (Close[1] < RegressionChannel2.Upper[1] || Open[1] < RegressionChannel2.Upper[1])
                                {
                                    if (Open[1] < RegressionChannel2.Middle[1])
                                    {
                                        if (Close[0] > RegressionChannel2.Upper[0] || MoreAggressiveLongs)
                                        {
                                            if (Open[0] > RegressionChannel2.Upper[0])
                                            {
                                                // Closes all four short legs before buying.
                                                if (Position.MarketPosition == MarketPosition.Short)
                                                {
                                                    EngulferS1TargetOrder = ExitShort("EngulferS1Target" + TradeNameAppend.ToString(), "EngulferTrade1S" + TradeNameAppend.ToString());
                                                    EngulferS2TargetOrder = ExitShort("EngulferS2Target" + TradeNameAppend.ToString(), "EngulferTrade2S" + TradeNameAppend.ToString());
                                                    EngulferS3TargetOrder = ExitShort("EngulferS3Target" + TradeNameAppend.ToString(), "EngulferTrade3S" + TradeNameAppend.ToString());
                                                    EngulferS4TargetOrder = ExitShort("EngulferS4Target" + TradeNameAppend.ToString(), "EngulferTrade4S" + TradeNameAppend.ToString());
                                                }

                                                // The entry name that OnOrderUpdate matches to set
                                                // Long2ordervar.
                                                EnterLong(Convert.ToInt32(DefaultQuantity), "EngulferTrade2L" + TradeNameAppend.ToString());

                                                // Lowers the tracker from 1000000, or its last
                                                // value, to the lowest open or close of the last
                                                // five bars.
                                                if (TrackingBarProgressDownTrade2Long > Close[4])
                                                {
                                                    TrackingBarProgressDownTrade2Long = Close[4];
                                                }

                                                if (TrackingBarProgressDownTrade2Long > Open[4])
                                                {
                                                    TrackingBarProgressDownTrade2Long = Open[4];
                                                }

                                                if (TrackingBarProgressDownTrade2Long > Close[3])
                                                {
                                                    TrackingBarProgressDownTrade2Long = Close[3];
                                                }

                                                if (TrackingBarProgressDownTrade2Long > Open[3])
                                                {
                                                    TrackingBarProgressDownTrade2Long = Open[3];
                                                }

                                                if (TrackingBarProgressDownTrade2Long > Close[2])
                                                {
                                                    TrackingBarProgressDownTrade2Long = Close[2];
                                                }

                                                if (TrackingBarProgressDownTrade2Long > Open[2])
                                                {
                                                    TrackingBarProgressDownTrade2Long = Open[2];
                                                }

                                                if (TrackingBarProgressDownTrade2Long > Close[1])
                                                {
                                                    TrackingBarProgressDownTrade2Long = Close[1];
                                                }

                                                if (TrackingBarProgressDownTrade2Long > Open[1])
                                                {
                                                    TrackingBarProgressDownTrade2Long = Open[1];
                                                }

                                                if (TrackingBarProgressDownTrade2Long > Close[0])
                                                {
                                                    TrackingBarProgressDownTrade2Long = Close[0];
                                                }

                                                if (TrackingBarProgressDownTrade2Long > Open[0])
                                                {
                                                    TrackingBarProgressDownTrade2Long = Open[0];
                                                }

                                                // Entry close for Trade2 long: the violation target,
                                                // the break-even stop price and the red-move
                                                // threshold.
                                                LongTargetChangeToLocationTrade2Long = Close[0];
                                                // Example: close 50 with bodies of 0.75 and 1.25
                                                // gives a target of 52.
                                                LongTargetOriginalLocationTrade2Long = Close[0] + (Math.Abs(Open[1] - Close[1]) + Math.Abs(Open[0] - Close[0]));
                                                InBuyingRegimineTrade2Long = true;
                                                EngulfOrdinaryLongTargetChangeDisabledTrade2Long = false;
                                            }
                                        }
                                    }
                                }
                            }
                            #endregion
                            #region BBBBZ
                            // Trade2 long violation: a close below its five-bar low, once per
                            // regime, with target switching on.
                            if ((InBuyingRegimineTrade2Long == true) && (Close[0] < TrackingBarProgressDownTrade2Long) && UseTargetSwitchingWithZeroTickTargetTHISISMORECONSERVATIVE && changeLongdisableTrade2Long == false)
                            {
                                Print(Times[0][1] + " LONG2 has a 1 of 1-2 ");
                                // The bypass flag shared with Trade2 short.
                                BypassOnExecUpdateTrade2 = false;
                                LongSequenceViolatingBarTrade2 = CurrentBars[0];
                                // The target moves to the close plus TargetTicks, or to the entry
                                // close when TargetTicks is 0.
                                if (TargetTicks > 0)
                                {
                                    ExitLongMIT(0, true, Convert.ToInt32(DefaultQuantity), Close[0] + TargetTicks * TickSize, "EngulferL2Target" + TradeNameAppend.ToString(), "EngulferTrade2L" + TradeNameAppend.ToString());
                                }
                                if (TargetTicks == 0)
                                {
                                    ExitLongMIT(0, true, Convert.ToInt32(DefaultQuantity), (LongTargetChangeToLocationTrade2Long), "EngulferL2Target" + TradeNameAppend.ToString(), "EngulferTrade2L" + TradeNameAppend.ToString());
                                }

                                // Guards against a second Trade2 long violation step.
                                changeLongdisableTrade2Long = true;
                                // Shares the "Trender Text_91 " tag with the Trade1 and Trade4
                                // long labels.
                                Draw.Text(this, "Trender Text_91 " + Convert.ToString(CurrentBars[0]), "1", 0, (High[0] + 360 * TickSize));
                                EngulfOrdinaryLongTargetChangeDisabledTrade2Long = true;
                            }
                            #endregion
                            #region OOO

                            // Trade2 long follow-up while in regime. Only TargetTicks 0 changes
                            // the target, clamped to the wide upper band.
                            if (((LongSequenceViolatingBarTrade2 + 3) == CurrentBars[0]) && UseTargetSwitchingWithZeroTickTargetTHISISMORECONSERVATIVE && (InBuyingRegimineTrade2Long == true))
                            {
                                if (TargetTicks == 0)
                                {
                                    // Example: an engulf target of 52 with a wide upper band at
                                    // 51.5 gives 51.5.
                                    if (LongTargetOriginalLocationTrade2Long <= RegressionChannel1.Upper[0])
                                    {
                                        ExitLongMIT(0, true, Convert.ToInt32(DefaultQuantity), (LongTargetOriginalLocationTrade2Long), "EngulferL2Target" + TradeNameAppend.ToString(), "EngulferTrade2L" + TradeNameAppend.ToString());
                                        Draw.Text(this, "Trender Text_02022fb " + Convert.ToString(CurrentBars[0]), "L2 new t: " + LongTargetOriginalLocationTrade2Long.ToString(), 0, High[0] + 180 * TickSize);

                                    }
                                    else if (LongTargetOriginalLocationTrade2Long > RegressionChannel1.Upper[0])
                                    {
                                        ExitLongMIT(0, true, Convert.ToInt32(DefaultQuantity), (RegressionChannel1.Upper[0]), "EngulferL2Target" + TradeNameAppend.ToString(), "EngulferTrade2L" + TradeNameAppend.ToString());
                                        Draw.Text(this, "Trender Text_02022fb " + Convert.ToString(CurrentBars[0]), "L2 new t: " + RegressionChannel1.Upper[0].ToString(), 0, High[0] + 180 * TickSize);
                                    }
                                }

                                Draw.Text(this, "Trender Text_92 " + Convert.ToString(CurrentBars[0]), "2", 0, (High[0] + 60 * TickSize));

                                EngulfOrdinaryLongTargetChangeDisabledTrade2Long = false;
                            }

                            // Second-try Trade2 long after a stop or target fill ended its regime.
                            if (((LongSequenceViolatingBarTrade2 + 3) == CurrentBars[0]) && UseTargetSwitchingWithZeroTickTargetTHISISMORECONSERVATIVE && (InBuyingRegimineTrade2Long == false))
                            {
                                if (Position.MarketPosition == MarketPosition.Short)
                                {
                                    EngulferS1TargetOrder = ExitShort("EngulferS1Target" + TradeNameAppend.ToString(), "EngulferTrade1S" + TradeNameAppend.ToString());
                                    EngulferS2TargetOrder = ExitShort("EngulferS2Target" + TradeNameAppend.ToString(), "EngulferTrade2S" + TradeNameAppend.ToString());
                                    EngulferS3TargetOrder = ExitShort("EngulferS3Target" + TradeNameAppend.ToString(), "EngulferTrade3S" + TradeNameAppend.ToString());
                                    EngulferS4TargetOrder = ExitShort("EngulferS4Target" + TradeNameAppend.ToString(), "EngulferTrade4S" + TradeNameAppend.ToString());
                                }
                                // The target is sent before the entry and always comes from the
                                // engulf bodies. Close 49 with bodies of 0.5 and 1 gives 50.5.
                                EngulferL2TargetOrder = ExitLongMIT(0, true, Convert.ToInt32(DefaultQuantity), Close[0] + (Math.Abs(Open[1] - Close[1]) + Math.Abs(Open[0] - Close[0])), "EngulferL2Target" + TradeNameAppend.ToString(), "EngulferTrade2L" + TradeNameAppend.ToString());

                                // Re-entry under the Trade2 long name.
                                EnterLong(Convert.ToInt32(DefaultQuantity), "EngulferTrade2L" + TradeNameAppend.ToString());

                                // A fresh five-bar low from the 1000000 the reset left.
                                if (TrackingBarProgressDownTrade2Long > Close[4])
                                {
                                    TrackingBarProgressDownTrade2Long = Close[4];
                                }

                                if (TrackingBarProgressDownTrade2Long > Open[4])
                                {
                                    TrackingBarProgressDownTrade2Long = Open[4];
                                }

                                if (TrackingBarProgressDownTrade2Long > Close[3])
                                {
                                    TrackingBarProgressDownTrade2Long = Close[3];
                                }

                                if (TrackingBarProgressDownTrade2Long > Open[3])
                                {
                                    TrackingBarProgressDownTrade2Long = Open[3];
                                }

                                if (TrackingBarProgressDownTrade2Long > Close[2])
                                {
                                    TrackingBarProgressDownTrade2Long = Close[2];
                                }

                                if (TrackingBarProgressDownTrade2Long > Open[2])
                                {
                                    TrackingBarProgressDownTrade2Long = Open[2];
                                }

                                if (TrackingBarProgressDownTrade2Long > Close[1])
                                {
                                    TrackingBarProgressDownTrade2Long = Close[1];
                                }

                                if (TrackingBarProgressDownTrade2Long > Open[1])
                                {
                                    TrackingBarProgressDownTrade2Long = Open[1];
                                }

                                if (TrackingBarProgressDownTrade2Long > Close[0])
                                {
                                    TrackingBarProgressDownTrade2Long = Close[0];
                                }

                                if (TrackingBarProgressDownTrade2Long > Open[0])
                                {
                                    TrackingBarProgressDownTrade2Long = Open[0];
                                }

                                // The new entry close; the regime becomes active again just below.
                                LongTargetChangeToLocationTrade2Long = Close[0];
                                InBuyingRegimineTrade2Long = true;
                                EngulfOrdinaryLongTargetChangeDisabledTrade2Long = false;
                            }
                            #endregion
                            #region ZZZZ

                            // Trade2 long break-even. After a reset the entry close is 1000000, so
                            // the close test fails for ordinary prices.
                            if ((StopToBreakEvenAfterAnyClosePastMidLineAndWhileGreen
                            && (Position.MarketPosition == MarketPosition.Long)
                            && (Close[0] >= LongTargetChangeToLocationTrade2Long )
                            && (Close[0] >= (RegressionChannel1.Middle[0]))))
                            {
                                // The Trade2 long stop moves to the Trade2 entry close.
                                EngulferL2StopOrder = ExitLongStopMarket(0, true, Convert.ToInt32(DefaultQuantity), LongTargetChangeToLocationTrade2Long, "EngulferL2Stop" + TradeNameAppend.ToString(), "EngulferTrade2L" + TradeNameAppend.ToString());
                                Draw.Text(this, "Trender Text_94 " + Convert.ToString(CurrentBars[0]), "L2.BE", 0, High[0] + 60 * TickSize);
                            }

                            // Red move for Trade2 long: a close below the entry close but at or
                            // above the wide middle, once per regime.
                            if ((TargetToLowerBandAfterAnyClosePastMidLineAndWhileRed
                            && (Position.MarketPosition == MarketPosition.Long)
                            && (Close[0] < LongTargetChangeToLocationTrade2Long )
                            && (Close[0] >= (RegressionChannel1.Middle[0]))
                            && InRedLongTargetMoveRunOnceTrade2Long == false))
                            {
                                // The Trade2 long target moves to the narrow upper band.
                                EngulferL2TargetOrder = ExitLongMIT(0, true, Convert.ToInt32(DefaultQuantity), RegressionChannel2.Upper[0], "EngulferL2Target" + TradeNameAppend.ToString(), "EngulferTrade2L" + TradeNameAppend.ToString());
                                InRedLongTargetMoveRunOnceTrade2Long = true;
                                Draw.Text(this, "Trender Text_L.RedTarMv " + Convert.ToString(CurrentBars[0]), "L2.RedTarMv", 0, High[0] + 60 * TickSize);
                            }
                            #endregion
                        }
                    }
                }
            }
            #endregion

            #region TBB
            // Trade3 short block. A signal is a drop through the channel middle after the previous
            // bar opened above the narrow upper band. Like Trade2 short, it can send a target
            // together with the entry.
            if ((EnableEngulfTrade3Short == true ) && (CurrentBar > 144))
            {
                if ((CurrentBar > 144))
                {
                    // Skipped while a Trade3 short entry order is tracked.
                    if ((Short3ordervar == null))
                    {
                        if (((State == State.Realtime || State == State.Historical) && DisallowHistoricalTrades == false) || (State == State.Realtime && DisallowHistoricalTrades == true))
                        {
                            #region GGGG
                            if (InShortingRegimineTrade3Short == false)
                            {
                                // Trade3 short pattern: the previous bar opened or closed above
                                // the middle and opened above the narrow upper band. The signal
                                // bar opens below the middle, and closes below it unless
                                // MoreAggressiveShorts is on.
                                if (Close[1] > RegressionChannel1.Middle[1] || Open[1] > RegressionChannel1.Middle[1])
                                {
                                    if (Open[1] > RegressionChannel2.Upper[1])
                                    {
                                        if (Close[0] < RegressionChannel1.Middle[0] || MoreAggressiveShorts)
                                        {
                                            if (Open[0] < RegressionChannel1.Middle[0])
                                            {
                                                // Closes all four long legs before shorting.
                                                if (Position.MarketPosition == MarketPosition.Long)
                                                {
                                                    EngulferL1TargetOrder = ExitLong("EngulferL1Target" + TradeNameAppend.ToString(), "EngulferTrade1L" + TradeNameAppend.ToString());
                                                    EngulferL2TargetOrder = ExitLong("EngulferL2Target" + TradeNameAppend.ToString(), "EngulferTrade2L" + TradeNameAppend.ToString());
                                                    EngulferL3TargetOrder = ExitLong("EngulferL3Target" + TradeNameAppend.ToString(), "EngulferTrade3L" + TradeNameAppend.ToString());
                                                    EngulferL4TargetOrder = ExitLong("EngulferL4Target" + TradeNameAppend.ToString(), "EngulferTrade4L" + TradeNameAppend.ToString());
                                                }

                                                // When TargetTicks is above 0, a target is sent
                                                // before the entry at this close minus the ticks.
                                                if (TargetTicks > 0)
                                                {
                                                    EngulferS3TargetOrder = ExitShortMIT(0, true, Convert.ToInt32(DefaultQuantity), Close[0] - TargetTicks * TickSize, "EngulferS3Target" + TradeNameAppend.ToString(), "EngulferTrade3S" + TradeNameAppend.ToString());
                                                }

                                                // The entry name that OnOrderUpdate matches to set
                                                // Short3ordervar.
                                                EnterShort(Convert.ToInt32(DefaultQuantity), "EngulferTrade3S" + TradeNameAppend.ToString());

                                                // Five-bar high of opens and closes for Trade3
                                                // short.
                                                if (TrackingBarProgressUpTrade3Short < Close[4])
                                                {
                                                    TrackingBarProgressUpTrade3Short = Close[4];
                                                }
                                                if (TrackingBarProgressUpTrade3Short < Open[4])
                                                {
                                                    TrackingBarProgressUpTrade3Short = Open[4];
                                                }

                                                if (TrackingBarProgressUpTrade3Short < Close[3])
                                                {
                                                    TrackingBarProgressUpTrade3Short = Close[3];
                                                }

                                                if (TrackingBarProgressUpTrade3Short < Open[3])
                                                {
                                                    TrackingBarProgressUpTrade3Short = Open[3];
                                                }

                                                if (TrackingBarProgressUpTrade3Short < Close[2])
                                                {
                                                    TrackingBarProgressUpTrade3Short = Close[2];
                                                }

                                                if (TrackingBarProgressUpTrade3Short < Open[2])
                                                {
                                                    TrackingBarProgressUpTrade3Short = Open[2];
                                                }

                                                if (TrackingBarProgressUpTrade3Short < Close[1])
                                                {
                                                    TrackingBarProgressUpTrade3Short = Close[1];
                                                }

                                                if (TrackingBarProgressUpTrade3Short < Open[1])
                                                {
                                                    TrackingBarProgressUpTrade3Short = Open[1];
                                                }

                                                if (TrackingBarProgressUpTrade3Short < Close[0])
                                                {
                                                    TrackingBarProgressUpTrade3Short = Close[0];
                                                }

                                                if (TrackingBarProgressUpTrade3Short < Open[0])
                                                {
                                                    TrackingBarProgressUpTrade3Short = Open[0];
                                                }

                                                // Entry close for Trade3 short's later steps.
                                                ShortTargetChangeToLocationTrade3Short = Close[0];
                                                // Example: close 300 with bodies of 4 and 5 gives an
                                                // engulf target of 291.
                                                ShortTargetOriginalLocationTrade3Short = Close[0] - (Math.Abs(Open[1] - Close[1]) + Math.Abs(Open[0] - Close[0]));
                                                // Blocks new Trade3 short entries until the fill
                                                // reset.
                                                InShortingRegimineTrade3Short = true;
                                                EngulfOrdinaryShortTargetChangeDisabledTrade3Short = false;
                                            }
                                        }
                                    }
                                }
                            }
                            #endregion
                            #region BBBBZ
                            // Trade3 short violation: a close above its five-bar high, once per
                            // regime.
                            if ((InShortingRegimineTrade3Short == true) && UseTargetSwitchingWithZeroTickTargetTHISISMORECONSERVATIVE && Close[0] > (TrackingBarProgressUpTrade3Short) && changedisableTrade3Short == false)
                            {
                                Print(Times[0][1] + " short3 has a 1 of 1-2 ");
                                // The bypass flag shared by Trade3 long and short.
                                BypassOnExecUpdateTrade3 = false;
                                // Start bar for the three-bar follow-up.
                                ShortSequenceViolatingBarTrade3 = CurrentBars[0];
                                // The target moves to the close minus TargetTicks, or to the entry
                                // close when TargetTicks is 0.
                                if (TargetTicks > 0)
                                {
                                    ExitShortMIT(0, true, Convert.ToInt32(DefaultQuantity), Close[0] - TargetTicks * TickSize, "EngulferS3Target" + TradeNameAppend.ToString(), "EngulferTrade3S" + TradeNameAppend.ToString());
                                }
                                if (TargetTicks == 0)
                                {
                                    ExitShortMIT(0, true, Convert.ToInt32(DefaultQuantity), (ShortTargetChangeToLocationTrade3Short), "EngulferS3Target" + TradeNameAppend.ToString(), "EngulferTrade3S" + TradeNameAppend.ToString());
                                    // Also drawn under the Trade1 tag "Trender Text_01012fb ".
                                    Draw.Text(this, "Trender Text_01012fb " + Convert.ToString(CurrentBars[0]), "s3 new t: " + (ShortTargetChangeToLocationTrade3Short).ToString(), 0, Low[0] - 180 * TickSize);

                                }

                                // Guards against a second Trade3 short violation step.
                                changedisableTrade3Short = true;
                                // The label "1froms3" under the tag shared by all short slots.
                                Draw.Text(this, "Trender Text_91s " + Convert.ToString(CurrentBars[0]), "1froms3", 0, (Low[0] + -60 * TickSize));
                                EngulfOrdinaryShortTargetChangeDisabledTrade3Short = true;
                            }
                            #endregion
                            #region OOO

                            // Trade3 short follow-up while in regime, clamped to the wide lower
                            // band. Its labels sit 380 ticks under the low.
                            if (((ShortSequenceViolatingBarTrade3 + 3) == CurrentBars[0]) && UseTargetSwitchingWithZeroTickTargetTHISISMORECONSERVATIVE && (InShortingRegimineTrade3Short == true))
                            {
                                if (TargetTicks > 0)
                                {
                                    ExitShortMIT(0, true, Convert.ToInt32(DefaultQuantity), Close[0] - TargetTicks * TickSize, "EngulferS3Target" + TradeNameAppend.ToString(), "EngulferTrade3S" + TradeNameAppend.ToString());
                                }
                                if (TargetTicks == 0)
                                {
                                    // Example: an engulf target of 291 with a wide lower band at
                                    // 289 stays 291, since it is not below the band.
                                    if (ShortTargetOriginalLocationTrade3Short >= RegressionChannel1.Lower[0])
                                    {
                                        ExitShortMIT(0, true, Convert.ToInt32(DefaultQuantity), (ShortTargetOriginalLocationTrade3Short), "EngulferS3Target" + TradeNameAppend.ToString(), "EngulferTrade3S" + TradeNameAppend.ToString());
                                        Draw.Text(this, "Trender Text_03032fb " + Convert.ToString(CurrentBars[0]), "s3 new t: " + ShortTargetOriginalLocationTrade3Short.ToString(), 0, Low[0] - 380 * TickSize);
                                    }
                                    else if (ShortTargetOriginalLocationTrade3Short < RegressionChannel1.Lower[0])
                                    {
                                        ExitShortMIT(0, true, Convert.ToInt32(DefaultQuantity), (RegressionChannel1.Lower[0]), "EngulferS3Target" + TradeNameAppend.ToString(), "EngulferTrade3S" + TradeNameAppend.ToString());
                                        Draw.Text(this, "Trender Text_03032fb " + Convert.ToString(CurrentBars[0]), "s3 new t: " + RegressionChannel1.Lower[0].ToString(), 0, Low[0] - 380 * TickSize);
                                    }
                                }

                                // The follow-up label "2" under the shared short tag.
                                Draw.Text(this, "Trender Text_92s " + Convert.ToString(CurrentBars[0]), "2", 0, (Low[0] + -60 * TickSize));
                                EngulfOrdinaryShortTargetChangeDisabledTrade3Short = false;
                            }


                            // Second-try Trade3 short after a stop or target fill ended its
                            // regime.
                            if (((ShortSequenceViolatingBarTrade3 + 3) == CurrentBars[0]) && UseTargetSwitchingWithZeroTickTargetTHISISMORECONSERVATIVE && (InShortingRegimineTrade3Short == false))
                            {
                                if (Position.MarketPosition == MarketPosition.Long)
                                {
                                    EngulferL1TargetOrder = ExitLong("EngulferL1Target" + TradeNameAppend.ToString(), "EngulferTrade1L" + TradeNameAppend.ToString());
                                    EngulferL2TargetOrder = ExitLong("EngulferL2Target" + TradeNameAppend.ToString(), "EngulferTrade2L" + TradeNameAppend.ToString());
                                    EngulferL3TargetOrder = ExitLong("EngulferL3Target" + TradeNameAppend.ToString(), "EngulferTrade3L" + TradeNameAppend.ToString());
                                    EngulferL4TargetOrder = ExitLong("EngulferL4Target" + TradeNameAppend.ToString(), "EngulferTrade4L" + TradeNameAppend.ToString());
                                }
                                // The target is sent before the entry, priced from this bar.
                                if (TargetTicks > 0)
                                {
                                    EngulferS3TargetOrder = ExitShortMIT(0, true, Convert.ToInt32(DefaultQuantity), Close[0] - TargetTicks * TickSize, "EngulferS3Target" + TradeNameAppend.ToString(), "EngulferTrade3S" + TradeNameAppend.ToString());
                                    Draw.Text(this, "Trender Text_010121322fb " + Convert.ToString(CurrentBars[0]), "2nd try trade", 0, Low[0] - 200 * TickSize);
                                }
                                if (TargetTicks == 0)
                                {
                                    EngulferS3TargetOrder = ExitShortMIT(0, true, Convert.ToInt32(DefaultQuantity), (Close[0] - (Math.Abs(Open[1] - Close[1]) + Math.Abs(Open[0] - Close[0]))), "EngulferS3Target" + TradeNameAppend.ToString(), "EngulferTrade3S" + TradeNameAppend.ToString());

                                    Draw.Text(this, "Trender Text_010122ndfb " + Convert.ToString(CurrentBars[0]), "2nd try trade" + (Close[0] - (Math.Abs(Open[1] - Close[1]) + Math.Abs(Open[0] - Close[0]))).ToString(), 0, Low[0] - 200 * TickSize);
                                }

                                // Re-entry under the Trade3 short name.
                                EnterShort(Convert.ToInt32(DefaultQuantity), "EngulferTrade3S" + TradeNameAppend.ToString());

                                // A fresh five-bar high from the 0 the reset left.
                                if (TrackingBarProgressUpTrade3Short < Close[4])
                                {
                                    TrackingBarProgressUpTrade3Short = Close[4];
                                }
                                if (TrackingBarProgressUpTrade3Short < Open[4])
                                {
                                    TrackingBarProgressUpTrade3Short = Open[4];
                                }

                                if (TrackingBarProgressUpTrade3Short < Close[3])
                                {
                                    TrackingBarProgressUpTrade3Short = Close[3];
                                }

                                if (TrackingBarProgressUpTrade3Short < Open[3])
                                {
                                    TrackingBarProgressUpTrade3Short = Open[3];
                                }

                                if (TrackingBarProgressUpTrade3Short < Close[2])
                                {
                                    TrackingBarProgressUpTrade3Short = Close[2];
                                }

                                if (TrackingBarProgressUpTrade3Short < Open[2])
                                {
                                    TrackingBarProgressUpTrade3Short = Open[2];
                                }

                                if (TrackingBarProgressUpTrade3Short < Close[1])
                                {
                                    TrackingBarProgressUpTrade3Short = Close[1];
                                }

                                if (TrackingBarProgressUpTrade3Short < Open[1])
                                {
                                    TrackingBarProgressUpTrade3Short = Open[1];
                                }

                                if (TrackingBarProgressUpTrade3Short < Close[0])
                                {
                                    TrackingBarProgressUpTrade3Short = Close[0];
                                }

                                if (TrackingBarProgressUpTrade3Short < Open[0])
                                {
                                    TrackingBarProgressUpTrade3Short = Open[0];
                                }

                                // The new entry close; the regime becomes active again just below.
                                ShortTargetChangeToLocationTrade3Short = Close[0];
                                InShortingRegimineTrade3Short = true;
                                EngulfOrdinaryShortTargetChangeDisabledTrade3Short = false;
                            }
                            #endregion
                            #region yyyy
                            // Trade3 short break-even, re-sent on each bar the conditions hold.
                            if ((StopToBreakEvenAfterAnyClosePastMidLineAndWhileGreen
                            && (Position.MarketPosition == MarketPosition.Short)
                            && (Close[0] <= ShortTargetChangeToLocationTrade3Short)
                            && (Close[0] <= (RegressionChannel1.Middle[0]))))
                            {
                                // The Trade3 short stop moves to the Trade3 entry close.
                                EngulferS3StopOrder = ExitShortStopMarket(0, true, Convert.ToInt32(DefaultQuantity), ShortTargetChangeToLocationTrade3Short, "EngulferS3Stop" + TradeNameAppend.ToString(), "EngulferTrade3S" + TradeNameAppend.ToString());
                                Draw.Text(this, "Trender Text_93 " + Convert.ToString(CurrentBars[0]), "S3.BE", 0, Low[0] - 60 * TickSize);
                            }

                            // Red move for Trade3 short, once per regime.
                            if ((TargetToLowerBandAfterAnyClosePastMidLineAndWhileRed
                            && (Position.MarketPosition == MarketPosition.Short)
                            && (Close[0] > ShortTargetChangeToLocationTrade3Short)
                            && (Close[0] <= (RegressionChannel1.Middle[0]))
                            && InRedShortTargetMoveRunOnceTrade3Short == false))
                            {
                                // The Trade3 short target moves to the narrow lower band.
                                EngulferS3TargetOrder = ExitShortMIT(0, true, Convert.ToInt32(DefaultQuantity), RegressionChannel2.Lower[0], "EngulferS3Target" + TradeNameAppend.ToString(), "EngulferTrade3S" + TradeNameAppend.ToString());
                                InRedShortTargetMoveRunOnceTrade3Short = true;
                                Draw.Text(this, "Trender Text_S.RedTarMv " + Convert.ToString(CurrentBars[0]), "S3.RedTarMv", 0, Low[0] - 60 * TickSize);
                            }
                            #endregion
                        }
                    }
                }
            }
            #endregion

            #region TBB
            // Trade3 long block. A signal is a rise through the middle after the previous bar
            // opened below the narrow lower band. No target is sent together with the entry.
            if ((EnableEngulfTrade3Long == true) && (CurrentBar > 144))
            {
                if ((CurrentBar > 144))
                {
                    // Skipped while a Trade3 long entry order is tracked.
                    if ((Long3ordervar == null))
                    {
                        if (((State == State.Realtime || State == State.Historical) && DisallowHistoricalTrades == false) || (State == State.Realtime && DisallowHistoricalTrades == true))
                        {
                            #region GGGG
                            if (InBuyingRegimineTrade3Long == false)
                            {
                                // Trade3 long pattern: the previous bar opened or closed below the
                                // middle and opened below the narrow lower band. The signal bar
                                // opens above the middle, and closes above it unless
                                // MoreAggressiveLongs is on.
                                if (Close[1] < RegressionChannel1.Middle[1] || Open[1] < RegressionChannel1.Middle[1])
                                {
                                    if (Open[1] < RegressionChannel2.Lower[1])
                                    {
                                        if (Close[0] > RegressionChannel1.Middle[0] || MoreAggressiveLongs)
                                        {
                                            if (Open[0] > RegressionChannel1.Middle[0])
                                            {
                                                // Closes all four short legs before buying.
                                                if (Position.MarketPosition == MarketPosition.Short)
                                                {
                                                    EngulferS1TargetOrder = ExitShort("EngulferS1Target" + TradeNameAppend.ToString(), "EngulferTrade1S" + TradeNameAppend.ToString());
                                                    EngulferS2TargetOrder = ExitShort("EngulferS2Target" + TradeNameAppend.ToString(), "EngulferTrade2S" + TradeNameAppend.ToString());
                                                    EngulferS3TargetOrder = ExitShort("EngulferS3Target" + TradeNameAppend.ToString(), "EngulferTrade3S" + TradeNameAppend.ToString());
                                                    EngulferS4TargetOrder = ExitShort("EngulferS4Target" + TradeNameAppend.ToString(), "EngulferTrade4S" + TradeNameAppend.ToString());
                                                }

                                                // The entry name that OnOrderUpdate matches to set
                                                // Long3ordervar.
                                                EnterLong(Convert.ToInt32(DefaultQuantity), "EngulferTrade3L" + TradeNameAppend.ToString());

                                                // Five-bar low of opens and closes for Trade3 long,
                                                // lowered from 1000000 after a reset.
                                                if (TrackingBarProgressDownTrade3Long > Close[4])
                                                {
                                                    TrackingBarProgressDownTrade3Long = Close[4];
                                                }

                                                if (TrackingBarProgressDownTrade3Long > Open[4])
                                                {
                                                    TrackingBarProgressDownTrade3Long = Open[4];
                                                }

                                                if (TrackingBarProgressDownTrade3Long > Close[3])
                                                {
                                                    TrackingBarProgressDownTrade3Long = Close[3];
                                                }

                                                if (TrackingBarProgressDownTrade3Long > Open[3])
                                                {
                                                    TrackingBarProgressDownTrade3Long = Open[3];
                                                }

                                                if (TrackingBarProgressDownTrade3Long > Close[2])
                                                {
                                                    TrackingBarProgressDownTrade3Long = Close[2];
                                                }

                                                if (TrackingBarProgressDownTrade3Long > Open[2])
                                                {
                                                    TrackingBarProgressDownTrade3Long = Open[2];
                                                }

                                                if (TrackingBarProgressDownTrade3Long > Close[1])
                                                {
                                                    TrackingBarProgressDownTrade3Long = Close[1];
                                                }

                                                if (TrackingBarProgressDownTrade3Long > Open[1])
                                                {
                                                    TrackingBarProgressDownTrade3Long = Open[1];
                                                }

                                                if (TrackingBarProgressDownTrade3Long > Close[0])
                                                {
                                                    TrackingBarProgressDownTrade3Long = Close[0];
                                                }

                                                if (TrackingBarProgressDownTrade3Long > Open[0])
                                                {
                                                    TrackingBarProgressDownTrade3Long = Open[0];
                                                }

                                                // Entry close for Trade3 long's later steps.
                                                LongTargetChangeToLocationTrade3Long = Close[0];
                                                // Example: close 300 with bodies of 3 and 4 gives an
                                                // engulf target of 307.
                                                LongTargetOriginalLocationTrade3Long = Close[0] + (Math.Abs(Open[1] - Close[1]) + Math.Abs(Open[0] - Close[0]));
                                                // Blocks new Trade3 long entries until the fill
                                                // reset.
                                                InBuyingRegimineTrade3Long = true;
                                                EngulfOrdinaryLongTargetChangeDisabledTrade3Long = false;
                                                // Writes the previous bar's time, Times[0][1],
                                                // followed by the new five-bar low to the output
                                                // window.
                                                Print(Times[0][1] + TrackingBarProgressDownTrade3Long.ToString());
                                            }
                                        }
                                    }
                                }
                            }
                            #endregion
                            #region AAAAA
                            // Trade3 long violation: a close below its five-bar low, once per
                            // regime.
                            if ((InBuyingRegimineTrade3Long == true) && UseTargetSwitchingWithZeroTickTargetTHISISMORECONSERVATIVE && Close[0] < (TrackingBarProgressDownTrade3Long) && changeLongdisableTrade3Long == false)
                            {
                                Print(Times[0][1] + " long3 has a 1 of 1-2 ");
                                // The bypass flag shared with Trade3 short.
                                BypassOnExecUpdateTrade3 = false;
                                // Start bar for the Trade3 long follow-up.
                                LongSequenceViolatingBarTrade3 = CurrentBars[0];
                                // The target moves to the close plus TargetTicks, or to the entry
                                // close when TargetTicks is 0.
                                if (TargetTicks > 0)
                                {
                                    ExitLongMIT(0, true, Convert.ToInt32(DefaultQuantity), Close[0] + TargetTicks * TickSize, "EngulferL3Target" + TradeNameAppend.ToString(), "EngulferTrade3L" + TradeNameAppend.ToString());
                                }
                                if (TargetTicks == 0)
                                {
                                    ExitLongMIT(0, true, Convert.ToInt32(DefaultQuantity), (LongTargetChangeToLocationTrade3Long), "EngulferL3Target" + TradeNameAppend.ToString(), "EngulferTrade3L" + TradeNameAppend.ToString());
                                }

                                // Guards against a second Trade3 long violation step.
                                changeLongdisableTrade3Long = true;
                                // Uses its own tag "Trender Text_921 ", 180 ticks above the high.
                                Draw.Text(this, "Trender Text_921 " + Convert.ToString(CurrentBars[0]), "1", 0, (High[0] + 180 * TickSize));
                                EngulfOrdinaryLongTargetChangeDisabledTrade3Long = true;
                            }
                            #endregion
                            #region ZZZZ
                            // Trade3 long follow-up. Unlike the Trade1, Trade2 and Trade4 long
                            // follow-ups, this one also re-prices the target when TargetTicks is
                            // above 0.
                            if (((LongSequenceViolatingBarTrade3 + 3) == CurrentBars[0]) && UseTargetSwitchingWithZeroTickTargetTHISISMORECONSERVATIVE && (InBuyingRegimineTrade3Long == true))
                            {
                                if (TargetTicks > 0)
                                {
                                    ExitLongMIT(0, true, Convert.ToInt32(DefaultQuantity), Close[0] + TargetTicks * TickSize, "EngulferL3Target" + TradeNameAppend.ToString(), "EngulferTrade3L" + TradeNameAppend.ToString());
                                }
                                if (TargetTicks == 0)
                                {
                                    // Example: an engulf target of 307 with a wide upper band at
                                    // 305 gives 305.
                                    if (LongTargetOriginalLocationTrade3Long <= RegressionChannel1.Upper[0])
                                    {
                                        ExitLongMIT(0, true, Convert.ToInt32(DefaultQuantity), (LongTargetOriginalLocationTrade3Long), "EngulferL3Target" + TradeNameAppend.ToString(), "EngulferTrade3L" + TradeNameAppend.ToString());
                                        Draw.Text(this, "Trender Text_03032fb " + Convert.ToString(CurrentBars[0]), "L3 new t: " + LongTargetOriginalLocationTrade3Long.ToString(), 0, High[0] + 180 * TickSize);
                                    }
                                    else if (LongTargetOriginalLocationTrade3Long > RegressionChannel1.Upper[0])
                                    {
                                        ExitLongMIT(0, true, Convert.ToInt32(DefaultQuantity), (RegressionChannel1.Upper[0]), "EngulferL3Target" + TradeNameAppend.ToString(), "EngulferTrade3L" + TradeNameAppend.ToString());
                                        Draw.Text(this, "Trender Text_03032fb " + Convert.ToString(CurrentBars[0]), "L3 new t: " + RegressionChannel1.Upper[0].ToString(), 0, High[0] + 180 * TickSize);
                                    }
                                }

                                // The follow-up label "2", 60 ticks above the high.
                                Draw.Text(this, "Trender Text_92 " + Convert.ToString(CurrentBars[0]), "2", 0, (High[0] + 60 * TickSize));

                                EngulfOrdinaryLongTargetChangeDisabledTrade3Long = false;
                            }

                            // Second-try Trade3 long after a stop or target fill ended its regime.
                            if (((LongSequenceViolatingBarTrade3 + 3) == CurrentBars[0]) && UseTargetSwitchingWithZeroTickTargetTHISISMORECONSERVATIVE && (InBuyingRegimineTrade3Long == false))
                            {
                                // Closes all four short legs before buying again.
                                if (Position.MarketPosition == MarketPosition.Short)
                                {
                                    EngulferS1TargetOrder = ExitShort("EngulferS1Target" + TradeNameAppend.ToString(), "EngulferTrade1S" + TradeNameAppend.ToString());
                                    EngulferS2TargetOrder = ExitShort("EngulferS2Target" + TradeNameAppend.ToString(), "EngulferTrade2S" + TradeNameAppend.ToString());
                                    EngulferS3TargetOrder = ExitShort("EngulferS3Target" + TradeNameAppend.ToString(), "EngulferTrade3S" + TradeNameAppend.ToString());
                                    EngulferS4TargetOrder = ExitShort("EngulferS4Target" + TradeNameAppend.ToString(), "EngulferTrade4S" + TradeNameAppend.ToString());
                                }
                                // The target is sent before the entry and always comes from the
                                // engulf bodies of this bar and the previous one.
                                EngulferL3TargetOrder = ExitLongMIT(0, true, Convert.ToInt32(DefaultQuantity), Close[0] + (Math.Abs(Open[1] - Close[1]) + Math.Abs(Open[0] - Close[0])), "EngulferL3Target" + TradeNameAppend.ToString(), "EngulferTrade3L" + TradeNameAppend.ToString());

                                // Re-entry under the Trade3 long name.
                                EnterLong(Convert.ToInt32(DefaultQuantity), "EngulferTrade3L" + TradeNameAppend.ToString());

                                // A fresh five-bar low from the 1000000 the reset left.
                                if (TrackingBarProgressDownTrade3Long > Close[4])
                                {
                                    TrackingBarProgressDownTrade3Long = Close[4];
                                }

                                if (TrackingBarProgressDownTrade3Long > Open[4])
                                {
                                    TrackingBarProgressDownTrade3Long = Open[4];
                                }

                                if (TrackingBarProgressDownTrade3Long > Close[3])
                                {
                                    TrackingBarProgressDownTrade3Long = Close[3];
                                }

                                if (TrackingBarProgressDownTrade3Long > Open[3])
                                {
                                    TrackingBarProgressDownTrade3Long = Open[3];
                                }

                                if (TrackingBarProgressDownTrade3Long > Close[2])
                                {
                                    TrackingBarProgressDownTrade3Long = Close[2];
                                }

                                if (TrackingBarProgressDownTrade3Long > Open[2])
                                {
                                    TrackingBarProgressDownTrade3Long = Open[2];
                                }

                                if (TrackingBarProgressDownTrade3Long > Close[1])
                                {
                                    TrackingBarProgressDownTrade3Long = Close[1];
                                }

                                if (TrackingBarProgressDownTrade3Long > Open[1])
                                {
                                    TrackingBarProgressDownTrade3Long = Open[1];
                                }

                                if (TrackingBarProgressDownTrade3Long > Close[0])
                                {
                                    TrackingBarProgressDownTrade3Long = Close[0];
                                }

                                if (TrackingBarProgressDownTrade3Long > Open[0])
                                {
                                    TrackingBarProgressDownTrade3Long = Open[0];
                                }

                                // The new entry close; the regime becomes active again just below.
                                LongTargetChangeToLocationTrade3Long = Close[0];
                                InBuyingRegimineTrade3Long = true;
                                EngulfOrdinaryLongTargetChangeDisabledTrade3Long = false;
                            }
                            #endregion
                            #region AAAA

                            // Trade3 long break-even, idle after a reset because the entry close
                            // is back at 1000000.
                            if ((StopToBreakEvenAfterAnyClosePastMidLineAndWhileGreen
                            && (Position.MarketPosition == MarketPosition.Long)
                            && (Close[0] >= LongTargetChangeToLocationTrade3Long )
                            && (Close[0] >= (RegressionChannel1.Middle[0]))))
                            {
                                // The Trade3 long stop moves to the Trade3 entry close.
                                EngulferL3StopOrder = ExitLongStopMarket(0, true, Convert.ToInt32(DefaultQuantity), LongTargetChangeToLocationTrade3Long, "EngulferL3Stop" + TradeNameAppend.ToString(), "EngulferTrade3L" + TradeNameAppend.ToString());
                                Draw.Text(this, "Trender Text_94 " + Convert.ToString(CurrentBars[0]), "L3.BE", 0, High[0] + 60 * TickSize);
                            }

                            // Red move for Trade3 long, once per regime.
                            if ((TargetToLowerBandAfterAnyClosePastMidLineAndWhileRed
                            && (Position.MarketPosition == MarketPosition.Long)
                            && (Close[0] < LongTargetChangeToLocationTrade3Long )
                            && (Close[0] >= (RegressionChannel1.Middle[0]))
                            && InRedLongTargetMoveRunOnceTrade3Long == false))
                            {
                                // The Trade3 long target moves to the narrow upper band.
                                EngulferL3TargetOrder = ExitLongMIT(0, true, Convert.ToInt32(DefaultQuantity), RegressionChannel2.Upper[0], "EngulferL3Target" + TradeNameAppend.ToString(), "EngulferTrade3L" + TradeNameAppend.ToString());
                                InRedLongTargetMoveRunOnceTrade3Long = true;
                                Draw.Text(this, "Trender Text_L.RedTarMv " + Convert.ToString(CurrentBars[0]), "L3.RedTarMv", 0, High[0] + 60 * TickSize);
                            }
                            #endregion
                        }
                    }
                }
            }
            #endregion

            #region TBB
            // Trade4 short block. A signal is a bar opening back below the narrow upper band after
            // the previous bar opened above the wide upper band. No target is sent together with
            // the entry.
            if ((EnableEngulfTrade4Short == true) && (CurrentBar > 144))
            {
                if ((CurrentBar > 144))
                {
                    // Skipped while a Trade4 short entry order is tracked.
                    if ((Short4ordervar == null))
                    {
                        if (((State == State.Realtime || State == State.Historical) && DisallowHistoricalTrades == false) || (State == State.Realtime && DisallowHistoricalTrades == true))
                        {
                            #region Tf
                            if (InShortingRegimineTrade4Short == false)
                            {
                                // Trade4 short pattern: the previous bar opened or closed above
                                // the narrow upper band and opened above the wide upper band. The
                                // signal bar opens below the narrow upper band, and closes below
                                // it unless MoreAggressiveShorts is on.
                                if (Close[1] > RegressionChannel2.Upper[1] || Open[1] > RegressionChannel2.Upper[1])
                                {
                                    if (Open[1] > RegressionChannel1.Upper[1])
                                    {
                                        if (Close[0] < RegressionChannel2.Upper[0] || MoreAggressiveShorts)
                                        {
                                            if (Open[0] < RegressionChannel2.Upper[0])
                                            {
                                                // Closes all four long legs before shorting.
                                                if (Position.MarketPosition == MarketPosition.Long)
                                                {
                                                    EngulferL1TargetOrder = ExitLong("EngulferL1Target" + TradeNameAppend.ToString(), "EngulferTrade1L" + TradeNameAppend.ToString());
                                                    EngulferL2TargetOrder = ExitLong("EngulferL2Target" + TradeNameAppend.ToString(), "EngulferTrade2L" + TradeNameAppend.ToString());
                                                    EngulferL3TargetOrder = ExitLong("EngulferL3Target" + TradeNameAppend.ToString(), "EngulferTrade3L" + TradeNameAppend.ToString());
                                                    EngulferL4TargetOrder = ExitLong("EngulferL4Target" + TradeNameAppend.ToString(), "EngulferTrade4L" + TradeNameAppend.ToString());
                                                }

                                                // The entry name that OnOrderUpdate matches to set
                                                // Short4ordervar.
                                                EnterShort(Convert.ToInt32(DefaultQuantity), "EngulferTrade4S" + TradeNameAppend.ToString());

                                                // Five-bar high of opens and closes for Trade4
                                                // short.
                                                if (TrackingBarProgressUpTrade4Short < Close[4])
                                                {
                                                    TrackingBarProgressUpTrade4Short = Close[4];
                                                }
                                                if (TrackingBarProgressUpTrade4Short < Open[4])
                                                {
                                                    TrackingBarProgressUpTrade4Short = Open[4];
                                                }

                                                if (TrackingBarProgressUpTrade4Short < Close[3])
                                                {
                                                    TrackingBarProgressUpTrade4Short = Close[3];
                                                }

                                                if (TrackingBarProgressUpTrade4Short < Open[3])
                                                {
                                                    TrackingBarProgressUpTrade4Short = Open[3];
                                                }

                                                if (TrackingBarProgressUpTrade4Short < Close[2])
                                                {
                                                    TrackingBarProgressUpTrade4Short = Close[2];
                                                }

                                                if (TrackingBarProgressUpTrade4Short < Open[2])
                                                {
                                                    TrackingBarProgressUpTrade4Short = Open[2];
                                                }

                                                if (TrackingBarProgressUpTrade4Short < Close[1])
                                                {
                                                    TrackingBarProgressUpTrade4Short = Close[1];
                                                }

                                                if (TrackingBarProgressUpTrade4Short < Open[1])
                                                {
                                                    TrackingBarProgressUpTrade4Short = Open[1];
                                                }

                                                if (TrackingBarProgressUpTrade4Short < Close[0])
                                                {
                                                    TrackingBarProgressUpTrade4Short = Close[0];
                                                }

                                                if (TrackingBarProgressUpTrade4Short < Open[0])
                                                {
                                                    TrackingBarProgressUpTrade4Short = Open[0];
                                                }

                                                // Entry close for Trade4 short's later steps.
                                                ShortTargetChangeToLocationTrade4Short = Close[0];
                                                // Example: close 120 with bodies of 1.25 and 0.75
                                                // gives an engulf target of 118.
                                                ShortTargetOriginalLocationTrade4Short = Close[0] - (Math.Abs(Open[1] - Close[1]) + Math.Abs(Open[0] - Close[0]));
                                                // Blocks new Trade4 short entries until the fill
                                                // reset.
                                                InShortingRegimineTrade4Short = true;
                                                EngulfOrdinaryShortTargetChangeDisabledTrade4Short = false;
                                            }
                                        }
                                    }
                                }
                            }
                            #endregion
                            #region BBBBZ
                            // Trade4 short violation: a close above its five-bar high, once per
                            // regime.
                            if ((InShortingRegimineTrade4Short == true) && UseTargetSwitchingWithZeroTickTargetTHISISMORECONSERVATIVE&& Close[0] > (TrackingBarProgressUpTrade4Short ) && changedisableTrade4Short == false)
                            {
                                Print(Times[0][1] + " short4 has a 1 of 1-2 ");
                                // The bypass flag shared by Trade4 long and short.
                                BypassOnExecUpdateTrade4 = false;
                                // Start bar for the Trade4 short follow-up.
                                ShortSequenceViolatingBarTrade4 = CurrentBars[0];
                                // The target moves to the close minus TargetTicks, or to the entry
                                // close when TargetTicks is 0.
                                if (TargetTicks > 0)
                                {
                                    ExitShortMIT(0, true, Convert.ToInt32(DefaultQuantity), Close[0] - TargetTicks * TickSize, "EngulferS4Target" + TradeNameAppend.ToString(), "EngulferTrade4S" + TradeNameAppend.ToString());
                                }
                                if (TargetTicks == 0)
                                {
                                    ExitShortMIT(0, true, Convert.ToInt32(DefaultQuantity), (ShortTargetChangeToLocationTrade4Short), "EngulferS4Target" + TradeNameAppend.ToString(), "EngulferTrade4S" + TradeNameAppend.ToString());
                                    // The label sits 140 ticks under the low, under the Trade1 tag
                                    // "Trender Text_01012fb ".
                                    Draw.Text(this, "Trender Text_01012fb " + Convert.ToString(CurrentBars[0]), "s4 new t " + (ShortTargetChangeToLocationTrade4Short).ToString(), 0, Low[0] - 140 * TickSize);

                                }

                                // Guards against a second Trade4 short violation step.
                                changedisableTrade4Short = true;
                                Draw.Text(this, "Trender Text_91s " + Convert.ToString(CurrentBars[0]), "1", 0, (Low[0] + -60 * TickSize));
                                EngulfOrdinaryShortTargetChangeDisabledTrade4Short = true;
                            }
                            #endregion
                            #region OOO

                            // Trade4 short follow-up while in regime, clamped to the wide lower
                            // band. Its labels sit 120 ticks under the low, again under the Trade1
                            // tag.
                            if (((ShortSequenceViolatingBarTrade4 + 3) == CurrentBars[0]) && UseTargetSwitchingWithZeroTickTargetTHISISMORECONSERVATIVE && (InShortingRegimineTrade4Short == true))
                            {
                                if (TargetTicks > 0)
                                {
                                    ExitShortMIT(0, true, Convert.ToInt32(DefaultQuantity), Close[0] - TargetTicks * TickSize, "EngulferS4Target" + TradeNameAppend.ToString(), "EngulferTrade4S" + TradeNameAppend.ToString());
                                }
                                if (TargetTicks == 0)
                                {
                                    // Example: an engulf target of 118 with a wide lower band at
                                    // 117 stays 118.
                                    if (ShortTargetOriginalLocationTrade4Short >= RegressionChannel1.Lower[0])
                                    {
                                        ExitShortMIT(0, true, Convert.ToInt32(DefaultQuantity), (ShortTargetOriginalLocationTrade4Short), "EngulferS4Target" + TradeNameAppend.ToString(), "EngulferTrade4S" + TradeNameAppend.ToString());
                                        Draw.Text(this, "Trender Text_01012fb " + Convert.ToString(CurrentBars[0]), "s4 new t" + ShortTargetOriginalLocationTrade4Short.ToString(), 0, Low[0] - 120 * TickSize);
                                    }
                                    else if (ShortTargetOriginalLocationTrade4Short < RegressionChannel1.Lower[0])
                                    {
                                        ExitShortMIT(0, true, Convert.ToInt32(DefaultQuantity), (RegressionChannel1.Lower[0]), "EngulferS4Target" + TradeNameAppend.ToString(), "EngulferTrade4S" + TradeNameAppend.ToString());
                                        Draw.Text(this, "Trender Text_01012fb " + Convert.ToString(CurrentBars[0]), "s4 new t" + RegressionChannel1.Lower[0].ToString(), 0, Low[0] - 120 * TickSize);
                                    }
                                }

                                // The follow-up label "2" under the shared short tag.
                                Draw.Text(this, "Trender Text_92s " + Convert.ToString(CurrentBars[0]), "2", 0, (Low[0] + -60 * TickSize));

                                EngulfOrdinaryShortTargetChangeDisabledTrade4Short = false;
                            }


                            // Second-try Trade4 short after a stop or target fill ended its
                            // regime.
                            if (((ShortSequenceViolatingBarTrade4 + 3) == CurrentBars[0]) && UseTargetSwitchingWithZeroTickTargetTHISISMORECONSERVATIVE && (InShortingRegimineTrade4Short == false))
                            {
                                if (Position.MarketPosition == MarketPosition.Long)
                                {
                                    EngulferL1TargetOrder = ExitLong("EngulferL1Target" + TradeNameAppend.ToString(), "EngulferTrade1L" + TradeNameAppend.ToString());
                                    EngulferL2TargetOrder = ExitLong("EngulferL2Target" + TradeNameAppend.ToString(), "EngulferTrade2L" + TradeNameAppend.ToString());
                                    EngulferL3TargetOrder = ExitLong("EngulferL3Target" + TradeNameAppend.ToString(), "EngulferTrade3L" + TradeNameAppend.ToString());
                                    EngulferL4TargetOrder = ExitLong("EngulferL4Target" + TradeNameAppend.ToString(), "EngulferTrade4L" + TradeNameAppend.ToString());
                                }
                                // The target is sent before the entry, priced from this bar's
                                // close.
                                if (TargetTicks > 0)
                                {
                                    EngulferS4TargetOrder = ExitShortMIT(0, true, Convert.ToInt32(DefaultQuantity), Close[0] - TargetTicks * TickSize, "EngulferS4Target" + TradeNameAppend.ToString(), "EngulferTrade4S" + TradeNameAppend.ToString());

                                    Draw.Text(this, "Trender Text_010121322fb " + Convert.ToString(CurrentBars[0]), "2nd try trade", 0, Low[0] - 200 * TickSize);
                                }
                                if (TargetTicks == 0)
                                {
                                    EngulferS4TargetOrder = ExitShortMIT(0, true, Convert.ToInt32(DefaultQuantity), (Close[0] - (Math.Abs(Open[1] - Close[1]) + Math.Abs(Open[0] - Close[0]))), "EngulferS4Target" + TradeNameAppend.ToString(), "EngulferTrade4S" + TradeNameAppend.ToString());

                                    Draw.Text(this, "Trender Text_010122ndfb " + Convert.ToString(CurrentBars[0]), "2nd try trade" + (Close[0] - (Math.Abs(Open[1] - Close[1]) + Math.Abs(Open[0] - Close[0]))).ToString(), 0, Low[0] - 200 * TickSize);
                                }

                                // Re-entry under the Trade4 short name.
                                EnterShort(Convert.ToInt32(DefaultQuantity), "EngulferTrade4S" + TradeNameAppend.ToString());

                                // A fresh five-bar high from the 0 the reset left.
                                if (TrackingBarProgressUpTrade4Short < Close[4])
                                {
                                    TrackingBarProgressUpTrade4Short = Close[4];
                                }
                                if (TrackingBarProgressUpTrade4Short < Open[4])
                                {
                                    TrackingBarProgressUpTrade4Short = Open[4];
                                }

                                if (TrackingBarProgressUpTrade4Short < Close[3])
                                {
                                    TrackingBarProgressUpTrade4Short = Close[3];
                                }

                                if (TrackingBarProgressUpTrade4Short < Open[3])
                                {
                                    TrackingBarProgressUpTrade4Short = Open[3];
                                }

                                if (TrackingBarProgressUpTrade4Short < Close[2])
                                {
                                    TrackingBarProgressUpTrade4Short = Close[2];
                                }

                                if (TrackingBarProgressUpTrade4Short < Open[2])
                                {
                                    TrackingBarProgressUpTrade4Short = Open[2];
                                }

                                if (TrackingBarProgressUpTrade4Short < Close[1])
                                {
                                    TrackingBarProgressUpTrade4Short = Close[1];
                                }

                                if (TrackingBarProgressUpTrade4Short < Open[1])
                                {
                                    TrackingBarProgressUpTrade4Short = Open[1];
                                }

                                if (TrackingBarProgressUpTrade4Short < Close[0])
                                {
                                    TrackingBarProgressUpTrade4Short = Close[0];
                                }

                                if (TrackingBarProgressUpTrade4Short < Open[0])
                                {
                                    TrackingBarProgressUpTrade4Short = Open[0];
                                }

                                // The new entry close; the regime becomes active again just below.
                                ShortTargetChangeToLocationTrade4Short = Close[0];
                                InShortingRegimineTrade4Short = true;
                                EngulfOrdinaryShortTargetChangeDisabledTrade4Short = false;
                            }
                            #endregion
                            #region VVVV
                            // Trade4 short break-even, re-sent on each qualifying bar.
                            if ((StopToBreakEvenAfterAnyClosePastMidLineAndWhileGreen
                            && (Position.MarketPosition == MarketPosition.Short)
                            && (Close[0] <= ShortTargetChangeToLocationTrade4Short)
                            && (Close[0] <= (RegressionChannel1.Middle[0]))))
                            {
                                // The Trade4 short stop moves to the Trade4 entry close.
                                EngulferS4StopOrder = ExitShortStopMarket(0, true, Convert.ToInt32(DefaultQuantity), ShortTargetChangeToLocationTrade4Short, "EngulferS4Stop" + TradeNameAppend.ToString(), "EngulferTrade4S" + TradeNameAppend.ToString());
                                Draw.Text(this, "Trender Text_93 " + Convert.ToString(CurrentBars[0]), "S4.BE", 0, Low[0] - 60 * TickSize);
                            }

                            // Red move for Trade4 short, once per regime.
                            if ((TargetToLowerBandAfterAnyClosePastMidLineAndWhileRed
                            && (Position.MarketPosition == MarketPosition.Short)
                            && (Close[0] > ShortTargetChangeToLocationTrade4Short)
                            && (Close[0] <= (RegressionChannel1.Middle[0]))
                            && InRedShortTargetMoveRunOnceTrade4Short == false))
                            {
                                // The Trade4 short target moves to the narrow lower band.
                                EngulferS4TargetOrder = ExitShortMIT(0, true, Convert.ToInt32(DefaultQuantity), RegressionChannel2.Lower[0], "EngulferS4Target" + TradeNameAppend.ToString(), "EngulferTrade4S" + TradeNameAppend.ToString());
                                InRedShortTargetMoveRunOnceTrade4Short = true;
                                Draw.Text(this, "Trender Text_S.RedTarMv " + Convert.ToString(CurrentBars[0]), "S4.RedTarMv", 0, Low[0] - 60 * TickSize);
                            }
                            #endregion
                        }
                    }
                }
            }
            #endregion

            #region TBB
            // Trade4 long block. A signal is a bar opening back above the narrow lower band after
            // the previous bar opened below the wide lower band.
            if ((EnableEngulfTrade4Long == true) && (CurrentBar > 144))
            {
                if ((CurrentBar > 144))
                {
                    // Skipped while a Trade4 long entry order is tracked.
                    if ((Long4ordervar == null))
                    {
                        if (((State == State.Realtime || State == State.Historical) && DisallowHistoricalTrades == false) || (State == State.Realtime && DisallowHistoricalTrades == true))
                        {
                            #region Tfv
                            if (InBuyingRegimineTrade4Long == false)
                            {
                                // Trade4 long pattern: the previous bar opened or closed below the
                                // narrow lower band and opened below the wide lower band. The
                                // signal bar opens above the narrow lower band, and closes above
                                // it unless MoreAggressiveLongs is on.
                                if (Close[1] < RegressionChannel2.Lower[1] || Open[1] < RegressionChannel2.Lower[1])
                                {
                                    if (Open[1] < RegressionChannel1.Lower[1])
                                    {
                                        if (Close[0] > RegressionChannel2.Lower[0] || MoreAggressiveLongs)
                                        {
                                            if (Open[0] > RegressionChannel2.Lower[0])
                                            {
                                                // Closes all four short legs before buying.
                                                if (Position.MarketPosition == MarketPosition.Short)
                                                {
                                                    EngulferS1TargetOrder = ExitShort("EngulferS1Target" + TradeNameAppend.ToString(), "EngulferTrade1S" + TradeNameAppend.ToString());
                                                    EngulferS2TargetOrder = ExitShort("EngulferS2Target" + TradeNameAppend.ToString(), "EngulferTrade2S" + TradeNameAppend.ToString());
                                                    EngulferS3TargetOrder = ExitShort("EngulferS3Target" + TradeNameAppend.ToString(), "EngulferTrade3S" + TradeNameAppend.ToString());
                                                    EngulferS4TargetOrder = ExitShort("EngulferS4Target" + TradeNameAppend.ToString(), "EngulferTrade4S" + TradeNameAppend.ToString());
                                                }

                                                // The entry name that OnOrderUpdate matches to set
                                                // Long4ordervar.
                                                EnterLong(Convert.ToInt32(DefaultQuantity), "EngulferTrade4L" + TradeNameAppend.ToString()); 

                                                // Five-bar low of opens and closes for Trade4 long.
                                                if (TrackingBarProgressDownTrade4Long > Close[4])
                                                {
                                                    TrackingBarProgressDownTrade4Long = Close[4];
                                                }

                                                if (TrackingBarProgressDownTrade4Long > Open[4])
                                                {
                                                    TrackingBarProgressDownTrade4Long = Open[4];
                                                }

                                                if (TrackingBarProgressDownTrade4Long > Close[3])
                                                {
                                                    TrackingBarProgressDownTrade4Long = Close[3];
                                                }

                                                if (TrackingBarProgressDownTrade4Long > Open[3])
                                                {
                                                    TrackingBarProgressDownTrade4Long = Open[3];
                                                }

                                                if (TrackingBarProgressDownTrade4Long > Close[2])
                                                {
                                                    TrackingBarProgressDownTrade4Long = Close[2];
                                                }

                                                if (TrackingBarProgressDownTrade4Long > Open[2])
                                                {
                                                    TrackingBarProgressDownTrade4Long = Open[2];
                                                }

                                                if (TrackingBarProgressDownTrade4Long > Close[1])
                                                {
                                                    TrackingBarProgressDownTrade4Long = Close[1];
                                                }

                                                if (TrackingBarProgressDownTrade4Long > Open[1])
                                                {
                                                    TrackingBarProgressDownTrade4Long = Open[1];
                                                }

                                                if (TrackingBarProgressDownTrade4Long > Close[0])
                                                {
                                                    TrackingBarProgressDownTrade4Long = Close[0];
                                                }

                                                if (TrackingBarProgressDownTrade4Long > Open[0])
                                                {
                                                    TrackingBarProgressDownTrade4Long = Open[0];
                                                }

                                                // Entry close for Trade4 long's later steps.
                                                LongTargetChangeToLocationTrade4Long = Close[0];
                                                // Example: close 80 with bodies of 0.5 and 1.5 gives
                                                // an engulf target of 82.
                                                LongTargetOriginalLocationTrade4Long = Close[0] + (Math.Abs(Open[1] - Close[1]) + Math.Abs(Open[0] - Close[0]));
                                                // Blocks new Trade4 long entries until the fill
                                                // reset.
                                                InBuyingRegimineTrade4Long = true;
                                                EngulfOrdinaryLongTargetChangeDisabledTrade4Long = false;
                                            }
                                        }
                                    }
                                }
                            }
                            #endregion
                            #region BBBBZ
                            // Trade4 long violation: a close below its five-bar low, once per
                            // regime.
                            if ((InBuyingRegimineTrade4Long == true) && UseTargetSwitchingWithZeroTickTargetTHISISMORECONSERVATIVE && Close[0] < (TrackingBarProgressDownTrade4Long) && changeLongdisableTrade4Long == false)
                            {
                                Print(Times[0][1] + " LONG4 has a 1 of 1-2 ");
                                // The bypass flag shared with Trade4 short.
                                BypassOnExecUpdateTrade4 = false;

                                // Start bar for the Trade4 long follow-up.
                                LongSequenceViolatingBarTrade4 = CurrentBars[0];
                                // The target moves to the close plus TargetTicks, or to the entry
                                // close when TargetTicks is 0.
                                if (TargetTicks > 0)
                                {
                                    ExitLongMIT(0, true, Convert.ToInt32(DefaultQuantity), Close[0] + TargetTicks * TickSize, "EngulferL4Target" + TradeNameAppend.ToString(), "EngulferTrade4L" + TradeNameAppend.ToString());
                                }
                                if (TargetTicks == 0)
                                {
                                    ExitLongMIT(0, true, Convert.ToInt32(DefaultQuantity), (LongTargetChangeToLocationTrade4Long ), "EngulferL4Target" + TradeNameAppend.ToString(), "EngulferTrade4L" + TradeNameAppend.ToString());
                                }

                                // Guards against a second Trade4 long violation step.
                                changeLongdisableTrade4Long = true;
                                Draw.Text(this, "Trender Text_91 " + Convert.ToString(CurrentBars[0]), "1", 0, (High[0] + 360 * TickSize));
                                EngulfOrdinaryLongTargetChangeDisabledTrade4Long = true;
                            }
                            #endregion
                            #region OOO

                            // Trade4 long follow-up while in regime. Only TargetTicks 0 changes
                            // the target, clamped to the wide upper band.
                            if (((LongSequenceViolatingBarTrade4 + 3) == CurrentBars[0]) && UseTargetSwitchingWithZeroTickTargetTHISISMORECONSERVATIVE && (InBuyingRegimineTrade4Long == true))
                            {
                                if (TargetTicks == 0)
                                {
                                    // Example: an engulf target of 82 with a wide upper band at 81
                                    // gives 81.
                                    if (LongTargetOriginalLocationTrade4Long <= RegressionChannel1.Upper[0])
                                    {
                                        ExitLongMIT(0, true, Convert.ToInt32(DefaultQuantity), (LongTargetOriginalLocationTrade4Long), "EngulferL4Target" + TradeNameAppend.ToString(), "EngulferTrade4L" + TradeNameAppend.ToString());
                                        Draw.Text(this, "Trender Text_04042fb " + Convert.ToString(CurrentBars[0]), "L4 new t: " + LongTargetOriginalLocationTrade4Long.ToString(), 0, High[0] + 180 * TickSize);

                                    }
                                    else if (LongTargetOriginalLocationTrade4Long > RegressionChannel1.Upper[0])
                                    {
                                        ExitLongMIT(0, true, Convert.ToInt32(DefaultQuantity), (RegressionChannel1.Upper[0]), "EngulferL4Target" + TradeNameAppend.ToString(), "EngulferTrade4L" + TradeNameAppend.ToString());
                                        Draw.Text(this, "Trender Text_04042fb " + Convert.ToString(CurrentBars[0]), "L4 new t: " + RegressionChannel1.Upper[0].ToString(), 0, High[0] + 180 * TickSize);
                                    }
                                }

                                Draw.Text(this, "Trender Text_92 " + Convert.ToString(CurrentBars[0]), "2", 0, (High[0] + 60 * TickSize));

                                EngulfOrdinaryLongTargetChangeDisabledTrade4Long = false;
                            }

                            // Second-try Trade4 long after a stop or target fill ended its regime.
                            if (((LongSequenceViolatingBarTrade4 + 3) == CurrentBars[0]) && UseTargetSwitchingWithZeroTickTargetTHISISMORECONSERVATIVE && (InBuyingRegimineTrade4Long == false))
                            {
                                if (Position.MarketPosition == MarketPosition.Short)
                                {
                                    EngulferS1TargetOrder = ExitShort("EngulferS1Target" + TradeNameAppend.ToString(), "EngulferTrade1S" + TradeNameAppend.ToString());
                                    EngulferS2TargetOrder = ExitShort("EngulferS2Target" + TradeNameAppend.ToString(), "EngulferTrade2S" + TradeNameAppend.ToString());
                                    EngulferS3TargetOrder = ExitShort("EngulferS3Target" + TradeNameAppend.ToString(), "EngulferTrade3S" + TradeNameAppend.ToString());
                                    EngulferS4TargetOrder = ExitShort("EngulferS4Target" + TradeNameAppend.ToString(), "EngulferTrade4S" + TradeNameAppend.ToString());
                                }
                                // The target is sent before the entry and always comes from the
                                // engulf bodies.
                                EngulferL4TargetOrder = ExitLongMIT(0, true, Convert.ToInt32(DefaultQuantity), Close[0] + (Math.Abs(Open[1] - Close[1]) + Math.Abs(Open[0] - Close[0])), "EngulferL4Target" + TradeNameAppend.ToString(), "EngulferTrade4L" + TradeNameAppend.ToString());

                                // Re-entry under the Trade4 long name.
                                EnterLong(Convert.ToInt32(DefaultQuantity), "EngulferTrade4L" + TradeNameAppend.ToString());

                                // A fresh five-bar low from the 1000000 the reset left.
                                if (TrackingBarProgressDownTrade4Long > Close[4])
                                {
                                    TrackingBarProgressDownTrade4Long = Close[4];
                                }

                                if (TrackingBarProgressDownTrade4Long > Open[4])
                                {
                                    TrackingBarProgressDownTrade4Long = Open[4];
                                }

                                if (TrackingBarProgressDownTrade4Long > Close[3])
                                {
                                    TrackingBarProgressDownTrade4Long = Close[3];
                                }

                                if (TrackingBarProgressDownTrade4Long > Open[3])
                                {
                                    TrackingBarProgressDownTrade4Long = Open[3];
                                }

                                if (TrackingBarProgressDownTrade4Long > Close[2])
                                {
                                    TrackingBarProgressDownTrade4Long = Close[2];
                                }

                                if (TrackingBarProgressDownTrade4Long > Open[2])
                                {
                                    TrackingBarProgressDownTrade4Long = Open[2];
                                }

                                if (TrackingBarProgressDownTrade4Long > Close[1])
                                {
                                    TrackingBarProgressDownTrade4Long = Close[1];
                                }

                                if (TrackingBarProgressDownTrade4Long > Open[1])
                                {
                                    TrackingBarProgressDownTrade4Long = Open[1];
                                }

                                if (TrackingBarProgressDownTrade4Long > Close[0])
                                {
                                    TrackingBarProgressDownTrade4Long = Close[0];
                                }

                                if (TrackingBarProgressDownTrade4Long > Open[0])
                                {
                                    TrackingBarProgressDownTrade4Long = Open[0];
                                }

                                // The new entry close; the regime becomes active again just below.
                                LongTargetChangeToLocationTrade4Long = Close[0];
                                InBuyingRegimineTrade4Long = true;
                                EngulfOrdinaryLongTargetChangeDisabledTrade4Long = false;
                            }
                            #endregion
                            #region ZZZZ

                            // Trade4 long break-even, idle after a reset because the entry close
                            // is back at 1000000.
                            if ((StopToBreakEvenAfterAnyClosePastMidLineAndWhileGreen
                            && (Position.MarketPosition == MarketPosition.Long)
                            && (Close[0] >= LongTargetChangeToLocationTrade4Long)
                            && (Close[0] >= (RegressionChannel1.Middle[0]))))
                            {
                                // The Trade4 long stop moves to the Trade4 entry close.
                                EngulferL4StopOrder = ExitLongStopMarket(0, true, Convert.ToInt32(DefaultQuantity), LongTargetChangeToLocationTrade4Long, "EngulferL4Stop" + TradeNameAppend.ToString(), "EngulferTrade4L" + TradeNameAppend.ToString());
                                Draw.Text(this, "Trender Text_94 " + Convert.ToString(CurrentBars[0]), "L.BE", 0, High[0] + 60 * TickSize);
                            }

                            // Red move for Trade4 long, once per regime.
                            if ((TargetToLowerBandAfterAnyClosePastMidLineAndWhileRed
                            && (Position.MarketPosition == MarketPosition.Long)
                            && (Close[0] < LongTargetChangeToLocationTrade4Long)
                            && (Close[0] >= (RegressionChannel1.Middle[0]))
                            && InRedLongTargetMoveRunOnceTrade4Long == false))
                            {
                                // The Trade4 long target moves to the narrow upper band.
                                EngulferL4TargetOrder = ExitLongMIT(0, true, Convert.ToInt32(DefaultQuantity), RegressionChannel2.Upper[0], "EngulferL4Target" + TradeNameAppend.ToString(), "EngulferTrade4L" + TradeNameAppend.ToString());
                                InRedLongTargetMoveRunOnceTrade4Long = true;
                                Draw.Text(this, "Trender Text_L.RedTarMv " + Convert.ToString(CurrentBars[0]), "L.RedTarMv", 0, High[0] + 60 * TickSize);
                            }
                            #endregion
                        }
                    }
                }
            }
            #endregion
        }
        #endregion

        #region OnOrderUpdate
        /// <summary>
        /// Keeps the eight entry order references current by matching each updated order's name
        /// against the entry signal names. Any update to a matching order stores that order. A
        /// cancel with nothing filled sets the reference back to null, which reopens that slot's
        /// block in OnBarUpdate. Exit orders are not matched here.
        /// </summary>
        protected override void OnOrderUpdate(NinjaTrader.Cbi.Order order, double limitPrice, double stopPrice, int quantity, int filled, double averageFillPrice,
            NinjaTrader.Cbi.OrderState orderState, DateTime time, NinjaTrader.Cbi.ErrorCode error, string nativeError)
        {
            // The name must be built exactly as in the Trade1 long EnterLong call. If
            // TradeNameAppend changed during a run, later updates would stop matching.
            if (order.Name == "EngulferTrade1L" + TradeNameAppend.ToString())
            {
                Long1ordervar = order;

                // A cancel after a partial fill keeps the reference, so OnExecutionUpdate can
                // still attach exits for the filled part.
                if (order.OrderState == OrderState.Cancelled && order.Filled == 0)
                {
                    Long1ordervar = null;
                }
            }

            if (order.Name == "EngulferTrade1S" + TradeNameAppend.ToString())
            {
                Short1ordervar = order;

                if (order.OrderState == OrderState.Cancelled && order.Filled == 0)
                {
                    Short1ordervar = null;
                }
            }


            // Trade2 to Trade4, long and short, follow the same store-then-clear rule under their
            // own entry names.
            if (order.Name == "EngulferTrade2L" + TradeNameAppend.ToString())
            {
                Long2ordervar = order;

                if (order.OrderState == OrderState.Cancelled && order.Filled == 0)
                {
                    Long2ordervar = null;
                }
            }

            if (order.Name == "EngulferTrade2S" + TradeNameAppend.ToString())
            {
                Short2ordervar = order;

                if (order.OrderState == OrderState.Cancelled && order.Filled == 0)
                {
                    Short2ordervar = null;
                }
            }

            if (order.Name == "EngulferTrade3L" + TradeNameAppend.ToString())
            {
                Long3ordervar = order;

                if (order.OrderState == OrderState.Cancelled && order.Filled == 0)
                {
                    Long3ordervar = null;
                }
            }

            if (order.Name == "EngulferTrade3S" + TradeNameAppend.ToString())
            {
                Short3ordervar = order;

                if (order.OrderState == OrderState.Cancelled && order.Filled == 0)
                {
                    Short3ordervar = null;
                }
            }

            if (order.Name == "EngulferTrade4L" + TradeNameAppend.ToString())
            {
                Long4ordervar = order;

                if (order.OrderState == OrderState.Cancelled && order.Filled == 0)
                {
                    Long4ordervar = null;
                }
            }

            if (order.Name == "EngulferTrade4S" + TradeNameAppend.ToString())
            {
                Short4ordervar = order;

                if (order.OrderState == OrderState.Cancelled && order.Filled == 0)
                {
                    Short4ordervar = null;
                }
            }

        }
        #endregion

        #region OnExecutionUpdate

        /// <summary>
        /// Runs for every execution and, for each enabled slot, has two steps. When that slot's
        /// entry order executes, it attaches a stop and a target sized to the filled quantity. When
        /// that slot's stop or target executes, it drops both exit references and resets the slot's
        /// regime so a new entry can be signalled. Slots are handled in the order Trade1 short,
        /// Trade2 short, Trade1 long, Trade2 long, Trade3 short, Trade3 long, Trade4 short, Trade4
        /// long.
        /// </summary>
        protected override void OnExecutionUpdate(NinjaTrader.Cbi.Execution execution, string executionId, double price, int quantity, NinjaTrader.Cbi.MarketPosition marketPosition, string orderId, DateTime time)
        {
            // Refreshes the bottom-left position summary on every execution, replacing the text
            // drawn under the same tag in OnBarUpdate.
            Draw.TextFixed(this, "Trender Fixed text_1", "Engulfer Position " + Convert.ToString(Position.Quantity) + " " + Convert.ToString(Position.MarketPosition) + ". Average: " + Convert.ToString(Position.AveragePrice) + "     Trade Name Append Text: " + TradeNameAppend.ToString(), NinjaTrader.NinjaScript.DrawingTools.TextPosition.BottomLeft);

            #region Trade 1 Short sustem Trading with batch cancel

            // Skipped entirely while Trade1 short is disabled, so turning that flag off also stops
            // its stop and target handling.
            if (EnableEngulfTrade1Short == true)
            {
                // Compares order object references with the tracked entry. This comparison is why
                // the realtime transition swaps in live order objects.
                if (execution.Order == Short1ordervar)
                {
                    // Accepts part fills, full fills, and cancels that left some quantity filled.
                    // OrderState is compared through its enum name.
                    if ((Convert.ToString(execution.Order.OrderState) == "PartFilled") || (Convert.ToString(execution.Order.OrderState) == "Filled") || ((Convert.ToString(execution.Order.OrderState) == "Cancelled") && (execution.Order.Filled > 0)))
                    {
                        // Stop above the average fill for the filled quantity: fill 100 with
                        // StopTicks 8 and a tick size of 0.25 gives 102. StopTicks 0 places no
                        // stop.
                        if (StopTicks > 0)
                        {
                            EngulferS1StopOrder = ExitShortStopMarket(0, true, execution.Order.Filled, execution.Order.AverageFillPrice + StopTicks * TickSize, "EngulferS1Stop" + TradeNameAppend.ToString(), "EngulferTrade1S" + TradeNameAppend.ToString());
                        }
                        // Target below the fill: 100 with TargetTicks 12 at 0.25 gives 97.
                        if (TargetTicks > 0)
                        {
                            EngulferS1TargetOrder = ExitShortMIT(0, true, execution.Order.Filled, execution.Order.AverageFillPrice - TargetTicks * TickSize, "EngulferS1Target" + TradeNameAppend.ToString(), "EngulferTrade1S" + TradeNameAppend.ToString());
                        }
                        // With TargetTicks 0 the target is the average fill minus the current and
                        // previous bar bodies as they stand when this callback runs; fill 100 with
                        // bodies of 2 and 3 gives 95. The label beside it is computed from
                        // Close[0], not from the fill.
                        if (TargetTicks == 0)
                        {
                            EngulferS1TargetOrder = ExitShortMIT(0, true, execution.Order.Filled, execution.Order.AverageFillPrice - (Math.Abs(Open[1] - Close[1]) + Math.Abs(Open[0] - Close[0])), "EngulferS1Target" + TradeNameAppend.ToString(), "EngulferTrade1S" + TradeNameAppend.ToString());
                            Draw.Text(this, "Trender Text_01012f " + Convert.ToString(CurrentBars[0]), "S1t: " + (Close[0] - (Math.Abs(Open[1] - Close[1]) + Math.Abs(Open[0] - Close[0]))).ToString(), 0, Low[0] - 180 * TickSize);
                        }


                        // On a part fill the reference stays set, so each later part fill re-sends
                        // the stop and target with the larger cumulative Filled quantity. On a
                        // full fill or a part-filled cancel it is cleared, which reopens the
                        // slot's block in OnBarUpdate.
                        if (Convert.ToString(execution.Order.OrderState) != "PartFilled")
                        {
                            Short1ordervar = null;
                        }

                    }
                }


                // Exit side: matches either exit reference. The target reference may also hold a
                // market exit sent under the same target name when an opposite-direction signal
                // closed this leg.
                if (execution.Order == EngulferS1StopOrder || execution.Order == EngulferS1TargetOrder)
                {
                    // Any fill of either exit, partial or full, drops both references, so the
                    // remaining exit order is no longer tracked here.
                    if ((Convert.ToString(execution.Order.OrderState) == "Filled") || (Convert.ToString(execution.Order.OrderState) == "PartFilled"))
                    {
                        EngulferS1StopOrder = null;
                        EngulferS1TargetOrder = null;


                        // Resets only when some regime state is present: the regime flag, a
                        // non-zero entry close or a non-zero five-bar high.
                        if (InShortingRegimineTrade1Short == true || ShortTargetChangeToLocationTrade1Short > 0 || TrackingBarProgressUpTrade1Short > 0)
                        {
                            if (!BypassOnExecUpdateTrade1Short)
                            {
                                // Clearing these ends the regime. The entry check can fire again,
                                // the violation and red-move guards rearm, and a follow-up three
                                // bars after a violation takes its second-try branch.
                                InShortingRegimineTrade1Short = false;
                                ShortTargetChangeToLocationTrade1Short = 0;
                                TrackingBarProgressUpTrade1Short = 0;
                                changedisableTrade1Short = false;
                                InRedShortTargetMoveRunOnceTrade1Short = false;
                                ShortTargetOriginalLocationTrade1Short = 0;

                                Draw.Text(this, "Trender Text_s1f " + Convert.ToString(CurrentBars[0]), "s1f", 0, High[0] + 60 * TickSize);
                            }
                        }
                    }
                }
            }
            #endregion

            #region Trade 2 Short sustem Trading with batch cancel

            // Trade2 short: the same two steps with Trade2 names and references.
            if (EnableEngulfTrade2Short == true)
            {
                if (execution.Order == Short2ordervar)
                {
                    if ((Convert.ToString(execution.Order.OrderState) == "PartFilled") || (Convert.ToString(execution.Order.OrderState) == "Filled") || ((Convert.ToString(execution.Order.OrderState) == "Cancelled") && (execution.Order.Filled > 0)))
                    {
                        if (StopTicks > 0)
                        {
                            // Example: fill 4000.5 with StopTicks 20 and a tick size of 0.25 gives
                            // a stop at 4005.5.
                            EngulferS2StopOrder = ExitShortStopMarket(0, true, execution.Order.Filled, execution.Order.AverageFillPrice + StopTicks * TickSize, "EngulferS2Stop" + TradeNameAppend.ToString(), "EngulferTrade2S" + TradeNameAppend.ToString());
                        }
                        if (TargetTicks > 0)
                        {
                            EngulferS2TargetOrder = ExitShortMIT(0, true, execution.Order.Filled, execution.Order.AverageFillPrice - TargetTicks * TickSize, "EngulferS2Target" + TradeNameAppend.ToString(), "EngulferTrade2S" + TradeNameAppend.ToString());
                        }
                        if (TargetTicks == 0)
                        {
                            EngulferS2TargetOrder = ExitShortMIT(0, true, execution.Order.Filled, execution.Order.AverageFillPrice - (Math.Abs(Open[1] - Close[1]) + Math.Abs(Open[0] - Close[0])), "EngulferS2Target" + TradeNameAppend.ToString(), "EngulferTrade2S" + TradeNameAppend.ToString());
                            Draw.Text(this, "Trender Text_01012f " + Convert.ToString(CurrentBars[0]), "S2t: " + (Close[0] - (Math.Abs(Open[1] - Close[1]) + Math.Abs(Open[0] - Close[0]))).ToString(), 0, Low[0] - 180 * TickSize);
                        }
                        // Cleared unless the entry is still part-filled, as in Trade1 short.
                        if (Convert.ToString(execution.Order.OrderState) != "PartFilled")
                        {
                            Short2ordervar = null;
                        }

                    }
                }


                // Exit side for Trade2 short.
                if (execution.Order == EngulferS2StopOrder || execution.Order == EngulferS2TargetOrder)
                {
                    if ((Convert.ToString(execution.Order.OrderState) == "Filled") || (Convert.ToString(execution.Order.OrderState) == "PartFilled"))
                    {
                        EngulferS2StopOrder = null;
                        EngulferS2TargetOrder = null;


                        if (InShortingRegimineTrade2Short == true || ShortTargetChangeToLocationTrade2Short > 0 || TrackingBarProgressUpTrade2Short > 0)
                        { 
                            // Reads the bypass flag shared with the Trade2 long region below.
                            if (!BypassOnExecUpdateTrade2)
                            {
                                InShortingRegimineTrade2Short = false;
                                ShortTargetChangeToLocationTrade2Short = 0;
                                TrackingBarProgressUpTrade2Short = 0;
                                changedisableTrade2Short = false;
                                InRedShortTargetMoveRunOnceTrade2Short = false;
                                ShortTargetOriginalLocationTrade2Short = 0;

                                // The fill labels of Trade2, Trade3 and Trade4 short share the tag
                                // "Trender Text_s2f ", so on a shared bar only the last one drawn
                                // remains.
                                Draw.Text(this, "Trender Text_s2f " + Convert.ToString(CurrentBars[0]), "s2f", 0, High[0] + 60 * TickSize);
                            }
                        }
                    }
                }
            }
            #endregion

            #region Trade 1 Long sustem Trading with batch cancel

            // Trade1 long: mirrors the short handling with the signs flipped, so the stop goes
            // below and the target above the average fill.
            if (EnableEngulfTrade1Long == true)
            {
                if (execution.Order == Long1ordervar)
                {

                    if ((Convert.ToString(execution.Order.OrderState) == "PartFilled") || (Convert.ToString(execution.Order.OrderState) == "Filled") || ((Convert.ToString(execution.Order.OrderState) == "Cancelled") && (execution.Order.Filled > 0)))
                    {
                        if (StopTicks > 0)
                        {
                            // Example: fill 100 with StopTicks 8 at 0.25 gives a stop at 98.
                            EngulferL1StopOrder = ExitLongStopMarket(0, true, execution.Order.Filled, execution.Order.AverageFillPrice - StopTicks * TickSize, "EngulferL1Stop" + TradeNameAppend.ToString(), "EngulferTrade1L" + TradeNameAppend.ToString());
                        }

                        if (TargetTicks > 0)
                        {
                            // Fill 100 with TargetTicks 12 at 0.25 gives a target at 103.
                            EngulferL1TargetOrder = ExitLongMIT(0, true, execution.Order.Filled, execution.Order.AverageFillPrice + TargetTicks * TickSize, "EngulferL1Target" + TradeNameAppend.ToString(), "EngulferTrade1L" + TradeNameAppend.ToString());
                        }
                        if (TargetTicks == 0)
                        {
                            // With TargetTicks 0, fill 100 plus bodies of 2 and 3 gives a target
                            // at 105.
                            EngulferL1TargetOrder = ExitLongMIT(0, true, execution.Order.Filled, execution.Order.AverageFillPrice + (Math.Abs(Open[1] - Close[1]) + Math.Abs(Open[0] - Close[0])), "EngulferL1Target" + TradeNameAppend.ToString(), "EngulferTrade1L" + TradeNameAppend.ToString());
                            Draw.Text(this, "Trender Text_01012f " + Convert.ToString(CurrentBars[0]), "L2t: " + (Close[0] + (Math.Abs(Open[1] - Close[1]) + Math.Abs(Open[0] - Close[0]))).ToString(), 0, High[0] + 180 * TickSize);
                        }

                        // Cleared unless still part-filled, which reopens the Trade1 long block.
                        if (Convert.ToString(execution.Order.OrderState) != "PartFilled")
                        {
                            Long1ordervar = null;
                        }
                    }
                }

                // Exit side for Trade1 long. A market exit sent from a short signal under this
                // target name also counts as a target fill here.
                if (execution.Order == EngulferL1StopOrder || execution.Order == EngulferL1TargetOrder)
                {
                    if ((Convert.ToString(execution.Order.OrderState) == "Filled") || (Convert.ToString(execution.Order.OrderState) == "PartFilled"))
                    {
                        EngulferL1StopOrder = null;
                        EngulferL1TargetOrder = null;

                        // Long state counts as present when the flag is set or either price is
                        // below 1000000, the value every reset restores.
                        if (InBuyingRegimineTrade1Long == true || LongTargetChangeToLocationTrade1Long < 1000000 || TrackingBarProgressDownTrade1Long < 1000000)
                        {
                            if (!BypassOnExecUpdateTrade1Long)
                            {
                                // Restores the long start values so the next entry's minimum
                                // tracking begins fresh.
                                InBuyingRegimineTrade1Long = false;
                                LongTargetChangeToLocationTrade1Long = 1000000;
                                TrackingBarProgressDownTrade1Long = 1000000;
                                changeLongdisableTrade1Long = false;
                                InRedLongTargetMoveRunOnceTrade1Long = false;

                                LongTargetOriginalLocationTrade1Long = 1000000;

                                Draw.Text(this, "Trender Text_l2f " + Convert.ToString(CurrentBars[0]), "l1f", 0, High[0] + 60 * TickSize);
                            }
                        }
                    }
                }
            }
            #endregion

            #region Trade 2 Long sustem Trading with batch cancel

            // Trade2 long: the same long handling with Trade2 names.
            if (EnableEngulfTrade2Long == true)
            {
                if (execution.Order == Long2ordervar)
                {

                    if ((Convert.ToString(execution.Order.OrderState) == "PartFilled") || (Convert.ToString(execution.Order.OrderState) == "Filled") || ((Convert.ToString(execution.Order.OrderState) == "Cancelled") && (execution.Order.Filled > 0)))
                    {
                        if (StopTicks > 0)
                        {
                            EngulferL2StopOrder = ExitLongStopMarket(0, true, execution.Order.Filled, execution.Order.AverageFillPrice - StopTicks * TickSize, "EngulferL2Stop" + TradeNameAppend.ToString(), "EngulferTrade2L" + TradeNameAppend.ToString());
                        }

                        if (TargetTicks > 0)
                        {
                            EngulferL2TargetOrder = ExitLongMIT(0, true, execution.Order.Filled, execution.Order.AverageFillPrice + TargetTicks * TickSize, "EngulferL2Target" + TradeNameAppend.ToString(), "EngulferTrade2L" + TradeNameAppend.ToString());
                        }

                        if (TargetTicks == 0)
                        {
                            EngulferL2TargetOrder = ExitLongMIT(0, true, execution.Order.Filled, execution.Order.AverageFillPrice + (Math.Abs(Open[1] - Close[1]) + Math.Abs(Open[0] - Close[0])), "EngulferL2Target" + TradeNameAppend.ToString(), "EngulferTrade2L" + TradeNameAppend.ToString());
                            Draw.Text(this, "Trender Text_01012f " + Convert.ToString(CurrentBars[0]), "L2t: " + (Close[0] + (Math.Abs(Open[1] - Close[1]) + Math.Abs(Open[0] - Close[0]))).ToString(), 0, High[0] + 180 * TickSize);
                        }
                        if (Convert.ToString(execution.Order.OrderState) != "PartFilled")
                        {
                            Long2ordervar = null;
                        }

                    }
                }

                if (execution.Order == EngulferL2StopOrder || execution.Order == EngulferL2TargetOrder)
                {
                    if ((Convert.ToString(execution.Order.OrderState) == "Filled") || (Convert.ToString(execution.Order.OrderState) == "PartFilled"))
                    {
                        EngulferL2StopOrder = null;
                        EngulferL2TargetOrder = null;

                        // Long state is present when the flag is set or a Trade2 price is below
                        // 1000000.
                        if (InBuyingRegimineTrade2Long == true || LongTargetChangeToLocationTrade2Long < 1000000 || TrackingBarProgressDownTrade2Long < 1000000)
                        {
                            // Reads the bypass flag shared with Trade2 short.
                            if (!BypassOnExecUpdateTrade2)
                            {
                                InBuyingRegimineTrade2Long = false;
                                LongTargetChangeToLocationTrade2Long = 1000000;
                                TrackingBarProgressDownTrade2Long = 1000000;
                                changeLongdisableTrade2Long = false;
                                InRedLongTargetMoveRunOnceTrade2Long = false;

                                LongTargetOriginalLocationTrade2Long = 1000000;

                                Draw.Text(this, "Trender Text_l2f " + Convert.ToString(CurrentBars[0]), "l2f", 0, High[0] + 60 * TickSize);
                            }
                        }
                    }
                }
            }
            #endregion

            #region Trade 3 Short sustem Trading with batch cancel

            // Trade3 short: the same short handling with Trade3 names.
            if (EnableEngulfTrade3Short == true)
            {
                if (execution.Order == Short3ordervar)
                {
                    if ((Convert.ToString(execution.Order.OrderState) == "PartFilled") || (Convert.ToString(execution.Order.OrderState) == "Filled") || ((Convert.ToString(execution.Order.OrderState) == "Cancelled") && (execution.Order.Filled > 0)))
                    {
                        if (StopTicks > 0)
                        {
                            EngulferS3StopOrder = ExitShortStopMarket(0, true, execution.Order.Filled, execution.Order.AverageFillPrice + StopTicks * TickSize, "EngulferS3Stop" + TradeNameAppend.ToString(), "EngulferTrade3S" + TradeNameAppend.ToString());
                        }
                        if (TargetTicks > 0)
                        {
                            EngulferS3TargetOrder = ExitShortMIT(0, true, execution.Order.Filled, execution.Order.AverageFillPrice - TargetTicks * TickSize, "EngulferS3Target" + TradeNameAppend.ToString(), "EngulferTrade3S" + TradeNameAppend.ToString());
                        }
                        if (TargetTicks == 0)
                        {
                            EngulferS3TargetOrder = ExitShortMIT(0, true, execution.Order.Filled, execution.Order.AverageFillPrice - (Math.Abs(Open[1] - Close[1]) + Math.Abs(Open[0] - Close[0])), "EngulferS3Target" + TradeNameAppend.ToString(), "EngulferTrade3S" + TradeNameAppend.ToString());
                            Draw.Text(this, "Trender Text_01012f " + Convert.ToString(CurrentBars[0]), "S3t: " + (Close[0] - (Math.Abs(Open[1] - Close[1]) + Math.Abs(Open[0] - Close[0]))).ToString(), 0, Low[0] - 180 * TickSize);
                        }
                        if (Convert.ToString(execution.Order.OrderState) != "PartFilled")
                        {
                            Short3ordervar = null;
                        }

                    }
                }


                if (execution.Order == EngulferS3StopOrder || execution.Order == EngulferS3TargetOrder)
                {
                    if ((Convert.ToString(execution.Order.OrderState) == "Filled") || (Convert.ToString(execution.Order.OrderState) == "PartFilled"))
                    {
                        EngulferS3StopOrder = null;
                        EngulferS3TargetOrder = null;


                        if (InShortingRegimineTrade3Short == true || ShortTargetChangeToLocationTrade3Short > 0 || TrackingBarProgressUpTrade3Short > 0)
                        {
                            // Reads the bypass flag shared with Trade3 long.
                            if (!BypassOnExecUpdateTrade3)
                            {
                                InShortingRegimineTrade3Short = false;
                                ShortTargetChangeToLocationTrade3Short = 0;
                                TrackingBarProgressUpTrade3Short = 0;
                                changedisableTrade3Short = false;
                                InRedShortTargetMoveRunOnceTrade3Short = false;
                                ShortTargetOriginalLocationTrade3Short = 0;

                                Draw.Text(this, "Trender Text_s2f " + Convert.ToString(CurrentBars[0]), "s3f", 0, High[0] + 60 * TickSize);
                            }
                        }
                    }
                }
            }
            #endregion

            #region Trade 3 Long sustem Trading with batch cancel

            // Trade3 long: the same long handling with Trade3 names.
            if (EnableEngulfTrade3Long == true)
            {
                if (execution.Order == Long3ordervar)
                {

                    if ((Convert.ToString(execution.Order.OrderState) == "PartFilled") || (Convert.ToString(execution.Order.OrderState) == "Filled") || ((Convert.ToString(execution.Order.OrderState) == "Cancelled") && (execution.Order.Filled > 0)))
                    {
                        if (StopTicks > 0)
                        {
                            EngulferL3StopOrder = ExitLongStopMarket(0, true, execution.Order.Filled, execution.Order.AverageFillPrice - StopTicks * TickSize, "EngulferL3Stop" + TradeNameAppend.ToString(), "EngulferTrade3L" + TradeNameAppend.ToString());
                        }

                        if (TargetTicks > 0)
                        {
                            EngulferL3TargetOrder = ExitLongMIT(0, true, execution.Order.Filled, execution.Order.AverageFillPrice + TargetTicks * TickSize, "EngulferL3Target" + TradeNameAppend.ToString(), "EngulferTrade3L" + TradeNameAppend.ToString());
                        }
                        if (TargetTicks == 0)
                        {
                            EngulferL3TargetOrder = ExitLongMIT(0, true, execution.Order.Filled, execution.Order.AverageFillPrice + (Math.Abs(Open[1] - Close[1]) + Math.Abs(Open[0] - Close[0])), "EngulferL3Target" + TradeNameAppend.ToString(), "EngulferTrade3L" + TradeNameAppend.ToString());
                            Draw.Text(this, "Trender Text_01012f " + Convert.ToString(CurrentBars[0]), "L3t: " + (Close[0] + (Math.Abs(Open[1] - Close[1]) + Math.Abs(Open[0] - Close[0]))).ToString(), 0, High[0] + 180 * TickSize);
                        }
                        if (Convert.ToString(execution.Order.OrderState) != "PartFilled")
                        {
                            Long3ordervar = null;
                        }

                    }
                }

                if (execution.Order == EngulferL3StopOrder || execution.Order == EngulferL3TargetOrder)
                {
                    if ((Convert.ToString(execution.Order.OrderState) == "Filled") || (Convert.ToString(execution.Order.OrderState) == "PartFilled"))
                    {
                        EngulferL3StopOrder = null;
                        EngulferL3TargetOrder = null;

                        if (InBuyingRegimineTrade3Long == true || LongTargetChangeToLocationTrade3Long < 1000000 || TrackingBarProgressDownTrade3Long < 1000000)
                        {
                            // Reads the bypass flag shared with Trade3 short.
                            if (!BypassOnExecUpdateTrade3)
                            {
                                InBuyingRegimineTrade3Long = false;
                                LongTargetChangeToLocationTrade3Long = 1000000;
                                TrackingBarProgressDownTrade3Long = 1000000;
                                changeLongdisableTrade3Long = false;
                                InRedLongTargetMoveRunOnceTrade3Long = false;

                                LongTargetOriginalLocationTrade3Long = 1000000;

                                Draw.Text(this, "Trender Text_l2f " + Convert.ToString(CurrentBars[0]), "l3f", 0, High[0] + 60 * TickSize);
                            }
                        }
                    }
                }
            }
            #endregion

            #region Trade 4 Short sustem Trading with batch cancel

            // Trade4 short: the same short handling with Trade4 names.
            if (EnableEngulfTrade4Short == true)
            {
                if (execution.Order == Short4ordervar)
                {
                    if ((Convert.ToString(execution.Order.OrderState) == "PartFilled") || (Convert.ToString(execution.Order.OrderState) == "Filled") || ((Convert.ToString(execution.Order.OrderState) == "Cancelled") && (execution.Order.Filled > 0)))
                    {
                        if (StopTicks > 0)
                        {
                            EngulferS4StopOrder = ExitShortStopMarket(0, true, execution.Order.Filled, execution.Order.AverageFillPrice + StopTicks * TickSize, "EngulferS4Stop" + TradeNameAppend.ToString(), "EngulferTrade4S" + TradeNameAppend.ToString());
                        }
                        if (TargetTicks > 0)
                        {
                            EngulferS4TargetOrder = ExitShortMIT(0, true, execution.Order.Filled, execution.Order.AverageFillPrice - TargetTicks * TickSize, "EngulferS4Target" + TradeNameAppend.ToString(), "EngulferTrade4S" + TradeNameAppend.ToString());
                        }
                        if (TargetTicks == 0)
                        {
                            EngulferS4TargetOrder = ExitShortMIT(0, true, execution.Order.Filled, execution.Order.AverageFillPrice - (Math.Abs(Open[1] - Close[1]) + Math.Abs(Open[0] - Close[0])), "EngulferS4Target" + TradeNameAppend.ToString(), "EngulferTrade4S" + TradeNameAppend.ToString());
                            Draw.Text(this, "Trender Text_01012f " + Convert.ToString(CurrentBars[0]), "S4t: " + (Close[0] - (Math.Abs(Open[1] - Close[1]) + Math.Abs(Open[0] - Close[0]))).ToString(), 0, Low[0] - 180 * TickSize);
                        }
                        if (Convert.ToString(execution.Order.OrderState) != "PartFilled")
                        {
                            Short4ordervar = null;
                        }

                    }
                }


                if (execution.Order == EngulferS4StopOrder || execution.Order == EngulferS4TargetOrder)
                {
                    if ((Convert.ToString(execution.Order.OrderState) == "Filled") || (Convert.ToString(execution.Order.OrderState) == "PartFilled"))
                    {
                        EngulferS4StopOrder = null;
                        EngulferS4TargetOrder = null;


                        if (InShortingRegimineTrade4Short == true || ShortTargetChangeToLocationTrade4Short > 0 || TrackingBarProgressUpTrade4Short > 0)
                        { 
                            // Reads the bypass flag shared with Trade4 long.
                            if (!BypassOnExecUpdateTrade4)
                            {
                                InShortingRegimineTrade4Short = false;
                                ShortTargetChangeToLocationTrade4Short = 0;
                                TrackingBarProgressUpTrade4Short = 0;
                                changedisableTrade4Short = false;
                                InRedShortTargetMoveRunOnceTrade4Short = false;
                                ShortTargetOriginalLocationTrade4Short = 0;

                                Draw.Text(this, "Trender Text_s2f " + Convert.ToString(CurrentBars[0]), "s4f", 0, High[0] + 60 * TickSize);
                            }    
                        }
                    }
                }
            }
            #endregion

            #region Trade 4 Long sustem Trading with batch cancel

            // Trade4 long: the same long handling with Trade4 names.
            if (EnableEngulfTrade4Long == true)
            {
                if (execution.Order == Long4ordervar)
                {

                    if ((Convert.ToString(execution.Order.OrderState) == "PartFilled") || (Convert.ToString(execution.Order.OrderState) == "Filled") || ((Convert.ToString(execution.Order.OrderState) == "Cancelled") && (execution.Order.Filled > 0)))
                    {
                        if (StopTicks > 0)
                        {
                            EngulferL4StopOrder = ExitLongStopMarket(0, true, execution.Order.Filled, execution.Order.AverageFillPrice - StopTicks * TickSize, "EngulferL4Stop" + TradeNameAppend.ToString(), "EngulferTrade4L" + TradeNameAppend.ToString());
                        }

                        if (TargetTicks > 0)
                        {
                            EngulferL4TargetOrder = ExitLongMIT(0, true, execution.Order.Filled, execution.Order.AverageFillPrice + TargetTicks * TickSize, "EngulferL4Target" + TradeNameAppend.ToString(), "EngulferTrade4L" + TradeNameAppend.ToString());
                        }
                        if (TargetTicks == 0)
                        {
                            EngulferL4TargetOrder = ExitLongMIT(0, true, execution.Order.Filled, execution.Order.AverageFillPrice + (Math.Abs(Open[1] - Close[1]) + Math.Abs(Open[0] - Close[0])), "EngulferL4Target" + TradeNameAppend.ToString(), "EngulferTrade4L" + TradeNameAppend.ToString());
                            Draw.Text(this, "Trender Text_01012f " + Convert.ToString(CurrentBars[0]), "L4t: " + (Close[0] + (Math.Abs(Open[1] - Close[1]) + Math.Abs(Open[0] - Close[0]))).ToString(), 0, High[0] + 180 * TickSize);
                        }
                        if (Convert.ToString(execution.Order.OrderState) != "PartFilled")
                        {
                            Long4ordervar = null;
                        }

                    }
                }

                if (execution.Order == EngulferL4StopOrder || execution.Order == EngulferL4TargetOrder)
                {
                    if ((Convert.ToString(execution.Order.OrderState) == "Filled") || (Convert.ToString(execution.Order.OrderState) == "PartFilled"))
                    {
                        EngulferL4StopOrder = null;
                        EngulferL4TargetOrder = null;

                        if (InBuyingRegimineTrade4Long == true || LongTargetChangeToLocationTrade4Long < 1000000 || TrackingBarProgressDownTrade4Long < 1000000)
                        {
                            // Reads the bypass flag shared with Trade4 short.
                            if (!BypassOnExecUpdateTrade4)
                            {
                                InBuyingRegimineTrade4Long = false;
                                LongTargetChangeToLocationTrade4Long = 1000000;
                                TrackingBarProgressDownTrade4Long = 1000000;
                                changeLongdisableTrade4Long = false;
                                InRedLongTargetMoveRunOnceTrade4Long = false;

                                LongTargetOriginalLocationTrade4Long = 1000000;

                                Draw.Text(this, "Trender Text_l2f " + Convert.ToString(CurrentBars[0]), "l4f", 0, High[0] + 60 * TickSize);
                            }
                        }
                    }
                }
            }
            #endregion
        }
        #endregion

        #region Standard Settings
        /// <summary>
        /// Appended to every entry, exit and stop signal name and to the names OnOrderUpdate
        /// matches, and shown in the position text. It must stay the same while the strategy runs
        /// so the names keep matching.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "TradeNameAppend", Order = 6, GroupName = "1. Standard Settings")]
        public string TradeNameAppend
        { get; set; }
        /// <summary>
        /// Each enable flag gates its slot in OnBarUpdate and in OnExecutionUpdate. The mode text
        /// at the top of OnBarUpdate also reads them.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "EnableEngulfTrade1Long", Order = 10, GroupName = "1. Standard Settings")]
        public bool EnableEngulfTrade1Long
        { get; set; }
        [NinjaScriptProperty]
        [Display(Name = "EnableEngulfTrade1Short", Order = 20, GroupName = "1. Standard Settings")]
        public bool EnableEngulfTrade1Short
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "EnableEngulfTrade2Long", Order = 30, GroupName = "1. Standard Settings")]
        public bool EnableEngulfTrade2Long
        { get; set; }
        [NinjaScriptProperty]
        [Display(Name = "EnableEngulfTrade2Short", Order = 40, GroupName = "1. Standard Settings")]
        public bool EnableEngulfTrade2Short
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "EnableEngulfTrade3Long", Order = 50, GroupName = "1. Standard Settings")]
        public bool EnableEngulfTrade3Long
        { get; set; }
        [NinjaScriptProperty]
        [Display(Name = "EnableEngulfTrade3Short", Order = 60, GroupName = "1. Standard Settings")]
        public bool EnableEngulfTrade3Short
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "EnableEngulfTrade4Long", Order = 70, GroupName = "1. Standard Settings")]
        public bool EnableEngulfTrade4Long
        { get; set; }
        [NinjaScriptProperty]
        [Display(Name = "EnableEngulfTrade4Short", Order = 80, GroupName = "1. Standard Settings")]
        public bool EnableEngulfTrade4Short
        { get; set; }




        /// <summary>
        /// 0 selects engulf-body targets: the close or fill minus (short) or plus (long) the bodies
        /// of the signal bar and the bar before it. Above 0, targets sit this many ticks from the
        /// close or the average fill. The Range attribute keeps the value non-negative.
        /// </summary>
        [Range(0, int.MaxValue)]
        [NinjaScriptProperty] 
        [Display(Name = "TargetTicks", Order = 300, GroupName = "1. Standard Settings")]
        public int TargetTicks
        { get; set; }
        /// <summary>
        /// Ticks from the average fill price to the protective stop. 0 places no stop and shows "No
        /// Stoploss Set"; SetDefaults makes 800 the default.
        /// </summary>
        [NinjaScriptProperty]
        [Range(0, int.MaxValue)]
        [Display(Name = "StopTicks", Order = 310, GroupName = "1. Standard Settings")]
        public int StopTicks
        { get; set; }
        /// <summary>
        /// Enables the break-even steps. A slot's stop moves to its entry close once a close is on
        /// the profitable side of both the entry close and the wide channel's middle.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "StopToBreakEvenAfterAnyClosePastMidLineAndWhileGreen", Order = 360, GroupName = "2. Advanced Use")]
        public bool StopToBreakEvenAfterAnyClosePastMidLineAndWhileGreen
        { get; set; }
        /// <summary>
        /// Enables the once-per-regime target move to the narrow channel band when a close is on
        /// the losing side of the entry close but still at or below the middle for shorts, or at or
        /// above it for longs.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "TargetToLowerBandAfterAnyClosePastMidLineAndWhileRed", Order = 380, GroupName = "2. Advanced Use")]
        public bool TargetToLowerBandAfterAnyClosePastMidLineAndWhileRed
        { get; set; }
        /// <summary>
        /// Turns on the violation step and the three-bar follow-ups, including second-try entries.
        /// SetDefaults does not assign it, so it starts false.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "UseTargetSwitchingWithZeroTickTargetTHISISMORECONSERVATIVE", Order = 390, GroupName = "2. Advanced Use")]
        public bool UseTargetSwitchingWithZeroTickTargetTHISISMORECONSERVATIVE
        { get; set; }
        /// <summary>
        /// When true, orders are placed only on realtime bars; when false, historical bars trade as
        /// well.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "DisallowHistoricalTrades", Order = 1900, GroupName = "1. Standard Settings")]
        public bool DisallowHistoricalTrades
        { get; set; }



        /// <summary>
        /// Drops the signal bar's close test for short entries; the open test stays.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "MoreAggressiveShorts", Order = 1000, GroupName = "2. Advanced Use")]
        public bool MoreAggressiveShorts
        { get; set; }
        /// <summary>
        /// Drops the signal bar's close test for long entries; the open test stays.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "MoreAggressiveLongs", Order = 1200, GroupName = "2. Advanced Use")]
        public bool MoreAggressiveLongs
        { get; set; }
        #endregion
    }
}
