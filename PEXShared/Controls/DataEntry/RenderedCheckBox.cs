using System.Drawing;

using PEXShared.Miscellaneous;

namespace PEXShared.Controls.DataEntry
{
	/// <summary>
	/// A check box: IntFieldValue is 1 when checked, 0 when not. Enter or a click toggles it.
	/// </summary>
	public class RenderedCheckBox : RenderedButton
	{
		private static readonly Pen CheckPen = new Pen(Color.Black, 2);
		private static readonly StringFormat TextFormat = LineFormat(StringAlignment.Near);

		public RenderedCheckBox(string name, string text, ButtonAlignment align, int intValue)
			: base(name, text, align, intValue)
		{
		}

		internal override void Press()
		{
			this.IntFieldValue = this.IntFieldValue != 0 ? 0 : 1;
		}

		internal override void Draw(Graphics g, bool focused)
		{
			const int s = 12;
			Rectangle r = this.Bounds;
			int y = r.Y + (r.Height - s) / 2;
			int x = this.Alignment == ButtonAlignment.Left ? r.X + 4 : r.Right - s - 4;
			g.FillRectangle(Constants.WhiteBrush, x, y, s, s);
			g.DrawRectangle(Pens.Black, x, y, s, s);
			if (this.IntFieldValue != 0)
			{
				g.DrawLines(CheckPen, new Point[] { new Point(x + 3, y + 6), new Point(x + 5, y + 9), new Point(x + 10, y + 3) });
			}
			RectangleF text = this.Alignment == ButtonAlignment.Left ? new RectangleF(x + s + 6, r.Y, r.Right - x - s - 6, r.Height) : new RectangleF(r.X + 4, r.Y, x - r.X - 8, r.Height);
			g.DrawString(this.Text, Constants.FontNormal, Constants.BlackBrush, text, TextFormat);
			if (focused)
			{
				g.DrawRectangle(FocusPen, r.X + 1, r.Y + 1, r.Width - 2, r.Height - 2);
			}
		}
	}
}
