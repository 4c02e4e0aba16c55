using System;
using System.Windows.Forms;

using PEXShared.Miscellaneous;

namespace PEXShared.Controls.DataEntry
{
	/// <summary>
	/// A date field: edited with a DateTimePicker when its text is a date, as text otherwise. The
	/// value is kept as a short date string.
	/// </summary>
	public class RenderedDateControl : RenderedField
	{
		public RenderedDateControl(string name, string strValue, int intValue, string label)
			: base(name, strValue, intValue, label)
		{
		}

		internal override Control CreateEditor()
		{
			DateTime d;
			if (!DateTime.TryParse(this.StrFieldValue, out d))
			{
				return base.CreateEditor();
			}
			DateTimePicker p = new DateTimePicker();
			p.Font = Constants.FontNormal;
			p.Format = DateTimePickerFormat.Short;
			p.Value = d;
			return p;
		}

		internal override void Commit(Control editor)
		{
			DateTimePicker p = editor as DateTimePicker;
			if (p == null)
			{
				base.Commit(editor);
			}
			else
			{
				this.StrFieldValue = string.Format("{0:d}", p.Value);
			}
		}
	}
}
