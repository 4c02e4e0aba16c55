/*
 * Requests full details and images for one hotel and writes the reply back into the same
 * HotelItem. ConstructURL sends the hotel's ID with the wanted image size and format, so Hotel,
 * ImageSize and ImageFormat must be set first. ProcessResponse checks the leading token and
 * overwrites the hotel's summary fields. It then replaces Details with a new HotelDetailItem
 * filled from a fixed run of yes/no flags and reads a counted list of length-prefixed images.
 */
using System;
using System.Text;
using System.Drawing;

using PEXShared.Server;
using PEXShared.Data;
using PEXShared.Miscellaneous;

namespace Travel.Server
{
	public class HotelDetailsProxyServer : ProxyServerBase
	{
		public HotelItem Hotel;
		public Size ImageSize;
		/// <summary>
		/// Member names are sent as written through ToString, so renaming one changes the imf value
		/// in the request.
		/// </summary>
		public enum Format
		{
			png,
			jpeg,
			jpg
		};
		public Format ImageFormat;

		public HotelDetailsProxyServer()
		{
			delimiter=@"!@~";
			BaseURL=@"/jexpress/express/";
			BasePage=@"hotels?";
		}
		protected override string ConstructURL()
		{
			StringBuilder sb=new StringBuilder(base.ConstructURL()+
				base.ConstructCommonURLComponents("ht_d"));
			sb.Append("&p1=");
			sb.Append(ConstructP1());
			sb.Append("&ims=");
			sb.Append(ConstructIMS());
			sb.Append("&imf=");
			sb.Append(ConstructIMF());
			return sb.ToString();
		}
		protected string ConstructP1()
		{
			return Hotel.ID;
		}
		protected string ConstructIMS()
		{
			// Joins width and height with "x"; a size of 120 by 90 gives "120x90".
			return String.Format("{0}x{1}",ImageSize.Width,ImageSize.Height);
		}
		protected string ConstructIMF()
		{
			return ImageFormat.ToString();
		}
		public override bool ProcessResponse()
		{
			if(dataStream==null)
				return false;
			try
			{
				string Token=ParseToken(dataStream);
				if(Token.StartsWith(@"error:"))
				{
					LastError=Token.Substring(6);
					return false;
				}
				if(Token.IndexOf("start")<0)
					return false;

				// Fields go onto the caller's HotelItem as they are read. If a later token fails,
				// the method returns false with the earlier fields already changed.
				Hotel.ID=ParseToken(dataStream);
				Hotel.Name=ParseToken(dataStream);
				// A flag is true only for an exact "Y"; any other token, including an empty one,
				// gives false.
				Hotel.Preferred=(ParseToken(dataStream)=="Y");
				Hotel.AirportCode=ParseToken(dataStream);
				Hotel.Address1=ParseToken(dataStream);
				Hotel.Address2=ParseToken(dataStream);
				Hotel.Address3=ParseToken(dataStream);
				Hotel.City=ParseToken(dataStream);
				Hotel.State=ParseToken(dataStream);
				Hotel.CountryCode=ParseToken(dataStream);
				Hotel.PostalCode=ParseToken(dataStream);
				Hotel.PhoneNumber=ParseToken(dataStream);
				Hotel.Latitude=ParseToken(dataStream);
				Hotel.Longitude=ParseToken(dataStream);
				Token=ParseToken(dataStream);
				// StarRating is the value that DrawStars in the results list turns into full and
				// half stars.
				Hotel.StarRating=Utility.ParseFloat(Token);
				Hotel.Rate=ParseToken(dataStream);
				// A new HotelDetailItem replaces any earlier details, so images from a previous
				// call are not kept.
				Hotel.Details=new HotelDetailItem();
				Hotel.Details.Description=ParseToken(dataStream);
				Hotel.Details.NumberOfRooms=ParseToken(dataStream);
				Hotel.Details.NumberOfSuites=ParseToken(dataStream);
				Hotel.Details.NumberOfFloors=ParseToken(dataStream);
				Hotel.Details.CheckInTime=ParseToken(dataStream);
				Hotel.Details.CheckOutTime=ParseToken(dataStream);
				Hotel.Details.HasValetParking=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasContinentalBreakfast=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasInRoomMovies=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasSauna=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasWhirlpool=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasVoiceMail=(ParseToken(dataStream)=="Y");
				Hotel.Details.Has24HourSecurity=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasParkingGarage=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasElectronicRoomKeys=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasCoffeeTeaMaker=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasSafe=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasVideoCheckOut=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasRestrictedAccess=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasInteriorRoomEntrance=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasExteriorRoomEntrance=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasCombination=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasFitnessFacility=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasGameRoom=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasTennisCourt=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasGolfCourse=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasInHouseDining=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasInHouseBar=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasHandicapAccessible=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasChildrenAllowed=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasPetsAllowed=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasTVInRoom=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasDataPorts=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasMeetingRooms=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasBusinessCenter=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasDryCleaning=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasIndoorPool=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasOutdoorPool=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasNonSmokingRooms=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasAirportTransportation=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasAirConditioning=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasClothingIron=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasWakeUpService=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasMiniBarInRoom=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasRoomService=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasHairDryer=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasCarRentDesk=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasFamilyRooms=(ParseToken(dataStream)=="Y");
				Hotel.Details.HasKitchen=(ParseToken(dataStream)=="Y");
				Token=ParseToken(dataStream);
				int iCount=Utility.ParseInteger(Token);
				// Presizes the list for iCount images; a negative count makes the Capacity setter
				// throw, and the catch turns that into a false result.
				Hotel.Details.Images.Capacity=iCount;
				for(int i=0;i<iCount;i++)
				{
					Token=ParseToken(dataStream);
					// Each image is preceded by a length token, whose value is passed to
					// ParseImage with the stream.
					int iLength=Utility.ParseInteger(Token);
					Image img=ParseImage(dataStream,iLength);
					// An image that ParseImage returns as null is skipped, but the loop still goes
					// on to the next one.
					if(img!=null)
						Hotel.Details.Images.Add(img);
					// The image data is not read as a token, so the delimiter after it is skipped
					// by hand to leave the stream at the next length token.
					dataStream.Position+=delimiter.Length;
				}
			}
			catch
			{
				return false;
			}
			return true;
		}
	}
}
