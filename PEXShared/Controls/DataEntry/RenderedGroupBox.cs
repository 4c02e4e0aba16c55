using System.Drawing;

using PEXShared.Miscellaneous;

namespace PEXShared.Controls.DataEntry
{
	/// <summary>
	/// A frame, with an optional caption, around the items added between BeginGroup and EndGroup.
	/// </summary>
	public class RenderedGroupBox
	{
		private string title;
		private StringAlignment align;
		private bool border;
		internal Rectangle Bounds;

		public RenderedGroupBox(string title, string name, StringAlignment align, bool border)
		{
			this.title = title == null ? string.Empty : title;
			this.align = align;
			this.border = border;
		}

		internal int CaptionHeight
		{
			get { return this.title.Length > 0 ? Constants.FontBoldHeight + 2 : 6; }
		}

		internal void Draw(Graphics g)
		{
			Rectangle r = this.Bounds;
			int top = r.Y + this.CaptionHeight / 2;
			if (this.border)
			{
				g.DrawRectangle(Pens.Gray, r.X, top, r.Width - 1, r.Bottom - top - 1);
			}
			if (this.title.Length > 0)
			{
				int w = (int)g.MeasureString(this.title, Constants.FontBold).Width + 1;
				int x = r.X + 8;
				if (this.align == StringAlignment.Center)
				{
					x = r.X + (r.Width - w) / 2;
				}
				else if (this.align == StringAlignment.Far)
				{
					x = r.Right - w - 8;
				}
				g.FillRectangle(Constants.WhiteBrush, x - 2, r.Y, w + 4, this.CaptionHeight);
				g.DrawString(this.title, Constants.FontBold, Constants.BlackBrush, x, r.Y);
			}
		}
	}
}
