/*
 * Shows travel phone numbers at two levels. When Catagory is null it lists the categories in
 * TravelSettings.Instance.TravelLinkCatagories. Once a category is set, it lists that category's
 * company and phone number links. Setting Catagory calls the base Reset() each time the level
 * changes. GetTitle, GetNumItems, GetSelectedItem and OnDrawItem all branch on whether a category
 * is set, so they always read the same list.
 */
using System.Drawing;
using PEXShared.Miscellaneous;
using PEXShared.Data;
using PEXShared.Handler_Support;
using Travel.Data;

namespace Travel.Handler_Support
{
    internal class LinksListHandler : BaseListHandler
    {
        protected TravelLinkCatagoryItem catagory;
        public TravelLinkCatagoryItem Catagory
        {
            get
            {
                return catagory;
            }
            set
            {
                catagory = value;
                Reset();
            }
        }

        public LinksListHandler()
        {
        }

        public override string ToString()
        {
            return "LinksListHandler";
        }

        public string GetTitle()
        {
            // At the top level the title is the generic phone numbers string. Inside a category it
            // is that category's name.
            if (Catagory == null)
            {
                return Strings.TravelPhoneNumbers;
            }

            return Catagory.Catagory;
        }

        public override object GetSelectedItem()
        {
            // Any exception, such as one from an index outside the list, is swallowed and null is
            // returned.
            try
            {
                if (Catagory == null)
                {
                    return TravelSettings.Instance.TravelLinkCatagories[_Index];
                }
                return Catagory.Items[_Index];
            }
            catch
            {
            }

            return null;
        }
        public override int GetNumItems()
        {
            // Reads the field rather than the property, which gives the same value.
            if (catagory == null)
            {
                return TravelSettings.Instance.TravelLinkCatagories.Count;
            }
            return catagory.Items.Count;
        }
        protected override void OnDrawItem(Graphics g, Rectangle rc, int ndx, int OrigNdx)
        {
            Image mi = null;
            string name = string.Empty;
            string number = string.Empty;
            int ty;
            TravelLinkCatagoryItem linkcat;
            TravelLinkItem link;

            if (Catagory == null)
            {
                linkcat = TravelSettings.Instance.TravelLinkCatagories[ndx];
                if (linkcat == null)
                {
                    return;
                }
                name = linkcat.Catagory;
                // The icon is picked by exact category name. A name that matches none of these
                // five cases gets no icon, and its text starts at the left padding.
                switch (name)
                {
                    case "Airlines":
                        mi = Utility.LoadImage("ExpressResources.Travel.flight-list.png");
                        break;
                    case "Hotels":
                        mi = Utility.LoadImage("ExpressResources.Travel.hotels-list.png");
                        break;
                    case "Rental Car Companies":
                        mi = Utility.LoadImage("ExpressResources.Travel.car-rental.png");
                        break;
                    case "Travel Services/Agencies":
                        mi = Utility.LoadImage("ExpressResources.Travel.travel-agencies.png");
                        break;
                    case "Cruise Lines":
                        mi = Utility.LoadImage("ExpressResources.Travel.cruise-lines.png");
                        break;
                }
            }
            else
            {
                // Link rows never have an icon. A null link leaves both name and number empty, so
                // only the separator is drawn.
                link = Catagory.Items[ndx];
                if (link != null)
                {
                    name = link.Company;
                    number = link.PhoneNumber;
                }
            }

            if (mi != null)
            {
                // Centres the icon vertically in the row, then shifts the text rectangle past the
                // icon's width.
                ty = rc.Y + (GetItemSize(ndx) - mi.Height) / 2;
                Utility.DrawImageTransparent(g, mi, Configuration.ScaleX(2), ty);
                rc.X += mi.Width;
                rc.Width -= mi.Width;
            }
            // Moves the text 5 scaled units right and trims 7 from its width, which leaves a
            // 2-unit margin on the right.
            rc.X += Configuration.ScaleY(5);
            rc.Width -= Configuration.ScaleY(7);

            Font f = PEXShared.Miscellaneous.Constants.FontBold;

            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Near;
            // With a phone number present, the name is top-aligned and the number goes
            // bottom-right, so they sit in opposite corners. Without a number, the name is centred
            // vertically.
            if (number != null && number.Length > 0)
            {
                sf.LineAlignment = StringAlignment.Near;
            }
            else
            {
                sf.LineAlignment = StringAlignment.Center;
            }
            if (name != null && name.Length > 0)
            {
                g.DrawString(name, f, PEXShared.Miscellaneous.Constants.BlackBrush, rc, sf);   
            }
            if (number != null && number.Length > 0)
            {
                sf.Alignment = StringAlignment.Far;
                sf.LineAlignment = StringAlignment.Far;
                g.DrawString(number, f, PEXShared.Miscellaneous.Constants.BlackBrush, rc, sf);    
            }
            // rc.Right has been pulled in by the padding step, so the separator ends 2 scaled
            // units short of the row's original right edge.
            g.DrawLine(PEXShared.Miscellaneous.Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
        }
    }
}
