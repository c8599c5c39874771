/*
 * Drives EngulferV1 through the test host over bars built from a back-and-forth range with
 * breakouts appended, then reads the host's output lines. The tests find fills, working orders,
 * labels and plot values by their text and by BarOf. They check stop and target prices against
 * values recomputed from the bar arrays. Most runs use SlotOneOnly to switch off every slot but
 * the first. One run leaves all slots on to see a short close every open long, and the last checks
 * that the licence callback refuses a stock.
 */
using System;
using System.Globalization;
using System.Linq;
using Xunit;
using static NinjaScript.Tests.TestHost;

namespace NinjaScript.Tests
{
	public class EngulferV1Tests
	{
		/// <summary>
		/// The 75 pairs of (1, 2.0) and (1, -2.0) give 150 legs whose moves cancel, so the price
		/// keeps swinging inside the same band.
		/// </summary>
		static readonly (int, double)[] Range = Enumerable.Repeat(new[] { (1, 2.0), (1, -2.0) }, 75).SelectMany(pair => pair).ToArray();
		// Two bars of 4.5 points leave the channel upwards (a slot-1 long signal on bar 151), or downwards.
		static readonly (int, double)[] Up = { (9, 39), (14, -36), (5, -17), (2, -11), (10, 0) };
		/// <summary>
		/// Down is Up with the sign of every move flipped, so the same shape breaks out of the
		/// channel downwards.
		/// </summary>
		static readonly (int, double)[] Down = { (9, -39), (14, 36), (5, 17), (2, 11), (10, 0) };

		/// <summary>
		/// Allows historical trades and turns off slots 2 to 4 in both directions, so only slot 1
		/// can trade.
		/// </summary>
		static readonly string[] SlotOneOnly =
		{
			"DisallowHistoricalTrades=false", "EnableEngulfTrade2Long=false", "EnableEngulfTrade2Short=false", "EnableEngulfTrade3Long=false",
			"EnableEngulfTrade3Short=false", "EnableEngulfTrade4Long=false", "EnableEngulfTrade4Short=false",
		};

		/// <summary>
		/// Builds the command line as the strategy name, the bar text, then the settings, and keeps
		/// only the output lines, dropping the exit code.
		/// </summary>
		static string[] Run(double[][] bars, params string[] settings)
		{
			return Start(new[] { "EngulferV1", Bars(bars) }.Concat(settings).ToArray()).Lines;
		}

		/// <summary>
		/// Formats prices with the invariant culture so they match the output text, for example
		/// 5999.5 rather than 5999,5 under a culture with a decimal comma.
		/// </summary>
		static string Text(double value) { return value.ToString(CultureInfo.InvariantCulture); }

		/// <summary>
		/// Sums the bodies, |[0] - [3]|, of the given bar and the bar before it. For example, bars
		/// going 10 to 12 and 12 to 16 give 2 + 4 = 6, which is the distance the target is set from
		/// the fill.
		/// </summary>
		static double Bodies(double[][] bars, int bar) { return Math.Abs(bars[bar - 1][0] - bars[bar - 1][3]) + Math.Abs(bars[bar][0] - bars[bar][3]); }

