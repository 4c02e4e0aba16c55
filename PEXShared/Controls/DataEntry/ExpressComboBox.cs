using System.Windows.Forms;

using PEXShared.Miscellaneous;

namespace PEXShared.Controls.DataEntry
{
	/// <summary>
	/// The drop-down list a RenderedComboBox is edited with.
	/// </summary>
	public class ExpressComboBox : ComboBox
	{
		public ExpressComboBox()
		{
			this.DropDownStyle = ComboBoxStyle.DropDownList;
			this.Font = Constants.FontNormal;
		}
	}
}
