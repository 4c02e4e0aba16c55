/*
 * Covers how the main form behaves as a whole: the settings dialog and relocalization, About and
 * Help, the purchase flow, back navigation and closing, ignoring input while a request runs, key
 * focus, the ad banner, and state kept across a restart. Dialogs are answered from app.Answers,
 * and Settings builds an answer that fills the settings form's controls by name. Hang points
 * ExpressSettings.ServerURL at a local listener that never replies, so a request stays in progress
 * until Stop. Some tests pass a third delegate to App.Run, and the form already reflects the state
 * it sets when the test body starts.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;

using PEXShared.Controls;
using PEXShared.Controls.DataEntry;
using PEXShared.Data;
using PEXShared.Handler_Support;
using PEXShared.Miscellaneous;
using Travel.Forms;
using Xunit;

namespace Travel.Tests
{
	public class FormLifeTests
	{
		// Command bar IDs (MainForm.cs CMDBAR_*).
		const int PageOne = 1, Update = 2, Back = 3, Search = 7;

		/// <summary>
		/// An answer that sets the settings form's inputs (named after their settings) and answers OK.
		/// </summary>
		static Func<Form, DialogResult> Settings(params object[] nameValues)
		{
			// nameValues alternates control name and value. Find searches child controls too, and
			// [0] throws if no control has that name. A check box takes a bool and any other
			// control takes a string as its Text. Returning OK makes the form apply the values.
			return delegate (Form f)
			{
				for (int i = 0; i < nameValues.Length; i += 2)
				{
					Control c = f.Controls.Find((string)nameValues[i], true)[0];
					if (c is CheckBox)
					{
						((CheckBox)c).Checked = (bool)nameValues[i + 1];
					}
					else
					{
						c.Text = (string)nameValues[i + 1];
					}
				}
				return DialogResult.OK;
			};
		}

		static void Key(App app, Keys key)
		{
			// Invokes the protected Control.OnKeyDown on the form through reflection. DoEvents
			// then processes pending messages, so focus changes are in place before the test
			// asserts.
			typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(app.Form, new object[] { new KeyEventArgs(key) });
			Application.DoEvents();
		}

		static bool Closed(App app)
		{
			// A form that is disposed and one that is only hidden both count as closed.
			return app.Form.IsDisposed || !app.Form.Visible;
		}

		static void ScheduleSearch(App app)
		{
			app.Entry("SCHEDULES");
			app.Field("rfFlightSearchFrom").StrFieldValue = "SFO";
			app.Field("rfFlightSearchTo").StrFieldValue = "JFK";
			// Does not wait for the request, so callers choose whether to wait or to test a
			// request that is still running.
			app.Click("Search");
		}

		/// <summary>
		/// A server that takes requests and never answers; Stop() makes them fail.
		/// </summary>
		static TcpListener Hang()
		{
			// Port 0 lets the system pick a free port, which is read back from LocalEndpoint after
			// Start. Connections complete into the listener's backlog but are never read, so the
			// request hangs until Stop closes the listener and the request fails.
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			ExpressSettings.ServerURL = "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port;
			return l;
		}

		[Fact]
		public void SettingsHideTheToolbarAndAllowLetterPostalCodes()
		{
			App.Run(delegate (App app)
			{
				app.Entry("HOTELS");
				RenderedField zip = app.Field("rfHotelSearchZip");
				// Before the change the postal code field takes digits only.
				Assert.True(zip.Numeric);
				Assert.True(app.Get<TuxedoCommandBar>("CommandBar").Visible);
				app.Answers.Enqueue(Settings("ShowToolbar", false, "AllowAlphaNumericPostalCodes", true));
				app.Click("ExpressSettings");
				// After OK, the toolbar is hidden and the postal code field accepts letters, up to
				// 12 characters. The ExpressSettings file in DataPath records ShowToolbar=False.
				Assert.False(app.Get<TuxedoCommandBar>("CommandBar").Visible);
				Assert.False(zip.Numeric);
				Assert.Equal(12, zip.LimitText);
				app.CommandBar(Back);
				Assert.Equal(MainForm.ViewTypes.ENTRY, app.View);
				Assert.False(app.Get<TuxedoCommandBar>("CommandBar").Visible);
				Assert.Contains("ShowToolbar=False", File.ReadAllText(Path.Combine(Configuration.DataPath, "ExpressSettings")));
			});
		}

		[Fact]
		public void SettingsOpenFromEveryMenuAndKeepTheView()
		{
			App.Run(delegate (App app)
			{
				// Each path is an entry name followed by buttons to click in turn. An empty path
				// stays on the entry list.
				foreach (string path in new string[] { "", "SCHEDULES", "HOTELS Recent", "NUMBERS", "CONVERTER", "LIVETRAVEL MoreInfo" })
				{
					string[] steps = path.Split(' ');
					for (int i = 0; i < steps.Length; i++)
					{
						// Opens the entry only at the first step. Each later step is clicked after
						// settings have been checked on the view before it.
						if (i == 0 && steps[0] != string.Empty)
						{
							app.Entry(steps[0]);
						}
						MainForm.ViewTypes view = app.View;
						int seen = app.Dialogs.Count;
						app.Click("ExpressSettings");
						// The dialog added by this click has the ExpressSettings title as its
						// first '|' part, and the view is unchanged after it.
						Assert.StartsWith(SharedStrings.ExpressSettings + "|", app.Dialogs[seen]);
						Assert.Equal(view, app.View);
						if (i + 1 < steps.Length)
						{
							app.Click(steps[i + 1]);
						}
					}
					// Back is repeated until the entry list is reached, so the next path starts
					// from there.
					while (app.View != MainForm.ViewTypes.ENTRY)
					{
						app.CommandBar(Back);
					}
				}
			});
		}

		[Theory]
		[InlineData("de", true)]
		[InlineData("en", false)]
		public void LanguageChangeRelocalizesTheFormAndKeepsTheView(string language, bool relocalized)
		{
			App.Run(delegate (App app)
			{
				app.Entry("HOTELS");
				app.Field("rfHotelSearchAddress").StrFieldValue = "SFO";
				// The first menu item's text is overwritten so that relocalization shows as the
				// text coming back as "Back". With "en" it stays "old", while the view and the
				// field value survive either way.
				app.Form.Menu.MenuItems[0].Text = "old";
				app.Answers.Enqueue(Settings("Language", language));
				app.Click("ExpressSettings");
				Assert.Equal(language, ExpressSettings.Language);
				Assert.Equal(relocalized ? "Back" : "old", app.Form.Menu.MenuItems[0].Text);
				Assert.Equal(MainForm.ViewTypes.HotelSearch, app.View);
				Assert.Equal("SFO", app.Field("rfHotelSearchAddress").StrFieldValue);
				app.CommandBar(Back);
				Assert.Equal(MainForm.ViewTypes.ENTRY, app.View);
			});
		}

		[Fact]
		public void AboutShowsTheNameAndVersion()
		{
			App.Run(delegate (App app)
			{
				app.Click("AboutExpress");
				// The dialog holds the app name, a newline, then the version of the assembly
				// containing MainForm.
				Assert.Contains(SharedStrings.AppName + "\n" + typeof(MainForm).Assembly.GetName().Version, app.Dialogs[0]);
			});
		}

		[Fact]
		public void HelpOpensTheTravelPageBesideTravelDll()
		{
			App.Run(delegate (App app)
			{
				app.Click("Help");
				// travel.htm is expected in the folder of the assembly containing MainForm, found
				// from its CodeBase URI. If the check fails, the message lists the device log.
				string page = Path.Combine(Path.GetDirectoryName(new Uri(typeof(MainForm).Assembly.CodeBase).LocalPath), "travel.htm");
				Assert.True(File.Exists(page));
				Assert.True(App.Logged("Open " + page), string.Join("\n", Device.DeviceLog.Lines));
			});
		}

		[Fact]
		public void PurchaseFromTheFlightStatusRefusalIsRefused()
		{
			App.Run(delegate (App app)
			{
				app.Answer(DialogResult.Yes);
				app.Answers.Enqueue(delegate (Form f)
				{
					// Buy after this answer, as the dialog timer does not tick inside itself.
					f.BeginInvoke(new MethodInvoker(((Button)f.Controls.Find("OK", true)[0]).PerformClick));
					return DialogResult.None;
				});
				app.Entry("STATUS");
				Assert.True(App.Logged("Purchase FLIGHT refused"));
				// The prompt appears once: a refusal does not ask again, and FLIGHT stays unpaid.
				Assert.Single(app.Dialogs, delegate (string d) { return d.Contains(SharedStrings.PurchaseRequiredMsg); });
				Assert.Contains(app.Dialogs, delegate (string d) { return d.Contains(SharedStrings.PurchaseRefusedMsg); });
				Assert.False(Device.Store.IsPaid("FLIGHT"));
				Assert.Equal(MainForm.ViewTypes.ENTRY, app.View);
			});
		}

		[Fact]
		public void PurchaseMenuItemIsHiddenOncePaid()
		{
			App.Run(delegate (App app)
			{
				app.Entry("STATUS");
				Assert.Equal(MainForm.ViewTypes.FlightStatusSearch, app.View);
				// Once FLIGHT is paid, the STATUS search menu has no Purchase item.
				Assert.False(app.HasMenu(SharedStrings.Purchase));
			}, true, delegate () { Device.Store.SetPaid("FLIGHT", true); });
		}

		[Fact]
		public void BackWalksTheViewsBackToTheEntryListAndThenCloses()
		{
			App.Run(delegate (App app)
			{
				ScheduleSearch(app);
				app.WaitRequest();
				Assert.Equal(MainForm.ViewTypes.FlightResults, app.View);
				Assert.True(app.Get<BaseListHandler>("FlightResultsHandler").GetNumItems() > 1);
				app.Select("rlFlightResults", "FlightResultsHandler", 0);
				Assert.Equal(MainForm.ViewTypes.FlightInfo, app.View);
				app.Click("Back");
				Assert.Equal(MainForm.ViewTypes.FlightResults, app.View);
				app.CommandBar(Back);
				Assert.Equal(MainForm.ViewTypes.FlightScheduleSearch, app.View);
				Assert.Equal("SFO", app.Field("rfFlightSearchFrom").StrFieldValue);
				// Closing from a search view returns to the entry list and keeps the form open.
				// Only PageOne from the entry list closes it, and the shell records it as the
				// closing form.
				app.Form.Close();
				Assert.Equal(MainForm.ViewTypes.ENTRY, app.View);
				Assert.False(Closed(app));
				// The entry list's left soft key reads PageOne and goes back.
				app.Click("PageOne");
				Assert.True(Closed(app));
				Assert.Same(app.Form, app.Shell.ClosingForm);
			});
		}

		[Fact]
		public void PageOneClosesTheChannelAtOnce()
		{
			App.Run(delegate (App app)
			{
				app.Entry("HOTELS");
				app.Click("Recent");
				Assert.Equal(MainForm.ViewTypes.HotelRecent, app.View);
				// From a nested view such as the recent hotels, PageOne closes the form at once,
				// without first going back to the entry list.
				app.CommandBar(PageOne);
				Assert.True(Closed(app));
				Assert.Same(app.Form, app.Shell.ClosingForm);
			});
		}

		[Fact]
		public void RequestInProgressIgnoresBackPageOneSearchAndSelections()
		{
			App.Run(delegate (App app)
			{
				TcpListener hang = Hang();
				// Update starts a request that hangs. While it runs, opening an entry, closing and
				// PageOne all leave the form on the entry list and open.
				app.CommandBar(Update);
				Assert.NotNull(app.Form.ProxyControl);
				app.Entry("HOTELS");
				app.Form.Close();
				app.CommandBar(PageOne);
				Assert.Equal(MainForm.ViewTypes.ENTRY, app.View);
				Assert.False(Closed(app));
				// Stopping the listener makes the request fail, and WaitRequest lets it end before
				// the second part starts.
				hang.Stop();
				app.WaitRequest();

				hang = Hang();
				ScheduleSearch(app);
				ProxyServerProgressControl request = app.Form.ProxyControl;
				Assert.NotNull(request);
				// Search and Back pressed during the hanging search change neither the running
				// request nor the view.
				app.Click("Search");
				app.Click("Back");
				Assert.Same(request, app.Form.ProxyControl);
				Assert.Equal(MainForm.ViewTypes.FlightScheduleSearch, app.View);
				hang.Stop();
				app.WaitRequest();
			});
		}

		[Fact]
		public void KeysMoveBetweenTheBannerTheListAndTheCommandBar()
		{
			App.Run(delegate (App app)
			{
				object list = app.Get<object>("rlEntry");
				Assert.Same(list, app.Form.ActiveControl);
				// Down is pressed until focus leaves the list, at most 10 times, and focus is
				// expected on the command bar. Left returns focus to the list.
				for (int i = 0; i < 10 && app.Form.ActiveControl == list; i++)
				{
					Key(app, Keys.Down);
				}
				Assert.Same(app.Get<object>("CommandBar"), app.Form.ActiveControl);
				Key(app, Keys.Left);
				Assert.Same(list, app.Form.ActiveControl);
				// Up is pressed likewise until focus reaches the banner, and Down returns it to
				// the list.
				for (int i = 0; i < 10 && app.Form.ActiveControl == list; i++)
				{
					Key(app, Keys.Up);
				}
				Assert.Same(app.Get<object>("AdsBanner"), app.Form.ActiveControl);
				Key(app, Keys.Down);
				Assert.Same(list, app.Form.ActiveControl);
				// The next Down and Return open the schedule search with focus on its container.
				Key(app, Keys.Down);
				Key(app, Keys.Return);
				Assert.Equal(MainForm.ViewTypes.FlightScheduleSearch, app.View);
				Assert.Same(app.Get<object>("rcFlightSearch"), app.Form.ActiveControl);
			}, true, delegate () { ExpressSettings.ShowTravelAds = false; });
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void BannerShowsAdsCountsImpressionsAndATapRunsTheAd(bool webFirst)
		{
			if (webFirst)
			{
				// Ads is a shared list, so swapping its first two ads changes which ad leads. The
				// finally block swaps them back even when the test fails.
				Device.AdService.Ads.Reverse(0, 2);
			}
			try
			{
				App.Run(delegate (App app)
				{
					VerticalTickerControl banner = app.Get<VerticalTickerControl>("AdsBanner");
					Assert.True(banner.Visible);
					Device.AdService.Ad ad = Device.AdService.Ads[0];
					// Pumps messages until an impression for the first ad is logged, giving up
					// after the 10000 limit.
					app.Pump(delegate () { return App.Logged("Impression " + ad.Text); }, 10000);
					// Running the first ad either opens a link, which closes the form, or dials a
					// number, which keeps the form open.
					banner.Action();
					Assert.True(App.Logged(webFirst ? "Open " + ad.ActionInfo : "Dial " + ad.ActionInfo));
					Assert.Equal(webFirst, Closed(app));
				}, true, delegate () { ExpressSettings.ShowTravelAds = false; });
			}
			finally
			{
				if (webFirst)
				{
					Device.AdService.Ads.Reverse(0, 2);
				}
			}
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void AdSettingsDecideTheBannerAndTheEntryListAdRow(bool on)
		{
			App.Run(delegate (App app)
			{
				// With both ad settings set to on, the banner is visible, the entry list shows an
				// ad row and an impression is logged; with both off, none of these happens.
				Assert.Equal(on, app.Get<VerticalTickerControl>("AdsBanner").Visible);
				Assert.Equal(on, app.Get<BaseListHandler>("EntryHandler").ShowAd());
				Assert.Equal(on, Device.DeviceLog.Lines.Exists(delegate (string l) { return l.StartsWith("Impression "); }));
				// Flipping ShowBannerAds in the settings dialog flips the banner's visibility
				// right away.
				app.Answers.Enqueue(Settings("ShowBannerAds", !on));
				app.Click("ExpressSettings");
				Assert.Equal(!on, app.Get<VerticalTickerControl>("AdsBanner").Visible);
			}, true, delegate ()
			{
				ExpressSettings.ShowBannerAds = on;
				ExpressSettings.ShowTravelAds = on;
			});
		}

		[Fact]
		public void RestartBringsBackFieldsHistoriesHotelsSystemDataNewsAndSettings()
		{
			App.Run(delegate (App app)
			{
				// Update fills in system data such as the last-update date and the currencies,
				// which must survive the restarts.
				app.CommandBar(Update);
				app.WaitRequest();
				app.Answers.Enqueue(Settings("ShowToolbar", false));
				app.Click("ExpressSettings");
				ScheduleSearch(app);
				app.WaitRequest();
				app.Click("Back");
				app.Click("Back");
				app.Entry("CONVERTER");
				app.Field("rfCurrencyAmount").StrFieldValue = "250";
				app.CommandBar(Back);
				app.Entry("HOTELS");
				app.Field("rfHotelSearchAddress").StrFieldValue = "SFO";
				app.CommandBar(Search);
				app.CommandBar(Search);
				app.WaitRequest();
				app.Select("rlHotelResults", "HotelResultsHandler", 0);
				app.WaitRequest();
				Assert.Equal(MainForm.ViewTypes.HotelInfo, app.View);
				// These values are read before the restart and compared after it.
				string hotel = TravelSettings.Instance.RecentHotels[0].Name;
				DateTime updated = TravelSettings.Instance.DateLastUpdated;
				app.Restart();

				// Opening story 1 marks it read, and the unread count is taken after that.
				app.Entry("REDTRAVEL");
				app.Select("StoryList", "StoryListHandler", 1);
				Assert.Equal(MainForm.ViewTypes.Story, app.View);
				string story = app.Get<StoryHandler>("StoryViewerHandler").Story.ID;
				int unread = NewsItemsCache.Instance.UnreadItems("REDTRAVEL");
				app.Restart();

				// After the second restart, settings, field values, histories, recent hotels and
				// news read state all come back. The country field returns with "United States",
				// although the test never set it.
				Assert.Equal(updated, TravelSettings.Instance.DateLastUpdated);
				Assert.True(TravelSettings.Instance.Currencies.Count > 2);
				Assert.Equal(unread, NewsItemsCache.Instance.UnreadItems("REDTRAVEL"));
				Assert.True(NewsItemsCache.Instance.GetItems("REDTRAVEL").Find(delegate (NewsItem n) { return n.ID == story; }).ReadStory);
				Assert.False(ExpressSettings.ShowToolbar);
				Assert.False(app.Get<TuxedoCommandBar>("CommandBar").Visible);
				Assert.Equal("SFO", app.Field("rfFlightSearchFrom").StrFieldValue);
				Assert.Equal("JFK", app.Get<RenderedFieldList>("rfFlightSearchTo").History[0]);
				Assert.Equal("SFO", app.Field("rfHotelSearchAddress").StrFieldValue);
				Assert.Equal("United States", app.Field("rfHotelSearchCountry").StrFieldValue);
				Assert.Equal("250", app.Field("rfCurrencyAmount").StrFieldValue);
				Assert.Equal(hotel, TravelSettings.Instance.RecentHotels[0].Name);
				app.Entry("HOTELS");
				app.Click("Recent");
				Assert.Equal(hotel, ((HotelItem)app.Get<BaseListHandler>("HotelRecentHandler").GetSelectedItem()).Name);
			});
		}
	}
}
