using System.Collections.Generic;

namespace PEXShared.Controls.DataEntry
{
	/// <summary>
	/// A text field with a history drop-down. The history is kept in RenderedFieldCache under the
	/// field's Name, newest first.
	/// </summary>
	public class RenderedFieldList : RenderedField
	{
		public event RenderedListItemSelected RenderedListItemSelected;
		public event RenderedListHistoryText RenderedListHistoryText;

		public RenderedFieldList(string name, string strValue, int intValue, string label)
			: base(name, strValue, intValue, label)
		{
		}

		/// <summary>A copy of the stored history entries, newest first.</summary>
		public List<string> History
		{
			get { return new List<string>(RenderedFieldCache.Instance.GetHistory(this.Name)); }
		}

		internal override bool HasArrow
		{
			get { return true; }
		}

		public void AppendHistory(int maxEntries)
		{
			RenderedFieldCache.Instance.AppendHistory(this.Name, this.StrFieldValue, maxEntries);
		}

		public void ClearHistory()
		{
			RenderedFieldCache.Instance.ClearHistory(this.Name);
		}

		/// <summary>
		/// Chooses a history entry, as the drop-down does: the entry becomes the value and
		/// RenderedListItemSelected is raised.
		/// </summary>
		public void SelectHistory(int index)
		{
			List<string> h = this.History;
			if (index < 0 || index >= h.Count)
			{
				return;
			}
			if (this.Owner != null)
			{
				this.Owner.EndEditMode();
			}
			this.StrFieldValue = h[index];
			if (this.RenderedListItemSelected != null)
			{
				this.RenderedListItemSelected(this, new RenderedListEventArgs(h[index], index));
			}
		}

		/// <summary>The text the drop-down shows for an entry.</summary>
		internal string HistoryText(string entry)
		{
			RenderedListHistoryTextEventArgs e = new RenderedListHistoryTextEventArgs(entry);
			if (this.RenderedListHistoryText != null)
			{
				this.RenderedListHistoryText(this, e);
			}
			return e.HistoryItem;
		}
	}
}
