using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;

namespace PEXShared.Data
{
	public class CurrencyItem
	{
		public string Name = string.Empty;
		public string Symbol = string.Empty;
		// US dollars one unit of this currency is worth
		public float Rate;
		// 1 = most common, 2 = the rest
		public int Priority;
	}

	public class CountryItem
	{
		public string Code = string.Empty;
		public string Name = string.Empty;
	}

	public class CountryCode
	{
		public string Abbreviation = string.Empty;
	}

	public class StateIdentifier
	{
		public string State = string.Empty;
		public string Abbreviation = string.Empty;
	}

	public class AirlineItem
	{
		public string Code = string.Empty;
		public string Name = string.Empty;

		public override string ToString()
		{
			return this.Name;
		}
	}

	/// <summary>
	/// A group of travel phone numbers, e.g. "Airlines".
	/// </summary>
	public class TravelLinkCatagoryItem
	{
		public string Catagory = string.Empty;
		public List<TravelLinkItem> Items = new List<TravelLinkItem>();
	}

	public class TravelLinkItem
	{
		public string Company = string.Empty;
		public string PhoneNumber = string.Empty;
		public string PhoneNumberID = string.Empty;
	}

	public class CallNowDetail
	{
		public string ShortDesc = string.Empty;
		public string LongDesc = string.Empty;
	}

	/// <summary>
	/// A live-travel offer: a number to call (ActionInfo) or information to show.
	/// </summary>
	public class CallNowItem
	{
		public enum ActionType { Call, Information, PhoneNumber, SupercallAction }

		public string Title = string.Empty;
		public ActionType Action;
		public string ActionInfo = string.Empty;
		public CallNowDetail Detail;

		[XmlIgnore]
		public Image Image;

		/// <summary>
		/// Image as PNG bytes, for the settings file.
		/// </summary>
		public byte[] ImageData
		{
			get { return DataStore.ToPng(this.Image); }
			set { this.Image = DataStore.FromPng(value); }
		}
	}

	public class OutlookAccount
	{
		public string Name = string.Empty;
	}
}
