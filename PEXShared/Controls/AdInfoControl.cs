using System;
using System.Drawing;
using System.Windows.Forms;

using PEXShared.Data;
using PEXShared.Interfaces;
using PEXShared.Miscellaneous;

namespace PEXShared.Controls
{
	/// <summary>
	/// Shows an offer: its image and, word-wrapped below it, the short description (Mode Ad) or
	/// the long one (Mode Info). Up/Down scroll text that does not fit.
	/// </summary>
	public class AdInfoControl : Control, ISupportTabbing
	{
		public enum ControlMode
		{
			Ad,
			Info
		}

		private ControlMode mode;
		private AdvertisingItem item;
		private int scrollY;
		private int contentHeight;

		public AdInfoControl()
		{
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			this.BackColor = Color.White;
		}

		public ControlMode Mode
		{
			set
			{
				this.mode = value;
				this.scrollY = 0;
				this.Invalidate();
			}
		}

		public AdvertisingItem Item
		{
			set
			{
				this.item = value;
				this.scrollY = 0;
				this.Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			if (this.item == null)
			{
				return;
			}
			int pad = Configuration.ScaleX(4);
			int y = pad - this.scrollY;
			if (this.item.InfoImage != null)
			{
				Utility.DrawImageTransparent(g, this.item.InfoImage, (this.ClientSize.Width - this.item.InfoImage.Width) / 2, y);
				y += this.item.InfoImage.Height + pad;
			}
			string text = this.mode == ControlMode.Ad ? this.item.ShortDesc : this.item.LongDesc;
			if (text != null && text.Length > 0)
			{
				y = Utility.WrapString(g, text, new Rectangle(pad, y, this.ClientSize.Width - 2 * pad, 10000), Constants.BlackBrush);
			}
			this.contentHeight = y + pad + this.scrollY;
		}

		#region ISupportTabbing
		private bool ScrollBy(int dy)
		{
			int y = Math.Max(0, Math.Min(this.scrollY + dy, this.contentHeight - this.ClientSize.Height));
			if (y == this.scrollY)
			{
				return false;
			}
			this.scrollY = y;
			this.Invalidate();
			return true;
		}

		public bool MoveUp()
		{
			return this.ScrollBy(-Constants.FontNormalHeight);
		}

		public bool MoveDown()
		{
			return this.ScrollBy(Constants.FontNormalHeight);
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
			return false;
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
