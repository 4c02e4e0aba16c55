using PEXShared.Data;

namespace PEXShared.Handler_Support
{
	/// <summary>
	/// The story a StoryViewerControl shows, with the category it belongs to.
	/// </summary>
	public class StoryHandler
	{
		private NewsItem story;
		private CategoryItem category;

		public StoryHandler()
		{
		}

		public NewsItem Story
		{
			get { return this.story; }
			set { this.story = value; }
		}

		public CategoryItem Category
		{
			get { return this.category; }
			set { this.category = value; }
		}
	}
}
