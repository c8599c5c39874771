/*
 * Checks which instrument types the two LetsRun21 scripts accept. An accepted run exits with 0 and
 * prints only the echo of its setting and a zero trade count. A refused run exits with 1 and
 * prints a single licence-refused line.
 */
using System.Linq;
using Xunit;
using static NinjaScript.Tests.TestHost;

namespace NinjaScript.Tests
{
	public class LetsRun21Tests
	{
		/// <summary>
		/// Each pair steps the level up 2 then down 2, so the 200 closes alternate 102 and 100 from
		/// bar 0; both tests share these bars.
		/// </summary>
		static readonly string Range = Bars(Legs(Enumerable.Repeat(new[] { (1, 2.0), (1, -2.0) }, 100).SelectMany(pair => pair).ToArray()));

		[Fact]
		public void LetsRun21RunsOnAStockWithItsSettingAndIsRefusedOnAFuture()
		{
			var stock = Start("LetsRun21", Range, "--type", "Stock", "Trade1Target=12");
			var future = Start("LetsRun21", Range, "--type", "Future");

			Assert.Equal(0, stock.Code);
			Assert.Equal(new[] { "setting Trade1Target=12", "trades: 0" }, stock.Lines);
			Assert.Equal(1, future.Code);
			Assert.Contains("licence refused", Assert.Single(future.Lines));
		}

		[Fact]
		public void HardcodeVariantRunsOnAFutureWithItsSettingAndIsRefusedOnAnOption()
		{
			var future = Start("LetsRun21HARDCODELargeLongWhenInThreeBarDown", Range, "--type", "Future", "Trade1Stop=10");
			var option = Start("LetsRun21HARDCODELargeLongWhenInThreeBarDown", Range, "--type", "Option");

			Assert.Equal(0, future.Code);
			Assert.Equal(new[] { "setting Trade1Stop=10", "trades: 0" }, future.Lines);
			Assert.Equal(1, option.Code);
			Assert.Contains("licence refused", Assert.Single(option.Lines));
		}
	}
}
