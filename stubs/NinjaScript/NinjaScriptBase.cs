// Stand-in for the trading platform that loads and runs these NinjaScript files: the script base class with
// its states, settings, bar series, plots, Print and licence call. The platform is not rebuilt; this holds
// what the project's scripts call, and the start program (stubs/Host) drives it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Media;
using NinjaTrader.Cbi;
using NinjaTrader.Gui.Chart;

namespace NinjaTrader.NinjaScript
{
	public enum State { SetDefaults, Configure, DataLoaded, Historical, Transition, Realtime, Terminated }
	public enum Calculate { OnBarClose }

	[AttributeUsage(AttributeTargets.Property)]
	public class NinjaScriptPropertyAttribute : Attribute { }

	public abstract class NinjaScriptBase
	{
		internal ScriptRun Run;
		internal Func<bool> LicenceCallback;
		internal readonly List<NinjaScriptBase> HostedIndicators = new List<NinjaScriptBase>();
		internal readonly List<string> PlotNames = new List<string>();

		public State State { get; private set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public Calculate Calculate { get; set; }
		public bool IsOverlay { get; set; }
		public bool DisplayInDataBox { get; set; }
		public bool DrawOnPricePanel { get; set; }
		public bool DrawHorizontalGridLines { get; set; }
		public bool DrawVerticalGridLines { get; set; }
		public bool PaintPriceMarkers { get; set; }
		public ScaleJustification ScaleJustification { get; set; }
		public bool IsSuspendedWhileInactive { get; set; }

		public Instrument Instrument { get { return Run.Instrument; } }
		public double TickSize { get { return Instrument.MasterInstrument.TickSize; } }
		public int CurrentBar { get { return Run.CurrentBar; } }
		public int[] CurrentBars { get { return new[] { Run.CurrentBar }; } }
		public int BarsInProgress { get { return 0; } }
		/// <summary>No chart in the stand-in host.</summary>
		public ChartControl ChartControl { get { return null; } }

		public ISeries<double> Input { get; internal set; }
		public ISeries<double> Open { get { return Run.Open; } }
		public ISeries<double> High { get { return Run.High; } }
		public ISeries<double> Low { get { return Run.Low; } }
		public ISeries<double> Close { get { return Run.Close; } }
		public ISeries<double> Volume { get { return Run.Volume; } }
		public ISeries<DateTime> Time { get { return Run.Time; } }
		public ISeries<DateTime>[] Times { get { return new[] { Run.Time }; } }

		public Series<double>[] Values { get; private set; } = new Series<double>[0];
		public Series<double> Value { get { return Values[0]; } }

		protected void AddPlot(Brush brush, string name)
		{
			PlotNames.Add(name);
			Values = Values.Concat(new[] { new Series<double>(this) }).ToArray();
		}

		/// <summary>
		/// The stand-in holds no licence and grants none: the callback, which the scripts run when no licence was
		/// supplied, decides alone once the instrument is bound; false stops the script.
		/// </summary>
		protected void VendorLicense(string vendor, string product, string url, string email, Func<bool> callback)
		{
			LicenceCallback = callback;
		}

		public void Print(object value)
		{
			Run.Out.WriteLine(Convert.ToString(value, CultureInfo.InvariantCulture));
		}

		/// <summary>Nothing to repaint without a chart.</summary>
		public void ForceRefresh() { }

		protected virtual void OnStateChange() { }
		protected virtual void OnBarUpdate() { }

		internal void SetState(State state)
		{
			// Indicators that OnStateChange hosts are walked to this state by HostIndicator.
			var hosted = HostedIndicators.ToList();
			State = state;
			OnStateChange();
			foreach (var indicator in hosted)
				indicator.SetState(state);
		}

		/// <summary>Hosted indicators are updated before the script that holds them.</summary>
		internal void Update()
		{
			foreach (var indicator in HostedIndicators)
				indicator.Update();
			BeforeBarUpdate();
			OnBarUpdate();
		}

		internal virtual void BeforeBarUpdate() { }

		/// <summary>What the script did, printed at the end of the run.</summary>
		internal virtual void Report() { }

		/// <summary>Hands an indicator created by a factory method to the host, walking it to this script's state.</summary>
		internal T HostIndicator<T>(T indicator, ISeries<double> input) where T : NinjaScriptBase
		{
			indicator.Run = Run;
			indicator.Input = input;
			foreach (var state in new[] { State.SetDefaults, State.Configure, State.DataLoaded, State.Historical, State.Transition, State.Realtime })
				if (state <= State)
					indicator.SetState(state);
			HostedIndicators.Add(indicator);
			return indicator;
		}
	}

	public abstract class MarketAnalyzerColumnBase : NinjaScriptBase { }
}
