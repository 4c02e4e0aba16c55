namespace PEXShared.Controls.DataEntry
{
	/// <summary>
	/// A named item that is pressed rather than typed into; its state is IntFieldValue.
	/// </summary>
	public abstract class RenderedButton : RenderedItem
	{
		public enum ButtonAlignment
		{
			Left,
			Center,
			Right
		}

		private string name;
		private string text;
		private ButtonAlignment align;
		private int intValue;

		protected RenderedButton(string name, string text, ButtonAlignment align, int intValue)
		{
			this.name = name;
			this.text = text == null ? string.Empty : text;
			this.align = align;
			this.intValue = intValue;
		}

		public int IntFieldValue
		{
			get { return this.intValue; }
			set { this.intValue = value; this.Changed(); }
		}

		internal string Text
		{
			get { return this.text; }
		}

		internal ButtonAlignment Alignment
		{
			get { return this.align; }
		}

		internal override bool Editable
		{
			get { return true; }
		}

		internal override int Measure(System.Drawing.Graphics g, int width)
		{
			return RowHeight;
		}

		internal abstract void Press();

		internal override void Store(RenderedFieldCache cache)
		{
			cache.SetValue(this.name, string.Empty, this.intValue);
		}

		internal override void Restore(RenderedFieldCache cache)
		{
			string s;
			int i;
			if (cache.TryGetValue(this.name, out s, out i))
			{
				this.IntFieldValue = i;
			}
		}
	}
}
