using System;
using System.Windows.Forms;

using PEXShared.Data;
using PEXShared.Miscellaneous;

namespace PEXShared.Forms
{
	/// <summary>
	/// Lets the user choose the e-mail account to send with (list "Accounts").
	/// </summary>
	public class OutlookAccountsForm : Form
	{
		private ListBox accounts = new ListBox();
		private string accountName = string.Empty;

		public OutlookAccountsForm()
		{
			Helper.InitDialog(this, SharedStrings.Mail);
			this.accounts.Name = "Accounts";
			this.accounts.Dock = DockStyle.Fill;
			foreach (OutlookAccount a in Utility.GetEMailAccounts())
			{
				this.accounts.Items.Add(a.Name);
			}
			if (this.accounts.Items.Count > 0)
			{
				this.accounts.SelectedIndex = 0;
			}
			this.Controls.Add(this.accounts);
			Helper.AddButtons(this, SharedStrings.OK, new EventHandler(this.OK_Click));
		}

		/// <summary>
		/// The chosen account, once OK was pressed.
		/// </summary>
		public string AccountName
		{
			get { return this.accountName; }
		}

		private void OK_Click(object sender, EventArgs e)
		{
			if (this.accounts.SelectedItem != null)
			{
				this.accountName = (string)this.accounts.SelectedItem;
			}
			this.DialogResult = DialogResult.OK;
		}
	}
}
