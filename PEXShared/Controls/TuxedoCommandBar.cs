/*
 * Splits the bar's width into equal slots, one per button in the order added, and uses that
 * division both to paint the buttons and to map a tap back to a button. Taps, Enter and
 * PerformClick all go through RaiseClick, which makes the clicked button the focused one before
 * raising CommandBarItemClicked. The focus highlight is painted only between SetFocus and
 * LoseFocus.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using PEXShared.Interfaces;
using PEXShared.Miscellaneous;

namespace PEXShared.Controls
{
	/// <summary>
	/// A button of the command bar.
	/// </summary>
	public class TuxedoCommandBarItem
	{
		private string text;
		private int id;

		public TuxedoCommandBarItem(string text, int id)
		{
			this.text = text;
			this.id = id;
		}

		public string Text
		{
			get { return this.text; }
		}

		public int ID
		{
			get { return this.id; }
		}
	}

	/// <summary>
	/// One row of buttons of equal width. Left/Right move the focused button, Enter or a click
	/// raises CommandBarItemClicked.
	/// </summary>
	public class TuxedoCommandBar : Control, ISupportTabbing
	{
		private static Brush barBrush = new SolidBrush(Color.FromArgb(60, 60, 70));
		private static Brush focusBrush = new SolidBrush(Color.FromArgb(90, 130, 200));
		private static Pen dividerPen = new Pen(Color.FromArgb(120, 120, 130));

		private List<TuxedoCommandBarItem> items = new List<TuxedoCommandBarItem>();
		/// <summary>
		/// Kept while the bar lacks focus; Clear resets it to 0.
		/// </summary>
		private int focused;
		private bool hasFocus;

		public event CommandBarItemClicked CommandBarItemClicked;

		public TuxedoCommandBar()
		{
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			this.Height = Configuration.ScaleY(26);
		}

		public void AddItem(TuxedoCommandBarItem item)
		{
			this.items.Add(item);
			this.Invalidate();
		}

		public void Clear()
		{
			this.items.Clear();
			this.focused = 0;
			this.Invalidate();
		}

		/// <summary>
		/// Clicks the button with this ID, as a tap on it would; false when the bar has none.
		/// </summary>
		public bool PerformClick(int id)
		{
			// With duplicate IDs, only the first match is clicked.
			for (int i = 0; i < this.items.Count; i++)
			{
				if (this.items[i].ID == id)
				{
					this.RaiseClick(i);
					return true;
				}
			}
			return false;
		}

		private void RaiseClick(int i)
		{
			// A later Enter clicks this button again.
			this.focused = i;
			this.Invalidate();
			if (this.CommandBarItemClicked != null)
			{
				this.CommandBarItemClicked(this, new TuxedoCommandBarEventArgs(this.items[i]));
			}
		}

		private Rectangle ItemRect(int i)
		{
			// Integer division leaves spare pixels at the right: width 240 with 7 buttons gives
			// slots 34 wide and 2 pixels left over.
			int w = this.ClientSize.Width / this.items.Count;
			return new Rectangle(i * w, 0, w, this.ClientSize.Height);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.FillRectangle(barBrush, this.ClientRectangle);
			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Center;
			sf.LineAlignment = StringAlignment.Center;
			sf.FormatFlags = StringFormatFlags.NoWrap;
			for (int i = 0; i < this.items.Count; i++)
			{
				Rectangle rc = this.ItemRect(i);
				if (this.hasFocus && i == this.focused)
				{
					g.FillRectangle(focusBrush, rc);
				}
				if (i > 0)
				{
					// Divider on each slot's left edge except the first, inset 3 pixels at the top
					// and 4 at the bottom.
					g.DrawLine(dividerPen, rc.X, 3, rc.X, rc.Bottom - 4);
				}
				g.DrawString(this.items[i].Text, Constants.FontBold, Constants.WhiteBrush, rc, sf);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (e.Button == MouseButtons.Left && this.items.Count > 0 && this.ClientRectangle.Contains(e.Location))
			{
				// Uses x * count / width rather than the slot width, so taps in the spare pixels
				// still hit the last button. Example: width 240, 3 buttons and x 170 give 510 /
				// 240 = 2.
				this.RaiseClick(e.X * this.items.Count / this.ClientSize.Width);
			}
		}

		#region ISupportTabbing
		private bool FocusItem(int i)
		{
			if (i < 0 || i >= this.items.Count)
			{
				return false;
			}
			this.focused = i;
			this.Invalidate();
			return true;
		}

		public bool MoveUp()
		{
			return false;
		}

		public bool MoveDown()
		{
			return false;
		}

		public bool MoveLeft(bool bRocker)
		{
			// FocusItem refuses -1 and Count, so focus stops at the ends instead of wrapping.
			return this.FocusItem(this.focused - 1);
		}

		public bool MoveRight(bool bRocker)
		{
			return this.FocusItem(this.focused + 1);
		}

		public bool Action()
		{
			// Stops an empty bar, where focused is 0, from indexing items.
			if (this.focused >= this.items.Count)
			{
				return false;
			}
			this.RaiseClick(this.focused);
			return true;
		}

		public bool HandleKey(KeyEventArgs e)
		{
			return false;
		}

		public bool SetFocus()
		{
			this.hasFocus = true;
			this.Invalidate();
			return true;
		}

		public bool LoseFocus()
		{
			this.hasFocus = false;
			this.Invalidate();
			return true;
		}
		#endregion
	}
}
