// Stands in for the travel data server's flight part: route and flight-number searches (fs_s) and
// the status of one leg (fs_d), computed from the daily schedule in data/flights.txt.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using Travel.Data;

namespace TravelServer
{
	public partial class TravelDataServer
	{
		private const int MinConnection = 45;
		private List<Airport> airports;
		private List<string[]> flights;

		private class Airport
		{
			public string Code, Name, City, Country;
			public double Lat, Lon;
		}

		/// <summary>
		/// One scheduled flight on a given day. F is the schedule line: airline, number, from, to,
		/// departs, arrives(+days), equipment, terminals, gates, baggage claim, delay.
		/// </summary>
		private class Leg
		{
			public string[] F;
			public DateTime Dep, Arr;

			public Leg(string[] f, DateTime day)
			{
				this.F = f;
				this.Dep = day + TimeSpan.Parse(f[4], Inv);
				string[] arr = f[5].Split('+');
				this.Arr = day.AddDays(arr.Length > 1 ? int.Parse(arr[1]) : 0) + TimeSpan.Parse(arr[0], Inv);
			}
		}

		private void LoadFlights()
		{
			this.airports = new List<Airport>();
			foreach (string[] r in Read("airports"))
			{
				Airport p = new Airport();
				p.Code = r[0];
				p.Name = r[1];
				p.City = r[2];
				p.Country = r[3];
				p.Lat = double.Parse(r[4], Inv);
				p.Lon = double.Parse(r[5], Inv);
				this.airports.Add(p);
			}
			this.flights = Read("flights");
		}

		#region fs_s

		private void FlightSearch(NameValueCollection q, Answer a)
		{
			bool byFlight = Arg(q, "p1") == "flight";
			string airline = Arg(q, "p2").ToUpperInvariant();
			if (airline != "" && AirlineName(airline) == null)
				throw new Exception("Unknown airline " + airline);
			string[] date = Arg(q, byFlight ? "p4" : "p3").Split(',');
			DateTime day = Day(date[0]);
			List<List<Leg>> trips = new List<List<Leg>>();

			if (byFlight)
			{
				foreach (string[] f in this.flights)
					if (f[0] == airline && SameNumber(f[1], Arg(q, "p3")))
						trips.Add(new List<Leg>(new Leg[] { new Leg(f, day) }));
			}
			else
			{
				List<Airport> from = Resolve(Arg(q, "p4")), to = Resolve(Arg(q, "p5"));
				if (from.Count > 1 || to.Count > 1)
				{
					a.T("start");
					a.T("ambig");
					// a side with one airport is settled: its list is empty
					Airports(from.Count > 1 ? from : new List<Airport>(), a);
					Airports(to.Count > 1 ? to : new List<Airport>(), a);
					return;
				}
				foreach (string[] f in this.flights)
				{
					if (f[2] != from[0].Code)
						continue;
					Leg first = new Leg(f, day);
					if (f[3] == to[0].Code)
						trips.Add(new List<Leg>(new Leg[] { first }));
					else if (Arg(q, "p8") != "1")
						foreach (string[] g in this.flights)
						{
							if (g[2] != f[3] || g[3] != to[0].Code)
								continue;
							Leg second = new Leg(g, day);
							if (second.Dep >= first.Arr.AddMinutes(MinConnection))
								trips.Add(new List<Leg>(new Leg[] { first, second }));
						}
				}
				int[] hours = TimeOfDay(date.Length > 1 ? date[1] : "");
				trips.RemoveAll(delegate(List<Leg> t)
				{
					foreach (Leg l in t)
						if (airline != "" && l.F[0] != airline)
							return true;
					return hours != null && (t[0].Dep.Hour < hours[0] || t[0].Dep.Hour >= hours[1]);
				});
				trips.Sort(delegate(List<Leg> x, List<Leg> y) { return x[0].Dep.CompareTo(y[0].Dep); });
			}

			a.T("start");
			a.T("ok");
			a.T(trips.Count);
			foreach (List<Leg> t in trips)
			{
				Leg first = t[0], last = t[t.Count - 1];
				a.T(first.F[2] + "-" + last.F[3]);
				a.When(first.Dep);
				a.When(last.Arr);
				a.T((int)(last.Arr - first.Dep).TotalMinutes);
				a.T(AirlineName(first.F[0]));
				a.T(first.F[0]);
				a.T(first.F[1]);
				a.T((t.Count - 1).ToString());
				a.T(t.Count);
				foreach (Leg l in t)
				{
					a.T(Dt(l.Dep.Date));
					a.T(Loc(l.Dep));
					a.T(l.F[0]);
					a.T(l.F[1]);
					a.T(l.F[2]);
					a.T(l.F[3]);
					a.T(AirlineName(l.F[0]));
					a.When(l.Dep);
					a.T(FindAirport(l.F[2]).City);
					a.When(l.Arr);
					a.T(FindAirport(l.F[3]).City);
					a.T((int)(l.Arr - l.Dep).TotalMinutes);
					a.T(l.F[6]);
				}
			}
		}

