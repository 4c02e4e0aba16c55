using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using PEXShared.Data;
using PEXShared.Interfaces;

namespace PEXShared.Miscellaneous
{
	public static class Utility
	{
		const string StateList = "AL:Alabama,AK:Alaska,AZ:Arizona,AR:Arkansas,CA:California,CO:Colorado,CT:Connecticut,DE:Delaware," +
			"DC:District of Columbia,FL:Florida,GA:Georgia,HI:Hawaii,ID:Idaho,IL:Illinois,IN:Indiana,IA:Iowa,KS:Kansas,KY:Kentucky," +
			"LA:Louisiana,ME:Maine,MD:Maryland,MA:Massachusetts,MI:Michigan,MN:Minnesota,MS:Mississippi,MO:Missouri,MT:Montana," +
			"NE:Nebraska,NV:Nevada,NH:New Hampshire,NJ:New Jersey,NM:New Mexico,NY:New York,NC:North Carolina,ND:North Dakota,OH:Ohio," +
			"OK:Oklahoma,OR:Oregon,PA:Pennsylvania,RI:Rhode Island,SC:South Carolina,SD:South Dakota,TN:Tennessee,TX:Texas,UT:Utah," +
			"VT:Vermont,VA:Virginia,WA:Washington,WV:West Virginia,WI:Wisconsin,WY:Wyoming";

		static List<StateIdentifier> states;
		// code, English name, display name of every country the system knows, by English name
		static List<string[]> countries;

		/// <summary>
		/// The host shell's services; null when the channel runs on its own.
		/// </summary>
		public static IProvideCommonService CommonService { get; set; }

		#region Images and text

		/// <summary>
		/// A new bitmap of the image embedded in this library under the given name, or null.
		/// </summary>
		public static Image LoadImage(string resourceName)
		{
			using (Stream s = typeof(Utility).Assembly.GetManifestResourceStream(resourceName))
			{
				if (s == null)
					return null;
				using (Image img = Image.FromStream(s))
					return new Bitmap(img);
			}
		}

		/// <summary>
		/// Draws the image with the colour of its top-left pixel left out.
		/// </summary>
		public static void DrawImageTransparent(Graphics g, Image img, int x, int y)
		{
			using (ImageAttributes attr = new ImageAttributes())
			{
				Color key = ((Bitmap)img).GetPixel(0, 0);
				attr.SetColorKey(key, key);
				g.DrawImage(img, new Rectangle(x, y, img.Width, img.Height), 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, attr);
			}
		}

		public static int CalcLinesRequiredForString(Graphics g, Font f, string s, int width)
		{
			return SegmentStringAcrossLines(g, f, s, width).Count;
		}

		/// <summary>
		/// Splits the text into the lines it takes when word-wrapped to the width. A word wider than
		/// the width gets a line of its own.
		/// </summary>
		public static List<string> SegmentStringAcrossLines(Graphics g, Font f, string s, int width)
		{
			List<string> lines = new List<string>();
			foreach (string paragraph in s.Replace("\r", string.Empty).Split('\n'))
			{
				string line = string.Empty;
				foreach (string word in paragraph.Split(' '))
				{
					string next = (line.Length == 0) ? word : line + " " + word;
					if (line.Length > 0 && g.MeasureString(next, f).Width > width)
					{
						lines.Add(line);
						line = word;
					}
					else
					{
						line = next;
					}
				}
				if (line.Length > 0)
					lines.Add(line);
			}
			return lines;
		}

		/// <summary>
		/// Draws the text word-wrapped in rc, one line of the normal font below the other from rc.Y,
		/// and returns the Y below the last line.
		/// </summary>
		public static int WrapString(Graphics g, string s, Rectangle rc, Brush b)
		{
			int y = rc.Y;
			foreach (string line in SegmentStringAcrossLines(g, Constants.FontNormal, s, rc.Width))
			{
				g.DrawString(line, Constants.FontNormal, b, new RectangleF(rc.X, y, rc.Width, Constants.FontNormalHeight));
				y += Constants.FontNormalHeight;
			}
			return y;
		}

		#endregion

		#region Parsing

