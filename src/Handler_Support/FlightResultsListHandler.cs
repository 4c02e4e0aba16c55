/*
 * Holds a list of flight search results, sorts them on request and draws each one as a two- or
 * three-line row. Setting Sort stores the chosen order, sorts Data in place with Compare and puts
 * the selection back on the first row. Compare ranks by the chosen key, then breaks ties with two
 * of duration, carrier name and departure time. Each row shows airport codes, carrier, departure
 * and arrival times with any day offset, and the formatted duration.
 * Configuration.SupportsSmartphoneOrientation decides both the row layout in OnDrawItem and the
 * row height in GetItemSize.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Drawing;
using PEXShared.Handler_Support;
using PEXShared.Miscellaneous;
using PEXShared.Data;

namespace Travel.Handler_Support
{
    internal class FlightResultsListHandler : BaseListHandler
    {
        public enum SortOrder
        {
            Duration,
            Airline,
            DepartureTime,
            ArrivalTime,
            Stops
        }

        /// <summary>
        /// Setting Sort reorders this list in place. GetNumItems reports zero rows when it is null.
        /// </summary>
        public List<PEXShared.Data.FlightItem> Data;

        protected SortOrder sort;

        public override string ToString()
        {
            return "FlightResultsListHandler";
        }

        public SortOrder Sort
        {
            get
            {
                return sort;
            }
            set
            {
                // The field is set before Data.Sort, because Compare reads the Sort getter to pick
                // its keys.
                sort = value;
                this.Data.Sort(Compare);
                // The selection goes back to 0 because after reordering the old index points at a
                // different flight.
                this._Index = 0;
            }
        }

        /// <summary>
        /// Sorts ascending. For Stops, for example, a nonstop flight ranks before a one-stop
        /// flight, and two nonstop flights are ordered by duration, then by departure time.
        /// </summary>
        private int Compare(PEXShared.Data.FlightItem flt1, PEXShared.Data.FlightItem flt2)
        {
            int rc = 0;

            // rc stays 0 only when the primary key and both tie-breakers are equal.
            switch (Sort)
            {
                case FlightResultsListHandler.SortOrder.Duration:
                    rc = flt1.Duration.CompareTo(flt2.Duration);
                    if (rc == 0)
                    {
                        rc = flt1.CarrierName.CompareTo(flt2.CarrierName);
                    }
                    if (rc == 0)
                    {
                        rc = flt1.DepartureDateTime.CompareTo(flt2.DepartureDateTime);
                    }
                    break;
                case FlightResultsListHandler.SortOrder.Airline:
                    rc = flt1.CarrierName.CompareTo(flt2.CarrierName);
                    if (rc == 0)
                    {
                        rc = flt1.Duration.CompareTo(flt2.Duration);
                    }
                    if (rc == 0)
                    {
                        rc = flt1.DepartureDateTime.CompareTo(flt2.DepartureDateTime);
                    }
                    break;
                case FlightResultsListHandler.SortOrder.DepartureTime:
                    rc = flt1.DepartureDateTime.CompareTo(flt2.DepartureDateTime);
                    if (rc == 0)
                    {
                        rc = flt1.Duration.CompareTo(flt2.Duration);
                    }
                    if (rc == 0)
                    {
                        rc = flt1.CarrierName.CompareTo(flt2.CarrierName);
                    }
                    break;
                case FlightResultsListHandler.SortOrder.ArrivalTime:
                    rc = flt1.ArrivalDateTime.CompareTo(flt2.ArrivalDateTime);
                    if (rc == 0)
                    {
                        rc = flt1.Duration.CompareTo(flt2.Duration);
                    }
                    if (rc == 0)
                    {
                        rc = flt1.CarrierName.CompareTo(flt2.CarrierName);
                    }
                    break;
                case FlightResultsListHandler.SortOrder.Stops:
                    rc = flt1.StopCount.CompareTo(flt2.StopCount);
                    if (rc == 0)
                    {
                        rc = flt1.Duration.CompareTo(flt2.Duration);
                    }
                    if (rc == 0)
                    {
                        rc = flt1.DepartureDateTime.CompareTo(flt2.DepartureDateTime);
                    }
                    break;
            }

            return rc;
        }

        /// <summary>
        /// Builds "departure - arrival", showing Travel.Data.Strings.NotAvailableAbbr for any time
        /// equal to DateTime.MinValue.
        /// </summary>
        protected string FormatTimes(FlightItem res)
        {
            StringBuilder sb = new StringBuilder();

            if (res.DepartureDateTime != DateTime.MinValue)
            {
                sb.Append(res.DepartureDateTime.ToShortTimeString());
            }
            else
            {
                sb.Append(Travel.Data.Strings.NotAvailableAbbr);
            }
            sb.Append(" - ");

            if (res.ArrivalDateTime != DateTime.MinValue)
            {
                sb.Append(res.ArrivalDateTime.ToShortTimeString());
            }
            else
            {
                sb.Append(Travel.Data.Strings.NotAvailableAbbr);
            }
            // Adds a day offset when arrival lands on a calendar day 1 to 3 days away, e.g. 22:00
            // departing and 06:00 arriving the next day shows "(+1)".
            TimeSpan ts = res.ArrivalDateTime.Date.Subtract(res.DepartureDateTime.Date);
            // Gaps over three days get no suffix. This also covers the case where one side is
            // DateTime.MinValue and the day difference runs into the thousands.
            if (Math.Abs(ts.Days) > 0 && Math.Abs(ts.Days) <= 3)
            {
                // A negative span means the arrival date is earlier than the departure date, which
                // shows as, for example, "(-1)".
                if (ts.Ticks < 0)
                {
                    sb.Append("(-");
                }
                else
                {
                    sb.Append("(+");
                }
                sb.Append(Math.Abs(ts.Days));
                sb.Append(")");
            }

            return sb.ToString();
        }
        public override object GetSelectedItem()
        {
            // Returns the flight at the current index in Data's present order, and that order
            // changes whenever Sort is set.
            return Data[_Index];
        }
        public override int GetNumItems()
        {
            if (Data == null)
            {
                return 0;
            }
            return Data.Count;
        }
        public override int GetItemSize(int ndx)
        {
            // With a FontNormalHeight of 13 and a border of 2, this gives 2*13+4 = 30, or 43 with
            // three lines.
            int iLines = 2;
            if (Configuration.SupportsSmartphoneOrientation)
            {
                iLines = 3;
            }

            return iLines * Constants.FontNormalHeight + (2 * iBorderSize);
        }

        /// <summary>
        /// Scaled once when the handler is created, and used for the top padding and the height
        /// padding.
        /// </summary>
        protected int iBorderSize = Configuration.ScaleY(2);

        protected override void OnDrawItem(Graphics g, Rectangle rc, int ndx, int OrigNdx)
        {
            // Returns early for an index past the end of Data, so nothing is drawn for that row.
            if (ndx >= Data.Count)
            {
                return;
            }

            StringFormat sf = new StringFormat();
            // rcWhole keeps the untouched row bounds for the separator, because rc below is inset
            // and moved down.
            Rectangle rcWhole = rc;

            sf.Alignment = StringAlignment.Far;
            sf.FormatFlags = StringFormatFlags.NoWrap;

            // Insets the text 2 scaled units on each side and moves it down by the border.
            rc.Inflate(-Configuration.ScaleX(2), 0);
            rc.Y += iBorderSize;
            g.DrawString(Data[ndx].AirportCodes, Constants.FontBold, Constants.BlackBrush, rc);

            // Three-line layout: airport codes, then carrier, then the times with the duration in
            // parentheses.
            if (Configuration.SupportsSmartphoneOrientation == true)
            {
                rc.Y += Constants.FontNormalHeight;

                g.DrawString(Data[ndx].CarrierName, Constants.FontBold, Constants.BlackBrush, rc);

                rc.Y += Constants.FontNormalHeight;
                g.DrawString(string.Format("{0} ({1})", 
                    FormatTimes(Data[ndx]),
                    PEXShared.Data.FlightItem.FormatDuration(Data[ndx].Duration)),
                    Constants.FontNormal, Constants.BlackBrush, rc);
            }
            else
            {
                // Two-line layout: the carrier goes on the first line to the right of the codes.
                // Its rectangle starts after the measured width of the codes plus the border.
                SizeF mszf = g.MeasureString(Data[ndx].AirportCodes, Constants.FontBold);
                Rectangle rcName = rc;
                rcName.X += (int)mszf.Width + iBorderSize;
                rcName.Width -= (int)mszf.Width + iBorderSize;

                mszf = g.MeasureString(Data[ndx].CarrierName, Constants.FontBold);
                StringFormat sfname;
                // A carrier name wider than its space is drawn left-aligned on one line, from the
                // start of the name. A name that fits uses sf and is right-aligned.
                if (mszf.Width > rcName.Width)
                {
                    sfname = new StringFormat(StringFormatFlags.NoWrap);
                }
                else
                {
                    sfname = sf;
                }

                g.DrawString(Data[ndx].CarrierName, Constants.FontBold, Constants.BlackBrush, rcName, sfname);

                rc.Y += Constants.FontNormalHeight;

                // The second line shows the times on the left and the duration right-aligned
                // through sf.
                g.DrawString(FormatTimes(Data[ndx]), Constants.FontNormal, Constants.BlackBrush, rc);
                g.DrawString(PEXShared.Data.FlightItem.FormatDuration(Data[ndx].Duration), Constants.FontNormal, Constants.BlackBrush, rc, sf);
            }
            g.DrawLine(PEXShared.Miscellaneous.Constants.SeparatorLinePen, 0, rcWhole.Bottom - 1, rcWhole.Right, rcWhole.Bottom - 1);
        }
    }
}
