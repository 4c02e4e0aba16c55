using System.Drawing;
using System.Windows.Forms;

namespace PEXShared.Controls.DataEntry
{
	/// <summary>
	/// A field chosen from a list. The list is an ExpressComboBox the form fills when the field
	/// is activated; leaving it stores the chosen index and text.
	/// </summary>
	public class RenderedComboBox : RenderedField
	{
		public RenderedComboBox(string name, string strValue, int intValue, string label)
			: base(name, strValue, intValue, label)
		{
		}

		public RenderedComboBox(string name, string strValue, int intValue, string label, StringAlignment align)
			: base(name, strValue, intValue, label, align)
		{
		}

		internal override bool HasArrow
		{
			get { return true; }
		}

		internal override Control CreateEditor()
		{
			return new ExpressComboBox();
		}

		internal override void Commit(Control editor)
		{
			ExpressComboBox cb = (ExpressComboBox)editor;
			this.IntFieldValue = cb.SelectedIndex;
			this.StrFieldValue = cb.SelectedIndex >= 0 ? cb.GetItemText(cb.SelectedItem) : string.Empty;
		}
	}
}
