/*
 * Runs the TopAndBottomCatcherV6 strategy on bars built from straight legs and checks its orders,
 * fills and trades against those bar prices and against the plot values it prints with --plots.
 * Each chart opens with a 150-bar zigzag so the channels have a width. The cases are the breakout
 * short with its target and break-even stop, the yellow and engulf extra trades, a long reversed
 * into a short, a fixed-tick target and the refusal of a stock.
 */
using System.Globalization;
using System.Linq;
using Xunit;
using static NinjaScript.Tests.TestHost;

namespace NinjaScript.Tests
{
	public class TopAndBottomCatcherV6Tests
	{
		/// <summary>150 bars zigzagging two points up and down around 100, so the channels have a width.</summary>
		static (int, double)[] Range(params (int, double)[] then)
		{
			// The level starts at 100, so closes alternate 102 and 100, and bar 149 closes at 100,
			// where the appended legs begin.
			return Enumerable.Repeat(new[] { (1, 2.0), (1, -2.0) }, 75).SelectMany(pair => pair).Concat(then).ToArray();
		}

		// Six bars climbing 3 points each leave the channel: the fourth bar above the outer band is bar 155.
		static readonly double[][] Breakout = Legs(Range((1, 3), (1, 3), (1, 3), (1, 3), (1, 3), (1, 3), (20, -30), (10, 0))).ToArray();

		/// <summary>
		/// Returns the raw price= text; callers either parse it or compare it with a double printed
		/// in the invariant culture.
		/// </summary>
		static string Price(string line) { return line.Split(' ').First(f => f.StartsWith("price=")).Substring(6); }

		/// <summary>
		/// Reads a plot from the first plots line stamped with that bar; First throws if there is
		/// none.
		/// </summary>
		static double Plot(string[] lines, int bar, string plot) { return Value(lines.First(l => l.Contains(" plots ") && BarOf(l) == bar), plot); }

		[Fact]
		public void FourBarsAboveTheOuterBandShortAndTheTargetAtTheOuterLowerBandClosesIt()
		{
			var (code, lines) = Start("TopAndBottomCatcherV6", Bars(Breakout), "DisallowHistoricalTrades=false", "--plots");

			Assert.Equal(0, code);
			var entry = lines.Single(l => l.Contains("order SellShort Market 'TopAndBottomCatcherS.AppendTextHere'") && l.EndsWith("Working"));
			// The climb closes at 103 through 118 on bars 150 to 155; the short placed at bar 155
			// fills at bar 156's open, which Legs sets to 118.
			Assert.Equal(155, BarOf(entry));
			var target = lines.First(l => l.Contains("MIT 'Profit target'"));
			Assert.Equal(Plot(lines, 155, "PlotB"), double.Parse(Price(target), CultureInfo.InvariantCulture), 6);
			Assert.Contains(lines, l => l.StartsWith("trade 'TopAndBottomCatcherS.AppendTextHere' Short 1 @ " + Breakout[156][0] + " -> 'Profit target' @ " + Price(target) + " "));
		}

		[Fact]
		public void BreakEvenMovesTheStopToTheSignalCloseOnceACloseIsPastItAndTheMiddle()
		{
			string bars = Bars(Breakout);
			var moved = Start("TopAndBottomCatcherV6", bars, "DisallowHistoricalTrades=false", "--plots").Lines;
			var kept = Start("TopAndBottomCatcherV6", bars, "DisallowHistoricalTrades=false", "StopToBreakEvenAfterAnyClosePastMidLineAndWhileGreen=false").Lines;

			double signalClose = Breakout[155][3];
			var stops = moved.Where(l => l.Contains("StopMarket 'Stop loss'") && l.EndsWith("Working")).ToArray();
			// The first stop is 800 ticks above the fill, 118 + 800 × 0.25 = 318; the second is
			// the break-even stop at the signal close, 118.
			Assert.Equal((Breakout[156][0] + 800 * 0.25).ToString(CultureInfo.InvariantCulture), Price(stops[0]));
			Assert.Equal(signalClose.ToString(CultureInfo.InvariantCulture), Price(stops[1]));
			int bar = BarOf(stops[1]);
			// That move comes on a bar closing at or under both the signal close and the middle
			// line PlotA, right after a bar that closed above the middle.
			Assert.True(Breakout[bar][3] <= signalClose && Breakout[bar][3] <= Plot(moved, bar, "PlotA"));
			Assert.True(Breakout[bar - 1][3] > Plot(moved, bar - 1, "PlotA"));
			// With break-even off, only one working stop-loss order from the short appears.
			Assert.Single(kept, l => l.Contains("StopMarket 'Stop loss'") && l.Contains("from='TopAndBottomCatcherS") && l.EndsWith("Working"));
		}

