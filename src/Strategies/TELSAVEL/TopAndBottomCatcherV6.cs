/*
 * Runs a NinjaTrader strategy that trades reversals at the edges of a 144-bar regression channel,
 * once per completed bar. OnBarUpdate plots the channel bands and checks a multi-bar pattern
 * beyond the outer band. When the pattern appears it enters against the move, then adjusts that
 * position's profit target and stop on later bars from shared state fields. Three modes (standard,
 * "yellow" and "engulf"), chosen by two switches, use the same state fields but differ in trigger,
 * signal names and target. OnExecutionUpdate watches fills and, once the position is flat, resets
 * the per-direction state so a new trigger can fire; BypassOnExecUpdate holds off that reset while
 * a reversal changes sides.
 */
#region Using declarations
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using System.Xml.Serialization;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;
using NinjaTrader.Gui.SuperDom;
using NinjaTrader.Gui.Tools;
using NinjaTrader.NinjaScript;
using NinjaTrader.Core.FloatingPoint;
using NinjaTrader.NinjaScript.Indicators;
using NinjaTrader.NinjaScript.DrawingTools;
#endregion

//This namespace holds Strategies in this folder and is required. Do not change it. 
namespace NinjaTrader.NinjaScript.Strategies.TELSAVEL
{
	/// <summary>
	/// Per-direction state comes in mirrored pairs. The short side keeps a running maximum that
	/// starts from 0, and the long side keeps a running minimum that starts from the 1000000
	/// sentinel. Each side's "in regime" flag blocks a new trigger until a reversal or the flat
	/// reset in OnExecutionUpdate clears it.
	/// </summary>
	public class TopAndBottomCatcherV6 : Strategy
	{
		private string	atmStrategyId				
				= string.Empty;
		private string	orderId						
				= string.Empty;
		private bool	isAtmStrategyCreated	
				= false;
		private bool	LRISwitchTrueWhenAboveRG;
		private bool	LRISwitchTrueWhenBelowRG;
		private bool 	Donotrunsetequaltotruebecausealwaysfalse;
		private int 	Barcount0;
		private bool 	Slowtoppingpreventerstep1;
		private bool 	Slowbottomingpreventerstep1;
		private int 	Barcount1;
		private int 	Barcount2;
		private int 	Barcount3;
		private int 	Barcount4;
		private int 	Barcount5;
		private int 	Barcount6;
		private int 	LRISecondDipLimiterONWATCHSwitch;
		private int 	LRISecondBreakoutLimiterONWATCHSwitch;
		private bool	LRISecondBreakoutLimiterACTUALSwitch;
		private bool	LRISecondDipLimiterACTUALSwitch;
		private int 	LastBlockedEntryBar;

		/// <summary>
		/// Set on every short entry and cleared by a reversal to long or by the flat reset. While
		/// it is true no new short trigger is checked, and the three-bar step restores the target
		/// instead of re-entering.
		/// </summary>
		private bool 	InShortingRegimine;
		/// <summary>
		/// Close of the bar the short was entered on. It serves as the break-even stop price, as
		/// the target during a violation and as the line between winning and losing. 0 means no
		/// short state, which the flat reset tests with "&gt; 0".
		/// </summary>
		private double 	ShortTargetChangeToLocation;
		/// <summary>
		/// Used in engulf mode only: the entry close minus the two signal bars' bodies. For
		/// example, a close of 98.90 with bodies of 0.50 and 0.50 gives 97.90. The three-bar
		/// restore moves the target back here.
		/// </summary>
		private double 	ShortTargetOriginalLocation;
		/// <summary>
		/// Highest open or close among the five bars ending at the short entry bar, built as a
		/// running maximum from 0. A later close above it counts as a violation of the run.
		/// </summary>
		private double 	TrackingBarProgressUp;
		/// <summary>
		/// Bar index at which the short violation was seen. The restore or re-entry step fires
		/// exactly three bars later; a violation on bar 600 acts on bar 603.
		/// </summary>
		private int 	ShortSequenceViolatingBar;
		/// <summary>
		/// Lets the short violation step run once per position. The reversal to long and the flat
		/// reset clear it.
		/// </summary>
		private bool	changedisable;

		/// <summary>
		/// Long-side mirror of InShortingRegimine. It is set on every long entry and cleared by a
		/// reversal to short or by the flat reset.
		/// </summary>
		private bool 	InBuyingRegimine;
		/// <summary>
		/// Close of the long entry bar. 1000000 is its "no value" sentinel, which the flat reset in
		/// OnExecutionUpdate compares against.
		/// </summary>
		private	double	LongTargetChangeToLocation;
		/// <summary>
		/// Used in engulf mode only: the entry close plus the two signal bars' bodies. For example,
		/// a close of 101.00 with bodies of 0.25 and 0.75 gives 102.00.
		/// </summary>
		private double 	LongTargetOriginalLocation;
		/// <summary>
		/// Lowest open or close among the five bars ending at the long entry. It is a running
		/// minimum starting from 1000000, so any price below that replaces the start value.
		/// </summary>
		private double 	TrackingBarProgressDown;
		/// <summary>
		/// Bar index of the long-side violation. It drives the same three-bar restore or re-entry
		/// as the short side.
		/// </summary>
		private int 	LongSequenceViolatingBar;
		/// <summary>
		/// Lets the long violation step run once per position. It is cleared by the reversal to
		/// short and by the flat reset.
		/// </summary>
		private bool	changeLongdisable;
		/// <summary>
		/// Makes the short "red" target move, which applies while losing but past the middle line,
		/// happen only once per position. The reversal and flat resets clear it.
		/// </summary>
		private bool 	InRedShortTargetMoveRunOnce;
		/// <summary>
		/// Long counterpart of the once-only red target move flag.
		/// </summary>
		private bool 	InRedLongTargetMoveRunOnce;
		/// <summary>
		/// Lets the position text be drawn once during historical processing. After that,
		/// OnExecutionUpdate redraws the same tag on fills.
		/// </summary>
		private bool	RunonceA;
		/// <summary>
		/// Lets the direction label in the top-right corner be drawn once.
		/// </summary>
		private bool	Runonce2;
		/// <summary>
		/// While true, fills that leave the position flat do not reset state in OnExecutionUpdate.
		/// It is set just before a reversal exit. It is cleared by a violation step or by any fill
		/// that leaves a position open.
		/// </summary>
		private bool 	BypassOnExecUpdate;
		/// <summary>
		/// Yellow mode: true from a violation until the three-bar step. During that window the
		/// short target stops following the middle line.
		/// </summary>
		private bool 	YellowOrdinaryShortTargetChangeDisabled;
		/// <summary>
		/// Yellow mode long counterpart: it pauses the middle-line follow between a long violation
		/// and the three-bar step.
		/// </summary>
		private bool	YellowOrdinaryLongTargetChangeDisabled;
	
		/// <summary>
		/// Engulf mode flags: set true at a violation, and back to false at the three-bar step or
		/// on a new engulf entry.
		/// </summary>
		private bool	EngulfOrdinaryShortTargetChangeDisabled;
		private bool	EngulfOrdinaryLongTargetChangeDisabled;
		private LinReg					LinReg1;
		private LinRegIntercept			LinRegIntercept1;
		/// <summary>
		/// Both channels use 144 bars. RegressionChannel1 is width 2 and RegressionChannel2 is
		/// width 1, so throughout the code the bands of "1" are the outer ones and those of "2" the
		/// inner ones.
		/// </summary>
		private RegressionChannel		RegressionChannel1;
		private RegressionChannel		RegressionChannel2;

		
		public TopAndBottomCatcherV6()
		{
			// The license call runs when the strategy object is built. Its last argument is a
			// condition that is true for every master instrument type except stock.
			VendorLicense("PrisaLia", "TopAndBottomCatcher", "http://zenralia.example", "contact@zenralia.example", () => Instrument.MasterInstrument.InstrumentType != Cbi.InstrumentType.Stock);
		}

		/// <summary>
		/// Sets defaults and plots first. Then, once data is loaded, it creates the indicators and
		/// registers fixed tick targets and stops for all six signal names when those settings are
		/// above zero.
		/// </summary>
		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				Description									= @"TopAndBottomCatcherV6: v5 to change to new order system ( think I missed doing that and already created v6 for the ordername append) ";
				Name										= "TopAndBottomCatcherV6";
				// With bar-close calculation, index [0] in every rule is the last completed bar
				// and each check runs once per bar.
				Calculate									= Calculate.OnBarClose;
				EntriesPerDirection							= 1;
				EntryHandling								= EntryHandling.AllEntries;
				IsExitOnSessionCloseStrategy				= false;
				ExitOnSessionCloseSeconds					= 30;
				IsFillLimitOnTouch							= false;
				MaximumBarsLookBack							= MaximumBarsLookBack.Infinite;
				OrderFillResolution							= OrderFillResolution.High;
				Slippage									= 0;
				StartBehavior								= StartBehavior.WaitUntilFlat;
				TimeInForce									= TimeInForce.Gtc;
				TraceOrders									= false;
				RealtimeErrorHandling						= RealtimeErrorHandling.StopCancelClose;
				// Each entry execution gets its own stop and target orders, priced from the values
				// last set for its signal name.
				StopTargetHandling							= StopTargetHandling.PerEntryExecution;
				BarsRequiredToTrade							= 20;
				IsInstantiatedOnEachOptimizationIteration	= true;
				
				// Properties not assigned here start false, including both bonus-trade switches
				// and TargetToLowerBandAfterAnyClosePastMidLineAndWhileRed, so standard mode is
				// the default.
				LongTrades									= true;
				ShortTrades									= true;
				TargetTicksOPTIONALOrLeaveAsZeroForBuiltInTargeting	= 0;
				StopTicks									= 0;
			    LRISwitchTrueWhenAboveRG = false;
				LRISwitchTrueWhenBelowRG =	false;
				Donotrunsetequaltotruebecausealwaysfalse = false;
				Barcount0 = 0;
				Slowtoppingpreventerstep1 = false;
				Slowbottomingpreventerstep1 = false;
				LastBlockedEntryBar = 0;
				
				changedisable = false;
				changeLongdisable = false;
				// The long-side sentinels must start at 1000000 so the running minimum and the
				// flat-reset test work on the first trade. The short-side fields rely on their
				// default of 0.
				LongTargetChangeToLocation = 1000000;
				TrackingBarProgressDown = 1000000;
				//Default Setting Use
				EntriesPerDirectionENTER1to5					= 1;
				RunonceA = false;
				Runonce2 = false;
				AddYellowLineIntegrationLimiter					= true;
				StopToBreakEvenAfterAnyClosePastMidLineAndWhileGreen			= true;
				DisallowHistoricalTrades						= true;
				
				// StopTicks is assigned twice in this block; the later value of 800 is the default
				// that takes effect.
				StopTicks										= 800;
				TradeNameAppend									= ".AppendTextHere";
				DisallowHistoricalTrades						= true;	

