/*
 * Tests the travel phone-number lists, the currency converter and the live-travel entry through
 * App.Run. Dialing is checked through device log lines. Tracked saves the channel-management
 * counters and returns the saved file's lines. Result reads a converter result line from its
 * rsCurrencyValue static.
 */
using System.Drawing;
using System.IO;

using PEXShared.Controls;
using PEXShared.Controls.DataEntry;
using PEXShared.Data;
using PEXShared.Handler_Support;
using PEXShared.Miscellaneous;
using Travel.Data;
using Travel.Forms;
using Xunit;

namespace Travel.Tests
{
	public class LinksConverterLiveTests
	{
		static string[] Tracked()
		{
			// The counters are saved first so the file includes the clicks just made.
			ChannelManagement.SaveToCache();
			return File.ReadAllLines(Path.Combine(Configuration.DataPath, "ChannelManagement"));
		}

		static string Result(App app, int line)
		{
			return app.Get<RenderedStatic>("rsCurrencyValue" + line).StrText;
		}

		#region Travel phone numbers
		[Fact]
		public void NumbersOpenACategoryAndDialItsCompanies()
		{
			App.Run(delegate (App app)
			{
				app.Entry("NUMBERS");
				Assert.Equal(MainForm.ViewTypes.TravelLinksTop, app.View);
				// There are five categories; category 1 lists two companies, and tapping company 1
				// dials it.
				Assert.Equal(5, app.Get<BaseListHandler>("LinksHandler").GetNumItems());
				app.Select("rlLinks", "LinksHandler", 1);
				Assert.Equal(MainForm.ViewTypes.TravelLinksList, app.View);
				BaseListHandler companies = app.Get<BaseListHandler>("SubLinksHandler");
				Assert.Equal(2, companies.GetNumItems());
				app.Select("rlSubLinks", "SubLinksHandler", 1);
				Assert.True(App.Logged("Dial 1-800-555-0122"));
				companies.SetSelectedIndex(0);
				// Command 6 dials the company at the handler's selected index, here 0.
				app.CommandBar(6);
				Assert.True(App.Logged("Dial 1-800-555-0121"));
				// Each company that was dialed appears in the saved counters with a count of one.
				Assert.Contains("TRAVEL/OPEN_PH202=1", Tracked());
				Assert.Contains("TRAVEL/OPEN_PH201=1", Tracked());
			});
		}

		[Fact]
		public void SelectInTheMenuOpensTheSelectedCategory()
		{
			App.Run(delegate (App app)
			{
				app.Entry("NUMBERS");
				// The Select menu item opens the category at the handler's selected index, as a
				// tap does.
				app.Get<BaseListHandler>("LinksHandler").SetSelectedIndex(4);
				app.Click(Strings.Select);
				Assert.Equal(MainForm.ViewTypes.TravelLinksList, app.View);
				Assert.Equal("Seabright Cruises", ((TravelLinkItem)app.Get<BaseListHandler>("SubLinksHandler").GetSelectedItem()).Company);
				app.Click("Call");
				Assert.True(App.Logged("Dial 1-800-555-0151"));
			});
		}
		#endregion

		#region Currency converter
		[Fact]
		public void ConverterOpensOnUsdToEuroAndConvertsBothWays()
		{
			App.Run(delegate (App app)
			{
				app.Restart();
				app.Entry("CONVERTER");
				Assert.Equal(MainForm.ViewTypes.CurrencyConverter, app.View);
				Assert.Equal("US Dollar, USD", app.Field("rfCurrencyFrom").StrFieldValue);
				Assert.Equal("Euro, EUR", app.Field("rfCurrencyTo").StrFieldValue);
				Assert.Equal("100", app.Field("rfCurrencyAmount").StrFieldValue);
				Assert.True(app.Field("rfCurrencyAmount").Numeric);
				// 100 USD gives 92.0000 EUR, so the rate is 0.92; the second line converts the
				// same amount the other way.
				Assert.Equal("100 USD = 92.0000 EUR", Result(app, 1));
				// 100 / 0.92 in the converter's float arithmetic
				Assert.Equal("100 EUR = 108.6956 USD", Result(app, 2));
				RenderedControl rc = app.Get<RenderedControl>("rcConvert");
				ExpressComboBox combo = (ExpressComboBox)rc.EditField(app.Field("rfCurrencyTo"));
				// The combo's header rows sit at 0 and 6, so the Euro row at index 2 lies inside
				// the most-common group.
				Assert.Equal(12, combo.Items.Count);
				Assert.Equal(Strings.MostCommon, combo.Items[0]);
				Assert.Equal(Strings.Complete, combo.Items[6]);
				Assert.Equal(2, combo.SelectedIndex);
				rc.EndEditMode();
				app.Choose("rcConvert", "rfCurrencyTo", "Japanese Yen, JPY");
				app.Field("rfCurrencyAmount").StrFieldValue = "2.5";
				app.Click(Strings.Convert);
				// 378 / 2.5 = 151.2 JPY per USD, so the reverse line is 2.5 / 151.2 = 0.016534,
				// shown as 0.0165.
				Assert.Equal("2.5 USD = 378.0000 JPY", Result(app, 1));
				Assert.Equal("2.5 JPY = 0.0165 USD", Result(app, 2));
				app.Field("rfCurrencyAmount").StrFieldValue = string.Empty;
				app.Click(Strings.Convert);
				// An empty amount clears both result lines.
				Assert.Equal(string.Empty, Result(app, 1) + Result(app, 2));
			});
		}

