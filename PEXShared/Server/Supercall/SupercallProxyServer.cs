using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

using PEXShared.Data;
using PEXShared.Miscellaneous;

namespace PEXShared.Server.Supercall
{
	/// <summary>
	/// Asks for several kinds of reference data in one request. Request:
	/// "supercall?cmd=sc&amp;lang=..&amp;items=sys,news,phone,curr", one code per entry of Items, in
	/// list order. Answer: "start", then one section per item in the same order (each item
	/// documents its own section).
	/// </summary>
	public class SupercallProxyServer : ProxyServerBase
	{
		public List<SupercallItem> Items = new List<SupercallItem>();

		public SupercallProxyServer()
		{
			this.delimiter = "!@~";
			this.BaseURL = "/jexpress/express/";
			this.BasePage = "supercall?";
		}

		public SupercallProxyServer(bool b) : this()
		{
		}

		protected override string ConstructURL()
		{
			StringBuilder sb = new StringBuilder(base.ConstructURL() +
				base.ConstructCommonURLComponents("sc"));
			sb.Append("&items=");
			for (int i = 0; i < this.Items.Count; i++)
			{
				if (i > 0)
					sb.Append(',');
				sb.Append(this.Items[i].Code);
			}
			return sb.ToString();
		}

		public override bool ProcessResponse()
		{
			if (this.dataStream == null)
				return false;
			try
			{
				if (!this.ParseHeader())
					return false;

				foreach (SupercallItem item in this.Items)
					item.Read(this);
			}
			catch
			{
				return false;
			}
			TravelSettings.Instance.DateLastUpdated = DateTime.Now;
			return true;
		}

		#region Readers for the items
		internal string NextToken()
		{
			return ParseToken(this.dataStream);
		}

		internal int NextInteger()
		{
			return Utility.ParseInteger(ParseToken(this.dataStream));
		}

		internal float NextFloat()
		{
			return Utility.ParseFloat(ParseToken(this.dataStream));
		}

		internal DateTime NextDateTime()
		{
			return ParseDateTime(ParseToken(this.dataStream));
		}

		/// <summary>
		/// A length token, that many raw bytes and the delimiter after them; null for length 0.
		/// </summary>
		internal Image NextImage()
		{
			int length = NextInteger();
			Image img = ParseImage(this.dataStream, length);
			ParseToken(this.dataStream);
			return img;
		}
		#endregion
	}
}
