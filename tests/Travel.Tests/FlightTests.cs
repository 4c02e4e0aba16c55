/*
 * Drives the flight schedule and flight status screens of the main form through the App harness,
 * then checks the view, the loaded results and the request the form sent. Search captures the
 * outgoing FlightSearchProxyServer by hooking the form's ControlAdded event around the Search
 * click, so tests can assert on mode, airline, number and date. Shown turns a Strings property
 * name into its text before matching dialogs, so InlineData can give either a message key or
 * literal text. The status tests mark FLIGHT as paid first, since the unpaid path stops at a
 * purchase prompt. The last test builds a FlightInfoControl directly, with no form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using PEXShared.Controls;
using PEXShared.Controls.DataEntry;
using PEXShared.Data;
using Travel.Controls;
using Travel.Data;
using Travel.Forms;
using Travel.Server;
using Xunit;

namespace Travel.Tests
{
	public class FlightTests
	{
		/// <summary>
		/// Uses the current culture's short date pattern and is computed once, when the class is
		/// first used.
		/// </summary>
		static readonly string Tomorrow = string.Format("{0:d}", DateTime.Today.AddDays(1));

		/// <summary>
		/// True when a dialog showed this text, or the text of the Strings property of this name.
		/// </summary>
		static bool Shown(App app, string text)
		{
			// Reflection looks for a static property with this name on Strings; when one exists
			// its value replaces the argument. For example "EnterLocationMsg" becomes that
			// message's text, while text with no matching property is matched as given.
			System.Reflection.PropertyInfo key = typeof(Strings).GetProperty(text);
			text = key != null ? (string)key.GetValue(null) : text;
			foreach (string d in app.Dialogs)
			{
				// Each recorded dialog is one '|'-joined string, and the text must equal a whole
				// part, not just a substring of one.
				if (Array.IndexOf(d.Split('|'), text) >= 0)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Clicks Search and returns the flight search the form sent (null when it sent none).
		/// </summary>
		static FlightSearchProxyServer Search(App app)
		{
			FlightSearchProxyServer sent = null;
			// The sent == null check keeps the first progress control added during the click;
			// later additions are ignored.
			ControlEventHandler added = delegate (object s, ControlEventArgs e)
			{
				ProxyServerProgressControl p = e.Control as ProxyServerProgressControl;
				if (p != null && sent == null)
				{
					sent = p.ProxyServer as FlightSearchProxyServer;
				}
			};
			app.Form.ControlAdded += added;
			app.Click("Search");
			// The handler is removed right after the click so later requests cannot replace the
			// captured one. sent stays null when the form refused the search before adding a
			// progress control, and WaitRequest lets any request finish before the caller checks
			// the view.
			app.Form.ControlAdded -= added;
			app.WaitRequest();
			return sent;
		}

		/// <summary>
		/// Carrier code plus number for each flight, in list order, for example "WP101 WP105", so
		/// one string assertion checks both the set of flights and their order.
		/// </summary>
		static string Numbers(List<FlightItem> flights)
		{
			List<string> n = new List<string>();
			foreach (FlightItem f in flights)
			{
				n.Add(f.CarrierCode + f.FlightNumber);
			}
			return string.Join(" ", n.ToArray());
		}

		static void Route(App app, string screen, string from, string to)
		{
			// Field names are built as "rf" + screen + "From"/"To"; for example, screen
			// "FlightStatus" gives rfFlightStatusFrom.
			app.Field("rf" + screen + "From").StrFieldValue = from;
			app.Field("rf" + screen + "To").StrFieldValue = to;
		}

		static FlightInfoControl Info(App app)
		{
			return app.Get<FlightInfoControl>("ctlFlightInfo");
		}

		static void Key(App app, Keys key)
		{
			// Calls the form's MainForm_KeyDown handler by name through the harness, with the form
			// as sender, instead of sending a real key press.
			app.Call("MainForm_KeyDown", app.Form, new KeyEventArgs(key));
		}

		static void Paint(Control c)
		{
			// Renders the control into a 240 by 400 bitmap that is then thrown away, so that any
			// exception raised while painting fails the test.
			using (Bitmap b = new Bitmap(240, 400))
			{
				c.DrawToBitmap(b, new Rectangle(0, 0, 240, 400));
			}
		}

		[Fact]
		public void ScheduleSearchOpensSortedResultsAndAFlight()
		{
			App.Run(delegate (App app)
			{
				app.Entry("SCHEDULES");
				Assert.Equal(MainForm.ViewTypes.FlightScheduleSearch, app.View);
				Route(app, "FlightSearch", "SFO", "JFK");
				app.Field("rfFlightSearchDate").StrFieldValue = Tomorrow;
				Search(app);
				Assert.Equal(MainForm.ViewTypes.FlightResults, app.View);
				List<FlightItem> results = app.Get<List<FlightItem>>("FlightSearchResults");
				// Expected order of the default sort for this route.
				Assert.Equal("WP101 WP105 CJ210 ZB330 MR400", Numbers(results));
				Assert.Equal(DateTime.Today.AddDays(1), results[0].DepartureDateTime.Date);
				object handler = app.Get<object>("FlightResultsHandler");
				// FormatTimes is a private instance method, so it is reached through reflection.
				// results[3] arrives on a later day and ends in "(+1)", while results[0] shows no
				// day marker at all.
				MethodInfo times = handler.GetType().GetMethod("FormatTimes", BindingFlags.NonPublic | BindingFlags.Instance);
				Assert.EndsWith("(+1)", (string)times.Invoke(handler, new object[] { results[3] }));
				Assert.DoesNotContain("(", (string)times.Invoke(handler, new object[] { results[0] }));
				// Choosing row 2 opens the info view on that same FlightItem object. A schedule
				// search leaves ShowStatus off, and command bar 3 goes back to the results.
				app.Select("rlFlightResults", "FlightResultsHandler", 2);
				Assert.Equal(MainForm.ViewTypes.FlightInfo, app.View);
				Assert.Same(results[2], Info(app).Flight);
				Assert.False(Info(app).ShowStatus);
				app.CommandBar(3);
				Assert.Equal(MainForm.ViewTypes.FlightResults, app.View);
			});
		}

		/// <summary>
		/// count -1 means the form refuses the search and sends nothing, 0 means a request went out
		/// but the search screen stays, 1 opens the flight info directly, and more than 1 opens the
		/// results list. For example, the SEA to DEN row expects one flight, so it lands on
		/// FlightInfo.
		/// </summary>
		[Theory]
		[InlineData("", "JFK", null, null, false, "EnterLocationMsg", -1)]
		[InlineData("SFO", "JFK", "someday", null, false, "EnterDateMsg", -1)]
		[InlineData("SFO", "JFK", null, null, true, null, 4)]
		[InlineData("SFO", "JFK", null, "Westpoint Air", false, null, 2)]
		[InlineData("SEA", "DEN", null, null, false, null, 1)]
		[InlineData("BOS", "SEA", null, null, false, "NoFlightsMsg", 0)]
		[InlineData("SFO", "Atlantis", null, null, false, "Unknown airport or city Atlantis", 0)]
		public void ScheduleSearchChecksItsFieldsAndEachOutcome(string from, string to, string date, string airline, bool direct, string message, int count)
		{
			App.Run(delegate (App app)
			{
				app.Entry("SCHEDULES");
				Route(app, "FlightSearch", from, to);
				app.Field("rfFlightSearchDate").StrFieldValue = date ?? Tomorrow;
				// The direct-only option is a RenderedButton, and IntFieldValue 1 turns it on.
				app.Get<RenderedButton>("rfFlightSearchDirect").IntFieldValue = direct ? 1 : 0;
				if (airline != null)
				{
					app.Choose("rcFlightSearch", "rfFlightSearchAirline", airline);
				}
				FlightSearchProxyServer sent = Search(app);
				// A request is expected exactly when count is not -1.
				Assert.Equal(count >= 0, sent != null);
				if (message != null)
				{
					Assert.True(Shown(app, message), string.Join(" / ", app.Dialogs.ToArray()));
				}
				// Picks the expected view from count with the same rule described above the
				// theory.
				Assert.Equal(count > 1 ? MainForm.ViewTypes.FlightResults : count == 1 ? MainForm.ViewTypes.FlightInfo : MainForm.ViewTypes.FlightScheduleSearch, app.View);
				if (count > 1)
				{
					Assert.Equal(count, app.Get<List<FlightItem>>("FlightSearchResults").Count);
				}
			});
		}

		[Theory]
		[InlineData(0, "WP101 WP105 CJ210 ZB330 MR400")]
		[InlineData(1, "CJ210 MR400 WP101 WP105 ZB330")]
		[InlineData(2, "MR400 WP101 CJ210 WP105 ZB330")]
		[InlineData(3, "WP101 MR400 CJ210 WP105 ZB330")]
		[InlineData(4, "WP101 WP105 CJ210 ZB330 MR400")]
		public void SortFieldOrdersTheResults(int sort, string order)
		{
			// The texts are in sort-field index order, so texts[sort] selects sort value sort.
			string[] texts = { Strings.Duration, Strings.Airline, Strings.DepartureTime, Strings.ArrivalTime, Strings.Stops };
			App.Run(delegate (App app)
			{
				app.Entry("SCHEDULES");
				Route(app, "FlightSearch", "SFO", "JFK");
				Search(app);
				// A different option is chosen first, for example texts[2] when sort is 0, so the
				// second choice is a real change that must reorder the list. With this data
				// Duration and Stops give the same order.
				app.Choose("rcFlightResults", "rfFlightResultsSortOrder", texts[(sort + 2) % 5]);
				app.Choose("rcFlightResults", "rfFlightResultsSortOrder", texts[sort]);
				Assert.Equal(order, Numbers(app.Get<List<FlightItem>>("FlightSearchResults")));
				Assert.Equal(sort, app.Field("rfFlightResultsSortOrder").IntFieldValue);
			});
		}

		[Theory]
		[InlineData("SCHEDULES", "FlightSearch")]
		[InlineData("STATUS", "FlightStatus")]
		public void AirportPickerAsksDepartureThenArrivalAndSearchesAgain(string entry, string screen)
		{
			App.Run(delegate (App app)
			{
				// Marks FLIGHT as paid so the STATUS entry opens its search screen instead of the
				// purchase prompt.
				Device.Store.SetPaid("FLIGHT", true);
				app.Entry(entry);
				// "New York" matches more than one airport, so the search opens the airport picker
				// and asks for the arrival airport.
				Route(app, screen, "SFO", "New York");
				Search(app);
				Assert.Equal(MainForm.ViewTypes.FlightAirport, app.View);
				RenderedStatic header = app.Get<RenderedStatic>("rsFlightAirportHeader");
				Assert.Equal(Strings.SelectArrivalAirport, header.StrText);
				// Back leaves the picker without touching From.
				app.CommandBar(3);
				Assert.NotEqual(MainForm.ViewTypes.FlightAirport, app.View);
				Assert.Equal("SFO", app.Field("rf" + screen + "From").StrFieldValue);

				// Both ends now need choosing, so the picker asks for the departure first. Picking
				// row 0 fills From with ORD and moves on to the arrival question, and the second
				// pick fills To and runs the search again.
				Route(app, screen, "Chicago", "New York");
				Search(app);
				Assert.Equal(Strings.SelectDepartureAirport, header.StrText);
				app.Select("rlFlightAirport", "FlightAirportHandler", 0);
				Assert.Equal(MainForm.ViewTypes.FlightAirport, app.View);
				Assert.Equal(Strings.SelectArrivalAirport, header.StrText);
				Assert.Equal("ORD", app.Field("rf" + screen + "From").StrFieldValue);
				app.Select("rlFlightAirport", "FlightAirportHandler", 0);
				app.WaitRequest();
				Assert.Equal("JFK", app.Field("rf" + screen + "To").StrFieldValue);
				Assert.Equal(MainForm.ViewTypes.FlightResults, app.View);
				Assert.Equal("CJ440 MR410 MR415", Numbers(app.Get<List<FlightItem>>("FlightSearchResults")));
				// Back from the results returns to the search screen of the entry the test started
				// from.
				app.CommandBar(3);
				Assert.Equal(entry == "STATUS" ? MainForm.ViewTypes.FlightStatusSearch : MainForm.ViewTypes.FlightScheduleSearch, app.View);
			});
		}

		[Fact]
		public void FlightInfoMovesBetweenLegsAndItsStatusIsBehindThePurchase()
		{
			App.Run(delegate (App app)
			{
				app.Entry("SCHEDULES");
				Route(app, "FlightSearch", "SFO", "JFK");
				app.Field("rfFlightSearchDate").StrFieldValue = Tomorrow;
				Search(app);
				// Row 4 is the flight with more than one leg. It opens on leg 0, the Right key
				// moves to leg 1, which departs from ORD, and Left moves back.
				app.Select("rlFlightResults", "FlightResultsHandler", 4);
				FlightInfoControl info = Info(app);
				Assert.Equal("MR400", info.Flight.CarrierCode + info.Flight.FlightNumber);
				Assert.Equal(0, info.Leg);
				Paint(info);
				Key(app, Keys.Right);
				Assert.Equal(1, info.Leg);
				Assert.Equal("ORD", info.Flight.Legs[info.Leg].DepartureAirportCode);
				Paint(info);
				Key(app, Keys.Left);
				Assert.Equal(0, info.Leg);

				// While unpaid, command bar 8 only shows the purchase prompt: no request starts
				// and the leg has no status.
				app.CommandBar(8);
				Assert.True(Shown(app, SharedStrings.PurchaseRequiredMsg));
				Assert.Null(app.Form.ProxyControl);
				Assert.Null(info.Flight.Legs[0].Status);

				Device.Store.SetPaid("FLIGHT", true);
				// After paying, Status loads leg 0's status and adds an Update menu. Moving to
				// another leg while status is shown fetches that leg's status too, hence the
				// second WaitRequest.
				app.Click(Strings.Status);
				app.WaitRequest();
				Assert.True(info.ShowStatus);
				Assert.Equal("F12", info.Flight.Legs[0].Status.DepartGate);
				Assert.True(app.HasMenu("Update"));
				Key(app, Keys.Right);
				app.WaitRequest();
				Assert.Equal("C20", info.Flight.Legs[1].Status.DepartGate);
				Paint(info);
			});
		}

		[Fact]
		public void StatusUnpaidOffersThePurchaseAndStaysOnTheEntryList()
		{
			App.Run(delegate (App app)
			{
				// Yes accepts the purchase prompt, and the queued answer handles the purchase form
				// that follows.
				app.Answer(DialogResult.Yes);
				app.Answers.Enqueue(delegate (Form f)
				{
					// Buy, once this answer is done; the form stays open until then
					f.BeginInvoke(new MethodInvoker(f.AcceptButton.PerformClick));
					return DialogResult.None;
				});
				// The purchase is refused, so both messages appear, the refusal is logged, and the
				// view stays on the entry list.
				app.Entry("STATUS");
				Assert.True(Shown(app, SharedStrings.PurchaseRequiredMsg));
				Assert.True(Shown(app, SharedStrings.PurchaseRefusedMsg));
				Assert.True(App.Logged("Purchase FLIGHT refused"));
				Assert.Equal(MainForm.ViewTypes.ENTRY, app.View);
			});
		}

		[Fact]
		public void StatusSearchByFlightNumberShowsTheStatus()
		{
			App.Run(delegate (App app)
			{
				Device.Store.SetPaid("FLIGHT", true);
				app.Entry("STATUS");
				Assert.Equal(MainForm.ViewTypes.FlightStatusSearch, app.View);
				app.Field("rfFlightStatusNum").StrFieldValue = "CJ210";
				// The date option's text is TomorrowFormat filled with tomorrow's short date,
				// matching the choice the form lists.
				app.Choose("rcFlightStatusSearch", "rfFlightStatusDate", string.Format(Strings.TomorrowFormat, DateTime.Today.AddDays(1).ToShortDateString()));
				Search(app);
				Assert.Equal(MainForm.ViewTypes.FlightInfo, app.View);
				FlightInfoControl info = Info(app);
				Assert.True(info.ShowStatus);
				FlightStatus status = info.Flight.Legs[0].Status;
				Assert.Equal("D11", status.DepartGate);
				Assert.Equal("Delayed", status.DepartStatusMsg);
				// The status for this flight is delayed, with an actual departure 40 minutes after
				// the scheduled time.
				Assert.Equal(info.Flight.Legs[0].DepartureDateTime.AddMinutes(40), status.DepartActual);
				Assert.Equal("2", status.BaggageClaim);
				// A successful search adds the number to the field's history.
				Assert.Equal(new string[] { "CJ210" }, app.Get<RenderedFieldList>("rfFlightStatusNum").History.ToArray());
				Paint(info);
				// Update fetches a new FlightStatus object rather than changing the existing one,
				// and the new one carries the arrival gate C3.
				app.Click("Update");
				app.WaitRequest();
				Assert.NotSame(status, info.Flight.Legs[0].Status);
				Assert.Equal("C3", info.Flight.Legs[0].Status.ArrivalGate);
			});
		}

		/// <summary>
		/// "CJ210" splits into code CJ and number 210. A bare "210" takes the chosen airline's
		/// code, or is refused with SelectAirlineMsg when no airline is chosen. "CJ21000" and
		/// "21000" are refused, and an empty number with no route asks for a number or location.
		/// "XX123" is sent and the reply reports the unknown airline.
		/// </summary>
		[Theory]
		[InlineData("CJ210", null, null, "CJ", "210")]
		[InlineData("210", "Coastjet", null, "CJ", "210")]
		[InlineData("210", null, "SelectAirlineMsg", null, null)]
		[InlineData("CJ21000", null, "SelectAirlineMsg", null, null)]
		[InlineData("21000", "Coastjet", "EnterFlightNumberMsg", null, null)]
		[InlineData("", null, "EnterFlightNumberLocationMsg", null, null)]
		[InlineData("XX123", null, "Unknown airline XX", "XX", "123")]
		public void StatusSearchSplitsTheFlightNumber(string number, string airline, string message, string code, string sentNumber)
		{
			App.Run(delegate (App app)
			{
				Device.Store.SetPaid("FLIGHT", true);
				app.Entry("STATUS");
				app.Field("rfFlightStatusNum").StrFieldValue = number;
				if (airline != null)
				{
					app.Choose("rcFlightStatusSearch", "rfFlightStatusAirline", airline);
				}
				FlightSearchProxyServer sent = Search(app);
				// A request goes out exactly when the row expects a code.
				Assert.Equal(code != null, sent != null);
				if (sent != null)
				{
					Assert.Equal(FlightSearchProxyServer.SearchMode.ByFlight, sent.Mode);
					Assert.Equal(code + "/" + sentNumber, sent.Airline + "/" + sent.FlightNum);
				}
				if (message != null)
				{
					Assert.True(Shown(app, message), string.Join(" / ", app.Dialogs.ToArray()));
					Assert.Equal(MainForm.ViewTypes.FlightStatusSearch, app.View);
				}
			});
		}

		[Theory]
		[InlineData("", 0, 1, 1, 3)]
		[InlineData("", 0, 2, 0, 5)]
		[InlineData("", 3, 0, 1, 1)]
		[InlineData("CJ210", 0, 1, 1, 1)]
		public void StatusSearchSendsTheRouteOrFlightWithDayAndTime(string number, int airline, int day, int time, int count)
		{
			// day indexes today, tomorrow and yesterday, as offsets 0, 1 and -1 and as the
			// matching date option formats.
			DateTime date = DateTime.Today.AddDays(new int[] { 0, 1, -1 }[day]);
			string[] days = { Strings.TodayFormat, Strings.TomorrowFormat, Strings.YesterdayFormat };
			string[] times = { Strings.Any, Strings.Morning, Strings.Noon, Strings.Afternoon, Strings.Evening };
			App.Run(delegate (App app)
			{
				Device.Store.SetPaid("FLIGHT", true);
				app.Entry("STATUS");
				Route(app, "FlightStatus", "SFO", "JFK");
				app.Field("rfFlightStatusNum").StrFieldValue = number;
				// Airline 0 is the Any option; otherwise Airlines[airline - 1] is chosen, so
				// airline 3 picks the third airline.
				app.Choose("rcFlightStatusSearch", "rfFlightStatusAirline", airline == 0 ? Strings.Any : TravelSettings.Instance.Airlines[airline - 1].Name);
				app.Choose("rcFlightStatusSearch", "rfFlightStatusDate", string.Format(days[day], date.ToShortDateString()));
				app.Choose("rcFlightStatusSearch", "rfFlightStatusTime", times[time]);
				FlightSearchProxyServer sent = Search(app);
				// An empty flight number makes this a route search from SFO to JFK; otherwise it
				// is a search by flight.
				bool route = number.Length == 0;
				Assert.Equal(route ? FlightSearchProxyServer.SearchMode.ByRoute : FlightSearchProxyServer.SearchMode.ByFlight, sent.Mode);
				Assert.Equal(route ? "SFO JFK" : "210", route ? sent.From + " " + sent.To : sent.FlightNum);
				// A route search with Any sends no airline, and a flight number with Any sends the
				// code taken from the number. The only row that names an airline expects MR.
				Assert.Equal(airline == 0 && route ? "" : airline == 0 ? "CJ" : "MR", sent.Airline);
				// The date is sent as yyyy-MM-dd. Only route searches with a time other than Any
				// add a comma and the lowercased time; for example, the first row sends tomorrow's
				// date followed by ",", then Strings.Morning in lower case.
				Assert.Equal(date.ToString("yyyy-MM-dd") + (route && time > 0 ? "," + times[time].ToLower() : ""), sent.Date);
				List<FlightItem> results = app.Get<List<FlightItem>>("FlightSearchResults");
				Assert.Equal(count, results.Count);
				Assert.Equal(date, results[0].DepartureDateTime.Date);
				// With several results the list is shown first, and Select opens the flight info
				// and loads its status.
				if (count > 1)
				{
					Assert.Equal(MainForm.ViewTypes.FlightResults, app.View);
					app.Click(Strings.Select);
					app.WaitRequest();
				}
				Assert.Equal(MainForm.ViewTypes.FlightInfo, app.View);
				Assert.True(Info(app).ShowStatus);
				Assert.NotNull(Info(app).Flight.Legs[Info(app).Leg].Status);
			});
		}

		[Theory]
		[InlineData("SCHEDULES", "FlightSearch")]
		[InlineData("STATUS", "FlightStatus")]
		public void SearchesKeepFieldHistoryAndTheMenuClearsOrRestoresIt(string entry, string screen)
		{
			App.Run(delegate (App app)
			{
				Device.Store.SetPaid("FLIGHT", true);
				app.Entry(entry);
				foreach (string to in new string[] { "BOS", "DEN" })
				{
					// SEA to BOS finds nothing and SEA to DEN finds one flight, so the second
					// search ends on the flight info view.
					Route(app, screen, "SEA", to);
					Search(app);
				}
				RenderedFieldList from = app.Get<RenderedFieldList>("rf" + screen + "From"), dest = app.Get<RenderedFieldList>("rf" + screen + "To");
				// History lists the newest entry first and keeps a repeated value only once.
				Assert.Equal(new string[] { "DEN", "BOS" }, dest.History.ToArray());
				Assert.Equal(new string[] { "SEA" }, from.History.ToArray());
				// Back leaves the flight info for the search screen, whose menu holds the clear
				// and restore items.
				app.CommandBar(3);
				app.Click("ClearEntries");
				Assert.Equal("", from.StrFieldValue + dest.StrFieldValue);
				app.Click("LastEntries");
				// LastEntries restores the values of the most recent search.
				Assert.Equal("SEA DEN", from.StrFieldValue + " " + dest.StrFieldValue);
				app.Click("ClearHistory");
				Assert.Empty(from.History);
				Assert.Empty(dest.History);
			});
		}

		/// <summary>
		/// Three legs of two hours with an hour between them: leg i departs at start + 3i hours. At
		/// -150 minutes, leg 0 landed 30 minutes ago and leg 1 leaves in 30, which gives leg 1. At
		/// -420, leg 2 is in the air, and at -600 every leg has landed, which still gives the last
		/// leg, 2.
		/// </summary>
		[Theory]
		[InlineData(60, 0)]
		[InlineData(-60, 0)]
		[InlineData(-150, 1)]
		[InlineData(-420, 2)]
		[InlineData(-600, 2)]
		public void FlightStartsOnTheLegThatMattersNow(int departsInMinutes, int leg)
		{
			// three legs of two hours with an hour between them
			DateTime start = DateTime.Now.AddMinutes(departsInMinutes);
			FlightItem flight = new FlightItem();
			for (int i = 0; i < 3; i++)
			{
				FlightLeg l = new FlightLeg();
				l.DepartureDateTime = start.AddHours(3 * i);
				l.ArrivalDateTime = l.DepartureDateTime.AddHours(2);
				flight.Legs.Add(l);
			}
			flight.DepartureDateTime = start;
			flight.ArrivalDateTime = flight.Legs[2].ArrivalDateTime;
			FlightInfoControl info = new FlightInfoControl();
			// Leg is set to 2 before Flight, so the rows expecting 0 show that assigning Flight
			// recomputes the leg rather than keeping the earlier value.
			info.Leg = 2;
			info.Flight = flight;
			Assert.Equal(leg, info.Leg);
		}
	}
}
