using System.Drawing;

using PEXShared.Miscellaneous;

namespace PEXShared.Controls.DataEntry
{
	/// <summary>
	/// One line (or block) of a RenderedControl: the control lays the items out top to bottom in
	/// the order they were added and draws each one into the bounds it got.
	/// </summary>
	public abstract class RenderedItem
	{
		internal static readonly Pen FocusPen = new Pen(SystemColors.Highlight, 2);

		private int overrideFieldStart = -1;
		internal RenderedControl Owner;
		internal Rectangle Bounds;

		/// <summary>
		/// Where the value (or the text) starts, in pixels from the item's left edge; -1 puts a
		/// field's value at the control's label column and a static's text at the left edge.
		/// </summary>
		public int OverrideFieldStart
		{
			get { return this.overrideFieldStart; }
			set { this.overrideFieldStart = value; this.Changed(); }
		}

		internal virtual bool Editable
		{
			get { return false; }
		}

		internal abstract int Measure(Graphics g, int width);

		internal abstract void Draw(Graphics g, bool focused);

		internal virtual void Store(RenderedFieldCache cache)
		{
		}

		internal virtual void Restore(RenderedFieldCache cache)
		{
		}

		protected void Changed()
		{
			if (this.Owner != null)
			{
				this.Owner.Invalidate();
			}
		}

		internal static StringFormat LineFormat(StringAlignment align)
		{
			StringFormat f = new StringFormat(StringFormatFlags.NoWrap);
			f.Alignment = align;
			f.LineAlignment = StringAlignment.Center;
			f.Trimming = StringTrimming.EllipsisCharacter;
			return f;
		}

		internal static int RowHeight
		{
			get { return Constants.FontNormalHeight + 10; }
		}
	}
}
