/*
 * Handles the hotel, travel-link and currency screens of the main form, along with shared menu
 * commands. Hotel searches, hotel detail lookups and updates build a proxy request from form
 * state, dock a ProxyServerProgressControl at the bottom, and finish in a completion handler that
 * removes that control, processes the reply and switches the view. The ProxyControl field doubles
 * as a busy flag: while it is non-null, new requests and several menu commands return at once. The
 * currency combo handlers share cbCurrency, iMostCommon, iComplete, iPrevious and strPrevious, so
 * each activation must be paired with its deactivation.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Microsoft.Win32;

using PEXShared.Controls;
using PEXShared.Controls.DataEntry;
using PEXShared.Data;
using PEXShared.Forms;
using PEXShared.Interfaces;
using PEXShared.Miscellaneous;
using PEXShared.Server;
using PEXShared.Server.Supercall;
using Travel.Data;
using Travel.Handler_Support;
using Travel.Server;

namespace Travel.Forms
{
	/// <summary>
	///		Summary description for MainForm.
	/// </summary>
	public partial class MainForm : PEXShared.Forms.BaseForm
	{
		#region Views, Event Handlers, and Utilities
		/// <summary>
		/// Fills the combo box of a hotel option field when it opens for editing. The order of the
		/// entries is the index scheme that DoHotelSearch decodes. For rating, 0 is any and 1 to 5
		/// run from five stars down to one. For price, 0 is any and 1 to 5 run from the highest
		/// band to the lowest. The field's stored integer becomes the selected index.
		/// </summary>
		private void rcHotelOptions_CustomFormActivateItem(object sender, CustomFormEventArgs e)
		{
			ExpressComboBox o = e.EditableControl as ExpressComboBox;
			if(o == null) return;

			switch(e.Item.Name)
			{
				case "hotel_rating":
					o.Items.Add(Strings.Any);
					o.Items.Add(Strings.FiveStar);
					o.Items.Add(Strings.FourStar);
					o.Items.Add(Strings.ThreeStar);
					o.Items.Add(Strings.TwoStar);
					o.Items.Add(Strings.OneStar);
					o.SelectedIndex = e.Item.IntFieldValue;
					break;

				case "hotel_price":
					o.Items.Add(Strings.Any);
					o.Items.Add(Strings.Over250);
					o.Items.Add(Strings.Between150and250);
					o.Items.Add(Strings.Between100and150);
					o.Items.Add(Strings.Between50and100);
					o.Items.Add(Strings.Below50);
					o.SelectedIndex = e.Item.IntFieldValue;
					break;
			}
		}

		private void DoHotelSearch()
		{
			// Commits any open editor so the option fields hold their latest values, then returns
			// if another request is still running.
			this.rcHotelOptions.EndEditMode();
			if(ProxyControl != null) return;

			HotelSearchProxyServer proxy = new HotelSearchProxyServer();
			if(proxy != null)
			{
				// A three-character entry goes out as an airport search. Anything else, including
				// an empty entry, is sent as a street address with city, state and postal code.
				if(this.rfHotelSearchAddress.StrFieldValue.Length == 3)
				{
					proxy.Mode = HotelSearchProxyServer.SearchMode.ByAirport;
					proxy.Airport = this.rfHotelSearchAddress.StrFieldValue;

					// A country index of -1, or one at or past the end of settings.Countries,
					// sends an empty country code instead of indexing out of range.
					if(this.rfHotelSearchCountry.IntFieldValue != -1
						&& this.rfHotelSearchCountry.IntFieldValue < settings.Countries.Count)
						proxy.Country = settings.Countries[this.rfHotelSearchCountry.IntFieldValue].Code;
					else
						proxy.Country = string.Empty;
				}
				else
				{
					proxy.Mode = HotelSearchProxyServer.SearchMode.ByAddress;
					proxy.Address = this.rfHotelSearchAddress.StrFieldValue;
					proxy.City = this.rfHotelSearchCity.StrFieldValue;
					proxy.State = this.rfHotelSearchState.StrFieldValue;
					proxy.PostalCode = this.rfHotelSearchZip.StrFieldValue;

					if(this.rfHotelSearchCountry.IntFieldValue != -1
						&& this.rfHotelSearchCountry.IntFieldValue < settings.Countries.Count)
						proxy.Country = settings.Countries[this.rfHotelSearchCountry.IntFieldValue].Code;
					else
						proxy.Country = string.Empty;
				}

				proxy.HotelName = this.rfHotelOptionsName.StrFieldValue;

				// Maps the price combo index to a "low,high" pair. Index 1 leaves the high side
				// blank ("250,") and index 0 sends an empty string. Any other index leaves Price
				// unset.
				switch(this.rfHotelOptionsPrice.IntFieldValue)
				{
					case 0: proxy.Price = string.Empty; break;
					case 1: proxy.Price = "250,"; break;
					case 2: proxy.Price = "150,250"; break;
					case 3: proxy.Price = "100,150"; break;
					case 4: proxy.Price = "50,100"; break;
					case 5: proxy.Price = "0,50"; break;
				}

				// Reverses the combo order into a star count, so index 1 sends "5" and index 5
				// sends "1".
				switch(this.rfHotelOptionsRating.IntFieldValue)
				{
					case 0: proxy.Rating = string.Empty; break;
					case 1: proxy.Rating = "5"; break;
					case 2: proxy.Rating = "4"; break;
					case 3: proxy.Rating = "3"; break;
					case 4: proxy.Rating = "2"; break;
					case 5: proxy.Rating = "1"; break;
				}

				// Builds a comma list of amenity codes 1 to 6 from the checked fields. Every code
				// except the first is appended with a leading comma. For example, fitness and pool
				// alone give ",2,5", and the trim below turns that into "2,5".
				StringBuilder o = new StringBuilder();
				if(this.rfHotelOptionsBusCtr.IntFieldValue != 0) o.Append("1");
				if(this.rfHotelOptionsFitCtr.IntFieldValue != 0) o.Append(",2");
				if(this.rfHotelOptionsInternet.IntFieldValue != 0) o.Append(",3");
				if(this.rfHotelOptionsKitchen.IntFieldValue != 0) o.Append(",4");
				if(this.rfHotelOptionsPool.IntFieldValue != 0) o.Append(",5");
				if(this.rfHotelOptionsRestaurant.IntFieldValue != 0) o.Append(",6");
				if(o.Length > 0 && o[0] == ',') o.Remove(0, 1);
				proxy.Amenities = o.ToString();
				// Asks for the first 300 results, starting at offset 0.
				proxy.Offset = 0;
				proxy.Limit = 300;

				// Go ahead and save the control values here in case of error
				this.rcHotelSearch.SaveControlValues();
				this.rcHotelOptions.SaveControlValues();

				// Hides the current view before the progress control is added; SetViewType then
				// reapplies the current view alongside it.
				HideAll();
				
				// Storing the control in ProxyControl marks the form busy until the completion
				// handler clears it.
				ProxyControl = new ProxyServerProgressControl(this, proxy);
				if(ProxyControl != null)
				{
					ProxyControl.ProxyRequestCompleted += new ProxyRequestCompleted(ProxyControl_ProxyRequestCompleted_HotelSearch);
					ProxyControl.Dock = DockStyle.Bottom;
					this.Controls.Add(ProxyControl);
				}
				SetViewType(ViewType);
			}
		}

		private void ProxyControl_ProxyRequestCompleted_HotelSearch(object sender)
		{
			// The proxy is read from the progress control before that control is disposed.
			// ProxyControl is cleared before the reply is processed, so later requests are not
			// blocked even when an error returns early below.
			HotelSearchProxyServer o = (HotelSearchProxyServer)this.ProxyControl.ProxyServer;
			HideAll();
			this.Controls.Remove(this.ProxyControl);
			this.ProxyControl.Dispose();
			this.ProxyControl = null;
			// Fills HotelSearchResults from the reply. Failure is reported through the static
			// ProxyServerBase.LastError, checked next.
			o.ProcessResponse(ref this.HotelSearchResults);

			// Check the results for validity
			if(ProxyServerBase.LastError != string.Empty)
			{
				MessageBox.Show(ProxyServerBase.LastError, Strings.HotelSearch,
					MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation,
					MessageBoxDefaultButton.Button1);
				SetViewType(ViewType); return;
			}

			if(this.HotelSearchResults.Count == 0)
			{
				MessageBox.Show(Strings.NoHotelsMsg, Strings.HotelSearch,
					MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation,
					MessageBoxDefaultButton.Button1);
				SetViewType(ViewType); return;
			}

			// If we get here, then we got something to show
			this.HotelResultsHandler.Data = this.HotelSearchResults;
			// Selects the first hotel and resets the sort field to index 0, Location, so the list,
			// the sort field and the handler's sort order agree.
			this.HotelResultsHandler.SetSelectedIndex(0);
			this.rlHotelResults.EnsureSelectedItemVisible();

			this.rfHotelResultsSortOrder.IntFieldValue = 0;
			this.rfHotelResultsSortOrder.StrFieldValue = PEXShared.Data.SharedStrings.Location;
			this.SetHotelResultsSort(this.rfHotelResultsSortOrder.IntFieldValue);

			this.vType = ViewTypes.HotelResults;

			Utility.AddMenuHack(this);
		}

		private void rlHotelRecent_ListItemSelected(object sender, RenderedListEventArgs e)
		{
			// Recent hotels keep their Details once fetched. A hotel that already has details
			// opens at once, and one without triggers a details request.
			HotelItem o = this.HotelRecentHandler.GetSelectedItem() as HotelItem;
			if(o == null) return;

			// If the details have not been retrieved yet, request them
			if(o.Details == null)
				ShowHotelInfo(o);
			else
			{
				this.ctlHotelInfo.Hotel = o;

				// Show the results and necessary buttons only
				this.vType = ViewTypes.HotelInfo;
			}
		}

		private void rcHotelResults_CustomFormActivateItem(object sender, CustomFormEventArgs e)
		{
			ExpressComboBox o = e.EditableControl as ExpressComboBox;
			if(o == null) return;

			switch(e.Item.Name)
			{
				// Entry order must match the cases in SetHotelResultsSort: 0 Location, 1 Rating, 2
				// Price, 3 Name. The change handler re-sorts immediately rather than waiting for
				// the editor to close.
				case "hotel_result_sort":
					o.Items.Add(PEXShared.Data.SharedStrings.Location);
					o.Items.Add("Rating");
					o.Items.Add("Price");
					o.Items.Add("Name");
					o.SelectedIndex = e.Item.IntFieldValue;
					o.SelectedIndexChanged += new EventHandler(HotelResults_SelectedIndexChanged);
					break;			
			}
		}

		private void HotelResults_SelectedIndexChanged(object sender, EventArgs e)
		{
			ExpressComboBox o = sender as ExpressComboBox;
			if(o == null) return;

			this.SetHotelResultsSort(o.SelectedIndex);
		}

		private void SetHotelResultsSort(int iSort)
		{
			// An index outside 0 to 3 keeps the current sort but still repaints the list.
			switch(iSort)
			{
				case 0: this.HotelResultsHandler.Sort = HotelResultsListHandler.SortOrder.Location; break;
				case 1: this.HotelResultsHandler.Sort = HotelResultsListHandler.SortOrder.Rating; break;
				case 2: this.HotelResultsHandler.Sort = HotelResultsListHandler.SortOrder.Price; break;
				case 3: this.HotelResultsHandler.Sort = HotelResultsListHandler.SortOrder.Name; break;
			}
			this.rlHotelResults.Invalidate();
		}

		private void rlHotelResults_ListItemSelected(object sender, RenderedListEventArgs e)
		{
			// Passes null when nothing is selected, and ShowHotelInfo ignores null.
			ShowHotelInfo(this.HotelResultsHandler.GetSelectedItem() as HotelItem);
		}

		private void ShowHotelInfo(HotelItem Hotel)
		{
			if(Hotel == null) return;
			if(ProxyControl != null) return;

			HotelDetailsProxyServer proxy = new HotelDetailsProxyServer();
			if(proxy != null)
			{
				proxy.Hotel = Hotel;
				// Asks for a 180 by 180 PNG picture, with both sides scaled by Configuration for
				// the display.
				proxy.ImageSize = new System.Drawing.Size(Configuration.ScaleX(180), Configuration.ScaleY(180));
				proxy.ImageFormat = HotelDetailsProxyServer.Format.png;

				HideAll();
				ProxyControl = new ProxyServerProgressControl(this, proxy);
				if(ProxyControl != null)
				{
					ProxyControl.ProxyRequestCompleted += new ProxyRequestCompleted(ProxyControl_ProxyRequestCompleted_HotelDetails);
					ProxyControl.Dock = DockStyle.Bottom;
					this.Controls.Add(ProxyControl);
				}
				SetViewType(ViewType);
			}
		}

		private void ProxyControl_ProxyRequestCompleted_HotelDetails(object sender)
		{
			HotelDetailsProxyServer o = (HotelDetailsProxyServer)this.ProxyControl.ProxyServer;
			HideAll();
			this.Controls.Remove(this.ProxyControl);
			this.ProxyControl.Dispose();
			this.ProxyControl = null;
			// Fills the details of o.Hotel from the reply. If no error is set but Details is still
			// null, the form simply returns to the current view.
			o.ProcessResponse();

			// Check the results for validity
			if(ProxyServerBase.LastError != string.Empty)
			{
				MessageBox.Show(ProxyServerBase.LastError, Strings.HotelDetails,
					MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation,
					MessageBoxDefaultButton.Button1);
				SetViewType(ViewType);
				return;
			}

			// If the details structure is null, just return
			if(o.Hotel.Details == null)
			{
				this.SetViewType(ViewType); return;
			}

			// Only hotels whose details arrived are stored with settings.AddHotel, which is what
			// lets rlHotelRecent_ListItemSelected reuse them. The recent list is then set to its
			// first entry.
			settings.AddHotel(o.Hotel);
			this.HotelRecentHandler.SetSelectedIndex(0);
			this.rlHotelRecent.EnsureSelectedItemVisible();

			this.ctlHotelInfo.Hotel = o.Hotel;

			// Show the results and necessary buttons only
			this.vType = ViewTypes.HotelInfo;

			Utility.AddMenuHack(this);
		}

		private void menuMap_Click(object sender, EventArgs e)
		{
			if(ProxyControl != null) return;
			HotelItem _Hotel = this.ctlHotelInfo.Hotel;
			if(_Hotel != null)
			{
				// Joins the non-empty parts as "Address1 City, State PostalCode", adding each
				// separator only when text precedes it. With just City and State set, the result
				// is "City, State".
				StringBuilder o = new StringBuilder();
				if(_Hotel.Address1 != string.Empty) o.Append(_Hotel.Address1);
				if(_Hotel.City != string.Empty)
				{
					if(o.Length > 0) o.Append(" ");
					o.Append(_Hotel.City);
				}
				if(_Hotel.State != string.Empty)
				{
					if(o.Length > 0) o.Append(", ");
					o.Append(_Hotel.State);
				}
				if(_Hotel.PostalCode != string.Empty)
				{
					if(o.Length > 0) o.Append(" ");
					o.Append(_Hotel.PostalCode);
				}
				
				IProvideCommonService svr = Utility.CommonService;
				// When MapLocation returns true, the view is set back to PageOne and this form
				// closes. If it returns false, or there is no common service, nothing changes.
				if(svr != null && svr.MapLocation(this, o.ToString(), _Hotel.CountryCode))
				{
					this.ViewType = ViewTypes.PageOne;
					this.Close();
				}
			}
		}

		private void menuSaveToContacts_Click(object sender, EventArgs e)
		{
			if(ProxyControl != null) return;
			HotelItem _Hotel = this.ctlHotelInfo.Hotel;
			if(_Hotel != null)
			{
				// Copies the shown hotel's name, address and phone number into a contact, passing
				// empty strings as the second and third arguments, then confirms with the hotel
				// name.
				Utility.AddContact(
					_Hotel.Name, string.Empty, string.Empty,
					_Hotel.Address1, _Hotel.City, _Hotel.State,
					_Hotel.PostalCode, _Hotel.PhoneNumber
					);

				MessageBox.Show(string.Format(PEXShared.Data.SharedStrings.AddedToContactsFormat, _Hotel.Name));
			}
		}

		private void rlLinks_ListItemSelected(object sender, PEXShared.Controls.RenderedListEventArgs e)
		{
			// A selection that is not a TravelLinkCatagoryItem gives the sub-list a null category.
			this.SubLinksHandler.Catagory = this.LinksHandler.GetSelectedItem() as TravelLinkCatagoryItem;
			this.vType = ViewTypes.TravelLinksList;
		}

		private void rlSubLinks_ListItemSelected(object sender, RenderedListEventArgs e)
		{
			// Selecting a sub-link dials it through menuCall_Click, which in the TravelLinksList
			// view uses the selected link's phone number.
			this.menuCall_Click(this, null);
		}

		/// <summary>
		/// Setup lists
		/// </summary>
		private void rcConvert_CustomFormActivateItem(object sender, CustomFormEventArgs e)
		{
			int ndx, iSelected;

			switch(e.Item.Name)
			{
				case "currency_from":
				case "currency_to":
					// Save the instance locally
					cbCurrency = e.EditableControl as ExpressComboBox;

					// Save the starting value in case the user selects currency history or complete list
					this.iPrevious = e.Item.IntFieldValue;
					this.strPrevious = e.Item.StrFieldValue;

					// First add the most common to the list box
					ndx = 0;
					// Walks settings.Currencies and inserts a header row each time Priority
					// changes to 1 (MostCommon) or 2 (Complete), recording each header's row. For
					// priorities 1,1,1,2,2 the list reads MostCommon, c0, c1, c2, Complete, c3,
					// c4, with iMostCommon 0 and iComplete 4.
					foreach(CurrencyItem item in settings.Currencies)
					{
						if(item.Priority != ndx)
						{
							ndx = item.Priority;
							switch(ndx)
							{
								case 1:
									cbCurrency.Items.Add(Strings.MostCommon);
									iMostCommon = cbCurrency.Items.Count - 1; break;
								case 2:
									cbCurrency.Items.Add(Strings.Complete);
									iComplete = cbCurrency.Items.Count - 1; break;
							}
						}
						cbCurrency.Items.Add(FormatCurrency(item));
					}

					// Set the selected index adjusting for the header items
					iSelected = e.Item.IntFieldValue + 1;
					// Continuing that example, a stored value of 3 (c3) becomes 4, and since 4 is
					// at least iComplete it becomes 5, the row of c3. A result past the end of the
					// list selects nothing.
					if(iSelected >= iComplete) iSelected++;
					if(iSelected >= cbCurrency.Items.Count || iSelected < -1) iSelected = -1;
					cbCurrency.SelectedIndex = iSelected;
					break;
			}
		}

		/// <summary>
		/// Make sure that the header items don't go into effect
		/// </summary>
		private void rcConvert_CustomFormDeactivateItem(object sender, CustomFormEventArgs e)
		{
			RenderedField r;
			int i;

			switch(e.Item.Name)
			{
				case "currency_from":
				case "currency_to":
					// A header item may have been selected, replace with previous
					if(e.EditableControl == cbCurrency)
					{
						r = e.Item;
						if(r == null) return;

						// Here the field's integer is the chosen combo row. In the example, row 5
						// drops to 4 for the Complete header and then to 3 for the MostCommon
						// header, which is the index of c3 in settings.Currencies. Choosing row 0
						// or row 4 restores the value saved at activation.
						i = r.IntFieldValue;
						if(i == iMostCommon || i == iComplete)
						{
							r.IntFieldValue = iPrevious;
							r.StrFieldValue = strPrevious;
						}
						else
						{
							// compensate for the supplemental list item
							if(i > iComplete) i--;

							// compensate for the "Most Common" item in the list
							i--;
							r.IntFieldValue = i;
						}
					}
					// reset the instance variables
					iMostCommon = -1;
					iComplete = -1;
					cbCurrency = null;
					this.iPrevious = -1;
					this.strPrevious = string.Empty;
					break;
			}
		}

		private CurrencyItem GetCurrency(int ndx)
		{
			// Indexes settings.Currencies directly with the field's stored value, which is the
			// header-free index that rcConvert_CustomFormDeactivateItem writes back.
			return settings.Currencies[ndx];
		}

		private void menuConvert_Click(object sender, EventArgs e)
		{
			// Commits the amount editor first so StrFieldValue holds what was typed.
			this.rcConvert.EndEditMode();
			string amount = this.rfCurrencyAmount.StrFieldValue;

			try
			{
				float famount = Utility.ParseFloat(amount);
				CurrencyItem i1 = GetCurrency(this.rfCurrencyFrom.IntFieldValue);
				CurrencyItem i2 = GetCurrency(this.rfCurrencyTo.IntFieldValue);

				if(i1 == null || i2 == null)
				{
					this.rsCurrencyValue1.StrText = string.Empty;
					this.rsCurrencyValue2.StrText = string.Empty;
					return;
				}

				// Calculate the Forward exchange rate
				float multiplier = i1.Rate / i2.Rate;
				// Take an amount of 10, a from-rate of 2 and a to-rate of 4. The multiplier is
				// 0.5, so the first line reads "10 X = 5.0000 Y". The backward line computes 10 /
				// 0.5 and reads "10 Y = 20.0000 X".
				float result = famount * multiplier;
				this.rsCurrencyValue1.StrText = string.Format("{0} {1} = {2:F4} {3}", amount, i1.Symbol, result, i2.Symbol);

				// Calculate the Backward exchange rate
				result = famount / multiplier;
				this.rsCurrencyValue2.StrText = string.Format("{0} {1} = {2:F4} {3}", amount, i2.Symbol, result, i1.Symbol);
			}
			catch
			{
				// Any exception from parsing, lookup or formatting blanks both result lines, so no
				// partial answer is shown.
				this.rsCurrencyValue1.StrText = string.Empty;
				this.rsCurrencyValue2.StrText = string.Empty;
			}
			this.rcConvert.Invalidate();
		}

		private void menuLastEntries_Click(object sender, EventArgs e)
		{
			// Only the three search views respond; in any other view this command does nothing.
			switch(this.ViewType)
			{
				case ViewTypes.FlightStatusSearch:
					this.rcFlightStatusSearch.RefreshAllFields();
					break;

				case ViewTypes.FlightScheduleSearch:
					this.rcFlightSearch.RefreshAllFields();
					break;

				case ViewTypes.HotelSearch:
					this.rcHotelSearch.RefreshAllFields();
					break;
			}
		}

		private void menuClearEntries_Click(object sender, EventArgs e)
		{
			// Each case ends editing on its rendered control before resetting the fields, then
			// repaints that control.
			switch(this.ViewType)
			{
				case ViewTypes.FlightStatusSearch:
					this.rcFlightStatusSearch.EndEditMode();
					this.rfFlightStatusFrom.StrFieldValue = string.Empty;
					this.rfFlightStatusTo.StrFieldValue = string.Empty;
					this.rfFlightStatusNum.StrFieldValue = string.Empty;
					this.rfFlightStatusAirline.StrFieldValue = Strings.Any;
					this.rfFlightStatusAirline.IntFieldValue = 0;
					// The date resets to today, shown through Strings.TodayFormat, with index 0.
					this.rfFlightStatusDate.StrFieldValue = string.Format(Strings.TodayFormat, DateTime.Today.ToShortDateString());
					this.rfFlightStatusDate.IntFieldValue = 0;
					this.rfFlightStatusTime.StrFieldValue = Strings.Any;
					this.rfFlightStatusTime.IntFieldValue = 0;
					this.rcFlightStatusSearch.Invalidate();
					break;

				case ViewTypes.FlightScheduleSearch:
					this.rcFlightSearch.EndEditMode();
					this.rfFlightSearchFrom.StrFieldValue = string.Empty;
					this.rfFlightSearchTo.StrFieldValue = string.Empty;
					this.rfFlightSearchAirline.StrFieldValue = Strings.Any;
					this.rfFlightSearchAirline.IntFieldValue = 0;
					this.rfFlightSearchDirect.IntFieldValue = 0;
					this.rfFlightSearchDate.StrFieldValue = string.Format("{0:d}", DateTime.Today);
					this.rfFlightSearchTime.StrFieldValue = PEXShared.Data.SharedStrings.All;
					this.rfFlightSearchTime.IntFieldValue = 0;
					this.rcFlightSearch.Invalidate();
					break;

				case ViewTypes.HotelSearch:
					this.rcHotelSearch.EndEditMode();
					this.rfHotelSearchAddress.StrFieldValue = string.Empty;
					this.rfHotelSearchCity.StrFieldValue = string.Empty;
					this.rfHotelSearchState.StrFieldValue = string.Empty;
					this.rfHotelSearchState.IntFieldValue = 0;
					this.rfHotelSearchZip.StrFieldValue = string.Empty;
					// The country defaults to the "US" entry. An index at or past the end of the
					// list leaves the field blank with -1.
					this.rfHotelSearchCountry.IntFieldValue = settings.GetCountryIndex("US");
					if(this.rfHotelSearchCountry.IntFieldValue >= settings.Countries.Count)
					{
						this.rfHotelSearchCountry.IntFieldValue = -1;
						this.rfHotelSearchCountry.StrFieldValue = string.Empty;
					}
					else
						this.rfHotelSearchCountry.StrFieldValue = settings.Countries[this.rfHotelSearchCountry.IntFieldValue].Name;
					this.rcHotelSearch.Invalidate();
					break;

				case ViewTypes.HotelOptions:
					this.rcHotelOptions.EndEditMode();
					this.rfHotelOptionsName.StrFieldValue = string.Empty;
					this.rfHotelOptionsRating.StrFieldValue = Strings.Any;
					this.rfHotelOptionsRating.IntFieldValue = 0;
					this.rfHotelOptionsPrice.StrFieldValue = Strings.Any;
					this.rfHotelOptionsPrice.IntFieldValue = 0;
					this.rfHotelOptionsBusCtr.IntFieldValue = 0;
					this.rfHotelOptionsFitCtr.IntFieldValue = 0;
					this.rfHotelOptionsInternet.IntFieldValue = 0;
					this.rfHotelOptionsKitchen.IntFieldValue = 0;
					this.rfHotelOptionsPool.IntFieldValue = 0;
					this.rfHotelOptionsRestaurant.IntFieldValue = 0;
					this.rcHotelOptions.Invalidate();
					break;
			}
		}

		private void menuClearHistory_Click(object sender, EventArgs e)
		{
			// Clears only the typed-entry history of the text fields that each search view keeps
			// history for.
			switch(this.ViewType)
			{
				case ViewTypes.FlightStatusSearch:
					this.rfFlightStatusFrom.ClearHistory();
					this.rfFlightStatusTo.ClearHistory();
					this.rfFlightStatusNum.ClearHistory();
					break;

				case ViewTypes.FlightScheduleSearch:
					this.rfFlightSearchFrom.ClearHistory();
					this.rfFlightSearchTo.ClearHistory();
					break;

				case ViewTypes.HotelSearch:
					this.rfHotelSearchAddress.ClearHistory();
					break;
			}
		}

		private void menuSelect_Click(object sender, EventArgs e)
		{
			if(ProxyControl != null) return;
			switch(this.ViewType)
			{
				case ViewTypes.FlightResults:
					// Passes null event arguments, which works because the selection handlers read
					// the selection from their list handlers rather than from the arguments.
					this.rlFlightResults_ListItemSelected(this, null);
					break;

				case ViewTypes.HotelRecent:
					this.rlHotelRecent_ListItemSelected(this, null);
					break;

				case ViewTypes.HotelResults:
					this.rlHotelResults_ListItemSelected(this, null);
					break;

				case ViewTypes.TravelLinksTop:
					this.rlLinks_ListItemSelected(this, null);
					break;
			}
		}

		private void menuCall_Click(object sender, EventArgs e)
		{
			if(ProxyControl != null) return;
			switch(this.ViewType)
			{
				case ViewTypes.TravelLinksList:
					TravelLinkItem l = this.SubLinksHandler.GetSelectedItem() as TravelLinkItem;
					if(l != null && l.PhoneNumber != string.Empty)
					{
						// Records an "OPEN_" action tagged with the link's PhoneNumberID under
						// "TRAVEL" before dialing. A link with no phone number does nothing.
						ChannelManagement.TrackAction("TRAVEL", "OPEN_" + l.PhoneNumberID);
						Utility.Dial(l.PhoneNumber);
					}
					break;

				case ViewTypes.HotelRecent:
				case ViewTypes.HotelResults:
				case ViewTypes.HotelInfo:
					// Every hotel view dials the same HotelsDotComPhoneNumber, whichever hotel is
					// shown.
					Utility.Dial(HotelsDotComPhoneNumber);
					break;

				case ViewTypes.LiveAssist:
				case ViewTypes.LiveAssistInfo:
					// Only the first LiveTravel entry is used, and only information, phone number or
					// supercall actions dial its ActionInfo.
					if(settings.LiveTravel[0].Action == CallNowItem.ActionType.Information
						|| settings.LiveTravel[0].Action == CallNowItem.ActionType.PhoneNumber
						|| settings.LiveTravel[0].Action == CallNowItem.ActionType.SupercallAction)
					{
						Utility.Dial(settings.LiveTravel[0].ActionInfo);
					}
					break;
			}
		}

		private void MainForm_Activated(object sender, EventArgs e)
		{
			Configuration.IsAppActive = true;
			// bChannelReady limits ChannelFormReady to the first activation, while IsAppActive is
			// set on every activation.
			if(!this.bChannelReady)
			{
				bChannelReady = true;
				IProvideCommonService svr = Utility.CommonService;
				if(svr != null) svr.ChannelFormReady("TRAVEL", this);
			}
		}

		private void MainForm_Deactivate(object sender, System.EventArgs e)
		{
			Configuration.IsAppActive = false;
			// Ends editing in the active rendered control when the form loses focus, so values
			// typed there are committed.
			RenderedControl rc = this.ActiveControl as RenderedControl;
			if(rc != null) rc.EndEditMode();
		}

		private void HandleUpdate()
		{
			if(ProxyControl != null) return;

			// A single supercall request carries three items: news, phone numbers and currency
			// conversion. It follows the same busy-flag and progress-control pattern as the hotel
			// requests.
			SupercallProxyServer proxy = new SupercallProxyServer();
			if(proxy != null)
			{
				proxy.Items.Add(new SupercallTravelNews());
				proxy.Items.Add(new SupercallTravelPhoneNumbers());
				proxy.Items.Add(new SupercallCurencyConversion());

				HideAll();
				
				ProxyControl = new ProxyServerProgressControl(this, proxy);
				if(ProxyControl != null)
				{
					ProxyControl.ProxyRequestCompleted += new ProxyRequestCompleted(ProxyControl_ProxyRequestCompleted_NewsStories);
					ProxyControl.Dock = DockStyle.Bottom;
					this.Controls.Add(ProxyControl);
				}

				SetViewType(this.ViewType);
			}
		}

		private void ShowNewsImage(NewsItem item)
		{
			if(item != null && item.NewsImage != null)
			{
				ImageViewerForm ivf = new ImageViewerForm(this);
				ivf.Image = item.NewsImage;
				ivf.Caption = item.ImageCaption;
				ivf.Credit = item.ImageCredit;
				// Shows the image modally, then reactivates this form once the viewer closes.
				ivf.ShowDialog();
				this.Activate();
			}
		}
		#endregion
	}
}
