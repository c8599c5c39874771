/*
 * Trades pullbacks on the primary series by comparing a 14-bar linear regression intercept against
 * two 144-bar regression channels of width 2 (outer) and 1 (inner). OnBarUpdate runs a state
 * machine over private fields that persist between bars. When the intercept stays beyond the outer
 * channel for two bars, a long or short setup is armed; later bars clear or re-arm it. Entries
 * fire when the intercept comes back inside while moving against the trend, gated by optional coil
 * and second-breakout limiters, a bar-spacing counter and a suspend flag. Four Suspend/Resume
 * buttons are built on the chart dispatcher when history starts, shown or hidden as the chart tab
 * changes, and removed on termination.
 */
#region Using declarations
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml.Serialization;
using NinjaTrader.Cbi;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;
using NinjaTrader.Gui.Tools;
using NinjaTrader.NinjaScript;
using NinjaTrader.Data;
using NinjaTrader.NinjaScript.Indicators;
using NinjaTrader.NinjaScript.DrawingTools;
#endregion

namespace NinjaTrader.NinjaScript.Strategies.TELSAVEL

{
    /// <summary>
    /// Each strategy instance keeps its signal state in the fields below.
    /// IsInstantiatedOnEachOptimizationIteration is true, so every optimization pass starts from a
    /// fresh instance with its field initializers applied.
    /// </summary>
    public class TrendBuilderV7 : Strategy
    {   
        private string atmStrategyId 							= string.Empty;
        private string orderId 									= string.Empty;
        private bool isAtmStrategyCreated 						= false;

		/// <summary>
		/// Arm flags for the long and short setups. Every statement that sets one of them true also
		/// sets the other false, so at most one is true at a time. An armed flag stays set across
		/// bars until an opposite arm, a disarm rule or a coil preventer clears it.
		/// </summary>
		private bool LRISwitchTrueWhenAboveRG 					= false;
		private bool LRISwitchTrueWhenBelowRG 					= false;
		private bool Donotrunsetequaltotruebecausealwaysfalse 	= false;
		private int Barcount0 									= 0;
		
		/// <summary>
		/// First step of the coil limiters. The flag is set when the intercept peaks (long) or
		/// troughs (short) inside the inner channel zone while a position is held. The second step
		/// later clears the matching arm flag.
		/// </summary>
		private bool Slowtoppingpreventerstep1 					= false;
		private bool Slowbottomingpreventerstep1 				= false;
		
		private int Barcount1, Barcount2, Barcount3, Barcount4, Barcount5, Barcount6;
		
		/// <summary>
		/// Watch states for the second-breakout and second-dip limiters. 0 is idle, 1 follows a
		/// first arm, and 2 follows the intercept crossing back inside the outer line. An arm while
		/// at 2 sets the ACTUAL switch, which blocks entries in that direction until the intercept
		/// reaches the outer channel middle.
		/// </summary>
		private int LRISecondDipLimiterONWATCHSwitch 			= 0;
		private int LRISecondBreakoutLimiterONWATCHSwitch 		= 0;
		private bool LRISecondBreakoutLimiterACTUALSwitch 		= false;
		private bool LRISecondDipLimiterACTUALSwitch 			= false;
		
		/// <summary>
		/// Long and short entries share this value, so an entry in either direction delays entries
		/// in both.
		/// </summary>
		private int LastBlockedEntryBar						= 0;
		
		/// <summary>
		/// Makes the fixed labels draw only on the first bar that passes the bar-count guards.
		/// </summary>
		private bool runonce3									= false;
		
		/// <summary>
		/// Allows only one of the three long/short mode labels to be drawn.
		/// </summary>
		private bool Runonce2									= false;
		
		/// <summary>
		/// On historical bars with DisallowHistoricalTrades on, no orders are sent, so Position
		/// stays flat. These flags mark where a long or short entry would have fired, so the coil
		/// limiter can still arm on those bars. They are cleared when the matching coil step
		/// resolves.
		/// </summary>
		private bool ImperfectSynthesizedLongWhenHistoricalTradesExcludedForCoilUse  		= false;
		private bool ImperfectSynthesizedShortWhenHistoricalTradesExcludedForCoilUse  		= false;

		private LinReg LinReg1;
		private LinRegIntercept LinRegIntercept1;
		private RegressionChannel RegressionChannel1;
		private RegressionChannel RegressionChannel2;

		/// <summary>
		/// Registers a license check with the platform. The callback rejects option instruments and
		/// accepts every other instrument type.
		/// </summary>
		public TrendBuilderV7()
		{
			VendorLicense("PrisaLia", "TrendBuilder", "http://vendor.example", "support@vendor.example", () =>
			{
				if (Instrument.MasterInstrument.InstrumentType == InstrumentType.Option)
					return false;
				return true;
			});
		}

