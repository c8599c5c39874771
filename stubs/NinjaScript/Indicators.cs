// Stand-in for the platform's indicator base and for the built-in regression indicators that the scripts
// host. Each built-in is computed for real over the last Period bars of its input (fewer while the chart is
// shorter): the least-squares line through them, x running from the oldest bar.
using System;
using System.Windows.Media;

namespace NinjaTrader.NinjaScript
{
	public abstract class IndicatorBase : NinjaScriptBase, ISeries<double>
	{
		public double this[int barsAgo] { get { return Value[barsAgo]; } }
	}
}

namespace NinjaTrader.Gui.NinjaScript
{
	public abstract class IndicatorRenderBase : NinjaTrader.NinjaScript.IndicatorBase { }
}

namespace NinjaTrader.NinjaScript.Indicators
{
	/// <summary>
	/// A built-in that fits the line y = a + b·x through the last Period values of its input (x = 0 at the oldest
	/// of its n bars) and plots one figure of it.
	/// </summary>
	public abstract class LeastSquaresIndicator : Indicator
	{
		public int Period { get; set; }

		protected abstract double Figure(double a, double b, int n);

		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
				AddPlot(Brushes.Yellow, GetType().Name);
		}

		protected override void OnBarUpdate()
		{
			Fit(out double a, out double b, out int n);
			Value[0] = Figure(a, b, n);
		}

		protected void Fit(out double a, out double b, out int n)
		{
			n = Math.Min(Period, CurrentBar + 1);
			double sx = 0, sy = 0, sxx = 0, sxy = 0;
			for (int x = 0; x < n; x++)
			{
				double y = Input[n - 1 - x];
				sx += x; sy += y; sxx += x * x; sxy += x * y;
			}
			double d = n * sxx - sx * sx;
			b = d == 0 ? 0 : (n * sxy - sx * sy) / d;
			a = (sy - b * sx) / n;
		}
	}

	/// <summary>Value of the least-squares line at the current bar.</summary>
	public class LinReg : LeastSquaresIndicator
	{
		protected override double Figure(double a, double b, int n) { return a + b * (n - 1); }
	}

	/// <summary>Value of the least-squares line at the oldest bar of the window.</summary>
	public class LinRegIntercept : LeastSquaresIndicator
	{
		protected override double Figure(double a, double b, int n) { return a; }
	}

	/// <summary>Slope of the least-squares line, per bar.</summary>
	public class LinRegSlope : LeastSquaresIndicator
	{
		protected override double Figure(double a, double b, int n) { return b; }
	}

	/// <summary>Middle is the least-squares line at the current bar, Upper and Lower are Width standard deviations of the input about the line away.</summary>
	public class RegressionChannel : LeastSquaresIndicator
	{
		public double Width { get; set; }
		public Series<double> Middle { get { return Values[0]; } }
		public Series<double> Upper { get { return Values[1]; } }
		public Series<double> Lower { get { return Values[2]; } }

		protected override double Figure(double a, double b, int n) { return a + b * (n - 1); }

		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				AddPlot(Brushes.Yellow, "Middle");
				AddPlot(Brushes.Yellow, "Upper");
				AddPlot(Brushes.Yellow, "Lower");
			}
		}

		protected override void OnBarUpdate()
		{
			Fit(out double a, out double b, out int n);
			double squares = 0;
			for (int x = 0; x < n; x++)
			{
				double residual = Input[n - 1 - x] - (a + b * x);
				squares += residual * residual;
			}
			double middle = Figure(a, b, n), deviation = Math.Sqrt(squares / n);
			Middle[0] = middle;
			Upper[0] = middle + Width * deviation;
			Lower[0] = middle - Width * deviation;
		}
	}

	public partial class Indicator
	{
		public RegressionChannel RegressionChannel(ISeries<double> input, int period, double width) { return HostIndicator(new RegressionChannel { Period = period, Width = width }, input); }
	}
}

namespace NinjaTrader.NinjaScript.Strategies
{
	using NinjaTrader.NinjaScript.Indicators;

	public partial class Strategy
	{
		public LinReg LinReg(ISeries<double> input, int period) { return HostIndicator(new LinReg { Period = period }, input); }
		public LinRegIntercept LinRegIntercept(ISeries<double> input, int period) { return HostIndicator(new LinRegIntercept { Period = period }, input); }
		public LinRegSlope LinRegSlope(ISeries<double> input, int period) { return HostIndicator(new LinRegSlope { Period = period }, input); }
		public RegressionChannel RegressionChannel(ISeries<double> input, int period, double width) { return HostIndicator(new RegressionChannel { Period = period, Width = width }, input); }
	}
}
