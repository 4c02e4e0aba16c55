using System.Collections.Generic;

using PEXShared.Miscellaneous;

namespace PEXShared.Data
{
	/// <summary>
	/// The news stories by category, with their read marks, kept as XML in the file NewsItemsCache.
	/// </summary>
	public class NewsItemsCache
	{
		static NewsItemsCache instance;
		static string loadedFrom;

		Dictionary<string, List<NewsItem>> categories = new Dictionary<string, List<NewsItem>>();

		public static NewsItemsCache Instance
		{
			get
			{
				if (instance == null || loadedFrom != Configuration.DataPath)
				{
					loadedFrom = Configuration.DataPath;
					instance = new NewsItemsCache();
					List<NewsItem> items = DataStore.LoadXml<List<NewsItem>>("NewsItemsCache");
					if (items != null)
					{
						foreach (NewsItem item in items)
							instance.GetItems(item.CategoryID).Add(item);
					}
				}
				return instance;
			}
		}

		public static void SaveToCache()
		{
			List<NewsItem> all = new List<NewsItem>();
			foreach (List<NewsItem> items in Instance.categories.Values)
				all.AddRange(items);
			DataStore.SaveXml("NewsItemsCache", all);
		}

		/// <summary>
		/// The stories of the category, as the cache holds them (never null).
		/// </summary>
		public List<NewsItem> GetItems(string categoryId)
		{
			List<NewsItem> items;
			if (!this.categories.TryGetValue(categoryId, out items))
			{
				items = new List<NewsItem>();
				this.categories[categoryId] = items;
			}
			return items;
		}

		/// <summary>
		/// Replaces the category's stories. A story that was cached before keeps its read mark, its
		/// full text when that was fetched, and its image.
		/// </summary>
		public void UpdateItems(string categoryId, List<NewsItem> items)
		{
			List<NewsItem> cached = this.GetItems(categoryId);
			foreach (NewsItem item in items)
			{
				item.CategoryID = categoryId;
				NewsItem old = cached.Find(delegate(NewsItem n) { return n.ID == item.ID; });
				if (old == null)
					continue;
				item.ReadStory = old.ReadStory;
				if (item.Summary && !old.Summary)
				{
					item.Story = old.Story;
					item.Summary = false;
				}
				if (item.NewsImage == null)
					item.NewsImage = old.NewsImage;
			}
			cached.Clear();
			cached.AddRange(items);
		}

		public int TotalItems(string category)
		{
			return this.GetItems(category).Count;
		}

		public int UnreadItems(string category)
		{
			return this.GetItems(category).FindAll(delegate(NewsItem n) { return !n.ReadStory; }).Count;
		}

		public void MarkAllRead(string categoryId)
		{
			foreach (NewsItem item in this.GetItems(categoryId))
				item.ReadStory = true;
		}
	}
}