		[Fact]
		public void YellowTradeTargetFollowsTheMiddleLine()
		{
			var (code, lines) = Start("TopAndBottomCatcherV6", Bars(Legs(Range((12, 26), (10, 39), (11, -2), (5, 15), (10, 0)))), "DisallowHistoricalTrades=false", "TakeAltYellowTrade=true", "--plots");

			Assert.Equal(0, code);
			Assert.Contains(lines, l => l.Contains("fill Execution") && l.Contains("'YellowTradeS' Short"));
			var targets = lines.Where(l => l.Contains("MIT 'Profit target' qty=1") && l.Contains("from='YellowTradeS'") && l.EndsWith("Working")).ToArray();
			Assert.True(targets.Length > 3);
			// The first target is skipped; each later one is priced at PlotA of the bar it appears
			// on.
			foreach (var target in targets.Skip(1))
				Assert.Equal(Plot(lines, BarOf(target), "PlotA"), double.Parse(Price(target), CultureInfo.InvariantCulture), 5);
		}

		// A break up through the channel (an engulf long at bar 151) that falls back 25 points below where it began.
		static readonly (int, double)[] EngulfLong = { (9, 39), (14, -36), (5, -17), (2, -11), (10, 0) };

		[Fact]
		public void EngulfContinuationEntersOnTheTwoBarBreakWithABodySizedTickTarget()
		{
			var bars = Legs(Range(EngulfLong)).ToArray();
			var (code, lines) = Start("TopAndBottomCatcherV6", Bars(bars), "DisallowHistoricalTrades=false", "TakeAltEngulfContinuationTrade=true");

			Assert.Equal(0, code);
			var entry = lines.Single(l => l.Contains("order Buy Market 'EngulfBonusTradeL'") && l.EndsWith("Working"));
			int signal = BarOf(entry);
			// The target adds both signal bars' bodies to the fill: bodies of 4.25 and 4.5 with a
			// fill at 108.75 give 117.5.
			double bodies = System.Math.Abs(bars[signal - 1][0] - bars[signal - 1][3]) + System.Math.Abs(bars[signal][0] - bars[signal][3]);
			double fill = bars[signal + 1][0];
			Assert.Contains(lines, l => l.Contains("MIT 'Profit target'") && Price(l) == (fill + bodies).ToString(CultureInfo.InvariantCulture));
			Assert.Contains(lines, l => l.StartsWith("trade 'EngulfBonusTradeL' Long 1 @ " + fill + " -> 'Profit target' @ " + (fill + bodies) + " "));
		}

