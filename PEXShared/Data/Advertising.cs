using System.Collections.Generic;
using System.Drawing;

using Device;
using PEXShared.Interfaces;
using PEXShared.Miscellaneous;

namespace PEXShared.Data
{
	/// <summary>
	/// Hands out the ads of the ad service: travel ads in turn, and banner ads once each per round.
	/// How often each ad was shown is kept as key=value lines (ad text=count) in the file
	/// AdvertisingCache.
	/// </summary>
	public class AdvertisingCache
	{
		static AdvertisingCache instance = new AdvertisingCache();
		static int nextTravelAd;
		static int nextBannerAd;
		static Dictionary<string, string> impressions;
		static string loadedFrom;

		public event AdsRefreshed AdsRefreshed;

		public static AdvertisingCache Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// Tells the forms that the ads changed, so they show the new ones.
		/// </summary>
		internal void OnAdsRefreshed()
		{
			PEXShared.Data.AdsRefreshed handler = this.AdsRefreshed;
			if (handler != null)
				handler(this);
		}

		/// <summary>
		/// The next ad, starting again from the first after the last; null when there are none.
		/// </summary>
		public static AdvertisingItem GetNextTravelAd()
		{
			List<AdService.Ad> ads = AdService.Ads;
			if (ads.Count == 0)
				return null;
			nextTravelAd %= ads.Count;
			return new AdvertisingItem(ads[nextTravelAd++]);
		}

		public static void ResetBannerAds()
		{
			nextBannerAd = 0;
		}

		/// <summary>
		/// The next ad of this round of the banner; null when all have been handed out.
		/// </summary>
		public static AdvertisingItem GetNextBannerAd()
		{
			if (nextBannerAd >= AdService.Ads.Count)
				return null;
			return new AdvertisingItem(AdService.Ads[nextBannerAd++]);
		}

		public static void SaveToCache()
		{
			DataStore.SaveLines("AdvertisingCache", Impressions);
		}

		internal static void CountImpression(string adText)
		{
			string count;
			Impressions.TryGetValue(adText, out count);
			Impressions[adText] = (Utility.ParseInteger(count) + 1).ToString();
		}

		static Dictionary<string, string> Impressions
		{
			get
			{
				if (impressions == null || loadedFrom != Configuration.DataPath)
				{
					loadedFrom = Configuration.DataPath;
					impressions = DataStore.LoadLines("AdvertisingCache");
				}
				return impressions;
			}
		}
	}

	/// <summary>
	/// One ad of the ad service, or a line of text (or live-travel offer) a form shows the same way.
	/// </summary>
	public class AdvertisingItem : ISupportGetTickerText
	{
		internal AdService.Ad ad;
		public string adText = string.Empty;
		public Image InfoImage;
		public string ShortDesc = string.Empty;
		public string LongDesc = string.Empty;

		public AdvertisingItem()
		{
		}

		internal AdvertisingItem(AdService.Ad ad)
		{
			this.ad = ad;
			this.adText = ad.Text;
		}

		public void Impression()
		{
			if (this.ad != null)
			{
				AdService.Impression(this.ad);
				AdvertisingCache.CountImpression(this.ad.Text);
			}
		}

		/// <summary>
		/// Runs the ad's action; topmost tells whether its window comes to the top.
		/// </summary>
		public void Action(out bool topmost)
		{
			topmost = (this.ad != null) && AdService.Action(this.ad);
		}

		public override string ToString()
		{
			return this.adText;
		}
	}
}
