// Stand-in for the platform's bar series: values indexed by bars ago from the bar being processed.
using System;
using System.Collections.Generic;

namespace NinjaTrader.NinjaScript
{
	public interface ISeries<T>
	{
		T this[int barsAgo] { get; }
	}

	public class Series<T> : ISeries<T>
	{
		readonly NinjaScriptBase owner;
		readonly List<T> values = new List<T>();
		readonly List<bool> isSet = new List<bool>();

		public Series(NinjaScriptBase owner) { this.owner = owner; }

		public T this[int barsAgo]
		{
			get { int i = Index(barsAgo); return i < values.Count ? values[i] : default(T); }
			set
			{
				int i = Index(barsAgo);
				while (values.Count <= i) { values.Add(default(T)); isSet.Add(false); }
				values[i] = value;
				isSet[i] = true;
			}
		}

		public bool IsValidDataPoint(int barsAgo)
		{
			int i = Index(barsAgo);
			return i < isSet.Count && isSet[i];
		}

		int Index(int barsAgo) { return Index(owner.CurrentBar, barsAgo); }

		/// <summary>The index of the bar barsAgo before currentBar; an error outside the data.</summary>
		internal static int Index(int currentBar, int barsAgo)
		{
			int i = currentBar - barsAgo;
			if (barsAgo < 0 || i < 0)
				throw new ArgumentOutOfRangeException(nameof(barsAgo), "bar " + currentBar + ": " + barsAgo + " bars ago is outside the data");
			return i;
		}
	}

	/// <summary>One field of the loaded bars (Open, High, Low, Close, Volume or Time).</summary>
	internal class BarSeries<T> : ISeries<T>
	{
		readonly ScriptRun run;
		readonly IList<T> data;

		public BarSeries(ScriptRun run, IList<T> data) { this.run = run; this.data = data; }

		public T this[int barsAgo]
		{
			get { return data[Series<T>.Index(run.CurrentBar, barsAgo)]; }
		}
	}
}
