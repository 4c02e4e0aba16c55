// Stands in for the travel data server: answers the client's flight, hotel, supercall and news
// requests over HTTP on loopback, computing each answer from the files in the data folder.
// Answers are tokens each followed by "!@~"; raw image bytes follow a length token.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace TravelServer
{
	public partial class TravelDataServer
	{
		private const string Delim = "!@~";
		private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
		private static readonly CultureInfo EnUs = new CultureInfo("en-US");

		private HttpListener listener;
		private int port;
		private string dataPath;
		private List<string[]> airlines, currencies, countries, phones, live, news;

		public TravelDataServer(int port)
		{
			this.port = port;
			this.dataPath = Path.Combine(Path.GetDirectoryName(typeof(TravelDataServer).Assembly.Location), "data");
			// a shadow-copied assembly (test runners) finds its data beside the original
			if (!Directory.Exists(this.dataPath))
				this.dataPath = Path.Combine(Path.GetDirectoryName(new Uri(typeof(TravelDataServer).Assembly.CodeBase).LocalPath), "data");
			this.airlines = Read("airlines");
			this.currencies = Read("currencies");
			this.countries = Read("countries");
			this.phones = Read("phones");
			this.live = Read("live");
			this.news = Read("news");
			LoadFlights();
			LoadHotels();
		}

		public int Port
		{
			get { return this.port; }
		}

		public string Url
		{
			get { return "http://127.0.0.1:" + this.port; }
		}

		#region Listener

		public void Start()
		{
			if (this.port == 0)
			{
				TcpListener free = new TcpListener(IPAddress.Loopback, 0);
				free.Start();
				this.port = ((IPEndPoint)free.LocalEndpoint).Port;
				free.Stop();
			}
			this.listener = new HttpListener();
			this.listener.Prefixes.Add(this.Url + "/");
			this.listener.Start();
			Thread t = new Thread(Listen);
			t.IsBackground = true;
			t.Start(this.listener);
		}

		public void Stop()
		{
			if (this.listener != null)
			{
				this.listener.Close();
				this.listener = null;
			}
		}

		private void Listen(object o)
		{
			HttpListener l = (HttpListener)o;
			while (true)
			{
				HttpListenerContext ctx;
				try
				{
					ctx = l.GetContext();
				}
				catch
				{
					return;
				}
				ThreadPool.QueueUserWorkItem(Serve, ctx);
			}
		}

		private void Serve(object o)
		{
			HttpListenerContext ctx = (HttpListenerContext)o;
			Answer a = new Answer();
			try
			{
				Dispatch(ctx.Request.Url.AbsolutePath, ctx.Request.QueryString, a);
			}
			catch (Exception e)
			{
				a = new Answer();
				a.T("error:" + e.Message);
			}
			try
			{
				byte[] b = a.ToArray();
				ctx.Response.ContentType = "application/octet-stream";
				ctx.Response.ContentLength64 = b.Length;
				ctx.Response.OutputStream.Write(b, 0, b.Length);
				ctx.Response.Close();
			}
			catch
			{
				// the client went away
			}
		}

		private void Dispatch(string path, NameValueCollection q, Answer a)
		{
			string cmd = q["cmd"] ?? "";
			switch (path.TrimEnd('/') + "?" + cmd)
			{
				case "/jexpress/express/flightdata?fs_s": FlightSearch(q, a); break;
				case "/jexpress/express/flightdata?fs_d": FlightStatus(q, a); break;
				case "/jexpress/express/hotels?ht_s": HotelSearch(q, a); break;
				case "/jexpress/express/hotels?ht_d": HotelDetails(q, a); break;
				case "/jexpress/express/supercall?sc": Supercall(q, a); break;
				case "/jexpress/express/news?nw_f": a.T("start"); a.T(Story(q["p1"])[8]); break;
				case "/jexpress/express/news?nw_i":
					a.T("start");
					a.Image(Story(q["p1"])[4] == "Y" ? Blank(160, 120, Color.FromArgb(236, 240, 244), ImageFormat.Png) : new byte[0]);
					break;
				default: throw new Exception("Unknown request " + path + " " + cmd);
			}
		}

		#endregion

		#region Supercall and news

		private void Supercall(NameValueCollection q, Answer a)
		{
			string[] items = (q["items"] ?? "").Split(',');
			foreach (string item in items)
				if (Array.IndexOf(new string[] { "sys", "news", "phone", "curr" }, item) < 0)
					throw new Exception("Unknown item " + item);
			a.T("start");
			foreach (string item in items)
			{
				switch (item)
				{
					case "sys":
						Table(this.currencies, a);
						Table(this.countries, a);
						Table(this.airlines, a);
						Phones(a);
						a.T(this.live.Count);
						foreach (string[] l in this.live)
						{
							foreach (string s in l)
								a.T(s);
							a.Image(Blank(200, 48, Color.FromArgb(200, 30, 40), ImageFormat.Png, 2));
						}
						a.T(this.news[0][3]);
						break;
					case "phone":
						Phones(a);
						break;
					case "curr":
						Table(this.currencies, a);
						break;
					case "news":
						a.T("REDTRAVEL");
						a.T(this.news.Count);
						foreach (string[] n in this.news)
						{
							a.T(n[0]);
							a.T(n[3]);
							a.T(Dt(DateTime.Today.AddDays(-int.Parse(n[1])) + TimeSpan.Parse(n[2], Inv)));
							a.T(n[7] != "" ? "Y" : "N");
							a.T(n[4]);
							a.T(n[7] != "" ? n[7] : n[8]);
							a.T(n[5]);
							a.T(n[6]);
						}
						break;
				}
			}
		}

		private void Phones(Answer a)
		{
			List<string> cats = new List<string>();
			foreach (string[] p in this.phones)
				if (!cats.Contains(p[0]))
					cats.Add(p[0]);
			a.T(cats.Count);
			foreach (string c in cats)
			{
				List<string[]> items = this.phones.FindAll(delegate(string[] p) { return p[0] == c; });
				a.T(c);
				a.T(items.Count);
				foreach (string[] p in items)
				{
					a.T(p[1]);
					a.T(p[2]);
					a.T(p[3]);
				}
			}
		}

		private string[] Story(string id)
		{
			foreach (string[] n in this.news)
				if (n[0] == id)
					return n;
			throw new Exception("Unknown story " + id);
		}

		#endregion

		#region Helpers

		private static void Table(List<string[]> rows, Answer a)
		{
			a.T(rows.Count);
			foreach (string[] r in rows)
				foreach (string s in r)
					a.T(s);
		}

		private List<string[]> Read(string name)
		{
			List<string[]> rows = new List<string[]>();
			foreach (string line in File.ReadAllLines(Path.Combine(this.dataPath, name + ".txt"), Encoding.UTF8))
				if (line.Trim() != "" && !line.StartsWith("#"))
					rows.Add(line.Split('|'));
			return rows;
		}

		private static string Arg(NameValueCollection q, string key)
		{
			return (q[key] ?? "").Trim();
		}

		private static string Dt(DateTime d)
		{
			return d == DateTime.MinValue ? "" : d.ToString("yyyy-MM-dd HH:mm", Inv);
		}

		private static string Loc(DateTime d)
		{
			return d == DateTime.MinValue ? "" : d.ToString("ddd, MMM d", EnUs) + "|" + d.ToString("h:mm tt", EnUs);
		}

		/// <summary>
		/// A blank image of colour c inside a white frame margin pixels wide.
		/// </summary>
		private static byte[] Blank(int w, int h, Color c, ImageFormat format, int margin = 0)
		{
			using (Bitmap b = new Bitmap(w, h))
			{
				using (Graphics g = Graphics.FromImage(b))
				using (Brush fill = new SolidBrush(c))
				{
					g.Clear(Color.White);
					g.FillRectangle(fill, margin, margin, w - 2 * margin, h - 2 * margin);
				}
				using (MemoryStream ms = new MemoryStream())
				{
					b.Save(ms, format);
					return ms.ToArray();
				}
			}
		}

		/// <summary>
		/// Collects the answer: each token followed by the delimiter.
		/// </summary>
		private class Answer
		{
			private MemoryStream ms = new MemoryStream();

			public void T(object o)
			{
				IFormattable f = o as IFormattable;
				Raw(Encoding.UTF8.GetBytes((f != null ? f.ToString(null, Inv) : (string)o) + Delim));
			}

			/// <summary>A DT token and a LOC token for the same moment.</summary>
			public void When(DateTime d)
			{
				T(Dt(d));
				T(Loc(d));
			}

			public void Image(byte[] b)
			{
				T(b.Length);
				Raw(b);
				Raw(Encoding.UTF8.GetBytes(Delim));
			}

			private void Raw(byte[] b)
			{
				this.ms.Write(b, 0, b.Length);
			}

			public byte[] ToArray()
			{
				return this.ms.ToArray();
			}
		}

		#endregion
	}
}
