#region Using declarations
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using NinjaTrader.Cbi;
using NinjaTrader.Gui;
using NinjaTrader.NinjaScript;
using NinjaTrader.Data;
using NinjaTrader.NinjaScript.DrawingTools;
using NinjaTrader.NinjaScript.Indicators;
using System.Windows.Media;
using System.Windows;
#endregion

//This namespace holds Strategies in this folder and is required. Do not change it. 
namespace NinjaTrader.NinjaScript.Strategies.TELSAVEL
{
    /// <summary>
    /// Strategy that plots regression lines and channels and, on live bars only, opens market
    /// entries through ATM templates when one of eighteen pattern variants appears. Each variant
    /// has its own on/off switch, its own template name, its own pair of ids and its own trade
    /// counter.
    /// </summary>
    public class HPTHighProbabilityTradesalgoV3 : Strategy
    {
		#region Employ License
		public HPTHighProbabilityTradesalgoV3()
		{
			// The license check is registered in the constructor, so it runs before any state
			// change. The predicate accepts every instrument type except options.
			VendorLicense("SampleVendor", "HPTHighProbabilityTradesAlgo", "http://vendor.example", "support@vendor.example", () => Instrument.MasterInstrument.InstrumentType != InstrumentType.Option);
		}
		#endregion

	#region Declarations
		
		//Declarartions for configure tab - inputs
		#region Declarations fields configure Inputs - Inputs
		private LinReg LinReg1;
		private LinRegIntercept LinRegIntercept1;
		private LinRegSlope LinRegSlope1;
		private RegressionChannel RegressionChannelLARGE;
		private RegressionChannel RegressionChannelSMALL;
		/// <summary>
		/// Each variant keeps four fields: the ATM strategy id, the entry order id, a flag set by
		/// the create callback, and a count of entries taken. An empty order id means no entry for
		/// that variant is pending.
		/// </summary>
		private string atmCrossUpPlusMoreLongStrategyId = string.Empty;
		private string orderCrossUpPlusMoreLongId = string.Empty;
		private bool isatmCrossUpPlusMoreLongStrategyCreated;
		/// <summary>
		/// This counter is only ever incremented, never decremented. Once it reaches
		/// MaxNumberOfActiveTradesForEachVariantAndDirection, the variant stops firing for the rest
		/// of the run.
		/// </summary>
		private int CrossUpPlusMoreLongTradeNumber;
		private string atmCrossUpPlusMoreShortStrategyId = string.Empty;
		private string orderCrossUpPlusMoreShortId = string.Empty;
		private bool isatmCrossUpPlusMoreShortStrategyCreated;
		private int CrossUpPlusMoreShortTradeNumber;
		private string atmCrossDownPlusMoreLongStrategyId = string.Empty;
		private string orderCrossDownPlusMoreLongId = string.Empty;
		private bool isatmCrossDownPlusMoreLongStrategyCreated;
		private int CrossDownPlusMoreLongTradeNumber;
		private string atmCrossDownPlusMoreShortStrategyId = string.Empty;
		private string orderCrossDownPlusMoreShortId = string.Empty;
		private bool isatmCrossDownPlusMoreShortStrategyCreated;
		private int CrossDownPlusMoreShortTradeNumber;
		private string atmFourAboveUpperLineLongStrategyId = string.Empty;
		private string orderFourAboveUpperLineLongId = string.Empty;
		private bool isatmFourAboveUpperLineLongStrategyCreated;
		private int FourAboveUpperLineLongTradeNumber;
		private string atmFourAboveMiddleLineLongStrategyId = string.Empty;
		private string orderFourAboveMiddleLineLongId = string.Empty;
		private bool isatmFourAboveMiddleLineLongStrategyCreated;
		private int FourAboveMiddleLineLongTradeNumber;
		private string atmFourAboveLowerLineLongStrategyId = string.Empty;
		private string orderFourAboveLowerLineLongId = string.Empty;
		private bool isatmFourAboveLowerLineLongStrategyCreated;
		private int FourAboveLowerLineLongTradeNumber;
		private string atmFourBelowUpperLineShortStrategyId = string.Empty;
		private string orderFourBelowUpperLineShortId = string.Empty;
		private bool isatmFourBelowUpperLineShortStrategyCreated;
		private int FourBelowUpperLineShortTradeNumber;
		private string atmFourBelowMiddleLineShortStrategyId = string.Empty;
		private string orderFourBelowMiddleLineShortId = string.Empty;
		private bool isatmFourBelowMiddleLineShortStrategyCreated;
		private int FourBelowMiddleLineShortTradeNumber;
		private string atmFourBelowLowerLineShortStrategyId = string.Empty;
		private string orderFourBelowLowerLineShortId = string.Empty;
		private bool isatmFourBelowLowerLineShortStrategyCreated;
		private int FourBelowLowerLineShortTradeNumber;
		private string atmOutside3FormedLongStrategyId = string.Empty;
		private string orderOutside3FormedLongId = string.Empty;
		private bool isatmOutside3FormedLongStrategyCreated;
		private int Outside3FormedLongTradeNumber;
		private string atmOutside3FormedShortStrategyId = string.Empty;
		private string orderOutside3FormedShortId = string.Empty;
		private bool isatmOutside3FormedShortStrategyCreated;
		private int Outside3FormedShortTradeNumber;
		private string atmInside3FormedPlusMoreLongStrategyId = string.Empty;
		private string orderInside3FormedPlusMoreLongId = string.Empty;
		private bool isatmInside3FormedPlusMoreLongStrategyCreated;
		private int Inside3FormedPlusMoreLongTradeNumber;
		private string atmInside3FormedPlusMoreShortStrategyId = string.Empty;
		private string orderInside3FormedPlusMoreShortId = string.Empty;
		private bool isatmInside3FormedPlusMoreShortStrategyCreated;
		private int Inside3FormedPlusMoreShortTradeNumber;
		private string atmEarly3FormingLongStrategyId = string.Empty;
		private string orderEarly3FormingLongId = string.Empty;
		private bool isatmEarly3FormingLongStrategyCreated;
		private int Early3FormingLongTradeNumber;
		private string atmEarly3FormingShortStrategyId = string.Empty;
		private string orderEarly3FormingShortId = string.Empty;
		private bool isatmEarly3FormingShortStrategyCreated;
		private int Early3FormingShortTradeNumber;
		private string atmCrossBackAboveThirdBarAboveLongStrategyId = string.Empty;
		private string orderCrossBackAboveThirdBarAboveLongId = string.Empty;
		private bool isatmCrossBackAboveThirdBarAboveLongStrategyCreated;
		private int CrossBackAboveThirdBarAboveLongTradeNumber;
		private string atmCrossBackBelowThirdBarBelowShortStrategyId = string.Empty;
		private string orderCrossBackBelowThirdBarBelowShortId = string.Empty;
		private bool isatmCrossBackBelowThirdBarBelowShortStrategyCreated;
		private int CrossBackBelowThirdBarBelowShortTradeNumber;
		private string atmUpUpLongStrategyId = string.Empty;
		private string orderUpUpLongId = string.Empty;
		private bool isatmUpUpLongStrategyCreated;
		private int UpUpLongTradeNumber;
		private string atmDownDownShortStrategyId = string.Empty;
		private string orderDownDownShortId = string.Empty;
		private bool isatmDownDownShortStrategyCreated;
		private int DownDownShortTradeNumber;
		#endregion
		
		#region Declarations fields configure Other
		bool DSSTurnUp;
		[NinjaScriptProperty]
		[Display(Name="TakeCrossUpPlusMoreLongTrades", Order=1, GroupName="Parameters")]
		public bool TakeCrossUpPlusMoreLongTrades
		{ get; set; }
		
		/// <summary>
		/// Must name an ATM strategy template saved on the platform. AtmStrategyCreate looks the
		/// template up by this exact string.
		/// </summary>
		[Display(Name="CrossUpPlusMoreLongATMfilename", Order=5, GroupName="Parameters")]
		[NinjaScriptProperty]
		public string CrossUpPlusMoreLongATMfilename
		{ get; set; }
		
		[NinjaScriptProperty]
		[Display(Name="TakeCrossUpPlusMoreShortTrades", Order=10, GroupName="Parameters")]
		public bool TakeCrossUpPlusMoreShortTrades
		{ get; set; }
		
		[Display(Name="CrossUpPlusMoreShortATMfilename", Order=20, GroupName="Parameters")]
		[NinjaScriptProperty]
		public string CrossUpPlusMoreShortATMfilename
		{ get; set; }
		
		[NinjaScriptProperty]
		[Display(Name="TakeCrossDownPlusMoreLongTrades", Order=30, GroupName="Parameters")]
		public bool TakeCrossDownPlusMoreLongTrades
		{ get; set; }
		
		[Display(Name="CrossDownPlusMoreLongATMfilename", Order=40, GroupName="Parameters")]
		[NinjaScriptProperty]
		public string CrossDownPlusMoreLongATMfilename
		{ get; set; }
		
		[NinjaScriptProperty]
		[Display(Name="TakeCrossDownPlusMoreShortTrades", Order=50, GroupName="Parameters")]
		public bool TakeCrossDownPlusMoreShortTrades
		{ get; set; }
		
		[Display(Name="CrossDownPlusMoreShortATMfilename", Order=60, GroupName="Parameters")]
		[NinjaScriptProperty]
		public string CrossDownPlusMoreShortATMfilename
		{ get; set; }
		
		[NinjaScriptProperty]
		[Display(Name="TakeFourAboveUpperLineLongTrades", Order=70, GroupName="Parameters")]
		public bool TakeFourAboveUpperLineLongTrades
		{ get; set; }
		
		[Display(Name="FourAboveUpperLineLongATMfilename", Order=80, GroupName="Parameters")]
		[NinjaScriptProperty]
		public string FourAboveUpperLineLongATMfilename
		{ get; set; }
		
		[NinjaScriptProperty]
		[Display(Name="TakeFourAboveMiddleLineLongTrades", Order=90, GroupName="Parameters")]
		public bool TakeFourAboveMiddleLineLongTrades
		{ get; set; }
		
		[Display(Name="FourAboveMiddleLineLongATMfilename", Order=100, GroupName="Parameters")]
		[NinjaScriptProperty]
		public string FourAboveMiddleLineLongATMfilename
		{ get; set; }
		
		[NinjaScriptProperty]
		[Display(Name="TakeFourAboveLowerLineLongTrades", Order=110, GroupName="Parameters")]
		public bool TakeFourAboveLowerLineLongTrades
		{ get; set; }
		
		[Display(Name="FourAboveLowerLineLongATMfilename", Order=120, GroupName="Parameters")]
		[NinjaScriptProperty]
		public string FourAboveLowerLineLongATMfilename
		{ get; set; }
		
		[NinjaScriptProperty]
		[Display(Name="TakeFourBelowUpperLineShortTrades", Order=130, GroupName="Parameters")]
		public bool TakeFourBelowUpperLineShortTrades
		{ get; set; }
		
		[Display(Name="FourBelowUpperLineShortATMfilename", Order=140, GroupName="Parameters")]
		[NinjaScriptProperty]
		public string FourBelowUpperLineShortATMfilename
		{ get; set; }
		
		[NinjaScriptProperty]
		[Display(Name="TakeFourBelowMiddleLineShortTrades", Order=150, GroupName="Parameters")]
		public bool TakeFourBelowMiddleLineShortTrades
		{ get; set; }
		
		[Display(Name="FourBelowMiddleLineShortATMfilename", Order=160, GroupName="Parameters")]
		[NinjaScriptProperty]
		public string FourBelowMiddleLineShortATMfilename
		{ get; set; }
		
		[NinjaScriptProperty]
		[Display(Name="TakeFourBelowLowerLineShortTrades", Order=170, GroupName="Parameters")]
		public bool TakeFourBelowLowerLineShortTrades
		{ get; set; }
		
		[Display(Name="FourBelowLowerLineShortATMfilename", Order=180, GroupName="Parameters")]
		[NinjaScriptProperty]
		public string FourBelowLowerLineShortATMfilename
		{ get; set; }
		
		[NinjaScriptProperty]
		[Display(Name="TakeOutside3FormedLongTrades", Order=190, GroupName="Parameters")]
		public bool TakeOutside3FormedLongTrades
		{ get; set; }
		
		[Display(Name="Outside3FormedLongATMfilename", Order=200, GroupName="Parameters")]
		[NinjaScriptProperty]
		public string Outside3FormedLongATMfilename
		{ get; set; }
		
		[NinjaScriptProperty]
		[Display(Name="TakeOutside3FormedShortTrades", Order=210, GroupName="Parameters")]
		public bool TakeOutside3FormedShortTrades
		{ get; set; }
		
		[Display(Name="Outside3FormedShortATMfilename", Order=220, GroupName="Parameters")]
		[NinjaScriptProperty]
		public string Outside3FormedShortATMfilename
		{ get; set; }
		
		[NinjaScriptProperty]
		[Display(Name="TakeInside3FormedPlusMoreLongTrades", Order=230, GroupName="Parameters")]
		public bool TakeInside3FormedPlusMoreLongTrades
		{ get; set; }
		
