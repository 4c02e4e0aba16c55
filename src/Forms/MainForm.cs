/*
 * Holds the declarations behind the main travel form: integer identifiers for command bar buttons,
 * the disposal of its component container, one MainMenu per screen together with that screen's
 * menu items, and the rendered entry controls each screen uses. The screens covered are flight
 * status, flight search and results, hotel search, options, recent and results, links, currency,
 * news stories and live assist. The form's state sits in fields shared by all of these: a
 * channel-ready flag, the current view type, a flag recording whether flight results came from a
 * status search, the story list handler and the travel settings object.
 */
using System;
using System.Windows.Forms;

using PEXShared.Controls;
using PEXShared.Controls.DataEntry;
using PEXShared.Data;
using PEXShared.Forms;
using PEXShared.Handler_Support;
using Button=System.Windows.Forms.Button;

using Travel.Controls;

namespace Travel.Forms {
    public partial class MainForm : BaseForm {

        #region CMDBAR_
        // Command bar button identifiers
        private const int CMDBAR_PAGEONE = 1;
        /// <summary>
        /// Each button identifier is a distinct small integer, so code receiving a command bar
        /// click can tell the buttons apart with a switch; adding a button needs a value no other
        /// constant already uses.
        /// </summary>
        private const int CMDBAR_UPDATE = 2;
        private const int CMDBAR_BACK = 3;
        /// <summary>
        /// The values are not contiguous: 4 is skipped between CMDBAR_BACK (3) and CMDBAR_VIEW (5),
        /// so code must not loop from 1 to 15 assuming every number is a button.
        /// </summary>
        private const int CMDBAR_VIEW = 5;
        private const int CMDBAR_CALL = 6;
        private const int CMDBAR_SEARCH = 7;
        private const int CMDBAR_STATUS = 8;
        private const int CMDBAR_RECENT = 9;
        private const int CMDBAR_MAP = 10;
        private const int CMDBAR_IMAGE = 11;
        private const int CMDBAR_MAILSTORY = 12;
        private const int CMDBAR_FULLSTORY = 13;
        private const int CMDBAR_CONVERT = 14;
        /// <summary>
        /// CMDBAR_MORE (15) is the largest identifier here, and a new button can take 16 without
        /// clashing.
        /// </summary>
        private const int CMDBAR_MORE = 15;
        #endregion

        #region >>> IDisposable Members <<<
        /// <summary>
        /// Starts as null and is only disposed if a container was actually assigned; the null check
        /// in Dispose keeps a form built without designer components from throwing.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// When disposing is true the call comes from an explicit Dispose, so managed components
        /// are released; when it is false only the base class cleanup runs.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            // The base call sits outside both checks, so BaseForm cleanup runs on every path, and
            // it runs after the container so components are gone before the form itself is torn
            // down.
            base.Dispose(disposing);
        }
        #endregion