		[Fact]
		public void SlotOneEntersBothWaysPlacesItsStopAndTargetFromTheFillAndResetsOnTheExit()
		{
			// An Up, a Down and another Up breakout, each after a range, give two slot-1 longs and
			// one slot-1 short.
			var bars = Legs(Range.Concat(Up).Concat(Range).Concat(Down).Concat(Range).Concat(Up).ToArray()).ToArray();
			var lines = Run(bars, SlotOneOnly);

			Assert.DoesNotContain(lines, l => l.Contains("error"));
			var longs = lines.Where(l => l.Contains("fill Execution") && l.Contains("'EngulferTrade1L.AppendTextHere' Long 1")).ToArray();
			var shorts = lines.Where(l => l.Contains("fill Execution") && l.Contains("'EngulferTrade1S.AppendTextHere' Short 1")).ToArray();
			Assert.Equal(2, longs.Length);
			Assert.Single(shorts);
			// stopAway is -1 for a long and +1 for a short. The stop therefore sits 800 ticks of
			// 0.25 (200 points) on the losing side of the fill bar's [0] value, and the target
			// sits the two bodies on the winning side. For example, a long filled at 6000 with
			// bodies of 6 needs a stop at 5800 and a target at 6006.
			foreach (var (fill, side, stopAway) in longs.Select(f => (f, "L", -1)).Concat(shorts.Select(f => (f, "S", 1))))
			{
				int bar = BarOf(fill);
				double price = bars[bar][0];
				Assert.Contains(lines, l => BarOf(l) == bar && l.Contains("StopMarket 'Engulfer" + side + "1Stop.AppendTextHere' qty=1 price=" + Text(price + stopAway * 800 * 0.25) + " "));
				Assert.Contains(lines, l => BarOf(l) == bar && l.Contains("MIT 'Engulfer" + side + "1Target.AppendTextHere' qty=1 price=" + Text(price - stopAway * Bodies(bars, bar)) + " "));
			}
			// Each exit fill resets its slot: the slot's flat label, and the slot trades again afterwards.
			var exits = lines.Where(l => l.Contains("fill Execution") && l.Contains("1Target.AppendTextHere'")).ToArray();
			// There are three target fills, one for each entry, and each has the slot's flat label
			// on its own bar.
			Assert.Equal(3, exits.Length);
			foreach (var exit in exits)
				Assert.Contains(lines, l => BarOf(l) == BarOf(exit) && (l.Contains("text=\"l1f\"") || l.Contains("text=\"s1f\"")));
			// The second long fills after the second exit, which shows that slot 1 trades again
			// once it is reset.
			Assert.True(BarOf(longs[1]) > BarOf(exits[1]));
			Assert.Equal("trades: 3", lines.Last());
		}

		[Fact]
		public void TargetSwitchingMovesTheTargetToTheEntryCloseAndBackThreeBarsLater()
		{
			// After the long signal the price falls under the lowest body of the last five bars.
			var bars = Legs(Range.Concat(new[] { (2, 9.0), (6, -20.0), (10, 0.0) }).ToArray()).ToArray();

			// Runs the same bars with and without target switching. --plots adds the plot lines
			// that PlotC is read from.
			var switching = Run(bars, SlotOneOnly.Concat(new[] { "UseTargetSwitchingWithZeroTickTargetTHISISMORECONSERVATIVE=true", "--plots" }).ToArray());
			var plain = Run(bars, SlotOneOnly);

			var targets = switching.Where(l => l.Contains("MIT 'EngulferL1Target.AppendTextHere'") && l.EndsWith("Working")).ToArray();
			// With switching, the target is placed three times: first from the fill, then at the
			// bar-151 close once the price falls, and again three bars after that.
			Assert.Equal(3, targets.Length);
			Assert.Contains("price=" + Text(bars[151][3]) + " ", targets[1]);
			Assert.Contains(switching, l => l.EndsWith(" LONG1 has a 1 of 1-2 "));
			Assert.Equal(BarOf(targets[1]) + 3, BarOf(targets[2]));
			// The restored target is the smaller of the first target (the bar-151 close plus two
			// bodies) and PlotC on that bar. For example, an original of 6012 with PlotC at 6010.5
			// gives 6010.5.
			double upper = Value(switching.First(l => l.Contains(" plots ") && BarOf(l) == BarOf(targets[2])), "PlotC");
			double original = bars[151][3] + Bodies(bars, 151);
			Assert.Equal(Math.Min(original, upper), Value(targets[2], "price"), 5);
			// Without switching, the target is placed once and never moved.
			Assert.Single(plain, l => l.Contains("MIT 'EngulferL1Target.AppendTextHere'") && l.EndsWith("Working"));
		}