		[Display(Name="Inside3FormedPlusMoreLongATMfilename", Order=240, GroupName="Parameters")]
		[NinjaScriptProperty]
		public string Inside3FormedPlusMoreLongATMfilename
		{ get; set; }
		
		[NinjaScriptProperty]
		[Display(Name="TakeInside3FormedPlusMoreShortTrades", Order=250, GroupName="Parameters")]
		public bool TakeInside3FormedPlusMoreShortTrades
		{ get; set; }
		
		[Display(Name="Inside3FormedPlusMoreShortATMfilename", Order=260, GroupName="Parameters")]
		[NinjaScriptProperty]
		public string Inside3FormedPlusMoreShortATMfilename
		{ get; set; }
		
		[NinjaScriptProperty]
		[Display(Name="TakeCrossBackAboveThirdBarAboveLongTrades", Order=310, GroupName="Parameters")]
		public bool TakeCrossBackAboveThirdBarAboveLongTrades
		{ get; set; }
		
		[Display(Name="CrossBackAboveThirdBarAboveLongATMfilename", Order=320, GroupName="Parameters")]
		[NinjaScriptProperty]
		public string CrossBackAboveThirdBarAboveLongATMfilename
		{ get; set; }
		
		[NinjaScriptProperty]
		[Display(Name="TakeCrossBackBelowThirdBarBelowShortTrades", Order=330, GroupName="Parameters")]
		public bool TakeCrossBackBelowThirdBarBelowShortTrades
		{ get; set; }
		
		[Display(Name="CrossBackBelowThirdBarBelowShortATMfilename", Order=340, GroupName="Parameters")]
		[NinjaScriptProperty]
		public string CrossBackBelowThirdBarBelowShortATMfilename
		{ get; set; }
		
		[NinjaScriptProperty]
		[Display(Name="TakeUpUpLongTrades", Order=390, GroupName="Parameters")]
		public bool TakeUpUpLongTrades
		{ get; set; }
		
		[Display(Name="UpUpLongATMfilename", Order=400, GroupName="Parameters")]
		[NinjaScriptProperty]
		public string UpUpLongATMfilename
		{ get; set; }
		
		[NinjaScriptProperty]
		[Display(Name="TakeDownDownShortTrades", Order=410, GroupName="Parameters")]
		public bool TakeDownDownShortTrades
		{ get; set; }
		
		[Display(Name="DownDownShortATMfilename", Order=420, GroupName="Parameters")]
		[NinjaScriptProperty]
		public string DownDownShortATMfilename
		{ get; set; }
		
		/// <summary>
		/// Entry limit per variant, compared against that variant's counter with "&lt;". With the
		/// default of 1, each variant can enter once. Set it to 0 and no variant ever enters.
		/// </summary>
		[Display(Name="MaxNumberOfActiveTradesForEachVariantAndDirection", Order=500, GroupName="Parameters")]
		[NinjaScriptProperty]
		public int MaxNumberOfActiveTradesForEachVariantAndDirection
		{ get; set; }
		
		/// <summary>
		/// When true, the per-position status printing is skipped for every variant. The entry
		/// order status lines still print, because they do not check this flag.
		/// </summary>
		[Display(Name="TurnStuffOff", Order=3000, GroupName="Parameters")]
		[NinjaScriptProperty]
		public bool TurnStuffOff
		{ get; set; }
		#endregion
		
		#endregion
		
	#region STRATEGY BUILTIN
        /// <summary>
        /// Called on each change of the strategy's state.
        /// </summary>
        protected override void OnStateChange()
        {
            if (State == State.SetDefaults)
            {
                Description											= @"DescriptionHPTHighProbabilityTradesalgoV3";
                Name												= "HPTHighProbabilityTradesalgoV3";
                // False means one instance is reused across optimization iterations. Any per-run
                // state must therefore be reset explicitly rather than relying on field
                // initializers.
                IsInstantiatedOnEachOptimizationIteration			= false;
				IsExitOnSessionCloseStrategy						= false;
				// Every pattern reads back at most 10 bars, so it needs CurrentBar >= 10. The
				// value 20 leaves a margin above that.
				BarsRequiredToTrade									= 20;
				// Stops and targets are sized from the whole strategy position rather than from
				// each entry's fill.
				StopTargetHandling									= StopTargetHandling.ByStrategyPosition;
				// Plot order matters: Values[0] through Values[5] in OnBarUpdate map to PlotA
				// through PlotF in the order added here.
				AddPlot(Brushes.Fuchsia,								"PlotA");
				AddPlot(Brushes.Aqua,								"PlotB");
				AddPlot(Brushes.Aquamarine,							"PlotC");
				AddPlot(Brushes.LightGray,							"PlotD");
                AddPlot(Brushes.LightGray,							"PlotE");
                AddPlot(Brushes.Yellow,								"PlotF");
				
				CrossUpPlusMoreLongATMfilename									= "HPTCrossUpPlusMoreLongatmtemplate";
				CrossUpPlusMoreShortATMfilename									= "HPTCrossUpPlusMoreShortatmtemplate";
				CrossDownPlusMoreLongATMfilename								= "HPTCrossDownPlusMoreLongatmtemplate";
				CrossDownPlusMoreShortATMfilename								= "HPTCrossDownPlusMoreShortatmtemplate";
				FourAboveUpperLineLongATMfilename								= "HPTFourAboveUpperLineLongatmtemplate";
				FourAboveMiddleLineLongATMfilename								= "HPTFourAboveMiddleLineLongatmtemplate";
				FourAboveLowerLineLongATMfilename								= "HPTFourAboveLowerLineLongatmtemplate";
				FourBelowUpperLineShortATMfilename								= "HPTFourBelowUpperLineShortatmtemplate";
				FourBelowMiddleLineShortATMfilename								= "HPTFourBelowMiddleLineShortatmtemplate";
				FourBelowLowerLineShortATMfilename								= "HPTFourBelowLowerLineShortatmtemplate";
				Outside3FormedLongATMfilename									= "HPTOutside3FormedLongatmtemplate";
				Outside3FormedShortATMfilename									= "HPTOutside3FormedShortatmtemplate";
				Inside3FormedPlusMoreLongATMfilename							= "HPTInside3FormedPlusMoreLongatmtemplate";
				Inside3FormedPlusMoreShortATMfilename							= "HPTInside3FormedPlusMoreShortatmtemplate";
				CrossBackAboveThirdBarAboveLongATMfilename						= "HPTCrossBackAboveThirdBarAboveLongatmtemplate";
				CrossBackBelowThirdBarBelowShortATMfilename						= "HPTCrossBackBelowThirdBarBelowShortatmtemplate";
				UpUpLongATMfilename												= "HPTUPUPLONGatmtemplate";
				DownDownShortATMfilename										= "HPTDOWNDOWNSHORTatmtemplate";
				UpUpLongATMfilename												= "HPTUPUPLONGatmtemplate";
				DownDownShortATMfilename										= "HPTDOWNDOWNSHORTatmtemplate";
				UpUpLongATMfilename												= "HPTUPUPLONGatmtemplate";
				DownDownShortATMfilename										= "HPTDOWNDOWNSHORTatmtemplate";
				UpUpLongATMfilename												= "HPTUPUPLONGatmtemplate";
				DownDownShortATMfilename										= "HPTDOWNDOWNSHORTatmtemplate";
				UpUpLongATMfilename												= "HPTUPUPLONGatmtemplate";
				DownDownShortATMfilename										= "HPTDOWNDOWNSHORTatmtemplate";
				UpUpLongTradeNumber												= 0;
				// Default cap of one entry per variant and direction.
				MaxNumberOfActiveTradesForEachVariantAndDirection				= 1;
				
				// Defaults to quiet; position status printing is off unless the user clears this
				// flag.
				TurnStuffOff													= true;
            }
            else if (State == State.Configure)
            {
            }
            else if (State == State.DataLoaded)
            {
				// The 144-bar regression value, its 144-bar slope and both 144-bar channels
				// describe the same long window. The intercept uses a short 14-bar window, so it
				// reacts faster and can cross the 144-bar line.
				LinReg1						= LinReg(Close, 144);
				LinRegIntercept1						= LinRegIntercept(Close, 14);
				LinRegSlope1						= LinRegSlope(Close, 144);
				// The last argument is the channel width in standard deviations. LARGE is 2 wide
				// and SMALL is 1 wide around the same 144-bar middle.
				RegressionChannelLARGE					= RegressionChannel(Close, 144, 2);
				RegressionChannelSMALL					= RegressionChannel(Close, 144, 1);
				
            }
            else if (State == State.Terminated)
            {
            }
        }

