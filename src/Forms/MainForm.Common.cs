using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using PEXShared.Data;
using PEXShared.Controls;
using PEXShared.Controls.DataEntry;
using SharedControls = PEXShared.Controls;
using SharedInterfaces = PEXShared.Interfaces;
using PEXShared.Miscellaneous;
using PEXShared.Forms;
using SharedStore = PEXShared.Data;


using Travel.Data;
using Travel.Controls;

namespace Travel.Forms
{
	public partial class MainForm : BaseForm
	{
		/// <summary>
		/// Sets every menu item's text from the current locale's strings. It runs again on each
		/// locale change, so a menu item that is not set here keeps its old language after a
		/// switch. Travel-specific texts come from Strings and the rest from SharedStrings.
		/// </summary>
		private void LocalizeForm()
		{
			this.menu_Entry_PageOne.Text = SharedStrings.PageOne;
			this.menuItem1.Text = SharedStrings.Menu;
			this.menuItemUpdate.Text = SharedStrings.Update;
			this.menu_Entry_PageOne2.Text = SharedStrings.PageOne;
			this.menu_Entry_ExpressSettings.Text = SharedStrings.ExpressSettings;
			this.menu_Entry_Help.Text = SharedStrings.Help;
			this.menu_Entry_AboutExpress.Text = SharedStrings.AboutExpress;

			this.menu_FlightSearch_Back.Text = SharedStrings.Back;
			this.menuItem3.Text = SharedStrings.Menu;
			this.menu_FlightSearch_Search.Text = SharedStrings.Search;
			this.menu_FlightSearch_LastEntries.Text = SharedStrings.LastEntries;
			this.menu_FlightSearch_ClearEntries.Text = SharedStrings.ClearEntries;
			this.menu_FlightSearch_ClearHistory.Text = SharedStrings.ClearHistory;
			this.menu_FlightSearch_PageOne.Text = SharedStrings.PageOne;
			this.menu_FlightSearch_ExpressSettings.Text = SharedStrings.ExpressSettings;
			this.menu_FlightSearch_Help.Text = SharedStrings.Help;
			this.menu_FlightSearch_AboutExpress.Text = SharedStrings.AboutExpress;

			this.menu_FlightResult_Back.Text = SharedStrings.Back;
			this.menuItem5.Text = SharedStrings.Menu;
			this.menu_FlightResult_Select.Text = Strings.Select;
			this.menu_FlightResult_PageOne.Text = SharedStrings.PageOne;
			this.menu_FlightResult_ExpressSettings.Text = SharedStrings.ExpressSettings;
			this.menu_FlightResult_Help.Text = SharedStrings.Help;
			this.menu_FlightResult_AboutExpress.Text = SharedStrings.AboutExpress;


			this.menu_FlightInfo_Back.Text = SharedStrings.Back;
			this.menuItem7.Text = SharedStrings.Menu;
			this.menu_FlightInfo_Status.Text = Strings.Status;
			this.menu_FlightInfo_PageOne.Text = SharedStrings.PageOne;
			this.menu_FlightInfo_ExpressSettings.Text = SharedStrings.ExpressSettings;
			this.menu_FlightInfo_Help.Text = SharedStrings.Help;
			this.menu_FlightInfo_AboutExpress.Text = SharedStrings.AboutExpress;

			this.menu_FlightStatus_Back.Text = SharedStrings.Back;
			this.menuItem8.Text = SharedStrings.Menu;
			this.menu_FlightStatus_Update.Text =  SharedStrings.Update;
			this.menu_FlightStatus_PageOne.Text = SharedStrings.PageOne;
			this.menu_FlightStatus_ExpressSettings.Text = SharedStrings.ExpressSettings;
			this.menu_FlightStatus_Help.Text = SharedStrings.Help;
			this.menu_FlightStatus_AboutExpress.Text = SharedStrings.AboutExpress;

			this.menu_HotelSearch_Back.Text = SharedStrings.Back;
			this.menuItem11.Text = SharedStrings.Menu;
			this.menu_HotelSearch_Next.Text = SharedStrings.Next;
			this.menu_HotelSearch_Recent.Text = SharedStrings.Recent;
			this.menu_HotelSearch_LastEntries.Text = SharedStrings.LastEntries;
			this.menu_HotelSearch_ClearEntries.Text = SharedStrings.ClearEntries;
			this.menu_HotelSearch_ClearHistory.Text = SharedStrings.ClearHistory;
			this.menu_HotelSearch_PageOne.Text = SharedStrings.PageOne;
			this.menu_HotelSearch_ExpressSettings.Text = SharedStrings.ExpressSettings;
			this.menu_HotelSearch_Help.Text = SharedStrings.Help;
			this.menu_HotelSearch_AboutExpress.Text = SharedStrings.AboutExpress;

			this.menu_HotelOptions_Back.Text = SharedStrings.Back;
			this.menuItem14.Text = SharedStrings.Menu;
			this.menu_HotelOptions_Search.Text = Strings.Search;
			this.menu_HotelOptions_ClearEntries.Text = SharedStrings.ClearEntries;
			this.menu_HotelOptions_PageOne.Text = SharedStrings.PageOne;
			this.menu_HotelOptions_ExpressSettings.Text = SharedStrings.ExpressSettings;
			this.menu_HotelOptions_Help.Text = SharedStrings.Help;
			this.menu_HotelOptions_AboutExpress.Text = SharedStrings.AboutExpress;

			this.menu_HotelList_Back.Text = SharedStrings.Back;
			this.menuItem17.Text = SharedStrings.Menu;
			this.menu_HotelList_Select.Text = Strings.Select;
			this.menu_HotelList_Call.Text = SharedStrings.Call;
			this.menu_HotelList_PageOne.Text = SharedStrings.PageOne;
			this.menu_HotelList_ExpressSettings.Text = SharedStrings.ExpressSettings;
			this.menu_HotelList_Help.Text = SharedStrings.Help;
			this.menu_HotelList_AboutExpress.Text = SharedStrings.AboutExpress;

			this.menu_HotelInfo_Back.Text = SharedStrings.Back;
			this.menuItem19.Text = SharedStrings.Menu;
			this.menu_HotelInfo_Call.Text = SharedStrings.Call;
			this.menu_HotelInfo_Map.Text = SharedStrings.Map;
			this.menu_HotelInfo_SaveToContacts.Text = Strings.SaveToContacts;
			this.menu_HotelInfo_PageOne.Text = SharedStrings.PageOne;
			this.menu_HotelInfo_ExpressSettings.Text = SharedStrings.ExpressSettings;
			this.menu_HotelInfo_Help.Text = SharedStrings.Help;
			this.menu_HotelInfo_AboutExpress.Text = SharedStrings.AboutExpress;

			this.menu_LinksTop_Back.Text = SharedStrings.Back;
			this.menuItem22.Text = SharedStrings.Menu;
			this.menu_LinksTop_Select.Text = Strings.Select;
			this.menu_LinksTop_PageOne.Text = SharedStrings.PageOne;
			this.menu_LinksTop_ExpressSettings.Text = SharedStrings.ExpressSettings;
			this.menu_LinksTop_Help.Text = SharedStrings.Help;
			this.menu_LinksTop_AboutExpress.Text = SharedStrings.AboutExpress;

			this.menu_LinksList_Back.Text = SharedStrings.Back;
			this.menuItem23.Text = SharedStrings.Menu;
			this.menu_LinksList_Call.Text = SharedStrings.Call;
			this.menu_LinksList_PageOne.Text = SharedStrings.PageOne;
			this.menu_LinksList_ExpressSettings.Text = SharedStrings.ExpressSettings;
			this.menu_LinksList_Help.Text = SharedStrings.Help;
			this.menu_LinksList_AboutExpress.Text = SharedStrings.AboutExpress;

			this.menu_Currency_Convert.Text = Strings.Convert;
			this.menuItem25.Text = SharedStrings.Menu;
			this.menu_Currency_BackMenu.Text = SharedStrings.Back;
			this.menu_Currency_PageOne.Text = SharedStrings.PageOne;
			this.menu_Currency_ExpressSettings.Text = SharedStrings.ExpressSettings;
			this.menu_Currency_Help.Text = SharedStrings.Help;
			this.menu_Currency_AboutExpress.Text = SharedStrings.AboutExpress;

			this.menuUpdate.Text = SharedStrings.Update;
			this.menuMainPageOne.Text = SharedStrings.Menu;
			this.menuMarkAllRead.Text = SharedStrings.MarkAllRead;
			this.menuPageOne.Text = SharedStrings.PageOne;
			this.menuExpressSettings.Text = SharedStrings.ExpressSettings;
			this.menuAbout.Text = SharedStrings.AboutExpress;
			this.menuHelp.Text = SharedStrings.Help;

			this.menuBack.Text = SharedStrings.Back;
			this.menuItem26.Text = SharedStrings.Menu;
			this.menuFullStory.Text = SharedStrings.FullStory;
			this.menuNewsImage.Text = SharedStrings.NewsImage;
			this.menuEMailStory.Text = SharedStrings.EMailStory;
			this.menuPageOne2.Text = SharedStrings.PageOne;

			/* news menu */
			this.menuItem30.Text = SharedStrings.Back;
			/* Live assist menu */
			this.menuItem33.Text = SharedStrings.Back;
			this.menuItem34.Text = SharedStrings.Menu;
			this.menuItem35.Text = SharedStrings.Call;
			this.menuItem_MoreInfo.Text = SharedStrings.MoreInfo;
			this.menuItem38.Text = SharedStrings.PageOne;
			this.menuItem39.Text = SharedStrings.ExpressSettings;
			this.menuItem40.Text = SharedStrings.Help;
			this.menuItem41.Text = SharedStrings.AboutExpress;

			/* Live assist info menu */
			this.menuItem42.Text = SharedStrings.Back;
			this.menuItem43.Text = SharedStrings.Menu;
			this.menuItem44.Text = SharedStrings.Call;
			this.menuItem46.Text = SharedStrings.PageOne;
			this.menuItem47.Text = SharedStrings.ExpressSettings;
			this.menuItem48.Text = SharedStrings.Help;
			this.menuItem49.Text = SharedStrings.AboutExpress;

			this.menuItem36.Text = SharedStrings.Back;
			this.menuItem50.Text = SharedStrings.Menu;
			this.menuItem51.Text = SharedStrings.Search;
			this.menuItem53.Text = SharedStrings.LastEntries;
			this.menuItem54.Text = SharedStrings.ClearEntries;
			this.menuItem55.Text = SharedStrings.ClearHistory;
			this.menuItem57.Text = SharedStrings.PageOne;
			this.menuItem58.Text = SharedStrings.ExpressSettings;
			this.menuItem59.Text = SharedStrings.AboutExpress;
			this.menuItem60.Text = SharedStrings.Help;

			this.menuItemPurchase.Text = SharedStrings.Purchase;
		}

