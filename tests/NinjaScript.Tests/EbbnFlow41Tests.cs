/*
 * Runs EbbnFlow41 through the test host over a back-and-forth range. One run uses a stock with
 * public settings, and the other uses a future, which the licence check refuses.
 */
using System.Linq;
using Xunit;
using static NinjaScript.Tests.TestHost;

namespace NinjaScript.Tests
{
	public class EbbnFlow41Tests
	{
		static readonly string Range = Bars(Legs(Enumerable.Repeat(new[] { (1, 2.0), (1, -2.0) }, 100).SelectMany(pair => pair).ToArray()));

		[Fact]
		public void RunsThroughEveryBarOfAStockWithItsPublicSettings()
		{
			var (code, lines) = Start("EbbnFlow41", Range, "--type", "Stock", "StartInDivertedMode=true", "Trade1TARGET=8", "ThreeBarRetraceDisallowAndStop=2.5");

			Assert.Equal(0, code);
			// Each setting is echoed back as the host parsed it, so "true" comes back as "True".
			// The range gives no trade.
			Assert.Equal(new[] { "setting StartInDivertedMode=True", "setting Trade1TARGET=8", "setting ThreeBarRetraceDisallowAndStop=2.5", "trades: 0" }, lines);
		}

		[Fact]
		public void LicenceCallbackRefusesAFuture()
		{
			var (code, lines) = Start("EbbnFlow41", Range, "--type", "Future");

			Assert.Equal(1, code);
			Assert.Contains("licence refused", Assert.Single(lines));
		}
	}
}
