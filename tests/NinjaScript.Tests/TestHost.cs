using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace NinjaScript.Tests
{
	/// <summary>Writes bars files and starts scripts through the stand-in host's start program.</summary>
	static class TestHost
	{
		/// <summary>One-minute bars in the platform's text import format, from (open, high, low, close).</summary>
		public static string Bars(IEnumerable<double[]> bars)
		{
			var start = new DateTime(2026, 12, 7, 8, 30, 0);
			string path = Path.Combine(Path.GetTempPath(), "bars-" + Guid.NewGuid().ToString("N") + ".txt");
			File.WriteAllLines(path, bars.Select((b, i) => start.AddMinutes(i).ToString("yyyyMMdd HHmmss", CultureInfo.InvariantCulture) + ";"
				+ string.Join(";", b.Select(v => v.ToString(CultureInfo.InvariantCulture))) + ";1000"));
			return path;
		}

		/// <summary>
		/// Bars that walk from 100 in straight legs of (bars, move): each bar opens at the last close, closes on the
		/// leg rounded to a 0.25 tick, and reaches a tick beyond its open and close.
		/// </summary>
		public static IEnumerable<double[]> Legs(params (int Bars, double Move)[] legs)
		{
			double level = 100, last = 100;
			foreach (var leg in legs)
				for (int k = 0; k < leg.Bars; k++)
				{
					level += leg.Move / leg.Bars;
					double close = Math.Round(level * 4) / 4;
					yield return new[] { last, Math.Max(last, close) + 0.25, Math.Min(last, close) - 0.25, close };
					last = close;
				}
		}

		/// <summary>The time of bar n in a file written by Bars.</summary>
		public static string BarTime(int n) { return new DateTime(2026, 12, 7, 8, 30, 0).AddMinutes(n).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture); }

		/// <summary>The bar index of an output line, from its time stamp (-1 for a line without one).</summary>
		public static int BarOf(string line)
		{
			return line.Length >= 19 && DateTime.TryParseExact(line.Substring(0, 19), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out var time)
				? (int)(time - new DateTime(2026, 12, 7, 8, 30, 0)).TotalMinutes : -1;
		}

		/// <summary>A bar with open, high, low and close all at one price.</summary>
		public static double[] Flat(double price) { return new[] { price, price, price, price }; }

		public static (int Code, string[] Lines) Start(params string[] args)
		{
			var output = new StringWriter();
			int code = NinjaTrader.Host.Program.Run(args, output);
			return (code, output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
		}

		/// <summary>The value of name=value on a line.</summary>
		public static double Value(string line, string name)
		{
			var field = line.Split(' ').First(f => f.StartsWith(name + "="));
			return double.Parse(field.Substring(name.Length + 1), CultureInfo.InvariantCulture);
		}
	}
}