		/// <summary>
		/// Ad-cache callback. Control.Invoke runs the parameterless overload on the thread that
		/// owns the form and waits for it to finish, so the story list and banner are only touched
		/// from that thread.
		/// </summary>
		private void Instance_AdsRefreshed(object sender)
		{
			logger.info("Travel.Instance_AdsRefreshed");
			this.Invoke(new Task(this.Instance_AdsRefreshed));
		}

		private void Instance_AdsRefreshed()
		{
			// The ad is refreshed before the list is invalidated, so the repaint draws the new
			// one.
			this.StoryListHandler.RefreshAd();
			this.StoryList.Invalidate();
			this.UpdateAdBanner(true);
		}

		private void BaseStrings_LocaleChanged()
		{
			logger.info("Travel.BaseStrings_LocaleChanged");
			// Texts are reset before the current view is applied again, so the view is set up with
			// the new locale's strings.
			this.LocalizeForm();
			this.SetViewType(this.ViewType);
		}

		/// <summary>
		/// Fills the field only while it is empty, so a currency the user already chose is kept. A
		/// symbol the settings do not list gives an index outside the list, and the field stays
		/// empty. The index is stored next to the formatted text.
		/// </summary>
		private void SetDefaultCurrency(RenderedField rf, string Symbol)
		{
			if (rf.StrFieldValue == string.Empty)
			{
				int index = this.settings.GetCurrencyIndex(Symbol);
				if ((index >= 0) && (index < this.settings.Currencies.Count))
				{
					rf.IntFieldValue = index;
					rf.StrFieldValue = FormatCurrency(this.settings.Currencies[index]);
				}
			}
		}

