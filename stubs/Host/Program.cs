// Stand-in host: the start program that does the trading platform's part for one script. It creates the
// script by its class name, sets its public [NinjaScriptProperty] settings, binds the instrument and the
// bars, walks the states, calls the script on each closed bar and prints what it did.
//
//   mono NinjaScript.exe <ScriptClassName> <barsFile> [options] [Property=Value ...]
//   options: --instrument NAME  --type Stock|Future|Option|Index  --tick-size X  --point-value X  --plots
//            --realtime-from N (bars from index N on are played in State.Realtime)
//            --atm-templates DIR (ATM strategy templates: NAME.txt with Quantity=, StopLossTicks=, ProfitTargetTicks=)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using NinjaTrader.Cbi;
using NinjaTrader.NinjaScript;

namespace NinjaTrader.Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			return Run(args, Console.Out);
		}

		public static int Run(string[] args, TextWriter output)
		{
			var positional = new List<string>();
			var settings = new List<string>();
			var options = new Dictionary<string, string>();
			bool plots = false;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--plots")
					plots = true;
				else if (args[i].StartsWith("--") && i + 1 < args.Length)
					options[args[i]] = args[++i];
				else if (args[i].Contains("="))
					settings.Add(args[i]);
				else
					positional.Add(args[i]);
			}
			if (positional.Count != 2)
			{
				output.WriteLine("usage: NinjaScript.exe <ScriptClassName> <barsFile> [--instrument NAME] [--type TYPE] [--tick-size X] [--point-value X] [--plots] [--realtime-from N] [--atm-templates DIR] [Property=Value ...]");
				return 2;
			}

			var type = typeof(Program).Assembly.GetTypes().FirstOrDefault(t => t.Name == positional[0] && t.IsSubclassOf(typeof(NinjaScriptBase)) && !t.IsAbstract);
			if (type == null)
			{
				output.WriteLine("no script named " + positional[0]);
				return 2;
			}

			var run = new ScriptRun(output) { AtmTemplates = Option(options, "--atm-templates", null) };
			var script = (NinjaScriptBase)Activator.CreateInstance(type);
			script.Run = run;
			script.SetState(State.SetDefaults);
			foreach (var setting in settings)
				if (!Apply(script, setting, output))
					return 2;
			script.SetState(State.Configure);

			run.LoadBars(positional[1]);
			// Unless the options say otherwise, the instrument is always a future with tick size
			// 0.25 and point value 50, whatever the bars file holds; in the platform it comes with
			// the data series the script runs on.
			run.Instrument = new Instrument
			{
				FullName = Option(options, "--instrument", "ES 12-26"),
				MasterInstrument = new MasterInstrument
				{
					InstrumentType = (InstrumentType)Enum.Parse(typeof(InstrumentType), Option(options, "--type", "Future")),
					TickSize = double.Parse(Option(options, "--tick-size", "0.25"), CultureInfo.InvariantCulture),
					PointValue = double.Parse(Option(options, "--point-value", "50"), CultureInfo.InvariantCulture),
				},
			};
			if (script.LicenceCallback != null && !script.LicenceCallback())
			{
				output.WriteLine(script.Name + ": licence refused on " + run.Instrument.FullName + " (" + run.Instrument.MasterInstrument.InstrumentType + "); no bar is processed");
				return 1;
			}

			script.SetState(State.DataLoaded);
			script.SetState(State.Historical);
			int realtimeFrom = int.Parse(Option(options, "--realtime-from", int.MaxValue.ToString()));
			for (int bar = 0; bar < run.Times.Count; bar++)
			{
				run.CurrentBar = bar;
				try
				{
					if (bar == realtimeFrom)
					{
						script.SetState(State.Transition);
						script.SetState(State.Realtime);
					}
					script.Update();
				}
				catch (Exception e)
				{
					run.Event("error: " + e.GetType().Name + ": " + e.Message);
					script.SetState(State.Terminated);
					return 1;
				}
				if (plots)
					run.Event("plots " + string.Join(" ", script.PlotNames.Select((name, i) => script.Values[i].IsValidDataPoint(0) ? name + "=" + script.Values[i][0].ToString("0.######", CultureInfo.InvariantCulture) : null).Where(s => s != null)));
			}
			script.SetState(State.Terminated);
			script.Report();
			return 0;
		}

		static string Option(Dictionary<string, string> options, string name, string fallback)
		{
			return options.TryGetValue(name, out var value) ? value : fallback;
		}

		/// <summary>The platform shows only public properties that carry [NinjaScriptProperty]; others are refused.</summary>
		static bool Apply(NinjaScriptBase script, string setting, TextWriter output)
		{
			int eq = setting.IndexOf('=');
			string name = setting.Substring(0, eq), text = setting.Substring(eq + 1);
			var property = script.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (property == null || property.GetCustomAttribute<NinjaScriptPropertyAttribute>() == null)
			{
				output.WriteLine("refused: " + name + " is not a setting of " + script.Name);
				return false;
			}
			if (property.GetMethod == null || !property.GetMethod.IsPublic)
			{
				output.WriteLine("refused: " + name + " is not a public setting of " + script.Name);
				return false;
			}
			var type = property.PropertyType;
			property.SetValue(script, type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture));
			output.WriteLine("setting " + name + "=" + Convert.ToString(property.GetValue(script), CultureInfo.InvariantCulture));
			return true;
		}
	}
}