		/// <summary>
		/// An airport code gives that airport, a city name all of its airports.
		/// </summary>
		private List<Airport> Resolve(string text)
		{
			List<Airport> found = new List<Airport>();
			Airport p = FindAirport(text);
			if (p != null)
				found.Add(p);
			else
				foreach (Airport c in this.airports)
					if (c.City.Equals(text, StringComparison.OrdinalIgnoreCase))
						found.Add(c);
			if (found.Count == 0)
				throw new Exception("Unknown airport or city " + text);
			return found;
		}

		private static void Airports(List<Airport> list, Answer a)
		{
			a.T(list.Count);
			foreach (Airport p in list)
			{
				a.T(p.Code);
				a.T(p.Name);
			}
		}

		/// <summary>
		/// Departure hours [from, to) for a time-of-day word; null (no filter) for any other text.
		/// </summary>
		/// <param name="word">The time of day as a word or as the client's own text for it (Travel.Data.Strings).</param>
		private static int[] TimeOfDay(string word)
		{
			word = word.Trim();
			if (word == "") return null;
			if (Same(word, "morning") || Same(word, Strings.Morning)) return new int[] { 5, 12 };
			if (Same(word, "noon") || Same(word, Strings.Noon)) return new int[] { 11, 14 };
			if (Same(word, "afternoon") || Same(word, Strings.Afternoon)) return new int[] { 12, 17 };
			if (Same(word, "evening") || Same(word, Strings.Evening)) return new int[] { 17, 24 };
			return null;
		}

		#endregion

		#region fs_d

		private void FlightStatus(NameValueCollection q, Answer a)
		{
			DateTime day = Day(Arg(q, "p1"));
			string[] f = null;
			foreach (string[] r in this.flights)
				if (r[0] == Arg(q, "p2").ToUpperInvariant() && SameNumber(r[1], Arg(q, "p3")) && r[2] == Arg(q, "p4").ToUpperInvariant() && r[3] == Arg(q, "p5").ToUpperInvariant())
					f = r;
			if (f == null)
				throw new Exception("No such flight");

			Leg l = new Leg(f, day);
			bool cancelled = f[12] == "CANCELLED";
			int delay = cancelled ? 0 : int.Parse(f[12]);
			DateTime dep = cancelled ? DateTime.MinValue : l.Dep.AddMinutes(delay);
			DateTime arr = cancelled ? DateTime.MinValue : l.Arr.AddMinutes(delay);
			string detail = delay > 0 ? delay + " minutes late" : "";

			a.T("start");
			a.T(f[6]);
			a.T(f[7]);
			a.T(f[8]);
			a.When(l.Dep);
			a.When(dep);
			Status(cancelled, delay, dep, "DP", "Departed", a);
			a.T(delay > 0 ? "LATE" : "");
			a.T(detail);
			a.T(f[9]);
			a.T(f[10]);
			a.When(l.Arr);
			a.When(arr);
			Status(cancelled, delay, arr, "LD", "Landed", a);
			a.T(delay > 0 ? "LATE" : "");
			a.T(detail);
			a.T(cancelled ? "" : f[11]);
		}

		/// <summary>
		/// Status code and word: once the estimated time has passed, the done word.
		/// </summary>
		private static void Status(bool cancelled, int delay, DateTime estimated, string doneCode, string done, Answer a)
		{
			if (cancelled)
			{
				a.T("CX");
				a.T("Cancelled");
			}
			else if (DateTime.Now >= estimated)
			{
				a.T(doneCode);
				a.T(done);
			}
			else
			{
				a.T(delay > 0 ? "DL" : "OT");
				a.T(delay > 0 ? "Delayed" : "On Time");
			}
		}

		#endregion

		private Airport FindAirport(string code)
		{
			foreach (Airport p in this.airports)
				if (p.Code.Equals(code.Trim(), StringComparison.OrdinalIgnoreCase))
					return p;
			return null;
		}

		private string AirlineName(string code)
		{
			foreach (string[] r in this.airlines)
				if (r[0] == code)
					return r[1];
			return null;
		}

		private static bool SameNumber(string a, string b)
		{
			int x, y;
			return int.TryParse(a, out x) && int.TryParse(b, out y) && x == y;
		}

		private static DateTime Day(string s)
		{
			DateTime d;
			if (!DateTime.TryParseExact(s.Trim(), "yyyy-MM-dd", Inv, DateTimeStyles.None, out d))
				throw new Exception("Invalid date " + s);
			return d;
		}
	}
}
