/*
 * Reacts to filled executions in two ways: it emails trade and position alerts, and it clears the
 * pending-entry state for the side that filled. It also declares the settings that drive this and
 * other parts of the strategy. OnExecutionUpdate handles the flat case first. It matches the fill
 * against exit signal names on the current bar, mails an exit alert naming the side held in
 * PositionForExitEmail, then mails a FLAT update and stores FLAT. A short or long fill while that
 * side's first pending-order count is positive resets that side's tracking levels, may update the
 * order-to-execution ratio, mails entry and position alerts, and stores the new side.
 * PositionForExitEmail is the state that carries the side from the entry mails to the later exit
 * mails.
 */
using System;
using System.ComponentModel.DataAnnotations;
using NinjaTrader.Cbi;
using NinjaTrader.NinjaScript.DrawingTools;

namespace NinjaTrader.NinjaScript.Strategies.TELSAVEL 
{
	public partial class EbbnFlow41 : Strategy
	{
		
   /// <summary>
   /// Called for each execution. The price and time arguments appear only in alert text. The time
   /// is printed as received, followed by the literal label EDT, with no time zone conversion.
   /// </summary>
   protected override void OnExecutionUpdate(NinjaTrader.Cbi.Execution execution, string executionId, double price, int quantity, NinjaTrader.Cbi.MarketPosition marketPosition, string orderId, DateTime time)
        {
  	
    // Only executions whose order exists and is already in the Filled state get past this test. A
    // fill whose order has not reached Filled causes no alert and no reset.
    if (execution.Order != null && execution.Order.OrderState == NinjaTrader.Cbi.OrderState.Filled)
    	{
		   					// The mailing and the short and long resets all sit inside this OR.
		   					// With UsePreSetupLimitEntry and SendEmailAlert both false, a fill
		   					// changes nothing here, not even the pending-order fields. Either flag
		   					// alone opens the reset path.
		   					if ( UsePreSetupLimitEntry || SendEmailAlert )
		   					{
		   					
		   					if ( SendEmailAlert )
		   					{
		   								// Being flat after a fill is what marks it as an exit.
		   								// Every filled execution seen while flat runs this whole
		   								// block, including the FLAT update at its end.
		   								if (Position.MarketPosition == MarketPosition.Flat )
		   									{
				   								Print(execution.ToString());
				   									// BarsSinceExitExecution returns 0 when an exit with
				   									// this signal name filled on the current bar of the
				   									// primary series. The four name checks are separate
				   									// ifs, so exits with different names on the same bar
				   									// each send their own mail.
				   									if ( BarsSinceExitExecution(0, "Profit target", 0) == 0 )
				   									{
				   										Print(execution.ToString());
				   										// The two tests are exact complements, so exactly
				   										// one of the pair sends. The micro form changes only
				   										// the body, which adds "or M" and the full
				   										// instrument name; the subject is the same.
				   										// PositionForExitEmail still holds the side stored
				   										// at entry here.
				   										if 	( MicroInstrumentExists )
				   											{
					   											SendMail(EmailAlertsTo, "EbbnFlow Trade Alert " + Instrument.FullName + " " + AlertStrategyName + " Action: EXIT " + PositionForExitEmail + " (Profit target TRIGGERED) at " + time + " EDT", "EbbnFlow Trade Alert " + Instrument.FullName + " or M" + Instrument.FullName + " " + AlertStrategyName + " Action: EXIT " + PositionForExitEmail + " (Profit target TRIGGERED) at " + time + " EDT." + "  Price at time of alert is: " + price);
				   											}
				   										if 	( !MicroInstrumentExists )	
				   											{	
					   											SendMail(EmailAlertsTo, "EbbnFlow Trade Alert " + Instrument.FullName + " " + AlertStrategyName + " Action: EXIT " + PositionForExitEmail + " (Profit target TRIGGERED) at " + time + " EDT", "EbbnFlow Trade Alert " + Instrument.FullName + " " + AlertStrategyName + " Action: EXIT " + PositionForExitEmail + " (Profit target TRIGGERED) at " + time + " EDT." + "  Price at time of alert is: " + price);	
				   											}
				   											
				   										Print("Profit Target Triggered");
				   									}
				   								
				   									// The exit signal named Sell is matched the same way
				   									// and reported as an Alt. sell.
				   									if ( BarsSinceExitExecution(0, "Sell", 0) == 0 )
				   									{
				   										
				   										if 	( MicroInstrumentExists )
				   											{
					   											SendMail(EmailAlertsTo, "EbbnFlow Trade Alert " + Instrument.FullName + " " + AlertStrategyName + " Action: EXIT " + PositionForExitEmail + " (Alt. sell TRIGGERED) at " + time + " EDT", "EbbnFlow Trade Alert " + Instrument.FullName + " or M" + Instrument.FullName + " " + AlertStrategyName + " Action: EXIT " + PositionForExitEmail + " (Alt. sell TRIGGERED) at " + time + " EDT." + "  Price at time of alert is: " + price);
				   											}
				   										if 	( !MicroInstrumentExists )
				   											{	
					   											SendMail(EmailAlertsTo, "EbbnFlow Trade Alert " + Instrument.FullName + " " + AlertStrategyName + " Action: EXIT " + PositionForExitEmail + " (Alt. sell TRIGGERED) at " + time + " EDT", "EbbnFlow Trade Alert " + Instrument.FullName + " " + AlertStrategyName + " Action: EXIT " + PositionForExitEmail + " (Alt. sell TRIGGERED) at " + time + " EDT." + "  Price at time of alert is: " + price);	
				   											}
				   										
				   											Print("Alt. Sell Triggered");
				   									}
				   									
				   									// Matches the exit signal named Buy to cover and
				   									// reports it as an Alt. buy to cover.
				   									if ( BarsSinceExitExecution(0, "Buy to cover", 0) == 0 )
				   									{
				   																	
				   										if 	( MicroInstrumentExists )
				   											{
					   											SendMail(EmailAlertsTo, "EbbnFlow Trade Alert " + Instrument.FullName + " " + AlertStrategyName + " Action: EXIT " + PositionForExitEmail + " (Alt. buy to cover TRIGGERED) at" + time + " EDT", "EbbnFlow Trade Alert " + Instrument.FullName + " or M" + Instrument.FullName + " " + AlertStrategyName + " Action: EXIT " + PositionForExitEmail + " (Alt. buy to cover TRIGGERED) at" + time + " EDT." + "  Price at time of alert is: " + price);
				   											}
				   										if 	( !MicroInstrumentExists )
				   											{
				   												SendMail(EmailAlertsTo, "EbbnFlow Trade Alert " + Instrument.FullName + " " + AlertStrategyName + " Action: EXIT " + PositionForExitEmail + " (Alt. buy to cover TRIGGERED) at" + time + " EDT", "EbbnFlow Trade Alert " + Instrument.FullName + " " + AlertStrategyName + " Action: EXIT " + PositionForExitEmail + " (Alt. buy to cover TRIGGERED) at" + time + " EDT." + "  Price at time of alert is: " + price);	
				   											}
				   											
				   											Print("Alt. Buy To Cover Triggered");
				   									}
				   									
				   									// Matches the Stop loss exit signal. Like the other
				   									// exits, its mail carries the execution price passed
				   									// to this method.
				   									if ( BarsSinceExitExecution(0, "Stop loss", 0) == 0 )
				   									{
				   																	
				   										if 	( MicroInstrumentExists )
				   											{
					   											SendMail(EmailAlertsTo, "EbbnFlow Trade Alert " + Instrument.FullName + " " + AlertStrategyName + " Action: EXIT " + PositionForExitEmail + " (Stop loss TRIGGERED)  at" + time + " EDT", "EbbnFlow Trade Alert " + Instrument.FullName + " or M" + Instrument.FullName + " " + AlertStrategyName + " Action: EXIT " + PositionForExitEmail + " (Stop loss TRIGGERED)  at" + time + " EDT." + "  Price at time of alert is: " + price);
				   											}
				   										if 	( !MicroInstrumentExists )
				   											{
				   												SendMail(EmailAlertsTo, "EbbnFlow Trade Alert " + Instrument.FullName + " " + AlertStrategyName + " Action: EXIT " + PositionForExitEmail + " (Stop loss TRIGGERED)  at" + time + " EDT", "EbbnFlow Trade Alert " + Instrument.FullName + " " + AlertStrategyName + " Action: EXIT " + PositionForExitEmail + " (Stop loss TRIGGERED)  at" + time + " EDT." + "  Price at time of alert is: " + price);	
				   											}
				   											
				   											Print("Stop Loss Triggered");
				   									}
		   										
			   										// The FLAT update goes out on every flat fill,
			   										// whether or not any exit name matched above. It
			   										// carries no price.
			   										if 	( MicroInstrumentExists )
			   											{
			   												SendMail(EmailAlertsTo, "EbbnFlow Position Update " + Instrument.FullName + " " + AlertStrategyName + " Market Position = FLAT ", "Update for " + Instrument.FullName + " or M" + Instrument.FullName + " " + AlertStrategyName + ": Market Position = FLAT at " + time + " EDT");
			   											}
		   										if 	( !MicroInstrumentExists )
		   											{	
		   												SendMail(EmailAlertsTo, "EbbnFlow Position Update " + Instrument.FullName + " " + AlertStrategyName + " Market Position = FLAT ", "Update for " + Instrument.FullName + " " + AlertStrategyName + ": Market Position = FLAT at " + time + " EDT");	
		   											}		   										

						 		  		  // Set only after all exit mails, so those mails still
						 		  		  // name the side of the position just closed. Moving this
						 		  		  // line earlier would make them report FLAT.
						 		  		  PositionForExitEmail = "FLAT";
		   								}
		   					}
		   								
		   							
		   							// Resets happen only while the first pending short count is
		   							// positive. Zeroing it below makes later short fills skip this
		   							// block, so the reset and the entry mails run once per pending
		   							// setup.
		   							if (Set1stPendingShortOrderCount > 0 && Position.MarketPosition == MarketPosition.Short )
		   								{
		   								Print(execution.ToString());
										// Short-side locations, stops and the lowest flat close
										// are set to 1000000, and the short targets to 0. The long
										// branch mirrors this, using 0 for locations and stops and
										// 1000000 for targets.
										CurrTakeTradeSHORTLocation = 1000000;
								  		CurrentLowestBarCloseWhenFlat = 1000000;
								  		Set1stPendingShortOrderCount = 0;
								  		// Drawing with the fixed tag statustopright replaces the
								  		// text last drawn under that tag, so only the latest
								  		// status shows.
								  		Draw.TextFixed(this, "statustopright", "3altShort Reset After Fill", TextPosition.TopRight);
								  		SkippingShort1Location = 1000000;
								  		SkippingShort1StopLocation = 1000000;
								  		SkippingShort1TargetLocation = 0;
								  		SkippingShort2Location = 1000000;
								  		SkippingShort2StopLocation = 1000000;
								  		SkippingShort2TargetLocation = 0;
								  		// The pending flag is side-specific, but both freeze flags
								  		// below are shared with the long branch, so a fill on
								  		// either side clears them.
								  		PendingLiveShort1Order = false;
								  		FreezeAdvanceXtimesVOLSMA = false;
								  		FreezeAdvanceATR = false;
								  		
								  		// The ratio is recomputed only when both
								  		// UsePreSetupLimitEntry and CalculateOER are true.
								  		// SendEmailAlert alone resets state but leaves the
								  		// counters untouched.
								  		if ( UsePreSetupLimitEntry && CalculateOER == true)
									  		{
									  		// The fill is counted first, so the ratio below
									  		// already includes it.
									  		OERcalcExecutions = OERcalcExecutions +1;
					       				 	// The cast makes the division floating point. For
					       				 	// example, 4 submissions, 2 revisions and 1
					       				 	// cancellation, with executions raised from 2 to 3,
					       				 	// give 7 / (3 + 1) = 1.75. Integer division would give
					       				 	// 1.
					       				 	OERcalculation = (double)(OERcalcSubmissions + OERcalcRevisions + OERcalcCancellations)/(OERcalcExecutions +1);
				
				 							// Times[0][1] is the timestamp of the bar one back on
				 							// the primary series, so at least two bars must exist.
				 							// The label replaces any earlier statustopleft text.
				 							Draw.TextFixed(this, "statustopleft", "OERcalculation= (OERcalcSubmissions " + OERcalcSubmissions + " + OERcalcRevisions " + OERcalcRevisions + " + OERcalcCancellations " + OERcalcCancellations + ")/(OERcalcExecutions " + OERcalcExecutions + " +1)= " + OERcalculation + " at " + Times[0][1], TextPosition.TopLeft);
									  		
									  		}
								  		
								  		// Each qualifying short fill sends two mails, a trade
								  		// alert and a position update, each in plain or micro
								  		// form. The side is stored only when mail is on.
								  		if ( SendEmailAlert )
		   										{
		   											if 	( !MicroInstrumentExists )
		   												{	
		   													SendMail(EmailAlertsTo, "EbbnFlow Trade Alert " + Instrument.FullName + " " + AlertStrategyName + " Action: Sell (SHORT Entry) at " + time + " EDT", "EbbnFlow Trade Alert " + Instrument.FullName + " " + AlertStrategyName + " Action: Sell (SHORT Entry) at " + time + " EDT." + "  Price at time of alert is: " + price);		
		   												}
		   												
		   											if 	( MicroInstrumentExists )
		   												{
		   													SendMail(EmailAlertsTo, "EbbnFlow Trade Alert " + Instrument.FullName + " " + AlertStrategyName + " Action: Sell (SHORT Entry) at " + time + " EDT", "EbbnFlow Trade Alert " + Instrument.FullName + " or M" + Instrument.FullName + " " + AlertStrategyName + " Action: Sell (SHORT Entry) at " + time + " EDT." + "  Price at time of alert is: " + price);
		   												}
		   											
		   											if 	( !MicroInstrumentExists )
		   												{
		   													SendMail(EmailAlertsTo, "EbbnFlow Position Update " + Instrument.FullName + " " + AlertStrategyName + " Market Position = SHORT ", "Update for " + Instrument.FullName + " " + AlertStrategyName + ": Market Position = SHORT at " + time + " EDT");	
		   												}
		   											
		   											if 	( MicroInstrumentExists )
		   												{
		   													SendMail(EmailAlertsTo, "EbbnFlow Position Update " + Instrument.FullName + " " + AlertStrategyName + " Market Position = SHORT ", "Update for " + Instrument.FullName + " or M" + Instrument.FullName + " " + AlertStrategyName + ": Market Position = SHORT at " + time + " EDT");
		   												}

									  		// Read by the exit mails in the flat branch before it
									  		// is set back to FLAT.
									  		PositionForExitEmail = "SHORT";
		   										}
		   								}
		   								
		   								
		   					// Mirror of the short branch for a long fill while the first pending
		   					// long count is positive. Zeroing the count below limits it to one
		   					// pass per setup.
		   					if (Set1stPendingLongOrderCount > 0 && Position.MarketPosition == MarketPosition.Long )
		   								{
		   								// Long locations, stops and the highest flat close reset
		   								// to 0, and long targets to 1000000, the reverse of the
		   								// short sentinels.
		   								CurrTakeTradeLONGLocation = 0; 
		   								CurrentHighestBarCloseWhenFlat = 0;
		   								Set1stPendingLongOrderCount = 0;
		   								SkippingLong1Location = 0;
		   								SkippingLong1StopLocation = 0;
		   								SkippingLong1TargetLocation = 1000000;
		   								SkippingLong2Location = 0;
		   								SkippingLong2StopLocation = 0;
		   								SkippingLong2TargetLocation = 1000000;
		   								// Shares the statustopright tag with the short branch, so
		   								// each side's reset message overwrites the other.
		   								Draw.TextFixed(this, "statustopright", "3altLong Reset After Fill", TextPosition.TopRight);
		   								PendingLiveLong1Order = false;
		   								FreezeAdvanceXtimesVOLSMA = false;
								  		FreezeAdvanceATR = false;
								  		
								  		if ( UsePreSetupLimitEntry && CalculateOER == true)
									  		{
									  		// Uses the same counters as the short branch, so long
									  		// and short fills feed one running ratio.
									  		OERcalcExecutions = OERcalcExecutions +1;
					       				 	OERcalculation = (double)(OERcalcSubmissions + OERcalcRevisions + OERcalcCancellations)/(OERcalcExecutions +1);
				
				 							Draw.TextFixed(this, "statustopleft", "OERcalculation= (OERcalcSubmissions " + OERcalcSubmissions + " + OERcalcRevisions " + OERcalcRevisions + " + OERcalcCancellations " + OERcalcCancellations + ")/(OERcalcExecutions " + OERcalcExecutions + " +1)= " + OERcalculation + " at " + Times[0][1] , TextPosition.TopLeft);
									  		
									  		}
		   								
		   										// Same pair of entry and position mails as the short
		   										// branch, worded for a long entry.
		   										if ( SendEmailAlert )
		   										{
		   											if 	( !MicroInstrumentExists )
		   												{	
		   													SendMail(EmailAlertsTo, "EbbnFlow Trade Alert " + Instrument.FullName + " " + AlertStrategyName + " Action: Buy (LONG Entry)  at " + time + " EDT", "EbbnFlow Trade Alert " + Instrument.FullName + " " + AlertStrategyName + " Action: Buy (LONG Entry)  at " + time + " EDT." + "  Price at time of alert is: " + price);		
		   												}
		   											
		   											if 	( MicroInstrumentExists )
		   												{
		   													SendMail(EmailAlertsTo, "EbbnFlow Trade Alert " + Instrument.FullName + " " + AlertStrategyName + " Action: Buy (LONG Entry)  at " + time + " EDT", "EbbnFlow Trade Alert " + Instrument.FullName + " or M" + Instrument.FullName + " " + AlertStrategyName + " Action: Buy (LONG Entry)  at " + time + " EDT." + "  Price at time of alert is: " + price);
		   												}
		   											
		   											if 	( !MicroInstrumentExists )
		   												{
		   													SendMail(EmailAlertsTo, "EbbnFlow Position Update " + Instrument.FullName + " " + AlertStrategyName + " Market Position = LONG ", "Update for " + Instrument.FullName + " " + AlertStrategyName + ": Market Position = LONG at " + time + " EDT");	
		   												}
		   											
		   											if 	( MicroInstrumentExists )
		   												{
		   													SendMail(EmailAlertsTo, "EbbnFlow Position Update " + Instrument.FullName + " " + AlertStrategyName + " Market Position = LONG ", "Update for " + Instrument.FullName + " or M" + Instrument.FullName + " " + AlertStrategyName + ": Market Position = LONG at " + time + " EDT");
		   												}

									  		// Stored for the later exit mails.
									  		PositionForExitEmail = "LONG";
		   										}
		   				}
		   				}
		   			}												
			}
		