        /// <summary>
        /// Sets defaults, builds the indicators and exit orders once data is loaded, and attaches
        /// or detaches the chart buttons through the chart's dispatcher.
        /// </summary>
        protected override void OnStateChange()
        {
            if (State == State.SetDefaults)
            {
                Description       		= @"TrendBuilderV7:Adding chartrader buttons. old:Getting ready for shared use.  ";
                Name              		= "TrendBuilderV7";
				// With OnBarClose, every [0] index in OnBarUpdate refers to the bar that just
				// closed.
				Calculate         		= Calculate.OnBarClose;
                // With AllEntries, repeated signals on later bars can stack up to five entries per
                // direction under the same signal name.
                EntriesPerDirection                     = 5;
                EntryHandling                           = EntryHandling.AllEntries;
                IsExitOnSessionCloseStrategy            = false;
                ExitOnSessionCloseSeconds               = 30;
                IsFillLimitOnTouch                      = false;
                MaximumBarsLookBack                     = MaximumBarsLookBack.TwoHundredFiftySix;
                OrderFillResolution                     = OrderFillResolution.Standard;
                Slippage                                = 0;
                StartBehavior                           = StartBehavior.WaitUntilFlat;
                TimeInForce                             = TimeInForce.Gtc;
                TraceOrders                             = false;
                RealtimeErrorHandling                   = RealtimeErrorHandling.StopCancelClose;
                StopTargetHandling                      = StopTargetHandling.PerEntryExecution;
                // OnBarUpdate also returns early until bar 144, so trading effectively starts
                // later than this setting.
                BarsRequiredToTrade                     = 20;
                IsInstantiatedOnEachOptimizationIteration	= true;
				LongTrades 									= true;
                ShortTrades 								= true;
                TargetTicks 								= 1;
                // A StopTicks of 0 means no stop loss is registered in DataLoaded.
                StopTicks 									= 0;
                UseCoilLimiterForLongs 						= false;
                UseCoilLimiterForShorts 					= false;
                LRISwitchTrueWhenAboveRG 					= false;
                LRISwitchTrueWhenBelowRG 					= false;
                Donotrunsetequaltotruebecausealwaysfalse 	= false;
                Barcount0 									= 0;
                Slowtoppingpreventerstep1 					= false;
                Slowbottomingpreventerstep1 					= false;
                LastBlockedEntryBar						= 0;
                WaitXbarsBetweenExecutions					= 0;
                Runonce2									= false;
				TradeNameAppend 							= ".AppendTextHere";
				DisallowHistoricalTrades 					= true;
                // Plot order matters: Values[0] through Values[5] in OnBarUpdate fill these plots
                // in the order they are added here.
                AddPlot(Brushes.CornflowerBlue,         "PlotA");
                AddPlot(Brushes.CornflowerBlue,         "PlotB");
                AddPlot(Brushes.CornflowerBlue,         "PlotC");
                AddPlot(Brushes.LightGray,              "PlotD");
                AddPlot(Brushes.LightGray,              "PlotE");
                AddPlot(Brushes.Yellow,              	"PlotF");
			}
			else if (State == State.DataLoaded)
			{		
                // LinReg1 is created but not read anywhere in OnBarUpdate. The intercept and both
                // channels drive all of the logic.
                LinReg1 			= LinReg(Close, 	144);
		        LinRegIntercept1 	= LinRegIntercept(Close,	14);
		        // Outer channel: its Upper, Lower and Middle define arming, entry zones and the
		        // limiter resets.
		        RegressionChannel1 	= RegressionChannel(Close, 144, 2);
		        // Inner channel: used only by the coil limiters.
		        RegressionChannel2 	= RegressionChannel(Close, 144, 1);

				// Exit orders are tied to entries by signal name. These names must match the ones
				// passed to EnterLong and EnterShort, which are built the same way from
				// TradeNameAppend. The last argument selects market-if-touched behavior for the
				// target.
				SetProfitTarget("TrenderL" + TradeNameAppend.ToString(), CalculationMode.Ticks, TargetTicks, true);
		        SetProfitTarget("STrender" + TradeNameAppend.ToString(), CalculationMode.Ticks, TargetTicks, true);

				// The stop is added only for positive StopTicks. Its last argument marks it as a
				// non-simulated stop.
				if (StopTicks > 0)
				{
					SetStopLoss("TrenderL" + TradeNameAppend.ToString(), CalculationMode.Ticks, StopTicks, false);
			        SetStopLoss("STrender" + TradeNameAppend.ToString(), CalculationMode.Ticks, StopTicks, false);
				}
			}
            else if (State == State.Historical)
            {
                // WPF elements must be created on the chart's UI thread, hence the dispatcher
                // call. ChartControl is null when the strategy runs without a chart, so no buttons
                // are built then.
                if (ChartControl != null)
                 ChartControl.Dispatcher.InvokeAsync(new Action(() => CreateWPFControls()));
            }
            else if (State == State.Terminated)
            {			    
                // Unhooks the handlers and removes the rows on the UI thread. This also runs when
                // no buttons were created, and the helper calls guard against that case.
                if (ChartControl != null)
                    ChartControl.Dispatcher.InvokeAsync(new Action(() => DisposeWPFControls()));
            }
		}

		
		protected override void OnBarUpdate()
		{
			// Only the primary series drives signals.
			if (BarsInProgress != 0) 
			       return;

				// Waits until the 144-bar regression indicators have a full window. The indicators
				// are also read two bars back.
				if (CurrentBars[0] < 144)
			      return;

			if (runonce3 == false)
   			{	

				// Uses the same tag as OnPositionUpdate, so later position changes overwrite this
				// label instead of adding a new one.
				Draw.TextFixed(this, "Trender Fixed text_1", "Trend Builder " + "Position " + Convert.ToString(Position.Quantity) + " " + Convert.ToString(Position.MarketPosition) + ". Average: " + Convert.ToString(Position.AveragePrice) + "     Trade Name Append Text: " + TradeNameAppend.ToString(), TextPosition.BottomLeft);
				if (StopTicks == 0)
				{
            	   	 Draw.TextFixed(this, "Trender Fixed text_printoncenostopset", "No Stoploss Set", TextPosition.BottomRight);
				}
				// If both LongTrades and ShortTrades are false, none of these three branches runs
				// and no mode label appears.
				if (ShortTrades && LongTrades && Runonce2 == false)
				{
            	   	 Draw.TextFixed(this, "Trender Fixed text_printoncenostopset2", "Set to take Longs and Shorts", TextPosition.TopRight);
					 Runonce2 = true;
				}
				if (ShortTrades == false && LongTrades && Runonce2 == false)
				{
            	   	 Draw.TextFixed(this, "Trender Fixed text_printoncenostopset2", "Set to take Longs Only", TextPosition.TopRight);
					 Runonce2 = true;
				}
				if (ShortTrades && LongTrades == false && Runonce2 == false)
				{
            	   	 Draw.TextFixed(this, "Trender Fixed text_printoncenostopset2", "Set to take Shorts Only", TextPosition.TopRight);
					 Runonce2 = true;
				}
				runonce3 = true;
          	}


			  // Copies the channel lines and the intercept into the six plots: outer middle, lower
			  // and upper, inner lower and upper, then the intercept.
			  Values[0][0] = RegressionChannel1.Middle[0];
               Values[1][0] = RegressionChannel1.Lower[0];
               Values[2][0] = RegressionChannel1.Upper[0];
               Values[3][0] = RegressionChannel2.Lower[0];
               Values[4][0] = RegressionChannel2.Upper[0];
               Values[5][0] = LinRegIntercept1[0];

			// Clears the second-breakout block once the intercept falls to or below the outer
			// middle. Example: with watch 2, a middle of 100 and an intercept of 99.5, the watch
			// returns to 0 and longs are allowed again.
			if (If2ndYLBreakoutDisallowLongsUntilYLtouchesMid)
			{
      			if (LRISecondBreakoutLimiterONWATCHSwitch == 1 || LRISecondBreakoutLimiterONWATCHSwitch == 2)
				{
					if (LinRegIntercept1[0] <= RegressionChannel1.Middle[0])
					{
						LRISecondBreakoutLimiterONWATCHSwitch = 0;
						LRISecondBreakoutLimiterACTUALSwitch = false;
						Draw.Text(this, "Trender Text_BOlimtreset " + Convert.ToString(CurrentBars[0]), "BOLimReset", 0, Low[0] - 60 * TickSize);
					}			
				}
			}

			// Mirror of the breakout reset for shorts: the block clears when the intercept rises
			// to or above the outer middle.
			if (If2ndYLIDipDisallowShortsUntilYLItouchesMid)
			{
				if (LRISecondDipLimiterONWATCHSwitch == 1 || LRISecondDipLimiterONWATCHSwitch == 2)
				{
					if (LinRegIntercept1[0] >= RegressionChannel1.Middle[0])
					{
						LRISecondDipLimiterONWATCHSwitch = 0;
						LRISecondDipLimiterACTUALSwitch = false;
						Draw.Text(this, "Trender Text_dipreset " + Convert.ToString(CurrentBars[0]), "DipLimReset", 0, High[0] + 60 * TickSize);
					}			
				}
			}
			
          	// Long arm: the intercept is above the outer upper line on this bar and the previous
          	// one, and it is rising. An already-armed long re-arms only when the watch is 2,
          	// meaning this is a second breakout after a return inside.
          	if (LinRegIntercept1[0] > RegressionChannel1.Upper[0] && LinRegIntercept1[1] > RegressionChannel1.Upper[1] && LinRegIntercept1[0] > LinRegIntercept1[1])
			{
				if (LRISwitchTrueWhenAboveRG == false || (LRISwitchTrueWhenAboveRG == true && LRISecondBreakoutLimiterONWATCHSwitch == 2))
				{
					LRISwitchTrueWhenBelowRG = false;
					LRISwitchTrueWhenAboveRG = true;
					Draw.Text(this, "Trender Text_6 " + Convert.ToString(CurrentBars[0]), "6", 0, High[0] + 60 * TickSize);
					
					// On a second breakout, the ACTUAL switch is set and blocks long entries until
					// the middle reset runs.
					if (If2ndYLBreakoutDisallowLongsUntilYLtouchesMid == true && LRISecondBreakoutLimiterONWATCHSwitch == 2)
					{
						LRISecondBreakoutLimiterACTUALSwitch = true;
						Draw.Text(this, "Trender Text_BOLimSwTrue " + Convert.ToString(CurrentBars[0]), "BOLimSwON", 0, High[0] + 80 * TickSize);
					}
					// A first breakout starts watching, so a later return inside can move the
					// watch to 2.
					if (If2ndYLBreakoutDisallowLongsUntilYLtouchesMid == true && LRISecondBreakoutLimiterONWATCHSwitch == 0)
					{
						LRISecondBreakoutLimiterONWATCHSwitch = 1;  
					}
						// A fresh upside arm lifts any block on shorts.
						LRISecondDipLimiterACTUALSwitch = false;
				}		
			}
			
			if (LinRegIntercept1[0] < RegressionChannel1.Upper[0] && LinRegIntercept1[1] > RegressionChannel1.Upper[1] && LRISwitchTrueWhenAboveRG == true && LRISecondBreakoutLimiterONWATCHSwitch == 1)
			{
				LRISecondBreakoutLimiterONWATCHSwitch = 2;
			}
			// Mirror for shorts: the intercept crossed back above the outer lower line while armed
			// short.
			if (LinRegIntercept1[0] > RegressionChannel1.Lower[0] && LinRegIntercept1[1] < RegressionChannel1.Lower[1] && LRISwitchTrueWhenBelowRG == true && LRISecondDipLimiterONWATCHSwitch == 1)
			{
				LRISecondDipLimiterONWATCHSwitch = 2;
			}

          	// Short arm: the intercept is below the outer lower line on this bar and the previous
          	// one, and it is falling. An already-armed short re-arms only from watch 2.
          	if (LinRegIntercept1[0] < RegressionChannel1.Lower[0] && LinRegIntercept1[1] < RegressionChannel1.Lower[1] && LinRegIntercept1[0] < LinRegIntercept1[1])
			{
				if (LRISwitchTrueWhenBelowRG == false || (LRISwitchTrueWhenBelowRG == true && LRISecondDipLimiterONWATCHSwitch == 2))
				{
					LRISwitchTrueWhenAboveRG = false;
					LRISwitchTrueWhenBelowRG = true;
					Draw.Text(this, "Trender Text_7 " + Convert.ToString(CurrentBars[0]), "7", 0, High[0] + 60 * TickSize);
					if (If2ndYLIDipDisallowShortsUntilYLItouchesMid == true && LRISecondDipLimiterONWATCHSwitch == 2)
					{
						LRISecondDipLimiterACTUALSwitch = true;
						Draw.Text(this, "Trender Text_DipLimSwTruetest " + Convert.ToString(CurrentBars[0]), "DipLimSwON", 0, Low[0] - 80 * TickSize);
					}
					if (If2ndYLIDipDisallowShortsUntilYLItouchesMid == true && LRISecondDipLimiterONWATCHSwitch == 0)
					{
						LRISecondDipLimiterONWATCHSwitch = 1;  
					}
					// A fresh downside arm lifts any block on longs.
					LRISecondBreakoutLimiterACTUALSwitch = false;
				}		
			}
			
			

			// The intercept left the upper band while the whole bar, high included, traded below
			// the outer lower line. This disarms both directions and drops the second-breakout
			// watch.
			if (LinRegIntercept1[0] < RegressionChannel1.Upper[0] && LinRegIntercept1[1] > RegressionChannel1.Upper[1] && LRISwitchTrueWhenAboveRG == true && High[0] < RegressionChannel1.Lower[0])
			{
				LRISwitchTrueWhenAboveRG = false;
				LRISwitchTrueWhenBelowRG = false;
				Draw.Text(this, "Trender Text_10 " + Convert.ToString(CurrentBars[0]), "10", 0, High[0] + 60 * TickSize);
				
				if (If2ndYLBreakoutDisallowLongsUntilYLtouchesMid == true && LRISecondBreakoutLimiterONWATCHSwitch == 2)
				{
					LRISecondBreakoutLimiterONWATCHSwitch = 0;
				}
			}
			
			// Mirror: the intercept left the lower band while the bar's low is above the outer
			// upper line.
			if (LinRegIntercept1[0] > RegressionChannel1.Lower[0] && LinRegIntercept1[1] < RegressionChannel1.Lower[1] && LRISwitchTrueWhenBelowRG == true && Low[0] > RegressionChannel1.Upper[0])
			{
				LRISwitchTrueWhenBelowRG = false;
				LRISwitchTrueWhenAboveRG = false;
				Draw.Text(this, "Trender Text_11 " + Convert.ToString(CurrentBars[0]), "11", 0, High[0] + 60 * TickSize);
				
				if (If2ndYLIDipDisallowShortsUntilYLItouchesMid == true && LRISecondDipLimiterONWATCHSwitch == 2)
				{
					LRISecondDipLimiterONWATCHSwitch = 0;
				}
			}
			

			// The intercept was above the upper line only on the previous bar, inside two bars ago
			// and inside again now. A one-bar excursion like this disarms the long and resets
			// watch 1 or 2 to 0.
			if (LinRegIntercept1[0] < RegressionChannel1.Upper[0] && LinRegIntercept1[1] > RegressionChannel1.Upper[1] && LRISwitchTrueWhenAboveRG == true && LinRegIntercept1[2] < RegressionChannel1.Upper[2])
			{
				LRISwitchTrueWhenAboveRG = false;
				LRISwitchTrueWhenBelowRG = false;
				Draw.Text(this, "Trender Text_12 " + Convert.ToString(CurrentBars[0]), "12", 0, High[0] + 60 * TickSize);
				
				if (If2ndYLBreakoutDisallowLongsUntilYLtouchesMid == true )
				{
					if (LRISecondBreakoutLimiterONWATCHSwitch == 1 || LRISecondBreakoutLimiterONWATCHSwitch == 2)
					{
						LRISecondBreakoutLimiterONWATCHSwitch = 0;
					}
				}
			}

			// Mirror for shorts: a one-bar excursion below the lower line disarms the short and
			// resets the dip watch.
			if (LinRegIntercept1[0] > RegressionChannel1.Lower[0] && LinRegIntercept1[1] < RegressionChannel1.Lower[1] && LRISwitchTrueWhenBelowRG == true && LinRegIntercept1[2] > RegressionChannel1.Lower[2])
			{
				LRISwitchTrueWhenBelowRG = false;
				LRISwitchTrueWhenAboveRG = false;
				Draw.Text(this, "Trender Text_13 " + Convert.ToString(CurrentBars[0]), "13", 0, High[0] + 60 * TickSize);
				
				if (If2ndYLIDipDisallowShortsUntilYLItouchesMid == true)
				{
					if (LRISecondDipLimiterONWATCHSwitch == 1 || LRISecondDipLimiterONWATCHSwitch == 2)
					{
						LRISecondDipLimiterONWATCHSwitch = 0;
					}
				}
			}
 			
			// Coil-up step 1 fires when the previous bar's intercept was a local peak ([1] above
			// both [0] and [2]). The peak must lie either between the inner upper and outer upper
			// lines, or between the inner middle and inner upper lines. A long position, or the
			// historical long flag, must exist, the step must not already be set, and
			// UseCoilLimiterForLongs must be true.
			if (LinRegIntercept1[1] > RegressionChannel2.Upper[1] && LinRegIntercept1[1] < RegressionChannel1.Upper[1] && LinRegIntercept1[1] > LinRegIntercept1[2] && LinRegIntercept1[0] < LinRegIntercept1[1] && ((Position.MarketPosition == MarketPosition.Long || ((State == State.Historical) && (DisallowHistoricalTrades== true) && ImperfectSynthesizedLongWhenHistoricalTradesExcludedForCoilUse == true)) && Slowtoppingpreventerstep1 == false && UseCoilLimiterForLongs == true) || ((LinRegIntercept1[1] > RegressionChannel2.Middle[1] && LinRegIntercept1[1] < RegressionChannel2.Upper[1] && LinRegIntercept1[1] > LinRegIntercept1[2] && LinRegIntercept1[0] < LinRegIntercept1[1] && (Position.MarketPosition == MarketPosition.Long || ((State == State.Historical) && (DisallowHistoricalTrades== true) && ImperfectSynthesizedLongWhenHistoricalTradesExcludedForCoilUse == true)) && Slowtoppingpreventerstep1 == false && UseCoilLimiterForLongs == true)))
			{
				Slowtoppingpreventerstep1 = true;
			}
			
			
			// Coil-down step 1, mirrored: a local trough on the previous bar in the lower inner
			// zones while short, or while the historical short flag is set.
			if (LinRegIntercept1[1] < RegressionChannel2.Lower[1] && LinRegIntercept1[1] > RegressionChannel1.Lower[1] && LinRegIntercept1[1] < LinRegIntercept1[2] && LinRegIntercept1[0] > LinRegIntercept1[1]  && ((Position.MarketPosition == MarketPosition.Short || ((State == State.Historical) && (DisallowHistoricalTrades== true) && ImperfectSynthesizedShortWhenHistoricalTradesExcludedForCoilUse == true)) && Slowbottomingpreventerstep1 == false && UseCoilLimiterForShorts == true )  || ((LinRegIntercept1[1] < RegressionChannel2.Middle[1] && LinRegIntercept1[1] > RegressionChannel2.Lower[1] && LinRegIntercept1[1] < LinRegIntercept1[2] && LinRegIntercept1[0] > LinRegIntercept1[1]  && (Position.MarketPosition == MarketPosition.Short || ((State == State.Historical) && (DisallowHistoricalTrades== true) && ImperfectSynthesizedShortWhenHistoricalTradesExcludedForCoilUse == true)) && Slowbottomingpreventerstep1 == false && UseCoilLimiterForShorts == true)))
			{
				Slowbottomingpreventerstep1 = true;
			}

		
			

   			// Coil-up step 2: after step 1, the intercept crosses down through the inner upper
   			// line or the inner middle line. This disarms the long setup, so no further longs
   			// enter until a new arm.
   			if (LinRegIntercept1[1] > RegressionChannel2.Upper[1] && LinRegIntercept1[0] < RegressionChannel2.Upper[0] && Slowtoppingpreventerstep1 == true || LinRegIntercept1[1] > RegressionChannel2.Middle[1] && LinRegIntercept1[0] < RegressionChannel2.Middle[0] && Slowtoppingpreventerstep1 == true	)	
			{				
				LRISwitchTrueWhenAboveRG = false;
				Slowtoppingpreventerstep1 = false;
				ImperfectSynthesizedLongWhenHistoricalTradesExcludedForCoilUse = false;
				Draw.Text(this, "Trender Text_coilup " + Convert.ToString(CurrentBars[0]), "Coil Up Preventer", 0, High[0] + 60 * TickSize);
				Draw.VerticalLine(this, "Trender Text_coillineu " + Convert.ToString(CurrentBars[0]), 0, Brushes.Green);			
			}
			
			// Step 1 is cancelled without disarming when the intercept keeps rising instead. It
			// can go from above the inner upper line to above the outer upper line, or from the
			// upper-middle zone to above the inner upper line.
			if (LinRegIntercept1[1] > RegressionChannel2.Upper[1] && LinRegIntercept1[0] > RegressionChannel1.Upper[0] && Slowtoppingpreventerstep1 == true || LinRegIntercept1[1] > RegressionChannel2.Middle[1] && LinRegIntercept1[0] > RegressionChannel2.Upper[0] && Slowtoppingpreventerstep1 == true && LinRegIntercept1[1] < RegressionChannel2.Upper[1])
			{
				Slowtoppingpreventerstep1 = false;
				ImperfectSynthesizedLongWhenHistoricalTradesExcludedForCoilUse = false;
			}

			// Coil-down step 2: after step 1, the intercept crosses up through the inner lower
			// line or the inner middle line, which disarms the short setup.
			if (LinRegIntercept1[1] < RegressionChannel2.Lower[1] && LinRegIntercept1[0] > RegressionChannel2.Lower[0] && Slowbottomingpreventerstep1 == true || LinRegIntercept1[1] < RegressionChannel2.Middle[1] && LinRegIntercept1[0] > RegressionChannel2.Middle[0] && Slowbottomingpreventerstep1 == true)
			{				
				LRISwitchTrueWhenBelowRG = false;
				Slowbottomingpreventerstep1 = false;
				ImperfectSynthesizedShortWhenHistoricalTradesExcludedForCoilUse = false;
				Draw.Text(this, "Trender Text_coilddown " + Convert.ToString(CurrentBars[0]), "Coil Down Preventer", 0, High[0] + 60 * TickSize);
				Draw.VerticalLine(this, "Trender Text_coillined " + Convert.ToString(CurrentBars[0]), 0, Brushes.Orange);
			}

 			// Cancels coil-down step 1 when the intercept keeps falling past the next line down.
 			if (LinRegIntercept1[1] < RegressionChannel2.Lower[1] && LinRegIntercept1[0] < RegressionChannel1.Lower[0] && Slowbottomingpreventerstep1 == true || LinRegIntercept1[1] < RegressionChannel2.Middle[1] && LinRegIntercept1[0] < RegressionChannel2.Lower[0] && Slowbottomingpreventerstep1 == true && LinRegIntercept1[1] > RegressionChannel2.Lower[1])
			{
				Slowbottomingpreventerstep1 = false;
				ImperfectSynthesizedShortWhenHistoricalTradesExcludedForCoilUse = false;
			}
						
#region ENTERING TRADES,

			
			// Long entry: armed long, the bar's low dipped under the outer upper line, the
			// intercept is inside the outer channel and falling, and the close is above the outer
			// lower line. Example: upper 105, lower 95, intercept 103 after 104, low 102.5 and
			// close 103.5 all qualify. The signal fires on every bar that meets these conditions.
			if (LongTrades == true && LRISwitchTrueWhenAboveRG == true && Low[0] < RegressionChannel1.Upper[0] && LinRegIntercept1[0] < RegressionChannel1.Upper[0] && LinRegIntercept1[0] > RegressionChannel1.Lower[0] && LinRegIntercept1[0] < LinRegIntercept1[1] && Close[0] > RegressionChannel1.Lower[0])
			{
				Draw.Text(this, "Trender Text_8 " + Convert.ToString(CurrentBars[0]), "L8", 0, High[0] + 60 * TickSize);
				// Historical bars with trades disallowed send no order, but they mark a long for
				// the coil limiter.
				if (State == State.Historical)
				{
					if (DisallowHistoricalTrades== true)
					{
						ImperfectSynthesizedLongWhenHistoricalTradesExcludedForCoilUse = true;
					}
				}
				
				// Reduces to this: any realtime bar may trade, and a historical bar may trade only
				// when DisallowHistoricalTrades is false. Other states never trade.
				if ((State == State.Historical && !DisallowHistoricalTrades == true) || (State == State.Realtime && !DisallowHistoricalTrades == true) || (State == State.Realtime && DisallowHistoricalTrades == true))
				{
					// A second breakout blocks the entry until the intercept reaches the outer
					// middle.
					if (If2ndYLBreakoutDisallowLongsUntilYLtouchesMid == false || (If2ndYLBreakoutDisallowLongsUntilYLtouchesMid == true && LRISecondBreakoutLimiterACTUALSwitch == false)) 
					{
						// LastBlockedEntryBar holds the last bar index that may not trade; the
						// next entry needs CurrentBar strictly past it. Example: an entry on bar 500
						// with a wait of 3 stores 503, so bar 504 is the earliest next entry.
						if (WaitXbarsBetweenExecutions == 0 || (WaitXbarsBetweenExecutions > 0 && LastBlockedEntryBar < CurrentBar))
						{
							// Set by the chart buttons. It stops only new entries and leaves the
							// open position and its exits untouched.
							if (Button12SuspendTrading == false)
							{
							
								// The quantity comes from the strategy's DefaultQuantity. The
								// signal name must match the one used in SetProfitTarget and
								// SetStopLoss for the exits to attach.
								EnterLong(Convert.ToInt32(DefaultQuantity), "TrenderL" + TradeNameAppend.ToString());
								
								if (WaitXbarsBetweenExecutions > 0)
								{
									LastBlockedEntryBar = CurrentBar + WaitXbarsBetweenExecutions;

								}
							}	
						}
					}	
				}
				// Labels bars where a long signal was blocked by the second-breakout rule.
				if (If2ndYLBreakoutDisallowLongsUntilYLtouchesMid == true && LRISecondBreakoutLimiterACTUALSwitch == true)
				{
					Draw.Text(this, "Trender Text_SBOL " + Convert.ToString(CurrentBars[0]), "SBOL", 0, High[0] + 100 * TickSize);
				}
				
			} 
			
			// Short entry, mirrored: armed short, the bar's high reached above the outer lower
			// line, the intercept is inside and rising, and the close is below the outer upper
			// line.
			if (ShortTrades == true && LRISwitchTrueWhenBelowRG == true && High[0] > RegressionChannel1.Lower[0] && LinRegIntercept1[0] > RegressionChannel1.Lower[0] && LinRegIntercept1[0] < RegressionChannel1.Upper[0] && LinRegIntercept1[0] > LinRegIntercept1[1] && Close[0] < RegressionChannel1.Upper[0])
			{
				Draw.Text(this, "Trender Text_9 " + Convert.ToString(CurrentBars[0]), "S9", 0, Low[0] + (-60 * TickSize));	
				if (State == State.Historical)
				{
					if (DisallowHistoricalTrades== true)
					{
						ImperfectSynthesizedShortWhenHistoricalTradesExcludedForCoilUse = true;
					}
				}	
				
				// Same state gating as the long side.
				if ((State == State.Historical && !DisallowHistoricalTrades == true) || (State == State.Realtime && !DisallowHistoricalTrades == true) || (State == State.Realtime && DisallowHistoricalTrades == true))
				{
					if (If2ndYLIDipDisallowShortsUntilYLItouchesMid == false || (If2ndYLIDipDisallowShortsUntilYLItouchesMid == true && LRISecondDipLimiterACTUALSwitch == false))
					{
						if (WaitXbarsBetweenExecutions == 0 || (WaitXbarsBetweenExecutions > 0 && LastBlockedEntryBar < CurrentBar))
						{
							if (Button12SuspendTrading == false)
							{
								// The signal name must match the short exits registered in
								// DataLoaded.
								EnterShort(Convert.ToInt32(DefaultQuantity), "STrender" + TradeNameAppend.ToString());
							
                        		if (WaitXbarsBetweenExecutions > 0)
								{
									LastBlockedEntryBar = CurrentBar + WaitXbarsBetweenExecutions;
								}
							}
						}	
					}
				}
				
				// Labels bars where a short signal was blocked by the second-dip rule.
				if (If2ndYLIDipDisallowShortsUntilYLItouchesMid == true && LRISecondDipLimiterACTUALSwitch == true)
				{
					Draw.Text(this, "Trender Text_SDL " + Convert.ToString(CurrentBars[0]), "SDL", 0, Low[0] + (-100 * TickSize));
				}
			}
#endregion
		}

