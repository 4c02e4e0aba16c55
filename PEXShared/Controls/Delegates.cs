using System;
using System.Windows.Forms;

using PEXShared.Controls.DataEntry;
using PEXShared.Interfaces;

namespace PEXShared.Controls
{
	public delegate void ListItemSelected(object sender, RenderedListEventArgs e);
	public delegate void RenderedListItemSelected(object sender, RenderedListEventArgs e);
	public delegate void RenderedListHistoryText(object sender, RenderedListHistoryTextEventArgs e);
	public delegate void CustomFormActivateItem(object sender, CustomFormEventArgs e);
	public delegate void CustomFormDeactivateItem(object sender, CustomFormEventArgs e);
	public delegate void CustomFormChangeFocus(object sender, CustomFormChangeFocusArgs e);
	public delegate void ProxyRequestCompleted(object sender);
	public delegate void EventTickerClicked(object sender, object key);
	public delegate void EventTickerChanged(object sender, object key);
	public delegate void CommandBarItemClicked(object sender, TuxedoCommandBarEventArgs e);
	public delegate void ViewImageRequest(object sender);

	public class RenderedListEventArgs : EventArgs
	{
		public object Item;
		public int SelectedIndex = -1;

		public RenderedListEventArgs(object item, int selectedIndex)
		{
			this.Item = item;
			this.SelectedIndex = selectedIndex;
		}
	}

	public class RenderedListHistoryTextEventArgs : EventArgs
	{
		public string HistoryItem;

		public RenderedListHistoryTextEventArgs(string historyItem)
		{
			this.HistoryItem = historyItem;
		}
	}

	public class CustomFormEventArgs : EventArgs
	{
		public RenderedField Item;
		public Control EditableControl;

		public CustomFormEventArgs(RenderedField item, Control editableControl)
		{
			this.Item = item;
			this.EditableControl = editableControl;
		}
	}

	public class CustomFormChangeFocusArgs : EventArgs
	{
		public ISupportTabbing Item;

		public CustomFormChangeFocusArgs(ISupportTabbing item)
		{
			this.Item = item;
		}
	}

	public class TuxedoCommandBarEventArgs : EventArgs
	{
		public TuxedoCommandBarItem Item;

		public TuxedoCommandBarEventArgs(TuxedoCommandBarItem item)
		{
			this.Item = item;
		}
	}
}
