/*
 * Tests the update path: the first start, the Update command and an update run with false passed
 * to App.Run. In the first test a setup delegate starts a timer that polls open MainForms for a
 * visible ProxyControl and sets the shared progress flag, which the body then checks. Update
 * results land in the TravelSettings and NewsItemsCache singletons, which tests reset or seed
 * before acting so every checked value comes from the update under test.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using PEXShared.Controls;
using PEXShared.Controls.DataEntry;
using PEXShared.Data;
using PEXShared.Handler_Support;
using Travel.Data;
using Travel.Forms;
using Xunit;

namespace Travel.Tests
{
	public class UpdateTests
	{
		[Fact]
		public void FirstStartShowsProgressThenTheEntryListWithSystemData()
		{
			bool progress = false;
			Timer watch = null;
			App.Run(delegate (App app)
			{
				// The polling timer is stopped before asserting so it no longer changes progress.
				watch.Dispose();
				Assert.True(progress, "no progress control while system data loaded");
				Assert.Null(app.Form.ProxyControl);
				Assert.Equal(MainForm.ViewTypes.ENTRY, app.View);
				Assert.True(app.Get<RenderedListControl>("rlEntry").Visible);
				Assert.Contains("LIVETRAVEL", App.Items(app.Get<BaseListHandler>("EntryHandler")).ToArray());
				// System data gave ten currencies, which the converter below uses.
				Assert.Equal(10, TravelSettings.Instance.Currencies.Count);
				Assert.NotEmpty(TravelSettings.Instance.Countries);
				Assert.NotEmpty(TravelSettings.Instance.Airlines);
				app.Entry("CONVERTER");
				app.Choose("rcConvert", "rfCurrencyFrom", "US Dollar, USD");
				app.Choose("rcConvert", "rfCurrencyTo", "Euro, EUR");
				app.Click(Strings.Convert);
				// 100 USD giving 92.0000 EUR shows the loaded rate of 0.92 euro per dollar.
				Assert.Equal("100 USD = 92.0000 EUR", app.Get<RenderedStatic>("rsCurrencyValue1").StrText);
			}, true, delegate ()
			{
				// The form is built inside the harness's start, so the progress control is looked for from a timer.
				watch = new Timer();
				// A 1 ms interval polls as often as the message loop allows so a briefly shown
				// progress control is still seen; progress is OR-ed, so one sighting is enough.
				watch.Interval = 1;
				watch.Tick += delegate (object sender, EventArgs e)
				{
					foreach (Form f in Application.OpenForms)
					{
						MainForm m = f as MainForm;
						progress |= m != null && m.ProxyControl != null && m.ProxyControl.Visible;
					}
				};
				watch.Start();
			});
		}

		[Fact]
		public void UpdateLoadsNewsNumbersAndRatesAndShowsTheNewsRow()
		{
			App.Run(delegate (App app)
			{
				TravelSettings settings = TravelSettings.Instance;
				// Clearing categories and currencies and setting the date to MinValue makes every
				// later value come from this update.
				settings.TravelLinkCatagories = new List<TravelLinkCatagoryItem>();
				settings.Currencies = new List<CurrencyItem>();
				settings.DateLastUpdated = DateTime.MinValue;
				Assert.DoesNotContain("REDTRAVEL", App.Items(app.Get<BaseListHandler>("EntryHandler")).ToArray());
				VerticalTickerControl banner = app.Get<VerticalTickerControl>("AdsBanner");
				// Stopping the banner and hooking its change event records only the entries the
				// update pushes to it.
				banner.Stop();
				List<string> shown = new List<string>();
				banner.EventTickerChanged += delegate (object sender, object key) { shown.Add(key.ToString()); };
				DateTime start = DateTime.Now;
				// Command bar button 2 starts the update checked below.
				app.CommandBar(2);
				app.WaitRequest();
				Assert.InRange(settings.DateLastUpdated, start, DateTime.Now);
				Assert.Equal(5, settings.TravelLinkCatagories.Count);
				Assert.Equal(10, settings.Currencies.Count);
				// The banner's single new entry is the update time written with UpdatedFormat.
				Assert.Equal(new string[] { string.Format(Strings.UpdatedFormat, settings.DateLastUpdated.ToString("M/d, hh:mm tt")) }, shown.ToArray());
				Assert.True(banner.Visible);
				Assert.Equal(MainForm.ViewTypes.ENTRY, app.View);
				// REDTRAVEL is at index 6, right after the six system rows the entry list shows at
				// start.
				Assert.Equal("REDTRAVEL", App.Items(app.Get<BaseListHandler>("EntryHandler"))[6]);
				Assert.Equal(5, NewsItemsCache.Instance.TotalItems("REDTRAVEL"));
				Assert.Equal(5, NewsItemsCache.Instance.UnreadItems("REDTRAVEL"));
			});
		}

		[Fact]
		public void UpdateWithTheServerStoppedChangesNothing()
		{
			App.Run(delegate (App app)
			{
				TravelSettings settings = TravelSettings.Instance;
				// Seeded date and currency act as markers: the update must keep the date, the same
				// currency object and an empty news cache, show no dialog and leave the entry list
				// working.
				DateTime last = new DateTime(2024, 5, 1, 8, 5, 0);
				settings.DateLastUpdated = last;
				CurrencyItem usd = new CurrencyItem();
				usd.Symbol = "USD";
				settings.Currencies = new List<CurrencyItem>(new CurrencyItem[] { usd });
				app.Click("Update");
				app.WaitRequest();
				Assert.Equal(last, settings.DateLastUpdated);
				Assert.Same(usd, settings.Currencies[0]);
				Assert.Equal(0, NewsItemsCache.Instance.TotalItems("REDTRAVEL"));
				Assert.Empty(app.Dialogs);
				Assert.Equal(MainForm.ViewTypes.ENTRY, app.View);
				Assert.True(app.Get<RenderedListControl>("rlEntry").Visible);
				app.Entry("NUMBERS");
				Assert.Equal(MainForm.ViewTypes.TravelLinksTop, app.View);
			}, false);
		}
	}
}