		#region Properties
		/// <summary>
		/// Order 10 places this first within the Parameters group. Display order follows the Order
		/// numbers, not the order in this file.
		/// </summary>
		[NinjaScriptPropertyAttribute]
		[Display(Name="Trade1ON", Description="Trade1ON?", Order=10, GroupName="Parameters")]
		private bool Trade1ON
		{ get; set; }
		
		/// <summary>
		/// Order 12 puts this in the 1. Basic Parameters group, ahead of
		/// TakeTradeDistFromFurthestBarClose at 30.
		/// </summary>
		[NinjaScriptPropertyAttribute]
        [Display(Name="StartInDivertedMode", Description="StartInDivertedMode", Order=12, GroupName="1. Basic Parameters")]
        public bool StartInDivertedMode
        { get; set; }
		
		/// <summary>
		/// Order 113 places this after settings numbered up to 90 in the same group, not next to
		/// Trade1ON.
		/// </summary>
		[NinjaScriptPropertyAttribute]
		[Display(Name="Trade2ON", Description="Trade2ON?", Order=113, GroupName="Parameters")]
		private bool Trade2ON
		{ get; set; }
		
		/// <summary>
		/// Gates the pending-order resets together with SendEmailAlert. Together with CalculateOER
		/// it also enables the ratio update.
		/// </summary>
		[NinjaScriptPropertyAttribute]
		[Display(Name="UsePreSetupLimitEntry", Description="UsePreSetupLimitEntry", Order=14, GroupName="Parameters")]
		private bool UsePreSetupLimitEntry
		{ get; set; }
		
