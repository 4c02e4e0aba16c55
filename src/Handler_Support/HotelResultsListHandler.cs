/*
 * Keeps a list of hotel search results, reorders it by one of four keys and paints each hotel as a
 * row of text lines with star images at the right edge. Setting Sort sorts Data in place through
 * Compare and moves the selection back to the first row. GetItemSize and OnDrawItem choose between
 * a two-line and a three-line layout with the same configuration test, so row height and drawing
 * stay in step.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

using PEXShared.Handler_Support;
using PEXShared.Data;
using PEXShared.Miscellaneous;

namespace Travel.Handler_Support
{
	class HotelResultsListHandler : BaseListHandler
	{
		public List<HotelItem> Data;
		public enum SortOrder
		{
			Location,
			Rating,
			Price,
			Name
		};
		protected SortOrder sort;
		public override string ToString()
		{
			return "HotelResultsListHandler";
		}
		public SortOrder Sort
		{
			get {return sort;}
			set
			{
				// Data must already be assigned, since sorting runs at once; _Index goes back to 0
				// because the old position no longer points at the same hotel.
				sort=value;
				Data.Sort(new Comparison<HotelItem>(Compare));
				_Index=0;
			}
		}

		private int Compare(HotelItem hotel1,HotelItem hotel2)
		{
			int iResult;
			switch(Sort)
			{
				case SortOrder.Location:
					iResult=hotel1.Distance.CompareTo(hotel2.Distance);
					if(iResult!=0)
						return iResult;
					return hotel1.Name.CompareTo(hotel2.Name);
				case SortOrder.Rating:
					// Operands are swapped so higher star ratings come first; equal ratings fall
					// back to the nearest hotel.
					iResult=hotel2.StarRating.CompareTo(hotel1.StarRating);
					if(iResult!=0)
						return iResult;
					return hotel1.Distance.CompareTo(hotel2.Distance);
				case SortOrder.Price:
					// Hotels whose rate is "Unknown" go after every known rate, nearest first.
					if(hotel1.Rate.Equals(@"Unknown"))
						return hotel2.Rate.Equals(@"Unknown") ? hotel1.Distance.CompareTo(hotel2.Distance) : 1;
					if(hotel2.Rate.Equals(@"Unknown"))
						return -1;
					// Known rates are ranked by string length first and then by character order,
					// so "95" sorts before "120" even though "1" precedes "9".
					if(hotel1.Rate.Length>hotel2.Rate.Length)
						return 1;
					if(hotel1.Rate.Length<hotel2.Rate.Length)
						return -1;
					iResult=hotel1.Rate.CompareTo(hotel2.Rate);
					if(iResult!=0)
						return iResult;
					return hotel1.Distance.CompareTo(hotel2.Distance);
				case SortOrder.Name:
					iResult=hotel1.Name.CompareTo(hotel2.Name);
					if(iResult!=0)
						return iResult;
					return hotel1.Distance.CompareTo(hotel2.Distance);
			}
			return 0;
		}

		/// <summary>
		/// Draws right to left from X: one full-star image per whole star, then a half-star image
		/// when the fraction exceeds 0.25. Returns the total width drawn. A rating of 3.5 gives
		/// three full stars and a half; 3.2 gives three full stars only.
		/// </summary>
		public static int DrawStars(Graphics g,int X,int Y,float fStars)
		{
			int iNStars=(int) fStars;
			int X1=X;
			Image img1=Utility.LoadImage("ExpressResources.Travel.hotel-rating-full.png");
			for(int i=0;i<iNStars;i++)
			{
				X1-=img1.Width;
				Utility.DrawImageTransparent(g,img1,X1,Y);
			}
			if(fStars-iNStars>0.25)
			{
				Image img2=Utility.LoadImage("ExpressResources.Travel.hotel-rating-half.png");
				X1-=img2.Width;
				Utility.DrawImageTransparent(g,img2,X1,Y);
			}
			return X-X1;
		}
		public override object GetSelectedItem()
		{
			if(Data==null || _Index<0 || _Index>=Data.Count)
				return null;
			return Data[_Index];
		}

		public override int GetNumItems()
		{
			if(Data==null)
				return 0;
			return Data.Count;
		}

		/// <summary>
		/// Uses two text lines in a landscape-only configuration and three otherwise, plus a border
		/// above and below; a font height of 16 and a border of 2 give 3*16+2*2=52.
		/// </summary>
		public override int GetItemSize(int ndx)
		{
			int iNLines=3;
			if(Configuration.SupportsLandscapeOrientation && !Configuration.SupportsPortLand)
				iNLines=2;
			return iNLines*Constants.FontNormalHeight+2*iBorderSize;
		}

		protected int iBorderSize=Configuration.ScaleY(2);
		protected override void OnDrawItem(Graphics g, Rectangle rc, int ndx, int OrigNdx)
		{
			if(ndx>=Data.Count)
				return;
			StringFormat sf=new StringFormat();
			Rectangle rcFull=rc;
			sf.Alignment=StringAlignment.Far;
			rc.Inflate(-Configuration.ScaleX(2),0);
			rc.Y+=iBorderSize;
			StringFormat sfNoWrap=new StringFormat(StringFormatFlags.NoWrap);
			string LocationString=String.Empty;
			// Leaves out the comma when either part is empty, giving "City, State", just the city,
			// or just the state.
			if(Data[ndx].City==String.Empty)
				LocationString=Data[ndx].State;
			else if(Data[ndx].State==String.Empty)
				LocationString=Data[ndx].City;
			else
				LocationString=String.Format("{0}, {1}",Data[ndx].City,Data[ndx].State);
			if(Configuration.SupportsLandscapeOrientation && !Configuration.SupportsPortLand)
			{
				// Stars sit at the right of the first line, and their returned width narrows the
				// name's rectangle so the name stops before the stars.
				int iXBack=DrawStars(g,rc.X+rc.Width,rc.Y,Data[ndx].StarRating);
				RectangleF rcf=new RectangleF(rc.X,rc.Y,rc.Width-iXBack,rc.Height);
				g.DrawString(Data[ndx].Name,Constants.FontBold,Constants.BlackBrush,rcf,sfNoWrap);
				rc.Y+=Constants.FontNormalHeight;
				g.DrawString(LocationString,Constants.FontNormal,Constants.BlackBrush,rc);
				g.DrawString(Data[ndx].Rate,Constants.FontNormal,Constants.BlackBrush,rc,sf);
			}
			else
			{
				g.DrawString(Data[ndx].Name,Constants.FontBold,Constants.BlackBrush,rc,sfNoWrap);
				rc.Y+=Constants.FontNormalHeight;
				g.DrawString(LocationString,Constants.FontNormal,Constants.BlackBrush,rc);
				rc.Y+=Constants.FontNormalHeight;
				g.DrawString(Data[ndx].Rate,Constants.FontNormal,Constants.BlackBrush,rc);
				DrawStars(g,rc.X+rc.Width,rc.Y,Data[ndx].StarRating);
			}
			// The separator is drawn on the last pixel row of the unshrunk rectangle and starts at
			// x=0, not at the row's left edge.
			g.DrawLine(Constants.SeparatorLinePen,0,rcFull.Bottom-1,rcFull.Right,rcFull.Bottom-1);
		}
	}
}
