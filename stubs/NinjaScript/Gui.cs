// Stand-in for the platform's chart types that the scripts name. There is no chart in the stand-in host.
namespace NinjaTrader.Gui.Chart
{
	public enum ScaleJustification { Right }

	public class ChartControl : System.Windows.FrameworkElement
	{
		public System.Windows.Threading.Dispatcher Dispatcher { get; } = new System.Windows.Threading.Dispatcher();
	}
}

namespace NinjaTrader.Gui.Tools
{
	public class SimpleFont
	{
		public string Family { get; }
		public double Size { get; }
		public SimpleFont(string family, double size) { Family = family; Size = size; }
	}
}

// Namespaces that the scripts only name in a using.
namespace NinjaTrader.Gui.SuperDom { }
namespace NinjaTrader.Core.FloatingPoint { }