		/// <summary>
		/// Turns on every SendMail call in OnExecutionUpdate. Because the outer test is an OR, it
		/// also enables the short and long resets by itself.
		/// </summary>
		[NinjaScriptPropertyAttribute]
		[Display(Name="SendEmailAlert", Description="SendEmailAlert", Order=15, GroupName="Parameters")]
		private bool SendEmailAlert
		{ get; set; }
		
		/// <summary>
		/// When true, every mail body adds "or M" followed by the full instrument name. Subjects
		/// stay the same either way.
		/// </summary>
		[NinjaScriptPropertyAttribute]
		[Display(Name="MicroInstrumentExists", Description="MicroInstrumentExists", Order=16, GroupName="Parameters")]
		private bool MicroInstrumentExists
		{ get; set; }
		
		/// <summary>
		/// Inserted after the instrument name in every subject and body. If empty, the text simply
		/// runs the neighbouring words together with extra spaces.
		/// </summary>
		[NinjaScriptPropertyAttribute]
		[Display(Name="AlertStrategyName", Description="AlertStrategyName", Order=17, GroupName="Parameters")]
		private string AlertStrategyName
		{ get; set; }
		
		/// <summary>
		/// Passed as the recipient to every SendMail call in OnExecutionUpdate.
		/// </summary>
		[NinjaScriptPropertyAttribute]
		[Display(Name="EmailAlertsTo", Description="EmailAlertsTo", Order=20, GroupName="Parameters")]
		private string EmailAlertsTo
		{ get; set; }
		
