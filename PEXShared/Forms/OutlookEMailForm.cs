using System;
using System.Windows.Forms;

using PEXShared.Controls.DataEntry;
using PEXShared.Data;

namespace PEXShared.Forms
{
	/// <summary>
	/// Asks for the address to send a story to (text box "To"); OK puts it in rfTo.
	/// </summary>
	public class OutlookEMailForm : Form
	{
		public RenderedField rfTo = new RenderedField("email_to", string.Empty, 0, SharedStrings.To);
		private TextBox to = new TextBox();

		public OutlookEMailForm()
		{
			Helper.InitDialog(this, SharedStrings.EMailStory);
			this.ClientSize = new System.Drawing.Size(240, 80);
			Label l = new Label();
			l.Text = SharedStrings.To;
			l.SetBounds(8, 11, 40, 20);
			this.to.Name = "To";
			this.to.Text = this.rfTo.StrFieldValue;
			this.to.SetBounds(48, 8, 184, 20);
			this.Controls.Add(l);
			this.Controls.Add(this.to);
			Helper.AddButtons(this, SharedStrings.OK, new EventHandler(this.OK_Click));
		}

		private void OK_Click(object sender, EventArgs e)
		{
			this.rfTo.StrFieldValue = this.to.Text.Trim();
			this.DialogResult = DialogResult.OK;
		}
	}
}
