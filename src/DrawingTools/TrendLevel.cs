using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;
using NinjaTrader.Gui.Tools;
using NinjaTrader.NinjaScript.DrawingTools;

namespace NinjaTrader.NinjaScript.DrawingTools
{
    /// <summary>
    /// Adds no behaviour of its own and inherits everything from PriceLevel, so it draws and saves
    /// exactly like a price level under its own name.
    /// </summary>
    public class TrendLevel : NinjaTrader.NinjaScript.DrawingTools.PriceLevel
    {   
        /// <summary>
        /// Empty on purpose; all defaults come from the PriceLevel base constructor.
        /// </summary>
        public TrendLevel()
        {
      
        }
    }

  
}
    #region NinjaScript generated code. Neither change nor remove.

// This namespace holds all strategies and is required. Do not change it.
namespace NinjaTrader.NinjaScript.Strategies
{
    public partial class Strategy
    {
	}
}
// This namespace holds all market analyzer column definitions and is required. Do not change it.
namespace NinjaTrader.NinjaScript.MarketAnalyzerColumns
{
}
	#endregion
