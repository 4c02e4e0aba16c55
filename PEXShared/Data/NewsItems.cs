using System;
using System.Drawing;
using System.Xml.Serialization;

namespace PEXShared.Data
{
	/// <summary>
	/// A news category: its title and id. The names of its images are not kept.
	/// </summary>
	public class CategoryItem
	{
		string title;
		string categoryId;

		public CategoryItem(string title, string largeImageRes, string smallImageRes, string categoryId)
		{
			this.title = title;
			this.categoryId = categoryId;
		}

		public string Title
		{
			get { return this.title; }
		}

		public string CategoryID
		{
			get { return this.categoryId; }
		}
	}

	/// <summary>
	/// A story. Summary is true while Story holds only a summary and the full text can be fetched
	/// by ID; HasImage is 'Y' when the server has an image for it.
	/// </summary>
	public class NewsItem
	{
		public string ID = string.Empty;
		public string CategoryID = string.Empty;
		public string Title = string.Empty;
		public DateTime Date;
		public bool Summary;
		public char HasImage = 'N';
		public string Story = string.Empty;
		public string ImageCaption = string.Empty;
		public string ImageCredit = string.Empty;
		public bool ReadStory;

		[XmlIgnore]
		public Image NewsImage;

		/// <summary>
		/// NewsImage as PNG bytes, for the cache file.
		/// </summary>
		public byte[] NewsImageData
		{
			get { return DataStore.ToPng(this.NewsImage); }
			set { this.NewsImage = DataStore.FromPng(value); }
		}
	}
}