        #region From Designer
        #region >>> windows form designer generated code <<<
        /// <summary>
        /// Menus follow a pattern of one MainMenu per screen named mainMenu_Screen, with actions
        /// named menu_Screen_Action and separators or submenu parents given plain numbered names
        /// such as menuItem1.
        /// </summary>
        private MainMenu mainMenu_Entry;
        private MenuItem menu_Entry_PageOne;
        private MenuItem menuItem1;
        private MenuItem menu_Entry_PageOne2;
        private MenuItem menu_Entry_ExpressSettings;
        private MenuItem menu_Entry_AboutExpress;
        private MenuItem menu_Entry_Help;
        /// <summary>
        /// The flight search menu is the only one with both LastEntries and ClearHistory items
        /// alongside ClearEntries, matching the hotel search menu at the same positions.
        /// </summary>
        private MainMenu mainMenu_FlightScheduleSearch;
        private MenuItem menu_FlightSearch_Back;
        private MenuItem menuItem3;
        private MenuItem menu_FlightSearch_PageOne;
        private MenuItem menu_FlightSearch_ExpressSettings;
        private MenuItem menu_FlightSearch_Help;
        private MenuItem menu_FlightSearch_AboutExpress;
        private MenuItem menu_FlightSearch_Search;
        private MenuItem menuItem2;
        private MenuItem menu_FlightSearch_LastEntries;
        private MenuItem menu_FlightSearch_ClearEntries;
        private MenuItem menu_FlightSearch_ClearHistory;
        private MenuItem menuItem4;
        private MainMenu mainMenu_FlightResult;
        private MenuItem menu_FlightResult_Back;
        private MenuItem menuItem5;
        private MenuItem menu_FlightResult_Select;
        private MenuItem menuItem6;
        private MenuItem menu_FlightResult_PageOne;
        private MenuItem menu_FlightResult_ExpressSettings;
        private MenuItem menu_FlightResult_Help;
        private MenuItem menu_FlightResult_AboutExpress;
        private MainMenu mainMenu_FlightInfo;
        /// <summary>
        /// The flight status menu is declared next to the flight info menu, and its items follow
        /// later, so declaration order does not group items with their menu.
        /// </summary>
        private MainMenu mainMenu_FlightStatus;
        private MenuItem menu_FlightInfo_Back;
        private MenuItem menuItem7;
        private MenuItem menu_FlightInfo_Status;
        private MenuItem menu_FlightStatus_Back;
        private MenuItem menuItem9;
        private MenuItem menu_FlightInfo_PageOne;
        private MenuItem menu_FlightInfo_ExpressSettings;
        private MenuItem menu_FlightInfo_Help;
        private MenuItem menu_FlightInfo_AboutExpress;
        private MenuItem menuItem8;
        private MenuItem menu_FlightStatus_Update;
        private MenuItem menuItem10;
        private MenuItem menu_FlightStatus_PageOne;
        private MenuItem menu_FlightStatus_ExpressSettings;
        private MenuItem menu_FlightStatus_Help;
        private MenuItem menu_FlightStatus_AboutExpress;
        private MainMenu mainMenu_HotelSearch;
        private MenuItem menu_HotelSearch_Back;
        private MenuItem menuItem11;
        private MenuItem menu_HotelSearch_Next;
        private MenuItem menu_HotelSearch_Recent;
        private MenuItem menuItem12;
        private MenuItem menu_HotelSearch_LastEntries;
        private MenuItem menu_HotelSearch_ClearEntries;
        private MenuItem menu_HotelSearch_ClearHistory;
        private MenuItem menuItem13;
        private MenuItem menu_HotelSearch_PageOne;
        private MenuItem menu_HotelSearch_ExpressSettings;
        private MenuItem menu_HotelSearch_Help;
        private MenuItem menu_HotelSearch_AboutExpress;
        private MainMenu mainMenu_HotelOptions;
        private MenuItem menu_HotelOptions_Back;
        private MenuItem menuItem14;
        private MenuItem menu_HotelOptions_Search;
        private MenuItem menuItem15;
        private MenuItem menu_HotelOptions_ClearEntries;
        private MenuItem menuItem16;
        private MenuItem menu_HotelOptions_PageOne;
        private MenuItem menu_HotelOptions_ExpressSettings;
        private MenuItem menu_HotelOptions_Help;
        private MenuItem menu_HotelOptions_AboutExpress;
        private MainMenu mainMenu_HotelList;
        private MenuItem menu_HotelList_Back;
        private MenuItem menuItem17;
        private MenuItem menu_HotelList_Select;
        private MenuItem menu_HotelList_Call;
        private MenuItem menuItem18;
        private MenuItem menu_HotelList_PageOne;
        private MenuItem menu_HotelList_ExpressSettings;
        private MenuItem menu_HotelList_Help;
        private MenuItem menu_HotelList_AboutExpress;
        private MainMenu mainMenu_HotelInfo;
        private MenuItem menu_HotelInfo_Back;
        private MenuItem menuItem19;
        private MenuItem menu_HotelInfo_Call;
        private MenuItem menu_HotelInfo_Map;
        private MenuItem menu_HotelInfo_SaveToContacts;
        private MenuItem menuItem20;
        private MenuItem menu_HotelInfo_PageOne;
        private MenuItem menu_HotelInfo_ExpressSettings;
        private MenuItem menu_HotelInfo_Help;
        private MenuItem menu_HotelInfo_AboutExpress;
        private MainMenu mainMenu_LinksTop;
        private MenuItem menu_LinksTop_Back;
        private MenuItem menuItem22;
        private MenuItem menu_LinksTop_Select;
        private MenuItem menuItem21;
        private MenuItem menu_LinksTop_PageOne;
        private MenuItem menu_LinksTop_ExpressSettings;
        private MenuItem menu_LinksTop_Help;
        private MenuItem menu_LinksTop_AboutExpress;
        private MainMenu mainMenu_LinksList;
        private MenuItem menu_LinksList_Back;
        private MenuItem menuItem23;
        private MenuItem menu_LinksList_Call;
        private MenuItem menuItem24;
        private MenuItem menu_LinksList_PageOne;
        private MenuItem menu_LinksList_ExpressSettings;
        private MenuItem menu_LinksList_Help;
        private MenuItem menu_LinksList_AboutExpress;
        /// <summary>
        /// The currency menu names its back item BackMenu, unlike the Back naming used by other
        /// screens.
        /// </summary>
        private MainMenu mainMenu_Currency;
        private MenuItem menu_Currency_Convert;
        private MenuItem menuItem25;
        private MenuItem menu_Currency_BackMenu;
        private MenuItem menuItem27;
        private MenuItem menu_Currency_PageOne;
        private MenuItem menu_Currency_ExpressSettings;
        private MenuItem menu_Currency_Help;
        private MenuItem menu_Currency_AboutExpress;
        /// <summary>
        /// The news and story menus drop the mainMenu_Screen_Action naming and use plain names such
        /// as menuUpdate and menuBack, so their items can only be matched to a menu by where they
        /// are added.
        /// </summary>
        private MainMenu mainMenuNews;
        private MenuItem menuUpdate;
        private MenuItem menuMainPageOne;
        private MenuItem menuMarkAllRead;
        private MenuItem menuItem28;
        private MenuItem menuPageOne;
        private MenuItem menuExpressSettings;
        private MenuItem menuAbout;
        private MenuItem menuHelp;
        private MainMenu mainMenuStory;
        private MenuItem menuBack;
        private MenuItem menuItem26;
        private MenuItem menuFullStory;
        private MenuItem menuNewsImage;
        private MenuItem menuEMailStory;
        private MenuItem menuItem29;
        private MenuItem menuPageOne2;
        private MenuItem menuItemUpdate;
        private MenuItem menuItem31;
        private MenuItem menuItem30;
        private MenuItem menuItem32;
        /// <summary>
        /// The live assist and flight status search menus, apart from menuItem_MoreInfo and
        /// menuItemPurchase, consist only of numbered items, so their roles are not visible from
        /// the names.
        /// </summary>
        private MainMenu mainMenu_LiveAssist;
        private MenuItem menuItem33;
        private MainMenu mainMenu_LiveAssistInfo;
        private MenuItem menuItem34;
        private MenuItem menuItem35;
        private MenuItem menuItem_MoreInfo;
        private MenuItem menuItem37;
        private MenuItem menuItem38;
        private MenuItem menuItem39;
        private MenuItem menuItem40;
        private MenuItem menuItem41;
        private MenuItem menuItem42;
        private MenuItem menuItem43;
        private MenuItem menuItem44;
        private MenuItem menuItem45;
        private MenuItem menuItem46;
        private MenuItem menuItem47;
        private MenuItem menuItem48;
        private MenuItem menuItem49;
        private MainMenu mainMenu_FlightStatusSearch;
        private MenuItem menuItem36;
        private MenuItem menuItem50;
        private MenuItem menuItem51;
        private MenuItem menuItem52;
        private MenuItem menuItem53;
        private MenuItem menuItem54;
        private MenuItem menuItem55;
        private MenuItem menuItem56;
        private MenuItem menuItem57;
        private MenuItem menuItem58;
        private MenuItem menuItem59;
        private MenuItem menuItem60;
        private MenuItem menuItemPurchase;
        #endregion
        #endregion

