// Stand-in for the platform's instrument: what the start program's options bind (full name, type, tick size,
// point value).
namespace NinjaTrader.Cbi
{
	/// <summary>The types the scripts name, in this order: (InstrumentType)2 is Option.</summary>
	public enum InstrumentType { Stock, Future, Option, Index }

	public class MasterInstrument
	{
		public InstrumentType InstrumentType { get; set; }
		public double TickSize { get; set; }
		public double PointValue { get; set; }
	}

	public class Instrument
	{
		public string FullName { get; set; }
		public MasterInstrument MasterInstrument { get; set; }
	}
}

namespace NinjaTrader.Data
{
	/// <summary>The platform's walk over trading sessions; the scripts only declare a field of this type.</summary>
	public class SessionIterator { }
}
