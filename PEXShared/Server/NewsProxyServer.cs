using System;

using PEXShared.Data;
using PEXShared.Miscellaneous;

namespace PEXShared.Server
{
	/// <summary>
	/// Fetches what a news item lacks: its full story (set FullStoryItem) or its picture (set
	/// ImageItem). Request: "news?cmd=nw_f&amp;lang=..&amp;p1=&lt;storyId&gt;" for the full story,
	/// "cmd=nw_i" for the picture.
	/// Answer: "start", then the full story text; or "start", the byte length N, N raw PNG bytes
	/// and the delimiter. An unknown id gives "error:&lt;message&gt;".
	/// </summary>
	public class NewsProxyServer : ProxyServerBase
	{
		public NewsItem FullStoryItem;
		public NewsItem ImageItem;

		public NewsProxyServer()
		{
			this.delimiter = "!@~";
			this.BaseURL = "/jexpress/express/";
			this.BasePage = "news?";
		}

		/// <summary>
		/// The item of the request: ImageItem when that is set, otherwise FullStoryItem.
		/// </summary>
		public NewsItem Item
		{
			get { return (this.ImageItem != null) ? this.ImageItem : this.FullStoryItem; }
		}

		protected override string ConstructURL()
		{
			return base.ConstructURL() +
				base.ConstructCommonURLComponents((this.ImageItem != null) ? "nw_i" : "nw_f") +
				"&p1=" + this.Item.ID;
		}

		public override bool ProcessResponse()
		{
			if (this.dataStream == null)
				return false;
			try
			{
				if (!this.ParseHeader())
					return false;

				if (this.ImageItem != null)
				{
					int length = Utility.ParseInteger(ParseToken(this.dataStream));
					this.ImageItem.NewsImage = ParseImage(this.dataStream, length);
					return this.ImageItem.NewsImage != null;
				}
				// The full text replaces the summary, so the story no longer offers a full story.
				this.FullStoryItem.Story = ParseToken(this.dataStream);
				this.FullStoryItem.Summary = false;
			}
			catch
			{
				return false;
			}
			return true;
		}
	}
}
