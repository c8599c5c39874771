/*
 * Writes one TrendLevel into a string with DrawingTool.Save and reads it back with Load, checking
 * that the single loaded tool keeps its type and its price.
 */
using System.IO;
using NinjaTrader.NinjaScript.DrawingTools;
using Xunit;

namespace NinjaScript.Tests
{
	public class TrendLevelTests
	{
		[Fact]
		public void SavedAndLoadedTrendLevelKeepsItsTypeAndPrice()
		{
			var saved = new StringWriter();
			DrawingTool.Save(saved, new DrawingTool[] { new TrendLevel { Tag = "level", Price = 6012.25 } });

			var loaded = DrawingTool.Load(new StringReader(saved.ToString()));

			var level = Assert.IsType<TrendLevel>(Assert.Single(loaded));
			Assert.Equal(6012.25, level.Price);
		}
	}
}