		[Theory]
		[InlineData("MostCommon", 5, "Swiss Franc, CHF")]
		[InlineData("Complete", 5, "Swiss Franc, CHF")]
		[InlineData("Mexican Peso, MXN", 7, "Mexican Peso, MXN")]
		[InlineData("British Pound, GBP", 2, "British Pound, GBP")]
		public void ConverterCombosKeepTheirHeaderRowsOutOfTheChoice(string choice, int index, string text)
		{
			App.Run(delegate (App app)
			{
				app.Entry("CONVERTER");
				RenderedField from = app.Field("rfCurrencyFrom");
				app.Choose("rcConvert", "rfCurrencyFrom", "Swiss Franc, CHF");
				// The field stores 5 for the franc, although the combo shows it at row 7.
				Assert.Equal(5, from.IntFieldValue);
				// Opened again, the combo shows the choice on its row after the "complete" header.
				RenderedControl rc = app.Get<RenderedControl>("rcConvert");
				Assert.Equal(7, ((ExpressComboBox)rc.EditField(from)).SelectedIndex);
				rc.EndEditMode();
				app.Choose("rcConvert", "rfCurrencyFrom", choice == "MostCommon" ? Strings.MostCommon : choice == "Complete" ? Strings.Complete : choice);
				// Choosing either header row keeps the previous choice, 5; a real currency takes
				// its own value.
				Assert.Equal(index, from.IntFieldValue);
				Assert.Equal(text, from.StrFieldValue);
				app.CommandBar(14);
				// The first result line starts with the amount and the last three letters of the
				// chosen text, its code.
				Assert.StartsWith("100 " + text.Substring(text.Length - 3) + " = ", Result(app, 1));
			});
		}
		#endregion

		#region Live travel
		[Fact]
		public void LiveTravelInformationShowsTheOfferThenMoreInfoAndCalls()
		{
			App.Run(delegate (App app)
			{
				// The default live-travel item uses the Information action.
				Assert.Equal(CallNowItem.ActionType.Information, TravelSettings.Instance.LiveTravel[0].Action);
				app.Entry("LIVETRAVEL");
				Assert.Equal(MainForm.ViewTypes.LiveAssist, app.View);
				AdInfoControl live = app.Get<AdInfoControl>("ctlLiveAssist");
				Assert.True(live.Visible);
				using (Bitmap shot = new Bitmap(live.Width, live.Height))
				{
					live.DrawToBitmap(shot, new Rectangle(0, 0, live.Width, live.Height));
					// The pixel halfway across and 28 pixels down is checked to show that the
					// offer is actually drawn, not only marked visible.
					Assert.Equal(Color.FromArgb(200, 30, 40).ToArgb(), shot.GetPixel(live.Width / 2, 28).ToArgb());
				}
				app.CommandBar(15);
				Assert.Equal(MainForm.ViewTypes.LiveAssistInfo, app.View);
				app.Click("Call");
				Assert.True(App.Logged("Dial 1-800-555-0177"));
			});
		}

		[Theory]
		[InlineData(CallNowItem.ActionType.Call, true)]
		[InlineData(CallNowItem.ActionType.PhoneNumber, false)]
		public void LiveTravelEntryDialsACallAndIgnoresOtherActions(CallNowItem.ActionType action, bool dials)
		{
			App.Run(delegate (App app)
			{
				// The action is changed before the entry opens. A Call action dials straight from
				// the entry list and stays on ENTRY, while PhoneNumber neither dials nor changes
				// view.
				TravelSettings.Instance.LiveTravel[0].Action = action;
				app.Entry("LIVETRAVEL");
				Assert.Equal(MainForm.ViewTypes.ENTRY, app.View);
				Assert.Equal(dials, App.Logged("Dial 1-800-555-0177"));
			});
		}
		#endregion
	}
}