        #region other variables

        /// <summary>
        /// Held as ten digits with no separators, spaces or country prefix, so any code dialing or
        /// displaying it gets the raw digit string.
        /// </summary>
        const string HotelsDotComPhoneNumber = "8006156361";

        /// <summary>
        /// Starts false and is protected, so derived forms can read and set it as well as this
        /// class.
        /// </summary>
        protected bool         bChannelReady = false;

        /// <summary>
        /// Has no initializer, so it starts at the ViewTypes member whose value is 0 until
        /// assigned.
        /// </summary>
        public ViewTypes       ViewType;

        #endregion

        #region comboboxes

        /// <summary>
        /// The flight status screen uses lists for the from, to and number fields, which hold
        /// several candidate values, and single fields for airline, date and time.
        /// </summary>
        RenderedStaticImage rsFlightStatusHeader;
        RenderedFieldList rfFlightStatusFrom;
        RenderedFieldList rfFlightStatusTo;
        RenderedFieldList rfFlightStatusNum;
        RenderedField rfFlightStatusAirline;
        RenderedField rfFlightStatusDate;
        RenderedField rfFlightStatusTime;

        /// <summary>
        /// The flight search screen mirrors the status screen for from and to lists, but adds a
        /// direct-flight checkbox and has no flight number field.
        /// </summary>
        RenderedStaticImage rsFlightSearchHeader;

