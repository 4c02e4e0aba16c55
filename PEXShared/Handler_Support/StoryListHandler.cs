using System;
using System.Drawing;

using PEXShared.Controls;
using PEXShared.Data;
using PEXShared.Miscellaneous;

namespace PEXShared.Handler_Support
{
	/// <summary>
	/// The stories of one news category, newest first as the cache holds them: unread titles in
	/// bold, read ones in the normal font, each with its date.
	/// </summary>
	public class StoryListHandler : BaseListHandler
	{
		private RenderedListControl list;
		private CategoryItem categoryItem;

		public StoryListHandler(RenderedListControl list)
		{
			this.list = list;
			this._ItemSize = Constants.FontBoldHeight * 2 + Constants.FontNormalHeight + Configuration.ScaleY(8);
			this.GetNextAd();
			this.Reset();
		}

		public override string ToString()
		{
			return "StoryListHandler";
		}

		public CategoryItem CategoryItem
		{
			get { return this.categoryItem; }
			set
			{
				this.categoryItem = value;
				this.RefreshFromCache();
				this.Reset();
			}
		}

		public string CategoryID
		{
			get { return this.categoryItem == null ? string.Empty : this.categoryItem.CategoryID; }
		}

		/// <summary>
		/// Reloads the category's stories, keeping the selected row when it still exists.
		/// </summary>
		public void RefreshFromCache()
		{
			this._Items.Clear();
			if (this.categoryItem != null)
			{
				this._Items.AddRange(NewsItemsCache.Instance.GetItems(this.categoryItem.CategoryID));
			}
			if (this._Index >= this.RowCount)
			{
				this.Reset();
			}
			this.list.Invalidate();
		}

		/// <summary>
		/// Shows the next travel ad, keeping the same story selected.
		/// </summary>
		public void RefreshAd()
		{
			int before = this.AdRows;
			this.GetNextAd();
			this._Index = Math.Max(0, this._Index + this.AdRows - before);
			this.list.Invalidate();
		}

		/// <summary>
		/// The first story's row also holds the category's title above it.
		/// </summary>
		public override int GetItemSize(int ndx)
		{
			return this._ItemSize + ((ndx == this.AdRows) ? this.TitleHeight : 0);
		}

		private int TitleHeight
		{
			get { return (this.categoryItem == null || this.categoryItem.Title.Length == 0) ? 0 : Constants.FontTallBold.Height + Configuration.ScaleY(8); }
		}

		protected override void OnDrawItem(Graphics g, Rectangle rc, int ndx, int OrigNdx)
		{
			NewsItem item = this._Items[ndx] as NewsItem;
			if (ndx == 0 && this.TitleHeight > 0)
			{
				Rectangle rcHeader = new Rectangle(rc.X, rc.Y, rc.Width, this.TitleHeight);
				g.FillRectangle(Constants.WhiteBrush, rcHeader);
				StringFormat hf = new StringFormat(StringFormatFlags.NoWrap);
				hf.LineAlignment = StringAlignment.Center;
				hf.Trimming = StringTrimming.EllipsisCharacter;
				g.DrawString(this.categoryItem.Title, Constants.FontTallBold, Constants.BlackBrush, rcHeader, hf);
				rc = new Rectangle(rc.X, rc.Y + rcHeader.Height, rc.Width, rc.Height - rcHeader.Height);
			}
			Rectangle rcText = rc;
			rcText.Inflate(-Configuration.ScaleX(3), -Configuration.ScaleY(2));
			Rectangle rcTitle = rcText;
			rcTitle.Height -= Constants.FontNormalHeight;
			StringFormat sf = new StringFormat(StringFormatFlags.LineLimit);
			g.DrawString(item.Title, item.ReadStory ? Constants.FontNormal : Constants.FontBold, Constants.BlackBrush, rcTitle, sf);
			if (item.Date != DateTime.MinValue)
			{
				sf.Alignment = StringAlignment.Far;
				sf.LineAlignment = StringAlignment.Far;
				g.DrawString(item.Date.ToString("g"), Constants.FontNormal, Constants.BlackBrush, rcText, sf);
			}
			g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
		}
	}
}