		private void TravelSettings_ProxyRequestCompleted(object sender) 
		{
			// The proxy is read before ProxyControl is disposed and nulled. Nulling it also lets
			// MainForm_Closing close the form again, because that handler cancels every close
			// while a proxy control exists.
			PEXShared.Server.Supercall.SupercallProxyServer proxy = (PEXShared.Server.Supercall.SupercallProxyServer) this.ProxyControl.ProxyServer;
		
			this.Controls.Remove(this.ProxyControl);
			this.ProxyControl.Dispose();
			this.ProxyControl = null;

			// The entry view is refreshed and shown only when a response arrived and was
			// processed. Otherwise the current view stays.
			if ( (proxy.dataStream != null) && 
				 (proxy.ProcessResponse()) )
			{
                this.EntryHandler.UpdateAvailableItems();
                this.SetViewType(ViewTypes.ENTRY);
			}
		}

		private void OnCustomFormChangeFocus(object sender, SharedControls.CustomFormChangeFocusArgs e)
		{
			// Every visible view is repainted, so both the old and the new focus are redrawn.
			this.ActiveControl = e.Item;
			this.InvalidateAll();
		}

		private void InvalidateAll()
		{
			// Hidden views are skipped.
			if (this.rcFlightStatusSearch.Visible)
				this.rcFlightStatusSearch.Invalidate();
			if (this.rcFlightSearch.Visible)
				this.rcFlightSearch.Invalidate();
			if (this.rcFlightAirport.Visible)
				this.rcFlightAirport.Invalidate();
			if (this.rlFlightAirport.Visible)
				this.rlFlightAirport.Invalidate();
			if (this.rcFlightResults.Visible)
				this.rcFlightResults.Invalidate();
			if (this.rlFlightResults.Visible)
				this.rlFlightResults.Invalidate();
			if (this.rlLinks.Visible)
				this.rlLinks.Invalidate();
			if (this.rcHotelSearch.Visible)
				this.rcHotelSearch.Invalidate();
			if (this.rcHotelOptions.Visible)
				this.rcHotelOptions.Invalidate();
			if (this.rcHotelRecent.Visible)
				this.rcHotelRecent.Invalidate();
			if (this.rlHotelRecent.Visible)
				this.rlHotelRecent.Invalidate();
			if (this.rcHotelResults.Visible)
				this.rcHotelResults.Invalidate();
			if (this.rlHotelResults.Visible)
				this.rlHotelResults.Invalidate();
			if (this.rcConvert.Visible)
				this.rcConvert.Invalidate();
            if (ctlLiveAssist.Visible)
                ctlLiveAssist.Invalidate();
			if (this.StoryList.Visible)
			{
				// Reloaded from the cache before the repaint so the list draws current data.
				this.StoryListHandler.RefreshFromCache();
				this.StoryList.Invalidate();
			}
		}