				// Six plots, filled on every bar in OnBarUpdate in this order: outer middle, outer
				// lower, outer upper, inner lower, inner upper, and the 14-bar intercept.
				AddPlot(Brushes.OrangeRed, "PlotA");
				AddPlot(Brushes.OrangeRed, "PlotB");
				AddPlot(Brushes.OrangeRed, "PlotC");
				AddPlot(Brushes.LightGray, "PlotD");
				AddPlot(Brushes.LightGray, "PlotE");
				AddPlot(Brushes.Yellow, "PlotF");
			
			}
			else if (State == State.Configure)
			{
				
			}
			else if (State == State.Historical)
			{

			}
			else if (State == State.DataLoaded)
			{
				// LinRegIntercept1 covers 14 bars. Its value four bars back is the "yellow line"
				// test that separates the standard and yellow triggers.
				LinReg1						= LinReg(Close, 144);
				LinRegIntercept1			= LinRegIntercept(Close, 14);
				RegressionChannel1			= RegressionChannel(Close, 144, 2);
				RegressionChannel2			= RegressionChannel(Close, 144, 1);
				// A fixed tick target is registered once here for all six names. When this setting
				// is 0, each entry instead sets a price target just before it is submitted.
				if 	(TargetTicksOPTIONALOrLeaveAsZeroForBuiltInTargeting	> 0)
				{
					// Standard signal names carry TradeNameAppend and the bonus names do not.
					// Every string here must match the names used in the EnterLong, EnterShort and
					// exit calls.
					SetProfitTarget("TopAndBottomCatcherL" + TradeNameAppend, CalculationMode.Ticks, TargetTicksOPTIONALOrLeaveAsZeroForBuiltInTargeting, true);
					SetProfitTarget("TopAndBottomCatcherS" + TradeNameAppend, CalculationMode.Ticks, TargetTicksOPTIONALOrLeaveAsZeroForBuiltInTargeting, true);
					SetProfitTarget("YellowTradeL", CalculationMode.Ticks, TargetTicksOPTIONALOrLeaveAsZeroForBuiltInTargeting, true);
					SetProfitTarget("YellowTradeS", CalculationMode.Ticks, TargetTicksOPTIONALOrLeaveAsZeroForBuiltInTargeting, true);
					SetProfitTarget("EngulfBonusTradeL", CalculationMode.Ticks, TargetTicksOPTIONALOrLeaveAsZeroForBuiltInTargeting, true);
					SetProfitTarget("EngulfBonusTradeS", CalculationMode.Ticks, TargetTicksOPTIONALOrLeaveAsZeroForBuiltInTargeting, true);
				}
					
				// With StopTicks at 0 no stop is registered here, and OnBarUpdate shows "No
				// Stoploss Set".
				if 	(StopTicks	> 0)
					{
					SetStopLoss("TopAndBottomCatcherL" + TradeNameAppend, CalculationMode.Ticks, StopTicks, false);
					SetStopLoss("TopAndBottomCatcherS" + TradeNameAppend, CalculationMode.Ticks, StopTicks, false);
					SetStopLoss("YellowTradeL", CalculationMode.Ticks, StopTicks, false);
					SetStopLoss("YellowTradeS", CalculationMode.Ticks, StopTicks, false);
					SetStopLoss("EngulfBonusTradeL", CalculationMode.Ticks, StopTicks, false);
					SetStopLoss("EngulfBonusTradeS", CalculationMode.Ticks, StopTicks, false);
					}
				
			}
			else if (State == State.Realtime)
			{

			}
			else if (State == State.Terminated)
			{	
				
			}
		}

		
		/// <summary>
		/// Plots the channel and draws status text, then runs one of three mode blocks chosen by
		/// the two bonus switches. Each block has a short side and a long side with the same steps:
		/// trigger and entry, violation, three-bar restore or re-entry, break-even stop, and the
		/// once-only red target move.
		/// </summary>
		protected override void OnBarUpdate()
		{
			
		 // Only the primary series drives plots and trading.
		 if (BarsInProgress !=	0) return;
			
		 // Waits for 144 bars so the 144-period regressions have a full window. The trade blocks
		 // also require CurrentBar > 144, so plots start on bar 144 and trading on bar 145.
		 if (CurrentBars[0]	<	144)	return;
			
		  // PlotA to PlotC show the outer channel (middle, lower, upper), PlotD and PlotE the
		  // inner lower and upper bands, and PlotF the intercept.
		  Values[0][0]	= 	RegressionChannel1.Middle[0];
		  Values[1][0]	= 	RegressionChannel1.Lower[0];
		  Values[2][0]	= 	RegressionChannel1.Upper[0];
		  Values[3][0]	= 	RegressionChannel2.Lower[0];
		  Values[4][0]	= 	RegressionChannel2.Upper[0];
		  Values[5][0]	= 	LinRegIntercept1[0];
		 //Title text display
		  if (StopTicks	==0)		Draw.TextFixed(this, "Trender Fixed text_printoncenostopset" , "No Stoploss Set" , TextPosition.BottomRight);
		  // Only one of the three label cases can match. If both directions are off, no label is
		  // drawn and Runonce2 stays false.
		  if (ShortTrades && LongTrades	&& Runonce2==false)
		  {
			  Draw.TextFixed(this, "Trender Fixed text_printoncenostopset2" , "Set to take Longs and Shorts" , TextPosition.TopRight);
			  Runonce2 = true;
		  }
		  if (!ShortTrades && LongTrades && Runonce2==false)
		  {
			  Draw.TextFixed(this, "Trender Fixed text_printoncenostopset2" , "Set to take Longs Only" , TextPosition.TopRight);
			  Runonce2 = true;
		  }
		  if (ShortTrades && !LongTrades && Runonce2==false)
		  {
			  Draw.TextFixed(this, "Trender Fixed text_printoncenostopset2" , "Set to take Shorts Only" , TextPosition.TopRight);
			  Runonce2 = true;
		  }
			
		// The position line appears here only while historical trades are disallowed. Fills later
		// redraw it under the same tag.
		if	(DisallowHistoricalTrades == true && State	== State.Historical && RunonceA == false)	
		{
			Draw.TextFixed(this, "Trender Fixed text_1","Top & Bottom Catcher Position " + Convert.ToString(Position.Quantity) + " "+ Convert.ToString(Position.MarketPosition) +". Average: "+ Convert.ToString(Position.AveragePrice) + "     Trade Name Append Text: " + TradeNameAppend , TextPosition.BottomLeft); 
			RunonceA = true;	
		}
			
		// Standard mode needs both bonus switches off. The yellow and engulf blocks each need the
		// other switch off, so turning both on stops all entries.
		if	(TakeAltYellowTrade == false && TakeAltEngulfContinuationTrade == false ){
			// CurrentBar > 144 keeps every lookback up to [4] and every channel value on a full
			// window.
			if	(ShortTrades == true	&&	CurrentBar > 144)
			 {	
				// With DisallowHistoricalTrades on, only realtime bars may enter or adjust orders;
				// with it off, historical and realtime bars both may. Any other state fails both
				// parts.
				if	(
					 ((State	== State.Historical || State	== State.Realtime) && DisallowHistoricalTrades == false) 
				 	||
				 	 (State	== State.Realtime && DisallowHistoricalTrades == true) 
					)
				  {
					
					// Trigger code
					  if	(
					  
						  EntriesPerDirectionENTER1to5	>= 1	&&
					 		InShortingRegimine == false
					  	)
					  {
					    // Bar 4 must open or close below the outer upper band, so the run starts
					    // from a bar not yet wholly beyond it.
					    if	(	
			  				 	 Close[4]	< 	RegressionChannel1.Upper[4]	 ||
							 	 Open[4]	< 	RegressionChannel1.Upper[4]
							)	
							
					  {
			  			// The run must also meet these conditions. Bar 4 opened above the inner
			  			// upper band. Bars 3 to 0 each opened and closed above the outer upper
			  			// band. Bar 0's low also stayed above it, so the last bar lies entirely
			  			// outside the channel.
			  			if	(	//without LSI		
			  				 	Open[4] > RegressionChannel2.Upper[4]	&&
							 	               Close[3]		> RegressionChannel1.Upper[3]	&&
							 	               Open[3]		> RegressionChannel1.Upper[3]	&&
								               Close[2]		> RegressionChannel1.Upper[2]	&&
								               Open[2]		> RegressionChannel1.Upper[2]	&&
								               Close[1]		> RegressionChannel1.Upper[1]	&&
								               Open[1]		> RegressionChannel1.Upper[1]	&&
								               Close[0]		> RegressionChannel1.Upper[0]	&&
								               Open[0]		> RegressionChannel1.Upper[0]	&&
								               Low[0]		> RegressionChannel1.Upper[0]			
   				 				)			
							{
							// When the limiter is on, the 14-bar intercept four bars back must be
							// below the inner upper band. The yellow mode trigger requires the
							// opposite.
							if	(	AddYellowLineIntegrationLimiter == false ||
								(AddYellowLineIntegrationLimiter == true && 
								LinRegIntercept1[4] < RegressionChannel2.Upper[4]
								)
							)
							{
								
						// An open long is reversed: it is exited and its state cleared here before
						// the short goes in.
						if	(Position.MarketPosition == MarketPosition.Long	)
						 {
							 	// Without this flag, the flat fill from this exit would run the
							 	// flat reset and wipe the short state set below for the new entry.
							 	BypassOnExecUpdate = true;
							 	ExitLong("TopAndBottomCatcherL" + TradeNameAppend);	
							 	// Re-registers the tick stops for both standard names. This
							 	// replaces any price stop left at break-even by an earlier
							 	// position.
							 	SetStopLoss("TopAndBottomCatcherL" + TradeNameAppend, CalculationMode.Ticks, StopTicks, false);
							 	SetStopLoss("TopAndBottomCatcherS" + TradeNameAppend, CalculationMode.Ticks, StopTicks, false);
							 	InBuyingRegimine = false;
							    // Puts the long fields back to their sentinels so the running
							    // minimum and the flat-reset test start fresh.
							    LongTargetChangeToLocation = 1000000;
							    TrackingBarProgressDown = 1000000;
							    changeLongdisable = false;
							    InRedLongTargetMoveRunOnce = false;
							 }
						// The target is either the fixed tick distance or the outer lower band as
						// of this bar. The price is fixed when set and moves only when a later
						// step sets it again.
						if 	(TargetTicksOPTIONALOrLeaveAsZeroForBuiltInTargeting	> 0)
								SetProfitTarget("TopAndBottomCatcherS" + TradeNameAppend, CalculationMode.Ticks, TargetTicksOPTIONALOrLeaveAsZeroForBuiltInTargeting, true);
						if 	(TargetTicksOPTIONALOrLeaveAsZeroForBuiltInTargeting	== 0)
								SetProfitTarget("TopAndBottomCatcherS" + TradeNameAppend, CalculationMode.Price, RegressionChannel1.Lower[0], true);
							// Quantity comes from DefaultQuantity. EntriesPerDirection of 1 limits
							// this name to one open entry.
							EnterShort(Convert.ToInt32(DefaultQuantity),"TopAndBottomCatcherS" + TradeNameAppend);
						    // Takes the running maximum of opens and closes over bars 4 to 0.
						    // Starting from 0, if bar 2's close of 4510.25 is the highest body
						    // price, the value becomes 4510.25. The comparison starts from
						    // whatever value is left, which the flat reset sets to 0.
						    if (TrackingBarProgressUp < Close[4]) TrackingBarProgressUp = Close[4]; 
						    if (TrackingBarProgressUp < Open[4])  TrackingBarProgressUp = Open[4]; 
						    
						    if (TrackingBarProgressUp < Close[3]) TrackingBarProgressUp = Close[3]; 
						    if (TrackingBarProgressUp < Open[3])  TrackingBarProgressUp = Open[3]; 
						    
						    
						    if (TrackingBarProgressUp < Close[2]) TrackingBarProgressUp = Close[2]; 
						    if (TrackingBarProgressUp < Open[2])  TrackingBarProgressUp = Open[2]; 
						    
						    if (TrackingBarProgressUp < Close[1]) TrackingBarProgressUp = Close[1]; 
						    if (TrackingBarProgressUp < Open[1])  TrackingBarProgressUp = Open[1]; 
						    
						    if (TrackingBarProgressUp < Close[0]) TrackingBarProgressUp = Close[0]; 
						    if (TrackingBarProgressUp < Open[0])  TrackingBarProgressUp = Open[0]; 
						   				    
						    // The signal bar's close becomes the reference for break-even, winning
						    // and losing, and the violation target.
						    ShortTargetChangeToLocation = Close[0];
						    	InShortingRegimine = true;	

						
						}
						}
						}
					  }
					 // A violation is a close above the highest body of the entry run, handled
					 // once per position. Clearing the bypass lets the flat reset run if the
					 // tightened target fills, which in turn allows the three-bar re-entry.
					 if	( InShortingRegimine	== true &&
					  	Close[0]	> TrackingBarProgressUp &&
					  	changedisable	== false)
					    {
						BypassOnExecUpdate = false;
						ShortSequenceViolatingBar	= CurrentBars[0];
						// The price target is ShortTargetChangeToLocation, the close of the signal
						// bar, which after the squeeze lies below the current close, near where
						// the short was entered.
						SetProfitTarget("TopAndBottomCatcherS" + TradeNameAppend, CalculationMode.Price, ShortTargetChangeToLocation, true);
						    changedisable	=	true;

						
						// The tag includes the bar index, so each "1" marker stays on the chart.
						Draw.Text(this, "Trender Text_91s " + Convert.ToString(CurrentBars[0]),	"1",0,Low[0]+-60*TickSize);	 
						}
					 // Three bars after the violation, if the short is still on, the target goes
					 // back to the outer lower band at its current value.
					 if	( ShortSequenceViolatingBar + 3	== CurrentBars[0]	&&
					  	 InShortingRegimine == true
					    )
					    {
							   SetProfitTarget("TopAndBottomCatcherS" + TradeNameAppend, CalculationMode.Price, RegressionChannel1.Lower[0], true);
							   
							   Draw.Text(this, "Trender Text_92s " + Convert.ToString(CurrentBars[0]),	"2",0,Low[0]+-60*TickSize);	    
						     }
					 // InShortingRegimine is false here when the flat reset or a reversal to long
					 // has cleared it. The short is then re-entered without re-checking the
					 // trigger, with the target at the outer lower band.
					 if	( ShortSequenceViolatingBar + 3	== CurrentBars[0]	&&
					  	 InShortingRegimine == false
					    )
					    {
							  SetProfitTarget("TopAndBottomCatcherS" + TradeNameAppend,	CalculationMode.Price, RegressionChannel1.Lower[0], true);
							  EnterShort(Convert.ToInt32(DefaultQuantity),"TopAndBottomCatcherS"+ TradeNameAppend);
						    // After the flat reset the maximum starts again from 0, so it becomes
						    // this bar's five-bar body high.
						    if (TrackingBarProgressUp < Close[4]) TrackingBarProgressUp = Close[4]; 
						    if (TrackingBarProgressUp < Open[4])  TrackingBarProgressUp = Open[4]; 
						    
						    if (TrackingBarProgressUp < Close[3]) TrackingBarProgressUp = Close[3]; 
						    if (TrackingBarProgressUp < Open[3])  TrackingBarProgressUp = Open[3]; 
						    
						    
						    if (TrackingBarProgressUp < Close[2]) TrackingBarProgressUp = Close[2]; 
						    if (TrackingBarProgressUp < Open[2])  TrackingBarProgressUp = Open[2]; 
						    
						    if (TrackingBarProgressUp < Close[1]) TrackingBarProgressUp = Close[1]; 
						    if (TrackingBarProgressUp < Open[1])  TrackingBarProgressUp = Open[1]; 
						    
						    if (TrackingBarProgressUp < Close[0]) TrackingBarProgressUp = Close[0]; 
						    if (TrackingBarProgressUp < Open[0])  TrackingBarProgressUp = Open[0]; 
						   				    
						    	ShortTargetChangeToLocation = Close[0];
							   InShortingRegimine		= true;	
						     }
						// Break-even: while short, with the close at or below both the signal
						// close and the middle line, the stop is moved to the signal close, and
						// this repeats on every such bar. With entry close 4500.00, middle 4495.00
						// and close 4494.50, the stop goes to 4500.00.
						if	(StopToBreakEvenAfterAnyClosePastMidLineAndWhileGreen == true && 
							  Position.MarketPosition == MarketPosition.Short	&& 
							 	Close[0] <= ShortTargetChangeToLocation &&
						  		Close[0] <= RegressionChannel1.Middle[0])
						  {
							SetStopLoss("TopAndBottomCatcherS" + TradeNameAppend, CalculationMode.Price, ShortTargetChangeToLocation, false)	;
							Draw.Text(this, "Trender Text_93 " + Convert.ToString(CurrentBars[0]),"S.BE",0,Low[0]-60*TickSize);	
						  }
						// The red case: the short is losing against the signal close but price is
						// still at or below the middle line. The target moves once to the inner
						// lower band, which lies nearer than the outer lower band.
						if	(TargetToLowerBandAfterAnyClosePastMidLineAndWhileRed == true && 
							  Position.MarketPosition == MarketPosition.Short	&& 
							 	Close[0] > ShortTargetChangeToLocation &&
						  		Close[0] <= RegressionChannel1.Middle[0])
						  {
								//Sets the game to change only once
								if	(InRedShortTargetMoveRunOnce == false)	
								 {
									SetProfitTarget("TopAndBottomCatcherS" + TradeNameAppend, CalculationMode.Price, RegressionChannel2.Lower[0], true);
									InRedShortTargetMoveRunOnce	= true;
									Draw.Text(this, "Trender Text_S.RedTarMv " + Convert.ToString(CurrentBars[0]),"S.RedTarMv",0,Low[0]-60*TickSize);	  
								 }
								
						  }
					  }
			    }	//end short	
		    // The long side mirrors the short side with the lower bands, reversed comparisons and
		    // a running minimum in place of the maximum.
		    if	(LongTrades == true	&&	CurrentBar > 144)
			    {	
				if	(
					 ((State	== State.Historical || State	== State.Realtime) && DisallowHistoricalTrades == false) 
				 	||
				 	 (State	== State.Realtime && DisallowHistoricalTrades == true) 
					)
				 {
					// Trigger code
					 
					if	(
					  
						  EntriesPerDirectionENTER1to5	>= 1	&&
					 		InBuyingRegimine == false
					  	)
					  {
						  // Bar 4 must open or close above the outer lower band, so the run starts
						  // from a bar not yet wholly below it.
						  if (
			   					 //It will basically do Condition or Condition rather than restrict
			   					 //The whole thing it needs to work when just previous bars are around the favored 
							 	Close[4]	> 	RegressionChannel1.Lower[4]	||
							 	Open[4]		> 	RegressionChannel1.Lower[4]
							)	
								
					       {	
			  	// Bar 4 opened below the inner lower band. Bars 3 to 0 opened and closed below the
			  	// outer lower band, and bar 0's high also stayed below it.
			  	if	(//without LSI		
			  				 	Open[4] < RegressionChannel2.Lower[4]	&&
							        Close[3]	< RegressionChannel1.Lower[3]	&& 
								    Open[3]	    < RegressionChannel1.Lower[3]	&& 
								    Close[2]	< RegressionChannel1.Lower[2]	&&
								    Open[2]		< RegressionChannel1.Lower[2]	&&
								    Close[1]	< RegressionChannel1.Lower[1]	&&
								    Open[1]		< RegressionChannel1.Lower[1]	&&
								    Close[0]	< RegressionChannel1.Lower[0] &&
								    Open[0]		< RegressionChannel1.Lower[0] &&
								    High[0]		< RegressionChannel1.Lower[0]	
   				 				)			
							{
						// When the limiter is on, the intercept four bars back must be above the
						// inner lower band.
						if	 (	AddYellowLineIntegrationLimiter == false ||
								(AddYellowLineIntegrationLimiter == true && 
								LinRegIntercept1[4] > RegressionChannel2.Lower[4]
								)
							)
							{	
						// Reverses an open short. The short fields go back to 0, the bypass covers
						// the exit fill, and the tick stops replace any break-even price stop.
						if	(Position.MarketPosition == MarketPosition.Short	)
						 {
							   BypassOnExecUpdate = true;
							    ExitShort("TopAndBottomCatcherS" + TradeNameAppend);	
							    SetStopLoss("TopAndBottomCatcherL" + TradeNameAppend, CalculationMode.Ticks, StopTicks, false);
							 	SetStopLoss("TopAndBottomCatcherS" + TradeNameAppend, CalculationMode.Ticks, StopTicks, false);
							    InShortingRegimine = false;
							    ShortTargetChangeToLocation = 0;
							    TrackingBarProgressUp = 0;
							    changedisable = false;
							    InRedShortTargetMoveRunOnce = false;
						 }
						// The target is either the fixed tick distance or the outer upper band as
						// of this bar.
						if 	(TargetTicksOPTIONALOrLeaveAsZeroForBuiltInTargeting	> 0)
								SetProfitTarget("TopAndBottomCatcherL" + TradeNameAppend, CalculationMode.Ticks, TargetTicksOPTIONALOrLeaveAsZeroForBuiltInTargeting, true);
						if 	(TargetTicksOPTIONALOrLeaveAsZeroForBuiltInTargeting	== 0)					
								SetProfitTarget("TopAndBottomCatcherL" + TradeNameAppend, CalculationMode.Price, RegressionChannel1.Upper[0], true);
							EnterLong(Convert.ToInt32(DefaultQuantity),"TopAndBottomCatcherL" + TradeNameAppend);
						    // Takes the running minimum of bodies over bars 4 to 0. From 1000000,
						    // lows of bodies at 4380.00, 4378.75 and 4379.50 leave 4378.75.
						    if (TrackingBarProgressDown > Close[4]) TrackingBarProgressDown = Close[4]; 
						    if (TrackingBarProgressDown > Open[4])  TrackingBarProgressDown = Open[4]; 
						    
						    if (TrackingBarProgressDown > Close[3]) TrackingBarProgressDown = Close[3]; 
						    if (TrackingBarProgressDown > Open[3])  TrackingBarProgressDown = Open[3]; 
						    
						    
						    if (TrackingBarProgressDown > Close[2]) TrackingBarProgressDown = Close[2]; 
						    if (TrackingBarProgressDown > Open[2])  TrackingBarProgressDown = Open[2]; 
						    
						    if (TrackingBarProgressDown > Close[1]) TrackingBarProgressDown = Close[1]; 
						    if (TrackingBarProgressDown > Open[1])  TrackingBarProgressDown = Open[1]; 
						    
						    if (TrackingBarProgressDown > Close[0]) TrackingBarProgressDown = Close[0]; 
						    if (TrackingBarProgressDown > Open[0])  TrackingBarProgressDown = Open[0]; 
						    
							    LongTargetChangeToLocation = Close[0];
						    InBuyingRegimine = true;						
							}
							}
					      }
					  }
				  	 // A long violation is a close below the lowest body of the entry run. The
				  	 // target moves to the entry close, once per position, and the bypass is
				  	 // cleared so a fill can reset state.
				  	 if	( InBuyingRegimine	== true &&
					     Close[0] < TrackingBarProgressDown &&
					  	 changeLongdisable == false
						)
					    {
						BypassOnExecUpdate = false;
						LongSequenceViolatingBar	= CurrentBars[0];
						SetProfitTarget("TopAndBottomCatcherL" + TradeNameAppend, CalculationMode.Price, LongTargetChangeToLocation, true);
						    changeLongdisable	=	true;
						
						Draw.Text(this, "Trender Text_91 " + Convert.ToString(CurrentBars[0]),	"1",0,High[0]+60*TickSize);	
					    }
					 // Three bars after a long violation with the position still on, the target
					 // returns to the outer upper band's current value.
					 if	( LongSequenceViolatingBar + 3	== CurrentBars[0]	&&
					  	 InBuyingRegimine == true
					    )
					    {
							   SetProfitTarget("TopAndBottomCatcherL" + TradeNameAppend, CalculationMode.Price, RegressionChannel1.Upper[0], true);
							   Draw.Text(this, "Trender Text_92 " + Convert.ToString(CurrentBars[0]),	"2",0,High[0]+60*TickSize);	    
						     }
					 // Re-enters long when the flat reset or a reversal has cleared
					 // InBuyingRegimine since the violation, rebuilding the running minimum from
					 // the current five bars.
					 if	( LongSequenceViolatingBar + 3	== CurrentBars[0]	&&
					  	 InBuyingRegimine == false
					    )
					    {
							SetProfitTarget("TopAndBottomCatcherL" + TradeNameAppend, CalculationMode.Price, RegressionChannel1.Upper[0], true);

							EnterLong(Convert.ToInt32(DefaultQuantity),"TopAndBottomCatcherL" + TradeNameAppend);
						    if (TrackingBarProgressDown > Close[4]) TrackingBarProgressDown = Close[4]; 
						    if (TrackingBarProgressDown > Open[4])  TrackingBarProgressDown = Open[4]; 
						    
						    if (TrackingBarProgressDown > Close[3]) TrackingBarProgressDown = Close[3]; 
						    if (TrackingBarProgressDown > Open[3])  TrackingBarProgressDown = Open[3]; 
						    
						    
						    if (TrackingBarProgressDown > Close[2]) TrackingBarProgressDown = Close[2]; 
						    if (TrackingBarProgressDown > Open[2])  TrackingBarProgressDown = Open[2]; 
						    
						    if (TrackingBarProgressDown > Close[1]) TrackingBarProgressDown = Close[1]; 
						    if (TrackingBarProgressDown > Open[1])  TrackingBarProgressDown = Open[1]; 
						    
						    if (TrackingBarProgressDown > Close[0]) TrackingBarProgressDown = Close[0]; 
						    if (TrackingBarProgressDown > Open[0])  TrackingBarProgressDown = Open[0]; 
						    
							    LongTargetChangeToLocation = Close[0];
						    InBuyingRegimine = true;
						     }
					      // Long break-even: with the close at or above the entry close and the
					      // middle line, the stop moves to the entry close on each such bar.
					      if	(StopToBreakEvenAfterAnyClosePastMidLineAndWhileGreen == true && 
							     Position.MarketPosition == MarketPosition.Long	&& 
							 	Close[0] >= LongTargetChangeToLocation &&
						  		Close[0] >= RegressionChannel1.Middle[0]
							  )
						  {
							SetStopLoss("TopAndBottomCatcherL" + TradeNameAppend, CalculationMode.Price, LongTargetChangeToLocation, false)	;
							Draw.Text(this, "Trender Text_94 " + Convert.ToString(CurrentBars[0]),"L.BE",0,High[0]+60*TickSize);	
						  }
						// Losing long still at or above the middle line: the target moves once to
						// the inner upper band.
						if	(TargetToLowerBandAfterAnyClosePastMidLineAndWhileRed == true && 
							  Position.MarketPosition == MarketPosition.Long	&& 
							 	Close[0] < LongTargetChangeToLocation &&
						  		Close[0] >= RegressionChannel1.Middle[0] &&
						  		InRedLongTargetMoveRunOnce == false)
						  {
						   SetProfitTarget("TopAndBottomCatcherL" + TradeNameAppend, CalculationMode.Price, RegressionChannel2.Upper[0], true);
						    InRedLongTargetMoveRunOnce	= true;
						    Draw.Text(this, "Trender Text_L.RedTarMv " +  Convert.ToString(CurrentBars[0]),	"L.RedTarMv",0,High[0]+60*TickSize);	  
						  }
					  }
			    }	//end long	
			}	//end take alt yellow trade == false
			
			// Yellow mode uses the same five steps with the YellowTrade names. Its target is the
			// outer middle line, and that target follows the middle line bar by bar.
			if(TakeAltYellowTrade == true	&& TakeAltEngulfContinuationTrade == false	)
			{ 
			if	(ShortTrades == true	&&	CurrentBar > 144)
			 {	
				if	(
					 ((State	== State.Historical || State	== State.Realtime) && DisallowHistoricalTrades == false) 
				 	||
				 	 (State	== State.Realtime && DisallowHistoricalTrades == true) 
					)
				  {
					
					// Trigger code
					  if	(
					  
						  EntriesPerDirectionENTER1to5	>= 1	&&
					 		InShortingRegimine == false
					  	)
					  {
					    // Same starting filter as standard mode: bar 4 must open or close below
					    // the outer upper band.
					    if	(	
			  				 	 Close[4]	< 	RegressionChannel1.Upper[4]	 	||
							 	 Open[4]	< 	RegressionChannel1.Upper[4]
							)	
					  {
			  			// Unlike standard mode, the intercept test is part of the trigger and
			  			// requires the intercept above the inner upper band, whatever
			  			// AddYellowLineIntegrationLimiter is set to.
			  			if	(//Without LSI		
			  				 	Open[4] > RegressionChannel2.Upper[4]	&&
							        Close[3]		> RegressionChannel1.Upper[3]	&&
							        Open[3]			> RegressionChannel1.Upper[3]	&&
								    Close[2]		> RegressionChannel1.Upper[2]	&&
								    Open[2]			> RegressionChannel1.Upper[2]	&&
								    Close[1]		> RegressionChannel1.Upper[1]	&&
								    Open[1]			> RegressionChannel1.Upper[1]	&&
								    Close[0]		> RegressionChannel1.Upper[0]	&&
								    Open[0]			> RegressionChannel1.Upper[0]	&&
								    Low[0]			> RegressionChannel1.Upper[0]	&&
								    LinRegIntercept1[4] > RegressionChannel2.Upper[4]
   				 				)			
							{
						// Reverses an open yellow long, with the bypass and a state reset as in
						// standard mode.
						if	(Position.MarketPosition == MarketPosition.Long	)
						 {
						 	BypassOnExecUpdate = true;
						 	ExitLong("YellowTradeL");	
						 	SetStopLoss("YellowTradeL", CalculationMode.Ticks, StopTicks, false);
						 	SetStopLoss("YellowTradeS", CalculationMode.Ticks, StopTicks, false);
						 	InBuyingRegimine = false;
							 LongTargetChangeToLocation = 1000000;
							 TrackingBarProgressDown = 1000000;
							 changeLongdisable = false;
							 InRedLongTargetMoveRunOnce = false;
						 }
						// Without a tick target, the yellow short aims at the outer middle line as
						// of the entry bar.
						if 	(TargetTicksOPTIONALOrLeaveAsZeroForBuiltInTargeting	> 0)
								SetProfitTarget("YellowTradeS", CalculationMode.Ticks, TargetTicksOPTIONALOrLeaveAsZeroForBuiltInTargeting, true);
						if 	(TargetTicksOPTIONALOrLeaveAsZeroForBuiltInTargeting	== 0)
								SetProfitTarget("YellowTradeS", CalculationMode.Price, RegressionChannel1.Middle[0], true);
							EnterShort(Convert.ToInt32(DefaultQuantity),"YellowTradeS");
						    if (TrackingBarProgressUp < Close[4]) TrackingBarProgressUp = Close[4]; 
						    if (TrackingBarProgressUp < Open[4])  TrackingBarProgressUp = Open[4]; 
						    
						    if (TrackingBarProgressUp < Close[3]) TrackingBarProgressUp = Close[3]; 
						    if (TrackingBarProgressUp < Open[3])  TrackingBarProgressUp = Open[3]; 
						    
						    
						    if (TrackingBarProgressUp < Close[2]) TrackingBarProgressUp = Close[2]; 
						    if (TrackingBarProgressUp < Open[2])  TrackingBarProgressUp = Open[2]; 
						    
						    if (TrackingBarProgressUp < Close[1]) TrackingBarProgressUp = Close[1]; 
						    if (TrackingBarProgressUp < Open[1])  TrackingBarProgressUp = Open[1]; 
						    
						    if (TrackingBarProgressUp < Close[0]) TrackingBarProgressUp = Close[0]; 
						    if (TrackingBarProgressUp < Open[0])  TrackingBarProgressUp = Open[0]; 
						   				    
						    	ShortTargetChangeToLocation = Close[0];
							   InShortingRegimine					= true;	
							   // Turns on the middle-line follow for this position.
							   YellowOrdinaryShortTargetChangeDisabled = false;
						
						}
							}
							}
					 // Yellow violation: the target tightens to the signal close, and the
					 // middle-line follow is paused until the three-bar step.
					 if	(InShortingRegimine==true &&
					  	     Close[0] > TrackingBarProgressUp &&
					  		 changedisable == false)
					    {
						BypassOnExecUpdate = false;
						ShortSequenceViolatingBar	= CurrentBars[0];
						SetProfitTarget("YellowTradeS", CalculationMode.Price, ShortTargetChangeToLocation, true);
						    changedisable	=	true;
						
						Draw.Text(this, "Trender Text_91s " + Convert.ToString(CurrentBars[0]),	"1",0,Low[0]+-60*TickSize);	 
						YellowOrdinaryShortTargetChangeDisabled	= true;
						}
					 // Three bars later the target returns to the current middle line and the
					 // follow resumes.
					 if	( ShortSequenceViolatingBar + 3	== CurrentBars[0]	&&
					  	 InShortingRegimine == true
					    )
					    {
							   SetProfitTarget("YellowTradeS", CalculationMode.Price, RegressionChannel1.Middle[0], true);
							   SetProfitTarget("YellowTradeS", CalculationMode.Price, RegressionChannel1.Middle[0], true);
							   
							   Draw.Text(this, "Trender Text_92s " + Convert.ToString(CurrentBars[0]),	"2",0,Low[0]+-60*TickSize);	
								   YellowOrdinaryShortTargetChangeDisabled	= false;
						     }
					 // Yellow re-entry after a reset, targeting the middle line, with the follow
					 // enabled again.
					 if	( ShortSequenceViolatingBar + 3	== CurrentBars[0]	&&
					  	 InShortingRegimine == false
					    )
					    {
							   SetProfitTarget("YellowTradeS", CalculationMode.Price, RegressionChannel1.Middle[0], true);

							   EnterShort(Convert.ToInt32(DefaultQuantity),"YellowTradeS");
						    if (TrackingBarProgressUp < Close[4]) TrackingBarProgressUp = Close[4]; 
						     if (TrackingBarProgressUp < Open[4])  TrackingBarProgressUp = Open[4]; 
						    
						    if (TrackingBarProgressUp < Close[3]) TrackingBarProgressUp = Close[3]; 
						    if (TrackingBarProgressUp < Open[3])  TrackingBarProgressUp = Open[3]; 
						    
						    
						    if (TrackingBarProgressUp < Close[2]) TrackingBarProgressUp = Close[2]; 
						    if (TrackingBarProgressUp < Open[2])  TrackingBarProgressUp = Open[2]; 
						    
						    if (TrackingBarProgressUp < Close[1]) TrackingBarProgressUp = Close[1]; 
						    if (TrackingBarProgressUp < Open[1])  TrackingBarProgressUp = Open[1]; 
						    
						    if (TrackingBarProgressUp < Close[0]) TrackingBarProgressUp = Close[0]; 
						    if (TrackingBarProgressUp < Open[0])  TrackingBarProgressUp = Open[0]; 
						   				    
						    	ShortTargetChangeToLocation = Close[0];
							   InShortingRegimine	= true;	
								   YellowOrdinaryShortTargetChangeDisabled	= false;
						     }
						// Yellow short break-even uses the same test as standard mode, on the
						// YellowTradeS stop.
						if	(StopToBreakEvenAfterAnyClosePastMidLineAndWhileGreen == true && 
							  Position.MarketPosition == MarketPosition.Short	&& 
							 	Close[0] <= ShortTargetChangeToLocation &&
						  		Close[0] <= RegressionChannel1.Middle[0]
							)
						{
							SetStopLoss("YellowTradeS", CalculationMode.Price, ShortTargetChangeToLocation, false)	;
							Draw.Text(this, "Trender Text_93 " + Convert.ToString(CurrentBars[0]),"S.BE",0,Low[0]-60*TickSize);	
						}
						// Red move to the inner lower band. Because the follow step below runs
						// afterwards, a follow on the same bar replaces the target set here.
						if	(TargetToLowerBandAfterAnyClosePastMidLineAndWhileRed == true && 
							  Position.MarketPosition == MarketPosition.Short	&& 
							 	Close[0] > ShortTargetChangeToLocation &&
						  		Close[0] <= RegressionChannel1.Middle[0] &&
						  		InRedShortTargetMoveRunOnce == false)
						  {
						   SetProfitTarget("YellowTradeS", CalculationMode.Price, RegressionChannel2.Lower[0], true);
						   InRedShortTargetMoveRunOnce	= true;
						    Draw.Text(this, "Trender Text_S.RedTarMv " + Convert.ToString(CurrentBars[0]),"S.RedTarMv",0,Low[0]-60*TickSize);	  
						  
						  }
						//YELLOW TARGET CHANGE
						  if	(Position.MarketPosition == MarketPosition.Short	    &&
					  		 RegressionChannel1.Middle[1]	!= RegressionChannel1.Middle[0] &&
						  	 RegressionChannel1.Middle[0] < ShortTargetChangeToLocation &&
						  	 YellowOrdinaryShortTargetChangeDisabled	== false
						  	)
						  {
						     SetProfitTarget("YellowTradeS", CalculationMode.Price, RegressionChannel1.Middle[0], true);
							 Draw.Text(this, "Trender Text_95ys " + Convert.ToString(CurrentBars[0]),"YSTC",0,Low[0]+-90*TickSize);	
						  }
						  
					  }
			    }	//end short
			// The yellow long side mirrors the yellow short side on the lower bands.
			if	(LongTrades == true	&&	CurrentBar > 144)
			    {	
				if	(
					 ((State	== State.Historical || State	== State.Realtime) && DisallowHistoricalTrades == false) 
				 	||
				 	 (State	== State.Realtime && DisallowHistoricalTrades == true) 
					)
				 {
					// Trigger code
					 
					   if	(
					  
						  EntriesPerDirectionENTER1to5	>= 1	&&
					 		InBuyingRegimine == false
					  	)
					  {
						  // Bar 4 must open or close above the outer lower band.
						  if	 (	
			   					 //It will basically do Condition or Condition rather than restrict
			   					 //The whole thing it needs to work when just previous bars are around the favored 
							 	Close[4]	> 	RegressionChannel1.Lower[4]		||
							 	Open[4]		> 	RegressionChannel1.Lower[4]
							)	
								
					       {	
			  			// The trigger requires the intercept four bars back below the inner lower
			  			// band, with four bars closing under the outer lower band.
			  			if	(//Without LSI		
			  				 	Open[4] < RegressionChannel2.Lower[4]	&&
							        Close[3]	< RegressionChannel1.Lower[3]	&&
							        Open[3]		< RegressionChannel1.Lower[3]	&&
								    Close[2]	< RegressionChannel1.Lower[2]	&&
								    Open[2]		< RegressionChannel1.Lower[2]	&&
								    Close[1]	< RegressionChannel1.Lower[1]	&&
								    Open[1]		< RegressionChannel1.Lower[1]	&&
								    Close[0]	< RegressionChannel1.Lower[0] &&
								    Open[0]		< RegressionChannel1.Lower[0] &&
								    High[0]		< RegressionChannel1.Lower[0]	&&	
								    LinRegIntercept1[4] <RegressionChannel2.Lower[4]
   				 				  )			
							{
						// Reverses an open yellow short before the long entry.
						if	(Position.MarketPosition == MarketPosition.Short	)
						 {
						 	BypassOnExecUpdate = true;
							    ExitShort("YellowTradeS");	
							    SetStopLoss("YellowTradeL", CalculationMode.Ticks, StopTicks, false);
							 	SetStopLoss("YellowTradeS", CalculationMode.Ticks, StopTicks, false);
							    InShortingRegimine = false;
							    ShortTargetChangeToLocation = 0;
							    TrackingBarProgressUp = 0;
							    changedisable = false;
							    InRedShortTargetMoveRunOnce = false;
						 }
						// Without a tick target, the yellow long aims at the outer middle line.
						if 	(TargetTicksOPTIONALOrLeaveAsZeroForBuiltInTargeting	> 0)
								SetProfitTarget("YellowTradeL", CalculationMode.Ticks, TargetTicksOPTIONALOrLeaveAsZeroForBuiltInTargeting, true);
						if 	(TargetTicksOPTIONALOrLeaveAsZeroForBuiltInTargeting	== 0)
								SetProfitTarget("YellowTradeL", CalculationMode.Price, RegressionChannel1.Middle[0], true);
							EnterLong(Convert.ToInt32(DefaultQuantity),"YellowTradeL");
						    if (TrackingBarProgressDown > Close[4]) TrackingBarProgressDown = Close[4]; 
						    if (TrackingBarProgressDown > Open[4])  TrackingBarProgressDown = Open[4]; 
						    
						    if (TrackingBarProgressDown > Close[3]) TrackingBarProgressDown = Close[3]; 
						    if (TrackingBarProgressDown > Open[3])  TrackingBarProgressDown = Open[3]; 
						    
						    
						    if (TrackingBarProgressDown > Close[2]) TrackingBarProgressDown = Close[2]; 
						    if (TrackingBarProgressDown > Open[2])  TrackingBarProgressDown = Open[2]; 
						    
						    if (TrackingBarProgressDown > Close[1]) TrackingBarProgressDown = Close[1]; 
						    if (TrackingBarProgressDown > Open[1])  TrackingBarProgressDown = Open[1]; 
						    
						    if (TrackingBarProgressDown > Close[0]) TrackingBarProgressDown = Close[0]; 
						    if (TrackingBarProgressDown > Open[0])  TrackingBarProgressDown = Open[0]; 
						    
							    LongTargetChangeToLocation = Close[0];
							   InBuyingRegimine				= true;	
							   YellowOrdinaryLongTargetChangeDisabled = false;
						}
							}
					  }
					 // Yellow long violation: the target tightens to the entry close and the
					 // follow pauses.
					 if	( InBuyingRegimine	== true &&
					     Close[0] < TrackingBarProgressDown &&
					  	 changeLongdisable == false
						)
					    {
						BypassOnExecUpdate = false;
						LongSequenceViolatingBar	= CurrentBars[0];
						SetProfitTarget("YellowTradeL", CalculationMode.Price, LongTargetChangeToLocation, true);
						    changeLongdisable	=	true;
						
						Draw.Text(this, "Trender Text_91 " + Convert.ToString(CurrentBars[0]),	"1",0,High[0]+360*TickSize);	
						YellowOrdinaryLongTargetChangeDisabled	= true;
						}
					 // Three bars on, the target goes back to the middle line and the follow
					 // resumes.
					 if	( LongSequenceViolatingBar + 3	== CurrentBars[0]	&&
					  	 InBuyingRegimine == true
					    )
					    {
							   SetProfitTarget("YellowTradeL", CalculationMode.Price, RegressionChannel1.Middle[0], true);
							    Draw.Text(this, "Trender Text_92 " + Convert.ToString(CurrentBars[0]),	"2",0,High[0]+60*TickSize);	    
										  YellowOrdinaryLongTargetChangeDisabled = false;
						     }
					 // Re-enters the yellow long when the long state was cleared in the meantime.
					 if	( LongSequenceViolatingBar + 3	== CurrentBars[0]	&&
					  	 InBuyingRegimine == false
					    )
					    {
							SetProfitTarget("YellowTradeL", CalculationMode.Price, RegressionChannel1.Middle[0], true);

							EnterLong(Convert.ToInt32(DefaultQuantity),"YellowTradeL");
						    if (TrackingBarProgressDown > Close[4]) TrackingBarProgressDown = Close[4]; 
						    if (TrackingBarProgressDown > Open[4])  TrackingBarProgressDown = Open[4]; 
						    
						    if (TrackingBarProgressDown > Close[3]) TrackingBarProgressDown = Close[3]; 
						    if (TrackingBarProgressDown > Open[3])  TrackingBarProgressDown = Open[3]; 
						    
						    
						    if (TrackingBarProgressDown > Close[2]) TrackingBarProgressDown = Close[2]; 
						    if (TrackingBarProgressDown > Open[2])  TrackingBarProgressDown = Open[2]; 
						    
						    if (TrackingBarProgressDown > Close[1]) TrackingBarProgressDown = Close[1]; 
						    if (TrackingBarProgressDown > Open[1])  TrackingBarProgressDown = Open[1]; 
						    
						    if (TrackingBarProgressDown > Close[0]) TrackingBarProgressDown = Close[0]; 
						    if (TrackingBarProgressDown > Open[0])  TrackingBarProgressDown = Open[0]; 
						    
							    LongTargetChangeToLocation = Close[0];
							   InBuyingRegimine				= true;
								YellowOrdinaryLongTargetChangeDisabled = false; 
						     }
					      // Yellow long break-even on the YellowTradeL stop.
					      if	(StopToBreakEvenAfterAnyClosePastMidLineAndWhileGreen == true && 
							     Position.MarketPosition == MarketPosition.Long	&& 
							 	Close[0] >= LongTargetChangeToLocation &&
						  		Close[0] >= RegressionChannel1.Middle[0]
							  )
						  {
							SetStopLoss("YellowTradeL", CalculationMode.Price, LongTargetChangeToLocation, false)	;
							Draw.Text(this, "Trender Text_94 " + Convert.ToString(CurrentBars[0]),"L.BE",0,High[0]+60*TickSize);	
						  }
						
						// Red move for a losing yellow long, to the inner upper band. A same-bar
						// follow below can replace it.
						if	(TargetToLowerBandAfterAnyClosePastMidLineAndWhileRed == true && 
							  Position.MarketPosition == MarketPosition.Long	&& 
							 	Close[0] < LongTargetChangeToLocation &&
						  		Close[0] >= RegressionChannel1.Middle[0] &&
						  		InRedLongTargetMoveRunOnce == false
							  )
						  {
						   SetProfitTarget("YellowTradeL", CalculationMode.Price, RegressionChannel2.Upper[0], true);
						    InRedLongTargetMoveRunOnce	= true;
						   Draw.Text(this, "Trender Text_L.RedTarMv " + Convert.ToString(CurrentBars[0]),"L.RedTarMv",0,High[0]+60*TickSize);	   
						  }
						//YELLOW TARGET CHANGE
						  if	(Position.MarketPosition == MarketPosition.Long	    &&
					  		 RegressionChannel1.Middle[1]	!= RegressionChannel1.Middle[0] &&
						  	 RegressionChannel1.Middle[0] > LongTargetChangeToLocation	&&
						  	 YellowOrdinaryLongTargetChangeDisabled	== false
						  	)
						  {
						   SetProfitTarget("YellowTradeL", CalculationMode.Price, RegressionChannel1.Middle[0], true);
						      Draw.Text(this, "Trender Text_95yl " + Convert.ToString(CurrentBars[0]),"YLTC",0,High[0]+90*TickSize);	
						  
						  }
					  }
			    }	//end long
			}
			
			//ENGULF CONTINUATION
			if(TakeAltEngulfContinuationTrade == true	&& TakeAltYellowTrade == false	)
			{ 
			// Engulf mode looks at just two bars: one inside, and the next breaking fully beyond
			// the outer band. Its target distance is the two bars' combined bodies.
			if	(ShortTrades == true	&&	CurrentBar > 144)
			 {	
				if	(
					 ((State	== State.Historical || State	== State.Realtime) && DisallowHistoricalTrades == false) 
				 	||
				 	 (State	== State.Realtime && DisallowHistoricalTrades == true) 
					)
				  {
					
					// Trigger code
					  if	(
					  
						  EntriesPerDirectionENTER1to5	>= 1	&&
					 		InShortingRegimine == false
					  	)
					  {
						   	  // Bar 1 must open or close above the outer lower band.
						   	  if	(	
					             Close[1]	> 	RegressionChannel1.Lower[1]	 	  ||
							 	 Open[1]	> 	RegressionChannel1.Lower[1]
							)	
					  {
			  			// Bar 1 opened above the inner lower band, and bar 0 both opened and
			  			// closed below the outer lower band.
			  			if	(
			  				 Open[1] > RegressionChannel2.Lower[1]	&&
							 Close[0] < RegressionChannel1.Lower[0] &&
							 Open[0] < RegressionChannel1.Lower[0]
   				 				)			
							{
						// Reverses an open engulf long. It also zeroes LongSequenceViolatingBar,
						// so the pending three-bar step for the old long cannot fire, because 0 +
						// 3 never equals a bar index past 144.
						if	(Position.MarketPosition == MarketPosition.Long	)
						 {
						 	BypassOnExecUpdate = true;
						 	ExitLong("EngulfBonusTradeL");	
						 	SetStopLoss("EngulfBonusTradeL", CalculationMode.Ticks, StopTicks, false);
						 	SetStopLoss("EngulfBonusTradeS", CalculationMode.Ticks, StopTicks, false);
						 	InBuyingRegimine = false;
							 LongTargetChangeToLocation = 1000000;
							 TrackingBarProgressDown = 1000000;
							 changeLongdisable = false;
							 InRedLongTargetMoveRunOnce = false;
							 LongSequenceViolatingBar = 0;
						 }			 					 
						if 	(TargetTicksOPTIONALOrLeaveAsZeroForBuiltInTargeting	> 0)
								SetProfitTarget("EngulfBonusTradeS", CalculationMode.Ticks, TargetTicksOPTIONALOrLeaveAsZeroForBuiltInTargeting, true);
						// The distance in ticks is the sum of the two bodies. With bar 1 at 100.00
						// to 99.50, bar 0 at 99.40 to 98.90 and a tick of 0.25, that is 2 + 2 = 4
						// ticks below the entry.
						if 	(TargetTicksOPTIONALOrLeaveAsZeroForBuiltInTargeting	== 0)
								SetProfitTarget("EngulfBonusTradeS", CalculationMode.Ticks,Math.Abs(Open[1]-Close[1])/TickSize + Math.Abs(Open[0]-Close[0])/TickSize, true);
								
							EnterShort(Convert.ToInt32(DefaultQuantity),"EngulfBonusTradeS");
						    // The running maximum still spans bars 4 to 0 even though the trigger
						    // looks at only two bars.
						    if (TrackingBarProgressUp < Close[4]) TrackingBarProgressUp = Close[4]; 
						    if (TrackingBarProgressUp < Open[4])  TrackingBarProgressUp = Open[4]; 
						    
						    if (TrackingBarProgressUp < Close[3]) TrackingBarProgressUp = Close[3]; 
						    if (TrackingBarProgressUp < Open[3])  TrackingBarProgressUp = Open[3]; 
						    
						    
						    if (TrackingBarProgressUp < Close[2]) TrackingBarProgressUp = Close[2]; 
						    if (TrackingBarProgressUp < Open[2])  TrackingBarProgressUp = Open[2]; 
						    
						    if (TrackingBarProgressUp < Close[1]) TrackingBarProgressUp = Close[1]; 
						    if (TrackingBarProgressUp < Open[1])  TrackingBarProgressUp = Open[1]; 
						    
						    if (TrackingBarProgressUp < Close[0]) TrackingBarProgressUp = Close[0]; 
						    if (TrackingBarProgressUp < Open[0])  TrackingBarProgressUp = Open[0]; 
						   				    
						    	ShortTargetChangeToLocation = Close[0];
						    	// Turns the same body sum into a price below the entry close, for
						    	// the three-bar restore.
						    	ShortTargetOriginalLocation = Close[0] - 
						    	((Math.Abs(Open[1]-Close[1]) + Math.Abs(Open[0]-Close[0])));
							   InShortingRegimine = true;
							   EngulfOrdinaryShortTargetChangeDisabled	= false;

							}
							
							}
					  }
					 // Engulf violation: the target tightens to the entry close.
					 if	(InShortingRegimine==true &&
					  	     Close[0] > TrackingBarProgressUp &&
					  		 changedisable == false)
					    {
						BypassOnExecUpdate = false;
						ShortSequenceViolatingBar	= CurrentBars[0];
						SetProfitTarget("EngulfBonusTradeS", CalculationMode.Price, ShortTargetChangeToLocation, true);
						    changedisable	=	true;
						
						Draw.Text(this, "Trender Text_91s " + Convert.ToString(CurrentBars[0]),	"1",0,Low[0]+-60*TickSize);	 
						EngulfOrdinaryShortTargetChangeDisabled = true;
						}
					 // The restore only applies when no tick target is set. With a tick target,
					 // the target set at the violation stays in place.
					 if	( ShortSequenceViolatingBar + 3	== CurrentBars[0]	&&
					  	    InShortingRegimine == true
					    )
					    {
							  if	(TargetTicksOPTIONALOrLeaveAsZeroForBuiltInTargeting	== 0)
							   SetProfitTarget("EngulfBonusTradeS", CalculationMode.Price, ShortTargetOriginalLocation, true);
							   Draw.Text(this, "Trender Text_92s " + Convert.ToString(CurrentBars[0]),	"2",0,Low[0]+-60*TickSize);	  
						 EngulfOrdinaryShortTargetChangeDisabled	= false;
						     }
					 // The re-entry target is measured from the bodies of the current bars 1 and
					 // 0, not from the first trigger's bodies.
					 if	( ShortSequenceViolatingBar + 3	== CurrentBars[0]	&&
					  	 InShortingRegimine == false
					    )
					    {
							   if	(TargetTicksOPTIONALOrLeaveAsZeroForBuiltInTargeting	== 0)
						   			SetProfitTarget("EngulfBonusTradeS", CalculationMode.Ticks,Math.Abs(Open[1]-Close[1])/TickSize + Math.Abs(Open[0]-Close[0])/TickSize, true);

							   EnterShort(Convert.ToInt32(DefaultQuantity),"EngulfBonusTradeS");
						    if (TrackingBarProgressUp < Close[4]) TrackingBarProgressUp = Close[4]; 
						    if (TrackingBarProgressUp < Open[4])  TrackingBarProgressUp = Open[4]; 
						    
						    if (TrackingBarProgressUp < Close[3]) TrackingBarProgressUp = Close[3]; 
						    if (TrackingBarProgressUp < Open[3])  TrackingBarProgressUp = Open[3]; 
						    
						    
						    if (TrackingBarProgressUp < Close[2]) TrackingBarProgressUp = Close[2]; 
						    if (TrackingBarProgressUp < Open[2])  TrackingBarProgressUp = Open[2]; 
						    
						    if (TrackingBarProgressUp < Close[1]) TrackingBarProgressUp = Close[1]; 
						    if (TrackingBarProgressUp < Open[1])  TrackingBarProgressUp = Open[1]; 
						    
						    if (TrackingBarProgressUp < Close[0]) TrackingBarProgressUp = Close[0]; 
						    if (TrackingBarProgressUp < Open[0])  TrackingBarProgressUp = Open[0]; 
						   				    
						    	ShortTargetChangeToLocation = Close[0];
							   InShortingRegimine	= true;	
							   EngulfOrdinaryShortTargetChangeDisabled	= false;
						     }
						// Engulf short break-even on the EngulfBonusTradeS stop.
						if	(StopToBreakEvenAfterAnyClosePastMidLineAndWhileGreen == true && 
							  Position.MarketPosition == MarketPosition.Short	&& 
							 	Close[0] <= ShortTargetChangeToLocation &&
						  		Close[0] <= RegressionChannel1.Middle[0]
							)
						{
							SetStopLoss("EngulfBonusTradeS", CalculationMode.Price, ShortTargetChangeToLocation, false)	;
							Draw.Text(this, "Trender Text_93 " + Convert.ToString(CurrentBars[0]),"S.BE",0,Low[0]-60*TickSize);	
						}
						// Red move for a losing engulf short, to the inner lower band.
						if	(TargetToLowerBandAfterAnyClosePastMidLineAndWhileRed == true && 
							  Position.MarketPosition == MarketPosition.Short	&& 
							 	Close[0] > ShortTargetChangeToLocation &&
						  		Close[0] <= RegressionChannel1.Middle[0] &&
						  		InRedShortTargetMoveRunOnce == false
							)
						  {
						   SetProfitTarget("EngulfBonusTradeS", CalculationMode.Price, RegressionChannel2.Lower[0], true);
						   InRedShortTargetMoveRunOnce	= true;
						   Draw.Text(this, "Trender Text_S.RedTarMv " + Convert.ToString(CurrentBars[0]),"S.RedTarMv",0,Low[0]-60*TickSize);	  
						  }
						
					
					  }
			    }	//end short	
			// The engulf long side mirrors the short side against the upper bands.
			if	(LongTrades == true	&&	CurrentBar > 144)
			    {	
				if	(
					 ((State	== State.Historical || State	== State.Realtime) && DisallowHistoricalTrades == false) 
				 	||
				 	 (State	== State.Realtime && DisallowHistoricalTrades == true) 
					)
				 {
					// Trigger code
					 
					   if	(
					  
						  EntriesPerDirectionENTER1to5	>= 1	&&
					 		InBuyingRegimine == false
					  	)
					  {
						   	  // Bar 1 must open or close below the outer upper band.
						   	  if	(	
					             Close[1]	< 	RegressionChannel1.Upper[1]	 ||
							 	 Open[1]	< 	RegressionChannel1.Upper[1]
							)	
					  {
			  			// Bar 1 opened below the inner upper band, and bar 0 opened and closed
			  			// above the outer upper band.
			  			if	(
			  				 Open[1] < RegressionChannel2.Upper[1]	&&
							 Close[0] > RegressionChannel1.Upper[0] &&
							 Open[0] > RegressionChannel1.Upper[0]
   				 				)			
							{
						// Reverses an open engulf short. It zeroes ShortSequenceViolatingBar so
						// the old short's three-bar step cannot fire.
						if	(Position.MarketPosition == MarketPosition.Short	)
						 {
						 	BypassOnExecUpdate = true;
						 	ExitShort("EngulfBonusTradeS");	
						 	SetStopLoss("EngulfBonusTradeL", CalculationMode.Ticks, StopTicks, false);
						 	SetStopLoss("EngulfBonusTradeS", CalculationMode.Ticks, StopTicks, false);
						 	InShortingRegimine = false;
							    ShortTargetChangeToLocation = 0;
							    TrackingBarProgressUp = 0;
							    changedisable = false;
							    InRedShortTargetMoveRunOnce = false;
							    ShortSequenceViolatingBar = 0;
						 }
						 
						if 	(TargetTicksOPTIONALOrLeaveAsZeroForBuiltInTargeting	> 0)
								SetProfitTarget("EngulfBonusTradeL", CalculationMode.Ticks, TargetTicksOPTIONALOrLeaveAsZeroForBuiltInTargeting, true);
						// Tick distance equal to the two bodies. Bodies of 0.50 and 0.25 with a
						// 0.25 tick give 3 ticks.
						if 	(TargetTicksOPTIONALOrLeaveAsZeroForBuiltInTargeting	== 0)					
								SetProfitTarget("EngulfBonusTradeL", CalculationMode.Ticks, Math.Abs(Open[1]-Close[1])/TickSize + Math.Abs(Open[0]-Close[0])/TickSize, true);
							EnterLong(Convert.ToInt32(DefaultQuantity),"EngulfBonusTradeL");
							  // Labels the bar with that tick distance, drawn 360 ticks above the
							  // high.
							  Draw.Text(this, "Trender Text_104 " + Convert.ToString(CurrentBars[0]),(Math.Abs(Open[1]-Close[1])/TickSize + Math.Abs(Open[0]-Close[0])/TickSize).ToString(),0,High[0]+360*TickSize);		
						    if (TrackingBarProgressDown > Close[4]) TrackingBarProgressDown = Close[4]; 
						    if (TrackingBarProgressDown > Open[4])  TrackingBarProgressDown = Open[4]; 
						    
						    if (TrackingBarProgressDown > Close[3]) TrackingBarProgressDown = Close[3]; 
						    if (TrackingBarProgressDown > Open[3])  TrackingBarProgressDown = Open[3]; 
						    
						    
						    if (TrackingBarProgressDown > Close[2]) TrackingBarProgressDown = Close[2]; 
						    if (TrackingBarProgressDown > Open[2])  TrackingBarProgressDown = Open[2]; 
						    
						    if (TrackingBarProgressDown > Close[1]) TrackingBarProgressDown = Close[1]; 
						    if (TrackingBarProgressDown > Open[1])  TrackingBarProgressDown = Open[1]; 
						    
						    if (TrackingBarProgressDown > Close[0]) TrackingBarProgressDown = Close[0]; 
						    if (TrackingBarProgressDown > Open[0])  TrackingBarProgressDown = Open[0]; 
						    
							    LongTargetChangeToLocation = Close[0];
							    // Entry close plus the same body sum, stored for the three-bar
							    // restore.
							    LongTargetOriginalLocation = Close[0] + 
							    ((Math.Abs(Open[1]-Close[1]) + Math.Abs(Open[0]-Close[0])));
							   InBuyingRegimine				= true;
							   EngulfOrdinaryLongTargetChangeDisabled	= false;
						
							}
							}
					  }
					 // Engulf long violation: the target tightens to the entry close.
					 if	( InBuyingRegimine	== true &&
					     Close[0] < TrackingBarProgressDown &&
					  	 changeLongdisable == false
						)
					    {
						BypassOnExecUpdate = false;
						LongSequenceViolatingBar	= CurrentBars[0];
						SetProfitTarget("EngulfBonusTradeL", CalculationMode.Price, LongTargetChangeToLocation, true);
						    changeLongdisable	=	true;
						
						Draw.Text(this, "Trender Text_91 " + Convert.ToString(CurrentBars[0]),	"1",0,High[0]+360*TickSize);	
						EngulfOrdinaryLongTargetChangeDisabled = true;
								
						}
					 if	( LongSequenceViolatingBar + 3	== CurrentBars[0]	&&
					  	   InBuyingRegimine == true
					    )
					    {
							   // This restore is not gated on the tick setting, so it replaces a
							   // fixed tick target as well.
							   SetProfitTarget("EngulfBonusTradeL", CalculationMode.Price, LongTargetOriginalLocation, true);
							   Draw.Text(this, "Trender Text_92 " + Convert.ToString(CurrentBars[0]),	"2",0,High[0]+60*TickSize);	    
										  EngulfOrdinaryLongTargetChangeDisabled= false;
						     }
					 if	( LongSequenceViolatingBar + 3	== CurrentBars[0]	&&
					  	 InBuyingRegimine == false
					    )
					    {
							// Unlike the short side's restore and re-entry, this re-entry target is
							// set even when a fixed tick target is configured, and it overrides
							// that target.
							SetProfitTarget("EngulfBonusTradeL", CalculationMode.Ticks, Math.Abs(Open[1]-Close[1])/TickSize + Math.Abs(Open[0]-Close[0])/TickSize, true);
							EnterLong(Convert.ToInt32(DefaultQuantity),"EngulfBonusTradeL");
						    if (TrackingBarProgressDown > Close[4]) TrackingBarProgressDown = Close[4]; 
						    if (TrackingBarProgressDown > Open[4])  TrackingBarProgressDown = Open[4]; 
						    
						    if (TrackingBarProgressDown > Close[3]) TrackingBarProgressDown = Close[3]; 
						    if (TrackingBarProgressDown > Open[3])  TrackingBarProgressDown = Open[3]; 
						    
						    
						    if (TrackingBarProgressDown > Close[2]) TrackingBarProgressDown = Close[2]; 
						    if (TrackingBarProgressDown > Open[2])  TrackingBarProgressDown = Open[2]; 
						    
						    if (TrackingBarProgressDown > Close[1]) TrackingBarProgressDown = Close[1]; 
						    if (TrackingBarProgressDown > Open[1])  TrackingBarProgressDown = Open[1]; 
						    
						    if (TrackingBarProgressDown > Close[0]) TrackingBarProgressDown = Close[0]; 
						    if (TrackingBarProgressDown > Open[0])  TrackingBarProgressDown = Open[0]; 
						    
							    LongTargetChangeToLocation = Close[0];
							   InBuyingRegimine				= true;
						      
							   EngulfOrdinaryLongTargetChangeDisabled	= false;
						     }
					      // Engulf long break-even on the EngulfBonusTradeL stop.
					      if	(StopToBreakEvenAfterAnyClosePastMidLineAndWhileGreen == true && 
							     Position.MarketPosition == MarketPosition.Long	&& 
							 	Close[0] >= LongTargetChangeToLocation &&
						  		Close[0] >= RegressionChannel1.Middle[0]
							  )
						  {
							SetStopLoss("EngulfBonusTradeL", CalculationMode.Price, LongTargetChangeToLocation, false)	;
							Draw.Text(this, "Trender Text_94 " + Convert.ToString(CurrentBars[0]),"L.BE",0,High[0]+60*TickSize);	
						  }
						
						// Red move for a losing engulf long, to the inner upper band.
						if	(TargetToLowerBandAfterAnyClosePastMidLineAndWhileRed == true && 
							  Position.MarketPosition == MarketPosition.Long	&& 
							 	Close[0] < LongTargetChangeToLocation &&
						  		Close[0] >= RegressionChannel1.Middle[0] &&
						  		InRedLongTargetMoveRunOnce == false)
						  {
						   SetProfitTarget("EngulfBonusTradeL", CalculationMode.Price, RegressionChannel2.Upper[0], true);
						   InRedLongTargetMoveRunOnce	= true;
						   Draw.Text(this, "Trender Text_L.RedTarMv " + Convert.ToString(CurrentBars[0]),"L.RedTarMv",0,High[0]+60*TickSize);	   
						  }
						
						  
					  }
			    }	//end long
			  }
		}
		/// <summary>
		/// Runs on every fill. It redraws the position line, and when the position is flat and no
		/// reversal bypass is active, it resets the short and long state for the active mode. Both
		/// resets can run on the same flat fill if both sides hold state.
		/// </summary>
		protected override void OnExecutionUpdate(Cbi.Execution execution, string executionId, double price, int quantity, Cbi.MarketPosition marketPosition, string orderId, DateTime time)
		{
			 Draw.TextFixed(this, "Trender Fixed text_1","Top & Bottom Catcher Position " + Convert.ToString(Position.Quantity) + " "+ Convert.ToString(Position.MarketPosition) +". Average: "+ Convert.ToString(Position.AveragePrice) + "     Trade Name Append Text: " + TradeNameAppend, TextPosition.BottomLeft); 
			// A fill that leaves a position open ends a reversal's bypass, so the next flat fill resets.
			if(Position.MarketPosition != MarketPosition.Flat) BypassOnExecUpdate = false;
			// The standard-mode reset runs only when both bonus switches are off. The yellow and
			// engulf branches below each test only their own switch.
			if(TakeAltYellowTrade == false && TakeAltEngulfContinuationTrade == false )
			 {			
				if(Position.MarketPosition == MarketPosition.Flat)
					{		
						// Resets when any short field is away from its empty value (false or 0).
						// Each reset draws a "s2f" marker.
						if((InShortingRegimine == true || ShortTargetChangeToLocation > 0 || TrackingBarProgressUp > 0	) && BypassOnExecUpdate == false)
			  				{
								Draw.Text(this, "Trender Text_s2f " + Convert.ToString(CurrentBars[0]),	"s2f",0,High[0]+60*TickSize);	
			  				
			  				InShortingRegimine = false;
							ShortTargetChangeToLocation = 0;
							TrackingBarProgressUp = 0;
							changedisable = false;
							InRedShortTargetMoveRunOnce = false;
							    // Re-registering the tick stops replaces a break-even price stop
							    // before the next position.
							    if (StopTicks>0) 
							    	{
								    SetStopLoss("TopAndBottomCatcherL" + TradeNameAppend, CalculationMode.Ticks, StopTicks, false);
								 	SetStopLoss("TopAndBottomCatcherS" + TradeNameAppend, CalculationMode.Ticks, StopTicks, false); 
							    	}
							     if (StopTicks==0) 
							    	{
								     SetStopLoss("TopAndBottomCatcherS" + TradeNameAppend, CalculationMode.Price, ShortTargetChangeToLocation, false); 
							    	}
			   				}
			  				}
			  	if(Position.MarketPosition == MarketPosition.Flat )
					{		
					// The long side is "set" when any field is away from its 1000000 sentinel or
					// the regime flag is on.
					if((InBuyingRegimine == true || LongTargetChangeToLocation < 1000000 || TrackingBarProgressDown <1000000)	&& BypassOnExecUpdate == false)
						{
						Draw.Text(this, "Trender Text_l2f " + Convert.ToString(CurrentBars[0]),	"l2f",0,High[0]+60*TickSize);	
				    	InBuyingRegimine = false;
					    LongTargetChangeToLocation = 1000000;
					    TrackingBarProgressDown = 1000000;
					    changeLongdisable = false;
					    InRedLongTargetMoveRunOnce = false;
					    if (StopTicks>0) 
						    {
						     SetStopLoss("TopAndBottomCatcherL" + TradeNameAppend, CalculationMode.Ticks, StopTicks, false);
						     SetStopLoss("TopAndBottomCatcherS" + TradeNameAppend, CalculationMode.Ticks, StopTicks, false);
						    }
						 if (StopTicks==0) 
						    {
						     SetStopLoss("TopAndBottomCatcherL" + TradeNameAppend, CalculationMode.Price, 0, false);
						    }
			   			}
			  			}
			 }
			 // The yellow branch repeats the reset using the YellowTrade names for the tick stops.
			 if(TakeAltYellowTrade	== true)
			 {
						 Draw.TextFixed(this, "Trender Fixed text_1","Top & Bottom Catcher Position " + Convert.ToString(Position.Quantity) + " "+ Convert.ToString(Position.MarketPosition) +". Average: "+ Convert.ToString(Position.AveragePrice) + "     Trade Name Append Text: " + TradeNameAppend, TextPosition.BottomLeft); 
						if(Position.MarketPosition == MarketPosition.Flat)
					{		
						if((InShortingRegimine == true || ShortTargetChangeToLocation > 0 || TrackingBarProgressUp > 0	) && BypassOnExecUpdate == false)
			  				{
								Draw.Text(this, "Trender Text_s2f " + Convert.ToString(CurrentBars[0]),	"s2f",0,High[0]+60*TickSize);	
			  				
			  				InShortingRegimine = false;
							ShortTargetChangeToLocation = 0;
							TrackingBarProgressUp = 0;
							changedisable = false;
							InRedShortTargetMoveRunOnce = false;
							    if (StopTicks>0) 
							    	{
								    SetStopLoss("YellowTradeL", CalculationMode.Ticks, StopTicks, false);
								 	SetStopLoss("YellowTradeS", CalculationMode.Ticks, StopTicks, false); 
							    	}
							     if (StopTicks==0) 
							    	{
								     SetStopLoss("TopAndBottomCatcherS" + TradeNameAppend, CalculationMode.Price, ShortTargetChangeToLocation, false); 
							    	}
			   				}
			  				}
			  	if(Position.MarketPosition == MarketPosition.Flat )
					{		
					if((InBuyingRegimine == true || LongTargetChangeToLocation < 1000000 || TrackingBarProgressDown <1000000)	&& BypassOnExecUpdate == false)
						{
						Draw.Text(this, "Trender Text_l2f " + Convert.ToString(CurrentBars[0]),	"l2f",0,High[0]+60*TickSize);	
				    	InBuyingRegimine = false;
					    LongTargetChangeToLocation = 1000000;
					    TrackingBarProgressDown = 1000000;
					    changeLongdisable = false;
					    InRedLongTargetMoveRunOnce = false;
					    if (StopTicks>0) 
						    {
						     SetStopLoss("YellowTradeL", CalculationMode.Ticks, StopTicks, false);
						     SetStopLoss("YellowTradeS", CalculationMode.Ticks, StopTicks, false);
						    }
						 if (StopTicks==0) 
						    {
						     SetStopLoss("TopAndBottomCatcherL" + TradeNameAppend, CalculationMode.Price, 0, false);
						    }
			   			}
			  			}
			 
			 }	
			 
			  //REPEAT WITH ENGULF CONTINUATION
			   if(TakeAltEngulfContinuationTrade	== true)
			 {
						 // Same redraw and reset for engulf mode, using the EngulfBonusTrade
						 // names.
						 Draw.TextFixed(this, "Trender Fixed text_1","Top & Bottom Catcher Position " + Convert.ToString(Position.Quantity) + " "+ Convert.ToString(Position.MarketPosition) +". Average: "+ Convert.ToString(Position.AveragePrice) + "     Trade Name Append Text: " + TradeNameAppend, TextPosition.BottomLeft); 
						if(Position.MarketPosition == MarketPosition.Flat)
					{		
						if((InShortingRegimine == true || ShortTargetChangeToLocation > 0 || TrackingBarProgressUp > 0	) && BypassOnExecUpdate == false)
			  				{
								Draw.Text(this, "Trender Text_s2f " + Convert.ToString(CurrentBars[0]),	"s2f",0,High[0]+60*TickSize);	
			  				
			  				InShortingRegimine = false;
							ShortTargetChangeToLocation = 0;
							TrackingBarProgressUp = 0;
							changedisable = false;
							InRedShortTargetMoveRunOnce = false;
							    if (StopTicks>0) 
							    	{
								    SetStopLoss("EngulfBonusTradeL", CalculationMode.Ticks, StopTicks, false);
								 	SetStopLoss("EngulfBonusTradeS", CalculationMode.Ticks, StopTicks, false); 
							    	}
							     if (StopTicks==0) 
							    	{
								     SetStopLoss("TopAndBottomCatcherS" + TradeNameAppend, CalculationMode.Price, ShortTargetChangeToLocation, false); 
							    	}
			   				}
			  				}
			  	if(Position.MarketPosition == MarketPosition.Flat )
					{		
					if((InBuyingRegimine == true || LongTargetChangeToLocation < 1000000 || TrackingBarProgressDown <1000000)	&& BypassOnExecUpdate == false)
						{
						Draw.Text(this, "Trender Text_l2f " + Convert.ToString(CurrentBars[0]),	"l2f",0,High[0]+60*TickSize);	
				    	InBuyingRegimine = false;
					    LongTargetChangeToLocation = 1000000;
					    TrackingBarProgressDown = 1000000;
					    changeLongdisable = false;
					    InRedLongTargetMoveRunOnce = false;
					    if (StopTicks>0) 
						    {
						     SetStopLoss("EngulfBonusTradeL", CalculationMode.Ticks, StopTicks, false);
						     SetStopLoss("EngulfBonusTradeS", CalculationMode.Ticks, StopTicks, false);
						    }
						 if (StopTicks==0) 
						    {
						     SetStopLoss("TopAndBottomCatcherL" + TradeNameAppend, CalculationMode.Price, 0, false);
						    }
			   			}
			  			}
			 
			 }
		}
		#region Properties A
        
        /// <summary>
        /// Text appended to the standard signal names only. Changing it changes which orders the
        /// standard targets and stops attach to.
        /// </summary>
        [NinjaScriptPropertyAttribute]
        [Display(Name="TradeNameAppend", Order=6, GroupName="1. Standard Settings")]
        public string TradeNameAppend
        { get; set; }
        
        /// <summary>
        /// Selects yellow mode. Entries run only when exactly one bonus switch is on.
        /// </summary>
        [NinjaScriptPropertyAttribute]
        [Display(Name="TakeAltYellowTrade", Order=10, GroupName="3. BONUS TRADES, run each separately!")]
        public bool TakeAltYellowTrade
        { get; set; }
        
        /// <summary>
        /// Selects engulf mode. With TakeAltYellowTrade also on, OnBarUpdate takes no trades.
        /// </summary>
        [NinjaScriptPropertyAttribute]
        [Display(Name="TakeAltEngulfContinuationTrade", Order=20, GroupName="3. BONUS TRADES, run each separately!")]
        public bool TakeAltEngulfContinuationTrade
        { get; set; }
        
        [NinjaScriptPropertyAttribute]
        [Display(Name="LongTrades", Order=40, GroupName="1. Standard Settings")]
        public bool LongTrades
        { get; set; }
        
        [NinjaScriptPropertyAttribute]
        [Display(Name="ShortTrades", Order=60, GroupName="1. Standard Settings")]
        public bool ShortTrades
        { get; set; }
        
        /// <summary>
        /// 0 selects channel-based price targets and engulf body-sum tick targets. Any positive
        /// value registers that fixed tick target for every signal name.
        /// </summary>
        [NinjaScriptPropertyAttribute]
        [Range(0, int.MaxValue)]
        [Display(Name="TargetTicksOPTIONALOrLeaveAsZeroForBuiltInTargeting", Order=300, GroupName="1. Standard Settings")]
        public int TargetTicksOPTIONALOrLeaveAsZeroForBuiltInTargeting
        { get; set; }
        
        /// <summary>
        /// 0 registers no tick stop and shows "No Stoploss Set". The flat reset re-applies this
        /// distance when it is positive.
        /// </summary>
        [NinjaScriptPropertyAttribute]
        [Range(0, int.MaxValue)]
        [Display(Name="StopTicks", Order=310, GroupName="1. Standard Settings")]
        public int StopTicks
        { get; set; }
        
        /// <summary>
        /// Entry blocks only check that it is at least 1. The order limit itself comes from
        /// EntriesPerDirection, which is set to 1 in the defaults.
        /// </summary>
        [NinjaScriptPropertyAttribute]
        [Range(1, 5)]
        [Display(Name="EntriesPerDirectionENTER1to5", Order=380, GroupName="1. Standard Settings")]
        private int EntriesPerDirectionENTER1to5
        { get; set; }
        
        /// <summary>
        /// Adds the intercept-below-inner-band test to the standard short trigger, and
        /// intercept-above to the long.
        /// </summary>
        [NinjaScriptPropertyAttribute]
        [Display(Name="AddYellowLineIntegrationLimiter", Order=340, GroupName="1. Standard Settings")]
        public bool AddYellowLineIntegrationLimiter
        { get; set; }
        
        /// <summary>
        /// Enables moving the stop to the entry close once a close is past the middle line and at
        /// or beyond the entry close.
        /// </summary>
        [NinjaScriptPropertyAttribute]
        [Display(Name="StopToBreakEvenAfterAnyClosePastMidLineAndWhileGreen", Order=360, GroupName="1. Standard Settings")]
        public bool StopToBreakEvenAfterAnyClosePastMidLineAndWhileGreen
        { get; set; }
        
        /// <summary>
        /// Enables the once-only target move for losing positions past the middle line: to the
        /// inner lower band for shorts and the inner upper band for longs.
        /// </summary>
        [NinjaScriptPropertyAttribute]
        [Display(Name="TargetToLowerBandAfterAnyClosePastMidLineAndWhileRed", Order=380, GroupName="2. Advanced Use")]
        public bool TargetToLowerBandAfterAnyClosePastMidLineAndWhileRed
        { get; set; }
        
        /// <summary>
        /// When true, historical bars place no orders and only realtime bars trade.
        /// </summary>
        [NinjaScriptPropertyAttribute]
        [Display(Name="DisallowHistoricalTrades", Order=900, GroupName="1. Standard Settings")]
        public bool DisallowHistoricalTrades
        { get; set; }
        #endregion
	}
}