		/// <summary>
		/// Refreshes the bottom-left label on every position change. It reads the strategy's
		/// Position rather than the callback arguments.
		/// </summary>
		protected override void OnPositionUpdate(Position position, double averagePrice, int quantity, MarketPosition marketPosition)
		{
            Draw.TextFixed(this, "Trender Fixed text_1", "Trend Builder " + "Position " + Convert.ToString(Position.Quantity) + " " + Convert.ToString(Position.MarketPosition) + ". Average: " + Convert.ToString(Position.AveragePrice) + "     Trade Name Append Text: " + TradeNameAppend.ToString(), TextPosition.BottomLeft);
			if (StopTicks == 0)
			{
                Draw.TextFixed(this, "Trender Fixed text_printoncenostopset", "No Stoploss Set", TextPosition.BottomRight);
			}

		}
		#region Properties
        /// <summary>
        /// Suffix added to both signal names. Changing it changes which exits attach, so it must
        /// stay the same for a running strategy.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name="TradeNameAppend", Order=6, GroupName="1. Standard Settings")]
        public string TradeNameAppend
        { get; set; }
		
		[Display(Name="LongTrades", Order=10, GroupName="1. Standard Settings")]
		[NinjaScriptProperty]
		public bool LongTrades
		{ get; set; }

