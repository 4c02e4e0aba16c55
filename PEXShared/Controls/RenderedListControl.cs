/*
 * Paints a vertically scrolling list whose rows, row heights, selection and row drawing all come
 * from a BaseListHandler; the control itself keeps only a pixel scroll offset. Every row position
 * is a running sum of GetItemSize from row 0, and painting, hit testing and scrolling all use that
 * sum. Taps and Up/Down change the handler's selection, EnsureSelectedItemVisible then clamps the
 * offset through ScrollTo, and Action either runs the ad or raises ListItemSelected.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using PEXShared.Handler_Support;
using PEXShared.Interfaces;
using PEXShared.Miscellaneous;

namespace PEXShared.Controls
{
	/// <summary>
	/// A list whose rows a BaseListHandler draws. Up/Down move the selection, Enter or a tap opens
	/// the selected row: the ad row runs the ad's action, any other row raises ListItemSelected.
	/// </summary>
	public class RenderedListControl : Control, ISupportTabbing
	{
		private static Brush selectedBrush = new SolidBrush(Color.FromArgb(190, 215, 245));
		private static Brush scrollBrush = new SolidBrush(Color.FromArgb(160, 160, 160));

		private BaseListHandler handler;
		/// <summary>
		/// Content pixels hidden above the top edge; ScrollTo keeps it between 0 and content height
		/// minus client height.
		/// </summary>
		private int scrollY;

		public event ListItemSelected ListItemSelected;

		public RenderedListControl()
		{
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			this.BackColor = Color.White;
		}

		public BaseListHandler SupportRenderedListHandler
		{
			set
			{
				this.handler = value;
				this.scrollY = 0;
				this.EnsureSelectedItemVisible();
			}
		}

		#region Layout
		/// <summary>
		/// Sums the heights of the rows above, so RowTop(RowCount) is the full content height.
		/// </summary>
		private int RowTop(int row)
		{
			int y = 0;
			for (int i = 0; i < row; i++)
			{
				y += this.handler.GetItemSize(i);
			}
			return y;
		}

		/// <summary>
		/// Takes a content y and returns the first row whose bottom lies below it, or -1 past the
		/// last row. Example: with heights 20 and 30, y 25 gives row 1.
		/// </summary>
		private int RowAt(int y)
		{
			int rows = this.handler.RowCount;
			int top = 0;
			for (int i = 0; i < rows; i++)
			{
				top += this.handler.GetItemSize(i);
				if (y < top)
				{
					return i;
				}
			}
			return -1;
		}

		private void ScrollTo(int y)
		{
			// Example: content 500 and client 200 give max 300; content shorter than the client
			// makes max negative, and the clamp below then yields 0.
			int max = this.handler == null ? 0 : this.RowTop(this.handler.RowCount) - this.ClientSize.Height;
			this.scrollY = Math.Max(0, Math.Min(y, max));
			this.Invalidate();
		}

		public void EnsureSelectedItemVisible()
		{
			if (this.handler == null)
			{
				return;
			}
			int row = this.handler.SelectedRow;
			int top = this.RowTop(row);
			int y = this.scrollY;
			// Scrolls down just enough to show the row's bottom; when the row is taller than the
			// client, the top check after it wins, so the row's top stays in view.
			if (top + this.handler.GetItemSize(row) > y + this.ClientSize.Height)
			{
				y = top + this.handler.GetItemSize(row) - this.ClientSize.Height;
			}
			if (top < y)
			{
				y = top;
			}
			this.ScrollTo(y);
		}
		#endregion

		#region Painting and mouse
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			if (this.handler == null)
			{
				return;
			}
			int rows = this.handler.RowCount;
			int total = this.RowTop(rows);
			int width = this.ClientSize.Width;
			int barWidth = Configuration.ScaleX(3);
			if (total > this.ClientSize.Height)
			{
				width -= barWidth;
			}
			int y = -this.scrollY;
			// Rows start at -scrollY; rows ending above the top are skipped, and the loop stops at
			// the first row starting below the bottom.
			for (int row = 0; row < rows && y < this.ClientSize.Height; row++)
			{
				int h = this.handler.GetItemSize(row);
				if (y + h > 0)
				{
					Rectangle rc = new Rectangle(0, y, width, h);
					g.SetClip(rc);
					if (row == this.handler.SelectedRow)
					{
						g.FillRectangle(selectedBrush, rc);
					}
					this.handler.DrawRow(g, rc, row);
					g.ResetClip();
				}
				y += h;
			}
			if (total > this.ClientSize.Height)
			{
				// Thumb length follows the visible share, with a floor of four bar widths.
				// Example: height 200, total 800 and scrollY 300 give thumb 50 and pos 150 * 300 /
				// 600 = 75.
				int thumb = Math.Max(barWidth * 4, this.ClientSize.Height * this.ClientSize.Height / total);
				int pos = (this.ClientSize.Height - thumb) * this.scrollY / (total - this.ClientSize.Height);
				g.FillRectangle(scrollBrush, width, pos, barWidth, thumb);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (this.handler == null || e.Button != MouseButtons.Left)
			{
				return;
			}
			int row = this.RowAt(e.Y + this.scrollY);
			if (row >= 0)
			{
				this.handler.SetSelectedIndex(row);
				this.Invalidate();
				this.Action();
			}
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			// A wheel delta of 120 scrolls 30 pixels.
			this.ScrollTo(this.scrollY - e.Delta / 4);
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			this.EnsureSelectedItemVisible();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			this.EnsureSelectedItemVisible();
		}
		#endregion

		#region ISupportTabbing
		private bool SelectRow(int row)
		{
			if (this.handler == null || row < 0 || row >= this.handler.RowCount)
			{
				return false;
			}
			this.handler.SetSelectedIndex(row);
			this.EnsureSelectedItemVisible();
			return true;
		}

		public bool MoveUp()
		{
			// Min sends a selection past the end to the last row; at row 0 SelectRow gets -1 and
			// refuses it, so Up returns false.
			return this.handler != null && this.SelectRow(Math.Min(this.handler.SelectedRow, this.handler.RowCount) - 1);
		}

		public bool MoveDown()
		{
			// Max turns a selection of -1 into row 0.
			return this.handler != null && this.SelectRow(Math.Max(this.handler.SelectedRow, -1) + 1);
		}

		public bool MoveLeft(bool bRocker)
		{
			return false;
		}

		public bool MoveRight(bool bRocker)
		{
			return false;
		}

		/// <summary>
		/// Opens the selected row: runs the ad's action on the ad row, otherwise raises
		/// ListItemSelected with the handler's selected item and its item index.
		/// </summary>
		public bool Action()
		{
			if (this.handler == null || this.handler.SelectedRow < 0 || this.handler.SelectedRow >= this.handler.RowCount)
			{
				return false;
			}
			// Ad rows come first, and the event index leaves them out: with AdRows 1, row 3
			// reports index 2.
			if (this.handler.SelectedRow < this.handler.AdRows)
			{
				this.handler.RunAd();
				return true;
			}
			object item = this.handler.GetSelectedItem();
			if (item == null)
			{
				return false;
			}
			if (this.ListItemSelected != null)
			{
				this.ListItemSelected(this, new RenderedListEventArgs(item, this.handler.SelectedRow - this.handler.AdRows));
			}
			return true;
		}

		public bool HandleKey(KeyEventArgs e)
		{
			return false;
		}

		public bool SetFocus()
		{
			return true;
		}

		public bool LoseFocus()
		{
			return true;
		}
		#endregion
	}
}