		[Fact]
		public void ASecondEngulfLongAfterABreakEvenStopGetsItsStopAtStopTicksFromItsOwnFill()
		{
			// After the first break's net fall of 25, the middle zigzag swings between 77 and 75
			// before the second break.
			var bars = Legs(Range(EngulfLong.Concat(Range()).Concat(EngulfLong).ToArray())).ToArray();
			var (code, lines) = Start("TopAndBottomCatcherV6", Bars(bars), "DisallowHistoricalTrades=false", "TakeAltEngulfContinuationTrade=true");

			Assert.Equal(0, code);
			var signals = lines.Where(l => l.Contains("order Buy Market 'EngulfBonusTradeL'") && l.EndsWith("Working")).Select(BarOf).ToArray();
			Assert.Equal(2, signals.Length);
			var stops = lines.Where(l => l.Contains("StopMarket 'Stop loss'") && l.EndsWith("Working")).ToArray();
			// Before the second signal, the first trade's stop sits at its signal close, yet that
			// trade still leaves at its target.
			Assert.Contains(stops, l => BarOf(l) < signals[1] && Price(l) == bars[signals[0]][3].ToString(CultureInfo.InvariantCulture));
			Assert.Contains(lines, l => l.StartsWith("trade 'EngulfBonusTradeL' Long 1 @ " + bars[signals[0] + 1][0] + " -> 'Profit target'"));
			// The second trade's stop is 800 ticks under its own fill, not at the earlier
			// break-even price.
			Assert.Equal((bars[signals[1] + 1][0] - 800 * 0.25).ToString(CultureInfo.InvariantCulture), Price(stops.First(l => BarOf(l) == signals[1] + 1)));
		}

		// A long out of a fall, reversed into a short by a later break down.
		static readonly (int, double)[] Reversal = { (21, -18), (19, -7), (25, -18), (8, -4), (14, -4), (12, 12), (10, 0) };

		[Fact]
		public void AShortSetupWhileLongExitsTheLongAndEntersShortOnTheSameBar()
		{
			var (code, lines) = Start("TopAndBottomCatcherV6", Bars(Legs(Range(Reversal))), "DisallowHistoricalTrades=false");

			Assert.Equal(0, code);
			var exit = lines.Single(l => l.Contains("fill Execution") && l.Contains("'Sell' Short 1"));
			var entry = lines.Single(l => l.Contains("fill Execution") && l.Contains("'TopAndBottomCatcherS.AppendTextHere' Short 1"));
			// The long's exit and the short's entry fill on one bar, with the exit printed first
			// and no separate close-position order.
			Assert.Equal(BarOf(exit), BarOf(entry));
			Assert.True(System.Array.IndexOf(lines, exit) < System.Array.IndexOf(lines, entry));
			Assert.Contains(lines, l => l.StartsWith("trade 'TopAndBottomCatcherL.AppendTextHere' Long 1 @") && l.Contains("-> 'Sell' @"));
			Assert.DoesNotContain(lines, l => l.Contains("'Close position'"));
		}

		[Fact]
		public void AfterTheReversedShortLeavesAtItsTargetALaterShortSetupEntersAgain()
		{
			// The reversed short falls to its target, then a new channel forms and six bars climb out of it.
			var legs = Reversal.Concat(new[] { (10, -26.0) }).Concat(Range((1, 3), (1, 3), (1, 3), (1, 3), (1, 3), (1, 3), (20, -30), (10, 0))).ToArray();
			// Range wraps the whole list, and the inner Range puts a second zigzag between the
			// reversal's target and the six-bar climb.
			var (code, lines) = Start("TopAndBottomCatcherV6", Bars(Legs(Range(legs))), "DisallowHistoricalTrades=false");

			Assert.Equal(0, code);
			Assert.Equal(2, lines.Count(l => l.StartsWith("trade 'TopAndBottomCatcherS.AppendTextHere' Short 1 @") && l.Contains("-> 'Profit target'")));
		}

		[Fact]
		public void AFixedTickTargetIsASetting()
		{
			var (code, lines) = Start("TopAndBottomCatcherV6", Bars(Breakout), "DisallowHistoricalTrades=false", "TargetTicksOPTIONALOrLeaveAsZeroForBuiltInTargeting=8");

			Assert.Equal(0, code);
			// An 8-tick target sits 2 points under the 118 fill: 118 - 8 × 0.25 = 116.
			Assert.Equal((Breakout[156][0] - 8 * 0.25).ToString(CultureInfo.InvariantCulture), Price(lines.First(l => l.Contains("MIT 'Profit target'"))));
		}

		[Fact]
		public void LicenceCallbackRefusesAStock()
		{
			var (code, lines) = Start("TopAndBottomCatcherV6", Bars(Breakout), "--type", "Stock");

			Assert.Equal(1, code);
			Assert.Contains("licence refused", Assert.Single(lines));
		}
	}
}