		/// <summary>
		/// Hides every view and empties the command bar before another view is shown. A view added
		/// to the form must also be hidden here, or it stays on screen under the next one.
		/// </summary>
		private void HideAll()
		{
			this.rlEntry.Visible = false;
			this.rlFlightAirport.Visible = false;
			this.rlFlightResults.Visible = false;
			this.rlLinks.Visible = false;
			this.rlSubLinks.Visible = false;
			this.rlHotelRecent.Visible = false;
			this.rlHotelResults.Visible = false;
			this.StoryList.Visible = false;
			
			this.rcFlightStatusSearch.Visible = false;
			this.rcFlightSearch.Visible = false;
			this.rcFlightAirport.Visible = false;
			this.rcFlightResults.Visible = false;
			this.rcConvert.Visible = false; 
			this.rcHotelSearch.Visible = false;
			this.rcHotelOptions.Visible = false;
			this.rcHotelRecent.Visible = false;
			this.rcHotelResults.Visible = false;
			this.ctlFlightInfo.Visible = false;
            this.ctlHotelInfo.Visible = false;
            ctlLiveAssist.Visible = false;
			this.StoryViewer.Visible = false;
			this.CommandBar.Visible = false;
			this.CommandBar.Clear();
		}

		private void UpdateZipCodeFields()
		{
			bool alphaNumeric = ExpressSettings.AllowAlphaNumericPostalCodes;
			int index;
			// US and Canada follow the AllowAlphaNumericPostalCodes setting, and any other known
			// country always allows letters. A country that is not found keeps the setting.
			CountryCode country = Utility.FindCountry(rfHotelSearchCountry.StrFieldValue, out index);
			if (country != null)
			{
				if (country.Abbreviation.Equals("US") || country.Abbreviation.Equals("CA"))
				{
					alphaNumeric = ExpressSettings.AllowAlphaNumericPostalCodes;
				}
				else
				{
					alphaNumeric = true;
				}
			}
			if (alphaNumeric)
			{
				// Alphanumeric mode allows up to 12 characters of any kind.
				this.rfHotelSearchZip.LimitText = 12;
				this.rfHotelSearchZip.Numeric = false;
            }
			else
			{
				// Numeric mode allows 5 digits. A longer existing entry is cleared, not truncated,
				// so "K1A 0B6" becomes empty once numeric mode applies.
				if (this.rfHotelSearchZip.StrFieldValue.Length > 5)
				{
					this.rfHotelSearchZip.StrFieldValue = string.Empty;
				}
			
				this.rfHotelSearchZip.LimitText = 5; 
				this.rfHotelSearchZip.Numeric = true;
			}
			if (this.rcHotelSearch.Visible)
			{
				this.rcHotelSearch.Invalidate();
			}
        }

