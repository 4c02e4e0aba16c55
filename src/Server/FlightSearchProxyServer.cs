/*
 * Builds the flight-search request URL from its public fields and parses the delimited token reply
 * into either two airport lists or a list of FlightItem objects with their legs. Mode chooses
 * which query fields fill parameters p3 and p4 and whether p5 is sent. ProcessResponse reads
 * tokens from the inherited dataStream in a fixed order. It hands off to ProcessAirports when the
 * server reports ambiguous airports and to ProcessResults otherwise.
 */
using System;
using System.Text;
using System.Collections.Generic;

using PEXShared.Server;
using PEXShared.Data;
using PEXShared.Miscellaneous;

namespace Travel.Server
{
	/// <summary>
	/// Proxy object to search flight data on the server.
	/// </summary>
	public class FlightSearchProxyServer : ProxyServerBase
	{
		#region public members

		public enum SearchMode	{ ByFlight, ByRoute };
		public bool DirectOnly;

		/// <summary>
		/// Search inputs read by the Construct methods. They default to empty strings, so an unused
		/// parameter is sent with no value.
		/// </summary>
		public SearchMode Mode = SearchMode.ByRoute;
		public string Airline = string.Empty;
		public string Date = string.Empty;
		public string FlightNum = string.Empty;
		public string From = string.Empty;
		public string To = string.Empty;

		#endregion

		#region life cycle

		public FlightSearchProxyServer()
		{
			// Sets the inherited delimiter, base URL and page for this request type.
			delimiter = "!@~";
			BaseURL = "/jexpress/express/";
			BasePage = "flightdata?";
		}

		#endregion

		#region URL Generators

		/// <summary>
		/// Parameter order: p1 mode, p2 airline, p3 date or flight number, p4 origin or date, and
		/// p5 destination, which is sent only in ByRoute. DirectOnly adds p8=1. Example: ByRoute
		/// from SEA to JFK ends in "&amp;p4=SEA&amp;p5=JFK".
		/// </summary>
		protected override string ConstructURL()
		{
			StringBuilder sb = new StringBuilder(base.ConstructURL() + base.ConstructCommonURLComponents("fs_s"));

			sb.Append("&p1=");
			sb.Append(ConstructP1());

			sb.Append("&p2=");
			sb.Append(ConstructP2());

			sb.Append("&p3=");
			sb.Append(ConstructP3());

			sb.Append("&p4=");
			sb.Append(ConstructP4());
			
			if (Mode == SearchMode.ByRoute)
			{
				sb.Append("&p5=");
				sb.Append(ConstructP5());
			}

			if (DirectOnly)
				sb.Append("&p8=1");

			return sb.ToString();
		}

		protected string ConstructP1()
		{
			switch(Mode)
			{
				case SearchMode.ByRoute:
					return "route";
				case SearchMode.ByFlight:
					return "flight";
				default:
					return string.Empty;
			}
		}
		
		protected string ConstructP2()
		{
			return Utility.EncodeURL(Airline);
		}

		/// <summary>
		/// The meaning of p3 and p4 depends on Mode: ByRoute sends Date then From, ByFlight sends
		/// FlightNum then Date.
		/// </summary>
		protected string ConstructP3()
		{
			switch(Mode)
			{
			case SearchMode.ByRoute:
				return Utility.EncodeURL(Date);
			case SearchMode.ByFlight:
				return Utility.EncodeURL(FlightNum);
			default:
				return string.Empty;
			}
		}

		protected string ConstructP4()
		{
			switch(Mode)
			{
			case SearchMode.ByRoute:
				return Utility.EncodeURL(From);
			case SearchMode.ByFlight:
				return Utility.EncodeURL(Date);
			default:
				return string.Empty;
			}
		}

		protected string ConstructP5()
		{
			return Utility.EncodeURL(To);
		}

		#endregion

		#region ProcessResponse

		/// <summary>
		/// The three lists are cleared first, so on any false return the caller holds empty or
		/// partly filled lists. A first token starting with "error:" stores the text after that
		/// 6-character prefix in LastError, so "error:timeout" gives "timeout". A first token
		/// without "start" fails. A second token of "ambig" means airport lists follow; any other
		/// second token is skipped before the flight results are read.
		/// </summary>
		public bool ProcessResponse(ref List<AirportItem> From, ref List<AirportItem> To, ref List<FlightItem> Data)
		{
			From.Clear();
			To.Clear();
			Data.Clear();

			if (dataStream == null)
				return false;

			try
			{
				string strToken = base.ParseToken(dataStream);
				if (strToken.StartsWith("error:"))
				{
					LastError = strToken.Substring(6);
					return false;
				}

				if (strToken.IndexOf("start") < 0)
					return false;
			
				strToken = base.ParseToken(dataStream);
				if (strToken.Equals("ambig"))
					return ProcessAirports(ref From, ref To);
			
				return ProcessResults(ref Data);
			}
			catch
			{
				return false;
			}
		}


