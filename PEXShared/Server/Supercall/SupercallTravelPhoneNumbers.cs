using System;
using System.Collections.Generic;

using PEXShared.Data;

namespace PEXShared.Server.Supercall
{
	/// <summary>
	/// Refreshes the travel phone numbers. Code "phone". Section:
	/// categoryCount, then per category: Catagory (e.g. "Airlines", "Hotels"), itemCount, then per
	/// item: Company, PhoneNumber, PhoneNumberID. The list replaces TravelSettings.TravelLinkCatagories.
	/// </summary>
	public class SupercallTravelPhoneNumbers : SupercallItem
	{
		internal override string Code
		{
			get { return "phone"; }
		}

		internal override void Read(SupercallProxyServer server)
		{
			TravelSettings.Instance.TravelLinkCatagories = ReadCategories(server);
		}

		internal static List<TravelLinkCatagoryItem> ReadCategories(SupercallProxyServer server)
		{
			int count = server.NextInteger();
			List<TravelLinkCatagoryItem> list = new List<TravelLinkCatagoryItem>(count);
			for (int i = 0; i < count; i++)
			{
				TravelLinkCatagoryItem cat = new TravelLinkCatagoryItem();
				cat.Catagory = server.NextToken();
				int items = server.NextInteger();
				List<TravelLinkItem> links = new List<TravelLinkItem>(items);
				for (int j = 0; j < items; j++)
				{
					TravelLinkItem link = new TravelLinkItem();
					link.Company = server.NextToken();
					link.PhoneNumber = server.NextToken();
					link.PhoneNumberID = server.NextToken();
					links.Add(link);
				}
				cat.Items = links;
				list.Add(cat);
			}
			return list;
		}
	}
}
