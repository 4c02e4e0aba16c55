/*
 * Drives the screen changes of the travel main form and the input that leads to them. SetViewType
 * hides every view, records the new ViewType, then sets that view's main menu, command bar
 * buttons, focused control and visible controls. List selections, menu clicks and command bar
 * buttons pick the next view, and command bar IDs are routed to the same menu handlers as the
 * menus. Arrow keys move focus between the ads banner, the current view and the command bar, and
 * the banner's ticker is filled from the advertising cache.
 */
namespace Travel.Forms
{
    using PEXShared.Controls;
    using PEXShared.Controls.DataEntry;
    using PEXShared.Data;
    using PEXShared.Forms;
    using PEXShared.Handler_Support;
    using PEXShared.Interfaces;
    using PEXShared.Miscellaneous;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using Travel;
    using Travel.Controls;
    using Travel.Data;
    using Travel.Handler_Support;

    public partial class MainForm : BaseForm
    {
        /// <summary>
        /// Runs each time the ticker moves to a new item. Keys that are not an AdvertisingItem are
        /// ignored; for an AdvertisingItem, Impression is called once per change.
        /// </summary>
        private void AdsBanner_EventTickerChanged(object sender, object key)
        {
            AdvertisingItem item = key as AdvertisingItem;
            if (item != null)
            {
                item.Impression();
            }
        }

        /// <summary>
        /// Runs the clicked ticker item's action. The action reports through its out flag whether
        /// the form should give way; in that case the view becomes Extras and the form closes,
        /// otherwise the form is brought back to the front.
        /// </summary>
        private void AdsBanner_EventTickerClicked(object sender, object key)
        {
            AdvertisingItem item = key as AdvertisingItem;
            if (item != null)
            {
                // Starts false so a non-closing result is the default.
                bool topmost = false;
                item.Action(out topmost);
                if (topmost)
                {
                    this.ViewType = ViewTypes.Extras;
                    base.Close();
                }
                else
                {
                    base.Activate();
                }
            }
        }

        /// <summary>
        /// Shows one screen and sets up its controls. HideAll runs first so the new view's controls
        /// are the only ones left visible, and ViewType is stored before the switch, so even the
        /// early-returning views are recorded. Each visible case ends by setting ActiveControl,
        /// which is where MainForm_KeyDown starts its arrow handling.
        /// </summary>
        private void SetViewType(ViewTypes NewLocation)
        {
            this.HideAll();
            this.ViewType = NewLocation;
            switch (NewLocation)
            {
                // NONE, PageOne and Extras leave everything hidden and set no menu or command bar.
                // NONE is the starting view and the other two are set just before the form
                // closes, so nothing needs to be shown.
                case ViewTypes.NONE:
                case ViewTypes.PageOne:
                case ViewTypes.Extras:
                    return;

                case ViewTypes.FlightStatusSearch:
                    this.SetMainMenu(this.mainMenu_FlightStatusSearch);
                    // Command bar IDs must match the dispatch in
                    // tuxedoCommandBar_CommandBarItemClicked.
                    this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Search, CMDBAR_SEARCH));
                    this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    // The toolbar is built in every case but only shown when the shared
                    // ShowToolbar setting is on; menuExpressSettings_Click reapplies it after the
                    // setting changes.
                    this.CommandBar.Visible = ExpressSettings.ShowToolbar;
                    base.ActiveControl = this.rcFlightStatusSearch;
                    this.rcFlightStatusSearch.Visible = true;
                    return;

