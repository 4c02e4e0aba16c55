/*
 * Shows one hotel in a control that paints itself and can scroll. It has a summary page and pages
 * for the hotel's detail images. The Hotel setter, arrow clicks in OnMouseUp, and
 * MoveLeft/MoveRight all change the shared iView index, reset the scroll position and call
 * Invalidate. OnPaint then draws either the address, the first image and the description (iView 0)
 * or image iView-1 on its own. PaintArrows stores the arrow hit rectangles that OnMouseUp tests,
 * so clicks are always matched against the layout of the last paint. Scrolling works through
 * AutoScroll and a 1-pixel-wide hidden panel whose height OnPaint sets to the painted content
 * height.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PEXShared.Data;
using PEXShared.Interfaces;
using PEXShared.Miscellaneous;


namespace Travel.Controls
{
    /// <summary>
    /// Summary description for HotelInfoControl.
    /// </summary>
    public class HotelInfoControl : System.Windows.Forms.UserControl, ISupportTabbing
    {
		#region Member Variables
		/// <summary>
		/// Hit rectangles for the arrows, recalculated on every paint by PaintArrows. When an arrow
		/// is not drawn it is set to an empty rectangle, so Contains fails and clicks there do
		/// nothing.
		/// </summary>
		protected System.Drawing.Rectangle rcLeftArrow;
		protected System.Drawing.Rectangle rcRightArrow;
		/// <summary>
		/// Invisible child control; its height alone gives AutoScroll the scrollable range.
		/// </summary>
		protected System.Windows.Forms.Panel hiddenPanel = new System.Windows.Forms.Panel();
		protected Image imgHeader;

		protected DBGraphics		memGraphics = new DBGraphics();

		protected int	iBorderY = Configuration.ScaleY(1);
		protected int	iBorderX = Configuration.ScaleX(4);
		protected int	iArrowSize = Configuration.ScaleY(16);

		/// <summary>
		/// Page index: 0 is the summary page, and n &gt; 0 shows Hotel.Details.Images[n - 1].
		/// </summary>
		protected int	iView;
		#endregion

		#region Properties
		private HotelItem hotel;
		public HotelItem Hotel
		{
			get { return hotel; }
			set 
			{
				hotel = value;
				// A new hotel always opens on the summary page, scrolled to the top.
				iView = 0;
				AutoScroll = true;
				AutoScrollPosition = new Point(0, 0);
				Invalidate();
			}
		}
		#endregion

        #region Constructors and Initialization Code
        public HotelInfoControl() : base()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
			this.imgHeader = Utility.LoadImage("ExpressResources.Travel.travel-hotels.png");
			hiddenPanel.Location = new Point(0, 0);
			hiddenPanel.Size = new Size (1, 1);
			Controls.Add (hiddenPanel);

			AutoScroll = true;
			AutoScrollPosition = new Point(0, 0);
        }
        #endregion

		#region Methods
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);

			if (rcLeftArrow.Contains (e.X, e.Y))
			{
				iView--;
				// Scrolling is turned on only for the summary page; image pages are fitted inside
				// the client area instead.
				AutoScroll = (iView == 0);
				AutoScrollPosition = new Point(0, 0);
				Invalidate();
			}
			else if (rcRightArrow.Contains (e.X, e.Y))
			{
				iView++;
				AutoScroll = (iView == 0);
				AutoScrollPosition = new Point(0, 0);
				Invalidate();
			}
		}

		/// <summary>
		/// Left empty so the background is not erased separately; OnPaint fills the whole client
		/// area itself.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// When a double buffer is available, drawing goes to memGraphics.g and is copied to
			// the screen at the end; otherwise it goes straight to e.Graphics.
			memGraphics.CreateDoubleBuffer(e.Graphics, this.ClientRectangle.Width, this.ClientRectangle.Height);;
			Graphics	g = e.Graphics;

			if (memGraphics.CanDoubleBuffer()) g = memGraphics.g;

			//Paint background and arrows
			g.FillRectangle (Constants.WhiteBrush, 0, 0, ClientRectangle.Width, ClientRectangle.Height);

			// AutoScrollPosition.Y is zero or negative, so adding it moves the content up as the
			// user scrolls.
			int	iY = iBorderY + AutoScrollPosition.Y;

			if (Hotel != null)
			{
				PaintArrows (g, iY);
				iY += PaintHeader (g, iY) + iBorderY;

				if (iView != 0) 
				{
					//Show image
					Image	img = null;
					if (Hotel.Details != null)
					{
						// An iView past the image count leaves img null, so only the header and
						// arrows are drawn.
						if (iView <= Hotel.Details.Images.Count) img = Hotel.Details.Images[iView - 1];
					}
					if (img != null)
					{
						Rectangle	rc = ClientRectangle;
						rc.X += iBorderX;
						rc.Width -= (2 * iBorderX);
						rc.Y = iY;
						// The image box runs from the current iY down to the bottom border.
						rc.Height = ClientRectangle.Bottom - iBorderY - iY;
						RenderImage (g, img, rc);
						iY += img.Height;
					}
				}
				else
				{
					//Address and first image
					Rectangle	rc = ClientRectangle;
					rc.X = ClientRectangle.Left + iBorderX;
					rc.Y = iY;
					// The address takes the left half in a fixed 80 scaled-pixel-high band, and
					// the first image takes the right half of the same band.
					rc.Width = (ClientRectangle.Width/2) - (2 * iBorderX);
					rc.Height = Configuration.ScaleY(80);

					StringBuilder	sb = new StringBuilder();
					if (Hotel.Address1 != string.Empty)
					{
						sb.Append (Hotel.Address1);
						sb.Append ('\n');
					}
					if (Hotel.Address2 != string.Empty)
					{
						sb.Append (Hotel.Address2);
						sb.Append ('\n');
					}
					if (Hotel.Address3 != string.Empty)
					{
						sb.Append (Hotel.Address3);
						sb.Append ('\n');
					}
					if (Hotel.City != string.Empty)
					{
						sb.Append (Hotel.City);
						sb.Append (", ");
					}
					// State and postal code are added whether or not they are empty, separated by
					// a space.
					sb.Append (Hotel.State);
					sb.Append (" ");
					sb.Append (Hotel.PostalCode);

					if (sb.Length > 0)
					{
						g.DrawString (sb.ToString(), Constants.FontBold, Constants.BlackBrush, rc);
					}

					if ((Hotel.Details != null) && (Hotel.Details.Images.Count > 0))
					{
						rc = ClientRectangle;
						rc.X = ClientRectangle.Left + (ClientRectangle.Width/2) + iBorderX;
						rc.Y = iY;
						rc.Width = (ClientRectangle.Width/2) - (2 * iBorderX);
						rc.Height = Configuration.ScaleY(80);
						RenderImage (g, Hotel.Details.Images[0], rc);
					}

					iY += Configuration.ScaleY(80) + iBorderY;

					//Description
					rc = ClientRectangle;
					rc.X = ClientRectangle.Left + iBorderX;
					rc.Y = iY;
					rc.Width = ClientRectangle.Width - (2 * iBorderX);
					rc.Height = ClientRectangle.Height - iY - iBorderY;
					// The description box is stretched to the full wrapped text height, e.g. 20
					// lines × 14 px = 280 > 150 visible gives 280. This makes iY, and so the
					// hidden panel, tall enough to scroll to the end.
					int	iLines = (Hotel.Details != null) ? Utility.CalcLinesRequiredForString (g, Constants.FontNormal, Hotel.Details.Description, rc.Width) : 0;

					if ((Constants.FontNormalHeight * iLines) > rc.Height)
						rc.Height = (Constants.FontNormalHeight * iLines);

					if (Hotel.Details != null)
					{
						g.DrawString (Hotel.Details.Description, Constants.FontNormal, Constants.BlackBrush, rc);
					}
					// iY now marks the bottom of the content. Subtracting AutoScrollPosition.Y
					// below turns it back into the unscrolled height for the hidden panel.
					iY += rc.Height;
				}
			}
			//Resize invisible panel
			hiddenPanel.Size = new Size (1, iY - AutoScrollPosition.Y);

			//Render to screen
			if (memGraphics.CanDoubleBuffer()) memGraphics.Render(e.Graphics);
		}

		/// <summary>
		/// Draws an image centred in rc. Oversized images are first shrunk to fit while keeping
		/// their aspect ratio; smaller ones keep their natural size. Example: 200×100 into 100×80
		/// becomes 100×50, placed 15 px down.
		/// </summary>
		private void RenderImage(Graphics g, Image img, Rectangle rc)
		{
			Rectangle	rcDest = rc;
			Rectangle	rcSrc = new Rectangle (0, 0, img.Width, img.Height);

			if ((img.Height > rcDest.Height) || (img.Width > rcDest.Width)) AdjustAspect (ref rcDest, rcSrc);
			else rcDest = rcSrc;

			rcDest.X = rc.Left  + ((rc.Width - rcDest.Width) / 2);
			rcDest.Y = rc.Top + ((rc.Height - rcDest.Height) / 2);

			g.DrawImage (img, rcDest, rcSrc, GraphicsUnit.Pixel);
		}

		/// <summary>
		/// Shrinks whichever side of rc over-fills it so that rc takes the source aspect ratio. A
		/// wider target (aspect 2 vs source 1) keeps the height and narrows the width.
		/// </summary>
		private void AdjustAspect (ref Rectangle rc, Rectangle rcSrc)
		{
			float	fDestAspect = (float)rc.Width/(float)rc.Height;
			float	fSrcAspect = (float)rcSrc.Width/(float)rcSrc.Height;

			if (fDestAspect > fSrcAspect) rc.Width = (int)(rc.Height * fSrcAspect);
			else rc.Height = (int)(rc.Width/fSrcAspect);
		}

		/// <summary>
		/// The left arrow appears only when iView &gt; 0, and the right arrow only while iView &lt;
		/// image count. This keeps click navigation within 0..Count.
		/// </summary>
		private void PaintArrows(Graphics g, int iY)
		{
			if (iView > 0)
			{
				rcLeftArrow.X = ClientRectangle.Left + iBorderX;
				rcLeftArrow.Y = iY;
				rcLeftArrow.Width = iArrowSize;
				rcLeftArrow.Height = iArrowSize;

				Point[] ptArrow = new Point[3];
				ptArrow[0] = new Point(rcLeftArrow.Right, rcLeftArrow.Top);
				// Arrow tip at the vertical midpoint of the square.
				ptArrow[1] = new Point (rcLeftArrow.Left, (rcLeftArrow.Bottom - rcLeftArrow.Top)/2 + rcLeftArrow.Top);
				ptArrow[2] = new Point (rcLeftArrow.Right, rcLeftArrow.Bottom);

				g.FillPolygon (Constants.BlackBrush, ptArrow);
			}
			else rcLeftArrow = new Rectangle();

			if ((Hotel.Details != null) && (iView < Hotel.Details.Images.Count))
			{
				rcRightArrow.X = ClientRectangle.Right - (iBorderX + iArrowSize);
				rcRightArrow.Y = iY;
				rcRightArrow.Width = iArrowSize;
				rcRightArrow.Height = iArrowSize;

				Point[] ptArrow = new Point[3];
				ptArrow[0] = new Point(rcRightArrow.Left, rcRightArrow.Top);
				ptArrow[1] = new Point (rcRightArrow.Right, (rcRightArrow.Bottom - rcRightArrow.Top)/2 + rcRightArrow.Top);
				ptArrow[2] = new Point (rcRightArrow.Left, rcRightArrow.Bottom);

				g.FillPolygon (Constants.BlackBrush, ptArrow);
			}
			else rcRightArrow = new Rectangle();
		}

		/// <summary>
		/// Draws the header icon and the wrapped hotel name between the two arrow slots; Inflate
		/// trims arrow size plus two borders from each side. It returns only the name's text height
		/// (lines × FontBoldHeight), which moves iY down.
		/// </summary>
		private int PaintHeader(Graphics g, int iY)
		{
			Rectangle	rc;

			rc = ClientRectangle;
			rc.Y = rc.Y + AutoScrollPosition.Y;
			rc.Inflate (-(iArrowSize + (2 * iBorderX)), 0);

			if (imgHeader != null)
			{
				g.DrawImage (imgHeader, rc.X, rc.Y);
				rc.Width -= (imgHeader.Width + iBorderX);
				rc.X += (imgHeader.Width + iBorderX); 
			}

			g.DrawString (Hotel.Name, Constants.FontBold, Constants.BlackBrush, rc);
			int	iLines = Utility.CalcLinesRequiredForString (g, Constants.FontBold, Hotel.Name, rc.Width);

			return (iLines * Constants.FontBoldHeight);
		}
		#endregion

        #region Public Methods
        /// <summary>
        /// AutoScrollPosition is read as a negative value but set as a positive one, hence Abs.
        /// Scrolls one page (client height minus 1) and returns false when already at the bottom,
        /// because the position does not change.
        /// </summary>
        public bool MoveDown()
        {
            //Make sure we can actually scroll
            int iOldPos = AutoScrollPosition.Y;
            int iNewPos = System.Math.Abs(AutoScrollPosition.Y) + ClientRectangle.Height - 1;
            AutoScrollPosition = new Point(AutoScrollPosition.X, iNewPos);
            
            return (AutoScrollPosition.Y != iOldPos);
        }

        public bool MoveUp()
        {
            if (AutoScrollPosition.Y != 0)
            {
                // Returns true whenever the view was not at the top, even if a partial page
                // remains.
                int iNewPos = System.Math.Abs(AutoScrollPosition.Y) - ClientRectangle.Height - 1;
                AutoScrollPosition = new Point(AutoScrollPosition.X, iNewPos);
                return true;
            }
            return false;
        }

		/// <summary>
		/// Keyboard version of the left arrow, with the same lower bound of 0.
		/// </summary>
		public bool MoveLeft(bool bRocker)
		{
			if (iView > 0)
			{
				iView--;
				AutoScroll = (iView == 0);
				AutoScrollPosition = new Point(0, 0);
				Invalidate();
				return true;
			}
			return false;
		}

		public bool MoveRight(bool bRocker)
		{
			// Same upper bound as the right arrow drawn in PaintArrows.
			if ((Hotel.Details != null) && (iView < Hotel.Details.Images.Count))
			{
				iView++;
				AutoScroll = (iView == 0);
				AutoScrollPosition = new Point(0, 0);
				Invalidate();
				return true;
			}
			return false;
		}

		public bool Action()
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

		public bool HandleKey(System.Windows.Forms.KeyEventArgs e)
		{
			return false;
		}
        #endregion

        #region Dispose
        /// <summary> Clean up any resources being used.</summary>
        protected override void Dispose( bool disposing )
        {
			// Released on every Dispose call, not only when disposing is true; setting it to null
			// makes later calls skip it.
			if (memGraphics != null)
			{
				memGraphics.Dispose();
				memGraphics = null;
			}

            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion

        #region Component Designer generated code
        private System.ComponentModel.IContainer components;
        /// <summary> Required method for Designer support - do not modify
        /// the contents of this method with the code editor.</summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // HotelInfoControl
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Location = new System.Drawing.Point(0, 26);
            this.Name = "HotelInfoControl";
            this.Size = new System.Drawing.Size(240, 218);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
