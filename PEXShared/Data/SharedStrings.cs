/*
 * Holds one lazily created SharedStrings whose texts come from the resource "Shared.<language>" in
 * this class's assembly, with the language read from ExpressSettings.Language when that instance
 * is built. Each static property looks up the key spelled like its own name and gives back the key
 * when no text exists. Nothing in this class rebuilds the instance, so after the language setting
 * changes these properties keep returning the texts loaded first.
 */
namespace PEXShared.Data
{
	/// <summary>
	/// The texts the library and every channel share. Each key is the property's name.
	/// </summary>
	public class SharedStrings : BaseStrings
	{
		/// <summary>
		/// Set once by Instance and kept from then on.
		/// </summary>
		static SharedStrings instance;

		static SharedStrings Instance
		{
			get
			{
				if (instance == null)
					instance = new SharedStrings();
				return instance;
			}
		}

		/// <summary>
		/// Private, so texts are reached only through the static properties and Instance.
		/// </summary>
		private SharedStrings()
		{
			// Must be set before LoadResources, which builds the resource name from it: Language
			// "en" gives "Shared.en". A missing resource leaves no texts, and AppName then returns
			// "AppName".
			resourceProject = "Shared";
			LoadResources(PEXShared.Data.ExpressSettings.Language);
		}

		/// <summary>
		/// Every property follows this pattern. A new text needs a property whose string matches a
		/// key in the resource, since a misspelled key shows on screen as itself.
		/// </summary>
		public static string AboutExpress { get { return Instance.GetString("AboutExpress"); } }
		public static string AddedToContactsFormat { get { return Instance.GetString("AddedToContactsFormat"); } }
		public static string All { get { return Instance.GetString("All"); } }
		public static string AllowAlphaNumericPostalCodes { get { return Instance.GetString("AllowAlphaNumericPostalCodes"); } }
		/// <summary>
		/// Caption of the suite's message boxes and first line of the about box.
		/// </summary>
		public static string AppName { get { return Instance.GetString("AppName"); } }
		public static string Back { get { return Instance.GetString("Back"); } }
		public static string Buy { get { return Instance.GetString("Buy"); } }
		public static string Call { get { return Instance.GetString("Call"); } }
		public static string Cancel { get { return Instance.GetString("Cancel"); } }
		public static string City { get { return Instance.GetString("City"); } }
		public static string ClearEntries { get { return Instance.GetString("ClearEntries"); } }
		public static string ClearHistory { get { return Instance.GetString("ClearHistory"); } }
		public static string Country { get { return Instance.GetString("Country"); } }
		public static string EMailStory { get { return Instance.GetString("EMailStory"); } }
		/// <summary>
		/// Title of the settings dialog. The properties named like ExpressSettings members label
		/// that dialog's inputs.
		/// </summary>
		public static string ExpressSettings { get { return Instance.GetString("ExpressSettings"); } }
		public static string FlightStatus { get { return Instance.GetString("FlightStatus"); } }
		public static string From { get { return Instance.GetString("From"); } }
		public static string Full { get { return Instance.GetString("Full"); } }
		public static string FullStory { get { return Instance.GetString("FullStory"); } }
		public static string Help { get { return Instance.GetString("Help"); } }
		public static string Image { get { return Instance.GetString("Image"); } }
		public static string Language { get { return Instance.GetString("Language"); } }
		public static string LastEntries { get { return Instance.GetString("LastEntries"); } }
		public static string Location { get { return Instance.GetString("Location"); } }
		public static string Mail { get { return Instance.GetString("Mail"); } }
		public static string Map { get { return Instance.GetString("Map"); } }
		public static string MarkAllRead { get { return Instance.GetString("MarkAllRead"); } }
		public static string Menu { get { return Instance.GetString("Menu"); } }
		public static string MoreInfo { get { return Instance.GetString("MoreInfo"); } }
		public static string Near { get { return Instance.GetString("Near"); } }
		public static string NewsImage { get { return Instance.GetString("NewsImage"); } }
		public static string Next { get { return Instance.GetString("Next"); } }
		public static string NoActiveEmailAcctsMsg { get { return Instance.GetString("NoActiveEmailAcctsMsg"); } }
		public static string NoStoryImageMsg { get { return Instance.GetString("NoStoryImageMsg"); } }
		public static string OK { get { return Instance.GetString("OK"); } }
		public static string PageOne { get { return Instance.GetString("PageOne"); } }
		public static string Purchase { get { return Instance.GetString("Purchase"); } }
		/// <summary>
		/// Shown by the purchase dialog when the store refuses the purchase.
		/// </summary>
		public static string PurchaseRefusedMsg { get { return Instance.GetString("PurchaseRefusedMsg"); } }
		/// <summary>
		/// Asked by ChannelManagement when a channel is not paid for; Yes opens the purchase
		/// dialog.
		/// </summary>
		public static string PurchaseRequiredMsg { get { return Instance.GetString("PurchaseRequiredMsg"); } }
		public static string Recent { get { return Instance.GetString("Recent"); } }
		public static string Search { get { return Instance.GetString("Search"); } }
		public static string ShowBannerAds { get { return Instance.GetString("ShowBannerAds"); } }
		public static string ShowToolbar { get { return Instance.GetString("ShowToolbar"); } }
		public static string ShowTravelAds { get { return Instance.GetString("ShowTravelAds"); } }
		public static string State { get { return Instance.GetString("State"); } }
		public static string To { get { return Instance.GetString("To"); } }
		public static string Update { get { return Instance.GetString("Update"); } }
		public static string ZIP { get { return Instance.GetString("ZIP"); } }
	}
}