		[NinjaScriptProperty]
		[Display(Name="ShortTrades", Order=20, GroupName="1. Standard Settings")]
		public bool ShortTrades
		{ get; set; }
				
		/// <summary>
		/// Profit target distance in ticks, at least 1.
		/// </summary>
		[NinjaScriptProperty]
		[Range(1, int.MaxValue)]
		[Display(Name="TargetTicks", Order=30, GroupName="1. Standard Settings")]
		public int TargetTicks
		{ get; set; }

		/// <summary>
		/// Stop distance in ticks. 0 disables the stop and shows the "No Stoploss Set" label.
		/// </summary>
		[Display(Name="StopTicks", Order=35, GroupName="1. Standard Settings")]
		[NinjaScriptProperty]
		[Range(0, int.MaxValue)]
		public int StopTicks
		{ get; set; }
	
		[NinjaScriptProperty]
		[Display(Name="UseCoilLimiterForLongs", Order=40, GroupName="1. Standard Settings")]
		public bool UseCoilLimiterForLongs
		{ get; set; }
				
		[NinjaScriptProperty]
		[Display(Name="UseCoilLimiterForShorts", Order=50, GroupName="1. Standard Settings")]
		public bool UseCoilLimiterForShorts
		{ get; set; }

		/// <summary>
		/// Enables the second-breakout block on longs.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name="If2ndYLBreakoutDisallowLongsUntilYLtouchesMid", Order=60, GroupName="2. Advanced Use")]
		public bool If2ndYLBreakoutDisallowLongsUntilYLtouchesMid
		{ get; set; }

