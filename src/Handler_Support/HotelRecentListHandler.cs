/*
 * Lists the hotels in TravelSettings.Instance.RecentHotels. Each call reads that shared list
 * directly, so the count, the selection and the drawing all follow its current contents. Rows take
 * two lines when the device supports landscape orientation but not SupportsPortLand, and three
 * lines otherwise. GetItemSize and OnDrawItem test the same condition, so the row height matches
 * the layout. Stars are drawn by HotelResultsListHandler.DrawStars.
 */
using System;
using System.Drawing;

using PEXShared.Handler_Support;
using PEXShared.Miscellaneous;
using PEXShared.Data;
using Travel.Data;

namespace Travel.Handler_Support
{
    internal class HotelRecentListHandler : BaseListHandler
    {
        protected int iBorderSize = Configuration.ScaleY(2);

        public HotelRecentListHandler()
        {
        }

        public override string ToString()
        {
            return "HotelRecentListHandler";
        }

        public override object GetSelectedItem()
        {
            // An out-of-range index returns null instead of throwing, e.g. _Index 0 when the list
            // is empty.
            if (_Index < 0 || _Index >= TravelSettings.Instance.RecentHotels.Count)
            {
                return null;
            }

            return TravelSettings.Instance.RecentHotels[_Index];
        }
        public override int GetNumItems()
        {
            return TravelSettings.Instance.RecentHotels.Count;
        }
        public override int GetItemSize(int ndx)
        {
            int iLines = 3;
            if (Configuration.SupportsLandscapeOrientation && !Configuration.SupportsPortLand)
            {
                iLines = 2;
            }

            return iLines * Constants.FontNormalHeight + (2 * iBorderSize);
        }
        protected override void OnDrawItem(Graphics g, Rectangle rc, int ndx, int OrigNdx)
        {
            if (ndx < 0 || ndx >= TravelSettings.Instance.RecentHotels.Count)
            {
                return;
            }

            HotelItem item = TravelSettings.Instance.RecentHotels[ndx];
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Far;

            rc.Inflate(-Configuration.ScaleX(2), 0);
            rc.Y += iBorderSize;
            StringFormat soneline = new StringFormat(StringFormatFlags.NoWrap);
            // Two-line layout: the stars are drawn from the right edge of the first line.
            // DrawStars' return value is subtracted from the name's width so the name stops before
            // them.
            if (Configuration.SupportsLandscapeOrientation && !Configuration.SupportsPortLand)
            {
                int iwid = HotelResultsListHandler.DrawStars(g, (rc.X + rc.Width), rc.Y, item.StarRating);

                RectangleF rcf;

                rcf = new RectangleF(rc.X, rc.Y, rc.Width - iwid, rc.Height);
                g.DrawString(item.Name, Constants.FontBold, Constants.BlackBrush, rcf, soneline);

                rc.Y += Constants.FontNormalHeight;

                g.DrawString(string.Format("{0}, {1}", item.City, item.State), Constants.FontBold, Constants.BlackBrush, rc);                
                // City and state are drawn on the left of the second line, with the rate
                // right-aligned on the same line.
                g.DrawString(item.Rate, Constants.FontNormal, Constants.BlackBrush, rc, sf);
            }
            else
            {
                // Three-line layout: the name on one unwrapped line, then city and state, then the
                // rate with the stars at the right of that third line.
                g.DrawString(item.Name, Constants.FontBold, Constants.BlackBrush, rc, soneline);
                rc.Y += Constants.FontNormalHeight;

                g.DrawString(string.Format("{0}, {1}", item.City, item.State), Constants.FontBold, Constants.BlackBrush, rc);

                rc.Y += Constants.FontNormalHeight;

                g.DrawString(item.Rate, Constants.FontNormal, Constants.BlackBrush, rc);
                HotelResultsListHandler.DrawStars(g, (rc.X + rc.Width), rc.Y, item.StarRating);
            }
        }
    }
}