		/// <summary>
		/// 0 for anything that is not a whole number.
		/// </summary>
		public static int ParseInteger(string s)
		{
			int value;
			return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
		}

		/// <summary>
		/// Reads a number with a '.' decimal point; anything else throws.
		/// </summary>
		public static float ParseFloat(string s)
		{
			return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		public static string EncodeURL(string s)
		{
			return Uri.EscapeDataString(s);
		}

		#endregion

		#region Countries and states

		public static CountryCode FindCountry(string s)
		{
			int index;
			return FindCountry(s, out index);
		}

		/// <summary>
		/// Finds a country by its 2-letter code or its name. index is its position in the list of
		/// countries the system knows (sorted by English name), -1 when none matches.
		/// </summary>
		public static CountryCode FindCountry(string countryName, out int index)
		{
			List<string[]> list = Countries;
			for (index = 0; index < list.Count; index++)
			{
				foreach (string text in list[index])
				{
					if (string.Equals(text, countryName.Trim(), StringComparison.OrdinalIgnoreCase))
					{
						CountryCode code = new CountryCode();
						code.Abbreviation = list[index][0];
						return code;
					}
				}
			}
			index = -1;
			return null;
		}

		static List<string[]> Countries
		{
			get
			{
				if (countries == null)
				{
					Dictionary<string, string[]> found = new Dictionary<string, string[]>();
					foreach (CultureInfo ci in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
					{
						RegionInfo ri;
						try
						{
							ri = new RegionInfo(ci.Name);
						}
						catch (ArgumentException)
						{
							continue;	// a culture without a country of its own
						}
						string code = ri.TwoLetterISORegionName.ToUpperInvariant();
						if (code.Length == 2 && char.IsLetter(code[0]) && !found.ContainsKey(code))
							found[code] = new string[] { code, ri.EnglishName, ri.DisplayName };
					}
					List<string[]> list = new List<string[]>(found.Values);
					list.Sort(delegate(string[] a, string[] b) { return string.Compare(a[1], b[1], StringComparison.OrdinalIgnoreCase); });
					countries = list;
				}
				return countries;
			}
		}

		/// <summary>
		/// An empty entry (no state chosen: a state field's value 0), then the 50 US states and the
		/// District of Columbia, by name.
		/// </summary>
		public static List<StateIdentifier> States
		{
			get
			{
				if (states == null)
				{
					List<StateIdentifier> list = new List<StateIdentifier>();
					list.Add(new StateIdentifier());
					foreach (string entry in StateList.Split(','))
					{
						StateIdentifier si = new StateIdentifier();
						si.Abbreviation = entry.Substring(0, 2);
						si.State = entry.Substring(3);
						list.Add(si);
					}
					states = list;
				}
				return states;
			}
		}

		#endregion

		#region Device services

		/// <summary>
		/// On the handheld the menu bar had to be set again after a view change; the desktop form
		/// keeps its menu, so there is nothing to do.
		/// </summary>
		public static void AddMenuHack(Form f)
		{
		}

		/// <summary>
		/// The purchase item is only offered while the channel is not paid for.
		/// </summary>
		public static void ManagePurchaseMenuItem(MenuItem mi, string channel)
		{
			mi.Visible = !Device.Store.IsPaid(channel);
		}

		public static void ShowHelp(string page)
		{
			Device.Browser.Open(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, page));
		}

		public static void Dial(string number)
		{
			Device.Phone.Dial(number);
		}

		/// <summary>
		/// company and title are not kept by the contacts store.
		/// </summary>
		public static void AddContact(string name, string company, string title, string address, string city, string state, string zip, string phone)
		{
			Device.Contacts.Add(name, address, city, state, zip, phone);
		}

		public static List<OutlookAccount> GetEMailAccounts()
		{
			List<OutlookAccount> accounts = new List<OutlookAccount>();
			foreach (string name in Device.Mail.Accounts)
			{
				OutlookAccount account = new OutlookAccount();
				account.Name = name;
				accounts.Add(account);
			}
			return accounts;
		}

		public static void EMail(string account, string to, string subject, string body, Image attachment)
		{
			Device.Mail.Send(account, to, subject, body, attachment != null);
		}

		#endregion
	}
}
