/*
 * Builds the travel start menu and draws each of its rows. The menu holds five fixed feature keys,
 * plus LIVETRAVEL when live travel entries are configured and REDTRAVEL when the news cache has
 * items under that key. The constructor fetches an ad, then builds the key list.
 * UpdateAvailableItems can be called again to rebuild the list from current settings and reset the
 * starting index. OnDrawItem turns each stored key back into a label and an icon, so any key added
 * to the list needs a matching case there or its row draws with no text or icon.
 */
using System.Drawing;
using PEXShared.Miscellaneous;
using PEXShared.Data;
using PEXShared.Handler_Support;
using Travel.Data;


namespace Travel.Handler_Support
{
    internal class EntryListHandler : BaseListHandler
    {
        public EntryListHandler()
        {
            // GetNextAd runs first, so any travel ad is fetched before ShowAd() is consulted to
            // choose the starting index.
            GetNextAd();
            UpdateAvailableItems();
        }

        public override string ToString()
        {
            return "EntryListHandler";
        }

        public void UpdateAvailableItems()
        {
            // The list is cleared and rebuilt, so calling this again reflects current settings
            // without duplicating keys.
            _Items.Clear();
            _Items.Add("STATUS");
            _Items.Add("SCHEDULES");
            _Items.Add("HOTELS");
            _Items.Add("NUMBERS");
            _Items.Add("CONVERTER");

            // OnDrawItem uses the first live travel entry's title as this row's label.
            if (TravelSettings.Instance.LiveTravel.Count > 0)
            {
                _Items.Add("LIVETRAVEL");
            }

            // This is the same key OnDrawItem passes to TotalItems and UnreadItems for the row's
            // count.
            if (NewsItemsCache.Instance.TotalItems("REDTRAVEL") > 0)
            {
                _Items.Add("REDTRAVEL");
            }

            // The selection starts at index 1 when ShowAd() is true, and at 0 otherwise.
            if (ShowAd() == true)
            {
                _Index = 1;
            }
            else
            {
                _Index = 0;
            }
        }

        protected override void GetNextAd()
        {
            // With travel ads switched off, AdItem keeps whatever value it already had.
            if (ExpressSettings.ShowTravelAds == true)
            {
                AdItem = AdvertisingCache.GetNextTravelAd();
            }
        }
        protected override void OnDrawItem(Graphics g, Rectangle rc, int ndx, int OrigNdx)
        {
            int nunread;
            Image mi = null;
            Font drawfont = Constants.FontBold;
            StringFormat drawformat = new StringFormat();
            string txt = string.Empty;
            int ty;
            int total = 0;

            // ndx picks the key from _Items, and OrigNdx is used only to get the row height. A key
            // with no case leaves txt empty and mi null, so only the separator is drawn.
            string typ = _Items[ndx].ToString();
            switch (typ)
            {
                case "STATUS":
                    txt = SharedStrings.FlightStatus;
                    mi = Utility.LoadImage("ExpressResources.Travel.flight-status.png");
                    break;

                case "SCHEDULES":
                    txt = Strings.FlightSchedules;
                    mi = Utility.LoadImage("ExpressResources.Travel.flight-schedules.png");
                    break;

                case "HOTELS":
                    txt = Strings.SearchHotels;
                    mi = Utility.LoadImage("ExpressResources.Travel.hotels-list.png");
                    break;

                case "NUMBERS":
                    txt = Strings.TravelPhoneNumbers;
                    mi = Utility.LoadImage("ExpressResources.Travel.travel-numbers.png");
                    break;

                case "CONVERTER":
                    txt = Strings.CurrencyConverter;
                    mi = Utility.LoadImage("ExpressResources.Travel.currency.png");
                    break;

                case "LIVETRAVEL":
                    // The count is checked again here, so an empty list at draw time falls back to
                    // the default label instead of indexing past its end.
                    if (TravelSettings.Instance.LiveTravel.Count > 0)
                    {
                        txt = TravelSettings.Instance.LiveTravel[0].Title;
                    }

                    if (txt == string.Empty)
                    {
                        txt = Strings.LiveTravel;
                    }

                    mi = Utility.LoadImage("ExpressResources.Travel.travel-live.png");
                    break;

                case "REDTRAVEL":
                    txt = TravelSettings.Instance.FeaturedNewsTitle;
                    mi = Utility.LoadImage("ExpressResources.News.red_small.png");
                    // total is set only in this case, so the unread/total badge appears only on
                    // the REDTRAVEL row.
                    total = NewsItemsCache.Instance.TotalItems(typ);
                    break;
            }

            if (mi != null)
            {
                // Centres the icon vertically, e.g. a 40-high row with a 32-high image gives ty =
                // rc.Y + 4. The icon's x is always ScaleX(2), whatever rc.X is.
                ty = rc.Y + (GetItemSize(OrigNdx) - mi.Height) / 2;
                Utility.DrawImageTransparent(g, mi, Configuration.ScaleX(2), ty);
            }
            if (total > 0)
            {
                // With no unread items, drawfont switches to the normal font, and the label drawn
                // later uses that font too, e.g. "(0/12)" and its label both appear in the normal
                // font.
                nunread = NewsItemsCache.Instance.UnreadItems(typ);
                if (nunread <= 0)
                {
                    drawfont = Constants.FontNormal;
                }
                // The count is right-aligned in the full row before rc is shifted for the icon.
                drawformat.Alignment = StringAlignment.Far;
                drawformat.LineAlignment = StringAlignment.Center;
                g.DrawString(string.Format("({0}/{1})", nunread, total), drawfont, Constants.BlackBrush, rc, drawformat);
            }
            drawformat.Alignment = StringAlignment.Near;
            drawformat.LineAlignment = StringAlignment.Center;

            if (mi != null)
            {
                // X grows and Width shrinks by the same amount, so rc.Right, which the separator
                // uses, stays at the row's original right edge.
                rc.X += mi.Width + Configuration.ScaleX(5);
                rc.Width -= mi.Width + Configuration.ScaleX(5);
            }

            g.DrawString(txt, drawfont, Constants.BlackBrush, rc, drawformat);
            g.DrawLine(PEXShared.Miscellaneous.Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
            drawformat.Dispose();
        }
    }
}