                case ViewTypes.FlightScheduleSearch:
                    this.SetMainMenu(this.mainMenu_FlightScheduleSearch);
                    this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Search, CMDBAR_SEARCH));
                    this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    this.CommandBar.Visible = ExpressSettings.ShowToolbar;
                    base.ActiveControl = this.rcFlightSearch;
                    this.rcFlightSearch.Visible = true;
                    return;

                case ViewTypes.FlightAirport:
                    this.SetMainMenu(this.mainMenu_Entry);
                    this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    this.CommandBar.Visible = ExpressSettings.ShowToolbar;
                    // Header follows FromAirports: a null or empty list prompts for the arrival
                    // airport, and any entries (for example a count of 3) prompt for the departure
                    // airport.
                    if ((this.FlightAirportHandler.FromAirports != null) && (this.FlightAirportHandler.FromAirports.Count != 0))
                    {
                        this.rsFlightAirportHeader.StrText = Strings.SelectDepartureAirport;
                    }
                    else
                    {
                        this.rsFlightAirportHeader.StrText = Strings.SelectArrivalAirport;
                    }
                    // The list gets focus while its header control is also shown, so Up and Left
                    // from the list can move to the header in MainForm_KeyDown.
                    base.ActiveControl = this.rlFlightAirport;
                    this.rcFlightAirport.Visible = true;
                    this.rlFlightAirport.Visible = true;
                    return;

                case ViewTypes.FlightResults:
                    this.SetMainMenu(this.mainMenu_FlightResult);
                    this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    this.CommandBar.Visible = ExpressSettings.ShowToolbar;
                    base.ActiveControl = this.rlFlightResults;
                    this.rcFlightResults.Visible = true;
                    this.rlFlightResults.Visible = true;
                    return;

                case ViewTypes.FlightInfo:
                    // ShowStatus chooses the status or info menu, and below picks Update or Status
                    // as the middle button, giving Back, Update/Status, PageOne.
                    if (this.ctlFlightInfo.ShowStatus)
                    {
                        this.SetMainMenu(this.mainMenu_FlightStatus);
                    }
                    else
                    {
                        this.SetMainMenu(this.mainMenu_FlightInfo);
                    }
                    this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    if (this.ctlFlightInfo.ShowStatus)
                    {
                        this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Update, CMDBAR_UPDATE));
                    }
                    else
                    {
                        this.CommandBar.AddItem(new TuxedoCommandBarItem(Strings.Status, CMDBAR_STATUS));
                    }
                    this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    this.CommandBar.Visible = ExpressSettings.ShowToolbar;
                    base.ActiveControl = this.ctlFlightInfo;
                    // In status mode the status is refreshed with UpdateStatus(false) before the
                    // control is shown.
                    if (this.ctlFlightInfo.ShowStatus)
                    {
                        this.ctlFlightInfo.UpdateStatus(false);
                    }
                    this.ctlFlightInfo.Visible = true;
                    return;

                case ViewTypes.HotelSearch:
                    this.SetMainMenu(this.mainMenu_HotelSearch);
                    this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    // Labeled Next but uses the Search ID, so menuSearch_Click handles it: here it
                    // validates the search and moves on to HotelOptions, where the Search button
                    // then runs the actual hotel search.
                    this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Next, CMDBAR_SEARCH));
                    this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Recent, CMDBAR_RECENT));
                    this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    this.CommandBar.Visible = ExpressSettings.ShowToolbar;
                    base.ActiveControl = this.rcHotelSearch;
                    this.rcHotelSearch.Visible = true;
                    return;

                case ViewTypes.HotelOptions:
                    this.SetMainMenu(this.mainMenu_HotelOptions);
                    this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Search, CMDBAR_SEARCH));
                    this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    this.CommandBar.Visible = ExpressSettings.ShowToolbar;
                    base.ActiveControl = this.rcHotelOptions;
                    this.rcHotelOptions.Visible = true;
                    return;

                case ViewTypes.HotelRecent:
                    // Recent and result lists share one list menu and the same Back, Call, PageOne
                    // buttons; only the focused list and header differ.
                    this.SetMainMenu(this.mainMenu_HotelList);
                    this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Call, CMDBAR_CALL));
                    this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    this.CommandBar.Visible = ExpressSettings.ShowToolbar;
                    base.ActiveControl = this.rlHotelRecent;
                    this.rcHotelRecent.Visible = true;
                    this.rlHotelRecent.Visible = true;
                    return;

                case ViewTypes.HotelResults:
                    this.SetMainMenu(this.mainMenu_HotelList);
                    this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Call, CMDBAR_CALL));
                    this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    this.CommandBar.Visible = ExpressSettings.ShowToolbar;
                    base.ActiveControl = this.rlHotelResults;
                    this.rcHotelResults.Visible = true;
                    this.rlHotelResults.Visible = true;
                    return;

                case ViewTypes.HotelInfo:
                    {
                        // The hotel shown is the one selected in the recent-hotels handler; with
                        // no selection (null) canMap is false.
                        HotelItem hotel = this.HotelRecentHandler.GetSelectedItem() as HotelItem;
                        bool canMap = (hotel != null) ? hotel.CanMap() : false;
                        this.SetMainMenu(this.mainMenu_HotelInfo);
                        this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                        // Map appears only for a mappable hotel, giving Back, Map, Call, PageOne,
                        // or Back, Call, PageOne otherwise; the Map menu item is enabled to match.
                        if (canMap)
                        {
                            this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Map, CMDBAR_MAP));
                        }
                        this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Call, CMDBAR_CALL));
                        this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                        this.CommandBar.Visible = ExpressSettings.ShowToolbar;
                        this.menu_HotelInfo_Map.Enabled = canMap;
                        base.ActiveControl = this.ctlHotelInfo;
                        this.ctlHotelInfo.Visible = true;
                        return;
                    }

                case ViewTypes.TravelLinksTop:
                    this.SetMainMenu(this.mainMenu_LinksTop);
                    this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    this.CommandBar.Visible = ExpressSettings.ShowToolbar;
                    base.ActiveControl = this.rlLinks;
                    this.rlLinks.Visible = true;
                    return;

                case ViewTypes.TravelLinksList:
                    this.SetMainMenu(this.mainMenu_LinksList);
                    this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Call, CMDBAR_CALL));
                    this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    this.CommandBar.Visible = ExpressSettings.ShowToolbar;
                    base.ActiveControl = this.rlSubLinks;
                    this.rlSubLinks.Visible = true;
                    return;

                case ViewTypes.CurrencyConverter:
                    this.SetMainMenu(this.mainMenu_Currency);
                    this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    this.CommandBar.AddItem(new TuxedoCommandBarItem(Strings.Convert, CMDBAR_CONVERT));
                    this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    this.CommandBar.Visible = ExpressSettings.ShowToolbar;
                    base.ActiveControl = this.rcConvert;
                    this.rcConvert.Visible = true;
                    return;

                case ViewTypes.LiveAssist:
                case ViewTypes.LiveAssistInfo:
                    {
                        // One case serves both views: LiveAssist uses the ad menu, ad mode and an
                        // extra MoreInfo button, while LiveAssistInfo uses the info menu and info
                        // mode.
                        this.SetMainMenu((NewLocation == ViewTypes.LiveAssist) ? this.mainMenu_LiveAssist : this.mainMenu_LiveAssistInfo);
                        this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                        this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Call, CMDBAR_CALL));
                        if (NewLocation == ViewTypes.LiveAssist)
                        {
                            this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.MoreInfo, CMDBAR_MORE));
                        }
                        this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                        this.CommandBar.Visible = ExpressSettings.ShowToolbar;
                        base.ActiveControl = this.ctlLiveAssist;
                        this.ctlLiveAssist.Mode = (NewLocation == ViewTypes.LiveAssist) ? AdInfoControl.ControlMode.Ad : AdInfoControl.ControlMode.Info;
                        // A new item is built on each visit from the first LiveTravel entry. Its
                        // image is always copied, but the short and long descriptions are copied
                        // only when that entry has Detail, and stay at their defaults when it does
                        // not.
                        AdvertisingItem item = new AdvertisingItem();
                        item.InfoImage = this.settings.LiveTravel[0].Image;
                        if (this.settings.LiveTravel[0].Detail != null)
                        {
                            item.ShortDesc = this.settings.LiveTravel[0].Detail.ShortDesc;
                            item.LongDesc = this.settings.LiveTravel[0].Detail.LongDesc;
                        }
                        this.ctlLiveAssist.Item = item;
                        this.ctlLiveAssist.Visible = true;
                        return;
                    }

                case ViewTypes.StoryList:
                    this.SetMainMenu(this.mainMenuNews);
                    // Only this view clears the command bar explicitly before adding its buttons.
                    this.CommandBar.Clear();
                    this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Update, CMDBAR_UPDATE));
                    this.CommandBar.Visible = ExpressSettings.ShowToolbar;
                    base.ActiveControl = this.StoryList;
                    this.StoryList.Visible = true;
                    return;

                case ViewTypes.Story:
                    this.SetMainMenu(this.mainMenuStory);
                    // ManageStoryViewerMenu builds the story's command bar and sets whether it
                    // shows.
                    this.ManageStoryViewerMenu();
                    base.ActiveControl = this.StoryViewer;
                    this.StoryViewer.Visible = true;
                    return;

                // ENTRY and any view value not listed above fall here and show the entry list.
                case ViewTypes.ENTRY:
                default:
                    this.SetMainMenu(this.mainMenu_Entry);
                    this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    this.CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Update, CMDBAR_UPDATE));
                    this.CommandBar.Visible = ExpressSettings.ShowToolbar;
                    // An ad impression is counted every time the entry view is shown, including
                    // returns to it.
                    this.EntryHandler.CountAdImpression();
                    base.ActiveControl = this.rlEntry;
                    this.rlEntry.Visible = true;
                    return;
            }
        }

        /// <summary>
        /// Opens the shared about form with this form as owner.
        /// </summary>
        private void menuAboutExpress_Click(object sender, EventArgs e)
        {
            Helper.ShowPexAboutForm(this);
        }

        /// <summary>
        /// Back closes the form.
        /// </summary>
        private void menuBack_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        /// <summary>
        /// After the shared settings form returns, the toolbar and zip code fields are refreshed so
        /// they reflect any settings the user changed there.
        /// </summary>
        private void menuExpressSettings_Click(object sender, EventArgs e)
        {
            Helper.ShowPexSettingsForm(this);
            this.CommandBar.Visible = ExpressSettings.ShowToolbar;
            this.UpdateZipCodeFields();
        }

        private void menuHelp_Click(object sender, EventArgs e)
        {
            // Opens the help topic travel.htm.
            Utility.ShowHelp("travel.htm");
        }

        /// <summary>
        /// Ignored while ProxyControl is set. Otherwise ViewType is set to PageOne before Close, so
        /// PageOne is the recorded view once the form has closed.
        /// </summary>
        private void menuPageOne_Click(object sender, EventArgs e)
        {
            if (this.ProxyControl != null)
            {
                return;
            }
            this.ViewType = ViewTypes.PageOne;
            base.Close();
        }

        /// <summary>
        /// Reached from the menu or the CMDBAR_SEARCH button, and ignored while ProxyControl is
        /// set. The action depends on the current view, and views other than the four below do
        /// nothing.
        /// </summary>
        private void menuSearch_Click(object sender, EventArgs e)
        {
            if (this.ProxyControl != null)
            {
                return;
            }
            switch (this.ViewType)
            {
                case ViewTypes.FlightStatusSearch:
                    this.DoStatusSearch();
                    return;

                case ViewTypes.FlightScheduleSearch:
                    this.DoScheduleSearch();
                    return;

                case ViewTypes.HotelSearch:
                    // The hotel options step opens only if the search parameters pass the check;
                    // if they fail, the view stays on HotelSearch.
                    if (this.CheckHotelSearchParams())
                    {
                        this.vType = ViewTypes.HotelOptions;
                    }
                    return;

                case ViewTypes.HotelOptions:
                    this.DoHotelSearch();
                    return;
            }
        }

        /// <summary>
        /// Arrow keys go first to the active control; only when it reports it cannot move further
        /// (returns false) does focus jump between regions. Return runs the focused control's
        /// action and other keys are passed to it.
        /// </summary>
        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up)
            {
                // Up at the top edge: a results list moves to its header control, the command bar
                // returns focus to the current view's control, and anything else goes to the ads
                // banner if it is visible.
                if (!base.ActiveControl.MoveUp())
                {
                    if (base.ActiveControl == this.rlFlightResults)
                    {
                        base.ActiveControl = this.rcFlightResults;
                    }
                    else if (base.ActiveControl == this.rlHotelResults)
                    {
                        base.ActiveControl = this.rcHotelResults;
                    }
                    else if (base.ActiveControl == this.CommandBar)
                    {
                        this.SetActiveControlByViewType(e.KeyCode);
                    }
                    else if ((base.ActiveControl != this.AdsBanner) && this.AdsBanner.Visible)
                    {
                        base.ActiveControl = this.AdsBanner;
                    }
                }
            }
            else if (e.KeyCode == Keys.Down)
            {
                // Down at the bottom edge mirrors Up: a header moves to its results list, the
                // banner returns focus to the view's control, and anything else goes to the
                // command bar if it is visible.
                if (!base.ActiveControl.MoveDown())
                {
                    if (base.ActiveControl == this.rcFlightResults)
                    {
                        base.ActiveControl = this.rlFlightResults;
                    }
                    else if (base.ActiveControl == this.rcHotelResults)
                    {
                        base.ActiveControl = this.rlHotelResults;
                    }
                    else if (base.ActiveControl == this.AdsBanner)
                    {
                        this.SetActiveControlByViewType(e.KeyCode);
                    }
                    else if ((base.ActiveControl != this.CommandBar) && this.CommandBar.Visible)
                    {
                        base.ActiveControl = this.CommandBar;
                    }
                }
            }
            else if (e.KeyCode == Keys.Left)
            {
                // Left follows the same region order as Up, passing false to MoveLeft.
                if (!base.ActiveControl.MoveLeft(false))
                {
                    if (base.ActiveControl == this.rlFlightResults)
                    {
                        base.ActiveControl = this.rcFlightResults;
                    }
                    else if (base.ActiveControl == this.rlHotelResults)
                    {
                        base.ActiveControl = this.rcHotelResults;
                    }
                    else if (base.ActiveControl == this.CommandBar)
                    {
                        this.SetActiveControlByViewType(e.KeyCode);
                    }
                    else if ((base.ActiveControl != this.AdsBanner) && this.AdsBanner.Visible)
                    {
                        base.ActiveControl = this.AdsBanner;
                    }
                }
            }
            else if (e.KeyCode == Keys.Right)
            {
                // Right follows the same region order as Down, passing false to MoveRight.
                if (!base.ActiveControl.MoveRight(false))
                {
                    if (base.ActiveControl == this.rcFlightResults)
                    {
                        base.ActiveControl = this.rlFlightResults;
                    }
                    else if (base.ActiveControl == this.rcHotelResults)
                    {
                        base.ActiveControl = this.rlHotelResults;
                    }
                    else if (base.ActiveControl == this.AdsBanner)
                    {
                        this.SetActiveControlByViewType(e.KeyCode);
                    }
                    else if ((base.ActiveControl != this.CommandBar) && this.CommandBar.Visible)
                    {
                        base.ActiveControl = this.CommandBar;
                    }
                }
            }
            else if (e.KeyCode == Keys.Return)
            {
                base.ActiveControl.Action();
            }
            else
            {
                base.ActiveControl.HandleKey(e);
            }
        }

        /// <summary>
        /// Entry list items are string keys. Each recognized key returns from inside the switch;
        /// only keys not listed, including a null item, reach the Activate call after it. The whole
        /// handler is skipped while ProxyControl is set.
        /// </summary>
        private void rlEntry_ListItemSelected(object sender, RenderedListEventArgs e)
        {
            if (this.ProxyControl == null)
            {
                bool canLaunch;
                string str = e.Item as string;
                switch (str)
                {
                    case "STATUS":
                        // Flight status opens only if the FLIGHT channel can launch. The form is
                        // activated either way, and tracking and the view change happen only when
                        // launch is allowed.
                        canLaunch = ChannelManagement.CanLaunch("FLIGHT");
                        base.Activate();
                        if (canLaunch)
                        {
                            ChannelManagement.TrackAction("TRAVEL", "OPEN_FLIGHTSTAT");
                            this.vType = ViewTypes.FlightStatusSearch;
                        }
                        return;

                    case "SCHEDULES":
                        ChannelManagement.TrackAction("TRAVEL", "OPEN_FLIGHTSCHED");
                        this.vType = ViewTypes.FlightScheduleSearch;
                        return;

                    case "HOTELS":
                        ChannelManagement.TrackAction("TRAVEL", "OPEN_HOTELS");
                        this.vType = ViewTypes.HotelSearch;
                        return;

                    case "NUMBERS":
                        ChannelManagement.TrackAction("TRAVEL", "OPEN_PHONE");
                        this.vType = ViewTypes.TravelLinksTop;
                        return;

                    case "CONVERTER":
                        this.vType = ViewTypes.CurrencyConverter;
                        return;

                    case "LIVETRAVEL":
                        // Only the first LiveTravel entry is used. A Call action dials its
                        // ActionInfo and an Information action opens LiveAssist; an empty list or
                        // any other action leaves the view unchanged.
                        if (this.settings.LiveTravel.Count > 0)
                        {
                            if (this.settings.LiveTravel[0].Action == CallNowItem.ActionType.Call)
                            {
                                Utility.Dial(this.settings.LiveTravel[0].ActionInfo);
                            }
                            else if (this.settings.LiveTravel[0].Action == CallNowItem.ActionType.Information)
                            {
                                this.vType = ViewTypes.LiveAssist;
                            }
                        }
                        return;

                    case "REDTRAVEL":
                        // With no cached items for this key, the user is asked whether to update;
                        // answering Yes runs HandleUpdate, and either way the view stays on the
                        // entry list. Otherwise the story list is reloaded from the cache before
                        // it is shown.
                        if (NewsItemsCache.Instance.TotalItems(str) == 0)
                        {
                            if (MessageBox.Show(Strings.NoCachedNewsMsg, Strings.Travel, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                            {
                                this.HandleUpdate();
                            }
                            return;
                        }
                        this.StoryListHandler.RefreshFromCache();
                        this.vType = ViewTypes.StoryList;
                        return;
                }
                base.Activate();
            }
        }

        /// <summary>
        /// Opens the chosen story. Items that are not a NewsItem are ignored.
        /// </summary>
        private void StoryList_ListItemSelected(object sender, RenderedListEventArgs e)
        {
            NewsItem item = e.Item as NewsItem;
            if (item != null)
            {
                PEXShared.Data.CategoryItem categoryItem = this.StoryListHandler.CategoryItem;
                // The open is tracked only for a story not yet read, under an action name that
                // ends with the category ID.
                if (!item.ReadStory)
                {
                    ChannelManagement.TrackAction("TRAVEL", "OPEN_UNIQUE_" + categoryItem.CategoryID);
                }
                // Story and category are set on the handler before it is attached to the viewer
                // and before the view switches.
                this.StoryViewerHandler.Story = item;
                this.StoryViewerHandler.Category = categoryItem;
                this.StoryViewer.SupportStoryViewer = this.StoryViewerHandler;
                this.vType = ViewTypes.Story;
            }
        }

        /// <summary>
        /// The viewer's image request runs the same handler as the image menu item, with null event
        /// data.
        /// </summary>
        private void StoryViewer_ViewImageRequest(object sender)
        {
            this.menuNewsImage_Click(this, null);
        }

        /// <summary>
        /// The viewer's video request runs the same handler as the video menu item, with null event
        /// data.
        /// </summary>
        private void StoryViewer_ViewVideoRequest(object sender)
        {
            this.menuNewsVideo_Click(this, null);
        }

        /// <summary>
        /// Focus moves to the command bar first, so arrow keys then continue from the bar. The
        /// button's ID then picks the menu handler, which is called with null event data; an ID not
        /// listed does nothing.
        /// </summary>
        private void tuxedoCommandBar_CommandBarItemClicked(object sender, TuxedoCommandBarEventArgs e)
        {
            if (base.ActiveControl != this.CommandBar)
            {
                base.ActiveControl = this.CommandBar;
            }
            switch (e.Item.ID)
            {
                case CMDBAR_PAGEONE:
                    this.menuPageOne_Click(this, null);
                    return;

                case CMDBAR_UPDATE:
                    this.menuUpdate_Click(this, null);
                    return;

                case CMDBAR_BACK:
                    this.menuBack_Click(this, null);
                    return;

                case CMDBAR_CALL:
                    this.menuCall_Click(this, null);
                    return;

                case CMDBAR_SEARCH:
                    this.menuSearch_Click(this, null);
                    return;

                case CMDBAR_STATUS:
                    this.menuStatus_Click(this, null);
                    return;

                case CMDBAR_RECENT:
                    this.menuRecent_Click(this, null);
                    return;

                case CMDBAR_MAP:
                    this.menuMap_Click(this, null);
                    return;

                case CMDBAR_IMAGE:
                    this.menuNewsImage_Click(this, null);
                    return;

                case CMDBAR_MAILSTORY:
                    this.menuEMailStory_Click(this, null);
                    return;

                case CMDBAR_FULLSTORY:
                    this.menuFullStory_Click(this, null);
                    return;

                case CMDBAR_MORE:
                    this.menuItemMoreInfo_Click(this, null);
                    return;

                case CMDBAR_CONVERT:
                    this.menuConvert_Click(this, null);
                    return;
            }
        }

        /// <summary>
        /// Rebuilds the ticker. When banner ads are turned off, the ticker is stopped and hidden.
        /// Otherwise the list starts with a last-updated line followed by every cached banner ad,
        /// and bShow sets visibility only when at least one ad was found.
        /// </summary>
        private void UpdateAdBanner(bool bShow)
        {
            if (ExpressSettings.ShowBannerAds)
            {
                List<ISupportGetTickerText> messageList = new List<ISupportGetTickerText>();
                AdvertisingItem nextBannerAd = new AdvertisingItem();
                // The cache is reset before reading so GetNextBannerAd starts from its first ad,
                // and the loop then reads until it returns null.
                AdvertisingCache.ResetBannerAds();
                // The last-update time is formatted as month/day with no leading zeros, then a
                // two-digit 12-hour time with AM or PM.
                nextBannerAd.adText = string.Format(Strings.UpdatedFormat, TravelSettings.Instance.DateLastUpdated.ToString("M/d, hh:mm tt"));
                messageList.Add(nextBannerAd);
                nextBannerAd = AdvertisingCache.GetNextBannerAd();
                while (nextBannerAd != null)
                {
                    messageList.Add(nextBannerAd);
                    nextBannerAd = AdvertisingCache.GetNextBannerAd();
                }
                // The count includes the timestamp line, so the banner is only shown when at least
                // one real ad exists.
                if (messageList.Count > 1)
                {
                    // The list is loaded and the ticker started before visibility is set, so the
                    // banner can be running while hidden when bShow is false.
                    this.AdsBanner.LoadMessageList(messageList, true);
                    this.AdsBanner.Start();
                    this.AdsBanner.Visible = bShow;
                }
                else
                {
                    this.AdsBanner.Visible = false;
                }
            }
            else
            {
                this.AdsBanner.Stop();
                this.AdsBanner.Visible = false;
            }
        }
    }
}
