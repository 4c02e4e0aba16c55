using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;

using PEXShared.Data;

namespace PEXShared.Server
{
	/// <summary>
	/// Base of every request to the travel data server. A request is an HTTP GET of ConstructURL()
	/// (ExpressSettings.ServerURL + BaseURL + BasePage, then the query each subclass appends). The
	/// whole answer is kept in dataStream, which the subclass's ProcessResponse then reads.
	/// Answer format: UTF-8 tokens, each followed by the delimiter, e.g. "start!@~3!@~...". The first
	/// token is "start" or "error:&lt;message&gt;". Raw bytes (images) come as a length token N, then
	/// exactly N bytes, then the delimiter ("0!@~!@~" when there is no image).
	/// Booleans are "Y"/"N", integers decimal, floats invariant culture with a '.' point.
	/// ParseDateTime: "yyyy-MM-dd HH:mm" (invariant), e.g. "2024-05-01 08:05"; "" is DateTime.MinValue.
	/// ParseLocalizedDateTime: one token "&lt;date&gt;|&lt;time&gt;", e.g. "Wed, May 1|8:05 AM"
	/// (date "ddd, MMM d", time "h:mm tt"); "" gives "" and "".
	/// </summary>
	public class ProxyServerBase
	{
		public static string LastError = string.Empty;

		protected string delimiter = @"!@~";
		protected string BaseURL = string.Empty;
		protected string BasePage = string.Empty;
		public Stream dataStream;

		private const int Timeout = 15000;

		public ProxyServerBase()
		{
		}

		protected virtual string ConstructURL()
		{
			return ExpressSettings.ServerURL + this.BaseURL + this.BasePage;
		}

		/// <summary>
		/// The parameters every request carries, without a leading or trailing '&amp;', e.g.
		/// "cmd=fs_d&amp;lang=en".
		/// </summary>
		protected string ConstructCommonURLComponents(string requestCode)
		{
			return "cmd=" + requestCode + "&lang=" + ExpressSettings.Language;
		}

		/// <summary>
		/// Runs the request and keeps the whole answer in dataStream (positioned at 0), or sets
		/// dataStream to null and LastError to the failure's message. Called off the UI thread.
		/// </summary>
		public void Request()
		{
			LastError = string.Empty;
			this.dataStream = null;
			try
			{
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(this.ConstructURL());
				request.Method = "GET";
				request.Timeout = Timeout;
				request.ReadWriteTimeout = Timeout;
				using (WebResponse response = request.GetResponse())
				using (Stream s = response.GetResponseStream())
				{
					MemoryStream ms = new MemoryStream();
					s.CopyTo(ms);
					ms.Position = 0;
					this.dataStream = ms;
				}
			}
			catch (Exception e)
			{
				this.dataStream = null;
				LastError = e.Message;
			}
		}

		public virtual bool ProcessResponse()
		{
			return this.dataStream != null;
		}

		#region Parsing
		/// <summary>
		/// Reads the first token of the answer: true when it holds "start"; for "error:&lt;message&gt;"
		/// LastError gets the message.
		/// </summary>
		protected bool ParseHeader()
		{
			string token = this.ParseToken(this.dataStream);
			if (token.StartsWith("error:"))
			{
				LastError = token.Substring(6);
				return false;
			}
			return token.IndexOf("start") >= 0;
		}

		/// <summary>
		/// Reads the bytes up to the next delimiter (which is consumed) and returns them as UTF-8.
		/// Running out of data before a delimiter throws, which fails the parse.
		/// </summary>
		protected string ParseToken(Stream s)
		{
			byte[] delim = Encoding.UTF8.GetBytes(this.delimiter);
			MemoryStream token = new MemoryStream();
			bool found = false;
			while (!found)
			{
				int b = s.ReadByte();
				if (b < 0)
					throw new EndOfStreamException();
				token.WriteByte((byte)b);
				int len = (int)token.Length;
				if (len >= delim.Length)
				{
					byte[] buf = token.GetBuffer();
					found = true;
					for (int j = 0; j < delim.Length && found; j++)
						found = buf[len - delim.Length + j] == delim[j];
				}
			}
			return Encoding.UTF8.GetString(token.GetBuffer(), 0, (int)token.Length - delim.Length);
		}

		/// <summary>
		/// Reads exactly length raw bytes and returns them as an image; null for no bytes or
		/// bytes that are not an image. The delimiter after the bytes is left for the caller.
		/// </summary>
		protected Image ParseImage(Stream s, int length)
		{
			if (length <= 0)
				return null;
			byte[] bytes = new byte[length];
			int read = 0;
			while (read < length)
			{
				int n = s.Read(bytes, read, length - read);
				if (n <= 0)
					throw new EndOfStreamException();
				read += n;
			}
			try
			{
				using (Image img = Image.FromStream(new MemoryStream(bytes)))
				{
					return new Bitmap(img);
				}
			}
			catch (ArgumentException)
			{
				return null;
			}
		}

		protected DateTime ParseDateTime(string s)
		{
			if (s == null || s.Length == 0)
				return DateTime.MinValue;
			return DateTime.ParseExact(s, "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
		}

		protected void ParseLocalizedDateTime(string s, out string dateLoc, out string timeLoc)
		{
			dateLoc = string.Empty;
			timeLoc = string.Empty;
			if (s == null || s.Length == 0)
				return;
			int i = s.IndexOf('|');
			if (i < 0)
			{
				dateLoc = s;
				return;
			}
			dateLoc = s.Substring(0, i);
			timeLoc = s.Substring(i + 1);
		}
		#endregion
	}
}