		/// <summary>
		/// Takes effect only when UsePreSetupLimitEntry is also true.
		/// </summary>
		[NinjaScriptPropertyAttribute]
		[Display(Name="CalculateOER", Description="CalculateOER", Order=22, GroupName="Parameters")]
		private bool CalculateOER
		{ get; set; }
		
		[NinjaScriptPropertyAttribute]
		[Display(Name="BarCloseRetraceON", Description="BarCloseRetraceON", Order=23, GroupName="Parameters")]
		private bool BarCloseRetraceON
		{ get; set; }
		
		[NinjaScriptPropertyAttribute]
		[Display(Name="STOPGOBBLERON", Description="STOPGOBBLERON", Order=24, GroupName="Parameters")]
		private bool STOPGOBBLERON
		{ get; set; }

		/// <summary>
		/// Orders 24 and 25 keep the two STOPGOBBLER switches together, and the four SG2 suspend
		/// switches follow at 26 to 29.
		/// </summary>
		[NinjaScriptPropertyAttribute]
		[Display(Name="STOPGOBBLER2ON", Description="STOPGOBBLER2ON", Order=25, GroupName="Parameters")]
		private bool STOPGOBBLER2ON
		{ get; set; }

		[NinjaScriptPropertyAttribute]
		[Display(Name="SG2TensSuspend", Description="SG2TensSuspend", Order=26, GroupName="Parameters")]
		private bool SG2TensSuspend
		{ get; set; }
		
