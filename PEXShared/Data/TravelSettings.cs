using System;
using System.Collections.Generic;

using PEXShared.Miscellaneous;

namespace PEXShared.Data
{
	/// <summary>
	/// The travel channel's data (lists from the server, recent hotels), kept as XML in the file
	/// TravelSettings. The public constructor is for the XML reader; use Instance.
	/// </summary>
	public class TravelSettings
	{
		const int MaxRecentHotels = 10;

		static TravelSettings instance;
		static string loadedFrom;

		public List<CurrencyItem> Currencies = new List<CurrencyItem>();
		public List<CountryItem> Countries = new List<CountryItem>();
		public List<AirlineItem> Airlines = new List<AirlineItem>();
		public List<TravelLinkCatagoryItem> TravelLinkCatagories = new List<TravelLinkCatagoryItem>();
		public List<CallNowItem> LiveTravel = new List<CallNowItem>();
		public List<HotelItem> RecentHotels = new List<HotelItem>();
		public string FeaturedNewsTitle = string.Empty;
		public DateTime DateLastUpdated;

		public static TravelSettings Instance
		{
			get
			{
				if (instance == null || loadedFrom != Configuration.DataPath)
				{
					loadedFrom = Configuration.DataPath;
					instance = DataStore.LoadXml<TravelSettings>("TravelSettings") ?? new TravelSettings();
				}
				return instance;
			}
		}

		public static void SaveToCache()
		{
			DataStore.SaveXml("TravelSettings", Instance);
		}

		/// <summary>
		/// Index in Currencies of the currency with that symbol (e.g. "USD"), -1 when missing.
		/// </summary>
		public int GetCurrencyIndex(string symbol)
		{
			return this.Currencies.FindIndex(delegate(CurrencyItem c) { return string.Equals(c.Symbol, symbol, StringComparison.OrdinalIgnoreCase); });
		}

		/// <summary>
		/// Index in Countries of the country with that code (e.g. "US"), -1 when missing.
		/// </summary>
		public int GetCountryIndex(string code)
		{
			return this.Countries.FindIndex(delegate(CountryItem c) { return string.Equals(c.Code, code, StringComparison.OrdinalIgnoreCase); });
		}

		/// <summary>
		/// Puts the hotel first in RecentHotels, removing an earlier entry of the same hotel and the
		/// oldest beyond the maximum.
		/// </summary>
		public void AddHotel(HotelItem h)
		{
			this.RecentHotels.RemoveAll(delegate(HotelItem r) { return r.ID == h.ID; });
			this.RecentHotels.Insert(0, h);
			if (this.RecentHotels.Count > MaxRecentHotels)
				this.RecentHotels.RemoveRange(MaxRecentHotels, this.RecentHotels.Count - MaxRecentHotels);
		}
	}
}
