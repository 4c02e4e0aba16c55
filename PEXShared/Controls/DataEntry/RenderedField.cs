using System.Drawing;
using System.Windows.Forms;

using PEXShared.Miscellaneous;

namespace PEXShared.Controls.DataEntry
{
	/// <summary>
	/// A labelled value: the label on the left, the value in a box on the right. Edited in place
	/// with a TextBox.
	/// </summary>
	public class RenderedField : RenderedItem
	{
		internal const int ArrowWidth = 14;
		private static readonly StringFormat ValueFormat = LineFormat(StringAlignment.Near);

		private string name;
		private string label;
		private string strValue;
		private int intValue;
		private StringFormat labelFormat;
		internal int ValueX;

		public RenderedField(string name, string strValue, int intValue, string label)
			: this(name, strValue, intValue, label, StringAlignment.Near)
		{
		}

		public RenderedField(string name, string strValue, int intValue, string label, StringAlignment align)
		{
			this.name = name;
			this.strValue = strValue == null ? string.Empty : strValue;
			this.intValue = intValue;
			this.label = label == null ? string.Empty : label;
			this.labelFormat = LineFormat(align);
		}

		public string Name
		{
			get { return this.name; }
		}

		public string StrFieldValue
		{
			get { return this.strValue; }
			set { this.strValue = value == null ? string.Empty : value; this.Changed(); }
		}

		public int IntFieldValue
		{
			get { return this.intValue; }
			set { this.intValue = value; this.Changed(); }
		}

		public bool Numeric { get; set; }
		public int LimitText { get; set; }
		public bool ReadOnly { get; set; }
		public bool Required { get; set; }

		internal string Label
		{
			get { return this.label; }
		}

		internal override bool Editable
		{
			get { return true; }
		}

		internal virtual bool HasArrow
		{
			get { return false; }
		}

		internal Rectangle ValueBox
		{
			get { return new Rectangle(this.ValueX, this.Bounds.Y + 1, System.Math.Max(20, this.Bounds.Right - this.ValueX), this.Bounds.Height - 2); }
		}

		/// <summary>The value box less the drop-down arrow, where the editor goes.</summary>
		internal Rectangle EditorBounds
		{
			get
			{
				Rectangle r = this.ValueBox;
				if (this is RenderedFieldList)
				{
					r.Width -= ArrowWidth;
				}
				return r;
			}
		}

		internal override int Measure(Graphics g, int width)
		{
			return RowHeight;
		}

		internal override void Draw(Graphics g, bool focused)
		{
			Rectangle box = this.ValueBox;
			int labelWidth = this.ValueX - this.Bounds.X - (this.Required ? 10 : 2);
			if (this.label.Length > 0 && labelWidth > 0)
			{
				g.DrawString(this.label, Constants.FontNormal, Constants.BlackBrush, new RectangleF(this.Bounds.X, this.Bounds.Y, labelWidth, this.Bounds.Height), this.labelFormat);
			}
			if (this.Required)
			{
				g.DrawString("*", Constants.FontBold, Constants.RedBrush, this.ValueX - 9, box.Y + 2);
			}
			if (!this.ReadOnly)
			{
				g.FillRectangle(Constants.WhiteBrush, box);
				g.DrawRectangle(Pens.Gray, box.X, box.Y, box.Width - 1, box.Height - 1);
			}
			if (focused)
			{
				g.DrawRectangle(FocusPen, box.X + 1, box.Y + 1, box.Width - 2, box.Height - 2);
			}
			Rectangle text = new Rectangle(box.X + 3, box.Y, box.Width - 6 - (this.HasArrow ? ArrowWidth : 0), box.Height);
			g.DrawString(this.strValue, Constants.FontNormal, Constants.BlackBrush, text, ValueFormat);
			if (this.HasArrow)
			{
				int x = box.Right - ArrowWidth + 2, y = box.Y + box.Height / 2 - 2;
				g.FillPolygon(Constants.BlackBrush, new Point[] { new Point(x, y), new Point(x + 9, y), new Point(x + 4, y + 5) });
			}
		}

		internal virtual Control CreateEditor()
		{
			TextBox tb = new TextBox();
			tb.Font = Constants.FontNormal;
			tb.Text = this.strValue;
			tb.ReadOnly = this.ReadOnly;
			if (this.LimitText > 0)
			{
				tb.MaxLength = this.LimitText;
			}
			if (this.Numeric)
			{
				tb.KeyPress += new KeyPressEventHandler(NumericKeyPress);
			}
			tb.SelectionStart = tb.Text.Length;
			return tb;
		}

		/// <summary>Copies the editor's value into the field.</summary>
		internal virtual void Commit(Control editor)
		{
			this.StrFieldValue = editor.Text;
		}

		internal override void Store(RenderedFieldCache cache)
		{
			cache.SetValue(this.name, this.strValue, this.intValue);
		}

		internal override void Restore(RenderedFieldCache cache)
		{
			string s;
			int i;
			// a saved empty value leaves the value the field was built with
			if (cache.TryGetValue(this.name, out s, out i) && !string.IsNullOrEmpty(s))
			{
				this.strValue = s;
				this.intValue = i;
				this.Changed();
			}
		}

		private static void NumericKeyPress(object sender, KeyPressEventArgs e)
		{
			char c = e.KeyChar;
			if (!char.IsDigit(c) && !char.IsControl(c) && c != '.' && c != ',')
			{
				e.Handled = true;
			}
		}
	}
}
