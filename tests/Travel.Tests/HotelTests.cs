/*
 * Tests the hotel search flow of the travel channel end to end, each test inside App.Run on the UI
 * thread with a fresh data folder and the travel data server. The helpers build on each other:
 * Step1 fills the search entries and presses Next, Search adds the options step and waits for the
 * server reply, and Open taps a result and waits for its details. Results are read from the form's
 * private fields through App.Get. Validation and error dialogs are collected in app.Dialogs and
 * answered Cancel. Ids flattens a hotel list to one comma-joined string so that whole orders
 * compare in one assertion.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using PEXShared.Controls;
using PEXShared.Controls.DataEntry;
using PEXShared.Data;
using PEXShared.Handler_Support;
using PEXShared.Miscellaneous;
using Travel.Controls;
using Travel.Data;
using Travel.Forms;
using Travel.Server;
using Xunit;

namespace Travel.Tests
{
	public class HotelTests
	{
		/// <summary>
		/// The exact device-log line each hotel call writes; CallMapAndSaveToContacts counts how
		/// many times it appears.
		/// </summary>
		const string HotelsNumber = "Dial 8006156361";

		/// <summary>
		/// Fills step 1 (state and country chosen from their lists when given) and presses Next.
		/// </summary>
		static void Step1(App app, string address, string city = "", string state = null, string zip = "", string country = "United States")
		{
			// The hotels entry is opened only when the search view is not already showing, so a
			// second call after a refused step fills the same form again.
			if (app.View != MainForm.ViewTypes.HotelSearch)
			{
				app.Entry("HOTELS");
			}
			app.Field("rfHotelSearchAddress").StrFieldValue = address;
			app.Field("rfHotelSearchCity").StrFieldValue = city;
			// A null state leaves the state combo as it is, and a null country keeps whatever
			// country the form started with, such as the settings country in
			// Step1CountryDefaultsToTheSettingsCountry.
			if (state != null)
			{
				app.Choose("rcHotelSearch", "rfHotelSearchState", state);
			}
			if (country != null)
			{
				app.Choose("rcHotelSearch", "rfHotelSearchCountry", country);
			}
			// The zip is set after the country because choosing a country can clear the zip, as
			// ZipFieldFollowsTheCountry shows.
			app.Field("rfHotelSearchZip").StrFieldValue = zip;
			// Next either moves on to the options view or stays on step 1 and raises a dialog.
			app.Click("Next");
		}

		/// <summary>
		/// Runs a search from step 1 with the default options and waits for its answer.
		/// </summary>
		static List<HotelItem> Search(App app, string address, string city = "", string state = null, string zip = "")
		{
			// No country is passed, so Step1 chooses its default, United States.
			Step1(app, address, city, state, zip);
			Assert.Equal(MainForm.ViewTypes.HotelOptions, app.View);
			app.Click(Strings.Search);
			// WaitRequest pumps messages until the form's ProxyControl is null again, which is how
			// the end of the request is detected.
			app.WaitRequest();
			// This is the form's own list, so a later sort reorders this same instance.
			return app.Get<List<HotelItem>>("HotelSearchResults");
		}

		static string Ids(List<HotelItem> hotels)
		{
			// For example, hotels H201 and H204 give "H201,H204".
			return string.Join(",", hotels.ConvertAll(delegate (HotelItem h) { return h.ID; }));
		}

		/// <summary>
		/// Opens result index as a tap does and waits for its details.
		/// </summary>
		static HotelItem Open(App app, int index)
		{
			// Select adds one to the index when the handler shows an ad row, so index counts real
			// results only.
			app.Select("rlHotelResults", "HotelResultsHandler", index);
			app.WaitRequest();
			Assert.Equal(MainForm.ViewTypes.HotelInfo, app.View);
			return app.Get<HotelInfoControl>("ctlHotelInfo").Hotel;
		}

		[Fact]
		public void Step1ChecksTheEntriesKeepsTheSearchInHistoryAndRestoresIt()
		{
			App.Run(delegate (App app)
			{
				// Empty address, city and zip with no state chosen are refused, and the first
				// answered dialog holds HotelSearchMsg.
				Step1(app, string.Empty, country: null);
				Assert.Equal(MainForm.ViewTypes.HotelSearch, app.View);
				Assert.Contains(Strings.HotelSearchMsg, app.Dialogs[0]);

				Step1(app, "1 Main St, Suite 2", "San Francisco", "California");
				Assert.Equal(MainForm.ViewTypes.HotelOptions, app.View);
				RenderedFieldList address = (RenderedFieldList)app.Field("rfHotelSearchAddress");
				// The history key joins address, city, state code, zip and country code with ", ",
				// and the comma inside the address turns into two spaces so it cannot be taken for
				// a separator.
				Assert.Equal("1 Main St  Suite 2, San Francisco, CA, , US", address.History[0]);

				// Back returns to step 1 and ClearEntries empties it, so the history entry must
				// refill every field, turning the codes back into state and country names.
				app.Click("Back");
				app.Click("ClearEntries");
				Assert.Equal(string.Empty, app.Field("rfHotelSearchCity").StrFieldValue);
				address.SelectHistory(0);
				Assert.Equal("1 Main St  Suite 2", address.StrFieldValue);
				Assert.Equal("San Francisco", app.Field("rfHotelSearchCity").StrFieldValue);
				Assert.Equal("California", app.Field("rfHotelSearchState").StrFieldValue);
				Assert.Equal("United States", app.Field("rfHotelSearchCountry").StrFieldValue);
			});
		}

		[Fact]
		public void Step2SearchesWithTheOptionsAndOpensTheResultsByLocation()
		{
			App.Run(delegate (App app)
			{
				// Step1 is called with a city and state only; the name filter and the top price
				// band then narrow the results to one hotel.
				Step1(app, string.Empty, "New York", "New York");
				app.Field("rfHotelOptionsName").StrFieldValue = "Meridian";
				app.Choose("rcHotelOptions", "rfHotelOptionsPrice", Strings.Over250);
				app.Click(Strings.Search);
				app.WaitRequest();
				Assert.Equal(MainForm.ViewTypes.HotelResults, app.View);
				Assert.Equal("H201", Ids(app.Get<List<HotelItem>>("HotelSearchResults")));
				// Results open sorted by location, whatever the search options were.
				Assert.Equal(SharedStrings.Location, app.Field("rfHotelResultsSortOrder").StrFieldValue);
			});
		}

		/// <summary>
		/// Each row gives the search, the ids in location order, the sort to choose and the ids
		/// expected after it. For the Boston row, location order and price order are the same.
		/// </summary>
		[Theory]
		[InlineData("LGA", "", null, "H201,H204,H203,H202", "Rating", "H202,H201,H204,H203")]
		[InlineData("LGA", "", null, "H201,H204,H203,H202", "Price", "H203,H204,H201,H202")]
		[InlineData("LGA", "", null, "H201,H204,H203,H202", "Name", "H202,H204,H201,H203")]
		[InlineData("", "Boston", "Massachusetts", "H501,H502,H503", "Price", "H501,H502,H503")]
		public void ResultsOpenByLocationAndSortByTheChosenOrder(string address, string city, string state, string byLocation, string sort, string order)
		{
			App.Run(delegate (App app)
			{
				List<HotelItem> results = Search(app, address, city, state);
				Assert.Equal(MainForm.ViewTypes.HotelResults, app.View);
				Assert.Equal(byLocation, Ids(results));
				app.Choose("rcHotelResults", "rfHotelResultsSortOrder", sort);
				// The results list is the same object as before, so this assertion sees the
				// reorder done in place.
				Assert.Equal(order, Ids(results));
				// After a sort the selection moves to the first item.
				Assert.Same(results[0], app.Get<BaseListHandler>("HotelResultsHandler").GetSelectedItem());
			});
		}

		[Fact]
		public void OptionsReachTheServerWholeWithReservedCharacters()
		{
			App.Run(delegate (App app)
			{
				Step1(app, string.Empty, "San Francisco", "California");
				// The single match H104 shows that the name reached the server whole and was not
				// cut at the ampersand.
				app.Field("rfHotelOptionsName").StrFieldValue = "B&B";
				app.Click(Strings.Search);
				app.WaitRequest();
				Assert.Equal("H104", Ids(app.Get<List<HotelItem>>("HotelSearchResults")));
			});
		}

		[Fact]
		public void DetailsShowTheHotelPageThroughItsImagesAndPutItFirstInRecent()
		{
			App.Run(delegate (App app)
			{
				Search(app, string.Empty, zip: "94108");
				HotelItem shown = Open(app, 0);
				Assert.Equal("H102", shown.ID);
				// With one image, the info control has two positions: the first MoveRight succeeds
				// and the second is refused, and MoveLeft mirrors this on the way back.
				Assert.Single(shown.Details.Images);
				Assert.NotEqual(string.Empty, shown.Details.Description);
				// Opening a hotel puts that same object at the front of the recent list.
				Assert.Same(shown, TravelSettings.Instance.RecentHotels[0]);
				HotelInfoControl info = app.Get<HotelInfoControl>("ctlHotelInfo");
				Assert.True(info.MoveRight(false));
				Assert.False(info.MoveRight(false));
				Assert.True(info.MoveLeft(false));
				Assert.False(info.MoveLeft(false));
			});
		}

		[Fact]
		public void RecentHotelsShowWithoutRequestAndSurviveARestart()
		{
			App.Run(delegate (App app)
			{
				Search(app, "SFO");
				HotelItem first = Open(app, 0);
				// The three Backs step from info to results, then to options, then to search.
				app.Click("Back");
				app.Click("Back");
				app.Click("Back");
				Assert.Equal(MainForm.ViewTypes.HotelSearch, app.View);
				app.CommandBar(9);
				Assert.Equal(MainForm.ViewTypes.HotelRecent, app.View);
				app.Select("rlHotelRecent", "HotelRecentHandler", 0);
				// ProxyControl is already null right after the select, with no WaitRequest,
				// because the recent hotel opens from details it already holds.
				Assert.Null(app.Form.ProxyControl);
				Assert.Equal(MainForm.ViewTypes.HotelInfo, app.View);
				Assert.Same(first, app.Get<HotelInfoControl>("ctlHotelInfo").Hotel);

				// Restart copies the saved files into a new data folder, so the recent list must
				// have been written to disk. The reloaded entry is a new object, so only its ID is
				// compared, and this time its details are waited for.
				app.Restart();
				app.Entry("HOTELS");
				app.Click("Recent");
				Assert.Equal(first.ID, TravelSettings.Instance.RecentHotels[0].ID);
				app.Select("rlHotelRecent", "HotelRecentHandler", 0);
				app.WaitRequest();
				Assert.Equal(MainForm.ViewTypes.HotelInfo, app.View);
				Assert.Equal(2, app.Get<HotelInfoControl>("ctlHotelInfo").Hotel.Details.Images.Count);
			});
		}

		[Fact]
		public void CallMapAndSaveToContacts()
		{
			App.Run(delegate (App app)
			{
				Search(app, "SFO");
				app.Click("Call");
				Open(app, 0);
				app.CommandBar(6);
				app.Click("Back");
				app.Click("Back");
				app.Click("Back");
				app.Click("Recent");
				app.Click("Call");
				// The results list, the info command and the recent list each dial, and all three
				// dials write the same number.
				Assert.Equal(3, Device.DeviceLog.Lines.FindAll(delegate (string line) { return line == HotelsNumber; }).Count);

				app.Select("rlHotelRecent", "HotelRecentHandler", 0);
				// Map is enabled because App set Utility.CommonService to the shell.
				Assert.True(app.Get<MenuItem>("menu_HotelInfo_Map").Enabled);
				app.Click(Strings.SaveToContacts);
				Assert.True(App.Logged("AddContact Bayside Airport Hotel, (650) 555-0150"));
				Assert.Contains("AddedToContactsFormat", app.Dialogs[0]);

				// The shell writes its map request to the console, so standard output is captured
				// here and restored in finally, which keeps a failing click from leaving the
				// console redirected.
				TextWriter console = Console.Out;
				StringWriter printed = new StringWriter();
				Console.SetOut(printed);
				try
				{
					app.Click("Map");
				}
				finally
				{
					Console.SetOut(console);
				}
				Assert.Equal("Map 1500 Bayshore Highway Burlingame, CA 94010 (US)", printed.ToString().Trim());
				// Mapping leaves the channel on PageOne.
				Assert.Equal(MainForm.ViewTypes.PageOne, app.View);
			});
		}

		[Fact]
		public void MapIsOfferedOnlyWhenTheShellCanMap()
		{
			App.Run(delegate (App app)
			{
				Search(app, "SFO");
				// Clearing the common service after the search but before opening the hotel
				// disables the Map menu item, and makes the command bar refuse command 10.
				Utility.CommonService = null;
				Open(app, 0);
				Assert.False(app.Get<MenuItem>("menu_HotelInfo_Map").Enabled);
				Assert.False(app.Get<TuxedoCommandBar>("CommandBar").PerformClick(10));
			});
		}

		[Fact]
		public void Step1CountryDefaultsToTheSettingsCountry()
		{
			App.Run(delegate (App app)
			{
				app.Entry("HOTELS");
				// The before action below runs in the App constructor ahead of Start, so the form
				// starts with Canada as its country.
				Assert.Equal("Canada", app.Field("rfHotelSearchCountry").StrFieldValue);
				Assert.Equal(5, app.Field("rfHotelSearchZip").LimitText);
				// In Canada a city alone is refused.
				Step1(app, string.Empty, "Toronto", country: null);
				Assert.Equal(MainForm.ViewTypes.HotelSearch, app.View);
			}, true, delegate ()
			{
				ExpressSettings.Country = "CA";
				foreach (string country in new string[] { "US|United States", "CA|Canada" })
				{
					CountryItem item = new CountryItem();
					item.Code = country.Split('|')[0];
					item.Name = country.Split('|')[1];
					TravelSettings.Instance.Countries.Add(item);
				}
			});
		}

		/// <summary>
		/// Each row expects one dialog when the step is refused, and one history entry when it is
		/// accepted. For example, a US city needs a state or a zip, a UK city alone is enough, and
		/// a three-letter address alone is enough.
		/// </summary>
		[Theory]
		[InlineData("", "San Francisco", null, "", "United States", false)]
		[InlineData("", "San Francisco", "California", "", "United States", true)]
		[InlineData("", "", null, "94108", "United States", true)]
		[InlineData("", "Toronto", null, "", "Canada", false)]
		[InlineData("", "London", null, "", "United Kingdom", true)]
		[InlineData("", "", null, "", "United Kingdom", false)]
		[InlineData("SFO", "", null, "", "United States", true)]
		public void Step1AsksForEnoughToSearchOnByCountry(string address, string city, string state, string zip, string country, bool next)
		{
			App.Run(delegate (App app)
			{
				Step1(app, address, city, state, zip, country);
				Assert.Equal(next ? MainForm.ViewTypes.HotelOptions : MainForm.ViewTypes.HotelSearch, app.View);
				Assert.Equal(next ? 0 : 1, app.Dialogs.Count);
				Assert.Equal(next ? 1 : 0, ((RenderedFieldList)app.Field("rfHotelSearchAddress")).History.Count);
			});
		}

		[Theory]
		[InlineData("United States", false, 5)]
		[InlineData("United Kingdom", false, 12)]
		[InlineData("United States", true, 12)]
		public void ZipFieldFollowsTheCountry(string country, bool alphaNumeric, int limit)
		{
			App.Run(delegate (App app)
			{
				// The setting is changed before the entry opens so the country change below
				// applies it.
				ExpressSettings.AllowAlphaNumericPostalCodes = alphaNumeric;
				app.Entry("HOTELS");
				app.Field("rfHotelSearchZip").StrFieldValue = "W2 3RX";
				app.Choose("rcHotelSearch", "rfHotelSearchCountry", country);
				RenderedField zip = app.Field("rfHotelSearchZip");
				Assert.Equal(limit, zip.LimitText);
				Assert.Equal(limit == 5, zip.Numeric);
				// For a US country without alphanumeric codes, the zip becomes numeric with a
				// limit of 5 and loses "W2 3RX"; otherwise it is 12-character text and keeps it.
				Assert.Equal(limit == 5 ? string.Empty : "W2 3RX", zip.StrFieldValue);
			});
		}

		/// <summary>
		/// "SFO" has three letters, so it searches by airport and sends no city even though Paris
		/// is given. Any other address searches by address and sends the city; the country sent is
		/// US in both rows.
		/// </summary>
		[Theory]
		[InlineData("SFO", "Paris", HotelSearchProxyServer.SearchMode.ByAirport, 6)]
		[InlineData("Market St", "San Francisco", HotelSearchProxyServer.SearchMode.ByAddress, 5)]
		public void ThreeLettersSearchByAirportAnythingElseByAddress(string address, string city, HotelSearchProxyServer.SearchMode mode, int found)
		{
			App.Run(delegate (App app)
			{
				Step1(app, address, city, "California");
				app.Click(Strings.Search);
				// The proxy is taken before WaitRequest because ProxyControl is cleared when the
				// request ends.
				HotelSearchProxyServer proxy = (HotelSearchProxyServer)app.Form.ProxyControl.ProxyServer;
				app.WaitRequest();
				Assert.Equal(mode, proxy.Mode);
				Assert.Equal(mode == HotelSearchProxyServer.SearchMode.ByAirport ? address : string.Empty, proxy.Airport);
				Assert.Equal(mode == HotelSearchProxyServer.SearchMode.ByAddress ? city : string.Empty, proxy.City);
				Assert.Equal("US", proxy.Country);
				Assert.Equal(found, app.Get<List<HotelItem>>("HotelSearchResults").Count);
			});
		}

		/// <summary>
		/// Index 0 sends nothing. For example, price 1 sends "250," with no upper bound, price 5
		/// sends "0,50", rating 1 sends "5", and the fitness and pool boxes send "2,5".
		/// </summary>
		[Theory]
		[InlineData(1, 0, "", "250,", "", "")]
		[InlineData(5, 0, "", "0,50", "", "")]
		[InlineData(0, 1, "", "", "5", "")]
		[InlineData(0, 0, "rfHotelOptionsFitCtr,rfHotelOptionsPool", "", "", "2,5")]
		public void OptionsMapToTheRequest(int price, int rating, string amenities, string sentPrice, string sentRating, string sentAmenities)
		{
			App.Run(delegate (App app)
			{
				Step1(app, "SFO");
				ChooseIndex(app, "rfHotelOptionsPrice", price);
				ChooseIndex(app, "rfHotelOptionsRating", rating);
				foreach (string box in amenities.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
				{
					app.Get<RenderedCheckBox>(box).IntFieldValue = 1;
				}
				app.CommandBar(7);
				HotelSearchProxyServer proxy = (HotelSearchProxyServer)app.Form.ProxyControl.ProxyServer;
				app.WaitRequest();
				Assert.Equal(sentPrice, proxy.Price);
				Assert.Equal(sentRating, proxy.Rating);
				Assert.Equal(sentAmenities, proxy.Amenities);
			});
		}

		static void ChooseIndex(App app, string field, int index)
		{
			RenderedControl rc = app.Get<RenderedControl>("rcHotelOptions");
			((ComboBox)rc.EditField(app.Field(field))).SelectedIndex = index;
			rc.EndEditMode();
		}

		[Theory]
		[InlineData("XYZ", "", "Unknown airport XYZ")]
		[InlineData("", "Nowhere", null)]
		public void SearchErrorsAndEmptyResultsAreShown(string address, string city, string message)
		{
			App.Run(delegate (App app)
			{
				Step1(app, address, city, "California");
				app.Click(Strings.Search);
				app.WaitRequest();
				// The dialog can come after the request ends, so the test waits for it separately.
				app.WaitDialogs(1);
				Assert.Equal(MainForm.ViewTypes.HotelOptions, app.View);
				// "XYZ" brings back the server's error text, while "Nowhere" finds nothing and
				// shows NoHotelsMsg; both stay on the options view.
				Assert.Contains(message ?? Strings.NoHotelsMsg, app.Dialogs[0]);
			});
		}

		[Fact]
		public void ViewingAHotelAgainMovesItFirstWithoutADuplicate()
		{
			App.Run(delegate (App app)
			{
				Search(app, "SFO");
				Open(app, 0);
				app.Click("Back");
				Open(app, 1);
				app.Click("Back");
				Open(app, 0);
				// Result 0 is H105 and result 1 is H103, so the sequence opened 0, then 1, then 0
				// leaves H105 first and lists it only once.
				Assert.Equal("H105,H103", Ids(TravelSettings.Instance.RecentHotels));
			});
		}

		/// <summary>
		/// The shortened text drops empty parts, and drops the US country code while keeping others
		/// such as GB.
		/// </summary>
		[Theory]
		[InlineData("SFO, , , , US", "SFO")]
		[InlineData(", London, , , GB", "London, GB")]
		[InlineData("1 Main St, San Francisco, CA, 94108, US", "1 Main St, San Francisco, CA, 94108")]
		public void HistoryShowsTheSearchKeyShortened(string key, string shown)
		{
			App.Run(delegate (App app)
			{
				RenderedListHistoryTextEventArgs e = new RenderedListHistoryTextEventArgs(key);
				// The form's private history-text handler is called through reflection, with the
				// address field as sender.
				app.Call("rfHotelSearchAddress_RenderedListHistoryText", app.Field("rfHotelSearchAddress"), e);
				Assert.Equal(shown, e.HistoryItem);
			});
		}
	}
}
