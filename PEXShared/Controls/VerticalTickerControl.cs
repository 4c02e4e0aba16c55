using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using PEXShared.Interfaces;
using PEXShared.Miscellaneous;

namespace PEXShared.Controls
{
	/// <summary>
	/// A one-line banner that shows its messages in turn, each for a few seconds. It raises
	/// EventTickerChanged for every message it shows and EventTickerClicked for the shown one on a
	/// click or Enter. Having one row, it never moves the focus within itself.
	/// </summary>
	public class VerticalTickerControl : Control, ISupportTabbing
	{
		private static Brush focusBrush = new SolidBrush(Color.FromArgb(190, 215, 245));

		private List<ISupportGetTickerText> messages = new List<ISupportGetTickerText>();
		private int current;
		private bool hasFocus;
		private Timer timer = new Timer();

		public event EventTickerClicked EventTickerClicked;
		public event EventTickerChanged EventTickerChanged;

		public VerticalTickerControl()
		{
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			this.BackColor = Color.White;
			// Hidden until the form has messages for it and shows it.
			this.Visible = false;
			this.timer.Interval = 4000;
			this.timer.Tick += new EventHandler(this.timer_Tick);
		}

		public static int TickerHeight
		{
			get { return Configuration.ScaleY(20); }
		}

		/// <summary>
		/// Replaces the messages; bRestart starts the rotation again from the first one.
		/// </summary>
		public void LoadMessageList(List<ISupportGetTickerText> list, bool bRestart)
		{
			this.messages = new List<ISupportGetTickerText>(list);
			if (bRestart || this.current >= this.messages.Count)
			{
				this.current = 0;
			}
			this.Invalidate();
		}

		/// <summary>
		/// Shows the current message and rotates from there.
		/// </summary>
		public void Start()
		{
			this.timer.Stop();
			this.ShowMessage(this.current);
			this.timer.Start();
		}

		public void Stop()
		{
			this.timer.Stop();
		}

		private void ShowMessage(int i)
		{
			if (this.messages.Count == 0)
			{
				return;
			}
			this.current = i % this.messages.Count;
			this.Invalidate();
			if (this.EventTickerChanged != null)
			{
				this.EventTickerChanged(this, this.messages[this.current]);
			}
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			this.ShowMessage(this.current + 1);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			if (this.hasFocus)
			{
				g.FillRectangle(focusBrush, this.ClientRectangle);
			}
			if (this.current < this.messages.Count)
			{
				StringFormat sf = new StringFormat(StringFormatFlags.NoWrap);
				sf.LineAlignment = StringAlignment.Center;
				sf.Trimming = StringTrimming.EllipsisCharacter;
				Rectangle rc = this.ClientRectangle;
				rc.Inflate(-Configuration.ScaleX(3), 0);
				g.DrawString(this.messages[this.current].ToString(), Constants.FontNormal, Constants.BlackBrush, rc, sf);
			}
			g.DrawLine(Constants.SeparatorLinePen, 0, this.ClientSize.Height - 1, this.ClientSize.Width, this.ClientSize.Height - 1);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (e.Button == MouseButtons.Left)
			{
				this.Action();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.timer.Dispose();
			}
			base.Dispose(disposing);
		}

		#region ISupportTabbing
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
			return false;
		}

		public bool MoveRight(bool bRocker)
		{
			return false;
		}

		public bool Action()
		{
			if (this.current >= this.messages.Count)
			{
				return false;
			}
			if (this.EventTickerClicked != null)
			{
				this.EventTickerClicked(this, this.messages[this.current]);
			}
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
