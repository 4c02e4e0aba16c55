using System;
using System.Collections.Generic;

namespace PEXShared.Data
{
	public class AirportItem
	{
		public string Code = string.Empty;
		public string Name = string.Empty;
	}

	/// <summary>
	/// A flight from a search: the whole trip, made of one leg or more. The *Loc strings are the
	/// server's local date and time texts.
	/// </summary>
	public class FlightItem
	{
		public string AirportCodes = string.Empty;
		public DateTime DepartureDateTime;
		public string DepartureDateLoc = string.Empty, DepartureTimeLoc = string.Empty;
		public DateTime ArrivalDateTime;
		public string ArrivalDateLoc = string.Empty, ArrivalTimeLoc = string.Empty;
		public TimeSpan Duration;
		public string CarrierName = string.Empty;
		public string CarrierCode = string.Empty;
		public string FlightNumber = string.Empty;
		public string StopCount = string.Empty;
		public List<FlightLeg> Legs = new List<FlightLeg>();

		/// <summary>
		/// Hours and minutes, e.g. "5h 05m".
		/// </summary>
		public static string FormatDuration(TimeSpan d)
		{
			return string.Format("{0}h {1:00}m", (int)d.TotalHours, d.Minutes);
		}
	}

	public class FlightLeg
	{
		public DateTime Date;
		public string DateLoc = string.Empty, TimeLoc = string.Empty;
		public string CarrierCode = string.Empty;
		public string FlightNumber = string.Empty;
		public string DepartureAirportCode = string.Empty;
		public string ArrivalAirportCode = string.Empty;
		public string CarrierName = string.Empty;
		public DateTime DepartureDateTime;
		public string DepartureDateLoc = string.Empty, DepartureTimeLoc = string.Empty;
		public string DepartureCity = string.Empty;
		public DateTime ArrivalDateTime;
		public string ArrivalDateLoc = string.Empty, ArrivalTimeLoc = string.Empty;
		public string ArrivalCity = string.Empty;
		public TimeSpan Duration;
		public string EquipmentType = string.Empty;
		// null until the status has been fetched
		public FlightStatus Status;
	}

	/// <summary>
	/// The live status of a leg. A time the server does not know is DateTime.MinValue.
	/// </summary>
	public class FlightStatus
	{
		public string Equipment = string.Empty;
		public string DepartTerminal = string.Empty;
		public string DepartGate = string.Empty;
		public DateTime DepartScheduled;
		public string DepartScheduledDateLoc = string.Empty, DepartScheduledTimeLoc = string.Empty;
		public DateTime DepartActual;
		public string DepartActualDateLoc = string.Empty, DepartActualTimeLoc = string.Empty;
		public string DepartStatusCode = string.Empty;
		public string DepartStatusMsg = string.Empty;
		public string DepartDetailCode = string.Empty;
		public string DepartDetailMsg = string.Empty;
		public string ArrivalTerminal = string.Empty;
		public string ArrivalGate = string.Empty;
		public DateTime ArrivalScheduled;
		public string ArrivalScheduledDateLoc = string.Empty, ArrivalScheduledTimeLoc = string.Empty;
		public DateTime ArrivalActual;
		public string ArrivalActualDateLoc = string.Empty, ArrivalActualTimeLoc = string.Empty;
		public string ArrivalStatusCode = string.Empty;
		public string ArrivalStatusMsg = string.Empty;
		public string ArrivalDetailCode = string.Empty;
		public string ArrivalDetailMsg = string.Empty;
		public string BaggageClaim = string.Empty;
	}
}