		protected string FormatCurrency(SharedStore.CurrencyItem item)
		{
			// For example, Name "Euro" and Symbol "EUR" give "Euro, EUR".
			return string.Format("{0}, {1}", item.Name, item.Symbol);
		}

		private void SetControlSize(RenderedControl rc)
		{
			// Keeps the width and adds 4 pixels to the computed form height, so 120 becomes 124.
			int newHeight = rc.RecalcFormHeight();
			rc.Size = new Size(rc.Size.Width, newHeight + 4);
		}

		private void MainForm_Load(object sender, System.EventArgs e)
		{
			this.SetViewType(ViewTypes.ENTRY);
			this.UpdateAdBanner(true);

			ChannelManagement.TrackAction("TRAVEL", "OPEN_CHANNEL");

			// Each subscription is removed in MainForm_Closing. Removing it with a new delegate
			// works because delegates compare equal by target and method. Without the removal, a
			// longer-lived event source would keep this form reachable after it closes.
			AdvertisingCache.Instance.AdsRefreshed += new AdsRefreshed(this.Instance_AdsRefreshed);
			BaseStrings.LocaleChanged += new LocaleChanged(this.BaseStrings_LocaleChanged);

			System.Windows.Forms.Cursor.Current = Cursors.Default;

			Utility.AddMenuHack(this);
		}

		public override void CloseEx()
		{
			// Switching to PageOne first makes MainForm_Closing take its PageOne branch, so the
			// close is not turned into a step back through the call stack.
			this.SetViewType(ViewTypes.PageOne);

			base.CloseEx();
		}