        /// <summary>
        /// Called on each bar update event (incoming tick)
        /// </summary>
        protected override void OnBarUpdate()
        {
            // This guards every bars-ago lookup below. Without it, indexes such as Low[10] would
            // reach before the first bar.
            if (CurrentBar < BarsRequiredToTrade)
                return;
			
			// Plots are written before the historical return, so the lines are drawn across the
			// whole chart even though orders are only placed on real-time bars.
			Values[0][0] = RegressionChannelLARGE.Middle[0];
			Values[1][0] = RegressionChannelLARGE.Lower[0];
			Values[2][0] = RegressionChannelLARGE.Upper[0];
			Values[3][0] = RegressionChannelSMALL.Lower[0];
			Values[4][0] = RegressionChannelSMALL.Upper[0];
			Values[5][0] = LinRegIntercept1[0];

			// ATM strategy methods work only in real time, so all pattern checks and order
			// handling are skipped on historical bars.
			if (State == State.Historical)
				return;

			// Entry gate: no pending entry for this variant, counter under the cap, variant
			// switched on, and the 14-bar intercept crossing above the 144-bar line on this bar
			// (lookback 1). It also requires both the 144-bar line and its slope to be rising from
			// the prior bar.
			if(orderCrossUpPlusMoreLongId.Length == 0 && CrossUpPlusMoreLongTradeNumber < MaxNumberOfActiveTradesForEachVariantAndDirection && TakeCrossUpPlusMoreLongTrades == true && CrossAbove(LinRegIntercept1, LinReg1, 1) && LinReg1[0] > LinReg1[1] && LinRegSlope1[0] > LinRegSlope1[1])
			{
				
				// The counter is bumped before the order is sent. A rejected or cancelled entry
				// still uses up one of the allowed trades.
				CrossUpPlusMoreLongTradeNumber ++;
				// The below two lines are here to show what the strategy is doing.  They are here just for testing purposes and can be commented out at any time.
                Draw.ArrowUp(this, "Arrowup Text_91s " + Convert.ToString(CurrentBars[0]), true, 0, Low[0] + -25*TickSize, Brushes.Aqua);
				// Tags include the bar number, so markers on different bars do not replace each
				// other. Two variants that use the same tag prefix on the same bar replace each
				// other's marker. The offsets put the arrow 25 ticks and the label 40 ticks below
				// the low; with a 0.25 tick that is 6.25 and 10 points.
				Draw.Text(this, "Trender Text_91s " + Convert.ToString(CurrentBars[0]), "HPT.CrossUpPlusMoreLong"+CrossUpPlusMoreLongTradeNumber.ToString(), 0, Low[0] + -40*TickSize);
				// Cleared before the create call, because the callback may run later and is the
				// only place that sets this flag.
				isatmCrossUpPlusMoreLongStrategyCreated 		= false;
				atmCrossUpPlusMoreLongStrategyId 				= GetAtmStrategyUniqueId();
				// Two separate unique ids: the first names the ATM strategy instance and the
				// second names its entry order. Status lookups below use the order id for the
				// entry and the strategy id for the position.
				orderCrossUpPlusMoreLongId 					= GetAtmStrategyUniqueId();
				// Market entry, so the limit and stop prices are passed as 0. TimeInForce.Day
				// means an unfilled entry does not carry past the session.
				AtmStrategyCreate(OrderAction.Buy, OrderType.Market, 0, 0, TimeInForce.Day, orderCrossUpPlusMoreLongId, CrossUpPlusMoreLongATMfilename, atmCrossUpPlusMoreLongStrategyId, (atmCallbackErrorCode, atmCallBackId) => {
					//check that the atm strategy create did not result in error, and that the requested atm strategy matches the id from the callback
					if (atmCallbackErrorCode == ErrorCode.NoError && atmCallBackId == atmCrossUpPlusMoreLongStrategyId)
						isatmCrossUpPlusMoreLongStrategyCreated = true;
				});
				
				
			}
				//check if entry order has been placed
			if (orderCrossUpPlusMoreLongId.Length > 0)
			{
				// The returned array holds average fill price, filled quantity and order state at
				// indexes 0, 1 and 2. It is empty until the platform knows the order, which is why
				// the length is checked before indexing.
				string[] status = GetAtmStrategyEntryOrderStatus(orderCrossUpPlusMoreLongId);

				//check that the order is returning values
				if (status.GetLength(0) > 0)
				{
					// Prints on every live bar update while the entry order id is set, so a slow
					// fill repeats these three lines each update.
					Print("The entry order average fill price is: " + status[0]);
					Print("The entry order filled amount is: " + status[1]);
					// Filled, Cancelled and Rejected are the terminal states checked below.
					// Clearing the id then reopens this variant's entry gate, still subject to the
					// counter.
					Print("The entry order order state is: " + status[2]);

					//if the order state is terminal reset the order id to stop checking
					if (status[2] == "Filled" || status[2] == "Cancelled" || status[2] == "Rejected")
						orderCrossUpPlusMoreLongId = string.Empty;
				}
			}
			
			//if the strategy has terminated reset the strategy id
			else if ((atmCrossUpPlusMoreLongStrategyId.Length > 0 && GetAtmStrategyMarketPosition(atmCrossUpPlusMoreLongStrategyId) == MarketPosition.Flat) || TakeCrossUpPlusMoreLongTrades)
			{
				// The reset branch runs only when no entry order id is pending, because it is the
				// else of the status check above.
				atmCrossUpPlusMoreLongStrategyId = string.Empty;
			}
			// Position status is printed only while a strategy id is held and printing is not
			// turned off.
			if (atmCrossUpPlusMoreLongStrategyId.Length > 0 && TurnStuffOff == false)
			{
				// This if controls only the single Print that follows it. The quantity, price and
				// PnL lines below print whenever the outer block runs.
				if(GetAtmStrategyMarketPosition(atmCrossUpPlusMoreLongStrategyId) != MarketPosition.Flat && TakeCrossUpPlusMoreLongTrades && TurnStuffOff == false)
				Print("The current ATM Strategy market position is: " + GetAtmStrategyMarketPosition(atmCrossUpPlusMoreLongStrategyId));
				
				Print("The current ATM Strategy position quantity is: " + GetAtmStrategyPositionQuantity(atmCrossUpPlusMoreLongStrategyId));
				Print("The current ATM Strategy average price is: " + GetAtmStrategyPositionAveragePrice(atmCrossUpPlusMoreLongStrategyId));
				Print("The current ATM Strategy Unrealized PnL is: " + GetAtmStrategyUnrealizedProfitLoss(atmCrossUpPlusMoreLongStrategyId));
				
			}

			// Same cross as the long variant above, but it requires the 144-bar line and its slope
			// to be falling. A single crossing bar therefore triggers either this or the long,
			// never both.
			if(orderCrossUpPlusMoreShortId.Length == 0 && TakeCrossUpPlusMoreShortTrades && CrossUpPlusMoreShortTradeNumber < MaxNumberOfActiveTradesForEachVariantAndDirection && CrossAbove(LinRegIntercept1, LinReg1, 1) && LinReg1[0] < LinReg1[1] && LinRegSlope1[0] < LinRegSlope1[1])
			{
				
				// Counted before sending, as with the long entry, so a failed entry still counts
				// against the cap.
				CrossUpPlusMoreShortTradeNumber ++;
				// The below two lines are here to show what the strategy is doing.  They are here just for testing purposes and can be commented out at any time.
                Draw.ArrowDown(this, "Arrowup Text_96s " + Convert.ToString(CurrentBars[0]), true, 0, High[0] + 25*TickSize, Brushes.Firebrick);
				// Short markers sit above the high: the arrow 25 ticks up and the label 40 ticks
				// up.
				Draw.Text(this, "Trender Text_91sh " + Convert.ToString(CurrentBars[0]), "HPT.CrossUpPlusMoreShort"+CrossUpPlusMoreShortTradeNumber.ToString(), 0, High[0] + 40*TickSize);
				isatmCrossUpPlusMoreShortStrategyCreated 		= false;
				atmCrossUpPlusMoreShortStrategyId 				= GetAtmStrategyUniqueId();
				orderCrossUpPlusMoreShortId 					= GetAtmStrategyUniqueId();
				AtmStrategyCreate(OrderAction.Sell, OrderType.Market, 0, 0, TimeInForce.Day, orderCrossUpPlusMoreShortId, CrossUpPlusMoreShortATMfilename, atmCrossUpPlusMoreShortStrategyId, (atmCallbackErrorCode, atmCallBackId) => {
					//check that the atm strategy create did not result in error, and that the requested atm strategy matches the id from the callback
					if (atmCallbackErrorCode == ErrorCode.NoError && atmCallBackId == atmCrossUpPlusMoreShortStrategyId)
						isatmCrossUpPlusMoreShortStrategyCreated = true;
				});
				
				
			}
				//check if entry order has been placed
			if (orderCrossUpPlusMoreShortId.Length > 0 && TakeCrossUpPlusMoreShortTrades)
			{
				string[] status = GetAtmStrategyEntryOrderStatus(orderCrossUpPlusMoreShortId);

				//check that the order is returning values
				if (status.GetLength(0) > 0)
				{
					Print("The entry order average fill price is: " + status[0]);
					Print("The entry order filled amount is: " + status[1]);
					Print("The entry order order state is: " + status[2]);

					//if the order state is terminal reset the order id to stop checking
					if (status[2] == "Filled" || status[2] == "Cancelled" || status[2] == "Rejected")
						orderCrossUpPlusMoreShortId = string.Empty;
				}
			}
			
			//if the strategy has terminated reset the strategy id
			else if ((atmCrossUpPlusMoreShortStrategyId.Length > 0 && GetAtmStrategyMarketPosition(atmCrossUpPlusMoreShortStrategyId) == MarketPosition.Flat) || TakeCrossUpPlusMoreShortTrades)
			{
				atmCrossUpPlusMoreShortStrategyId = string.Empty;
			}
			if (atmCrossUpPlusMoreShortStrategyId.Length > 0 && TurnStuffOff == false)
			{
				if(GetAtmStrategyMarketPosition(atmCrossUpPlusMoreShortStrategyId) != MarketPosition.Flat && TakeCrossUpPlusMoreShortTrades && TurnStuffOff == false)
				Print("The current ATM Strategy market position is: " + GetAtmStrategyMarketPosition(atmCrossUpPlusMoreShortStrategyId));
				
				Print("The current ATM Strategy position quantity is: " + GetAtmStrategyPositionQuantity(atmCrossUpPlusMoreShortStrategyId));
				Print("The current ATM Strategy average price is: " + GetAtmStrategyPositionAveragePrice(atmCrossUpPlusMoreShortStrategyId));
				Print("The current ATM Strategy Unrealized PnL is: " + GetAtmStrategyUnrealizedProfitLoss(atmCrossUpPlusMoreShortStrategyId));
				
			}

			// Crossing down of the intercept through the 144-bar line while that line and its
			// slope are still rising.
			if(orderCrossDownPlusMoreLongId.Length == 0 && CrossDownPlusMoreLongTradeNumber < MaxNumberOfActiveTradesForEachVariantAndDirection && TakeCrossDownPlusMoreLongTrades == true && CrossBelow(LinRegIntercept1, LinReg1, 1) && LinReg1[0] > LinReg1[1] && LinRegSlope1[0] > LinRegSlope1[1])
			{
				
				CrossDownPlusMoreLongTradeNumber ++;
				// The below two lines are here to show what the strategy is doing.  They are here just for testing purposes and can be commented out at any time.
                Draw.ArrowUp(this, "Arrowup Text_91s " + Convert.ToString(CurrentBars[0]), true, 0, Low[0] + -25*TickSize, Brushes.Aqua);
				Draw.Text(this, "Trender Text_91s " + Convert.ToString(CurrentBars[0]), "HPT.CrossDownPlusMoreLong"+CrossDownPlusMoreLongTradeNumber.ToString(), 0, Low[0] + -40*TickSize);
				isatmCrossDownPlusMoreLongStrategyCreated 		= false;
				atmCrossDownPlusMoreLongStrategyId 				= GetAtmStrategyUniqueId();
				orderCrossDownPlusMoreLongId 					= GetAtmStrategyUniqueId();
				AtmStrategyCreate(OrderAction.Buy, OrderType.Market, 0, 0, TimeInForce.Day, orderCrossDownPlusMoreLongId, CrossDownPlusMoreLongATMfilename, atmCrossDownPlusMoreLongStrategyId, (atmCallbackErrorCode, atmCallBackId) => {
					//check that the atm strategy create did not result in error, and that the requested atm strategy matches the id from the callback
					if (atmCallbackErrorCode == ErrorCode.NoError && atmCallBackId == atmCrossDownPlusMoreLongStrategyId)
						isatmCrossDownPlusMoreLongStrategyCreated = true;
				});
				
				
			}
				//check if entry order has been placed
			if (orderCrossDownPlusMoreLongId.Length > 0)
			{
				string[] status = GetAtmStrategyEntryOrderStatus(orderCrossDownPlusMoreLongId);

				//check that the order is returning values
				if (status.GetLength(0) > 0)
				{
					Print("The entry order average fill price is: " + status[0]);
					Print("The entry order filled amount is: " + status[1]);
					Print("The entry order order state is: " + status[2]);

					//if the order state is terminal reset the order id to stop checking
					if (status[2] == "Filled" || status[2] == "Cancelled" || status[2] == "Rejected")
						orderCrossDownPlusMoreLongId = string.Empty;
				}
			}
			
			//if the strategy has terminated reset the strategy id
			else if ((atmCrossDownPlusMoreLongStrategyId.Length > 0 && GetAtmStrategyMarketPosition(atmCrossDownPlusMoreLongStrategyId) == MarketPosition.Flat) || TakeCrossDownPlusMoreLongTrades)
			{
				atmCrossDownPlusMoreLongStrategyId = string.Empty;
			}
			if (atmCrossDownPlusMoreLongStrategyId.Length > 0 && TurnStuffOff == false)
			{
				if(GetAtmStrategyMarketPosition(atmCrossDownPlusMoreLongStrategyId) != MarketPosition.Flat && TakeCrossDownPlusMoreLongTrades && TurnStuffOff == false)
				Print("The current ATM Strategy market position is: " + GetAtmStrategyMarketPosition(atmCrossDownPlusMoreLongStrategyId));
				
				Print("The current ATM Strategy position quantity is: " + GetAtmStrategyPositionQuantity(atmCrossDownPlusMoreLongStrategyId));
				Print("The current ATM Strategy average price is: " + GetAtmStrategyPositionAveragePrice(atmCrossDownPlusMoreLongStrategyId));
				Print("The current ATM Strategy Unrealized PnL is: " + GetAtmStrategyUnrealizedProfitLoss(atmCrossDownPlusMoreLongStrategyId));
				
			}

			// Crossing down while the 144-bar line and its slope are both falling. Only one of
			// this and the previous variant can fire on a bar.
			if(orderCrossDownPlusMoreShortId.Length == 0 && TakeCrossDownPlusMoreShortTrades && CrossDownPlusMoreShortTradeNumber < MaxNumberOfActiveTradesForEachVariantAndDirection && CrossBelow(LinRegIntercept1, LinReg1, 1) && LinReg1[0] < LinReg1[1] && LinRegSlope1[0] < LinRegSlope1[1])
			{
				
				CrossDownPlusMoreShortTradeNumber ++;
				// The below two lines are here to show what the strategy is doing.  They are here just for testing purposes and can be commented out at any time.
                Draw.ArrowDown(this, "Arrowup Text_96s " + Convert.ToString(CurrentBars[0]), true, 0, High[0] + 25*TickSize, Brushes.Firebrick);
				Draw.Text(this, "Trender Text_91sh " + Convert.ToString(CurrentBars[0]), "HPT.CrossDownPlusMoreShort"+CrossDownPlusMoreShortTradeNumber.ToString(), 0, High[0] + 40*TickSize);
				isatmCrossDownPlusMoreShortStrategyCreated 		= false;
				atmCrossDownPlusMoreShortStrategyId 				= GetAtmStrategyUniqueId();
				orderCrossDownPlusMoreShortId 					= GetAtmStrategyUniqueId();
				AtmStrategyCreate(OrderAction.Sell, OrderType.Market, 0, 0, TimeInForce.Day, orderCrossDownPlusMoreShortId, CrossDownPlusMoreShortATMfilename, atmCrossDownPlusMoreShortStrategyId, (atmCallbackErrorCode, atmCallBackId) => {
					//check that the atm strategy create did not result in error, and that the requested atm strategy matches the id from the callback
					if (atmCallbackErrorCode == ErrorCode.NoError && atmCallBackId == atmCrossDownPlusMoreShortStrategyId)
						isatmCrossDownPlusMoreShortStrategyCreated = true;
				});
				
				
			}
				//check if entry order has been placed
			if (orderCrossDownPlusMoreShortId.Length > 0 && TakeCrossDownPlusMoreShortTrades)
			{
				string[] status = GetAtmStrategyEntryOrderStatus(orderCrossDownPlusMoreShortId);

				//check that the order is returning values
				if (status.GetLength(0) > 0)
				{
					Print("The entry order average fill price is: " + status[0]);
					Print("The entry order filled amount is: " + status[1]);
					Print("The entry order order state is: " + status[2]);

					//if the order state is terminal reset the order id to stop checking
					if (status[2] == "Filled" || status[2] == "Cancelled" || status[2] == "Rejected")
						orderCrossDownPlusMoreShortId = string.Empty;
				}
			}
			
			//if the strategy has terminated reset the strategy id
			else if ((atmCrossDownPlusMoreShortStrategyId.Length > 0 && GetAtmStrategyMarketPosition(atmCrossDownPlusMoreShortStrategyId) == MarketPosition.Flat) || TakeCrossDownPlusMoreShortTrades)
			{
				atmCrossDownPlusMoreShortStrategyId = string.Empty;
			}
			if (atmCrossDownPlusMoreShortStrategyId.Length > 0 && TurnStuffOff == false)
			{
				if(GetAtmStrategyMarketPosition(atmCrossDownPlusMoreShortStrategyId) != MarketPosition.Flat && TakeCrossDownPlusMoreShortTrades && TurnStuffOff == false)
				Print("The current ATM Strategy market position is: " + GetAtmStrategyMarketPosition(atmCrossDownPlusMoreShortStrategyId));
				
				Print("The current ATM Strategy position quantity is: " + GetAtmStrategyPositionQuantity(atmCrossDownPlusMoreShortStrategyId));
				Print("The current ATM Strategy average price is: " + GetAtmStrategyPositionAveragePrice(atmCrossDownPlusMoreShortStrategyId));
				Print("The current ATM Strategy Unrealized PnL is: " + GetAtmStrategyUnrealizedProfitLoss(atmCrossDownPlusMoreShortStrategyId));
				
			}

			// Outer gate for the upper-line long: variant free, under the cap, switched on, and
			// the 144-bar slope rising. The bar pattern is checked only after this passes.
			if(orderFourAboveUpperLineLongId.Length == 0 && FourAboveUpperLineLongTradeNumber < MaxNumberOfActiveTradesForEachVariantAndDirection && TakeFourAboveUpperLineLongTrades == true && LinRegSlope1[0] > LinRegSlope1[1])
			{
				
			// Bar 4 opened or closed at or below the 2-deviation upper line, with its low at or
			// above the middle. Bars 3 through 0 then opened and closed above the upper line, and
			// the current bar's low must not dip back to it. Example: with upper near 100 on all
			// five bars, bar 4 closes 99.5 with low 98 above a middle of 95, and bars 3 to 0 open
			// and close between 100.25 and 101.
			if ((Close[4] <= RegressionChannelLARGE.Upper[4] || Open[4] <= RegressionChannelLARGE.Upper[4])
				 &&
			Close[3] > RegressionChannelLARGE.Upper[3]
				 &&
			Open[3] > RegressionChannelLARGE.Upper[3]
				 &&
			Close[2] > RegressionChannelLARGE.Upper[2]
				 &&
			Open[2] > RegressionChannelLARGE.Upper[2]
				 &&
			Close[1] > RegressionChannelLARGE.Upper[1]
				 &&
			Open[1] > RegressionChannelLARGE.Upper[1]
				 &&
			Close[0] > RegressionChannelLARGE.Upper[0]
				 &&
			Open[0] > RegressionChannelLARGE.Upper[0]
				 &&
			Low[0] >= RegressionChannelLARGE.Upper[0]
				 &&
			Low[4] >= RegressionChannelLARGE.Middle[4]
				)
				{	
				// This runs inside the pattern check, so the counter moves only when all five bars
				// match, not merely when the outer gate passes.
				FourAboveUpperLineLongTradeNumber ++;
				// The below two lines are here to show what the strategy is doing.  They are here just for testing purposes and can be commented out at any time.
                Draw.ArrowUp(this, "Arrowup Text_91s " + Convert.ToString(CurrentBars[0]), true, 0, Low[0] + -25*TickSize, Brushes.Aqua);
				Draw.Text(this, "Trender Text_91s " + Convert.ToString(CurrentBars[0]), "HPT.FourAboveUpperLineLong"+FourAboveUpperLineLongTradeNumber.ToString(), 0, Low[0] + -40*TickSize);
				isatmFourAboveUpperLineLongStrategyCreated 		= false;
				atmFourAboveUpperLineLongStrategyId 				= GetAtmStrategyUniqueId();
				orderFourAboveUpperLineLongId 					= GetAtmStrategyUniqueId();
				AtmStrategyCreate(OrderAction.Buy, OrderType.Market, 0, 0, TimeInForce.Day, orderFourAboveUpperLineLongId, FourAboveUpperLineLongATMfilename, atmFourAboveUpperLineLongStrategyId, (atmCallbackErrorCode, atmCallBackId) => {
					//check that the atm strategy create did not result in error, and that the requested atm strategy matches the id from the callback
					if (atmCallbackErrorCode == ErrorCode.NoError && atmCallBackId == atmFourAboveUpperLineLongStrategyId)
						isatmFourAboveUpperLineLongStrategyCreated = true;
				});
				
				}
			}
				//check if entry order has been placed
			if (orderFourAboveUpperLineLongId.Length > 0)
			{
				string[] status = GetAtmStrategyEntryOrderStatus(orderFourAboveUpperLineLongId);

				//check that the order is returning values
				if (status.GetLength(0) > 0)
				{
					Print("The entry order average fill price is: " + status[0]);
					Print("The entry order filled amount is: " + status[1]);
					Print("The entry order order state is: " + status[2]);

					//if the order state is terminal reset the order id to stop checking
					if (status[2] == "Filled" || status[2] == "Cancelled" || status[2] == "Rejected")
						orderFourAboveUpperLineLongId = string.Empty;
				}
			}
			
			//if the strategy has terminated reset the strategy id
			else if ((atmFourAboveUpperLineLongStrategyId.Length > 0 && GetAtmStrategyMarketPosition(atmFourAboveUpperLineLongStrategyId) == MarketPosition.Flat) || TakeFourAboveUpperLineLongTrades)
			{
				atmFourAboveUpperLineLongStrategyId = string.Empty;
			}
			if (atmFourAboveUpperLineLongStrategyId.Length > 0 && TurnStuffOff == false)
			{
				if(GetAtmStrategyMarketPosition(atmFourAboveUpperLineLongStrategyId) != MarketPosition.Flat && TakeFourAboveUpperLineLongTrades && TurnStuffOff == false)
				Print("The current ATM Strategy market position is: " + GetAtmStrategyMarketPosition(atmFourAboveUpperLineLongStrategyId));
				
				Print("The current ATM Strategy position quantity is: " + GetAtmStrategyPositionQuantity(atmFourAboveUpperLineLongStrategyId));
				Print("The current ATM Strategy average price is: " + GetAtmStrategyPositionAveragePrice(atmFourAboveUpperLineLongStrategyId));
				Print("The current ATM Strategy Unrealized PnL is: " + GetAtmStrategyUnrealizedProfitLoss(atmFourAboveUpperLineLongStrategyId));
				
			}
			// Gate for the middle-line long, also requiring a rising 144-bar slope.
			if(orderFourAboveMiddleLineLongId.Length == 0 && TakeFourAboveMiddleLineLongTrades && FourAboveMiddleLineLongTradeNumber < MaxNumberOfActiveTradesForEachVariantAndDirection && LinRegSlope1[0] > LinRegSlope1[1])
			{
				
			// Bar 4 at or below the middle line but with its low at or above the lower line. Bars
			// 3 through 0 sit fully above the middle, and their highs stay at or below the upper
			// line. So the run stays in the upper half of the 2-deviation channel.
			if ((Close[4] <= RegressionChannelLARGE.Middle[4] || Open[4] <= RegressionChannelLARGE.Middle[4])
				 &&
			Close[3] > RegressionChannelLARGE.Middle[3]
				 &&
			Open[3] > RegressionChannelLARGE.Middle[3]
				 &&
			Close[2] > RegressionChannelLARGE.Middle[2]
				 &&
			Open[2] > RegressionChannelLARGE.Middle[2]
				 &&
			Close[1] > RegressionChannelLARGE.Middle[1]
				 &&
			Open[1] > RegressionChannelLARGE.Middle[1]
				 &&
			Close[0] > RegressionChannelLARGE.Middle[0]
				 &&
			Open[0] > RegressionChannelLARGE.Middle[0]
				 &&
			Low[0] >= RegressionChannelLARGE.Middle[0]
				 &&
			Low[4] >= RegressionChannelLARGE.Lower[4]
				 &&
			High[3] <= RegressionChannelLARGE.Upper[3]
				 &&
			High[2] <= RegressionChannelLARGE.Upper[2]
				 &&
			High[1] <= RegressionChannelLARGE.Upper[1]
				 &&
			High[0] <= RegressionChannelLARGE.Upper[0]
				)
				{	
				// Counted only after the full five-bar pattern matches.
				FourAboveMiddleLineLongTradeNumber ++;
				// The below two lines are here to show what the strategy is doing.  They are here just for testing purposes and can be commented out at any time.
                Draw.ArrowUp(this, "Arrowup Text_96s " + Convert.ToString(CurrentBars[0]), true, 0, Low[0] + -25*TickSize, Brushes.Aqua);
				Draw.Text(this, "Trender Text_91sh " + Convert.ToString(CurrentBars[0]), "HPT.FourAboveMiddleLineLong"+FourAboveMiddleLineLongTradeNumber.ToString(), 0, Low[0] + -40*TickSize);
				isatmFourAboveMiddleLineLongStrategyCreated 		= false;
				atmFourAboveMiddleLineLongStrategyId 				= GetAtmStrategyUniqueId();
				orderFourAboveMiddleLineLongId 					= GetAtmStrategyUniqueId();
				AtmStrategyCreate(OrderAction.Buy, OrderType.Market, 0, 0, TimeInForce.Day, orderFourAboveMiddleLineLongId, FourAboveMiddleLineLongATMfilename, atmFourAboveMiddleLineLongStrategyId, (atmCallbackErrorCode, atmCallBackId) => {
					//check that the atm strategy create did not result in error, and that the requested atm strategy matches the id from the callback
					if (atmCallbackErrorCode == ErrorCode.NoError && atmCallBackId == atmFourAboveMiddleLineLongStrategyId)
						isatmFourAboveMiddleLineLongStrategyCreated = true;
				});
				
				}
			}
				//check if entry order has been placed
			if (orderFourAboveMiddleLineLongId.Length > 0 && TakeFourAboveMiddleLineLongTrades)
			{
				string[] status = GetAtmStrategyEntryOrderStatus(orderFourAboveMiddleLineLongId);

				//check that the order is returning values
				if (status.GetLength(0) > 0)
				{
					Print("The entry order average fill price is: " + status[0]);
					Print("The entry order filled amount is: " + status[1]);
					Print("The entry order order state is: " + status[2]);

					//if the order state is terminal reset the order id to stop checking
					if (status[2] == "Filled" || status[2] == "Cancelled" || status[2] == "Rejected")
						orderFourAboveMiddleLineLongId = string.Empty;
				}
			}
			
			//if the strategy has terminated reset the strategy id
			else if ((atmFourAboveMiddleLineLongStrategyId.Length > 0 && GetAtmStrategyMarketPosition(atmFourAboveMiddleLineLongStrategyId) == MarketPosition.Flat) || TakeFourAboveMiddleLineLongTrades)
			{
				atmFourAboveMiddleLineLongStrategyId = string.Empty;
			}
			if (atmFourAboveMiddleLineLongStrategyId.Length > 0 && TurnStuffOff == false)
			{
				if(GetAtmStrategyMarketPosition(atmFourAboveMiddleLineLongStrategyId) != MarketPosition.Flat && TakeFourAboveMiddleLineLongTrades && TurnStuffOff == false)
				Print("The current ATM Strategy market position is: " + GetAtmStrategyMarketPosition(atmFourAboveMiddleLineLongStrategyId));
				
				Print("The current ATM Strategy position quantity is: " + GetAtmStrategyPositionQuantity(atmFourAboveMiddleLineLongStrategyId));
				Print("The current ATM Strategy average price is: " + GetAtmStrategyPositionAveragePrice(atmFourAboveMiddleLineLongStrategyId));
				Print("The current ATM Strategy Unrealized PnL is: " + GetAtmStrategyUnrealizedProfitLoss(atmFourAboveMiddleLineLongStrategyId));
				
			}
			// Gate for the lower-line long, again with a rising slope.
			if(orderFourAboveLowerLineLongId.Length == 0 && FourAboveLowerLineLongTradeNumber < MaxNumberOfActiveTradesForEachVariantAndDirection && TakeFourAboveLowerLineLongTrades == true && LinRegSlope1[0] > LinRegSlope1[1])
			{
				
			// Bar 4 at or below the lower line. Bars 3 through 0 open and close above it with
			// their highs capped at the middle, so the run stays inside the lower half of the
			// channel.
			if ((Close[4] <= RegressionChannelLARGE.Lower[4] || Open[4] <= RegressionChannelLARGE.Lower[4])
				 &&
			Close[3] > RegressionChannelLARGE.Lower[3]
				 &&
			Open[3] > RegressionChannelLARGE.Lower[3]
				 &&
			Close[2] > RegressionChannelLARGE.Lower[2]
				 &&
			Open[2] > RegressionChannelLARGE.Lower[2]
				 &&
			Close[1] > RegressionChannelLARGE.Lower[1]
				 &&
			Open[1] > RegressionChannelLARGE.Lower[1]
				 &&
			Close[0] > RegressionChannelLARGE.Lower[0]
				 &&
			Open[0] > RegressionChannelLARGE.Lower[0]
				 &&
			Low[0] >= RegressionChannelLARGE.Lower[0]
				 &&
			High[3] <= RegressionChannelLARGE.Middle[3]
				 &&
			High[2] <= RegressionChannelLARGE.Middle[2]
				 &&
			High[1] <= RegressionChannelLARGE.Middle[1]
				 &&
			High[0] <= RegressionChannelLARGE.Middle[0]
				)
				{	
				// Counted only after the lower-half pattern matches.
				FourAboveLowerLineLongTradeNumber ++;
				// The below two lines are here to show what the strategy is doing.  They are here just for testing purposes and can be commented out at any time.
                Draw.ArrowUp(this, "Arrowup Text_91s " + Convert.ToString(CurrentBars[0]), true, 0, Low[0] + -25*TickSize, Brushes.Aqua);
				Draw.Text(this, "Trender Text_91s " + Convert.ToString(CurrentBars[0]), "HPT.FourAboveLowerLineLong"+FourAboveLowerLineLongTradeNumber.ToString(), 0, Low[0] + -40*TickSize);
				isatmFourAboveLowerLineLongStrategyCreated 		= false;
				atmFourAboveLowerLineLongStrategyId 				= GetAtmStrategyUniqueId();
				orderFourAboveLowerLineLongId 					= GetAtmStrategyUniqueId();
				AtmStrategyCreate(OrderAction.Buy, OrderType.Market, 0, 0, TimeInForce.Day, orderFourAboveLowerLineLongId, FourAboveLowerLineLongATMfilename, atmFourAboveLowerLineLongStrategyId, (atmCallbackErrorCode, atmCallBackId) => {
					//check that the atm strategy create did not result in error, and that the requested atm strategy matches the id from the callback
					if (atmCallbackErrorCode == ErrorCode.NoError && atmCallBackId == atmFourAboveLowerLineLongStrategyId)
						isatmFourAboveLowerLineLongStrategyCreated = true;
				});
				
				}
			}
				//check if entry order has been placed
			if (orderFourAboveLowerLineLongId.Length > 0)
			{
				string[] status = GetAtmStrategyEntryOrderStatus(orderFourAboveLowerLineLongId);

				//check that the order is returning values
				if (status.GetLength(0) > 0)
				{
					Print("The entry order average fill price is: " + status[0]);
					Print("The entry order filled amount is: " + status[1]);
					Print("The entry order order state is: " + status[2]);

					//if the order state is terminal reset the order id to stop checking
					if (status[2] == "Filled" || status[2] == "Cancelled" || status[2] == "Rejected")
						orderFourAboveLowerLineLongId = string.Empty;
				}
			}
			
			//if the strategy has terminated reset the strategy id
			else if ((atmFourAboveLowerLineLongStrategyId.Length > 0 && GetAtmStrategyMarketPosition(atmFourAboveLowerLineLongStrategyId) == MarketPosition.Flat) || TakeFourAboveLowerLineLongTrades)
			{
				atmFourAboveLowerLineLongStrategyId = string.Empty;
			}
			if (atmFourAboveLowerLineLongStrategyId.Length > 0 && TurnStuffOff == false)
			{
				if(GetAtmStrategyMarketPosition(atmFourAboveLowerLineLongStrategyId) != MarketPosition.Flat && TakeFourAboveLowerLineLongTrades && TurnStuffOff == false)
				Print("The current ATM Strategy market position is: " + GetAtmStrategyMarketPosition(atmFourAboveLowerLineLongStrategyId));
				
				Print("The current ATM Strategy position quantity is: " + GetAtmStrategyPositionQuantity(atmFourAboveLowerLineLongStrategyId));
				Print("The current ATM Strategy average price is: " + GetAtmStrategyPositionAveragePrice(atmFourAboveLowerLineLongStrategyId));
				Print("The current ATM Strategy Unrealized PnL is: " + GetAtmStrategyUnrealizedProfitLoss(atmFourAboveLowerLineLongStrategyId));
				
			}
			// Gate for the upper-line short: falling 144-bar slope.
			if(orderFourBelowUpperLineShortId.Length == 0 && TakeFourBelowUpperLineShortTrades && FourBelowUpperLineShortTradeNumber < MaxNumberOfActiveTradesForEachVariantAndDirection && LinRegSlope1[0] < LinRegSlope1[1])
			{
				
			// Mirror of the upper-line long. Bar 4 at or above the upper line, then bars 3 through
			// 0 open and close below it while their lows stay at or above the middle, inside the
			// upper half.
			if ((Close[4] >= RegressionChannelLARGE.Upper[4] || Open[4] >= RegressionChannelLARGE.Upper[4])
				 &&
			Close[3] < RegressionChannelLARGE.Upper[3]
				 &&
			Open[3] < RegressionChannelLARGE.Upper[3]
				 &&
			Close[2] < RegressionChannelLARGE.Upper[2]
				 &&
			Open[2] < RegressionChannelLARGE.Upper[2]
				 &&
			Close[1] < RegressionChannelLARGE.Upper[1]
				 &&
			Open[1] < RegressionChannelLARGE.Upper[1]
				 &&
			Close[0] < RegressionChannelLARGE.Upper[0]
				 &&
			Open[0] < RegressionChannelLARGE.Upper[0]
				 &&
			High[0] <= RegressionChannelLARGE.Upper[0]
				 &&
			Low[3] >= RegressionChannelLARGE.Middle[3]
				 &&
			Low[2] >= RegressionChannelLARGE.Middle[2]
				 &&
			Low[1] >= RegressionChannelLARGE.Middle[1]
				 &&
			Low[0] >= RegressionChannelLARGE.Middle[0]
				)
				{	
				// Counted only after the upper-half short pattern matches.
				FourBelowUpperLineShortTradeNumber ++;
				// The below two lines are here to show what the strategy is doing.  They are here just for testing purposes and can be commented out at any time.
                Draw.ArrowDown(this, "Arrowup Text_96s " + Convert.ToString(CurrentBars[0]), true, 0, High[0] + 25*TickSize, Brushes.Firebrick);
				Draw.Text(this, "Trender Text_91sh " + Convert.ToString(CurrentBars[0]), "HPT.FourBelowUpperLineShort"+FourBelowUpperLineShortTradeNumber.ToString(), 0, High[0] + 40*TickSize);
				isatmFourBelowUpperLineShortStrategyCreated 		= false;
				atmFourBelowUpperLineShortStrategyId 				= GetAtmStrategyUniqueId();
				orderFourBelowUpperLineShortId 					= GetAtmStrategyUniqueId();
				AtmStrategyCreate(OrderAction.Sell, OrderType.Market, 0, 0, TimeInForce.Day, orderFourBelowUpperLineShortId, FourBelowUpperLineShortATMfilename, atmFourBelowUpperLineShortStrategyId, (atmCallbackErrorCode, atmCallBackId) => {
					//check that the atm strategy create did not result in error, and that the requested atm strategy matches the id from the callback
					if (atmCallbackErrorCode == ErrorCode.NoError && atmCallBackId == atmFourBelowUpperLineShortStrategyId)
						isatmFourBelowUpperLineShortStrategyCreated = true;
				});
				
				}
			}
				//check if entry order has been placed
			if (orderFourBelowUpperLineShortId.Length > 0 && TakeFourBelowUpperLineShortTrades)
			{
				string[] status = GetAtmStrategyEntryOrderStatus(orderFourBelowUpperLineShortId);

				//check that the order is returning values
				if (status.GetLength(0) > 0)
				{
					Print("The entry order average fill price is: " + status[0]);
					Print("The entry order filled amount is: " + status[1]);
					Print("The entry order order state is: " + status[2]);

					//if the order state is terminal reset the order id to stop checking
					if (status[2] == "Filled" || status[2] == "Cancelled" || status[2] == "Rejected")
						orderFourBelowUpperLineShortId = string.Empty;
				}
			}
			
			//if the strategy has terminated reset the strategy id
			else if ((atmFourBelowUpperLineShortStrategyId.Length > 0 && GetAtmStrategyMarketPosition(atmFourBelowUpperLineShortStrategyId) == MarketPosition.Flat) || TakeFourBelowUpperLineShortTrades)
			{
				atmFourBelowUpperLineShortStrategyId = string.Empty;
			}
			if (atmFourBelowUpperLineShortStrategyId.Length > 0 && TurnStuffOff == false)
			{
				if(GetAtmStrategyMarketPosition(atmFourBelowUpperLineShortStrategyId) != MarketPosition.Flat && TakeFourBelowUpperLineShortTrades && TurnStuffOff == false)
				Print("The current ATM Strategy market position is: " + GetAtmStrategyMarketPosition(atmFourBelowUpperLineShortStrategyId));
				
				Print("The current ATM Strategy position quantity is: " + GetAtmStrategyPositionQuantity(atmFourBelowUpperLineShortStrategyId));
				Print("The current ATM Strategy average price is: " + GetAtmStrategyPositionAveragePrice(atmFourBelowUpperLineShortStrategyId));
				Print("The current ATM Strategy Unrealized PnL is: " + GetAtmStrategyUnrealizedProfitLoss(atmFourBelowUpperLineShortStrategyId));
				
			}
			// Gate for the middle-line short: falling 144-bar slope.
			if(orderFourBelowMiddleLineShortId.Length == 0 && FourBelowMiddleLineShortTradeNumber < MaxNumberOfActiveTradesForEachVariantAndDirection && TakeFourBelowMiddleLineShortTrades == true && LinRegSlope1[0] < LinRegSlope1[1])
			{
				
			// Bar 4 at or above the middle line, then bars 3 through 0 open and close below it,
			// with lows held at or above the lower line. The current bar's high must not reach the
			// middle, and bar 4's high stays at or below the upper line.
			if ((Close[4] >= RegressionChannelLARGE.Middle[4] || Open[4] >= RegressionChannelLARGE.Middle[4])
				 &&
			Close[3] < RegressionChannelLARGE.Middle[3]
				 &&
			Open[3] < RegressionChannelLARGE.Middle[3]
				 &&
			Close[2] < RegressionChannelLARGE.Middle[2]
				 &&
			Open[2] < RegressionChannelLARGE.Middle[2]
				 &&
			Close[1] < RegressionChannelLARGE.Middle[1]
				 &&
			Open[1] < RegressionChannelLARGE.Middle[1]
				 &&
			Close[0] < RegressionChannelLARGE.Middle[0]
				 &&
			Open[0] < RegressionChannelLARGE.Middle[0]
				 &&
			High[0] <= RegressionChannelLARGE.Middle[0]
				 &&
			High[4] <= RegressionChannelLARGE.Upper[4]
				 &&
			Low[3] >= RegressionChannelLARGE.Lower[3]
				 &&
			Low[2] >= RegressionChannelLARGE.Lower[2]
				 &&
			Low[1] >= RegressionChannelLARGE.Lower[1]
				 &&
			Low[0] >= RegressionChannelLARGE.Lower[0]
				)
				{	
				// Counted only after the middle-line short pattern matches.
				FourBelowMiddleLineShortTradeNumber ++;
				// The below two lines are here to show what the strategy is doing.  They are here just for testing purposes and can be commented out at any time.
                Draw.ArrowDown(this, "Arrowd Text_91s " + Convert.ToString(CurrentBars[0]), true, 0, High[0] + 25*TickSize, Brushes.Aqua);
				Draw.Text(this, "Trender Text_91s " + Convert.ToString(CurrentBars[0]), "HPT.FourBelowMiddleLineShort"+FourBelowMiddleLineShortTradeNumber.ToString(), 0, High[0] + 40*TickSize);
				isatmFourBelowMiddleLineShortStrategyCreated 		= false;
				atmFourBelowMiddleLineShortStrategyId 				= GetAtmStrategyUniqueId();
				orderFourBelowMiddleLineShortId 					= GetAtmStrategyUniqueId();
				AtmStrategyCreate(OrderAction.Sell, OrderType.Market, 0, 0, TimeInForce.Day, orderFourBelowMiddleLineShortId, FourBelowMiddleLineShortATMfilename, atmFourBelowMiddleLineShortStrategyId, (atmCallbackErrorCode, atmCallBackId) => {
					//check that the atm strategy create did not result in error, and that the requested atm strategy matches the id from the callback
					if (atmCallbackErrorCode == ErrorCode.NoError && atmCallBackId == atmFourBelowMiddleLineShortStrategyId)
						isatmFourBelowMiddleLineShortStrategyCreated = true;
				});
				
				}
			}
				//check if entry order has been placed
			if (orderFourBelowMiddleLineShortId.Length > 0)
			{
				string[] status = GetAtmStrategyEntryOrderStatus(orderFourBelowMiddleLineShortId);

				//check that the order is returning values
				if (status.GetLength(0) > 0)
				{
					Print("The entry order average fill price is: " + status[0]);
					Print("The entry order filled amount is: " + status[1]);
					Print("The entry order order state is: " + status[2]);

					//if the order state is terminal reset the order id to stop checking
					if (status[2] == "Filled" || status[2] == "Cancelled" || status[2] == "Rejected")
						orderFourBelowMiddleLineShortId = string.Empty;
				}
			}
			
			//if the strategy has terminated reset the strategy id
			else if ((atmFourBelowMiddleLineShortStrategyId.Length > 0 && GetAtmStrategyMarketPosition(atmFourBelowMiddleLineShortStrategyId) == MarketPosition.Flat) || TakeFourBelowMiddleLineShortTrades)
			{
				atmFourBelowMiddleLineShortStrategyId = string.Empty;
			}
			if (atmFourBelowMiddleLineShortStrategyId.Length > 0 && TurnStuffOff == false)
			{
				if(GetAtmStrategyMarketPosition(atmFourBelowMiddleLineShortStrategyId) != MarketPosition.Flat && TakeFourBelowMiddleLineShortTrades && TurnStuffOff == false)
				Print("The current ATM Strategy market position is: " + GetAtmStrategyMarketPosition(atmFourBelowMiddleLineShortStrategyId));
				
				Print("The current ATM Strategy position quantity is: " + GetAtmStrategyPositionQuantity(atmFourBelowMiddleLineShortStrategyId));
				Print("The current ATM Strategy average price is: " + GetAtmStrategyPositionAveragePrice(atmFourBelowMiddleLineShortStrategyId));
				Print("The current ATM Strategy Unrealized PnL is: " + GetAtmStrategyUnrealizedProfitLoss(atmFourBelowMiddleLineShortStrategyId));
				
			}
			// Gate for the lower-line short: falling 144-bar slope.
			if(orderFourBelowLowerLineShortId.Length == 0 && TakeFourBelowLowerLineShortTrades && FourBelowLowerLineShortTradeNumber < MaxNumberOfActiveTradesForEachVariantAndDirection && LinRegSlope1[0] < LinRegSlope1[1])
			{
				
			// Bar 4 at or above the lower line, then bars 3 through 0 open and close below it. The
			// current bar's high also stays at or below the lower line, and bar 4's high at or below
			// the middle line.
			if ((Close[4] >= RegressionChannelLARGE.Lower[4] || Open[4] >= RegressionChannelLARGE.Lower[4])
				 &&
			Close[3] < RegressionChannelLARGE.Lower[3]
				 &&
			Open[3] < RegressionChannelLARGE.Lower[3]
				 &&
			Close[2] < RegressionChannelLARGE.Lower[2]
				 &&
			Open[2] < RegressionChannelLARGE.Lower[2]
				 &&
			Close[1] < RegressionChannelLARGE.Lower[1]
				 &&
			Open[1] < RegressionChannelLARGE.Lower[1]
				 &&
			Close[0] < RegressionChannelLARGE.Lower[0]
				 &&
			Open[0] < RegressionChannelLARGE.Lower[0]
				 &&
			High[0] <= RegressionChannelLARGE.Lower[0]
				 &&
			High[4] <= RegressionChannelLARGE.Middle[4]
				)
				{	
				// Counted only after the lower-line short pattern matches.
				FourBelowLowerLineShortTradeNumber ++;
				// The below two lines are here to show what the strategy is doing.  They are here just for testing purposes and can be commented out at any time.
                Draw.ArrowDown(this, "Arrowup Text_96s " + Convert.ToString(CurrentBars[0]), true, 0, High[0] + 25*TickSize, Brushes.Firebrick);
				Draw.Text(this, "Trender Text_91sh " + Convert.ToString(CurrentBars[0]), "HPT.FourBelowLowerLineShort"+FourBelowLowerLineShortTradeNumber.ToString(), 0, High[0] + 40*TickSize);
				isatmFourBelowLowerLineShortStrategyCreated 		= false;
				atmFourBelowLowerLineShortStrategyId 				= GetAtmStrategyUniqueId();
				orderFourBelowLowerLineShortId 					= GetAtmStrategyUniqueId();
				AtmStrategyCreate(OrderAction.Sell, OrderType.Market, 0, 0, TimeInForce.Day, orderFourBelowLowerLineShortId, FourBelowLowerLineShortATMfilename, atmFourBelowLowerLineShortStrategyId, (atmCallbackErrorCode, atmCallBackId) => {
					//check that the atm strategy create did not result in error, and that the requested atm strategy matches the id from the callback
					if (atmCallbackErrorCode == ErrorCode.NoError && atmCallBackId == atmFourBelowLowerLineShortStrategyId)
						isatmFourBelowLowerLineShortStrategyCreated = true;
				});
				
				}
			}
				//check if entry order has been placed
			if (orderFourBelowLowerLineShortId.Length > 0 && TakeFourBelowLowerLineShortTrades)
			{
				string[] status = GetAtmStrategyEntryOrderStatus(orderFourBelowLowerLineShortId);

				//check that the order is returning values
				if (status.GetLength(0) > 0)
				{
					Print("The entry order average fill price is: " + status[0]);
					Print("The entry order filled amount is: " + status[1]);
					Print("The entry order order state is: " + status[2]);

					//if the order state is terminal reset the order id to stop checking
					if (status[2] == "Filled" || status[2] == "Cancelled" || status[2] == "Rejected")
						orderFourBelowLowerLineShortId = string.Empty;
				}
			}
			
			//if the strategy has terminated reset the strategy id
			else if ((atmFourBelowLowerLineShortStrategyId.Length > 0 && GetAtmStrategyMarketPosition(atmFourBelowLowerLineShortStrategyId) == MarketPosition.Flat) || TakeFourBelowLowerLineShortTrades)
			{
				atmFourBelowLowerLineShortStrategyId = string.Empty;
			}
			if (atmFourBelowLowerLineShortStrategyId.Length > 0 && TurnStuffOff == false)
			{
				if(GetAtmStrategyMarketPosition(atmFourBelowLowerLineShortStrategyId) != MarketPosition.Flat && TakeFourBelowLowerLineShortTrades && TurnStuffOff == false)
				Print("The current ATM Strategy market position is: " + GetAtmStrategyMarketPosition(atmFourBelowLowerLineShortStrategyId));
				
				Print("The current ATM Strategy position quantity is: " + GetAtmStrategyPositionQuantity(atmFourBelowLowerLineShortStrategyId));
				Print("The current ATM Strategy average price is: " + GetAtmStrategyPositionAveragePrice(atmFourBelowLowerLineShortStrategyId));
				Print("The current ATM Strategy Unrealized PnL is: " + GetAtmStrategyUnrealizedProfitLoss(atmFourBelowLowerLineShortStrategyId));
				
			}
			// The current bar is an outside bar: its high is above and its low below the prior
			// bar's. The whole bar must also lie below the low of the bar ten back; for example, a
			// high of 95 against a low ten bars back of 96 passes.
			if(orderOutside3FormedLongId.Length == 0 && Outside3FormedLongTradeNumber < MaxNumberOfActiveTradesForEachVariantAndDirection && TakeOutside3FormedLongTrades == true && High[0] > High[1] && Low[0] < Low[1] && High[0] < Low[10])
			{
				
			// The prior bar needs a body larger than 10 ticks in either direction. With a 0.25
			// tick that means the close is more than 2.5 points above or below the open. A
			// small-bodied prior bar blocks the entry.
			if (Close[1] > Open[1] + 10*TickSize
				 ||
			Close[1] < Open[1] + -(10*TickSize)
				)
				{	
				// Counted only after the body-size test passes.
				Outside3FormedLongTradeNumber ++;
				// The below two lines are here to show what the strategy is doing.  They are here just for testing purposes and can be commented out at any time.
                Draw.ArrowUp(this, "Arrowup Text_91s " + Convert.ToString(CurrentBars[0]), true, 0, Low[0] + -25*TickSize, Brushes.Aqua);
				Draw.Text(this, "Trender Text_91s " + Convert.ToString(CurrentBars[0]), "HPT.Outside3FormedLong"+Outside3FormedLongTradeNumber.ToString(), 0, Low[0] + -40*TickSize);
				isatmOutside3FormedLongStrategyCreated 		= false;
				atmOutside3FormedLongStrategyId 				= GetAtmStrategyUniqueId();
				orderOutside3FormedLongId 					= GetAtmStrategyUniqueId();
				AtmStrategyCreate(OrderAction.Buy, OrderType.Market, 0, 0, TimeInForce.Day, orderOutside3FormedLongId, Outside3FormedLongATMfilename, atmOutside3FormedLongStrategyId, (atmCallbackErrorCode, atmCallBackId) => {
					//check that the atm strategy create did not result in error, and that the requested atm strategy matches the id from the callback
					if (atmCallbackErrorCode == ErrorCode.NoError && atmCallBackId == atmOutside3FormedLongStrategyId)
						isatmOutside3FormedLongStrategyCreated = true;
				});
				
				}
			}
				//check if entry order has been placed
			if (orderOutside3FormedLongId.Length > 0)
			{
				string[] status = GetAtmStrategyEntryOrderStatus(orderOutside3FormedLongId);

				//check that the order is returning values
				if (status.GetLength(0) > 0)
				{
					Print("The entry order average fill price is: " + status[0]);
					Print("The entry order filled amount is: " + status[1]);
					Print("The entry order order state is: " + status[2]);

					//if the order state is terminal reset the order id to stop checking
					if (status[2] == "Filled" || status[2] == "Cancelled" || status[2] == "Rejected")
						orderOutside3FormedLongId = string.Empty;
				}
			}
			
			//if the strategy has terminated reset the strategy id
			else if ((atmOutside3FormedLongStrategyId.Length > 0 && GetAtmStrategyMarketPosition(atmOutside3FormedLongStrategyId) == MarketPosition.Flat) || TakeOutside3FormedLongTrades)
			{
				atmOutside3FormedLongStrategyId = string.Empty;
			}
			if (atmOutside3FormedLongStrategyId.Length > 0 && TurnStuffOff == false)
			{
				if(GetAtmStrategyMarketPosition(atmOutside3FormedLongStrategyId) != MarketPosition.Flat && TakeOutside3FormedLongTrades && TurnStuffOff == false)
				Print("The current ATM Strategy market position is: " + GetAtmStrategyMarketPosition(atmOutside3FormedLongStrategyId));
				
				Print("The current ATM Strategy position quantity is: " + GetAtmStrategyPositionQuantity(atmOutside3FormedLongStrategyId));
				Print("The current ATM Strategy average price is: " + GetAtmStrategyPositionAveragePrice(atmOutside3FormedLongStrategyId));
				Print("The current ATM Strategy Unrealized PnL is: " + GetAtmStrategyUnrealizedProfitLoss(atmOutside3FormedLongStrategyId));
				
			}
			// The same outside-bar test, but the whole bar must lie above the high of the bar ten
			// back.
			if(orderOutside3FormedShortId.Length == 0 && TakeOutside3FormedShortTrades && Outside3FormedShortTradeNumber < MaxNumberOfActiveTradesForEachVariantAndDirection && High[0] > High[1] && Low[0] < Low[1] && Low[0] > High[10])
			{
				
			// Same 10-tick body requirement on the prior bar as the long side.
			if (Close[1] > Open[1] + 10*TickSize
				 ||
			Close[1] < Open[1] + -(10*TickSize)
				)
				{	
				// Counted only after the body-size test passes.
				Outside3FormedShortTradeNumber ++;
				// The below two lines are here to show what the strategy is doing.  They are here just for testing purposes and can be commented out at any time.
                Draw.ArrowDown(this, "Arrowup Text_96s " + Convert.ToString(CurrentBars[0]), true, 0, High[0] + 25*TickSize, Brushes.Firebrick);
				Draw.Text(this, "Trender Text_91sh " + Convert.ToString(CurrentBars[0]), "HPT.Outside3FormedShort"+Outside3FormedShortTradeNumber.ToString(), 0, High[0] + 40*TickSize);
				isatmOutside3FormedShortStrategyCreated 		= false;
				atmOutside3FormedShortStrategyId 				= GetAtmStrategyUniqueId();
				orderOutside3FormedShortId 					= GetAtmStrategyUniqueId();
				AtmStrategyCreate(OrderAction.Sell, OrderType.Market, 0, 0, TimeInForce.Day, orderOutside3FormedShortId, Outside3FormedShortATMfilename, atmOutside3FormedShortStrategyId, (atmCallbackErrorCode, atmCallBackId) => {
					//check that the atm strategy create did not result in error, and that the requested atm strategy matches the id from the callback
					if (atmCallbackErrorCode == ErrorCode.NoError && atmCallBackId == atmOutside3FormedShortStrategyId)
						isatmOutside3FormedShortStrategyCreated = true;
				});
				
				}
			}
				//check if entry order has been placed
			if (orderOutside3FormedShortId.Length > 0 && TakeOutside3FormedShortTrades)
			{
				string[] status = GetAtmStrategyEntryOrderStatus(orderOutside3FormedShortId);

				//check that the order is returning values
				if (status.GetLength(0) > 0)
				{
					Print("The entry order average fill price is: " + status[0]);
					Print("The entry order filled amount is: " + status[1]);
					Print("The entry order order state is: " + status[2]);

					//if the order state is terminal reset the order id to stop checking
					if (status[2] == "Filled" || status[2] == "Cancelled" || status[2] == "Rejected")
						orderOutside3FormedShortId = string.Empty;
				}
			}
			
			//if the strategy has terminated reset the strategy id
			else if ((atmOutside3FormedShortStrategyId.Length > 0 && GetAtmStrategyMarketPosition(atmOutside3FormedShortStrategyId) == MarketPosition.Flat) || TakeOutside3FormedShortTrades)
			{
				atmOutside3FormedShortStrategyId = string.Empty;
			}
			if (atmOutside3FormedShortStrategyId.Length > 0 && TurnStuffOff == false)
			{
				if(GetAtmStrategyMarketPosition(atmOutside3FormedShortStrategyId) != MarketPosition.Flat && TakeOutside3FormedShortTrades && TurnStuffOff == false)
				Print("The current ATM Strategy market position is: " + GetAtmStrategyMarketPosition(atmOutside3FormedShortStrategyId));
				
				Print("The current ATM Strategy position quantity is: " + GetAtmStrategyPositionQuantity(atmOutside3FormedShortStrategyId));
				Print("The current ATM Strategy average price is: " + GetAtmStrategyPositionAveragePrice(atmOutside3FormedShortStrategyId));
				Print("The current ATM Strategy Unrealized PnL is: " + GetAtmStrategyUnrealizedProfitLoss(atmOutside3FormedShortStrategyId));
				
			}
			// An outside bar that overlaps the range of the bar ten back (its low below that high
			// and its high above that low), taken long only when the 144-bar line and its slope
			// are both rising.
			if(orderInside3FormedPlusMoreLongId.Length == 0 && Inside3FormedPlusMoreLongTradeNumber < MaxNumberOfActiveTradesForEachVariantAndDirection && TakeInside3FormedPlusMoreLongTrades == true && High[0] > High[1] && Low[0] < Low[1] && Low[0] < High[10] && High[0] > Low[10] && LinReg1[0] > LinReg1[1] && LinRegSlope1[0] > LinRegSlope1[1])
			{
				
			// A smaller body threshold than the outside-bar variants: 7 ticks, which is 1.75
			// points at a 0.25 tick.
			if (Close[1] > Open[1] + (7*TickSize)
				 ||
			Close[1] < Open[1] + -(7*TickSize)
				)
				{	
				// Counted only after the 7-tick body test passes.
				Inside3FormedPlusMoreLongTradeNumber ++;
				// The below two lines are here to show what the strategy is doing.  They are here just for testing purposes and can be commented out at any time.
                Draw.ArrowUp(this, "Arrowup Text_91s " + Convert.ToString(CurrentBars[0]), true, 0, Low[0] + -25*TickSize, Brushes.Aqua);
				Draw.Text(this, "Trender Text_91s " + Convert.ToString(CurrentBars[0]), "HPT.Inside3FormedPlusMoreLong"+Inside3FormedPlusMoreLongTradeNumber.ToString(), 0, Low[0] + -40*TickSize);
				isatmInside3FormedPlusMoreLongStrategyCreated 		= false;
				atmInside3FormedPlusMoreLongStrategyId 				= GetAtmStrategyUniqueId();
				orderInside3FormedPlusMoreLongId 					= GetAtmStrategyUniqueId();
				AtmStrategyCreate(OrderAction.Buy, OrderType.Market, 0, 0, TimeInForce.Day, orderInside3FormedPlusMoreLongId, Inside3FormedPlusMoreLongATMfilename, atmInside3FormedPlusMoreLongStrategyId, (atmCallbackErrorCode, atmCallBackId) => {
					//check that the atm strategy create did not result in error, and that the requested atm strategy matches the id from the callback
					if (atmCallbackErrorCode == ErrorCode.NoError && atmCallBackId == atmInside3FormedPlusMoreLongStrategyId)
						isatmInside3FormedPlusMoreLongStrategyCreated = true;
				});
				
				}
			}
				//check if entry order has been placed
			if (orderInside3FormedPlusMoreLongId.Length > 0)
			{
				string[] status = GetAtmStrategyEntryOrderStatus(orderInside3FormedPlusMoreLongId);

				//check that the order is returning values
				if (status.GetLength(0) > 0)
				{
					Print("The entry order average fill price is: " + status[0]);
					Print("The entry order filled amount is: " + status[1]);
					Print("The entry order order state is: " + status[2]);

					//if the order state is terminal reset the order id to stop checking
					if (status[2] == "Filled" || status[2] == "Cancelled" || status[2] == "Rejected")
						orderInside3FormedPlusMoreLongId = string.Empty;
				}
			}
			
			//if the strategy has terminated reset the strategy id
			else if ((atmInside3FormedPlusMoreLongStrategyId.Length > 0 && GetAtmStrategyMarketPosition(atmInside3FormedPlusMoreLongStrategyId) == MarketPosition.Flat) || TakeInside3FormedPlusMoreLongTrades)
			{
				atmInside3FormedPlusMoreLongStrategyId = string.Empty;
			}
			if (atmInside3FormedPlusMoreLongStrategyId.Length > 0 && TurnStuffOff == false)
			{
				if(GetAtmStrategyMarketPosition(atmInside3FormedPlusMoreLongStrategyId) != MarketPosition.Flat && TakeInside3FormedPlusMoreLongTrades && TurnStuffOff == false)
				Print("The current ATM Strategy market position is: " + GetAtmStrategyMarketPosition(atmInside3FormedPlusMoreLongStrategyId));
				
				Print("The current ATM Strategy position quantity is: " + GetAtmStrategyPositionQuantity(atmInside3FormedPlusMoreLongStrategyId));
				Print("The current ATM Strategy average price is: " + GetAtmStrategyPositionAveragePrice(atmInside3FormedPlusMoreLongStrategyId));
				Print("The current ATM Strategy Unrealized PnL is: " + GetAtmStrategyUnrealizedProfitLoss(atmInside3FormedPlusMoreLongStrategyId));
				
			}
			// Overlapping outside bar taken short only when the 144-bar line and its slope are
			// both falling. With the long variant's rising checks, the two cannot fire on the same
			// bar.
			if(orderInside3FormedPlusMoreShortId.Length == 0 && TakeInside3FormedPlusMoreShortTrades && Inside3FormedPlusMoreShortTradeNumber < MaxNumberOfActiveTradesForEachVariantAndDirection && High[0] > High[1] && Low[0] < Low[1] && Low[0] < High[10] && High[0] > Low[10] && LinReg1[0] < LinReg1[1] && LinRegSlope1[0] < LinRegSlope1[1])
			{
				
			// Same 7-tick body requirement on the prior bar.
			if (Close[1] > Open[1] + (7*TickSize)
				 ||
			Close[1] < Open[1] + -(7*TickSize)
				)
				{	
				// Counted only after the 7-tick body test passes.
				Inside3FormedPlusMoreShortTradeNumber ++;
				// The below two lines are here to show what the strategy is doing.  They are here just for testing purposes and can be commented out at any time.
                Draw.ArrowDown(this, "Arrowup Text_96s " + Convert.ToString(CurrentBars[0]), true, 0, High[0] + 25*TickSize, Brushes.Firebrick);
				Draw.Text(this, "Trender Text_91sh " + Convert.ToString(CurrentBars[0]), "HPT.Inside3FormedPlusMoreShort"+Inside3FormedPlusMoreShortTradeNumber.ToString(), 0, High[0] + 40*TickSize);
				isatmInside3FormedPlusMoreShortStrategyCreated 		= false;
				atmInside3FormedPlusMoreShortStrategyId 				= GetAtmStrategyUniqueId();
				orderInside3FormedPlusMoreShortId 					= GetAtmStrategyUniqueId();
				AtmStrategyCreate(OrderAction.Sell, OrderType.Market, 0, 0, TimeInForce.Day, orderInside3FormedPlusMoreShortId, Inside3FormedPlusMoreShortATMfilename, atmInside3FormedPlusMoreShortStrategyId, (atmCallbackErrorCode, atmCallBackId) => {
					//check that the atm strategy create did not result in error, and that the requested atm strategy matches the id from the callback
					if (atmCallbackErrorCode == ErrorCode.NoError && atmCallBackId == atmInside3FormedPlusMoreShortStrategyId)
						isatmInside3FormedPlusMoreShortStrategyCreated = true;
				});
				
				}
			}
				//check if entry order has been placed
			if (orderInside3FormedPlusMoreShortId.Length > 0 && TakeInside3FormedPlusMoreShortTrades)
			{
				string[] status = GetAtmStrategyEntryOrderStatus(orderInside3FormedPlusMoreShortId);

				//check that the order is returning values
				if (status.GetLength(0) > 0)
				{
					Print("The entry order average fill price is: " + status[0]);
					Print("The entry order filled amount is: " + status[1]);
					Print("The entry order order state is: " + status[2]);

					//if the order state is terminal reset the order id to stop checking
					if (status[2] == "Filled" || status[2] == "Cancelled" || status[2] == "Rejected")
						orderInside3FormedPlusMoreShortId = string.Empty;
				}
			}
			
			//if the strategy has terminated reset the strategy id
			else if ((atmInside3FormedPlusMoreShortStrategyId.Length > 0 && GetAtmStrategyMarketPosition(atmInside3FormedPlusMoreShortStrategyId) == MarketPosition.Flat) || TakeInside3FormedPlusMoreShortTrades)
			{
				atmInside3FormedPlusMoreShortStrategyId = string.Empty;
			}
			if (atmInside3FormedPlusMoreShortStrategyId.Length > 0 && TurnStuffOff == false)
			{
				if(GetAtmStrategyMarketPosition(atmInside3FormedPlusMoreShortStrategyId) != MarketPosition.Flat && TakeInside3FormedPlusMoreShortTrades && TurnStuffOff == false)
				Print("The current ATM Strategy market position is: " + GetAtmStrategyMarketPosition(atmInside3FormedPlusMoreShortStrategyId));
				
				Print("The current ATM Strategy position quantity is: " + GetAtmStrategyPositionQuantity(atmInside3FormedPlusMoreShortStrategyId));
				Print("The current ATM Strategy average price is: " + GetAtmStrategyPositionAveragePrice(atmInside3FormedPlusMoreShortStrategyId));
				Print("The current ATM Strategy Unrealized PnL is: " + GetAtmStrategyUnrealizedProfitLoss(atmInside3FormedPlusMoreShortStrategyId));
				
			}
			// The intercept crosses above the 144-bar line on this bar, and the close three bars
			// back was already above that line's value at the time. Unlike the other cross
			// variants, there is no slope or direction test.
			if(orderCrossBackAboveThirdBarAboveLongId.Length == 0 && CrossBackAboveThirdBarAboveLongTradeNumber < MaxNumberOfActiveTradesForEachVariantAndDirection && TakeCrossBackAboveThirdBarAboveLongTrades == true && CrossAbove(LinRegIntercept1, LinReg1, 1) && (Close[3] > LinReg1[3]))
			{
				
				// Counted as soon as the cross and the three-bars-back close test pass.
				CrossBackAboveThirdBarAboveLongTradeNumber ++;
				// The below two lines are here to show what the strategy is doing.  They are here just for testing purposes and can be commented out at any time.
                Draw.ArrowUp(this, "Arrowup Text_91s " + Convert.ToString(CurrentBars[0]), true, 0, Low[0] + -25*TickSize, Brushes.Aqua);
				Draw.Text(this, "Trender Text_91s " + Convert.ToString(CurrentBars[0]), "HPT.CrossBackAboveThirdBarAboveLong"+CrossBackAboveThirdBarAboveLongTradeNumber.ToString(), 0, Low[0] + -40*TickSize);
				isatmCrossBackAboveThirdBarAboveLongStrategyCreated 		= false;
				atmCrossBackAboveThirdBarAboveLongStrategyId 				= GetAtmStrategyUniqueId();
				orderCrossBackAboveThirdBarAboveLongId 					= GetAtmStrategyUniqueId();
				AtmStrategyCreate(OrderAction.Buy, OrderType.Market, 0, 0, TimeInForce.Day, orderCrossBackAboveThirdBarAboveLongId, CrossBackAboveThirdBarAboveLongATMfilename, atmCrossBackAboveThirdBarAboveLongStrategyId, (atmCallbackErrorCode, atmCallBackId) => {
					//check that the atm strategy create did not result in error, and that the requested atm strategy matches the id from the callback
					if (atmCallbackErrorCode == ErrorCode.NoError && atmCallBackId == atmCrossBackAboveThirdBarAboveLongStrategyId)
						isatmCrossBackAboveThirdBarAboveLongStrategyCreated = true;
				});
				
				
			}
				//check if entry order has been placed
			if (orderCrossBackAboveThirdBarAboveLongId.Length > 0)
			{
				string[] status = GetAtmStrategyEntryOrderStatus(orderCrossBackAboveThirdBarAboveLongId);

				//check that the order is returning values
				if (status.GetLength(0) > 0)
				{
					Print("The entry order average fill price is: " + status[0]);
					Print("The entry order filled amount is: " + status[1]);
					Print("The entry order order state is: " + status[2]);

					//if the order state is terminal reset the order id to stop checking
					if (status[2] == "Filled" || status[2] == "Cancelled" || status[2] == "Rejected")
						orderCrossBackAboveThirdBarAboveLongId = string.Empty;
				}
			}
			
			//if the strategy has terminated reset the strategy id
			else if ((atmCrossBackAboveThirdBarAboveLongStrategyId.Length > 0 && GetAtmStrategyMarketPosition(atmCrossBackAboveThirdBarAboveLongStrategyId) == MarketPosition.Flat) || TakeCrossBackAboveThirdBarAboveLongTrades)
			{
				atmCrossBackAboveThirdBarAboveLongStrategyId = string.Empty;
			}
			if (atmCrossBackAboveThirdBarAboveLongStrategyId.Length > 0 && TurnStuffOff == false)
			{
				if(GetAtmStrategyMarketPosition(atmCrossBackAboveThirdBarAboveLongStrategyId) != MarketPosition.Flat && TakeCrossBackAboveThirdBarAboveLongTrades && TurnStuffOff == false)
				Print("The current ATM Strategy market position is: " + GetAtmStrategyMarketPosition(atmCrossBackAboveThirdBarAboveLongStrategyId));
				
				Print("The current ATM Strategy position quantity is: " + GetAtmStrategyPositionQuantity(atmCrossBackAboveThirdBarAboveLongStrategyId));
				Print("The current ATM Strategy average price is: " + GetAtmStrategyPositionAveragePrice(atmCrossBackAboveThirdBarAboveLongStrategyId));
				Print("The current ATM Strategy Unrealized PnL is: " + GetAtmStrategyUnrealizedProfitLoss(atmCrossBackAboveThirdBarAboveLongStrategyId));
				
			}

			// Mirror: a cross below with the close three bars back already under the 144-bar line,
			// and no slope test.
			if(orderCrossBackBelowThirdBarBelowShortId.Length == 0 && TakeCrossBackBelowThirdBarBelowShortTrades && CrossBackBelowThirdBarBelowShortTradeNumber < MaxNumberOfActiveTradesForEachVariantAndDirection && CrossBelow(LinRegIntercept1, LinReg1, 1) && (Close[3] < LinReg1[3]))
			{
				
				// Counted as soon as the cross and the three-bars-back close test pass.
				CrossBackBelowThirdBarBelowShortTradeNumber ++;
				// The below two lines are here to show what the strategy is doing.  They are here just for testing purposes and can be commented out at any time.
                Draw.ArrowDown(this, "Arrowup Text_96s " + Convert.ToString(CurrentBars[0]), true, 0, High[0] + 25*TickSize, Brushes.Firebrick);
				Draw.Text(this, "Trender Text_91sh " + Convert.ToString(CurrentBars[0]), "HPT.CrossBackBelowThirdBarBelowShort"+CrossBackBelowThirdBarBelowShortTradeNumber.ToString(), 0, High[0] + 40*TickSize);
				isatmCrossBackBelowThirdBarBelowShortStrategyCreated 		= false;
				atmCrossBackBelowThirdBarBelowShortStrategyId 				= GetAtmStrategyUniqueId();
				orderCrossBackBelowThirdBarBelowShortId 					= GetAtmStrategyUniqueId();
				AtmStrategyCreate(OrderAction.Sell, OrderType.Market, 0, 0, TimeInForce.Day, orderCrossBackBelowThirdBarBelowShortId, CrossBackBelowThirdBarBelowShortATMfilename, atmCrossBackBelowThirdBarBelowShortStrategyId, (atmCallbackErrorCode, atmCallBackId) => {
					//check that the atm strategy create did not result in error, and that the requested atm strategy matches the id from the callback
					if (atmCallbackErrorCode == ErrorCode.NoError && atmCallBackId == atmCrossBackBelowThirdBarBelowShortStrategyId)
						isatmCrossBackBelowThirdBarBelowShortStrategyCreated = true;
				});
				
				
			}
				//check if entry order has been placed
			if (orderCrossBackBelowThirdBarBelowShortId.Length > 0 && TakeCrossBackBelowThirdBarBelowShortTrades)
			{
				string[] status = GetAtmStrategyEntryOrderStatus(orderCrossBackBelowThirdBarBelowShortId);

				//check that the order is returning values
				if (status.GetLength(0) > 0)
				{
					Print("The entry order average fill price is: " + status[0]);
					Print("The entry order filled amount is: " + status[1]);
					Print("The entry order order state is: " + status[2]);

					//if the order state is terminal reset the order id to stop checking
					if (status[2] == "Filled" || status[2] == "Cancelled" || status[2] == "Rejected")
						orderCrossBackBelowThirdBarBelowShortId = string.Empty;
				}
			}
			
			//if the strategy has terminated reset the strategy id
			else if ((atmCrossBackBelowThirdBarBelowShortStrategyId.Length > 0 && GetAtmStrategyMarketPosition(atmCrossBackBelowThirdBarBelowShortStrategyId) == MarketPosition.Flat) || TakeCrossBackBelowThirdBarBelowShortTrades)
			{
				atmCrossBackBelowThirdBarBelowShortStrategyId = string.Empty;
			}
			if (atmCrossBackBelowThirdBarBelowShortStrategyId.Length > 0 && TurnStuffOff == false)
			{
				if(GetAtmStrategyMarketPosition(atmCrossBackBelowThirdBarBelowShortStrategyId) != MarketPosition.Flat && TakeCrossBackBelowThirdBarBelowShortTrades && TurnStuffOff == false)
				Print("The current ATM Strategy market position is: " + GetAtmStrategyMarketPosition(atmCrossBackBelowThirdBarBelowShortStrategyId));
				
				Print("The current ATM Strategy position quantity is: " + GetAtmStrategyPositionQuantity(atmCrossBackBelowThirdBarBelowShortStrategyId));
				Print("The current ATM Strategy average price is: " + GetAtmStrategyPositionAveragePrice(atmCrossBackBelowThirdBarBelowShortStrategyId));
				Print("The current ATM Strategy Unrealized PnL is: " + GetAtmStrategyUnrealizedProfitLoss(atmCrossBackBelowThirdBarBelowShortStrategyId));
				
			}
			// Trend continuation long. On the prior bar the fast intercept was above the
			// 2-deviation upper line; now it turns down while the 144-bar line and slope still
			// rise. The current low dips under the upper line and the close stays above the
			// 144-bar line.
			if(orderUpUpLongId.Length == 0 && UpUpLongTradeNumber < MaxNumberOfActiveTradesForEachVariantAndDirection && TakeUpUpLongTrades == true && LinRegIntercept1[0] < LinRegIntercept1[1] && LinRegSlope1[0] > LinRegSlope1[1] && LinReg1[0] > LinReg1[1] && LinRegIntercept1[1] > RegressionChannelLARGE.Upper[1] && Low[0] < RegressionChannelLARGE.Upper[0] && Close[0] > LinReg1[0])
			{
				
				// Counted before sending, like every other variant.
				UpUpLongTradeNumber ++;
				// The below two lines are here to show what the strategy is doing.  They are here just for testing purposes and can be commented out at any time.
                Draw.ArrowUp(this, "Arrowup Text_91s " + Convert.ToString(CurrentBars[0]), true, 0, Low[0] + -25*TickSize, Brushes.Aqua);
				Draw.Text(this, "Trender Text_91s " + Convert.ToString(CurrentBars[0]), "HPT.UpUpLong"+UpUpLongTradeNumber.ToString(), 0, Low[0] + -40*TickSize);
				isatmUpUpLongStrategyCreated 		= false;
				atmUpUpLongStrategyId 				= GetAtmStrategyUniqueId();
				orderUpUpLongId 					= GetAtmStrategyUniqueId();
				AtmStrategyCreate(OrderAction.Buy, OrderType.Market, 0, 0, TimeInForce.Day, orderUpUpLongId, UpUpLongATMfilename, atmUpUpLongStrategyId, (atmCallbackErrorCode, atmCallBackId) => {
					//check that the atm strategy create did not result in error, and that the requested atm strategy matches the id from the callback
					if (atmCallbackErrorCode == ErrorCode.NoError && atmCallBackId == atmUpUpLongStrategyId)
						isatmUpUpLongStrategyCreated = true;
				});
				
				
			}
				//check if entry order has been placed
			if (orderUpUpLongId.Length > 0)
			{
				string[] status = GetAtmStrategyEntryOrderStatus(orderUpUpLongId);

				//check that the order is returning values
				if (status.GetLength(0) > 0)
				{
					Print("The entry order average fill price is: " + status[0]);
					Print("The entry order filled amount is: " + status[1]);
					Print("The entry order order state is: " + status[2]);

					//if the order state is terminal reset the order id to stop checking
					if (status[2] == "Filled" || status[2] == "Cancelled" || status[2] == "Rejected")
						orderUpUpLongId = string.Empty;
				}
			}
			
			//if the strategy has terminated reset the strategy id
			else if ((atmUpUpLongStrategyId.Length > 0 && GetAtmStrategyMarketPosition(atmUpUpLongStrategyId) == MarketPosition.Flat) || TakeUpUpLongTrades)
			{
				atmUpUpLongStrategyId = string.Empty;
			}
			if (atmUpUpLongStrategyId.Length > 0 && TurnStuffOff == false)
			{
				if(GetAtmStrategyMarketPosition(atmUpUpLongStrategyId) != MarketPosition.Flat && TakeUpUpLongTrades && TurnStuffOff == false)
				Print("The current ATM Strategy market position is: " + GetAtmStrategyMarketPosition(atmUpUpLongStrategyId));
				
				Print("The current ATM Strategy position quantity is: " + GetAtmStrategyPositionQuantity(atmUpUpLongStrategyId));
				Print("The current ATM Strategy average price is: " + GetAtmStrategyPositionAveragePrice(atmUpUpLongStrategyId));
				Print("The current ATM Strategy Unrealized PnL is: " + GetAtmStrategyUnrealizedProfitLoss(atmUpUpLongStrategyId));
				
			}

			// Mirror short. On the prior bar the intercept was below the lower line; now it turns
			// up while the 144-bar line and slope still fall. The high reaches back above the
			// lower line and the close stays below the 144-bar line.
			if(orderDownDownShortId.Length == 0 && TakeDownDownShortTrades && DownDownShortTradeNumber < MaxNumberOfActiveTradesForEachVariantAndDirection && LinRegIntercept1[0] > LinRegIntercept1[1] && LinRegSlope1[0] < LinRegSlope1[1] && LinReg1[0] < LinReg1[1] && LinRegIntercept1[1] < RegressionChannelLARGE.Lower[1] && High[0] > RegressionChannelLARGE.Lower[0] && Close[0] < LinReg1[0])
			{
				
				// Counted before sending, like every other variant.
				DownDownShortTradeNumber ++;
				// The below two lines are here to show what the strategy is doing.  They are here just for testing purposes and can be commented out at any time.
                Draw.ArrowDown(this, "Arrowup Text_96s " + Convert.ToString(CurrentBars[0]), true, 0, High[0] + 25*TickSize, Brushes.Firebrick);
				Draw.Text(this, "Trender Text_91sh " + Convert.ToString(CurrentBars[0]), "HPT.DownDownShort"+DownDownShortTradeNumber.ToString(), 0, High[0] + 40*TickSize);
				isatmDownDownShortStrategyCreated 		= false;
				atmDownDownShortStrategyId 				= GetAtmStrategyUniqueId();
				orderDownDownShortId 					= GetAtmStrategyUniqueId();
				AtmStrategyCreate(OrderAction.Sell, OrderType.Market, 0, 0, TimeInForce.Day, orderDownDownShortId, DownDownShortATMfilename, atmDownDownShortStrategyId, (atmCallbackErrorCode, atmCallBackId) => {
					//check that the atm strategy create did not result in error, and that the requested atm strategy matches the id from the callback
					if (atmCallbackErrorCode == ErrorCode.NoError && atmCallBackId == atmDownDownShortStrategyId)
						isatmDownDownShortStrategyCreated = true;
				});
				
				
			}
				//check if entry order has been placed
			if (orderDownDownShortId.Length > 0 && TakeDownDownShortTrades)
			{
				string[] status = GetAtmStrategyEntryOrderStatus(orderDownDownShortId);

				//check that the order is returning values
				if (status.GetLength(0) > 0)
				{
					Print("The entry order average fill price is: " + status[0]);
					Print("The entry order filled amount is: " + status[1]);
					Print("The entry order order state is: " + status[2]);

					//if the order state is terminal reset the order id to stop checking
					if (status[2] == "Filled" || status[2] == "Cancelled" || status[2] == "Rejected")
						orderDownDownShortId = string.Empty;
				}
			}
			
			//if the strategy has terminated reset the strategy id
			else if ((atmDownDownShortStrategyId.Length > 0 && GetAtmStrategyMarketPosition(atmDownDownShortStrategyId) == MarketPosition.Flat) || TakeDownDownShortTrades)
			{
				atmDownDownShortStrategyId = string.Empty;
			}
			if (atmDownDownShortStrategyId.Length > 0 && TurnStuffOff == false)
			{
				if(GetAtmStrategyMarketPosition(atmDownDownShortStrategyId) != MarketPosition.Flat && TakeDownDownShortTrades && TurnStuffOff == false)
				Print("The current ATM Strategy market position is: " + GetAtmStrategyMarketPosition(atmDownDownShortStrategyId));
				
				Print("The current ATM Strategy position quantity is: " + GetAtmStrategyPositionQuantity(atmDownDownShortStrategyId));
				Print("The current ATM Strategy average price is: " + GetAtmStrategyPositionAveragePrice(atmDownDownShortStrategyId));
				Print("The current ATM Strategy Unrealized PnL is: " + GetAtmStrategyUnrealizedProfitLoss(atmDownDownShortStrategyId));
				
			}
        }
	#endregion
	}
}
