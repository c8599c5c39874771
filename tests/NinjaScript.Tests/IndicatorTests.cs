using System;
using System.Linq;
using Xunit;
using static NinjaScript.Tests.TestHost;

namespace NinjaScript.Tests
{
	public class ZenraLiaJustTheLinesFREETests
	{
		[Fact]
		public void PlotsCopyTheTwoAndOneDeviationChannels()
		{
			// Closes 2, 6, 4: the line through them is 3 + x (x = 0 at the oldest bar), worth 5 at bar 2; the
			// residuals -1, 2, -1 give a deviation of √2. Then seven noisy bars and 144 bars on the line 100 + k/2:
			// at the last bar the 144-bar window holds only that line, so all five plots are its last value 171.5.
			var closes = new double[] { 2, 6, 4, 50, 1, 70, 3, 90, 5, 60 }.Concat(Enumerable.Range(0, 144).Select(k => 100 + k / 2.0));
			var (code, lines) = Start("ZenraLiaJustTheLinesFREE", Bars(closes.Select(Flat)), "--plots");

			Assert.Equal(0, code);
			var plots = lines.Where(l => l.Contains(" plots ")).ToArray();
			Assert.Equal(154, plots.Length);
			double r2 = Math.Sqrt(2);
			Assert.Equal(5, Value(plots[2], "PlotA"), 9);
			Assert.Equal(5 - 2 * r2, Value(plots[2], "PlotB"), 6);
			Assert.Equal(5 + 2 * r2, Value(plots[2], "PlotC"), 6);
			Assert.Equal(5 - r2, Value(plots[2], "PlotD"), 6);
			Assert.Equal(5 + r2, Value(plots[2], "PlotE"), 6);
			foreach (var plot in new[] { "PlotA", "PlotB", "PlotC", "PlotD", "PlotE" })
				Assert.Equal(171.5, Value(plots[153], plot), 6);
		}

		[Fact]
		public void LicenceCallbackRefusesAnIndexAndPassesAFuture()
		{
			string bars = Bars(new[] { 1.0, 2, 3 }.Select(Flat));

			var refused = Start("ZenraLiaJustTheLinesFREE", bars, "--plots", "--type", "Index");
			Assert.Equal(1, refused.Code);
			Assert.Contains(refused.Lines, l => l.Contains("licence refused"));
			Assert.DoesNotContain(refused.Lines, l => l.Contains(" plots "));

			var runs = Start("ZenraLiaJustTheLinesFREE", bars, "--plots", "--type", "Future");
			Assert.Equal(0, runs.Code);
			Assert.Equal(3, runs.Lines.Count(l => l.Contains(" plots ")));
		}
	}
}