		[NinjaScriptProperty]
		[Display(Name="If2ndYLIDipDisallowShortsUntilYLItouchesMid", Order=70, GroupName="2. Advanced Use")]
		public bool If2ndYLIDipDisallowShortsUntilYLItouchesMid
		{ get; set; }
				
		/// <summary>
		/// Minimum bars between entries, with 0 meaning no spacing. A negative value fails both
		/// tests in the entry gate, so no entry is sent.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name="WaitXbarsBetweenExecutions", Order=80, GroupName="2. Advanced Use")]
		public int WaitXbarsBetweenExecutions
		{ get; set; }

		/// <summary>
		/// When true, historical bars send no orders and only set the historical coil flags.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name="DisallowHistoricalTrades", Order=90, GroupName="1. Standard Settings")]
		public bool DisallowHistoricalTrades
		{ get; set; }
		
		#endregion

		#region ButtonMethods
        /// <summary>
        /// Buttons 1 and 3 both suspend, and buttons 2 and 4 both resume. ForceRefresh redraws the
        /// chart so the centered label appears right away. The flag itself is read on the next bar
        /// close.
        /// </summary>
        protected void Button1Click(object sender, RoutedEventArgs e)
        {
					Draw.TextFixed(this, "infobox", "Trading Suspended", NinjaTrader.NinjaScript.DrawingTools.TextPosition.Center, Brushes.Green, new SimpleFont("Arial", 25), Brushes.Transparent, Brushes.Transparent, 100);
			
			
			Button12SuspendTrading = true;
			ForceRefresh(); 

        }

