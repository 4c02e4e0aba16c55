using System;
using System.Collections.Generic;

using PEXShared.Data;

namespace PEXShared.Server.Supercall
{
	/// <summary>
	/// Refreshes the currency list and rates. Code "curr". Section:
	/// currencyCount, then per currency: Symbol, Name, Rate (float, units per 1 USD),
	/// Priority (1 most common, 2 the rest). The list replaces TravelSettings.Currencies; each
	/// CurrencyItem.Rate keeps the dollars one unit is worth (1 / the answer's rate), which the
	/// converter divides from-rate by to-rate with.
	/// </summary>
	public class SupercallCurencyConversion : SupercallItem
	{
		internal override string Code
		{
			get { return "curr"; }
		}

		internal override void Read(SupercallProxyServer server)
		{
			TravelSettings.Instance.Currencies = ReadCurrencies(server);
		}

		internal static List<CurrencyItem> ReadCurrencies(SupercallProxyServer server)
		{
			int count = server.NextInteger();
			List<CurrencyItem> list = new List<CurrencyItem>(count);
			for (int i = 0; i < count; i++)
			{
				CurrencyItem c = new CurrencyItem();
				c.Symbol = server.NextToken();
				c.Name = server.NextToken();
				c.Rate = 1 / server.NextFloat();
				c.Priority = server.NextInteger();
				list.Add(c);
			}
			return list;
		}
	}
}
