using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;

using PEXShared.Miscellaneous;

namespace PEXShared.Data
{
	/// <summary>
	/// A hotel from a search. Details stay null until they are fetched, and are not kept in the
	/// recent-hotels list on disk (they are fetched again).
	/// </summary>
	public class HotelItem
	{
		public string ID = string.Empty;
		public string Name = string.Empty;
		public bool Preferred;
		public string AirportCode = string.Empty;
		public string Address1 = string.Empty;
		public string Address2 = string.Empty;
		public string Address3 = string.Empty;
		public string City = string.Empty;
		public string State = string.Empty;
		public string CountryCode = string.Empty;
		public string PostalCode = string.Empty;
		public string PhoneNumber = string.Empty;
		public string Latitude = string.Empty;
		public string Longitude = string.Empty;
		public float StarRating;
		public string Rate = string.Empty;
		public float Distance;

		[XmlIgnore]
		public HotelDetailItem Details;

		/// <summary>
		/// True when the host can show maps and the hotel has an address to show.
		/// </summary>
		public bool CanMap()
		{
			return Utility.CommonService != null && (this.Address1 != string.Empty || this.City != string.Empty || this.PostalCode != string.Empty);
		}
	}

	public class HotelDetailItem
	{
		public string Description = string.Empty;
		public string NumberOfRooms = string.Empty;
		public string NumberOfSuites = string.Empty;
		public string NumberOfFloors = string.Empty;
		public string CheckInTime = string.Empty;
		public string CheckOutTime = string.Empty;

		public bool HasValetParking, HasContinentalBreakfast, HasInRoomMovies, HasSauna, HasWhirlpool, HasVoiceMail,
			Has24HourSecurity, HasParkingGarage, HasElectronicRoomKeys, HasCoffeeTeaMaker, HasSafe,
			HasVideoCheckOut, HasRestrictedAccess, HasInteriorRoomEntrance, HasExteriorRoomEntrance,
			HasCombination, HasFitnessFacility, HasGameRoom, HasTennisCourt, HasGolfCourse, HasInHouseDining,
			HasInHouseBar, HasHandicapAccessible, HasChildrenAllowed, HasPetsAllowed, HasTVInRoom, HasDataPorts,
			HasMeetingRooms, HasBusinessCenter, HasDryCleaning, HasIndoorPool, HasOutdoorPool,
			HasNonSmokingRooms, HasAirportTransportation, HasAirConditioning, HasClothingIron,
			HasWakeUpService, HasMiniBarInRoom, HasRoomService, HasHairDryer, HasCarRentDesk, HasFamilyRooms,
			HasKitchen;

		public List<Image> Images = new List<Image>();
	}
}
