// Stand-in for the platform's strategy base.
namespace NinjaTrader.NinjaScript
{
	public abstract class StrategyBase : NinjaScriptBase { }
}

namespace NinjaTrader.Gui.NinjaScript
{
	public abstract class StrategyRenderBase : NinjaTrader.NinjaScript.StrategyBase { }
}
