/*
 * Checks startup and shutdown through App.Run. With system data the entry list shows its six fixed
 * rows and the Update menu; run with false, it shows no dialog and the converter still opens.
 * Clicking PageOne closes the form, and each of the five stores must then exist as a file under
 * Configuration.DataPath.
 */
using System.IO;
using System.Windows.Forms;

using PEXShared.Data;
using PEXShared.Handler_Support;
using PEXShared.Miscellaneous;
using Travel.Forms;
using Xunit;

namespace Travel.Tests
{
	public class StartTests
	{
		[Fact]
		public void StartShowsTheEntryListWithSystemData()
		{
			App.Run(delegate (App app)
			{
				Assert.Equal(MainForm.ViewTypes.ENTRY, app.View);
				Assert.Equal(new object[] { "STATUS", "SCHEDULES", "HOTELS", "NUMBERS", "CONVERTER", "LIVETRAVEL" }, App.Items(app.Get<BaseListHandler>("EntryHandler")).ToArray());
				Assert.True(app.HasMenu("Update"));
				Assert.Same(app.Form, app.Shell.ReadyForm);
			});
		}

		[Fact]
		public void StartWithoutServerKeepsTheEntryListUsable()
		{
			App.Run(delegate (App app)
			{
				Assert.Equal(MainForm.ViewTypes.ENTRY, app.View);
				Assert.Empty(app.Dialogs);
				app.Entry("CONVERTER");
				Assert.Equal(MainForm.ViewTypes.CurrencyConverter, app.View);
			}, false);
		}

		[Fact]
		public void CloseSavesEveryStore()
		{
			App.Run(delegate (App app)
			{
				app.Click("PageOne");
				// The closed form may be disposed or only hidden, and either counts.
				Assert.True(app.Form.IsDisposed || !app.Form.Visible);
				Assert.Same(app.Form, app.Shell.ClosingForm);
				foreach (string store in new string[] { "TravelSettings", "RenderedFieldCache", "NewsItemsCache", "ChannelManagement", "AdvertisingCache" })
				{
					// The store name is the failure message, so a failing run names the file that
					// was not written.
					Assert.True(File.Exists(Path.Combine(Configuration.DataPath, store)), store);
				}
			});
		}
	}
}
