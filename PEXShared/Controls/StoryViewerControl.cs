/*
 * Turns the handler's story into a flat list of wrapped lines, each with its own font. The list is
 * built lazily, and setting lineText to null after a story change or resize forces a rebuild.
 * Painting draws from line index first downward, so scrolling changes first by one line. The image
 * link's line index and painted rectangle let taps and keyboard focus reach it: Up at the top
 * focuses the link, Down unfocuses it before scrolling, and Action raises ViewImageRequest only
 * while the link is focused.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using PEXShared.Data;
using PEXShared.Handler_Support;
using PEXShared.Interfaces;
using PEXShared.Miscellaneous;

namespace PEXShared.Controls
{
	/// <summary>
	/// Shows a news story: its category, title, date, a link to its image when it has one, and
	/// the word-wrapped text. Up/Down scroll a line at a time; at the top, Up moves the focus onto
	/// the image link and Down moves it back to the text. Enter on the focused link, or a click on
	/// it, raises ViewImageRequest.
	/// </summary>
	public class StoryViewerControl : Control, ISupportTabbing
	{
		private static Brush focusBrush = new SolidBrush(Color.FromArgb(190, 215, 245));
		private static Font linkFont = new Font(Constants.FontNormal, FontStyle.Underline);

		private StoryHandler handler;
		/// <summary>
		/// Null means the layout must be rebuilt; lineFont holds each line's font at the same
		/// index.
		/// </summary>
		private List<string> lineText;
		private List<Font> lineFont = new List<Font>();
		/// <summary>
		/// Index of the link's first wrapped line, or -1 when the story has no image.
		/// </summary>
		private int linkLine = -1;
		private int first;
		private bool linkFocused;
		/// <summary>
		/// Empty when the link was not painted, so taps then miss it.
		/// </summary>
		private Rectangle linkRect;

		public event ViewImageRequest ViewImageRequest;

		public StoryViewerControl()
		{
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			this.BackColor = Color.White;
		}

		/// <summary>
		/// Opens the handler's story at its top and marks it read.
		/// </summary>
		public StoryHandler SupportStoryViewer
		{
			set
			{
				this.handler = value;
				this.handler.Story.ReadStory = true;
				this.first = 0;
				this.linkFocused = false;
				// The next paint or scroll rebuilds the layout for the new story.
				this.lineText = null;
				this.Invalidate();
			}
		}

		#region Layout
		private int Pad
		{
			get { return Configuration.ScaleX(4); }
		}

		private void AddLines(Graphics g, string text, Font f)
		{
			// Wraps to the width inside both pads; empty text still adds one blank line, so blank
			// paragraphs keep their height.
			List<string> segments = text.Length == 0 ? null : Utility.SegmentStringAcrossLines(g, f, text, this.ClientSize.Width - 2 * this.Pad);
			if (segments == null || segments.Count == 0)
			{
				segments = new List<string>();
				segments.Add(string.Empty);
			}
			foreach (string s in segments)
			{
				this.lineText.Add(s);
				this.lineFont.Add(f);
			}
		}

		private void BuildLines(Graphics g)
		{
			this.lineText = new List<string>();
			this.lineFont.Clear();
			this.linkLine = -1;
			if (this.handler == null || this.handler.Story == null)
			{
				return;
			}
			NewsItem story = this.handler.Story;
			if (this.handler.Category != null && this.handler.Category.Title.Length > 0)
			{
				this.AddLines(g, this.handler.Category.Title, Constants.FontItalic);
			}
			this.AddLines(g, story.Title, Constants.FontTallBold);
			if (story.Date != DateTime.MinValue)
			{
				this.AddLines(g, story.Date.ToString("f"), Constants.FontItalic);
			}
			if (story.HasImage == 'Y')
			{
				this.linkLine = this.lineText.Count;
				this.AddLines(g, SharedStrings.NewsImage, linkFont);
			}
			this.AddLines(g, string.Empty, Constants.FontNormal);
			// Trimming a trailing \r makes \r\n line ends split the same way as \n.
			foreach (string paragraph in story.Story.Split('\n'))
			{
				this.AddLines(g, paragraph.TrimEnd('\r'), Constants.FontNormal);
			}
		}

		private bool CanScrollDown()
		{
			if (this.lineText == null)
			{
				// Scrolling can come before the first paint, so the layout is built here as well.
				using (Graphics g = this.CreateGraphics())
				{
					this.BuildLines(g);
				}
			}
			int y = this.Pad;
			for (int i = this.first; i < this.lineText.Count; i++)
			{
				y += this.lineFont[i].Height;
			}
			// True while the lines from first onward, after the top pad, run past the bottom edge;
			// scrolling down stops once the last line fits.
			return y > this.ClientSize.Height;
		}
		#endregion

		#region Painting and mouse
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			if (this.lineText == null)
			{
				this.BuildLines(g);
			}
			// Reset on each paint so that a link scrolled out of view can't be tapped.
			this.linkRect = Rectangle.Empty;
			int y = this.Pad;
			for (int i = this.first; i < this.lineText.Count && y < this.ClientSize.Height; i++)
			{
				Brush brush = Constants.BlackBrush;
				if (i == this.linkLine)
				{
					// As wide as the measured text plus one pixel, and one link-font line high.
					this.linkRect = new Rectangle(this.Pad, y, (int)g.MeasureString(this.lineText[i], linkFont).Width + 1, linkFont.Height);
					if (this.linkFocused)
					{
						g.FillRectangle(focusBrush, this.linkRect);
					}
					brush = Brushes.Blue;
				}
				g.DrawString(this.lineText[i], this.lineFont[i], brush, this.Pad, y);
				y += this.lineFont[i].Height;
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			// The link is focused first because Action acts only on a focused link.
			if (e.Button == MouseButtons.Left && this.linkRect.Contains(e.Location))
			{
				this.linkFocused = true;
				this.Action();
			}
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			// Scrolls one line in the wheel's direction, whatever the size of the delta.
			if (e.Delta > 0)
			{
				this.MoveUp();
			}
			else
			{
				this.MoveDown();
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// The wrap width depends on the size, so the lines are rebuilt on next use; first is
			// kept.
			this.lineText = null;
		}
		#endregion

		#region ISupportTabbing
		public bool MoveUp()
		{
			if (this.first > 0)
			{
				this.first--;
			}
			else if (this.handler != null && this.handler.Story.HasImage == 'Y' && !this.linkFocused)
			{
				this.linkFocused = true;
			}
			else
			{
				return false;
			}
			this.Invalidate();
			return true;
		}

		public bool MoveDown()
		{
			if (this.linkFocused)
			{
				this.linkFocused = false;
			}
			else if (this.CanScrollDown())
			{
				this.first++;
			}
			else
			{
				return false;
			}
			this.Invalidate();
			return true;
		}

		public bool MoveLeft(bool bRocker)
		{
			return false;
		}

		public bool MoveRight(bool bRocker)
		{
			return false;
		}

		public bool Action()
		{
			if (!this.linkFocused)
			{
				return false;
			}
			if (this.ViewImageRequest != null)
			{
				this.ViewImageRequest(this);
			}
			return true;
		}

		public bool HandleKey(KeyEventArgs e)
		{
			return false;
		}

		public bool SetFocus()
		{
			return true;
		}

		public bool LoseFocus()
		{
			return true;
		}
		#endregion
	}
}