        protected void Button2Click(object sender, RoutedEventArgs e)
        {
		
				Draw.TextFixed(this, "infobox", "Trading Resumed", NinjaTrader.NinjaScript.DrawingTools.TextPosition.Center, Brushes.DarkRed, new SimpleFont("Arial", 25), Brushes.Transparent, Brushes.Transparent, 100);
			
			Button12SuspendTrading = false;
			ForceRefresh();        }
			


        protected void Button3Click(object sender, RoutedEventArgs e)
        {
		
					Draw.TextFixed(this, "infobox", "Trading Suspended", NinjaTrader.NinjaScript.DrawingTools.TextPosition.Center, Brushes.Green, new SimpleFont("Arial", 25), Brushes.Transparent, Brushes.Transparent, 100);
					
			Button12SuspendTrading = true;
			ForceRefresh();           

        }

        protected void Button4Click(object sender, RoutedEventArgs e)
        {
		
				Draw.TextFixed(this, "infobox", "Trading Resumed", NinjaTrader.NinjaScript.DrawingTools.TextPosition.Center, Brushes.DarkRed, new SimpleFont("Arial", 25), Brushes.Transparent, Brushes.Transparent, 100);
					
			Button12SuspendTrading = false;
			ForceRefresh();
        }

		/// <summary>
		/// Written by the button handlers on the UI thread and read by OnBarUpdate before each
		/// entry.
		/// </summary>
		public bool Button12SuspendTrading 			= false;

