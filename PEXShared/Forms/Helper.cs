/*
 * Builds the suite's small dialogs in code and runs them modally. NewDialog sets up a fixed-size
 * form, NextTop stacks the inputs, AddButtons docks OK and Cancel at the bottom, and ShowModal
 * shows the form before the caller disposes it. The settings dialog copies its inputs into
 * ExpressSettings, saves, then announces language or ad changes. The purchase dialog leaves the
 * decision to Device.Store.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using PEXShared.Data;

namespace PEXShared.Forms
{
	/// <summary>
	/// The suite's common screens: about, settings and purchase.
	/// </summary>
	public static class Helper
	{
		public static void ShowPexAboutForm(Form owner)
		{
			// The version comes from the owner's assembly, so a channel's form shows that
			// channel's version. GetEntryAssembly is null when the process started from unmanaged
			// code, which is why there is a fallback.
			Assembly a = owner != null ? owner.GetType().Assembly : Assembly.GetEntryAssembly();
			if (a == null)
			{
				a = Assembly.GetExecutingAssembly();
			}
			MessageBox.Show(owner, SharedStrings.AppName + "\n" + a.GetName().Version, SharedStrings.AboutExpress);
		}

		/// <summary>
		/// Edits the ExpressSettings. Each input is named after its setting.
		/// </summary>
		public static void ShowPexSettingsForm(Form owner)
		{
			Form f = NewDialog(SharedStrings.ExpressSettings);
			// Creation order is screen order, since each input is placed below the lowest control
			// already on the form.
			CheckBox cbToolbar = AddCheckBox(f, "ShowToolbar", SharedStrings.ShowToolbar, ExpressSettings.ShowToolbar);
			CheckBox cbBanner = AddCheckBox(f, "ShowBannerAds", SharedStrings.ShowBannerAds, ExpressSettings.ShowBannerAds);
			CheckBox cbTravel = AddCheckBox(f, "ShowTravelAds", SharedStrings.ShowTravelAds, ExpressSettings.ShowTravelAds);
			CheckBox cbPostal = AddCheckBox(f, "AllowAlphaNumericPostalCodes", SharedStrings.AllowAlphaNumericPostalCodes, ExpressSettings.AllowAlphaNumericPostalCodes);
			TextBox tbCountry = AddTextBox(f, "Country", SharedStrings.Country, ExpressSettings.Country);
			TextBox tbLanguage = AddTextBox(f, "Language", SharedStrings.Language, ExpressSettings.Language);
			AddButtons(f, SharedStrings.OK, null);
			if (ShowModal(f, owner) == DialogResult.OK)
			{
				// Both comparisons run before the setters below, which overwrite the values they
				// compare against. The language is trimmed the same way it will be saved, so
				// typing "en " over "en" raises no event.
				bool localeChanged = tbLanguage.Text.Trim() != ExpressSettings.Language;
				bool adsChanged = cbBanner.Checked != ExpressSettings.ShowBannerAds || cbTravel.Checked != ExpressSettings.ShowTravelAds;
				ExpressSettings.ShowToolbar = cbToolbar.Checked;
				ExpressSettings.ShowBannerAds = cbBanner.Checked;
				ExpressSettings.ShowTravelAds = cbTravel.Checked;
				ExpressSettings.AllowAlphaNumericPostalCodes = cbPostal.Checked;
				ExpressSettings.Country = tbCountry.Text.Trim();
				ExpressSettings.Language = tbLanguage.Text.Trim();
				ExpressSettings.Save();
				if (localeChanged)
				{
					// Raised after Save, so a handler that reads ExpressSettings.Language sees the
					// new value.
					BaseStrings.NotifyLocaleChanged();
				}
				if (adsChanged)
				{
					AdvertisingCache.Instance.OnAdsRefreshed();
				}
			}
			// A form shown with ShowDialog is only hidden when it closes, not disposed, so it is
			// disposed here.
			f.Dispose();
		}

		/// <summary>
		/// Offers to buy the channel. The store decides; when it refuses, the form says so.
		/// </summary>
		public static void ShowPexPurchaseForm(Form owner, string channel)
		{
			Form f = NewDialog(SharedStrings.Purchase);
			Label l = new Label();
			l.Text = SharedStrings.Purchase + ": " + channel;
			l.Dock = DockStyle.Fill;
			f.Controls.Add(l);
			AddButtons(f, SharedStrings.Buy, delegate(object sender, EventArgs e)
			{
				// The Buy button has no DialogResult of its own, so this handler closes the dialog
				// by setting f.DialogResult.
				if (Device.Store.Purchase(channel))
				{
					f.DialogResult = DialogResult.OK;
				}
				else
				{
					MessageBox.Show(f, SharedStrings.PurchaseRefusedMsg, SharedStrings.Purchase);
					f.DialogResult = DialogResult.Cancel;
				}
			});
			ShowModal(f, owner);
			f.Dispose();
		}

		#region Dialog building
		internal static Form NewDialog(string title)
		{
			Form f = new Form();
			InitDialog(f, title);
			return f;
		}

		internal static void InitDialog(Form f, string title)
		{
			f.Text = title;
			f.ClientSize = new Size(240, 240);
			f.FormBorderStyle = FormBorderStyle.FixedDialog;
			f.MinimizeBox = false;
			f.MaximizeBox = false;
			f.ShowInTaskbar = false;
			f.StartPosition = FormStartPosition.CenterParent;
		}

		/// <summary>
		/// Adds the OK (or Buy) and Cancel buttons at the bottom as the form's accept and cancel
		/// buttons. Without a handler, OK just answers DialogResult.OK.
		/// </summary>
		internal static void AddButtons(Form f, string okText, EventHandler ok)
		{
			Panel p = new Panel();
			p.Dock = DockStyle.Bottom;
			p.Height = 32;
			Button bOK = new Button();
			bOK.Name = "OK";
			bOK.Text = okText;
			bOK.SetBounds(8, 4, 100, 24);
			if (ok != null)
			{
				bOK.Click += ok;
			}
			else
			{
				// A button with a handler gets no DialogResult, so the handler must set the form's
				// DialogResult or the dialog stays open.
				bOK.DialogResult = DialogResult.OK;
			}
			Button bCancel = new Button();
			bCancel.Name = "Cancel";
			bCancel.Text = SharedStrings.Cancel;
			bCancel.SetBounds(132, 4, 100, 24);
			bCancel.DialogResult = DialogResult.Cancel;
			p.Controls.Add(bOK);
			p.Controls.Add(bCancel);
			f.Controls.Add(p);
			f.AcceptButton = bOK;
			f.CancelButton = bCancel;
		}

		internal static DialogResult ShowModal(Form f, Form owner)
		{
			return owner != null ? f.ShowDialog(owner) : f.ShowDialog();
		}

		private static CheckBox AddCheckBox(Form f, string name, string text, bool value)
		{
			CheckBox cb = new CheckBox();
			cb.Name = name;
			cb.Text = text;
			cb.Checked = value;
			cb.SetBounds(8, NextTop(f), 224, 24);
			f.Controls.Add(cb);
			return cb;
		}

		private static TextBox AddTextBox(Form f, string name, string label, string value)
		{
			Label l = new Label();
			l.Text = label;
			// The label sits 3 pixels below the text box so their texts line up. With NextTop 120,
			// the label is at 123 and ends at 143, the box is at 120, and the next input starts at
			// 147.
			l.SetBounds(8, NextTop(f) + 3, 80, 20);
			TextBox tb = new TextBox();
			tb.Name = name;
			tb.Text = value;
			tb.SetBounds(96, l.Top - 3, 136, 20);
			f.Controls.Add(l);
			f.Controls.Add(tb);
			return tb;
		}

		private static int NextTop(Form f)
		{
			// Returns 8 on an empty form, otherwise 4 below the lowest bottom, so 24-high
			// checkboxes land at 8, 36, 64 and 92. The button panel is added after the inputs, so
			// its docked position is not counted.
			int top = 8;
			foreach (Control c in f.Controls)
			{
				top = Math.Max(top, c.Bottom + 4);
			}
			return top;
		}
		#endregion
	}
}
