/*
 * Asks the server for the status of one flight leg and stores the parsed result on that leg.
 * ConstructURL appends five parameters taken from Flight, so Flight must be set before the request
 * is built. ProcessResponse reads the reply as a fixed sequence of tokens into a new FlightStatus
 * and attaches it to Flight only after every token has been read.
 */
using System;
using System.Text;

using PEXShared.Miscellaneous;
using PEXShared.Data;
using PEXShared.Server;

namespace Travel.Server
{
	public class FlightStatusProxyServer : ProxyServerBase
	{
		public FlightLeg Flight;

		public FlightStatusProxyServer()
		{
			delimiter=@"!@~";
			BaseURL=@"/jexpress/express/";
			BasePage=@"flightdata?";
		}
		protected override string ConstructURL()
		{
			StringBuilder sb=new StringBuilder(base.ConstructURL()+
				base.ConstructCommonURLComponents("fs_d"));
			sb.Append("&p1=");
			sb.Append(ConstructP1());
			sb.Append("&p2=");
			sb.Append(ConstructP2());
			sb.Append("&p3=");
			sb.Append(ConstructP3());
			sb.Append("&p4=");
			sb.Append(ConstructP4());
			sb.Append("&p5=");
			sb.Append(ConstructP5());
			return sb.ToString();
		}
		#region "URL Parameter Constructors"
		protected string ConstructP1()
		{
			// Writes a four-digit year and a two-digit month and day, joined by hyphens.
			return Flight.DepartureDateTime.ToString("yyyy-MM-dd");
		}
		protected string ConstructP2()
		{
			return Flight.CarrierCode;
		}
		protected string ConstructP3()
		{
			return Flight.FlightNumber;
		}
		protected string ConstructP4()
		{
			return Flight.DepartureAirportCode;
		}
		protected string ConstructP5()
		{
			return Flight.ArrivalAirportCode;
		}
		#endregion
		public override bool ProcessResponse()
		{
			if(dataStream==null)
				return false;
			try
			{
				string Token=ParseToken(dataStream);
				if(Token.StartsWith(@"error:"))
				{
					// Substring(6) drops the six characters of the "error:" prefix and keeps only
					// the message.
					LastError=Token.Substring(6);
					return false;
				}
				if(Token.IndexOf("start")<0)
					return false;

				// Reads must follow the reply's field order exactly; adding or skipping one read
				// shifts every later field.
				FlightStatus Stat=new FlightStatus();
				Stat.Equipment=ParseToken(dataStream);
				Stat.DepartTerminal=ParseToken(dataStream);
				Stat.DepartGate=ParseToken(dataStream);
				Stat.DepartScheduled=ParseDateTime(ParseToken(dataStream));
				// One token supplies both the localized date and the localized time, written
				// straight into two FlightStatus fields.
				ParseLocalizedDateTime(ParseToken(dataStream),out Stat.DepartScheduledDateLoc,out Stat.DepartScheduledTimeLoc);
				Stat.DepartActual=ParseDateTime(ParseToken(dataStream));
				ParseLocalizedDateTime(ParseToken(dataStream),out Stat.DepartActualDateLoc,out Stat.DepartActualTimeLoc);
				Stat.DepartStatusCode=ParseToken(dataStream);
				Stat.DepartStatusMsg=ParseToken(dataStream);
				Stat.DepartDetailCode=ParseToken(dataStream);
				Stat.DepartDetailMsg=ParseToken(dataStream);
				Stat.ArrivalTerminal=ParseToken(dataStream);
				Stat.ArrivalGate=ParseToken(dataStream);
				Stat.ArrivalScheduled=ParseDateTime(ParseToken(dataStream));
				ParseLocalizedDateTime(ParseToken(dataStream),out Stat.ArrivalScheduledDateLoc,out Stat.ArrivalScheduledTimeLoc);
				Stat.ArrivalActual=ParseDateTime(ParseToken(dataStream));
				ParseLocalizedDateTime(ParseToken(dataStream),out Stat.ArrivalActualDateLoc,out Stat.ArrivalActualTimeLoc);
				Stat.ArrivalStatusCode=ParseToken(dataStream);
				Stat.ArrivalStatusMsg=ParseToken(dataStream);
				Stat.ArrivalDetailCode=ParseToken(dataStream);
				Stat.ArrivalDetailMsg=ParseToken(dataStream);
				Stat.BaggageClaim=ParseToken(dataStream);
				// Any exception before this point returns false and leaves Flight.Status as it
				// was.
				Flight.Status=Stat;
			}
			catch
			{
				return false;
			}
			return true;
		}
	}
}
