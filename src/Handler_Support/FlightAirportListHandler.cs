/*
 * Presents a list of airports, each drawn as "Name (Code)" in bold. Whichever of the departure or
 * arrival list is non-empty supplies the rows, and the departure list wins when both are.
 * Assigning either list measures its entries so that every row gets the height of the tallest
 * wrapped name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PEXShared.Data;
using PEXShared.Handler_Support;
using PEXShared.Miscellaneous;

namespace Travel.Handler_Support {
   class FlightAirportListHandler : BaseListHandler {
      /// <summary>
      /// Largest wrapped line count seen so far; it is kept across assignments to either list.
      /// </summary>
      protected int MaxItemLines;

      private List<AirportItem> _FromAirports;

      public List<AirportItem> FromAirports {
         get { return _FromAirports; }
         set {
            _FromAirports = value;
            // A throwaway control supplies a Graphics object, which is needed to measure text
            // before anything is drawn.
            using (Control c = new Control()) {
               Graphics g = c.CreateGraphics();
               foreach (AirportItem af in _FromAirports) {
                  // Wrap width is the primary screen width less ScaleY(8).
                  int lines = Utility.CalcLinesRequiredForString(g, Constants.FontBold, String.Format("{0} ({1})", af.Name, af.Code), (Screen.PrimaryScreen.Bounds.Width - Configuration.ScaleY(8)));
                  MaxItemLines = Math.Max(MaxItemLines, lines);
               }
               // For example, with entries needing 1, 2 and 1 lines, every row becomes 2 ×
               // FontBoldHeight + ScaleY(4).
               _ItemSize = Constants.FontBoldHeight * MaxItemLines + Configuration.ScaleY(4);
               g.Dispose();
            }
         }
      }

      private List<AirportItem> _ToAirports;

      public List<AirportItem> ToAirports {
         get { return _ToAirports; }
         set {
            _ToAirports = value;
            using (Control c = new Control()) {
               Graphics g = c.CreateGraphics();
               foreach (AirportItem af in _ToAirports) {
                  int lines = Utility.CalcLinesRequiredForString(g, Constants.FontBold, String.Format("{0} ({1})", af.Name, af.Code), (Screen.PrimaryScreen.Bounds.Width - Configuration.ScaleY(8)));
                  MaxItemLines = Math.Max(MaxItemLines, lines);
               }
               _ItemSize = Constants.FontBoldHeight * MaxItemLines + Configuration.ScaleY(4);
               g.Dispose();
            }
         }
      }

      public Forms.MainForm.ViewTypes NextView = Forms.MainForm.ViewTypes.PageOne;

      public FlightAirportListHandler() {
         // Default height for a single normal-font line, used until a list is assigned.
         _ItemSize = Constants.FontNormalHeight + Configuration.ScaleY(4);
      }

      public override string ToString() {
         return "FlightAirportListHandler";
      }

      public override object GetSelectedItem() {
         // Also returns null when neither list has entries, because the count is then 0.
         if (_Index < 0 || _Index >= GetNumItems()) {
            return null;
         }
         // Uses the same list choice as GetNumItems and OnDrawItem, so the index refers to the
         // rows shown.
         if (FromAirports != null && FromAirports.Count > 0) {
            return FromAirports[_Index];
         }
         return ToAirports[_Index];
      }

      public override int GetNumItems() {
         if (FromAirports != null && FromAirports.Count > 0) {
            return FromAirports.Count;
         }
         if (ToAirports != null) {
            return ToAirports.Count;
         }
         return 0;
      }

      protected override void OnDrawItem(Graphics g, Rectangle rc, int ndx, int OrigNdx) {
         if (ndx >= GetNumItems()) {
            return;
         }
         AirportItem af = null;
         if (FromAirports != null && FromAirports.Count > 0) {
            af = FromAirports[ndx];
         } else if (ToAirports != null) {
            af = ToAirports[ndx];
         }
         if (af == null) {
            return;
         }
         // Insets the text horizontally; DrawString wraps it within the row rectangle.
         rc.Inflate(-Configuration.ScaleX(2), 0);
         g.DrawString(String.Format("{0} ({1})", af.Name, af.Code), Constants.FontBold, Constants.BlackBrush, rc);
      }
   }
}
