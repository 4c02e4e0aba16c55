using System.Windows.Forms;

using PEXShared.Controls;
using PEXShared.Interfaces;

namespace PEXShared.Forms
{
	/// <summary>
	/// Base of a channel form. The handheld moved the focus with its keys, not the mouse: the form
	/// keeps its own active part (an ISupportTabbing) and its keys reach the form's KeyDown.
	/// </summary>
	public class BaseForm : Form
	{
		/// <summary>
		/// How the shell treats the form when it closes: as a common page or as a form on its stack.
		/// </summary>
		public enum CommonViewType
		{
			CommonPage,
			StackForm
		}

		private ISupportTabbing activeControl;
		private ProxyServerProgressControl proxyControl;
		private string helpURL = string.Empty;

		public BaseForm()
		{
		}

		/// <summary>
		/// The part of the form that has the focus. Setting it takes the focus from the old part
		/// and gives it to the new one.
		/// </summary>
		public new ISupportTabbing ActiveControl
		{
			get { return this.activeControl; }
			set
			{
				if (this.activeControl != null && this.activeControl != value)
				{
					this.activeControl.LoseFocus();
				}
				this.activeControl = value;
				if (value != null)
				{
					value.SetFocus();
					Control c = value as Control;
					if (c != null)
					{
						c.Focus();
					}
				}
			}
		}

		public virtual CommonViewType ReturnType
		{
			get { return CommonViewType.CommonPage; }
		}

		/// <summary>
		/// The request in progress, if any.
		/// </summary>
		public ProxyServerProgressControl ProxyControl
		{
			get { return this.proxyControl; }
			set { this.proxyControl = value; }
		}

		public string HelpURL
		{
			get { return this.helpURL; }
			set { this.helpURL = value; }
		}

		public virtual void CloseEx()
		{
			this.Close();
		}

		/// <summary>
		/// Shows the menu of the current view. The handheld's two soft keys were the menu's top items.
		/// </summary>
		protected void SetMainMenu(MainMenu m)
		{
			this.Menu = m;
		}

		public void InitializeTitleBarCommandBar(TuxedoCommandBar bar, string title)
		{
			this.Text = title;
		}

		/// <summary>
		/// The arrow keys belong to the form's KeyDown (the active part moves first), so they must
		/// not move the WinForms focus from control to control.
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			switch (keyData)
			{
				case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right:
					return false;
			}
			return base.ProcessDialogKey(keyData);
		}
	}
}
