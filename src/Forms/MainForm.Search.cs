/*
 * Runs the flight status search, the flight schedule search, the airport choice that follows an
 * ambiguous search, the sorting and picking of flight results, and the input helpers of the hotel
 * search form. A search method checks the form fields and builds a FlightSearchProxyServer
 * request. It then hides the views and docks a ProxyServerProgressControl, and that control's
 * completion handler disposes it. The handler fills the shared lists FlightFromAirports,
 * FlightToAirports and FlightSearchResults and picks the next view from what they hold. While
 * ProxyControl is non-null a request is in flight, and the entry points here return early. Picking
 * an airport writes its code back into the search form and reruns the same search.
 */
namespace Travel.Forms {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;

    using System.Windows.Forms;

    using Travel.Handler_Support;
    using Travel.Data;
    using Travel.Server;

    using PEXShared.Miscellaneous;
    using PEXShared.Data;
    using PEXShared.Controls;
    using PEXShared.Controls.DataEntry;
    using PEXShared.Server;
    using PEXShared.Forms;

    public partial class MainForm : BaseForm {
        /// <summary>
        /// Fills a status search combo box when its field becomes editable. The item order is the
        /// index scheme DoStatusSearch decodes, so reordering items here means changing that method
        /// too.
        /// </summary>
        private void rcFlightStatusSearch_CustomFormActivateItem(object sender, CustomFormEventArgs e) {
            ExpressComboBox ecb = e.EditableControl as ExpressComboBox;

            if (ecb != null) {
                switch (e.Item.Name) {
                    case "flt_status_airline":
                        // Index 0 is "Any", and airline n of settings.Airlines lands at index n+1.
                        ecb.Items.Add( Strings.Any);
                        foreach (AirlineItem ai in settings.Airlines)
                            ecb.Items.Add(ai);

                        // Restores the choice stored in the field, so the list must be filled
                        // before this line.
                        ecb.SelectedIndex = e.Item.IntFieldValue;
                        break;
                    case "flt_status_departDay":
                        // Today is index 0, tomorrow 1 and yesterday 2, which DoStatusSearch turns
                        // into no shift, +1 day and -1 day.
                        ecb.Items.Add(string.Format(Strings.TodayFormat, DateTime.Today.ToShortDateString()));
                        ecb.Items.Add(string.Format(Strings.TomorrowFormat, DateTime.Today.AddDays(1).ToShortDateString()));
                        ecb.Items.Add(string.Format(Strings.YesterdayFormat, DateTime.Today.AddDays(-1).ToShortDateString()));

                        ecb.SelectedIndex = e.Item.IntFieldValue;
                        break;
                    case "flt_status_departTime":
                        // Index 0 means no time filter, and DoStatusSearch then sends the bare
                        // date.
                        ecb.Items.Add(Strings.Any);
                        ecb.Items.Add(Strings.Morning);
                        ecb.Items.Add(Strings.Noon);
                        ecb.Items.Add(Strings.Afternoon);
                        ecb.Items.Add(Strings.Evening);

                        ecb.SelectedIndex = e.Item.IntFieldValue;
                        break;
                }
            }
        }

        #region Menu Clicks
        private void menuUpdate_Click(object sender, System.EventArgs e) {
            // A request is already running while ProxyControl exists. This handler then bails out
            // so that two requests are never started.
            if (ProxyControl != null)
                return;
            //Flight Status
            switch (this.ViewType) {
                // Entry and story-list views run the general update. The flight info view
                // refreshes only when channel management allows "FLIGHT", and other views do
                // nothing.
                case ViewTypes.ENTRY:
                case ViewTypes.StoryList:
                    HandleUpdate();
                    break;
                case ViewTypes.FlightInfo:
					if ( PEXShared.Data.ChannelManagement.CanUpdate("FLIGHT")) {
						ctlFlightInfo.UpdateStatus(true);
					}
                    break;
            }
        }
        #endregion

