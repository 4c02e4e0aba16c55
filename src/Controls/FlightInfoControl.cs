/*
 * Shows one leg of a FlightItem at a time in a scrollable, double-buffered control, and lets the
 * arrows and the ISupportTabbing left/right moves step between legs. Assigning Flight picks a
 * starting leg from the current time. OnPaint then lays out the header, carrier, times and route,
 * plus the leg's FlightStatus when ShowStatus is set, and stores the arrow hit rectangles that
 * OnMouseUp reads later. With status shown, UpdateStatus either repaints or raises
 * FlightStatusRequested for the current leg. Each paint also resizes a hidden panel to the drawn
 * height so the AutoScroll range follows the content.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

using PEXShared.Interfaces;
using PEXShared.Data;
using Miscellaneous = PEXShared.Miscellaneous;

namespace Travel.Controls
{
	
	public class FlightInfoControl: UserControl, ISupportTabbing
	{
		#region Public Events
		
		/// <summary>
		/// Raised by UpdateStatus with the current FlightLeg as the second argument when that leg's
		/// status has to be fetched.
		/// </summary>
		public event FlightStatusRequested FlightStatusRequested;
		
		#endregion

		#region Protected Overrides and Member Variables

		protected virtual void OnFlightStatusRequested(object leg)
		{
			// The null check covers the case where nothing has subscribed to the event.
			if (FlightStatusRequested != null)
				FlightStatusRequested(this, leg);
		}

		#endregion

		#region Public Members

		/// <summary>
		/// Zero-based index into Flight.Legs for the leg being shown. Every paint and move reads
		/// Flight.Legs[Leg], so it must stay within 0..Count-1.
		/// </summary>
		public int Leg;
		/// <summary>
		/// Chooses between the status section and the SelectStatusMsg hint in OnPaint. It also
		/// makes leg changes go through UpdateStatus instead of a plain Invalidate.
		/// </summary>
		public bool ShowStatus;
		/// <summary>
		/// Hit areas recalculated on every paint by PaintArrows. They are empty when that arrow is
		/// hidden, so a click there matches nothing.
		/// </summary>
		protected Rectangle rcLeftArrow;
		protected Rectangle rcRightArrow;
		private FlightItem flight;
		
		/// <summary>
		/// Must be set, with at least one leg, before the control paints or moves. Painting and
		/// moving index Flight.Legs[Leg] without checking for null.
		/// </summary>
		public FlightItem Flight
		{
			get { return flight; }
			set
			{
				flight = value;
				
				// Scrolls back to the top so a new flight does not open partway down.
				AutoScrollPosition = new Point(0, 0);
				Leg = 0;
				DateTime now = DateTime.Now;
				// Chooses the starting leg from the clock. If the whole trip has arrived, the last
				// leg is shown. If the trip is under way, the first leg not yet arrived is shown.
				// Otherwise leg 0 is shown. Example: three legs, now between leg 0's arrival and
				// leg 1's arrival, gives Leg = 1.
				if (flight.ArrivalDateTime < now)
					Leg = (flight.Legs.Count - 1);
				else if (flight.DepartureDateTime < now)
				{
					for (int i = 0; i < flight.Legs.Count; ++i)
					{
						if (flight.Legs[i].ArrivalDateTime > now)
						{
							Leg = i;
							break;
						}
					}
				}
			}
		}

		#endregion

		#region Private Members

		/// <summary>
		/// A 1-pixel-wide child at the origin. OnPaint sets its height to the content height, and
		/// AutoScroll takes its scroll range from the bounds of child controls.
		/// </summary>
		private Panel hiddenPanel = new Panel();
		private Miscellaneous.DBGraphics memGraphics = new Miscellaneous.DBGraphics();
		/// <summary>
		/// Border and arrow sizes, computed once through the Configuration scaling helpers and
		/// reused by all layout code.
		/// </summary>
		private int iBorderX = Miscellaneous.Configuration.ScaleX(4);
		private int iBorderY = Miscellaneous.Configuration.ScaleY(1);
		private int iArrowSize = Miscellaneous.Configuration.ScaleY(16);

		#endregion

		#region Construction and Destruction

		public FlightInfoControl()
		{
			InitializeComponent();

			this.hiddenPanel.Location = new Point(0, 0);
			this.hiddenPanel.Size = new Size(1, 1);
			this.Controls.Add(this.hiddenPanel);

			this.AutoScroll = true;
			this.AutoScrollPosition = new Point(0, 0);

		}

		/// <summary>
		/// memGraphics is released whatever the value of disposing and then nulled, so a second
		/// Dispose call skips it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (memGraphics != null)
			{
				memGraphics.Dispose();
				memGraphics = null;
			}
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		#endregion

		#region Painting and mouse handling

		/// <summary>
		/// Only a release inside a visible arrow changes the leg. Any other click returns before
		/// the repaint.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			if (rcLeftArrow.Contains(e.X, e.Y))
			{
				if (Leg > 0)
					Leg--;
			}
			else if (rcRightArrow.Contains(e.X, e.Y))
			{
				if (Leg < (Flight.Legs.Count - 1))
					Leg++;
			}
			else
				return;

			// With status shown, UpdateStatus decides between a repaint and a status request for
			// the new leg.
			if (ShowStatus)
				UpdateStatus(false); // update on update:)
			else
				Invalidate();
		}

		/// <summary>
		/// Left empty on purpose, because OnPaint fills the whole client area white itself.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// When double buffering is available, drawing goes to the off-screen surface and
			// Render copies it to the screen at the end.
			memGraphics.CreateDoubleBuffer(e.Graphics, ClientRectangle.Width, ClientRectangle.Height);

			Graphics g = e.Graphics;
			if (memGraphics.CanDoubleBuffer())
				g = memGraphics.g;

			g.FillRectangle(Miscellaneous.Constants.WhiteBrush, 0, 0, ClientRectangle.Width, ClientRectangle.Height);

			// AutoScrollPosition.Y is zero or negative once scrolled, so adding it shifts all
			// content up. Example: scrolled 40 pixels gives a start of iBorderY - 40.
			int iY = iBorderY + AutoScrollPosition.Y;

			PaintArrows(g, iY);

			iY += PaintHeader(g, iY) + iBorderY;

			FlightLeg flightLeg = Flight.Legs[Leg];

			StringFormat centered = new StringFormat();
			centered.Alignment = StringAlignment.Center;
			StringFormat aligned = new StringFormat();
			aligned.Alignment = StringAlignment.Near;
			StringFormat alignedEnd = new StringFormat();
			alignedEnd.Alignment = StringAlignment.Far;

			int iYIncrement = Miscellaneous.Constants.FontNormalHeight;
			Rectangle rect = ClientRectangle;
			rect.X += iBorderX;
			rect.Width -= (iBorderX * 2);
			rect.Y = iY;

			string str;
			string carrier, equip;
			carrier = flightLeg.CarrierName;
			equip = flightLeg.EquipmentType;
			// Equipment reported in the status overrides the scheduled type only when status is
			// shown and non-empty.
			if (ShowStatus && (flightLeg.Status != null) && (flightLeg.Status.Equipment != String.Empty))
				equip = flightLeg.Status.Equipment;

			SizeF carrierSize = g.MeasureString(carrier, Miscellaneous.Constants.FontNormal);
			SizeF equipSize = g.MeasureString(equip, Miscellaneous.Constants.FontItalic);
			equipSize.Width += iBorderX;
			// Carrier and equipment share one centred line if both widths plus a border gap fit.
			// Otherwise each gets its own centred line. Example: width 232, carrier 120, equipment
			// 80+4 gives 208, which fits; iX = (232-208)/2 = 12 and iEquipX = 12+120+4 = 136.
			if ((carrierSize.Width + equipSize.Width + iBorderX) > rect.Width)
			{
				g.DrawString(carrier, Miscellaneous.Constants.FontNormal, Miscellaneous.Constants.BlackBrush, rect, centered);
				iY += iYIncrement + iBorderY;
				rect.Y = iY;
				g.DrawString(equip, Miscellaneous.Constants.FontItalic, Miscellaneous.Constants.BlackBrush, rect, centered);
			}
			else
			{
				int iX = (rect.Width - (int) (carrierSize.Width + equipSize.Width + iBorderX)) / 2;
				int iEquipX = iX + (int)carrierSize.Width + iBorderX;
				g.DrawString(carrier, Miscellaneous.Constants.FontNormal, Miscellaneous.Constants.BlackBrush, new Rectangle(iX, rect.Top, (int) carrierSize.Width, rect.Height), aligned);
				g.DrawString(equip, Miscellaneous.Constants.FontItalic, Miscellaneous.Constants.BlackBrush, new Rectangle(iEquipX, rect.Top, (int) equipSize.Width, rect.Height), aligned);
			}

			iY += iYIncrement + iBorderY;
			rect.Y = iY;


			DateTime arrivalTime = flightLeg.ArrivalDateTime;
			// The landed-or-duration choice tests the whole flight's arrival, not this leg's. The
			// actual arrival from the status replaces the scheduled time when one is known.
			if(Flight.ArrivalDateTime < DateTime.Now)
			{
				if (flightLeg.Status != null && flightLeg.Status.ArrivalActual != DateTime.MinValue)
				{
					arrivalTime = flightLeg.Status.ArrivalActual;
				}
				str = string.Format(Data.Strings.LandedAtFormat, arrivalTime);
			}
			else
			{
				str = string.Format(Data.Strings.TotalFlightTimeFormat, FlightItem.FormatDuration(flightLeg.Duration));
			}
			g.DrawString(str, Miscellaneous.Constants.FontBold, Miscellaneous.Constants.BlackBrush, rect, centered);

			iY += iYIncrement + iBorderY;
			rect.Y = iY;

			str = string.Format("{0:d}", flightLeg.Date);
			g.DrawString(str, Miscellaneous.Constants.FontNormal, Miscellaneous.Constants.BlackBrush, rect, centered);

			iY += iYIncrement + iBorderY;
			iY += iYIncrement / 2;
			rect.Y = iY;

			g.DrawString(SharedStrings.From, Miscellaneous.Constants.FontBold, Miscellaneous.Constants.BlackBrush, rect, aligned);
			g.DrawString(SharedStrings.To, Miscellaneous.Constants.FontBold, Miscellaneous.Constants.BlackBrush, rect, alignedEnd);

			iY += iYIncrement + iBorderY;
			rect.Y = iY;

			carrier = string.Format("{0} ({1})", flightLeg.DepartureCity, flightLeg.DepartureAirportCode);
			equip = string.Format("{0} ({1})", flightLeg.ArrivalCity, flightLeg.ArrivalAirportCode);

			carrierSize = g.MeasureString(carrier, Miscellaneous.Constants.FontNormal);
			equipSize = g.MeasureString(equip, Miscellaneous.Constants.FontNormal);
			// Shaded route row with departure on the left and arrival on the right. If the two
			// texts together are as wide as the row, the arrival moves to a second shaded row
			// below.
			g.FillRectangle(Miscellaneous.Constants.InactiveShadingBrush, new Rectangle(rect.Left, iY, rect.Width, iYIncrement + iBorderY));
			g.DrawString(carrier, Miscellaneous.Constants.FontNormal, Miscellaneous.Constants.BlackBrush, rect, aligned);
			if ((carrierSize.Width + equipSize.Width) >= rect.Width)
			{
				iY += iYIncrement + iBorderY;
				g.FillRectangle(Miscellaneous.Constants.InactiveShadingBrush, new Rectangle(rect.Left, iY, rect.Width, iYIncrement + iBorderY));
				rect.Y = iY;
			}
			g.DrawString(equip, Miscellaneous.Constants.FontNormal, Miscellaneous.Constants.BlackBrush, rect, alignedEnd);

			iY += iYIncrement + iBorderY;
			rect.Y = iY;

			str = string.Format("{0:t}", flightLeg.DepartureDateTime);
			g.DrawString(str, Miscellaneous.Constants.FontNormal, Miscellaneous.Constants.BlackBrush, rect, aligned);
			// Marks an arrival on another calendar day with a signed day offset, counted between
			// the two dates. Example: 22:00 to 06:10 next day gives "+1d".
			if (flightLeg.DepartureDateTime.DayOfYear != flightLeg.ArrivalDateTime.DayOfYear)
			{
				TimeSpan span = flightLeg.ArrivalDateTime.Date - flightLeg.DepartureDateTime.Date;
				int iDays = span.Days;
				str = string.Format("{0:t} ({1}{2}d)", 	flightLeg.ArrivalDateTime, (iDays < 0) ? "-" : "+", Math.Abs(iDays));
			}
			else
				str = string.Format("{0:t}", flightLeg.ArrivalDateTime);
			g.DrawString(str, Miscellaneous.Constants.FontNormal, Miscellaneous.Constants.BlackBrush, rect, alignedEnd);

			iY += iYIncrement + iBorderY;

			if (ShowStatus)
			{
				// A leg without status gets an empty FlightStatus so the fields below can be read.
				// The leg keeps it afterwards, so a later UpdateStatus(false) for this leg only
				// repaints.
				if (flightLeg.Status == null)
					flightLeg.Status = new FlightStatus();

				rect.Y = iY;
				g.FillRectangle(Miscellaneous.Constants.InactiveShadingBrush, new Rectangle(rect.Left, iY, rect.Width, iYIncrement + iBorderY));

				str = flightLeg.Status.DepartStatusMsg;
				Brush brush = Miscellaneous.Constants.GreenBrush;
				// The status message is drawn red for Delayed or Cancelled (compared ignoring
				// case) and green otherwise.
				if (str.Equals(Data.Strings.Delayed, StringComparison.OrdinalIgnoreCase) ||
					str.Equals(Data.Strings.Cancelled, StringComparison.OrdinalIgnoreCase))
				{
					brush = Miscellaneous.Constants.RedBrush;
				}

				if (flightLeg.Status.DepartActual != DateTime.MinValue)
				{
					// With no message but both actual and scheduled times, the message comes from
					// their difference: under one minute either way is OnTime, later is Delayed
					// (red), earlier is Early. Example: scheduled 10:00, actual 10:25 gives "10:25
					// (Delayed)" in the short time format.
					if (str == string.Empty && (flightLeg.Status.DepartScheduled != DateTime.MinValue))
					{
						TimeSpan span = flightLeg.Status.DepartActual.Subtract(flightLeg.Status.DepartScheduled);
						if (Math.Abs(span.TotalMinutes) < 1)
							str = Data.Strings.OnTime;
						else if (span.Ticks > 0)
						{
							brush = Miscellaneous.Constants.RedBrush;
							str = Data.Strings.Delayed;
						}
						else
							str = Data.Strings.Early;
					}
					if (str == String.Empty)
						str = string.Format("{0:t}", flightLeg.Status.DepartActual);
					else
						str = string.Format("{0:t} ({1})", flightLeg.Status.DepartActual, str);
				}
				Rectangle rectDepart = rect;
				rectDepart.Width = rect.Width / 2;
				rectDepart.Height = Miscellaneous.Constants.FontNormalHeight;

				// The departure status wraps inside the left half. The returned value is treated
				// as the bottom Y of that text when the next row is placed.
				int iYDepartStatusFinal = Miscellaneous.Utility.WrapString(g, str, rectDepart, brush);

				str = flightLeg.Status.ArrivalStatusMsg;
				brush = Miscellaneous.Constants.GreenBrush;
				if (str.Equals(Data.Strings.Delayed, StringComparison.OrdinalIgnoreCase) ||
					str.Equals(Data.Strings.Cancelled, StringComparison.OrdinalIgnoreCase))
				{
					brush = Miscellaneous.Constants.RedBrush;
				}

				if (flightLeg.Status.ArrivalActual != DateTime.MinValue)
				{
					if (str == string.Empty && (flightLeg.Status.ArrivalScheduled != DateTime.MinValue))
					{
						TimeSpan span = flightLeg.Status.ArrivalActual.Subtract(flightLeg.Status.ArrivalScheduled);
						if (Math.Abs(span.TotalMinutes) < 1)
							str = Data.Strings.OnTime;
						else if (span.Ticks > 0)
						{
							brush = Miscellaneous.Constants.RedBrush;
							str = Data.Strings.Delayed;
						}
						else
							str = Data.Strings.Early;
					}
					if (str == String.Empty)
						str = string.Format("{0:t}", flightLeg.Status.ArrivalActual);
					else
						str = string.Format("{0:t} ({1})", flightLeg.Status.ArrivalActual, str);
				}
				Rectangle rectArrival = rect;
				rectArrival.Width = rect.Width / 2;
				rectArrival.Height = Miscellaneous.Constants.FontNormalHeight;
				rectArrival.X = rect.X + rectArrival.Width;

				// The arrival status is split into lines that fit the right half. Each line is
				// drawn right-aligned, moving down one font height per line.
				List<string> segments = Miscellaneous.Utility.SegmentStringAcrossLines(g, Miscellaneous.Constants.FontNormal, str, rectArrival.Width);
				foreach (string segment in segments)
				{
					g.DrawString(segment, Miscellaneous.Constants.FontNormal, brush, rectArrival, alignedEnd);
					rectArrival.Y += Miscellaneous.Constants.FontNormalHeight;
				}

				// The next row starts below whichever half ran longer.
				iY = Math.Max(iYDepartStatusFinal, rectArrival.Y) + iBorderY;

				rect.Y = iY;


				if (flightLeg.Status.DepartTerminal != String.Empty)
				{
					str = string.Format(Data.Strings.TerminalFormat, flightLeg.Status.DepartTerminal);
					g.DrawString(str, Miscellaneous.Constants.FontNormal, Miscellaneous.Constants.BlackBrush, rect, aligned);
				}

				if (flightLeg.Status.ArrivalTerminal != String.Empty)
				{
					str = string.Format(Data.Strings.TerminalFormat, flightLeg.Status.ArrivalTerminal);
					g.DrawString(str, Miscellaneous.Constants.FontNormal, Miscellaneous.Constants.BlackBrush, rect, alignedEnd);
				}

				iY += iYIncrement + iBorderY;

				// The gate row, with its shading, appears only if at least one gate is known. The
				// terminal row above always takes up space.
				if ((flightLeg.Status.DepartGate != string.Empty) || (flightLeg.Status.ArrivalGate != string.Empty))
				{
					rect.Y = iY;
					g.FillRectangle(Miscellaneous.Constants.InactiveShadingBrush, new Rectangle(rect.Left, iY, rect.Width, iYIncrement + iBorderY));
					if (flightLeg.Status.DepartGate != String.Empty)
					{
						str = string.Format(Data.Strings.GateFormat, flightLeg.Status.DepartGate);
						g.DrawString(str, Miscellaneous.Constants.FontNormal, Miscellaneous.Constants.BlackBrush, rect, aligned);
					}
					if (flightLeg.Status.ArrivalGate != string.Empty)
					{
						str = string.Format(Data.Strings.GateFormat, flightLeg.Status.ArrivalGate);
						g.DrawString(str, Miscellaneous.Constants.FontNormal, Miscellaneous.Constants.BlackBrush, rect, alignedEnd);
					}

					iY += iYIncrement + iBorderY;
				}

				rect.Y = iY;
				if (flightLeg.Status.BaggageClaim != String.Empty)
				{
					str = Data.Strings.Baggage + flightLeg.Status.BaggageClaim;
					g.DrawString(str, Miscellaneous.Constants.FontNormal, Miscellaneous.Constants.BlackBrush, rect, alignedEnd);
				}

				// The baggage row takes its height even when there is no claim text.
				iY += iYIncrement + iBorderY;
			}
			else
			{
				iY += (iYIncrement / 2);
				rect.Y = iY;
				g.DrawString(Data.Strings.SelectStatusMsg, Miscellaneous.Constants.FontItalic, Miscellaneous.Constants.BlackBrush, rect, centered);
				iY += iYIncrement + iBorderY;
			}

			// Subtracting the scroll offset turns the end position back into the full content
			// height. Example: AutoScrollPosition.Y = -40 with iY = 260 gives a panel height of
			// 300.
			hiddenPanel.Size = new Size(1, iY - AutoScrollPosition.Y);

			if (memGraphics.CanDoubleBuffer())
				memGraphics.Render(e.Graphics);
		}

		/// <summary>
		/// Draws a left-pointing triangle only when an earlier leg exists, and a right-pointing one
		/// only when a later leg exists. Hidden arrows get empty rectangles so clicks miss them.
		/// Example: border 4, size 16 at y 1 gives left-arrow points (20,1), (4,9), (20,17).
		/// </summary>
		private void PaintArrows(Graphics g, int iY)
		{
			if (Leg > 0)
			{
				rcLeftArrow.X = this.ClientRectangle.Left + iBorderX;
				rcLeftArrow.Y = iY;
				rcLeftArrow.Width = iArrowSize;
				rcLeftArrow.Height = iArrowSize;

				Point[] points = new Point[3];
				points[0] = new Point(rcLeftArrow.Right, rcLeftArrow.Top);
				points[1] = new Point(rcLeftArrow.Left, ((rcLeftArrow.Bottom - rcLeftArrow.Top) / 2) + rcLeftArrow.Top);
				points[2] = new Point(rcLeftArrow.Right, rcLeftArrow.Bottom);
				g.FillPolygon(Miscellaneous.Constants.BlackBrush, points);
			}
			else
				rcLeftArrow = new Rectangle();

			if (Leg < (Flight.Legs.Count - 1))
			{
				rcRightArrow.X = this.ClientRectangle.Right - (iBorderX + iArrowSize);
				rcRightArrow.Y = iY;
				rcRightArrow.Width = iArrowSize;
				rcRightArrow.Height = iArrowSize;

				Point[] points = new Point[3];
				points[0] = new Point(rcRightArrow.Left, rcRightArrow.Top);
				points[1] = new Point(rcRightArrow.Right, ((rcRightArrow.Bottom - rcRightArrow.Top) / 2) + rcRightArrow.Top);
				points[2] = new Point(rcRightArrow.Left, rcRightArrow.Bottom);
				g.FillPolygon(Miscellaneous.Constants.BlackBrush, points);
			}
			else
				rcRightArrow = new Rectangle();
		}

		/// <summary>
		/// Draws the status image, carrier code with flight number, and the leg counter as one
		/// group centred horizontally. It returns the row height, which is the largest of the
		/// image, arrow and both text heights. The leg counter is one-based: Leg 1 of 3 legs is
		/// formatted with 2 and 3.
		/// </summary>
		private int PaintHeader(Graphics g, int iY)
		{
			// The image is loaded again on every paint.
			Image imgFlightStatus = Miscellaneous.Utility.LoadImage("ExpressResources.Travel.flight-status.png");

			string carrierString = Flight.Legs[Leg].CarrierCode + Flight.Legs[Leg].FlightNumber;
			string legString = string.Format(Data.Strings.legFormat, Leg+1, Flight.Legs.Count);

			int iMaxHeight = Math.Max(imgFlightStatus.Height, iArrowSize);
			int iWantWidth = imgFlightStatus.Width + (iBorderX * 2);

			SizeF carrierSize = g.MeasureString(carrierString, Miscellaneous.Constants.FontTallBold);
			if (carrierSize.Height > iMaxHeight)
				iMaxHeight = (int) carrierSize.Height;

			iWantWidth += (int) carrierSize.Width;


			SizeF legSize = g.MeasureString(legString, Miscellaneous.Constants.FontNormal);
			if (legSize.Height > iMaxHeight)
				iMaxHeight = (int) legSize.Height;

			iWantWidth += (int) legSize.Width;

			// The group width is capped to the client width less four borders and two arrow
			// widths.
			int iWidth = ClientRectangle.Width - (iBorderX * 4);
			iWidth -= (iArrowSize) * 2;
			if (iWantWidth > iWidth)
				iWantWidth = iWidth;


			int iX = ClientRectangle.Left + ((ClientRectangle.Width - iWantWidth) / 2);
			g.DrawImage(imgFlightStatus, iX, iY);
			iX += imgFlightStatus.Width + iBorderX;
			// Each text is centred vertically in the row. Example: row height 20 with text height
			// 14 draws it 3 pixels down.
			g.DrawString(carrierString, Miscellaneous.Constants.FontTallBold, Miscellaneous.Constants.BlackBrush, iX, iY + (int)(iMaxHeight - carrierSize.Height)/2);
			iX += (int) carrierSize.Width + iBorderX;
			g.DrawString(legString, Miscellaneous.Constants.FontNormal, Miscellaneous.Constants.BlackBrush, iX, iY + (int)(iMaxHeight - legSize.Height)/2);
			return iMaxHeight;
		}


		#endregion

		#region Misc methods

		/// <summary>
		/// Repaints when a status is already held and no refresh is forced. Otherwise it raises
		/// FlightStatusRequested with the current leg.
		/// </summary>
		public void UpdateStatus(bool ForceUpdate)
		{
			if ((!ForceUpdate) && (Flight.Legs[Leg].Status != null))
				Invalidate();
			else
				OnFlightStatusRequested(Flight.Legs[Leg]);
		}

		#endregion

		#region ISupportTabbing methods

		/// <summary>
		/// Scrolls down one client height less a pixel. It returns true only if the position really
		/// changed, because WinForms clamps the position at the end of the content. Example:
		/// content shorter than the view leaves the position at 0 and returns false.
		/// </summary>
		public bool MoveDown()
		{
			int iExistY = AutoScrollPosition.Y;
			int iCYScroll = Math.Abs(AutoScrollPosition.Y);
			iCYScroll += ClientRectangle.Height - 1;
			AutoScrollPosition = new Point(AutoScrollPosition.X, iCYScroll);

			if (AutoScrollPosition.Y != iExistY)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Scrolls up one client height plus a pixel, and WinForms clamps values past the top. It
		/// returns true whenever it was not already at the top.
		/// </summary>
		public bool MoveUp()
		{
			if (AutoScrollPosition.Y != 0)
			{
				int iCYScroll = Math.Abs(AutoScrollPosition.Y);
				iCYScroll -= ClientRectangle.Height + 1;
				AutoScrollPosition = new Point(AutoScrollPosition.X, iCYScroll);

				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Same leg stepping as a click on the arrows. It returns false at the first leg (or the
		/// last, for MoveRight) and changes nothing.
		/// </summary>
		public bool MoveLeft(bool bRocker)
		{
			if (Leg > 0)
			{
				Leg--;
				if (ShowStatus)
					UpdateStatus(false);
				else
					Invalidate();
				return true;
			}
			else
				return false;
		}

		public bool MoveRight(bool bRocker)
		{
			if (Leg < (Flight.Legs.Count - 1))
			{
				Leg++;
				if (ShowStatus)
					UpdateStatus(false);
				else
					Invalidate();
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Action and HandleKey report nothing handled, and both focus calls always accept.
		/// </summary>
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
		public bool HandleKey(KeyEventArgs e)
		{
			return false;
		}

		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components;
		
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// FlightInfoControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Location = new System.Drawing.Point(0, 26);
			this.Name = "FlightInfoControl";
			this.Size = new System.Drawing.Size(240, 218);
			this.ResumeLayout(false);

		}
		
		#endregion
	}
}
