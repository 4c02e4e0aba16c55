/*
 * Builds every view of the travel screen once, when the form is created, and stacks them all in
 * the form's Controls. Search forms, lists and info panels fill the client area, while list
 * headers, the ad ticker, the command bar and an optional progress control dock to the edges. Each
 * view's events are wired to handlers on this form, and list controls get their list handler
 * objects. If the cached travel settings lack currency, country, airline or link-category data, a
 * system-data request is queued through a proxy progress control. The constructor ends by setting
 * up the title bar and pushing PageOne as the starting view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Timers;
using System.Windows.Forms;
using PEXShared;
using PEXShared.Controls;
using PEXShared.Controls.DataEntry;
using PEXShared.Data;
using PEXShared.Forms;
using PEXShared.Handler_Support;
using PEXShared.Interfaces;
using PEXShared.Miscellaneous;
using PEXShared.Server;
using PEXShared.Server.Supercall;
using Travel.Controls;
using Travel.Data;
using Travel.Forms;
using Travel.Handler_Support;

namespace Travel.Forms
{
	public partial class MainForm : BaseForm
	{
		// Controls
		private VerticalTickerControl AdsBanner = new VerticalTickerControl();
		/// <summary>
		/// The bottom command bar and the story list and viewer are created with the form and are
		/// added to it only in the constructor.
		/// </summary>
		private TuxedoCommandBar CommandBar = new TuxedoCommandBar();
		private RenderedListControl StoryList = new RenderedListControl();
		private StoryViewerControl StoryViewer = new StoryViewerControl();

		/// <summary>
		/// Each RenderedControl is one data-entry or header form. Its statics, groups and fields
		/// are appended in the constructor, and it appears on screen in that same order.
		/// </summary>
		private RenderedControl rcFlightStatusSearch = new RenderedControl();
		private RenderedControl rcFlightSearch = new RenderedControl();
		private RenderedControl rcFlightAirport = new RenderedControl();
		private RenderedControl rcFlightResults = new RenderedControl();
		private RenderedControl rcConvert = new RenderedControl();
		private RenderedControl rcHotelSearch = new RenderedControl();
		private RenderedControl rcHotelOptions = new RenderedControl();
		private RenderedControl rcHotelRecent = new RenderedControl();
		private RenderedControl rcHotelResults = new RenderedControl();

		/// <summary>
		/// Each list control draws its rows through the handler object assigned to its
		/// SupportRenderedListHandler in the constructor.
		/// </summary>
		private RenderedListControl rlEntry = new RenderedListControl();
		private RenderedListControl rlFlightAirport = new RenderedListControl();
		private RenderedListControl rlFlightResults = new RenderedListControl();
		private RenderedListControl rlLinks = new RenderedListControl();
		private RenderedListControl rlSubLinks = new RenderedListControl();
		private RenderedListControl rlHotelRecent = new RenderedListControl();
		private RenderedListControl rlHotelResults = new RenderedListControl();

		/// <summary>
		/// Detail panels that fill the client area; of these, only the flight panel raises an event
		/// that the constructor wires.
		/// </summary>
		private HotelInfoControl ctlHotelInfo = new HotelInfoControl();
		private FlightInfoControl ctlFlightInfo = new FlightInfoControl();
		private AdInfoControl ctlLiveAssist = new AdInfoControl();

		// Enums
		private Stack<ViewTypes> CallStack = new Stack<ViewTypes>();

		// Handlers
		private EntryListHandler EntryHandler = new EntryListHandler();
		/// <summary>
		/// One handler instance per list, so no two list controls share a handler object.
		/// </summary>
		private FlightAirportListHandler FlightAirportHandler = new FlightAirportListHandler();
		/// <summary>
		/// Airport and result collections start empty when the form is constructed.
		/// </summary>
		private List<AirportItem> FlightFromAirports = new List<AirportItem>();
		private List<AirportItem> FlightToAirports = new List<AirportItem>();
		private List<FlightItem> FlightSearchResults = new List<FlightItem>();
		private FlightResultsListHandler FlightResultsHandler = new FlightResultsListHandler();
		private HotelRecentListHandler HotelRecentHandler = new HotelRecentListHandler();
		private List<HotelItem> HotelSearchResults = new List<HotelItem>();
		private HotelResultsListHandler HotelResultsHandler = new HotelResultsListHandler();
		private LinksListHandler LinksHandler = new LinksListHandler();
		/// <summary>
		/// A second, separate LinksListHandler instance, so rlSubLinks does not share handler state
		/// with rlLinks.
		/// </summary>
		private LinksListHandler SubLinksHandler = new LinksListHandler();
		private StoryHandler StoryViewerHandler = new StoryHandler();

		// Misc 
		private int iMostCommon = -1;
		private int iComplete = -1;
		private int iPrevious = -1;
		private string strPrevious = String.Empty;


		/// <summary>
		/// Creates every view up front. Any view is shown later by toggling visibility, not by
		/// creating controls, so the views' fields and handlers exist for the form's whole life.
		/// </summary>
		public MainForm()
		{
			InitializeComponent();

			LocalizeForm();

			// Relative name of the help page for this form.
			HelpURL = "travel.htm";
			HideAll();
			// The Fill-docked views are added before any Top- or Bottom-docked control. WinForms
			// lays out docked controls starting from the one added last, so the edge bars claim
			// their strips first and each Fill view takes the remaining space.
			StoryViewer.Dock = DockStyle.Fill;
			this.Controls.Add(StoryViewer);
			// Image requests from the story viewer are routed to this form.
			StoryViewer.ViewImageRequest += new ViewImageRequest(this.StoryViewer_ViewImageRequest);
			StoryList.Dock = DockStyle.Fill;
			this.Controls.Add(StoryList);
			rlEntry.Dock = DockStyle.Fill;
			// Row selection in the entry list is handled on the form, not inside EntryHandler.
			rlEntry.SupportRenderedListHandler = EntryHandler;
			rlEntry.ListItemSelected += new ListItemSelected(this.rlEntry_ListItemSelected);
			this.Controls.Add(rlEntry);
			rlLinks.Dock = DockStyle.Fill;
			this.Controls.Add(rlLinks);
			rlSubLinks.Dock = DockStyle.Fill;
			this.Controls.Add(rlSubLinks);
			rlFlightResults.Dock = DockStyle.Fill;
			this.Controls.Add(rlFlightResults);
			rlFlightAirport.Dock = DockStyle.Fill;
			this.Controls.Add(rlFlightAirport);

			rlHotelRecent.Dock = DockStyle.Fill;
			this.Controls.Add(rlHotelRecent);

			rlHotelResults.Dock = DockStyle.Fill;
			this.Controls.Add(rlHotelResults);

			rcFlightStatusSearch.Dock = DockStyle.Fill;
			// Only the RenderedControl views are given Name values; the list controls are added
			// without one.
			rcFlightStatusSearch.Name = "rcFlightStatusSearch";
			this.Controls.Add(rcFlightStatusSearch);


			rcFlightSearch.Dock = DockStyle.Fill;
			rcFlightSearch.Name = "rcFlightSearch";
			this.Controls.Add(rcFlightSearch);

			rcHotelSearch.Dock = DockStyle.Fill;
			rcHotelSearch.Name = "rcHotelSearch";
			this.Controls.Add(rcHotelSearch);

			rcHotelOptions.Dock = DockStyle.Fill;
			rcHotelOptions.Name = "rcHotelOptions";
			this.Controls.Add(rcHotelOptions);

			rcConvert.Dock = DockStyle.Fill;
			rcConvert.Name = "rcConvert";
			this.Controls.Add(rcConvert);
			ctlFlightInfo.Dock = DockStyle.Fill;
			// The flight detail panel can ask this form for a flight's status through this event.
			ctlFlightInfo.FlightStatusRequested += new FlightStatusRequested(this.ctlFlightInfo_FlightStatusRequested);
			this.Controls.Add(ctlFlightInfo);
			ctlHotelInfo.Dock = DockStyle.Fill;
			this.Controls.Add(ctlHotelInfo);
			ctlLiveAssist.Dock = DockStyle.Fill;
			this.Controls.Add(ctlLiveAssist);


			// These four headers dock to the top, each above the Fill list it heads: hotel results
			// over rlHotelResults, flight results over rlFlightResults, airport choice over
			// rlFlightAirport, recent hotels over rlHotelRecent.
			this.rcHotelResults.Dock = DockStyle.Top;
			this.rcHotelResults.Name = "rcHotelResults";
			this.Controls.Add(this.rcHotelResults);

			this.rcFlightResults.Dock = DockStyle.Top;
			this.rcFlightResults.Name = "rcFlightResults";
			this.Controls.Add(this.rcFlightResults);

			this.rcFlightAirport.Dock = DockStyle.Top;
			this.rcFlightAirport.Name = "rcFlightAirport";
			this.Controls.Add(this.rcFlightAirport);

			this.rcHotelRecent.Dock = DockStyle.Top;
			this.rcHotelRecent.Name = "rcHotelRecent";
			this.Controls.Add(this.rcHotelRecent);


			// Added after the top headers, so the ticker is docked first and stays above whichever
			// header is visible.
			AdsBanner.Dock = DockStyle.Top;
			AdsBanner.EventTickerClicked += new EventTickerClicked(this.AdsBanner_EventTickerClicked);
			AdsBanner.EventTickerChanged += new EventTickerChanged(this.AdsBanner_EventTickerChanged);
			// With Dock set to Top, the docking overrides the width of 240, so only the
			// TickerHeight value here decides the banner's size.
			AdsBanner.Size = new System.Drawing.Size(240, VerticalTickerControl.TickerHeight);
			this.Controls.Add(AdsBanner);

			// The command bar is added after the Fill views and docks to the bottom edge.
			CommandBar.Dock = DockStyle.Bottom;
			CommandBar.CommandBarItemClicked += new CommandBarItemClicked(this.tuxedoCommandBar_CommandBarItemClicked);
			this.Controls.Add(CommandBar);

			// Sets up the purchase menu item, passing "FLIGHT" as the key.
			Utility.ManagePurchaseMenuItem(menuItemPurchase, "FLIGHT");

			settings = TravelSettings.Instance;

			#region Load company data
			// Fetches system data when fewer than two currencies are cached, or when no countries,
			// airlines or link categories are cached. For example, with one currency and full
			// other lists, the request is still made, because the converter needs both a From and
			// a To currency.
			if (settings.Currencies.Count < 2 || settings.Countries.Count == 0 || settings.Airlines.Count == 0 || settings.TravelLinkCatagories.Count == 0)
			{
				SupercallProxyServer proxy = new SupercallProxyServer(true);

				if (proxy != null)
				{
					// The proxy carries exactly one item: a single system-data request.
					proxy.Items.Add(new SupercallSystemData(true));

					ProxyControl = new ProxyServerProgressControl(this, proxy);

					if (ProxyControl != null)
					{
						// On completion, TravelSettings_ProxyRequestCompleted is called. Because
						// this control is added after the command bar and also docks Bottom, it
						// takes the bottom edge and the command bar sits just above it.
						ProxyControl.ProxyRequestCompleted += new ProxyRequestCompleted(this.TravelSettings_ProxyRequestCompleted);
						ProxyControl.Dock = DockStyle.Bottom;
						this.Controls.Add(ProxyControl);
					}
				}
			}
			#endregion

			StringFormat format1 = new StringFormat();
			// Centered format, used for the "or" label, the airport header and the currency header
			// and result lines.
			format1.Alignment = StringAlignment.Center;

			StringFormat format2 = new StringFormat();
			format2.Alignment = StringAlignment.Far;


			#region Data Entry Recently Flown
			// rlEntry gets the same EntryHandler it was given when it was added to the form.
			rlEntry.SupportRenderedListHandler = EntryHandler;
			#endregion


			#region Data Entry Search Flights for Airport
			// One image is loaded here and reused for the flight status, flight schedule and
			// flight results headers.
			Image FlightStatusImage = Utility.LoadImage("ExpressResources.Travel.flight-list.png");
			rsFlightStatusHeader = new RenderedStaticImage(SharedStrings.FlightStatus, null, Constants.FontTallBold, Color.Black, FlightStatusImage);

			// The status form's From and To fields use the keys "flt_from" and "flt_to", the same
			// keys as the schedule search fields further down.
			rfFlightStatusFrom = new RenderedFieldList("flt_from", String.Empty, 0, Strings.From + ":");
			rfFlightStatusTo = new RenderedFieldList("flt_to", String.Empty, 0, Strings.To + ":");
			rfFlightStatusNum = new RenderedFieldList("flt_status_num", String.Empty, 0, Strings.Flight + ":");
			rfFlightStatusAirline = new RenderedComboBox("flt_status_airline", Strings.Any, 0, Strings.Airline + ":");

			// The default date text is built from today's short date once, at construction. The
			// time and airline combos start on "Any" at index 0.
			rfFlightStatusDate = new RenderedComboBox("flt_status_departDay", String.Format(Strings.TodayFormat, DateTime.Today.ToShortDateString()), 0, Strings.Date + ":");
			rfFlightStatusTime = new RenderedComboBox("flt_status_departTime", Strings.Any, 0, Strings.Time + ":");


			rcFlightStatusSearch.AddStatic(rsFlightStatusHeader);

			// The first group holds From and To, then the "or" label, then the flight number. A
			// flight can therefore be picked either by route or by number.
			rcFlightStatusSearch.BeginGroup(new RenderedGroupBox(String.Empty, "flt_status_fromto", StringAlignment.Near, true));
			rcFlightStatusSearch.AddField(rfFlightStatusFrom);
			rcFlightStatusSearch.AddField(rfFlightStatusTo);

			rcFlightStatusSearch.AddStatic(new RenderedStatic(Travel.Data.Strings.OrLabel, format1, true, Color.Black));

			rcFlightStatusSearch.AddField(rfFlightStatusNum);
			rcFlightStatusSearch.EndGroup();

			rcFlightStatusSearch.BeginGroup(new RenderedGroupBox(String.Empty, "flt_status_airline", StringAlignment.Near, true));
			rcFlightStatusSearch.AddField(rfFlightStatusAirline);
			rcFlightStatusSearch.EndGroup();

			rcFlightStatusSearch.BeginGroup(new RenderedGroupBox(String.Empty, "flt_status_departure", StringAlignment.Near, true));
			rcFlightStatusSearch.AddField(rfFlightStatusDate);
			rcFlightStatusSearch.AddField(rfFlightStatusTime);
			rcFlightStatusSearch.EndGroup();

			// Every data-entry form routes focus changes to the one shared OnCustomFormChangeFocus
			// handler.
			rcFlightStatusSearch.CustomFormActivateItem += new CustomFormActivateItem(rcFlightStatusSearch_CustomFormActivateItem);
			rcFlightStatusSearch.CustomFormChangeFocus += new CustomFormChangeFocus(this.OnCustomFormChangeFocus);
			#endregion

			#region Data Entry Search Flights
			rsFlightSearchHeader = new RenderedStaticImage(Travel.Data.Strings.FlightSchedules, null, Constants.FontTallBold, Color.Black, FlightStatusImage);

			rfFlightSearchFrom = new RenderedFieldList("flt_from", String.Empty, 0, Strings.From + ":");
			// Unlike the status form, the schedule search marks From and To as required.
			rfFlightSearchFrom.Required = true;
			rfFlightSearchTo = new RenderedFieldList("flt_to", String.Empty, 0, Strings.To + ":");
			rfFlightSearchTo.Required = true;
			rfFlightSearchAirline = new RenderedComboBox("flt_srch_airline", Strings.Any, 0, Strings.Airline + ":");
			rfFlightSearchDirect = new RenderedCheckBox("flt_srch_direct_only", "Direct flights only", RenderedButton.ButtonAlignment.Left, 0);

			// "{0:d}" gives today's date in the current culture's short date pattern. The schedule
			// time combo defaults to "All", not "Any".
			rfFlightSearchDate = new RenderedDateControl("flt_srch_departDay", String.Format("{0:d}", DateTime.Today), 0, Strings.Date + ":");
			rfFlightSearchTime = new RenderedComboBox("flt_srch_departTime", SharedStrings.All, 0, Strings.Time + ":");


			rcFlightSearch.AddStatic(rsFlightSearchHeader);

			rcFlightSearch.BeginGroup(new RenderedGroupBox(String.Empty, "flt_srch_fromto", StringAlignment.Near, true));
			rcFlightSearch.AddField(rfFlightSearchFrom);
			rcFlightSearch.AddField(rfFlightSearchTo);
			rcFlightSearch.EndGroup();

			rcFlightSearch.BeginGroup(new RenderedGroupBox(String.Empty, "flt_srch_airline", StringAlignment.Near, true));
			rcFlightSearch.AddField(rfFlightSearchAirline);
			rcFlightSearch.AddButton(rfFlightSearchDirect);
			rcFlightSearch.EndGroup();

			rcFlightSearch.BeginGroup(new RenderedGroupBox(String.Empty, "flt_srch_departure", StringAlignment.Near, true));
			rcFlightSearch.AddField(rfFlightSearchDate);
			rcFlightSearch.AddField(rfFlightSearchTime);
			rcFlightSearch.EndGroup();

			rcFlightSearch.CustomFormActivateItem += new CustomFormActivateItem(rcFlightSearch_CustomFormActivateItem);
			rcFlightSearch.CustomFormChangeFocus += new CustomFormChangeFocus(this.OnCustomFormChangeFocus);
			#endregion


			#region Data Entry Select Depart Airport
			rsFlightAirportHeader = new RenderedStatic(Travel.Data.Strings.SelectDepartureAirport, format1, true, false, Color.Black);
			// All four top-docked headers (airport, flight results, hotel recent, hotel results)
			// have caching turned off.
			rcFlightAirport.CacheEnabled = false;
			rcFlightAirport.AddStatic(rsFlightAirportHeader);
			rcFlightAirport.AddSeparator();
			// SetControlSize is called only after the header's static and separator have been
			// added.
			SetControlSize(rcFlightAirport);

			rlFlightAirport.SupportRenderedListHandler = FlightAirportHandler;
			rlFlightAirport.ListItemSelected += new ListItemSelected(this.rlFlightAirport_ListItemSelected);
			#endregion


			#region Data Entry Flight Results
			rsFlightResultsHeader = new RenderedStaticImage(Strings.FlightsMatchingYourSearch, null, Constants.FontBold, Color.Black, FlightStatusImage);

			// Flight results start sorted by duration; picking another entry raises
			// rcFlightResults_CustomFormActivateItem.
			rfFlightResultsSortOrder = new RenderedComboBox("flt_result_sort", Travel.Data.Strings.Duration, 0, Strings.Sort);

			rcFlightResults.CacheEnabled = false;
			rcFlightResults.AddStatic(rsFlightResultsHeader);
			rcFlightResults.AddField(rfFlightResultsSortOrder);
			rcFlightResults.AddSeparator();
			rcFlightResults.CustomFormActivateItem += new CustomFormActivateItem(this.rcFlightResults_CustomFormActivateItem);
			rcFlightResults.CustomFormChangeFocus += new CustomFormChangeFocus(this.OnCustomFormChangeFocus);
			SetControlSize(rcFlightResults);

			rlFlightResults.SupportRenderedListHandler = FlightResultsHandler;
			rlFlightResults.ListItemSelected += new ListItemSelected(this.rlFlightResults_ListItemSelected);
			#endregion


			#region Data Entry Search Hotels
			Image HotelsImage = Utility.LoadImage("ExpressResources.Travel.hotels-list.png");

			rsHotelSearchHeader = new RenderedStaticImage(Strings.SearchHotelsStep1, null, Constants.FontBold, Color.Black, HotelsImage);
			// The address field has no label text, and its field start is set to 4. Selecting a
			// list item and asking for history text each raise their own event.
			rfHotelSearchAddress = new RenderedFieldList("hotel_near_location", String.Empty, 0, String.Empty);
			rfHotelSearchAddress.OverrideFieldStart = 4;
			rfHotelSearchAddress.RenderedListItemSelected += new RenderedListItemSelected(this.rfHotelSearchAddress_RenderedListItemSelected);
			rfHotelSearchAddress.RenderedListHistoryText += new RenderedListHistoryText(this.rfHotelSearchAddress_RenderedListHistoryText);
			rfHotelSearchCity = new RenderedField("hotel_city", String.Empty, 0, SharedStrings.City + ":");
			rfHotelSearchState = new RenderedComboBox("hotel_state", String.Empty, 0, SharedStrings.State + ":");
			rfHotelSearchZip = new RenderedField("hotel_zip", String.Empty, 0, SharedStrings.ZIP + ":");

			// Default country: nothing and index -1 until a match is found.
			string DefaultCountry = String.Empty;
			int DefaultCountryIndex = -1;

			// The country code is looked up from ExpressSettings.Country. Its abbreviation then
			// gives an index into settings.Countries.
			CountryCode cc = Utility.FindCountry(ExpressSettings.Country);

			if (cc != null)
			{
				DefaultCountryIndex = settings.GetCountryIndex(cc.Abbreviation);

				if (DefaultCountryIndex != -1)
				{
					CountryItem ci = null;
					// Guards the list access. If the settings return index 3 but only two
					// countries are cached, the name stays empty while the combo still gets index
					// 3. If no country code is found, the combo gets an empty name and -1.
					if (DefaultCountryIndex < settings.Countries.Count)
					{
						ci = settings.Countries[DefaultCountryIndex];
					}

					if (ci != null)
					{
						DefaultCountry = ci.Name;
					}
				}
			}


			rfHotelSearchCountry = new RenderedComboBox("hotel_country", DefaultCountry, DefaultCountryIndex, SharedStrings.Country + ":");

			rcHotelSearch.AddStatic(this.rsHotelSearchHeader);

			RenderedStatic 
			staticLabel = new RenderedStatic(Travel.Data.Strings.SearchForHotelsNear, null, false, true, Color.Black);
			// The intro label's field start is set to 20, separately from the address field's 4.
			staticLabel.OverrideFieldStart=20;
			rcHotelSearch.AddStatic(staticLabel);

			// The "Near" group holds the address field, a blue hint line, a half-line gap and the
			// city, state, ZIP and country fields.
			rcHotelSearch.BeginGroup(new RenderedGroupBox(SharedStrings.Near, "near_group", StringAlignment.Center, true));
			rcHotelSearch.AddField(rfHotelSearchAddress);
			rcHotelSearch.AddStatic(new RenderedStatic(Travel.Data.Strings.AddressIntersectionCode, format1, false, true, Color.Blue));
			rcHotelSearch.AddHalfLine();
			rcHotelSearch.AddField(rfHotelSearchCity);
			rcHotelSearch.AddField(rfHotelSearchState);
			rcHotelSearch.AddField(rfHotelSearchZip);
			rcHotelSearch.AddField(rfHotelSearchCountry);
			rcHotelSearch.EndGroup();
			rcHotelSearch.CustomFormActivateItem += new CustomFormActivateItem(this.rcHotelSearch_CustomFormActivateItem);
			// Hotel search and the currency converter are the only forms that also handle
			// deactivation of an item.
			rcHotelSearch.CustomFormDeactivateItem += new CustomFormDeactivateItem(this.rcHotelSearch_CustomFormDeactivateItem);
			rcHotelSearch.CustomFormChangeFocus += new CustomFormChangeFocus(this.OnCustomFormChangeFocus);
			// Called only after every field in the near group exists.
			UpdateZipCodeFields();
			#endregion


			#region Data Entry Hotel Options
			rsHotelOptionsHeader = new RenderedStaticImage(Strings.SearchHotelsStep2, null, Constants.FontBold, Color.Black, HotelsImage);

			// The name and the two combos come first; the rating and price combos start on "Any".
			rfHotelOptionsName = new RenderedField("hotel_name", String.Empty, 0, Strings.NameChain + ":");
			rfHotelOptionsRating = new RenderedComboBox("hotel_rating", Strings.Any, 0, Strings.Rating + ":");
			rfHotelOptionsPrice = new RenderedComboBox("hotel_price", Strings.Any, 0, Strings.Price + ":");
			rfHotelOptionsBusCtr = new RenderedCheckBox("hotel_busCtr", Strings.BusinessCenter, RenderedButton.ButtonAlignment.Left, 0);
			rfHotelOptionsFitCtr = new RenderedCheckBox("hotel_fitCtr", Strings.FitnessCenter, RenderedButton.ButtonAlignment.Left, 0);
			rfHotelOptionsInternet = new RenderedCheckBox("hotel_internet", Strings.InternetAccess, RenderedButton.ButtonAlignment.Left, 0);
			rfHotelOptionsKitchen = new RenderedCheckBox("hotel_kitchen", Strings.Kitchen, RenderedButton.ButtonAlignment.Left, 0);
			rfHotelOptionsPool = new RenderedCheckBox("hotel_pool", Strings.Pool, RenderedButton.ButtonAlignment.Left, 0);
			rfHotelOptionsRestaurant = new RenderedCheckBox("hotel_restaurant", Strings.RestaurantOnsite, RenderedButton.ButtonAlignment.Left, 0);

			rcHotelOptions.AddStatic(rsHotelOptionsHeader);
			rcHotelOptions.AddSeparator();

			rcHotelOptions.AddField(rfHotelOptionsName);
			rcHotelOptions.AddField(rfHotelOptionsRating);
			rcHotelOptions.AddField(rfHotelOptionsPrice);
			rcHotelOptions.AddSeparator();

			// The amenity check boxes follow the second separator, in this order, each aligned
			// left.
			rcHotelOptions.AddButton(rfHotelOptionsBusCtr);
			rcHotelOptions.AddButton(rfHotelOptionsFitCtr);
			rcHotelOptions.AddButton(rfHotelOptionsInternet);
			rcHotelOptions.AddButton(rfHotelOptionsKitchen);
			rcHotelOptions.AddButton(rfHotelOptionsPool);
			rcHotelOptions.AddButton(rfHotelOptionsRestaurant);
			rcHotelOptions.CustomFormActivateItem += new CustomFormActivateItem(this.rcHotelOptions_CustomFormActivateItem);
			rcHotelOptions.CustomFormChangeFocus += new CustomFormChangeFocus(this.OnCustomFormChangeFocus);
			#endregion


			#region Data Entry Hotel Recent Search
			rsHotelRecentHeader = new RenderedStaticImage(Travel.Data.Strings.SearchHotels, null, Constants.FontBold, Color.Black, HotelsImage);
			rcHotelRecent.CacheEnabled = false;
			rcHotelRecent.AddStatic(rsHotelRecentHeader);
			// The recent-hotels header carries no activate handler, only the shared focus handler.
			// Rows are picked in rlHotelRecent below it.
			rcHotelRecent.AddStatic(new RenderedStatic(Travel.Data.Strings.RecentlyViewedHotels, null, false, true, Color.Black));
			rcHotelRecent.AddSeparator();
			rcHotelRecent.CustomFormChangeFocus += new CustomFormChangeFocus(this.OnCustomFormChangeFocus);
			SetControlSize(rcHotelRecent);

			rlHotelRecent.SupportRenderedListHandler = HotelRecentHandler;
			rlHotelRecent.ListItemSelected += new ListItemSelected(this.rlHotelRecent_ListItemSelected);
			#endregion


			#region Data Entry Hotel Results
			rsHotelResultsHeader = new RenderedStaticImage(Strings.HotelsMatchingSearch, null, Constants.FontBold, Color.Black, HotelsImage);

			// Hotel results start sorted by location.
			rfHotelResultsSortOrder = new RenderedComboBox("hotel_result_sort", SharedStrings.Location, 0, Strings.Sort);

			rcHotelResults.CacheEnabled = false;
			rcHotelResults.AddStatic(rsHotelResultsHeader);
			rcHotelResults.AddField(rfHotelResultsSortOrder);
			rcHotelResults.AddSeparator();
			rcHotelResults.CustomFormActivateItem += new CustomFormActivateItem(this.rcHotelResults_CustomFormActivateItem);
			rcHotelResults.CustomFormChangeFocus += new CustomFormChangeFocus(this.OnCustomFormChangeFocus);
			SetControlSize(rcHotelResults);

			rlHotelResults.SupportRenderedListHandler = HotelResultsHandler;
			rlHotelResults.ListItemSelected += new ListItemSelected(rlHotelResults_ListItemSelected);
			#endregion


			#region Data Entry Links
			// Links and sub-links are handled by separate selection handlers on this form.
			rlLinks.SupportRenderedListHandler = LinksHandler;
			rlLinks.ListItemSelected += new ListItemSelected(rlLinks_ListItemSelected);
			#endregion


			#region Data Entry Sub Links
			rlSubLinks.SupportRenderedListHandler = SubLinksHandler;
			rlSubLinks.ListItemSelected += new ListItemSelected(rlSubLinks_ListItemSelected);
			#endregion


			#region Data Entry Convert Data
			Image CurrencyImage = Utility.LoadImage("ExpressResources.Travel.currency.png");

			rsCurrencyHeader = new RenderedStaticImage(Travel.Data.Strings.CurrencyConverter, format1, Constants.FontTallBold, Color.Black, CurrencyImage);

			// Currency labels are right-aligned through StringAlignment.Far, so "From:", "To:" and
			// the amount label line up at their ends.
			rfCurrencyFrom = new RenderedComboBox("currency_from", String.Empty, 0, Strings.From + ": ", StringAlignment.Far);
			rfCurrencyTo = new RenderedComboBox("currency_to", "", 0, Strings.To + ": ", StringAlignment.Far);
			rfCurrencyAmount = new RenderedField("currency_amount", String.Empty, 0, Strings.EnterAmount + ": ", StringAlignment.Far);
			// The amount field is marked numeric.
			rfCurrencyAmount.Numeric = true;

			// The two result lines start empty and are drawn centered in blue.
			rsCurrencyValue1 = new RenderedStatic(String.Empty, format1, true, Color.Blue);
			rsCurrencyValue2 = new RenderedStatic(String.Empty, format1, true, Color.Blue);

			// Read-only field with an empty value and no label, placed last on the converter form.
			rfCurrencyHidden = new RenderedField("currency_hidden", "", 0, String.Empty);
			rfCurrencyHidden.ReadOnly = true;

			rcConvert.AddStatic(rsCurrencyHeader);
			rcConvert.AddField(rfCurrencyFrom);
			// Each default currency is set right after its combo is added to rcConvert: USD for
			// From and EUR for To.
			this.SetDefaultCurrency(rfCurrencyFrom, "USD");

			rcConvert.AddField(rfCurrencyTo);
			this.SetDefaultCurrency(rfCurrencyTo, "EUR");
			
			rcConvert.AddSeparator();
			rcConvert.AddField(rfCurrencyAmount);

			// A still-empty amount becomes "100", so the converter has a value to show on first
			// display.
			if (rfCurrencyAmount.StrFieldValue == String.Empty)
				rfCurrencyAmount.StrFieldValue = "100";

			rcConvert.AddStatic(rsCurrencyValue1);
			rcConvert.AddStatic(rsCurrencyValue2);
			rcConvert.AddField(rfCurrencyHidden);

			// Invoked directly with a null EventArgs, before rcConvert's activate, deactivate and
			// focus handlers are attached below. menuConvert_Click must therefore not use its
			// event-args argument.
			this.menuConvert_Click(this, null);

			rcConvert.CustomFormActivateItem += new CustomFormActivateItem(this.rcConvert_CustomFormActivateItem);
			rcConvert.CustomFormDeactivateItem += new CustomFormDeactivateItem(this.rcConvert_CustomFormDeactivateItem);
			rcConvert.CustomFormChangeFocus += new CustomFormChangeFocus(this.OnCustomFormChangeFocus);
			#endregion


			#region Story list
			// The story list handler receives the list it serves. Its category is the featured
			// news title, with large and small red images and the key "REDTRAVEL".
			StoryListHandler = new StoryListHandler(StoryList);
			StoryList.SupportRenderedListHandler = StoryListHandler;
			StoryList.ListItemSelected += new ListItemSelected(StoryList_ListItemSelected);

			StoryListHandler.CategoryItem = new CategoryItem(TravelSettings.Instance.FeaturedNewsTitle, "ExpressResources.News.red_large.png", "ExpressResources.News.red_small.png", "REDTRAVEL");
			#endregion


			#region Title bar
			// The command bar is also passed to the title-bar setup, along with the product title
			// string.
			InitializeTitleBarCommandBar(CommandBar, Strings.ExpressTravel);
			#endregion

			// CallStack starts empty, so PageOne is the bottom entry, the first view on the stack.
			CallStack.Push(ViewTypes.PageOne);
		}
	}
}
