// Stands in for the travel data server's hotel part: searches by airport or address (ht_s) and one
// hotel's details with blank images (ht_d), computed from data/hotels.txt.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;

namespace TravelServer
{
	public partial class TravelDataServer
	{
		private const double DefaultRadius = 50;
		// The flag positions behind amenities 1-6: business centre, fitness, internet (data
		// ports), kitchen, pool (indoor or outdoor), restaurant (in-house dining).
		private static readonly int[][] AmenityFlags = { new int[] { 28 }, new int[] { 16 }, new int[] { 26 }, new int[] { 42 }, new int[] { 30, 31 }, new int[] { 20 } };
		private List<string[]> hotels;

		private void LoadHotels()
		{
			this.hotels = Read("hotels");
		}

		private void HotelSearch(NameValueCollection q, Answer a)
		{
			List<string[]> found = new List<string[]>();
			double lat = 0, lon = 0;
			if (Arg(q, "p1") == "AIR")
			{
				Airport p = FindAirport(Arg(q, "p2"));
				if (p == null)
					throw new Exception("Unknown airport " + Arg(q, "p2"));
				lat = p.Lat;
				lon = p.Lon;
				double radius = Arg(q, "p12") != "" ? double.Parse(Arg(q, "p12"), Inv) : DefaultRadius;
				foreach (string[] h in this.hotels)
					if (Miles(lat, lon, h) <= radius)
						found.Add(h);
			}
			else if (Arg(q, "p1") == "ADR")
			{
				string city = Arg(q, "p3"), state = Arg(q, "p4"), zip = Arg(q, "p11"), country = Arg(q, "p5");
				if (city == "" && state == "" && zip == "")
					throw new Exception("Enter a city, state or postal code");
				foreach (string[] h in this.hotels)
				{
					if (Same(city, h[7]) && (Same(state, h[8]) || Same(state, h[9])) && Same(zip, h[11]) && Same(country, h[10]))
					{
						found.Add(h);
						lat += double.Parse(h[13], Inv);
						lon += double.Parse(h[14], Inv);
					}
				}
				if (found.Count > 0)
				{
					lat /= found.Count;
					lon /= found.Count;
				}
			}
			else
				throw new Exception("Unknown search mode " + Arg(q, "p1"));

			string name = Arg(q, "p6"), stars = Arg(q, "p7"), amenities = Arg(q, "p9");
			string[] price = Arg(q, "p8").Split(',');
			found.RemoveAll(delegate(string[] h)
			{
				if (name != "" && h[1].IndexOf(name, StringComparison.OrdinalIgnoreCase) < 0)
					return true;
				if (stars != "" && float.Parse(h[15], Inv) < float.Parse(stars, Inv))
					return true;
				if (price[0] != "")
				{
					if (h[16] == "Unknown")
						return true;
					double rate = double.Parse(h[16], Inv);
					if (rate < double.Parse(price[0], Inv) || (price.Length > 1 && price[1] != "" && rate >= double.Parse(price[1], Inv)))
						return true;
				}
				foreach (string n in amenities.Split(','))
					if (n != "" && !HasAmenity(h, int.Parse(n)))
						return true;
				return false;
			});
			found.Sort(delegate(string[] x, string[] y) { return Miles(lat, lon, x).CompareTo(Miles(lat, lon, y)); });

			int offset = Arg(q, "offset") != "" ? int.Parse(Arg(q, "offset")) : 0;
			int limit = Arg(q, "limit") != "" ? int.Parse(Arg(q, "limit")) : 100;
			int count = Math.Max(0, Math.Min(limit, found.Count - offset));
			a.T("start");
			a.T(found.Count);
			a.T(offset);
			a.T(count);
			for (int i = offset; i < offset + count; i++)
			{
				Summary(found[i], a);
				a.T(Miles(lat, lon, found[i]).ToString("0.0", Inv));
			}
		}

		private void HotelDetails(NameValueCollection q, Answer a)
		{
			string[] h = this.hotels.Find(delegate(string[] r) { return r[0] == Arg(q, "p1"); });
			if (h == null)
				throw new Exception("Unknown hotel " + Arg(q, "p1"));
			string[] size = Arg(q, "ims").Split('x');
			int w, ht;
			if (size.Length != 2 || !int.TryParse(size[0], out w) || !int.TryParse(size[1], out ht) || w <= 0 || ht <= 0)
			{
				w = 180;
				ht = 180;
			}
			ImageFormat format = Arg(q, "imf") == "png" || Arg(q, "imf") == "" ? ImageFormat.Png : ImageFormat.Jpeg;

			a.T("start");
			Summary(h, a);
			a.T(h[24]);
			for (int i = 17; i <= 21; i++)
				a.T(h[i]);
			foreach (char c in h[23])
				a.T(c.ToString());
			int images = int.Parse(h[22]);
			a.T(images);
			for (int i = 0; i < images; i++)
				a.Image(Blank(w, ht, i == 0 ? Color.FromArgb(232, 240, 248) : Color.FromArgb(246, 240, 228), format));
		}

		/// <summary>
		/// The 16 tokens a search row and the details share: ID .. Rate.
		/// </summary>
		private static void Summary(string[] h, Answer a)
		{
			for (int i = 0; i <= 14; i++)
				if (i != 9)
					a.T(h[i]);
			a.T(h[15]);
			a.T(h[16] == "Unknown" ? h[16] : "$" + h[16]);
		}

		private static bool HasAmenity(string[] h, int n)
		{
			if (n < 1 || n > AmenityFlags.Length)
				return false;
			foreach (int i in AmenityFlags[n - 1])
				if (h[23][i] == 'Y')
					return true;
			return false;
		}

		private static bool Same(string wanted, string value)
		{
			return wanted == "" || wanted.Equals(value, StringComparison.OrdinalIgnoreCase);
		}

		private static double Miles(double lat, double lon, string[] h)
		{
			double r = Math.PI / 180;
			double dLat = (double.Parse(h[13], Inv) - lat) * r, dLon = (double.Parse(h[14], Inv) - lon) * r;
			double s = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat * r) * Math.Cos(double.Parse(h[13], Inv) * r) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
			return 3958.8 * 2 * Math.Atan2(Math.Sqrt(s), Math.Sqrt(1 - s));
		}
	}
}
