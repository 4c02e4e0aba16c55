/*
 * Builds a hotel search request from the search mode and filter fields, then turns the reply into
 * HotelItem rows. The mode decides both the p1 code and what the second parameter carries.
 * Optional filters are sent only when they are non-empty or non-zero, while offset and limit are
 * always sent for paging. ProcessResponse fills the caller's list, including the Distance that the
 * results list sorts by.
 */
using System;
using System.Collections.Generic;
using System.Text;

using PEXShared.Server;
using PEXShared.Data;
using PEXShared.Miscellaneous;

namespace Travel.Server
{
	public class HotelSearchProxyServer : ProxyServerBase
	{
		public enum SearchMode
		{
			ByAirport,
			ByAddress,
			ByLocation
		};
		/// <summary>
		/// Defaults to an address search, which also sends City, State and, when set, PostalCode.
		/// </summary>
		public SearchMode Mode=SearchMode.ByAddress;
		public string Location=String.Empty;
		public int Offset;
		public string Airport=String.Empty;
		public string Address=String.Empty;
		public string City=String.Empty;
		public string State=String.Empty;
		public string Country=String.Empty;
		public string PostalCode=String.Empty;
		public int Radius;
		/// <summary>
		/// Page size sent as limit; Offset picks the starting row and is 0 by default.
		/// </summary>
		public int Limit=100;
		public string HotelName=String.Empty;
		public string Price=String.Empty;
		public string Rating=String.Empty;
		public string Amenities=String.Empty;

		public HotelSearchProxyServer()
		{
			delimiter=@"!@~";
			BaseURL=@"/jexpress/express/";
			BasePage=@"hotels?";
		}
		protected override string ConstructURL()
		{
			StringBuilder sb=new StringBuilder(base.ConstructURL()+
				base.ConstructCommonURLComponents("ht_s"));
			sb.Append("&p1=");
			sb.Append(ConstructP1());
			// A location search sends its value under lbs instead of p2. With Mode set to
			// ByAirport, Airport set to "SFO" and no filters, the query ends in
			// "&p1=AIR&p2=SFO&offset=0&limit=100".
			if(Mode==SearchMode.ByLocation)
				sb.Append("&lbs=");
			else
				sb.Append("&p2=");
			sb.Append(ConstructP2());
			// An address search sends City and State even when they are empty; other modes never
			// send them.
			if(Mode==SearchMode.ByAddress)
			{
				sb.Append("&p3=");
				sb.Append(ConstructP3());
				sb.Append("&p4=");
				sb.Append(ConstructP4());
			}
			if(Country!=String.Empty)
			{
				sb.Append("&p5=");
				sb.Append(ConstructP5());
			}
			if(HotelName!=String.Empty)
			{
				sb.Append("&p6=");
				sb.Append(ConstructP6());
			}
			if(Rating!=String.Empty)
			{
				sb.Append("&p7=");
				sb.Append(ConstructP7());
			}
			if(Price!=String.Empty)
			{
				sb.Append("&p8=");
				sb.Append(ConstructP8());
			}
			if(Amenities!=String.Empty)
			{
				sb.Append("&p9=");
				sb.Append(ConstructP9());
			}
			// Sent only for address searches, and only when non-empty.
			if(PostalCode!=String.Empty && Mode==SearchMode.ByAddress)
			{
				sb.Append("&p11=");
				sb.Append(ConstructP11());
			}
			if(Radius!=0)
			{
				sb.Append("&p12=");
				sb.Append(ConstructP12());
			}
			sb.Append("&offset=");
			sb.Append(Offset);
			sb.Append("&limit=");
			sb.Append(Limit);
			return sb.ToString();
		}
		protected string ConstructP1()
		{
			switch(Mode)
			{
				case SearchMode.ByAirport:
					return "AIR";
				case SearchMode.ByAddress:
					return "ADR";
				case SearchMode.ByLocation:
					return "LBS";
			}
			return String.Empty;
		}
		protected string ConstructP2()
		{
			switch(Mode)
			{
				case SearchMode.ByAirport:
					return Utility.EncodeURL(Airport);
				case SearchMode.ByAddress:
					return Utility.EncodeURL(Address);
				case SearchMode.ByLocation:
					// Location goes out unencoded, unlike every other text parameter.
					return Location;
			}
			return String.Empty;
		}
		protected string ConstructP3()
		{
			return Utility.EncodeURL(City);
		}
		protected string ConstructP4()
		{
			return Utility.EncodeURL(State);
		}
		protected string ConstructP5()
		{
			return Utility.EncodeURL(Country);
		}
		protected string ConstructP6()
		{
			return Utility.EncodeURL(HotelName);
		}
		protected string ConstructP7()
		{
			return Utility.EncodeURL(Rating);
		}
		protected string ConstructP8()
		{
			return Utility.EncodeURL(Price);
		}
		protected string ConstructP9()
		{
			return Utility.EncodeURL(Amenities);
		}
		protected string ConstructP11()
		{
			return Utility.EncodeURL(PostalCode);
		}
		protected string ConstructP12()
		{
			return Radius.ToString();
		}
		/// <summary>
		/// Data must be non-null. It is cleared only after the header token passes, so an error
		/// reply leaves the previous results in place, while a failure partway through the rows
		/// leaves a partial list.
		/// </summary>
		public bool ProcessResponse(ref List<HotelItem> Data)
		{
			if(dataStream==null)
				return false;
			try
			{
				string Token=ParseToken(dataStream);
				if(Token.StartsWith(@"error:"))
				{
					LastError=Token.Substring(6);
					return false;
				}
				if(Token.IndexOf("start")<0)
					return false;

				Data.Clear();
			
				// The two integers before the row count are read and discarded so that the stream
				// reaches the count.
				Token=ParseToken(dataStream);
				Utility.ParseInteger(Token);
				Token=ParseToken(dataStream);
				Utility.ParseInteger(Token);
				Token=ParseToken(dataStream);
				int iCount=Utility.ParseInteger(Token);
				for(int i=0;i<iCount;i++)
				{
					// Each row is 17 tokens in fixed order, with Distance last, after Rate.
					HotelItem hi=new HotelItem();
					hi.ID=ParseToken(dataStream);
					hi.Name=ParseToken(dataStream);
					hi.Preferred=(ParseToken(dataStream)=="Y");
					hi.AirportCode=ParseToken(dataStream);
					hi.Address1=ParseToken(dataStream);
					hi.Address2=ParseToken(dataStream);
					hi.Address3=ParseToken(dataStream);
					hi.City=ParseToken(dataStream);
					hi.State=ParseToken(dataStream);
					hi.CountryCode=ParseToken(dataStream);
					hi.PostalCode=ParseToken(dataStream);
					hi.PhoneNumber=ParseToken(dataStream);
					hi.Latitude=ParseToken(dataStream);
					hi.Longitude=ParseToken(dataStream);
					Token=ParseToken(dataStream);
					hi.StarRating=Utility.ParseFloat(Token);
					hi.Rate=ParseToken(dataStream);
					Token=ParseToken(dataStream);
					hi.Distance=Utility.ParseFloat(Token);
					Data.Add(hi);
				}
			}
			catch
			{
				return false;
			}
			return true;
		}
	}
}
