using System;
using System.Drawing;

using PEXShared.Miscellaneous;

namespace PEXShared.Controls.DataEntry
{
	/// <summary>
	/// A line of text, bold or normal, on one line or wrapped over as many as it needs.
	/// </summary>
	public class RenderedStatic : RenderedItem
	{
		private string text;
		private Font font;
		private Brush brush;
		private StringFormat format;
		private bool wrap;
		private Image image;

		public RenderedStatic(string text, StringFormat fmt, bool bold, Color color)
			: this(text, fmt, bold, false, color)
		{
		}

		public RenderedStatic(string text, StringFormat fmt, bool bold, bool wrap, Color color)
			: this(text, fmt, bold ? Constants.FontBold : Constants.FontNormal, wrap, color, null)
		{
		}

		internal RenderedStatic(string text, StringFormat fmt, Font font, bool wrap, Color color, Image image)
		{
			this.text = text == null ? string.Empty : text;
			this.font = font;
			this.brush = new SolidBrush(color);
			this.format = fmt != null ? (StringFormat)fmt.Clone() : new StringFormat();
			this.format.LineAlignment = StringAlignment.Center;
			if (!wrap)
			{
				this.format.FormatFlags |= StringFormatFlags.NoWrap;
				this.format.Trimming = StringTrimming.EllipsisCharacter;
			}
			this.wrap = wrap;
			this.image = image;
		}

		public string StrText
		{
			get { return this.text; }
			set { this.text = value == null ? string.Empty : value; this.Changed(); }
		}

		private int TextLeft
		{
			get { return Math.Max(0, this.OverrideFieldStart) + (this.image != null ? this.image.Width + 4 : 0); }
		}

		internal override int Measure(Graphics g, int width)
		{
			int h = this.font.Height;
			if (this.wrap && this.text.Length > 0)
			{
				h = Math.Max(h, (int)Math.Ceiling(g.MeasureString(this.text, this.font, Math.Max(1, width - this.TextLeft), this.format).Height));
			}
			if (this.image != null)
			{
				h = Math.Max(h, this.image.Height);
			}
			return h + 4;
		}

		internal override void Draw(Graphics g, bool focused)
		{
			Rectangle r = this.Bounds;
			if (this.image != null)
			{
				g.DrawImage(this.image, r.X + Math.Max(0, this.OverrideFieldStart), r.Y + (r.Height - this.image.Height) / 2, this.image.Width, this.image.Height);
			}
			g.DrawString(this.text, this.font, this.brush, new RectangleF(r.X + this.TextLeft, r.Y, r.Width - this.TextLeft, r.Height), this.format);
		}
	}
}
