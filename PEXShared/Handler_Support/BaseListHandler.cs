using System.Collections;
using System.Drawing;

using PEXShared.Data;
using PEXShared.Miscellaneous;

namespace PEXShared.Handler_Support
{
	/// <summary>
	/// The data and drawing of a RenderedListControl's rows. When an ad is set, row 0 shows it and
	/// the item rows follow, so _Index is a row index: item index + 1 while the ad shows.
	/// </summary>
	public abstract class BaseListHandler
	{
		protected ArrayList _Items = new ArrayList();
		protected int _Index;
		protected int _ItemSize = Configuration.ScaleY(40);
		protected AdvertisingItem AdItem;

		protected virtual void GetNextAd()
		{
			if (ExpressSettings.ShowTravelAds)
			{
				this.AdItem = AdvertisingCache.GetNextTravelAd();
			}
		}

		public bool ShowAd()
		{
			return this.AdItem != null;
		}

		public virtual int GetNumItems()
		{
			return this._Items.Count;
		}

		public virtual int GetItemSize(int ndx)
		{
			return this._ItemSize;
		}

		public virtual object GetSelectedItem()
		{
			int ndx = this._Index - this.AdRows;
			if (ndx < 0 || ndx >= this._Items.Count)
			{
				return null;
			}
			return this._Items[ndx];
		}

		/// <summary>
		/// ndx is the item's index, OrigNdx the row it is drawn in (they differ by one while an ad
		/// shows).
		/// </summary>
		protected abstract void OnDrawItem(Graphics g, Rectangle rc, int ndx, int OrigNdx);

		/// <summary>
		/// Selects a row (row 0 is the ad while one shows).
		/// </summary>
		public void SetSelectedIndex(int i)
		{
			this._Index = i;
		}

		/// <summary>
		/// Selects the first item row.
		/// </summary>
		public void Reset()
		{
			this._Index = this.AdRows;
		}

		public void CountAdImpression()
		{
			if (this.ShowAd())
			{
				this.AdItem.Impression();
			}
		}

		#region Used by RenderedListControl
		internal int AdRows
		{
			get { return this.ShowAd() ? 1 : 0; }
		}

		internal int RowCount
		{
			get { return this.GetNumItems() + this.AdRows; }
		}

		internal int SelectedRow
		{
			get { return this._Index; }
		}

		internal void DrawRow(Graphics g, Rectangle rc, int row)
		{
			if (row >= this.AdRows)
			{
				this.OnDrawItem(g, rc, row - this.AdRows, row);
				return;
			}
			StringFormat sf = new StringFormat();
			sf.LineAlignment = StringAlignment.Center;
			Rectangle rcText = rc;
			rcText.Inflate(-Configuration.ScaleX(4), 0);
			g.DrawString(this.AdItem.ToString(), Constants.FontBold, Constants.BlackBrush, rcText, sf);
			g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
		}

		internal void RunAd()
		{
			bool topmost;
			this.AdItem.Action(out topmost);
		}
		#endregion
	}
}