        #region Status Search
        /// <summary>
        /// Builds a status request either by flight number or, when the number is empty, by route.
        /// It returns without a request when a field is invalid or any step throws.
        /// </summary>
        protected void DoStatusSearch() {
            // Ends editing first so that the field values read below include the text still being
            // typed.
            rcFlightStatusSearch.EndEditMode();
            if (ProxyControl != null)
                return;
            FlightSearchProxyServer f = new FlightSearchProxyServer();

            if (null == f)
                return;


            // Any exception while reading fields or filling the request drops the search silently,
            // before the view is hidden or a request starts.
            try {
                String strFlightNum = rfFlightStatusNum.StrFieldValue;
                // An empty flight number switches to a route search, which needs both the from and
                // the to location.
                if (strFlightNum.Length == 0) {
                    if (rfFlightStatusFrom.StrFieldValue.Length == 0 || rfFlightStatusTo.StrFieldValue.Length == 0) {
                        MessageBox.Show(Strings.EnterFlightNumberLocationMsg, SharedStrings.FlightStatus, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                        return;
                    }

                    // History is appended only after the route fields have passed the check above.
                    rfFlightStatusFrom.AppendHistory(6);
                    rfFlightStatusTo.AppendHistory(6);

                    f.Mode = FlightSearchProxyServer.SearchMode.ByRoute;
                    // Index 0 ("Any") or an index past the list sends no airline. Otherwise the
                    // index is shifted down by one, so index 3 picks settings.Airlines[2].
                    if (rfFlightStatusAirline.IntFieldValue > 0 && rfFlightStatusAirline.IntFieldValue <= settings.Airlines.Count)
                        f.Airline = settings.Airlines[rfFlightStatusAirline.IntFieldValue - 1].Code;
                    else
                        f.Airline = string.Empty;

                    f.From = rfFlightStatusFrom.StrFieldValue;
                    f.To = rfFlightStatusTo.StrFieldValue;
                }
                else {
                    // bAirline records whether the typed number carried its own two-character
                    // airline prefix.
                    bool bAirline = false;
                    if (strFlightNum.Length > 2) {
                        // Either of the first two characters being a letter counts as a prefix, so
                        // "XY123" gives airline "XY" and number "123", and "1X234" gives "1X" and
                        // "234". Two characters or fewer are never split.
                        if (Char.IsLetter(strFlightNum[0]) || Char.IsLetter(strFlightNum[1])) {
                            bAirline = true;
                            f.Airline = strFlightNum.Substring(0, 2);
                            strFlightNum = strFlightNum.Substring(2);
                        }
                    }
                    // Without a prefix the airline must come from the combo box, and "Any" or an
                    // out-of-range index is refused.
                    if (!bAirline) {
                        int iIndex = rfFlightStatusAirline.IntFieldValue;
                        if (iIndex <= 0 || iIndex > settings.Airlines.Count) {
                            MessageBox.Show(Strings.SelectAirlineMsg, SharedStrings.FlightStatus, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                            return;
                        }
                        f.Airline = settings.Airlines[iIndex - 1].Code;
                    }

                    // The number left over must be 1–4 characters and parse to a nonzero value.
                    // "XY12345" leaves "12345" and fails, and "XY0" leaves "0" and fails. With a
                    // prefix the airline message is shown, since the split itself may be the
                    // cause.
                    if (strFlightNum.Length < 1 || strFlightNum.Length > 4 || Utility.ParseInteger(strFlightNum) == 0) {
                        if (bAirline)
                            MessageBox.Show(Strings.SelectAirlineMsg, SharedStrings.FlightStatus, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                        else
                            MessageBox.Show(Strings.EnterFlightNumberMsg, SharedStrings.FlightStatus, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);

                        return;
                    }
                    f.FlightNum = strFlightNum;

                    f.Mode = FlightSearchProxyServer.SearchMode.ByFlight;
                    // Only a valid flight number reaches the field history.
                    rfFlightStatusNum.AppendHistory(6);
                }

                DateTime DepartDate = DateTime.Today;
                // Any value other than 1 or 2 keeps today's date.
                switch (rfFlightStatusDate.IntFieldValue) {
                    case 1:
                        DepartDate = DepartDate.AddDays(1);
                        break;
                    case 2:
                        DepartDate = DepartDate.AddDays(-1);
                        break;
                }

                // Only route searches carry a time: the date, a comma, then the chosen time text
                // in lower case. Flight-number searches always send just the date.
                if (f.Mode == FlightSearchProxyServer.SearchMode.ByRoute) {
                    if (rfFlightStatusTime.IntFieldValue != 0)
                        f.Date = string.Format("{0},{1}", DepartDate.ToString("yyyy-MM-dd"), rfFlightStatusTime.StrFieldValue.ToLower());
                    else
                        f.Date = DepartDate.ToString("yyyy-MM-dd");
                }
                else
                    f.Date = DepartDate.ToString("yyyy-MM-dd");

                // Form values are saved only once the request is fully built.
                rcFlightStatusSearch.SaveControlValues();
            }
            catch {
                return;
            }

            // The progress control is docked at the bottom, and the current view type is applied
            // again with it in place.
            HideAll();

            ProxyControl = new ProxyServerProgressControl(this, f);
            if (null != ProxyControl) {
                ProxyControl.ProxyRequestCompleted += ProxyControl_ProxyRequestCompleted_FlightStatusSearch;
                ProxyControl.Dock = DockStyle.Bottom;
                Controls.Add(ProxyControl);
            }
            SetViewType(ViewType);
            }
        /// <summary>
        /// Runs when the status request finishes. The request object is read back from ProxyControl
        /// before that control is released.
        /// </summary>
        private void ProxyControl_ProxyRequestCompleted_FlightStatusSearch(Object sender) {
            FlightSearchProxyServer f = (FlightSearchProxyServer) ProxyControl.ProxyServer;

            HideAll();
            // Clearing ProxyControl before any return below lets the next search start even when
            // this response ends in an error.
            Controls.Remove(ProxyControl);
            ProxyControl.Dispose();
            ProxyControl = null;

            // Fills the three shared lists from the response through ref arguments.
            f.ProcessResponse(ref FlightFromAirports, ref FlightToAirports, ref FlightSearchResults);

            // This handler checks the error before the airport lists, while the schedule handler
            // checks the airport lists first.
            if (ProxyServerBase.LastError != string.Empty) {
                MessageBox.Show(ProxyServerBase.LastError, SharedStrings.FlightStatus, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                SetViewType(ViewType);
                return;
            }

            // A non-empty airport list means a location matched more than one airport. The airport
            // view is shown, and NextView makes a pick return here and rerun the status search.
            if (FlightFromAirports.Count != 0 || FlightToAirports.Count != 0) {
                FlightAirportHandler.FromAirports = FlightFromAirports;
                FlightAirportHandler.ToAirports = FlightToAirports;
                FlightAirportHandler.NextView = ViewTypes.FlightStatusSearch; // Return to us
                vType = ViewTypes.FlightAirport;
                Utility.AddMenuHack(this);
                return;
            }

            if (FlightSearchResults.Count == 0) {
                // No flights: the message is shown and the current view type is applied again.
                MessageBox.Show(Strings.FlightStatusMsg, SharedStrings.FlightStatus, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                SetViewType(ViewType);
                return;
            }

            // One flight opens the info view directly, with status shown.
            if (FlightSearchResults.Count == 1) {
                ctlFlightInfo.Flight = FlightSearchResults[0];
                ctlFlightInfo.ShowStatus = true;
                vType = ViewTypes.FlightInfo;
                Utility.AddMenuHack(this);
                return;
            }

            // Several flights go to the results list, sorted by the saved sort choice.
            // bResultsFromStatus makes a later pick from that list show status.
            FlightResultsHandler.Data = FlightSearchResults;
            SetFlightResultsSort(rfFlightResultsSortOrder.IntFieldValue);
            bResultsFromStatus = true;

            vType = ViewTypes.FlightResults;
            Utility.AddMenuHack(this);
            return;
        }
        #endregion

        #region Schedule Search
        /// <summary>
        /// Fills the schedule search combo boxes with the same airline layout as the status form.
        /// Time index 0 here is "All", meaning no time filter.
        /// </summary>
        private void rcFlightSearch_CustomFormActivateItem(object sender, CustomFormEventArgs e) {
            ExpressComboBox ecb = e.EditableControl as ExpressComboBox;

            if (ecb != null) {
                switch (e.Item.Name) {
                    case "flt_srch_airline":
                        ecb.Items.Add(Strings.Any);
                        foreach (AirlineItem ai in settings.Airlines)
                            ecb.Items.Add(ai);

                        ecb.SelectedIndex = e.Item.IntFieldValue;
                        break;
                    case "flt_srch_departTime":
                        ecb.Items.Add(SharedStrings.All);
                        ecb.Items.Add(Strings.Morning);
                        ecb.Items.Add(Strings.Noon);
                        ecb.Items.Add(Strings.Afternoon);
                        ecb.Items.Add(Strings.Evening);

                        ecb.SelectedIndex = e.Item.IntFieldValue;
                        break;
                }
            }
        }

        /// <summary>
        /// Builds a route-only schedule request from the from, to, date, time, airline and direct
        /// fields. It stops with a message on a missing location or a date that cannot be parsed.
        /// </summary>
        protected void DoScheduleSearch() {
            rcFlightSearch.EndEditMode();
            if (ProxyControl != null)
                return;

            if (rfFlightSearchFrom.StrFieldValue.Length == 0 || rfFlightSearchTo.StrFieldValue.Length == 0) {
                MessageBox.Show(Strings.EnterLocationMsg, Strings.FlightSchedules, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }


            DateTime dtDepart;
            try {
                // DateTime.Parse reads the text with the current culture, and any failure shows
                // the date message.
                dtDepart = DateTime.Parse(rfFlightSearchDate.StrFieldValue);
            }
            catch {
                MessageBox.Show(Strings.EnterDateMsg, Strings.FlightSchedules, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }


            // History is appended only after the locations and the date are valid.
            rfFlightSearchFrom.AppendHistory(6);
            rfFlightSearchTo.AppendHistory(6);

            FlightSearchProxyServer f = new FlightSearchProxyServer();
            if (null == f)
                return;        

            f.Mode = FlightSearchProxyServer.SearchMode.ByRoute;
            // Index 0 is "Any". Other indexes are shifted down by one into settings.Airlines; an
            // index beyond the list also counts as "Any".
            if (rfFlightSearchAirline.IntFieldValue <= 0 || rfFlightSearchAirline.IntFieldValue > settings.Airlines.Count)
                f.Airline = string.Empty;
            else
                f.Airline = settings.Airlines[rfFlightSearchAirline.IntFieldValue-1].Code;

            f.From = rfFlightSearchFrom.StrFieldValue;
            f.To = rfFlightSearchTo.StrFieldValue;

            // Unlike the status search, the time text is sent without lower-casing.
            if (rfFlightSearchTime.IntFieldValue != 0)
                f.Date = string.Format("{0},{1}", dtDepart.ToString("yyyy-MM-dd"), rfFlightSearchTime.StrFieldValue);
            else
                f.Date = dtDepart.ToString("yyyy-MM-dd");
            // A missing direct field means all flights, and a nonzero value means direct flights
            // only.
            f.DirectOnly = rfFlightSearchDirect == null ? false : (rfFlightSearchDirect.IntFieldValue != 0);

            // Values are saved and views hidden only after every check has passed.
            rcFlightSearch.SaveControlValues();
            HideAll();

            ProxyControl = new ProxyServerProgressControl(this, f);
            if (null != ProxyControl) {
                ProxyControl.ProxyRequestCompleted += ProxyControl_ProxyRequestCompleted_FlightScheduleSearch;
                ProxyControl.Dock = DockStyle.Bottom;
                Controls.Add(ProxyControl);
            }
            SetViewType(ViewType);
        }

        /// <summary>
        /// Finishes a schedule request the way the status handler does. The differences are the
        /// airport-first order, ShowStatus false, and a menu refresh on the failure paths too.
        /// </summary>
        private void ProxyControl_ProxyRequestCompleted_FlightScheduleSearch(Object sender) {
            FlightSearchProxyServer f = (FlightSearchProxyServer) ProxyControl.ProxyServer;

            HideAll();
            Controls.Remove(ProxyControl);
            ProxyControl.Dispose();
            ProxyControl = null;

            f.ProcessResponse(ref FlightFromAirports, ref FlightToAirports, ref FlightSearchResults);

            // Ambiguous airports send the user to the airport view, which returns to the schedule
            // search and reruns it.
            if (FlightFromAirports.Count != 0 || FlightToAirports.Count != 0) {
                FlightAirportHandler.FromAirports = FlightFromAirports;
                FlightAirportHandler.ToAirports = FlightToAirports;
                FlightAirportHandler.NextView = ViewTypes.FlightScheduleSearch; // Return to us
                vType = ViewTypes.FlightAirport;
                Utility.AddMenuHack(this);
                return;
            }


            if (ProxyServerBase.LastError != string.Empty) {
                MessageBox.Show(ProxyServerBase.LastError, Strings.FlightSchedules, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                SetViewType(ViewType);
                Utility.AddMenuHack(this);
                return;
            }

            if (FlightSearchResults.Count == 0) {
                MessageBox.Show(Strings.NoFlightsMsg, Strings.FlightSchedules, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                SetViewType(ViewType);
                Utility.AddMenuHack(this);
                return;
            }

            if (FlightSearchResults.Count == 1) {
                ctlFlightInfo.Flight = FlightSearchResults[0];
                // Schedule results open the info view without status.
                ctlFlightInfo.ShowStatus = false;
                vType = ViewTypes.FlightInfo;
                Utility.AddMenuHack(this);
                return;
            }

            FlightResultsHandler.Data = FlightSearchResults;
            SetFlightResultsSort(rfFlightResultsSortOrder.IntFieldValue);
            // A later pick from the results list also opens without status.
            bResultsFromStatus = false;

            vType = ViewTypes.FlightResults;
            Utility.AddMenuHack(this);
            return;
        }
        #endregion

        #region Flight Airports

        /// <summary>
        /// Handles a pick in the airport list. The from list is resolved before the to list, and
        /// each pick writes its code into the form that NextView names.
        /// </summary>
        private void rlFlightAirport_ListItemSelected(object sender, RenderedListEventArgs e) {
            AirportItem ai = FlightAirportHandler.GetSelectedItem() as AirportItem;
            if (ai == null)
                return;

            // A non-empty from list means this pick is the from airport.
            if (FlightAirportHandler.FromAirports != null && FlightAirportHandler.FromAirports.Count != 0) {
                if (FlightAirportHandler.NextView == ViewTypes.FlightStatusSearch)
                    rfFlightStatusFrom.StrFieldValue = ai.Code;
                else
                    rfFlightSearchFrom.StrFieldValue = ai.Code;

                // Clearing the from list makes the next pick fall through to the to branch below.
                FlightAirportHandler.FromAirports.Clear();

                // When the to location is also ambiguous, the handler is reset and the airport
                // view is shown again for that list.
                if (FlightAirportHandler.ToAirports != null && FlightAirportHandler.ToAirports.Count != 0) {
                    FlightAirportHandler.Reset();
                    SetViewType(ViewTypes.FlightAirport);
                    return;
                }
                // This pops the search view pushed when the airport view opened, then reruns the
                // original search with the chosen code.
                CallStack.Pop();
                SetViewType(FlightAirportHandler.NextView);
                if (FlightAirportHandler.NextView == ViewTypes.FlightStatusSearch)
                    DoStatusSearch();
                else
                    DoScheduleSearch();
                return;
            }

            // The from list is empty here, so this pick is the to airport.
            if (FlightAirportHandler.NextView == ViewTypes.FlightStatusSearch)
                rfFlightStatusTo.StrFieldValue = ai.Code;
            else
                rfFlightSearchTo.StrFieldValue = ai.Code;

            // With both lists empty, the search view is restored as above and the search reruns
            // with the chosen codes.
            FlightAirportHandler.ToAirports.Clear();

            CallStack.Pop();
            SetViewType(FlightAirportHandler.NextView);
            if (FlightAirportHandler.NextView == ViewTypes.FlightStatusSearch)
                DoStatusSearch();
            else
                DoScheduleSearch();
        }
        #endregion

        #region Flight Results
        /// <summary>
        /// Fills the sort combo box in the order SetFlightResultsSort maps: duration 0, airline 1,
        /// departure 2, arrival 3, stops 4. It also hooks the change event so that a new choice
        /// re-sorts at once.
        /// </summary>
        private void rcFlightResults_CustomFormActivateItem(object sender, CustomFormEventArgs e) {
            ExpressComboBox ecb = e.EditableControl as ExpressComboBox;

            if (ecb != null) {
                switch (e.Item.Name) {
                    case "flt_result_sort":
                        ecb.Items.Add(Strings.Duration);
                        ecb.Items.Add(Strings.Airline);
                        ecb.Items.Add(Strings.DepartureTime);
                        ecb.Items.Add(Strings.ArrivalTime);
                        ecb.Items.Add(Strings.Stops);
                        ecb.SelectedIndex = e.Item.IntFieldValue;
                        ecb.SelectedIndexChanged += new EventHandler(FlightResults_SelectedIndexChanged);
                        break;
                }
            }
        }

        /// <summary>
        /// Applies a new sort choice straight away from the combo box's current index.
        /// </summary>
        void FlightResults_SelectedIndexChanged(object sender, EventArgs e) {
            ExpressComboBox ecb = sender as ExpressComboBox;
            if (ecb == null)
                return;

            SetFlightResultsSort(ecb.SelectedIndex);
        }

        /// <summary>
        /// Maps a sort index to the handler's order. An index outside 0–4 keeps the current order,
        /// but the list is still repainted.
        /// </summary>
        private void SetFlightResultsSort(int iSort) {
            switch (iSort) {
                case 0:
                    FlightResultsHandler.Sort = FlightResultsListHandler.SortOrder.Duration;
                    break;
                case 1:
                    FlightResultsHandler.Sort = FlightResultsListHandler.SortOrder.Airline;
                    break;
                case 2:
                    FlightResultsHandler.Sort = FlightResultsListHandler.SortOrder.DepartureTime;
                    break;
                case 3:
                    FlightResultsHandler.Sort = FlightResultsListHandler.SortOrder.ArrivalTime;
                    break;
                case 4:
                    FlightResultsHandler.Sort = FlightResultsListHandler.SortOrder.Stops;
                    break;
            }
            rlFlightResults.Invalidate();
        }

        /// <summary>
        /// Opens the info view for the picked result and does nothing when no flight item is
        /// selected.
        /// </summary>
        private void rlFlightResults_ListItemSelected(object sender, RenderedListEventArgs e) {
            ctlFlightInfo.Flight = FlightResultsHandler.GetSelectedItem() as FlightItem;
            if (ctlFlightInfo.Flight == null)
                return;
            // Status is shown only when the list came from a status search.
            ctlFlightInfo.ShowStatus = bResultsFromStatus;
            vType = ViewTypes.FlightInfo;
        }
		#endregion

		#region Flight Info
		/// <summary>
		/// Shows the selected flight's status when the "FLIGHT" channel may launch. The check runs
		/// before Activate, and nothing happens while a request is in flight.
		/// </summary>
		private void menuStatus_Click(object sender, EventArgs e) {
			if (ProxyControl != null)
				return;
			bool CanLaunch = PEXShared.Data.ChannelManagement.CanLaunch("FLIGHT");
			// Workaround for CE focus issues
			Activate();
			if (CanLaunch) {
				ctlFlightInfo.ShowStatus = true;
				// Passes false, where menuUpdate_Click passes true.
				ctlFlightInfo.UpdateStatus(false);
			}
		}
		#endregion

		#region Hotel Search
		/// <summary>
		/// Fills the state and country combo boxes of the hotel form.
		/// </summary>
		private void rcHotelSearch_CustomFormActivateItem(object sender, CustomFormEventArgs e) {
            ExpressComboBox ecb = e.EditableControl as ExpressComboBox;
            if (ecb == null)
                return;

            RenderedField cntl = e.Item;

            switch (cntl.Name) {
                case "hotel_state":
                    foreach (StateIdentifier si in Utility.States)
                        ecb.Items.Add( si.State);
                    // A stored state index of -1 becomes 0, so the field then holds the first
                    // state.
                    if (cntl.IntFieldValue == -1)
                        cntl.IntFieldValue = 0;
                    ecb.SelectedIndex = cntl.IntFieldValue;
                    break;
                case "hotel_country":
                    foreach (CountryItem ci in settings.Countries)
                        ecb.Items.Add(ci.Name);
                    ecb.SelectedIndex = cntl.IntFieldValue;
                    break;
            }
        }
        
		/// <summary>
		/// Leaving the country field updates the zip code fields.
		/// </summary>
		private void rcHotelSearch_CustomFormDeactivateItem(object sender, CustomFormEventArgs e) {
			if (e.Item.Name.Equals("hotel_country"))
				UpdateZipCodeFields();
		}

		/// <summary>
		/// Handles a pick from the address history. The field then holds a key of the form
		/// "address, city, state, zip, country" built by CheckHotelSearchParams, and the key is
		/// split back into the separate fields.
		/// </summary>
		private void rfHotelSearchAddress_RenderedListItemSelected(object sender, RenderedListEventArgs e) {
            if (e.SelectedIndex == -1)
                return;

			string[] strSearch = rfHotelSearchAddress.StrFieldValue.Split(',');

			// Only a key with exactly five parts is unpacked, and any other text stays in the
			// address field.
			if(strSearch.Length == 5) {
				rfHotelSearchAddress.StrFieldValue = strSearch[0].Trim();
				rfHotelSearchAddress.IntFieldValue = -1;
				rfHotelSearchCity.StrFieldValue = strSearch[1].Trim();
				strSearch[2] = strSearch[2].Trim();
				// The state is matched by abbreviation and the country by code. When nothing
				// matches, that field keeps its old value.
				for (int i = 0; i < Utility.States.Count; i ++) {
					if (Utility.States[i].Abbreviation == strSearch[2]) {
						rfHotelSearchState.IntFieldValue = i;
						rfHotelSearchState.StrFieldValue = Utility.States[i].State;
						break;
					}
				}

				rfHotelSearchZip.StrFieldValue = strSearch[3].Trim();

				strSearch[4] = strSearch[4].Trim();
				for (int i = 0; i < settings.Countries.Count; i ++) {
					if (settings.Countries[i].Code == strSearch[4]) {
						rfHotelSearchCountry.IntFieldValue = i;
						rfHotelSearchCountry.StrFieldValue = settings.Countries[i].Name;
						break;
					}
                }
            }
        }

        /// <summary>
        /// Shortens a history key for display by dropping its empty parts.
        /// </summary>
        private void rfHotelSearchAddress_RenderedListHistoryText(object sender, RenderedListHistoryTextEventArgs e) {
            if (e.HistoryItem == null)
                return;

            string displayItem = e.HistoryItem;
            // Replace works on non-overlapping matches, so it runs twice. ", , , 12345, US"
            // becomes ", , 12345, US" and then ", 12345, US". The two trims below then cut ", US"
            // and the leading ", ", leaving "12345".
            displayItem = displayItem.Replace(", , ", ", ");
            displayItem = displayItem.Replace(", , ", ", ");

            if (displayItem.EndsWith(", US"))
                displayItem = displayItem.Substring(0, displayItem.Length - 4);
            if (displayItem.StartsWith(", "))
                displayItem = displayItem.Substring(2);

            e.HistoryItem = displayItem;
        }

        
        /// <summary>
        /// Opens the recent hotels view unless a request is in flight.
        /// </summary>
        private void menuRecent_Click(object sender, EventArgs e) {
            if (ProxyControl != null)
                return;

            vType = ViewTypes.HotelRecent;
        }

        /// <summary>
        /// Checks the hotel search fields and returns true when the search may go ahead. On success
        /// the search is added to the address history.
        /// </summary>
        private bool CheckHotelSearchParams() {
            rcHotelSearch.EndEditMode();

            // A state is needed only when the country is the US or Canada.
            bool bStateRequired = (rfHotelSearchCountry.IntFieldValue == settings.GetCountryIndex("US") ||
                                   rfHotelSearchCountry.IntFieldValue == settings.GetCountryIndex("CA"));
            bool isAirportSearch = false;
            // An address of exactly three characters counts as an airport search, which skips the
            // location checks below.
            if (rfHotelSearchAddress.StrFieldValue.Length == 3)
                isAirportSearch = true;

            string strStateAbbr = string.Empty;
            if (rfHotelSearchState.IntFieldValue != -1)
                strStateAbbr = Utility.States[rfHotelSearchState.IntFieldValue].Abbreviation;

            string strCountryCode = string.Empty;
            // A country index of -1 or one past the list leaves the code empty.
            if(rfHotelSearchCountry.IntFieldValue != -1 && rfHotelSearchCountry.IntFieldValue < settings.Countries.Count)
                strCountryCode = settings.Countries[rfHotelSearchCountry.IntFieldValue].Code;

            // Commas in the address, city and zip are turned into spaces so that the key always
            // splits into 5 parts.
            string searchKey = string.Format("{0}, {1}, {2}, {3}, {4}", rfHotelSearchAddress.StrFieldValue.Replace(",", " "), rfHotelSearchCity.StrFieldValue.Replace(",", " "), strStateAbbr, rfHotelSearchZip.StrFieldValue.Replace(",", " "), strCountryCode);
            // With a state required, the search needs either a zip or both a city and a state.
            // Otherwise it needs a zip or a city.
            if (!isAirportSearch) {
                bool bError = false;
                if (bStateRequired) {
                    if (rfHotelSearchZip.StrFieldValue.Equals(string.Empty) && (rfHotelSearchCity.StrFieldValue.Equals(string.Empty) || strStateAbbr.Equals(string.Empty)))
                        bError = true;
                }
                else if (rfHotelSearchZip.StrFieldValue.Equals(string.Empty) && rfHotelSearchCity.StrFieldValue.Equals(string.Empty))
                    bError = true;
                if (bError) {
                    MessageBox.Show(Strings.HotelSearchMsg, Strings.HotelSearch, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    return false;
                }
            }
            // The history gets the full key that rfHotelSearchAddress_RenderedListItemSelected
            // later splits back into fields.
            RenderedFieldCache.Instance.AppendHistory(rfHotelSearchAddress.Name, searchKey, 6);

            return true;
        }
        #endregion
    }
}