        RenderedFieldList     rfFlightSearchFrom;
        RenderedFieldList     rfFlightSearchTo;
        RenderedField         rfFlightSearchAirline;
        RenderedField         rfFlightSearchDate;
        RenderedField         rfFlightSearchTime;
        RenderedCheckBox      rfFlightSearchDirect;

        RenderedStatic        rsFlightAirportHeader;

        /// <summary>
        /// Defaults to false; when set, it records that the flight results screen was reached from
        /// a status search rather than a schedule search.
        /// </summary>
        bool       bResultsFromStatus = false;

        /// <summary>
        /// Each results screen pairs a header image with one field holding the chosen sort order.
        /// </summary>
        RenderedStaticImage rsFlightResultsHeader;
        RenderedField rfFlightResultsSortOrder;

        /// <summary>
        /// Only the address is a field list; city, state, zip and country each take a single value.
        /// </summary>
        RenderedStaticImage rsHotelSearchHeader;
        RenderedFieldList rfHotelSearchAddress;
        RenderedField rfHotelSearchCity;
        RenderedField rfHotelSearchState;
        RenderedField rfHotelSearchZip;
        RenderedField rfHotelSearchCountry;

        RenderedStaticImage rsHotelOptionsHeader;

        /// <summary>
        /// Name, rating and price are single fields, and the six amenity filters are independent
        /// checkboxes, so any combination, including none, can be selected.
        /// </summary>
        RenderedField rfHotelOptionsName;
        RenderedField rfHotelOptionsRating;
        RenderedField rfHotelOptionsPrice;
        RenderedCheckBox rfHotelOptionsBusCtr;
        RenderedCheckBox rfHotelOptionsFitCtr;
        RenderedCheckBox rfHotelOptionsInternet;
        RenderedCheckBox rfHotelOptionsKitchen;
        RenderedCheckBox rfHotelOptionsPool;
        RenderedCheckBox rfHotelOptionsRestaurant;

        RenderedStaticImage rsHotelRecentHeader;

        /// <summary>
        /// The hotel results screen has its own sort order field, separate from the flight results
        /// one.
        /// </summary>
        RenderedStaticImage rsHotelResultsHeader;
        RenderedField rfHotelResultsSortOrder;

        RenderedStaticImage rsCurrencyHeader;

        #region Currency
        /// <summary>
        /// The currency screen keeps a combo box beside its from, to and amount fields.
        /// </summary>
        ExpressComboBox cbCurrency;

        RenderedField rfCurrencyFrom;
        RenderedField rfCurrencyTo;
        RenderedField rfCurrencyAmount;

        /// <summary>
        /// Two static controls show computed values, while a hidden field carries a value that is
        /// not displayed.
        /// </summary>
        RenderedStatic rsCurrencyValue1;
        RenderedStatic rsCurrencyValue2;
        RenderedField rfCurrencyHidden;
        #endregion

        #region >>> Handler_Support.StoryListHandler <<<
        ///<remarks>Story list page - StoryListHandler</remarks>
        private StoryListHandler StoryListHandler;
        #endregion

        #region >>> PEXShared.Data.TravelSettings <<<
        /// <summary>
        /// One settings instance is held for the form.
        /// </summary>
        private TravelSettings settings;
        #endregion

        #endregion
    }
}