		private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Closing doubles as Back. From an inner view it pops the call stack and shows that
			// view instead of closing. The form really closes only from NONE, PageOne or Extras,
			// or when the popped view is PageOne. While ProxyControl is not null, every close is
			// cancelled.
			switch(this.ViewType)
			{
				case ViewTypes.NONE: case ViewTypes.PageOne: case ViewTypes.Extras:
					if (this.ProxyControl != null)
					{
						e.Cancel = true; break;
					}
					break;
				default:
					if (this.ProxyControl != null) { e.Cancel = true; break; }
					ViewTypes prevType = this.CallStack.Pop();
					if(prevType != ViewTypes.PageOne)
					{
						this.SetViewType(prevType); e.Cancel = true; break;
					}
					break;
			}

			// if we are really exiting...
			if(!e.Cancel)
			{
				SharedInterfaces.IProvideCommonService cs = PEXShared.Miscellaneous.Utility.CommonService;
				// The common service is told only once bChannelReady is set.
				if (cs != null && this.bChannelReady == true)
				{
					cs.ChannelFormClosing(this);
				}
				// Runs only on a real exit, so a Back that cancelled the close detaches and saves
				// nothing.
				AdvertisingCache.Instance.AdsRefreshed -= new AdsRefreshed(this.Instance_AdsRefreshed);
				BaseStrings.LocaleChanged -= new LocaleChanged(this.BaseStrings_LocaleChanged);

				AdsBanner.Stop();

				// save settings at quit time
				SharedStore.TravelSettings.SaveToCache();
				this.rcFlightStatusSearch.SaveControlValues();
				this.rcFlightSearch.SaveControlValues();
				this.rcHotelSearch.SaveControlValues();
				this.rcHotelOptions.SaveControlValues();
				this.rcConvert.SaveControlValues();
				NewsItemsCache.SaveToCache();
				ChannelManagement.SaveToCache();
				AdvertisingCache.SaveToCache();
			}
		}

		/// <summary>
		/// Gives focus to the control of the current view. Results views hold both a list and a
		/// control: Up or Left focuses the list, and any other key focuses the control. View types
		/// not listed leave ActiveControl unchanged.
		/// </summary>
		public void SetActiveControlByViewType(Keys keys)
		{
			switch(this.ViewType)
			{
				case ViewTypes.ENTRY:
					this.ActiveControl = this.rlEntry; break;
				case ViewTypes.FlightStatusSearch:
					this.ActiveControl = this.rcFlightStatusSearch; break;
				case ViewTypes.FlightScheduleSearch:
					this.ActiveControl = this.rcFlightSearch; break;
				case ViewTypes.FlightAirport:
					this.ActiveControl = this.rlFlightAirport; break;
				case ViewTypes.FlightResults:
					if(keys == Keys.Up || keys == Keys.Left) 
						this.ActiveControl = this.rlFlightResults; 
					else
						this.ActiveControl = this.rcFlightResults;
					break;
				case ViewTypes.FlightInfo:
					this.ActiveControl = this.ctlFlightInfo; break;
				case ViewTypes.TravelLinksTop:
					this.ActiveControl = this.rlLinks; break;
				case ViewTypes.TravelLinksList:
					this.ActiveControl = this.rlSubLinks; break;
				case ViewTypes.CurrencyConverter:
					this.ActiveControl = this.rcConvert; break;
				case ViewTypes.HotelSearch:
					this.ActiveControl = this.rcHotelSearch; break;
				case ViewTypes.HotelOptions:
					this.ActiveControl = this.rcHotelOptions; break;
				case ViewTypes.HotelRecent:
					this.ActiveControl = this.rlHotelRecent; break;
				case ViewTypes.HotelResults:
					if(keys == Keys.Up || keys == Keys.Left) 
						this.ActiveControl = this.rlHotelResults; 
					else
						this.ActiveControl = this.rcHotelResults;
					break;
				case ViewTypes.HotelInfo:
					this.ActiveControl = this.ctlHotelInfo; break;
				case ViewTypes.LiveAssist: 
				case ViewTypes.LiveAssistInfo:
					this.ActiveControl = this.ctlLiveAssist; break;
				case ViewTypes.StoryList:
					this.ActiveControl = this.StoryList; break;
				case ViewTypes.Story:
					this.ActiveControl = this.StoryViewer; break;
			}
		}	
	}
}