		[NinjaScriptPropertyAttribute]
		[Display(Name="SG2ZerosFromLessThanFoursSuspend", Description="SG2ZerosFromLessThanFoursSuspend", Order=27, GroupName="Parameters")]
		private bool SG2ZerosFromLessThanFoursSuspend
		{ get; set; }
		
		[NinjaScriptPropertyAttribute]
		[Display(Name="SG2ChangeByTenOrMoreDownSuspend", Description="SG2ChangeByTenOrMoreDownSuspend", Order=28, GroupName="Parameters")]
		private bool SG2ChangeByTenOrMoreDownSuspend
		{ get; set; }
		
		[NinjaScriptPropertyAttribute]
		[Display(Name="SG2FiveOrMoreUpsOrDownsSinceLastTradeSuspend", Description="SG2FiveOrMoreUpsOrDownsSinceLastTradeSuspend", Order=29, GroupName="Parameters")]
		private bool SG2FiveOrMoreUpsOrDownsSinceLastTradeSuspend
		{ get; set; }
		
		/// <summary>
		/// The Range attribute rejects values below 1 when the setting is validated.
		/// </summary>
		[Range(1, int.MaxValue)]
		[NinjaScriptPropertyAttribute]
		[Display(Name="TakeTradeDistFromFurthestBarClose", Description="DescTakeTradeDistFromFurthestBarClose", Order=30, GroupName="1. Basic Parameters")]
		public int TakeTradeDistFromFurthestBarClose
		{ get; set; }

