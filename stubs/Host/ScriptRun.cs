// Stand-in host: one run of one script over one bars file, holding the bound instrument, the bars and the
// output that every event of the run is written to.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using NinjaTrader.Cbi;

namespace NinjaTrader.NinjaScript
{
	internal class ScriptRun
	{
		public readonly TextWriter Out;
		public Instrument Instrument;
		/// <summary>The folder of ATM strategy templates, NAME.txt each.</summary>
		public string AtmTemplates;
		public int CurrentBar = -1;
		public readonly List<DateTime> Times = new List<DateTime>();
		public readonly List<double> Opens = new List<double>(), Highs = new List<double>(), Lows = new List<double>(), Closes = new List<double>(), Volumes = new List<double>();
		public readonly ISeries<double> Open, High, Low, Close, Volume;
		public readonly ISeries<DateTime> Time;

		public ScriptRun(TextWriter output)
		{
			Out = output;
			Open = new BarSeries<double>(this, Opens);
			High = new BarSeries<double>(this, Highs);
			Low = new BarSeries<double>(this, Lows);
			Close = new BarSeries<double>(this, Closes);
			Volume = new BarSeries<double>(this, Volumes);
			Time = new BarSeries<DateTime>(this, Times);
		}

		/// <summary>Reads the text import format, one bar a line: yyyyMMdd HHmmss;open;high;low;close;volume.</summary>
		public void LoadBars(string path)
		{
			foreach (var line in File.ReadAllLines(path))
			{
				if (line.Trim().Length == 0)
					continue;
				var f = line.Split(';');
				Times.Add(DateTime.ParseExact(f[0].Trim(), "yyyyMMdd HHmmss", CultureInfo.InvariantCulture));
				Opens.Add(double.Parse(f[1], CultureInfo.InvariantCulture));
				Highs.Add(double.Parse(f[2], CultureInfo.InvariantCulture));
				Lows.Add(double.Parse(f[3], CultureInfo.InvariantCulture));
				Closes.Add(double.Parse(f[4], CultureInfo.InvariantCulture));
				Volumes.Add(double.Parse(f[5], CultureInfo.InvariantCulture));
			}
		}

		/// <summary>One line of output, stamped with the time of the bar being processed.</summary>
		public void Event(string text)
		{
			string time = CurrentBar >= 0 ? Times[CurrentBar].ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) : "-";
			Out.WriteLine(time + " " + text);
		}
	}
}
