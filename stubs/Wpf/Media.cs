// Stand-in: plain placeholders for the WPF brushes that the scripts pass to AddPlot and Draw. WPF does not
// run here and is not rebuilt: a brush is its colour's name.
namespace System.Windows.Media
{
	public class Brush
	{
		public string Name { get; }
		public Brush(string name) { Name = name; }
		public override string ToString() { return Name; }
	}

	/// <summary>Named colours, as many as the scripts use.</summary>
	public static class Brushes
	{
		public static Brush Aqua { get; } = new Brush("Aqua");
		public static Brush Aquamarine { get; } = new Brush("Aquamarine");
		public static Brush CornflowerBlue { get; } = new Brush("CornflowerBlue");
		public static Brush DarkRed { get; } = new Brush("DarkRed");
		public static Brush DimGray { get; } = new Brush("DimGray");
		public static Brush Firebrick { get; } = new Brush("Firebrick");
		public static Brush Fuchsia { get; } = new Brush("Fuchsia");
		public static Brush Gray { get; } = new Brush("Gray");
		public static Brush Green { get; } = new Brush("Green");
		public static Brush LightGray { get; } = new Brush("LightGray");
		public static Brush Orange { get; } = new Brush("Orange");
		public static Brush OrangeRed { get; } = new Brush("OrangeRed");
		public static Brush Transparent { get; } = new Brush("Transparent");
		public static Brush Yellow { get; } = new Brush("Yellow");
	}
}
