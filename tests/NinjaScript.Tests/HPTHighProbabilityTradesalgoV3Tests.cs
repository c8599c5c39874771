/*
 * Runs HPTHighProbabilityTradesalgoV3 variants through the test host with a folder of ATM
 * templates. A realtime signal should draw an arrow, send an entry under the template's name and
 * be closed by that template's target. Further tests show that historical bars or an unknown
 * template create nothing, and that raising one bar's high past a plotted line blocks three short
 * variants. The last test checks that the licence callback refuses an option.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using static NinjaScript.Tests.TestHost;

namespace NinjaScript.Tests
{
	public class HPTHighProbabilityTradesalgoV3Tests
	{
		static readonly (int, double)[] Range = Enumerable.Repeat(new[] { (1, 2.0), (1, -2.0) }, 75).SelectMany(pair => pair).ToArray();
		/// <summary>
		/// The folder is named with a new GUID, so each test process gets a folder of its own under
		/// the temp path.
		/// </summary>
		static readonly string Templates = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "atm-" + Guid.NewGuid().ToString("N"))).FullName;

		static HPTHighProbabilityTradesalgoV3Tests()
		{
			// A stop and a target of 8 ticks at 0.25 each sit two points either side of the entry,
			// as the first test checks.
			File.WriteAllLines(Path.Combine(Templates, "Eight.txt"), new[] { "Quantity=1", "StopLossTicks=8", "ProfitTargetTicks=8" });
		}

		static double[][] After(params (int, double)[] legs) { return Legs(Range.Concat(legs).ToArray()).ToArray(); }

		static string[] Run(double[][] bars, string variant, params string[] options)
		{
			// Each run turns on only the named variant and asks for plot lines. Extra options,
			// such as --realtime-from and the template file name, come last.
			return Start(new[] { "HPTHighProbabilityTradesalgoV3", Bars(bars), "--atm-templates", Templates, "Take" + variant + "Trades=true", "--plots" }.Concat(options).ToArray()).Lines;
		}

		static int Signal(string[] lines, string variant)
		{
			// The signal bar is the bar of the variant's first "HPT.<variant>1" label. An empty
			// string is passed when no such label appears.
			return BarOf(lines.FirstOrDefault(l => l.Contains("text=\"HPT." + variant + "1\"")) ?? "");
		}

		[Fact]
		public void AVariantInRealtimeCreatesAnAtmEntryThatItsTemplateTargetCloses()
		{
			// Four bars above the outer band after a climb out of a range.
			var bars = After((12, 19), (9, 11), (10, 0));

			// Bars from 150 on are realtime, and the variant is told to use the Eight template.
			var lines = Run(bars, "FourAboveUpperLineLong", "--realtime-from", "150", "FourAboveUpperLineLongATMfilename=Eight");

			int signal = Signal(lines, "FourAboveUpperLineLong");
			Assert.Contains(lines, l => BarOf(l) == signal && l.Contains("draw ArrowUp"));
			Assert.Contains(lines, l => BarOf(l) == signal && l.Contains("order Buy Market 'Eight' qty=1 Working"));
			// The market entry fills at the next bar's [0] value; for example, 6000 gives a stop
			// at 5998 and a target at 6002.
			double entry = bars[signal + 1][0];
			Assert.Contains(lines, l => BarOf(l) == signal + 1 && l.Contains("fill Execution 1 'Eight' Long 1 @ " + entry + " "));
			Assert.Contains(lines, l => l.Contains("StopMarket 'Stop loss' qty=1 price=" + (entry - 2) + " from='Eight' Working"));
			Assert.Contains(lines, l => l.Contains("Limit 'Profit target' qty=1 price=" + (entry + 2) + " from='Eight' Working"));
			Assert.Contains("trade 'Eight' Long 1 @ " + entry + " -> 'Profit target' @ " + (entry + 2) + " ticks=8", lines);
			Assert.Contains("The entry order order state is: Filled", lines);
		}

		[Fact]
		public void NothingIsCreatedWithoutRealtimeBarsOrForAnUnknownTemplate()
		{
			var bars = After((12, 19), (9, 11), (10, 0));

			// One run has no realtime bars. The other has no template setting, so it falls back to
			// a default name that has no file.
			var historical = Run(bars, "FourAboveUpperLineLong", "FourAboveUpperLineLongATMfilename=Eight");
			var unknown = Run(bars, "FourAboveUpperLineLong", "--realtime-from", "150");

			Assert.DoesNotContain(historical, l => l.Contains(" order ") || l.Contains(" draw "));
			Assert.Contains(unknown, l => l.Contains("ATM template 'HPTFourAboveUpperLineLongatmtemplate' not found"));
			Assert.DoesNotContain(unknown, l => l.Contains(" order ") || l.StartsWith("The entry order"));
			Assert.Equal("trades: 0", unknown.Last());
		}

		/// <summary>The variant fires on the found bar; raising one bar's high past a line (closes, and so the lines, stay) stops it.</summary>
		static void HighPastALineBlocks(double[][] bars, string variant, int barsAgo, string plot, double past)
		{
			var free = Run(bars, variant, "--realtime-from", "150", variant + "ATMfilename=Eight");
			int signal = Signal(free, variant);
			// The signal must fall within the realtime bars for the blocked run to be a fair
			// comparison.
			Assert.True(signal > 150);
			Assert.Contains(free, l => BarOf(l) == signal && l.Contains("order Sell Market 'Eight'"));

			int bar = signal - barsAgo;
			// Raises only the high, to the plot value on that bar plus past; for example, PlotC at
			// 6010 with past 0.25 gives a high of 6010.25. The bars array is changed in place, so
			// each caller passes a fresh array from After.
			bars[bar][1] = Value(free.First(l => l.Contains(" plots ") && BarOf(l) == bar), plot) + past;
			var blocked = Run(bars, variant, "--realtime-from", "150", variant + "ATMfilename=Eight");
			// Once the high passes the line, neither an order nor a label appears on the signal
			// bar.
			Assert.DoesNotContain(blocked, l => BarOf(l) == signal && (l.Contains("order ") || l.Contains("HPT.")));
		}

		[Fact]
		public void FourBelowUpperLineShortNeedsTheCurrentHighAtOrBelowTheUpperLine()
		{
			// A barsAgo of 0 raises the signal bar's own high, while the next two tests raise the
			// high of the bar four back.
			HighPastALineBlocks(After((8, -9), (11, 13), (6, -4), (8, 7), (10, 0)), "FourBelowUpperLineShort", 0, "PlotC", 0.25);
		}

		[Fact]
		public void FourBelowMiddleLineShortNeedsBarFourHighAtOrBelowTheUpperLine()
		{
			HighPastALineBlocks(After((7, -1), (1, -16), (2, 15), (10, 0)), "FourBelowMiddleLineShort", 4, "PlotC", 0.25);
		}

		[Fact]
		public void FourBelowLowerLineShortNeedsBarFourHighAtOrBelowTheMiddleLine()
		{
			HighPastALineBlocks(After((2, 19), (6, -21), (11, -5), (10, 0)), "FourBelowLowerLineShort", 4, "PlotA", 0.25);
		}

		[Fact]
		public void LicenceCallbackRefusesAnOption()
		{
			// An option is refused, giving exit code 1 and a single line that names the refusal.
			var (code, lines) = Start("HPTHighProbabilityTradesalgoV3", Bars(After((10, 0))), "--type", "Option");

			Assert.Equal(1, code);
			Assert.Contains("licence refused", Assert.Single(lines));
		}
	}
}
