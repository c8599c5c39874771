/*
 * Plots the lines of two 144-bar regression channels on the price panel. OnStateChange adds six
 * plots in SetDefaults and builds both channel instances once data is loaded. OnBarUpdate then
 * copies each channel's current-bar values into the first five plots at every bar close. The
 * channels differ only in their width multiplier, 2.0 versus 1.0, and only the wider channel's
 * middle line is plotted.
 */
#region Using declarations
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Xml.Serialization;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.Gui.Chart;
using NinjaTrader.NinjaScript.DrawingTools;
using NinjaTrader.NinjaScript;
using System.Windows.Media;

#endregion
using NinjaTrader.NinjaScript.Indicators;

//This namespace holds Indicators in this folder and is required. Do not change it. 
namespace NinjaTrader.NinjaScript.Indicators.TELSAVEL
{

     public class ZenraLiaJustTheLinesFREE : Indicator
    {

# region Private fields

       /// <summary>
       /// Wider channel, width 2.0; feeds its middle, lower and upper lines into plots 0 to 2.
       /// </summary>
       private RegressionChannel RegressionChannelLARGE;
       /// <summary>
       /// Narrower channel, width 1.0; feeds only its lower and upper lines, into plots 3 and 4.
       /// </summary>
       private RegressionChannel RegressionChannelSMALL;
    #endregion

        #region "Constructors & Destructors"

        public ZenraLiaJustTheLinesFREE()
        {
            // The delegate passed with the license call returns false for index instruments and
            // true for every other instrument type.
            VendorLicense("PrisaLia", "ZenraLiaJustTheLinesFREE", "http://vendor.example", "support@vendor.example", delegate { if(Instrument.MasterInstrument.InstrumentType == InstrumentType.Index) return false; else return true;  } );
     
        }
        #endregion

        #region Methods

        /// <summary>
        /// Sets defaults and creates the regression channels once data is loaded.
        /// </summary>
        protected override void OnStateChange()
        {  
            if(State == State.SetDefaults)
            {
            Description						= @"Enter the description for your new custom Indicator here.";
            Name							= "ZenraLiaJustTheLinesFREE";
            // With OnBarClose, OnBarUpdate runs once per completed bar, so index [0] there is the
            // bar that just closed.
            Calculate						= Calculate.OnBarClose;
            IsOverlay						= true;
            DisplayInDataBox				= true;
            DrawOnPricePanel				= true;
            DrawHorizontalGridLines			= true;
            DrawVerticalGridLines			= true;
            PaintPriceMarkers				= true;
			ScaleJustification				= Gui.Chart.ScaleJustification.Right;
            IsSuspendedWhileInactive		= true;
            // The order of AddPlot calls sets the Values index used in OnBarUpdate: PlotA is
            // Values[0], and so on up to PlotF at Values[5].
            AddPlot(System.Windows.Media.Brushes.Fuchsia, "PlotA");
            AddPlot(System.Windows.Media.Brushes.Aqua, "PlotB");
            AddPlot(System.Windows.Media.Brushes.Aquamarine, "PlotC");
            AddPlot(System.Windows.Media.Brushes.LightGray, "PlotD");
            AddPlot(System.Windows.Media.Brushes.LightGray, "PlotE");
            AddPlot(System.Windows.Media.Brushes.Yellow, "PlotF");
            }
            else if(State == State.Configure)
            {}
            else if(State == State.DataLoaded)
            {	
				// The channels are built in DataLoaded, where the Close series is available; 144
				// is the lookback in bars and 2.0 the width multiplier.
				RegressionChannelLARGE  = RegressionChannel(Close, 144, 2.0);
                
				RegressionChannelSMALL  = RegressionChannel(Close, 144, 1.0);
            }
        }

        /// <summary>
        /// Called on each bar update event
        /// </summary>
        protected override void OnBarUpdate()
        {
              // Each plot takes the channel line's value for the bar being processed.
              Values[0][0] = RegressionChannelLARGE.Middle[0];
              Values[1][0] = RegressionChannelLARGE.Lower[0];
              Values[2][0] = RegressionChannelLARGE.Upper[0];
		      Values[3][0] = RegressionChannelSMALL.Lower[0];
              Values[4][0] = RegressionChannelSMALL.Upper[0];

        }

        #endregion
		
		   
        #region misc
        /// <summary>
        /// Applies the same index test as the license delegate: false for index instruments, true
        /// for all others.
        /// </summary>
        private bool IsNotIndexInstrument()
        {
		if(Instrument.MasterInstrument.InstrumentType == InstrumentType.Index)
		   return false;
	    else return true;
        }
    }
}
		#endregion
#region NinjaScript generated code. Neither change nor remove.

// This namespace holds Indicators in this folder and is required. Do not change it. 
namespace NinjaTrader.NinjaScript.Indicators
{
	public partial class Indicator : NinjaTrader.Gui.NinjaScript.IndicatorRenderBase
	{

	}
}

// This namespace holds all market analyzer column definitions and is required. Do not change it.
namespace NinjaTrader.NinjaScript.MarketAnalyzerColumns
{
	public partial class MarketAnalyzerColumn : MarketAnalyzerColumnBase
	{

	}
}

namespace NinjaTrader.NinjaScript.Strategies
{
	public partial class Strategy : NinjaTrader.Gui.NinjaScript.StrategyRenderBase
	{

	}
}

#endregion
