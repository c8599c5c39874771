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
