using System.Drawing;

namespace PEXShared.Miscellaneous
{
	/// <summary>
	/// An off-screen bitmap a control paints into (through g) and then copies to the screen at once.
	/// The bitmap is kept while the size stays the same.
	/// </summary>
	public class DBGraphics
	{
		public Graphics g;
		Bitmap bitmap;

		public bool CreateDoubleBuffer(Graphics src, int width, int height)
		{
			if (this.bitmap != null && this.bitmap.Width == width && this.bitmap.Height == height)
				return true;
			this.Dispose();
			if (width <= 0 || height <= 0)
				return false;
			this.bitmap = new Bitmap(width, height);
			this.g = Graphics.FromImage(this.bitmap);
			return true;
		}

		public bool CanDoubleBuffer()
		{
			return this.g != null;
		}

		public void Render(Graphics target)
		{
			target.DrawImage(this.bitmap, 0, 0);
		}

		public void Dispose()
		{
			if (this.g != null)
				this.g.Dispose();
			if (this.bitmap != null)
				this.bitmap.Dispose();
			this.g = null;
			this.bitmap = null;
		}
	}
}
