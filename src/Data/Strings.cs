/*
 * Provides localized text for the Travel project as static, read-only string properties. Each
 * property calls GetString on one shared Strings instance with a fixed key. That instance is
 * created on first use, and its constructor loads the resources for the language in
 * ExpressSettings.Language at that moment. So the first property read, from any of them, decides
 * which language every later read returns, unless the base class reloads on its own.
 */
namespace Travel.Data
{
  using System;
  using System.Text;

  using PEXShared.Data;

  /// <summary>
  /// Derives from BaseStrings, which supplies resourceProject, LoadResources and GetString. This
  /// class only chooses the project name, triggers the load once and maps property names to keys.
  /// </summary>
  public class Strings : BaseStrings
  {
    #region Singleton

    /// <summary>
    /// Holds the single loaded instance. It stays null until the first property read goes through
    /// Instance, and it is never cleared or replaced in this class.
    /// </summary>
    static Strings _Instance = null;
    /// <summary>
    /// Private accessor that every property uses, so callers never handle the instance and can only
    /// read strings through the static properties.
    /// </summary>
    static Strings Instance
    {
      get
      {
        // Lazy creation. The first read of, say, Strings.Delayed finds null, builds the instance
        // and loads resources, then returns GetString("S3"). The second read, of Strings.Cancelled
        // for example, skips construction and reuses the loaded resources. Nothing here guards
        // against two threads both seeing null on that first read.
        if (_Instance == null)
          _Instance = new Strings();
        return _Instance;
      }
    }

    // constructor is private.
    private Strings()
    {
      // Assigned before LoadResources runs, so the project name is already set when the load
      // happens.
      resourceProject = "Travel";
      // This is the only LoadResources call in this class. The language is read once, here, and a
      // later change to ExpressSettings.Language does not reach this cached instance through
      // anything shown.
      LoadResources(ExpressSettings.Language);
    }
    #endregion

    #region Strings
    public static string LandedAtFormat
    {
      // Each getter passes its own literal key. The result is whatever GetString returns for that
      // key in the loaded resources, so renaming a property is harmless, but changing a key string
      // changes which text appears.
      get { return Instance.GetString("S1"); }
    }

    public static string TotalFlightTimeFormat
    {
      get { return Instance.GetString("S2"); }
    }

    public static string Delayed
    {
      get { return Instance.GetString("S3"); }
    }

    public static string Cancelled
    {
      get { return Instance.GetString("S4"); }
    }

    public static string OnTime
    {
      get { return Instance.GetString("S5"); }
    }

    public static string Early
    {
      get { return Instance.GetString("S6"); }
    }

    public static string TerminalFormat
    {
      get { return Instance.GetString("S7"); }
    }

    public static string GateFormat
    {
      get { return Instance.GetString("S8"); }
    }

    public static string Baggage
    {
      get { return Instance.GetString("S9"); }
    }

    public static string SelectStatusMsg
    {
      get { return Instance.GetString("S10"); }
    }

    public static string legFormat
    {
      get { return Instance.GetString("S11"); }
    }

    public static string FlightSchedules
    {
      // The key jumps from S11 to S13. Lookups go by the literal key, not by position, so no
      // property needs the skipped numbers.
      get { return Instance.GetString("S13"); }
    }

    public static string SearchHotels
    {
      get { return Instance.GetString("S14"); }
    }

    public static string TravelPhoneNumbers
    {
      get { return Instance.GetString("S15"); }
    }

    public static string CurrencyConverter
    {
      get { return Instance.GetString("S16"); }
    }

    public static string LiveTravel
    {
      get { return Instance.GetString("S17"); }
    }

    public static string NotAvailableAbbr
    {
      get { return Instance.GetString("S18"); }
    }

    public static string Airlines
    {
      get { return Instance.GetString("S19"); }
    }

    public static string Hotels
    {
      get { return Instance.GetString("S20"); }
    }

    public static string RentalCarCompanies
    {
      get { return Instance.GetString("S21"); }
    }

    public static string TravelServices
    {
      get { return Instance.GetString("S22"); }
    }

    public static string CruiseLines
    {
      get { return Instance.GetString("S23"); }
    }

    public static string Any
    {
      get { return Instance.GetString("S24"); }
    }

    public static string TodayFormat
    {
      get { return Instance.GetString("S25"); }
    }

    public static string MostCommon
    {
      get { return Instance.GetString("S26"); }
    }

    public static string Complete
    {
      get { return Instance.GetString("S27"); }
    }

    public static string HotelDetails
    {
      get { return Instance.GetString("S28"); }
    }

    public static string HotelSearch
    {
      get { return Instance.GetString("S29"); }
    }

    public static string NoHotelsMsg
    {
      get { return Instance.GetString("S30"); }
    }

    public static string FiveStar
    {
      get { return Instance.GetString("S31"); }
    }

    public static string FourStar
    {
      get { return Instance.GetString("S32"); }
    }

    public static string ThreeStar
    {
      get { return Instance.GetString("S33"); }
    }

    public static string TwoStar
    {
      get { return Instance.GetString("S34"); }
    }

    public static string OneStar
    {
      get { return Instance.GetString("S35"); }
    }

    public static string Over250
    {
      get { return Instance.GetString("S36"); }
    }