		/// <summary>
		/// Attribute order has no effect, so placing Range after Display here behaves the same as
		/// above.
		/// </summary>
		[NinjaScriptPropertyAttribute]
		[Display(Name="Take2NDTradeDistFromHighestBarClose", Description="DescTake2NDTradeDistFromHighestBarClose", Order=31, GroupName="Parameters")]
		[Range(1, int.MaxValue)]
		private int Take2NDTradeDistFromHighestBarClose
		{ get; set; }
		
		/// <summary>
		/// Must be at least 1, like the stop below.
		/// </summary>
		[Range(1, int.MaxValue)]
		[Display(Name="Trade1TARGET", Description="Trade1TARGET", Order=40, GroupName="1. Basic Parameters")]
		[NinjaScriptPropertyAttribute]
		public int Trade1TARGET
		{ get; set; }
		
		[NinjaScriptPropertyAttribute]
		[Display(Name="Trade1STOP", Description="Trade1STOP", Order=50, GroupName="1. Basic Parameters")]
		[Range(1, int.MaxValue)]
		public int Trade1STOP
		{ get; set; }
		
		/// <summary>
		/// Unlike the target and the stop, this range starts at 0, so zero is an accepted value.
		/// </summary>
		[NinjaScriptPropertyAttribute]
		[Range(0, int.MaxValue)]
		[Display(Name="Trade1BREAKEVEN", Description="Trade1BREAKEVEN", Order=60, GroupName="1. Basic Parameters")]
		public int Trade1BREAKEVEN
		{ get; set; }
		