		#endregion ButtonMethods
		
		#region TraderButtonsControllerCode
        /// <summary>
        /// Does nothing unless the panel is inserted, so repeated calls are harmless. It takes the
        /// two button grids and their added rows back out of the Chart Trader grids.
        /// </summary>
        protected void RemoveWPFControls()
        {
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

            panelActive = false;
        }
		#endregion

		#region TraderButtons

        /// <summary>
        /// Rows and grids added to the Chart Trader. They are kept so the exact same objects can be
        /// removed later.
        /// </summary>
        private RowDefinition addedRow1, addedRow2;
        private ChartTab chartTab;
        private Chart chartWindow;
        private Grid chartTraderGrid;
        private Grid chartTraderButtonsGrid;
        private Grid lowerButtonsGrid;
        private Grid upperButtonsGrid;
        private Button[] buttonsArray;
        /// <summary>
        /// True while the button rows are inserted. It makes insert and remove idempotent.
        /// </summary>
        private bool panelActive;
        private TabItem tabItem;

        /// <summary>
        /// Runs on the chart dispatcher. It returns early when the chart window cannot be found and
        /// does nothing else in that case.
        /// </summary>
        protected void CreateWPFControls()
        {
            chartWindow = Window.GetWindow(ChartControl.Parent) as NinjaTrader.Gui.Chart.Chart;
            
            if (chartWindow == null)
                return;

            // The Chart Trader content grid holds the platform's button grid as its first child.
            // The upper pair goes inside that grid, and the lower pair goes into the outer grid.
            chartTraderGrid = (chartWindow.FindFirst("ChartWindowChartTraderControl") as ChartTrader).Content as Grid;
            chartTraderButtonsGrid = chartTraderGrid.Children[0] as Grid;

            upperButtonsGrid = new Grid();

            // Three columns: a button, a gap the width of the shared MarginBase resource, and a
            // button.
            Grid.SetColumnSpan(upperButtonsGrid, 3);

            upperButtonsGrid.ColumnDefinitions.Add(new ColumnDefinition());
            upperButtonsGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength((double)Application.Current.FindResource("MarginBase")) });
            upperButtonsGrid.ColumnDefinitions.Add(new ColumnDefinition());

            lowerButtonsGrid = new Grid();
            Grid.SetColumnSpan(lowerButtonsGrid, 4);

