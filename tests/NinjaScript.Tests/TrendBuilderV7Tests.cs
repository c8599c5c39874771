/*
 * Runs the TrendBuilderV7 strategy on legged bars and checks it through its printed lines. The
 * tests cover trade names and exits, the default one-tick target, orders held back until a
 * realtime start bar, the long block after a second breakout, spacing between entries and the
 * instrument-type refusal. Most runs set fixed stop and target ticks, so each exit price can be
 * computed from its entry.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static NinjaScript.Tests.TestHost;

namespace NinjaScript.Tests
{
	public class TrendBuilderV7Tests
	{
		// A rally out of a flat range and its pullback arm and trigger longs; the drop below and its bounce, shorts.
		static readonly string RallyThenDrop = Bars(Legs((150, 0), (20, 40), (20, -25), (20, -40), (20, 25)));

		/// <summary>
		/// Groups: 1 entry name, 2 side, 3 entry price, 4 exit name, 5 exit price, 6 signed ticks.
		/// </summary>
		static readonly Regex Trade = new Regex(@"^trade '(\w+)\.AppendTextHere' (Long|Short) 1 @ ([\d.]+) -> '(Stop loss|Profit target)' @ ([\d.]+) ticks=(-?[\d.]+)$");

		[Fact]
		public void LongsAndShortsEnterUnderTheirNamesAndLeaveAtTheirStopOrTarget()
		{
			var (code, lines) = Start("TrendBuilderV7", RallyThenDrop, "DisallowHistoricalTrades=false", "TargetTicks=8", "StopTicks=4");

			Assert.Equal(0, code);
			Assert.Contains(lines, l => l.Contains("fill Execution") && l.Contains("'TrenderL.AppendTextHere' Long 1"));
			Assert.Contains(lines, l => l.Contains("fill Execution") && l.Contains("'STrender.AppendTextHere' Short 1"));
			var trades = lines.Where(l => l.StartsWith("trade ")).ToArray();
			// The run ends with a count line that must match the number of trade lines.
			Assert.Equal("trades: " + trades.Length, lines.Last());
			foreach (var trade in trades)
			{
				var m = Trade.Match(trade);
				Assert.True(m.Success, trade);
				Assert.Equal(m.Groups[2].Value == "Long" ? "TrenderL" : "STrender", m.Groups[1].Value);
				double entry = double.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture), exit = double.Parse(m.Groups[5].Value, CultureInfo.InvariantCulture);
				double ticks = m.Groups[4].Value == "Stop loss" ? -4 : 8;
				Assert.Equal(ticks, double.Parse(m.Groups[6].Value, CultureInfo.InvariantCulture));
				// A long at 120 has its target at 122 and its stop at 119; a short mirrors this.
				Assert.Equal(entry + (m.Groups[2].Value == "Long" ? ticks : -ticks) * 0.25, exit);
			}
			Assert.Contains(trades, t => t.Contains("'Stop loss'"));
			Assert.Contains(trades, t => t.Contains("'Profit target'"));
		}

		[Fact]
		public void ByDefaultTheTargetIsItsOneTickMinimumFromTheFill()
		{
			var trades = Start("TrendBuilderV7", RallyThenDrop, "DisallowHistoricalTrades=false").Lines.Where(l => l.StartsWith("trade ")).ToArray();

			Assert.NotEmpty(trades);
			// A ticks value of 1 on every trade means each default trade exits one tick in profit;
			// a line the pattern misses yields an empty group and fails.
			Assert.All(trades, t => Assert.Equal("1", Trade.Match(t).Groups[6].Value));
		}

		[Fact]
		public void DisallowHistoricalTradesPlacesOrdersOnlyInRealtime()
		{
			var (code, lines) = Start("TrendBuilderV7", RallyThenDrop, "--realtime-from", "200", "DisallowHistoricalTrades=true", "TargetTicks=8", "StopTicks=4");

			Assert.Equal(0, code);
			var orders = lines.Where(l => l.Contains(" order ")).ToArray();
			Assert.NotEmpty(orders);
			Assert.All(orders, o => Assert.True(BarOf(o) >= 200, o));
			// The historical long signals are still drawn.
			Assert.Contains(lines, l => l.Contains("text=\"L8\"") && BarOf(l) < 200);
		}

		[Fact]
		public void SecondBreakoutBlocksLongsUntilTheInterceptTouchesTheMiddle()
		{
			// Two rallies with a short pause between them: the second breaks out again while the first is watched.
			string bars = Bars(Legs((150, 0), (15, 35), (9, -5), (15, 40), (23, -52), (19, 13), (15, -10)));
			string[] settings = { "DisallowHistoricalTrades=false", "TargetTicks=8", "StopTicks=8", "ShortTrades=false" };

			var free = Start(new[] { "TrendBuilderV7", bars, "If2ndYLBreakoutDisallowLongsUntilYLtouchesMid=false" }.Concat(settings).ToArray()).Lines;
			var limited = Start(new[] { "TrendBuilderV7", bars, "If2ndYLBreakoutDisallowLongsUntilYLtouchesMid=true" }.Concat(settings).ToArray()).Lines;

			int firstLong = BarOf(free.First(l => l.Contains("order Buy Market")));
			// The SBOL marker is drawn on the bar where the unblocked run placed its first long,
			// and BOLimReset later lifts the block.
			int blocked = BarOf(limited.First(l => l.Contains("text=\"SBOL\"")));
			int reset = BarOf(limited.First(l => l.Contains("text=\"BOLimReset\"")));
			Assert.Equal(firstLong, blocked);
			Assert.True(reset > blocked);
			Assert.DoesNotContain(limited, l => l.Contains("order Buy Market") && BarOf(l) < reset);
			Assert.Contains(limited, l => l.Contains("order Buy Market") && BarOf(l) > reset);
		}

		[Fact]
		public void WaitXbarsBetweenExecutionsSpacesEntries()
		{
			// Bars of the working market entries in either direction, in output order.
			int[] EntryBars(string wait) => Start("TrendBuilderV7", RallyThenDrop, "DisallowHistoricalTrades=false", "TargetTicks=8", "StopTicks=4", "WaitXbarsBetweenExecutions=" + wait)
				.Lines.Where(l => l.Contains("Market 'TrenderL") || l.Contains("Market 'STrender")).Where(l => l.EndsWith("Working")).Select(BarOf).ToArray();

			var unspaced = EntryBars("0");
			var spaced = EntryBars("5");

			Assert.Contains(unspaced.Zip(unspaced.Skip(1), (a, b) => b - a), gap => gap < 6);
			Assert.True(spaced.Length > 1);
			// A wait of 5 leaves at least 6 bars between entries: after an entry at bar 170, the
			// next comes no sooner than bar 176.
			Assert.All(spaced.Zip(spaced.Skip(1), (a, b) => b - a), gap => Assert.True(gap >= 6, "gap " + gap));
		}

		[Fact]
		public void LicenceCallbackRefusesAnOption()
		{
			var (code, lines) = Start("TrendBuilderV7", RallyThenDrop, "--type", "Option");

			Assert.Equal(1, code);
			Assert.Contains("licence refused", Assert.Single(lines));
		}
	}
}
