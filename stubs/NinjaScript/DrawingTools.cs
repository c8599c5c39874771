// Stand-in for the platform's drawing tools: Draw calls are printed as they happen (kind, tag, text,
// price), and drawing objects are saved and restored with XmlSerializer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using System.Windows.Media;
using NinjaTrader.Gui.Tools;

namespace NinjaTrader.NinjaScript.DrawingTools
{
	public enum TextPosition { BottomLeft, BottomRight, Center, TopLeft, TopRight }

	public class DrawingTool
	{
		public string Tag { get; set; }

		static XmlSerializer Serializer()
		{
			var tools = typeof(DrawingTool).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(DrawingTool))).ToArray();
			return new XmlSerializer(typeof(List<DrawingTool>), tools);
		}

		public static void Save(TextWriter writer, IEnumerable<DrawingTool> tools) { Serializer().Serialize(writer, tools.ToList()); }
		public static List<DrawingTool> Load(TextReader reader) { return (List<DrawingTool>)Serializer().Deserialize(reader); }
	}

	/// <summary>A horizontal line at a price.</summary>
	public class PriceLevel : DrawingTool
	{
		public double Price { get; set; }
	}

	public static class Draw
	{
		static void Write(NinjaScriptBase owner, string kind, string tag, string text, double? price)
		{
			owner.Run.Event("draw " + kind + " tag=\"" + tag + "\"" + (text == null ? "" : " text=\"" + text + "\"")
				+ (price == null ? "" : " price=" + price.Value.ToString(CultureInfo.InvariantCulture)));
		}

		/// <summary>
		/// Unlike the platform, where each Draw method returns the drawing object it places at
		/// barsAgo, these only print a line and return nothing; barsAgo, brushes and fonts are
		/// ignored.
		/// </summary>
		public static void Text(NinjaScriptBase owner, string tag, string text, int barsAgo, double y) { Write(owner, "Text", tag, text, y); }
		public static void TextFixed(NinjaScriptBase owner, string tag, string text, TextPosition textPosition) { Write(owner, "TextFixed " + textPosition, tag, text, null); }
		public static void TextFixed(NinjaScriptBase owner, string tag, string text, TextPosition textPosition, Brush textBrush, SimpleFont font, Brush outlineBrush, Brush areaBrush, int areaOpacity) { Write(owner, "TextFixed " + textPosition, tag, text, null); }
		public static void ArrowUp(NinjaScriptBase owner, string tag, bool isAutoScale, int barsAgo, double y, Brush brush) { Write(owner, "ArrowUp", tag, null, y); }
		public static void ArrowDown(NinjaScriptBase owner, string tag, bool isAutoScale, int barsAgo, double y, Brush brush) { Write(owner, "ArrowDown", tag, null, y); }
		public static void VerticalLine(NinjaScriptBase owner, string tag, int barsAgo, Brush brush) { Write(owner, "VerticalLine", tag, null, null); }
	}
}