		[Fact]
		public void AShortSignalWhileLongClosesEveryOpenLongSlot()
		{
			// All slots are on here, so more than one long can be open when the drop produces the
			// short.
			var lines = Run(Legs(Range.Concat(new[] { (2, 9.0), (3, -12.0), (10, 0.0) }).ToArray()).ToArray(), "DisallowHistoricalTrades=false");

			// Split('\'')[1] takes the quoted entry name, for example
			// EngulferTrade2L.AppendTextHere.
			var openLongs = lines.Where(l => l.Contains("fill Execution") && l.Contains("Long 1") && l.Contains("'EngulferTrade")).Select(l => l.Split('\'')[1]).ToArray();
			Assert.True(openLongs.Length > 1);
			int reversal = BarOf(lines.First(l => l.Contains("fill Execution") && l.Contains("Short 1") && l.Contains("'EngulferTrade")));
			foreach (var entry in openLongs)
			{
				// The character after "EngulferTrade" is the slot digit, which also names that
				// slot's target order; for example, "2" gives EngulferL2Target.AppendTextHere.
				string slot = entry.Substring("EngulferTrade".Length, 1);
				Assert.Contains(lines, l => l.StartsWith("trade '" + entry + "' Long 1 @") && l.Contains("-> 'EngulferL" + slot + "Target.AppendTextHere' @"));
				// Each long is closed by a filled market sell carrying its slot's target name, on
				// the bar of the first short fill.
				Assert.Contains(lines, l => BarOf(l) == reversal && l.Contains("order Sell Market 'EngulferL" + slot + "Target.AppendTextHere' qty=1 from='" + entry + "' Filled"));
			}
		}

		[Fact]
		public void ABreakEvenMovesTheSlotsOwnStopAndLeavesNoStopForALaterEntry()
		{
			// Two breaks down out of the channel, each a slot-1 short.
			var bars = Legs(Range.Concat(Down).Concat(Range).Concat(Down).ToArray()).ToArray();
			var lines = Run(bars, SlotOneOnly.Concat(new[] { "StopToBreakEvenAfterAnyClosePastMidLineAndWhileGreen=true" }).ToArray());

			var signals = lines.Where(l => l.Contains("order SellShort Market 'EngulferTrade1S.AppendTextHere'") && l.EndsWith("Working")).Select(BarOf).ToArray();
			Assert.Equal(2, signals.Length);
			Assert.Contains(lines, l => l.Contains("text=\"S1.BE\""));
			// The first short's stop is moved to the close of its signal bar.
			Assert.Contains(lines, l => l.Contains("StopMarket 'EngulferS1Stop.AppendTextHere' qty=1 price=" + Text(bars[signals[0]][3]) + " "));
			Assert.DoesNotContain(lines, l => l.Contains("'Stop loss'"));
			// Both shorts, including the later entry, end at their slot-1 target rather than at a
			// stop.
			Assert.Equal(2, lines.Count(l => l.StartsWith("trade 'EngulferTrade1S.AppendTextHere' Short 1") && l.Contains("-> 'EngulferS1Target.AppendTextHere'")));
		}

		[Fact]
		public void AFixedTickTargetAndTheRedMoveToTheInnerBandAreSettings()
		{
			// A short break down whose fill bar closes back over the entry close, under the middle line.
			var bars = Legs(Range.Concat(new[] { (2, -9.0), (3, 4.0), (10, 0.0) }).ToArray()).ToArray();
			// TargetTicks=8 puts the first target 8 ticks of 0.25, or two points, below the fill
			// bar's [0] value; for example, 6000 gives 5998.
			var lines = Run(bars, SlotOneOnly.Concat(new[] { "TargetTicks=8", "TargetToLowerBandAfterAnyClosePastMidLineAndWhileRed=true", "--plots" }).ToArray());

			int fill = BarOf(lines.Single(l => l.Contains("fill Execution") && l.Contains("'EngulferTrade1S.AppendTextHere' Short 1")));
			var targets = lines.Where(l => l.Contains("MIT 'EngulferS1Target.AppendTextHere'") && l.EndsWith("Working")).ToArray();
			Assert.Contains("price=" + Text(bars[fill][0] - 8 * 0.25) + " ", targets[0]);
			// The target moves on the bar that carries the S.RedTarMv label, and the moved target
			// equals PlotD on that bar.
			int moved = BarOf(lines.Single(l => l.Contains("text=\"S.RedTarMv\"")));
			Assert.Equal(Value(lines.First(l => l.Contains(" plots ") && BarOf(l) == moved), "PlotD"), Value(targets[1], "price"), 5);
		}

		[Fact]
		public void LicenceCallbackRefusesAStock()
		{
			// A stock is refused, giving exit code 1 and a single line that names the refusal.
			var (code, lines) = Start("EngulferV1", Bars(Legs(Range)), "--type", "Stock");

			Assert.Equal(1, code);
			Assert.Contains("licence refused", Assert.Single(lines));
		}
	}
}
