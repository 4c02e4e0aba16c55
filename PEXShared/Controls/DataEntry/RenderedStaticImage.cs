using System.Drawing;

namespace PEXShared.Controls.DataEntry
{
	/// <summary>
	/// A heading: an image on the left and wrapped text beside it.
	/// </summary>
	public class RenderedStaticImage : RenderedStatic
	{
		public RenderedStaticImage(string text, StringFormat fmt, Font font, Color color, Image image)
			: base(text, fmt, font, true, color, image)
		{
		}
	}
}