    public static string Between150and250
    {
      get { return Instance.GetString("S37"); }
    }

    public static string Between100and150
    {
      get { return Instance.GetString("S38"); }
    }

    public static string Between50and100
    {
      get { return Instance.GetString("S39"); }
    }

    public static string Below50
    {
      get { return Instance.GetString("S40"); }
    }

    public static string HotelSearchMsg
    {
      get { return Instance.GetString("S41"); }
    }

    public static string Duration
    {
      get { return Instance.GetString("S42"); }
    }

    public static string Airline
    {
      get { return Instance.GetString("S43"); }
    }

    public static string DepartureTime
    {
      get { return Instance.GetString("S44"); }
    }

    public static string ArrivalTime
    {
      get { return Instance.GetString("S45"); }
    }

    public static string Stops
    {
      get { return Instance.GetString("S46"); }
    }

    public static string SelectArrivalAirport
    {
      get { return Instance.GetString("S47"); }
    }

    public static string NoFlightsMsg
    {
      get { return Instance.GetString("S48"); }
    }

    public static string EnterDateMsg
    {
      get { return Instance.GetString("S49"); }
    }

    public static string EnterLocationMsg
    {
      get { return Instance.GetString("S50"); }
    }

    public static string Morning
    {
      get { return Instance.GetString("S51"); }
    }

    public static string Noon
    {
      get { return Instance.GetString("S52"); }
    }

    public static string Afternoon
    {
      get { return Instance.GetString("S53"); }
    }

    public static string Evening
    {
      get { return Instance.GetString("S54"); }
    }

    public static string FlightStatusMsg
    {
      get { return Instance.GetString("S55"); }
    }

    public static string SelectAirlineMsg
    {
      get { return Instance.GetString("S56"); }
    }

    public static string EnterFlightNumberMsg
    {
      get { return Instance.GetString("S57"); }
    }

    public static string EnterFlightNumberLocationMsg
    {
      get { return Instance.GetString("S58"); }
    }

    public static string TomorrowFormat
    {
      get { return Instance.GetString("S59"); }
    }

    public static string YesterdayFormat
    {
      get { return Instance.GetString("S60"); }
    }

    public static string Travel
    {
      get { return Instance.GetString("S61"); }
    }

    public static string NoCachedNewsMsg
    {
      get { return Instance.GetString("S62"); }
    }

    public static string UpdatedFormat
    {
      get { return Instance.GetString("S63"); }
    }
    public static string Convert
    {
      get { return Instance.GetString("S64"); }
    }
    public static string Status
    {
      get { return Instance.GetString("S65"); }
    }
    public static string SelectDepartureAirport
    {
      get { return Instance.GetString("S66"); }
    }
    public static string ExpressTravel
    {
      // The keys in use here are S66, S68, S70 and S72. The ones between are not read by any
      // property in this class.
      get { return Instance.GetString("S68"); }
    }
    public static string EnterAmount
    {
      get { return Instance.GetString("S70"); }
    }

    /// <summary>
    /// These one-line properties behave the same as the expanded ones above: each is a static
    /// getter that forwards one key to GetString on the shared instance.
    /// </summary>
    public static string From { get { return Instance.GetString("S72"); } }
    public static string To { get { return Instance.GetString("S73"); } }
    public static string Sort { get { return Instance.GetString("S74"); } }
    public static string HotelsMatchingSearch { get { return Instance.GetString("S75"); } }
    public static string RecentlyViewedHotels { get { return Instance.GetString("S76"); } } 
    public static string SearchHotelsStep2 { get { return Instance.GetString("S77"); } } 
    public static string NameChain { get { return Instance.GetString("S78"); } } 
    public static string Rating { get { return Instance.GetString("S79"); } } 
    public static string Price { get { return Instance.GetString("S80"); } } 
    public static string AddressIntersectionCode { get { return Instance.GetString("S81"); } } 
    public static string BusinessCenter { get { return Instance.GetString("S82"); } } 
    public static string FitnessCenter { get { return Instance.GetString("S83"); } } 
    public static string InternetAccess { get { return Instance.GetString("S84"); } } 
    public static string Kitchen { get { return Instance.GetString("S85"); } } 
    public static string Pool { get { return Instance.GetString("S86"); } } 
    public static string RestaurantOnsite { get { return Instance.GetString("S87"); } } 
    public static string SearchForHotelsNear { get { return Instance.GetString("S88"); } } 
    public static string SearchHotelsStep1 { get { return Instance.GetString("S89"); } } 
    public static string FlightsMatchingYourSearch { get { return Instance.GetString("S90"); } } 
    public static string OrLabel { get { return Instance.GetString("S91"); } } 
    public static string Time { get { return Instance.GetString("S92"); } } 
    public static string Date { get { return Instance.GetString("S93"); } } 
    public static string Flight { get { return Instance.GetString("S95"); } } 
    public static string Select { get { return Instance.GetString("S96"); } } 
    public static string Search { get { return Instance.GetString("S97"); } } 
    /// <summary>
    /// To add a string, add a property with a new key that exists in the Travel resources. Then
    /// every caller picks it up through the same lazily loaded instance without any other wiring.
    /// </summary>
    public static string SaveToContacts { get { return Instance.GetString("S98"); } } 


    #endregion
  }
}