            lowerButtonsGrid.ColumnDefinitions.Add(new ColumnDefinition());
            lowerButtonsGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength((double)Application.Current.FindResource("MarginBase")) });
            lowerButtonsGrid.ColumnDefinitions.Add(new ColumnDefinition());

            // The two rows hold the upper and lower button pairs.
            addedRow1 = new RowDefinition { Height = new GridLength(31) };
            addedRow2 = new RowDefinition { Height = new GridLength(40) };

            // Reuses the platform's entry-button style so the buttons match the Chart Trader.
            var style   = Application.Current.FindResource("BasicEntryButton") as Style;
            buttonsArray = new Button[4];

            int i = 0;
            // The first pass creates all four buttons. The gray styling applies only to indexes 1
            // and 2, where i % 3 is not 0.
            for (i = 0; i < 4; i++)
            {
				if (i == 0)
				{
                 buttonsArray[0] = new Button
                 {
                     Content = "Suspend",
                     Height = 30,
                     Margin = new Thickness(0, 0, 0, 0),
                     Padding = new Thickness(0, 0, 0, 0),
                     Style = style
                 };
                 buttonsArray[1] = new Button
                 {
                     Content = "Resume",
                     Height = 30,
                     Margin = new Thickness(0, 0, 0, 0),
                     Padding = new Thickness(0, 0, 0, 0),
                     Style = style
                 };
                 buttonsArray[2] = new Button
                 {
                     Content = "Suspend",
                     Height = 30,
                     Margin = new Thickness(0, 0, 0, 0),
                     Padding = new Thickness(0, 0, 0, 0),
                     Style = style
                 };
                 buttonsArray[3] = new Button
                 {
                     Content = "Resume",
                     Height = 30,
                     Margin = new Thickness(0, 0, 0, 0),
                     Padding = new Thickness(0, 0, 0, 0),
                     Style = style
                 };
				}

				if (i % 3 != 0)
				{
					buttonsArray[i].Background = Brushes.Gray;
					buttonsArray[i].BorderBrush = Brushes.DimGray;
				}				
            }
			
				buttonsArray[0].Click += new RoutedEventHandler(Button1Click);
				buttonsArray[1].Click += new RoutedEventHandler(Button2Click);
				buttonsArray[2].Click += new RoutedEventHandler(Button3Click);
				buttonsArray[3].Click += new RoutedEventHandler(Button4Click);



            // Buttons 1 and 3 go to column 2. Buttons 0 and 2 sit in column 0, with button 0
            // relying on the default.
            for (i = 1; i < 2; i++)
                Grid.SetColumn(buttonsArray[i], 2);

            for (i = 2; i < 3; i++)
                Grid.SetColumn(buttonsArray[i], 0);

            for (i = 3; i < 4; i++)
                Grid.SetColumn(buttonsArray[i], 2);

            // The upper grid gets Suspend and Resume at indexes 0 and 1, and the lower grid gets
            // indexes 2 and 3.
            for (i = 0; i < 2; i++)
                upperButtonsGrid.Children.Add(buttonsArray[i]);

            for (i = 2; i < 4; i++)
                lowerButtonsGrid.Children.Add(buttonsArray[i]);

            // Inserts the buttons only if this chart's tab is the selected one. The tab handler
            // handles later switches.
            if (TabSelected())
                InsertWPFControls();

            chartWindow.MainTabControl.SelectionChanged += TabChangedHandler;
        }
		
        /// <summary>
        /// Detaches the tab handler and the click handlers before removing the rows, so no
        /// callbacks reach a terminated strategy.
        /// </summary>
        public void DisposeWPFControls()
        {
            if (chartWindow != null)
				chartWindow.MainTabControl.SelectionChanged -= TabChangedHandler;
				
            if (buttonsArray != null && buttonsArray[0] != null)
				buttonsArray[0].Click -= Button1Click;
            if (buttonsArray != null && buttonsArray[1] != null)
				buttonsArray[1].Click -= Button2Click;
            if (buttonsArray != null && buttonsArray[2] != null)
				buttonsArray[2].Click -= Button3Click;
            if (buttonsArray != null && buttonsArray[3] != null)
				buttonsArray[3].Click -= Button4Click;

			RemoveWPFControls();
        }

        /// <summary>
        /// Appends a row to each grid and places the button grid in that last row. Example: with 5
        /// existing rows, the new row gets index 5.
        /// </summary>
        public void InsertWPFControls()
        {
            if (panelActive)
			    return;

            chartTraderButtonsGrid.RowDefinitions.Add(addedRow1);
            Grid.SetRow(upperButtonsGrid, chartTraderButtonsGrid.RowDefinitions.Count - 1);
            chartTraderButtonsGrid.Children.Add(upperButtonsGrid);

            chartTraderGrid.RowDefinitions.Add(addedRow2);
            Grid.SetRow(lowerButtonsGrid, chartTraderGrid.RowDefinitions.Count - 1);
            chartTraderGrid.Children.Add(lowerButtonsGrid);

            panelActive = true;
        }

		#endregion TraderButtons

        /// <summary>
        /// Shows the buttons when this chart's tab becomes selected and removes them when another
        /// tab is chosen. Events without a ChartTab are ignored.
        /// </summary>
        private void TabChangedHandler(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count <= 0)
                return;

            tabItem = e.AddedItems[0] as TabItem;

            if (tabItem == null)
                return;

            chartTab = tabItem.Content as ChartTab;

            if (chartTab == null)
                return;

            if (TabSelected())
            {
                InsertWPFControls();
            }
            else
                RemoveWPFControls();
        }
        /// <summary>
        /// Scans the chart window's tabs for the one showing this strategy's ChartControl, and
        /// returns true only if that tab is the selected one.
        /// </summary>
        private bool TabSelected()
        {
            bool found = false;

            foreach (TabItem tab in chartWindow.MainTabControl.Items)
            {
                if ((tab.Content as ChartTab).ChartControl == ChartControl && tab == chartWindow.MainTabControl.SelectedItem)
                {
                    found = true;
                }
            }

            return found;
        }
    }
}
