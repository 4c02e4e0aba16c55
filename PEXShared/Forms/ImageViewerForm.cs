/*
 * Shows one image in a small dialog, with caption and credit labels docked below it. The three
 * properties pass straight through to those controls. Any click, the Back menu item, Enter or
 * Escape closes the dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using PEXShared.Data;

namespace PEXShared.Forms
{
	/// <summary>
	/// Shows a story's image with its caption and credit. A click, Enter, Escape or Back closes it.
	/// </summary>
	public class ImageViewerForm : Form
	{
		private PictureBox picture = new PictureBox();
		private Label caption = new Label();
		private Label credit = new Label();

		public ImageViewerForm(Form owner)
		{
			Helper.InitDialog(this, SharedStrings.NewsImage);
			this.ClientSize = new Size(240, 294);
			this.Owner = owner;
			this.picture.Dock = DockStyle.Fill;
			this.picture.SizeMode = PictureBoxSizeMode.Zoom;
			this.caption.Dock = DockStyle.Bottom;
			this.caption.Height = 40;
			this.credit.Dock = DockStyle.Bottom;
			this.credit.Height = 20;
			this.credit.TextAlign = ContentAlignment.MiddleRight;
			// Docking lays out the last-added control first, so credit takes the bottom edge,
			// caption sits above it and the picture fills what is left.
			this.Controls.Add(this.picture);
			this.Controls.Add(this.caption);
			this.Controls.Add(this.credit);
			// Each child needs its own handler because clicks on a child don't reach the form.
			foreach (Control c in this.Controls)
			{
				c.Click += new EventHandler(this.Viewer_Click);
			}
			this.Menu = new MainMenu();
			this.Menu.MenuItems.Add(SharedStrings.Back, new EventHandler(this.Viewer_Click));
		}

		public Image Image
		{
			get { return this.picture.Image; }
			set { this.picture.Image = value; }
		}

		public string Caption
		{
			get { return this.caption.Text; }
			set { this.caption.Text = value; }
		}

		public string Credit
		{
			get { return this.credit.Text; }
			set { this.credit.Text = value; }
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Other keys go to the base class, so normal dialog key handling still applies.
			if (keyData == Keys.Return || keyData == Keys.Escape)
			{
				this.Close();
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}

		private void Viewer_Click(object sender, EventArgs e)
		{
			this.Close();
		}
	}
}