		[NinjaScriptPropertyAttribute]
		[Display(Name="Trade2TARGET", Description="Trade2TARGET", Order=70, GroupName="Parameters")]
		[Range(1, int.MaxValue)]
		private int Trade2TARGET
		{ get; set; }
		
		[NinjaScriptPropertyAttribute]
		[Display(Name="Trade2STOP", Description="Trade2STOP", Order=80, GroupName="Parameters")]
		[Range(1, int.MaxValue)]
		private int Trade2STOP
		{ get; set; }
		
		/// <summary>
		/// Has no Description, so only the name shows for it.
		/// </summary>
		[NinjaScriptPropertyAttribute]
		[Display(Name="OutputID", Order=90, GroupName="Parameters")]
		private string OutputID
		{ get; set; }

		[NinjaScriptPropertyAttribute]
		[Display(Name="UseMITOrders", Description="UseMITOrders", Order=96, GroupName="1. Basic Parameters")]
		public bool UseMITOrders
		{ get; set; }
		
		/// <summary>
		/// Must be a whole number of at least 1.
		/// </summary>
		[NinjaScriptPropertyAttribute]
		[Display(Name="ThreeBarIndicatorBarSizeMinutes", Description="ThreeBarIndicatorBarSizeMinutes", Order=100, GroupName="1. Basic Parameters")]
		[Range(1, int.MaxValue)]
		public int ThreeBarIndicatorBarSizeMinutes
		{ get; set; }

		[NinjaScriptPropertyAttribute]
		[Display(Name="InThreeBarUptrendToStart", Description="InThreeBarUptrendToStart", Order=110, GroupName="1. Basic Parameters")]
		public bool InThreeBarUptrendToStart
		{ get; set; }
		
		[NinjaScriptPropertyAttribute]
		[Display(Name="ShowFibonacciRetrace", Description="ShowFibonacciRetrace", Order=120, GroupName="1. Basic Parameters")]
		public bool ShowFibonacciRetrace
		{ get; set; }
		
		
		/// <summary>
		/// The six ThreeBar modifiers share group 2, ordered 130 to 146. Nothing here stops more
		/// than one of them from being true at once.
		/// </summary>
		[NinjaScriptPropertyAttribute]
		[Display(Name="LongsOnlyIgnoreThreeBarTrend", Description="LongsOnlyIgnoreThreeBarTrend", Order=130, GroupName="2. ThreeBar Reaction Modifiers")]
		public bool LongsOnlyIgnoreThreeBarTrend
		{ get; set; }
		
		[NinjaScriptPropertyAttribute]
		[Display(Name="ShortsOnlyIgnoreThreeBarTrend", Description="ShortsOnlyIgnoreThreeBarTrend", Order=140, GroupName="2. ThreeBar Reaction Modifiers")]
		public bool ShortsOnlyIgnoreThreeBarTrend
		{ get; set; }
		
		[NinjaScriptPropertyAttribute]
		[Display(Name="LongsOnlyWHENINThreeBarTrend", Description="LongsOnlyWHENINThreeBarTrend", Order=141, GroupName="2. ThreeBar Reaction Modifiers")]
		public bool LongsOnlyWHENINThreeBarTrend
		{ get; set; }

		[NinjaScriptPropertyAttribute]
		[Display(Name="ShortsOnlyWHENINThreeBarTrend", Description="ShortsOnlyWHENINThreeBarTrend", Order=142, GroupName="2. ThreeBar Reaction Modifiers")]
		public bool ShortsOnlyWHENINThreeBarTrend
		{ get; set; }