		/// <summary>
		/// Each list is a count followed by that many code-then-name token pairs, origin list
		/// first. Example: a count of 2 consumes four more tokens.
		/// </summary>
		protected bool ProcessAirports(ref List<AirportItem> From, ref List<AirportItem> To)
		{
			// now read the FROM airports
			string strToken =base. ParseToken(dataStream);
			int iFromCount = Utility.ParseInteger(strToken);
			From.Capacity = iFromCount;
			for (int i = 0; i < iFromCount; i++)
			{
				AirportItem item = new AirportItem();
				item.Code = base.ParseToken(dataStream);
				item.Name = base.ParseToken(dataStream);
				From.Add(item);
			}

			// and the TO airports

			strToken = base.ParseToken(dataStream);
			int iToCount = Utility.ParseInteger(strToken);
			To.Capacity = iToCount;
			for (int i = 0; i < iToCount; i++)
			{
				AirportItem item = new AirportItem();
				
				item.Code = base.ParseToken(dataStream);
				item.Name = base.ParseToken(dataStream);
				To.Add(item);
			}
			return true;
		}

		/// <summary>
		/// Each flight uses 11 tokens ahead of its legs: codes, departure time and localized value,
		/// arrival time and localized value, duration in minutes, carrier name, carrier code,
		/// number, stop count and leg count. Each leg then uses 15 tokens. Example: a two-leg
		/// flight uses 11 + 30 = 41 tokens.
		/// </summary>
		protected bool ProcessResults(ref List<FlightItem> Data)
		{
			string strToken = base.ParseToken(dataStream);
			int iResultCount = Utility.ParseInteger(strToken);
			for (int i = 0; i < iResultCount; i++)
			{
				FlightItem flight = new FlightItem();

				flight.AirportCodes = base.ParseToken(dataStream);
				flight.DepartureDateTime = ParseDateTime(base.ParseToken(dataStream));
				ParseLocalizedDateTime(base.ParseToken(dataStream), out flight.DepartureDateLoc, out flight.DepartureTimeLoc);
				
				flight.ArrivalDateTime = ParseDateTime(base.ParseToken(dataStream));
				ParseLocalizedDateTime(base.ParseToken(dataStream), out flight.ArrivalDateLoc, out flight.ArrivalTimeLoc);
				
				strToken = base.ParseToken(dataStream);
				int iDurationMinutes = Utility.ParseInteger(strToken);
				// The minute count becomes a TimeSpan: 90 gives 1:30.
				flight.Duration = TimeSpan.FromMinutes(iDurationMinutes);
				
				flight.CarrierName = base.ParseToken(dataStream);
				flight.CarrierCode = base.ParseToken(dataStream);
				flight.FlightNumber = base.ParseToken(dataStream);
				flight.StopCount = base.ParseToken(dataStream);

				strToken = base.ParseToken(dataStream);
				int iLegCount = Utility.ParseInteger(strToken);
				for (int j = 0; j < iLegCount; j++)
				{
					FlightLeg leg = new FlightLeg();

					strToken = base.ParseToken(dataStream);
					leg.Date = ParseDateTime(strToken);
					ParseLocalizedDateTime(base.ParseToken(dataStream), out leg.DateLoc, out leg.TimeLoc);
				
					leg.CarrierCode = base.ParseToken(dataStream);
					leg.FlightNumber = base.ParseToken(dataStream);
					leg.DepartureAirportCode = base.ParseToken(dataStream);
					leg.ArrivalAirportCode = base.ParseToken(dataStream);
					leg.CarrierName = base.ParseToken(dataStream);
				
					leg.DepartureDateTime = ParseDateTime(base.ParseToken(dataStream));
					ParseLocalizedDateTime(base.ParseToken(dataStream), out leg.DepartureDateLoc, out leg.DepartureTimeLoc);
				
					leg.DepartureCity = base.ParseToken(dataStream);
				
					leg.ArrivalDateTime = ParseDateTime(base.ParseToken(dataStream));
					ParseLocalizedDateTime(base.ParseToken(dataStream), out leg.ArrivalDateLoc, out leg.ArrivalTimeLoc);
					leg.ArrivalCity = base.ParseToken(dataStream);
					
					strToken = base.ParseToken(dataStream);
					iDurationMinutes = Utility.ParseInteger(strToken);
					leg.Duration = TimeSpan.FromMinutes(iDurationMinutes);
					
					leg.EquipmentType = base.ParseToken(dataStream);
					// Legs are kept in reply order, which is the order FlightInfoControl steps
					// through by index.
					flight.Legs.Add(leg);
				}
					 
				Data.Add(flight);
			}
			return true;
		}

		#endregion

	}
}
