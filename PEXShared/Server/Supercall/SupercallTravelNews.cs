using System;
using System.Collections.Generic;

using PEXShared.Data;

namespace PEXShared.Server.Supercall
{
	/// <summary>
	/// Refreshes the travel news. Code "news". Section:
	/// CategoryID ("REDTRAVEL"), storyCount, then per story: ID, Title, Date (DT), Summary (Y when
	/// the text is only a summary and the full story can be fetched), HasImage (Y/N), Story,
	/// ImageCaption, ImageCredit. The stories replace that category in NewsItemsCache; a story
	/// already cached keeps its read mark, full text and picture.
	/// </summary>
	public class SupercallTravelNews : SupercallItem
	{
		internal override string Code
		{
			get { return "news"; }
		}

		internal override void Read(SupercallProxyServer server)
		{
			string category = server.NextToken();
			int count = server.NextInteger();
			List<NewsItem> list = new List<NewsItem>(count);
			for (int i = 0; i < count; i++)
			{
				NewsItem n = new NewsItem();
				n.ID = server.NextToken();
				n.Title = server.NextToken();
				n.Date = server.NextDateTime();
				n.Summary = (server.NextToken() == "Y");
				n.HasImage = (server.NextToken() == "Y") ? 'Y' : 'N';
				n.Story = server.NextToken();
				n.ImageCaption = server.NextToken();
				n.ImageCredit = server.NextToken();
				list.Add(n);
			}
			NewsItemsCache.Instance.UpdateItems(category, list);
		}
	}
}
