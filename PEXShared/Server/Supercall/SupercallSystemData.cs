using System;
using System.Collections.Generic;

using PEXShared.Data;

namespace PEXShared.Server.Supercall
{
	/// <summary>
	/// Loads the reference data the channel needs to start. Code "sys". Section:
	/// currencyCount, then per currency: Symbol, Name, Rate (float), Priority
	/// countryCount, then per country: Code (ISO 2-letter), Name
	/// airlineCount, then per airline: Code (2-letter), Name
	/// the phone-number section (as SupercallTravelPhoneNumbers)
	/// liveCount, then per live-travel entry: Title, Action (Call|Information|PhoneNumber|
	/// SupercallAction), ActionInfo, ShortDesc, LongDesc, image length N, N raw bytes, delimiter
	/// FeaturedNewsTitle
	/// Everything is stored in TravelSettings once the whole section has been read.
	/// </summary>
	public class SupercallSystemData : SupercallItem
	{
		public SupercallSystemData(bool b)
		{
		}

		internal override string Code
		{
			get { return "sys"; }
		}

		internal override void Read(SupercallProxyServer server)
		{
			List<CurrencyItem> currencies = SupercallCurencyConversion.ReadCurrencies(server);

			int count = server.NextInteger();
			List<CountryItem> countries = new List<CountryItem>(count);
			for (int i = 0; i < count; i++)
			{
				CountryItem c = new CountryItem();
				c.Code = server.NextToken();
				c.Name = server.NextToken();
				countries.Add(c);
			}

			count = server.NextInteger();
			List<AirlineItem> airlines = new List<AirlineItem>(count);
			for (int i = 0; i < count; i++)
			{
				AirlineItem a = new AirlineItem();
				a.Code = server.NextToken();
				a.Name = server.NextToken();
				airlines.Add(a);
			}

			List<TravelLinkCatagoryItem> links = SupercallTravelPhoneNumbers.ReadCategories(server);

			count = server.NextInteger();
			List<CallNowItem> live = new List<CallNowItem>(count);
			for (int i = 0; i < count; i++)
			{
				CallNowItem item = new CallNowItem();
				item.Title = server.NextToken();
				item.Action = (CallNowItem.ActionType)Enum.Parse(typeof(CallNowItem.ActionType), server.NextToken());
				item.ActionInfo = server.NextToken();
				item.Detail = new CallNowDetail();
				item.Detail.ShortDesc = server.NextToken();
				item.Detail.LongDesc = server.NextToken();
				item.Image = server.NextImage();
				live.Add(item);
			}
			string featured = server.NextToken();

			TravelSettings settings = TravelSettings.Instance;
			settings.Currencies = currencies;
			settings.Countries = countries;
			settings.Airlines = airlines;
			settings.TravelLinkCatagories = links;
			settings.LiveTravel = live;
			settings.FeaturedNewsTitle = featured;
		}
	}
}