		[NinjaScriptPropertyAttribute]
		[Display(Name="LongsOnlyWHENINThreeBarDOWNTrend", Description="LongsOnlyWHENINThreeBarDOWNTrend", Order=145, GroupName="2. ThreeBar Reaction Modifiers")]
		public bool LongsOnlyWHENINThreeBarDOWNTrend
		{ get; set; }
		
		[NinjaScriptPropertyAttribute]
		[Display(Name="ShortsOnlyWHENINThreeBarUPTrend", Description="ShortsOnlyWHENINThreeBarUPTrend", Order=146, GroupName="2. ThreeBar Reaction Modifiers")]
		public bool ShortsOnlyWHENINThreeBarUPTrend
		{ get; set; }
		
		/// <summary>
		/// The only setting in group 4.
		/// </summary>
		[Display(Name="ResetEachHalfHour", Description="ResetEachHalfHour", Order=160, GroupName="4. Advanced Use Features")]
		[NinjaScriptPropertyAttribute]
		public bool ResetEachHalfHour
        { get; set; }
		
		/// <summary>
		/// The 6E half-hour and time-restriction switches open group 6 at orders 170 and 180.
		/// </summary>
		[NinjaScriptPropertyAttribute]
		[Display(Name="Set6EHalfHourReset", Description="Set6EHalfHourReset", Order=170, GroupName="6. User Customizations")]
		private bool Set6EHalfHourReset
		{ get; set; }
		
		[NinjaScriptPropertyAttribute]
		[Display(Name="Set6ETimeRestrictions", Description="Set6ETimeRestrictions", Order=180, GroupName="6. User Customizations")]
		private bool Set6ETimeRestrictions
		{ get; set; }
		
		[NinjaScriptPropertyAttribute]
		[Display(Name="Use6EHalfHourDivert", Description="Use6EHalfHourDivert", Order=190, GroupName="6. User Customizations" )]
		public bool Use6EHalfHourDivert
		{ get; set; }
		
		[NinjaScriptPropertyAttribute]
		[Display(Name="UseYMHalfHourDivert", Description="UseYMHalfHourDivert", Order=200, GroupName="6. User Customizations" )]
		public bool UseYMHalfHourDivert
		{ get; set; }
		
		[NinjaScriptPropertyAttribute]
		[Display(Name="UseNQHalfHourDivert", Description="UseNQHalfHourDivert", Order=210, GroupName="6. User Customizations" )]
		public bool UseNQHalfHourDivert
		{ get; set; }

		/// <summary>
		/// The two NQ16 variants sit at 220 and 221, directly after the plain NQ switch at 210.
		/// </summary>
		[NinjaScriptPropertyAttribute]
		[Display(Name="UseNQ16ConservativeHalfHourDivert", Description="UseNQ16ConservativeHalfHourDivert", Order=220, GroupName="6. User Customizations" )]
		public bool UseNQ16ConservativeHalfHourDivert
		{ get; set; }
		
		[NinjaScriptPropertyAttribute]
		[Display(Name="UseNQ16t16sHalfHourDivert", Description="UseNQ16t16sHalfHourDivert", Order=221, GroupName="6. User Customizations" )]
		public bool UseNQ16t16sHalfHourDivert
		{ get; set; }
		
		/// <summary>
		/// The numbering jumps from 221 to 310, so the three RB switches come last in group 6.
		/// </summary>
		[NinjaScriptPropertyAttribute]
		[Display(Name="UseRBConservativeHalfHourDivert", Description="UseRBConservativeHalfHourDivert", Order=310, GroupName="6. User Customizations" )]
		public bool UseRBConservativeHalfHourDivert
		{ get; set; }
		
		[NinjaScriptPropertyAttribute]
		[Display(Name="UseRBAggressiveHalfHourDivert", Description="UseRBAggressiveHalfHourDivert", Order=320, GroupName="6. User Customizations" )]
		public bool UseRBAggressiveHalfHourDivert
		{ get; set; }
		
		[NinjaScriptPropertyAttribute]
		[Display(Name="UseRB1xAdvance3xFreezeHalfHourDivert", Description="UseRB1xAdvance3xFreezeHalfHourDivert", Order=330, GroupName="6. User Customizations" )]
		public bool UseRB1xAdvance3xFreezeHalfHourDivert
		{ get; set; }
		
		#endregion
 
    }
}
