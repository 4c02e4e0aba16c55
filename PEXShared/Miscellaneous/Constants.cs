/*
 * Shared drawing objects, created once when the class is first used and shared by every caller, so
 * no caller should dispose them.
 */
using System.Drawing;

namespace PEXShared.Miscellaneous
{
	/// <summary>
	/// The brushes, pens and fonts every list and control draws with.
	/// </summary>
	public static class Constants
	{
		public static readonly Brush WhiteBrush = new SolidBrush(Color.White);
		public static readonly Brush BlackBrush = new SolidBrush(Color.Black);
		public static readonly Brush GreenBrush = new SolidBrush(Color.Green);
		public static readonly Brush RedBrush = new SolidBrush(Color.Red);
		public static readonly Brush InactiveShadingBrush = new SolidBrush(Color.FromArgb(224, 224, 224));
		public static readonly Pen SeparatorLinePen = new Pen(Color.Silver);

		public static readonly Font FontNormal = new Font(FontFamily.GenericSansSerif, 9f, FontStyle.Regular);
		public static readonly Font FontBold = new Font(FontFamily.GenericSansSerif, 9f, FontStyle.Bold);
		public static readonly Font FontItalic = new Font(FontFamily.GenericSansSerif, 9f, FontStyle.Italic);
		/// <summary>
		/// The larger font is used for category titles above a story list.
		/// </summary>
		public static readonly Font FontTallBold = new Font(FontFamily.GenericSansSerif, 12f, FontStyle.Bold);

		/// <summary>
		/// Static initializers run in textual order, so these must stay below the fonts they read.
		/// List handlers add them up to size their rows.
		/// </summary>
		public static readonly int FontNormalHeight = FontNormal.Height;
		public static readonly int FontBoldHeight = FontBold.Height;
	}
}
