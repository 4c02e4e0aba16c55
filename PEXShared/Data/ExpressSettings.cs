/*
 * Keeps the settings in one dictionary, loaded on first use and loaded again whenever
 * Configuration.DataPath differs from the path it came from. A getter returns its default when the
 * key is absent. A setter changes only memory, and only Save writes the file. Booleans are stored
 * as "True" or "False" and read back with bool.Parse.
 */
using System.Collections.Generic;

using PEXShared.Miscellaneous;

namespace PEXShared.Data
{
	/// <summary>
	/// The suite's settings, kept as key=value lines in the file ExpressSettings.
	/// </summary>
	public static class ExpressSettings
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		public static string Language
		{
			get { return Get("Language", "en"); }
			set { Set("Language", value); }
		}

		/// <summary>
		/// A 2-letter country code or a country name.
		/// </summary>
		public static string Country
		{
			get { return Get("Country", "US"); }
			set { Set("Country", value); }
		}

		public static string ServerURL
		{
			get { return Get("ServerURL", "http://127.0.0.1:8180"); }
			set { Set("ServerURL", value); }
		}

		public static bool ShowToolbar
		{
			// bool.Parse throws on any text other than true or false in some casing, for example a
			// hand-edited "yes".
			get { return bool.Parse(Get("ShowToolbar", "True")); }
			set { Set("ShowToolbar", value.ToString()); }
		}

		public static bool ShowBannerAds
		{
			get { return bool.Parse(Get("ShowBannerAds", "True")); }
			set { Set("ShowBannerAds", value.ToString()); }
		}

		public static bool ShowTravelAds
		{
			get { return bool.Parse(Get("ShowTravelAds", "True")); }
			set { Set("ShowTravelAds", value.ToString()); }
		}

		public static bool AllowAlphaNumericPostalCodes
		{
			get { return bool.Parse(Get("AllowAlphaNumericPostalCodes", "False")); }
			set { Set("AllowAlphaNumericPostalCodes", value.ToString()); }
		}

		public static void Save()
		{
			Load();
			DataStore.SaveLines("ExpressSettings", values);
		}

		static void Load()
		{
			// A changed path replaces the dictionary with that file's contents, so values set but
			// not saved under the old path are dropped.
			if (loadedFrom != Configuration.DataPath)
			{
				loadedFrom = Configuration.DataPath;
				values = DataStore.LoadLines("ExpressSettings");
			}
		}

		static string Get(string key, string defaultValue)
		{
			Load();
			string value;
			return values.TryGetValue(key, out value) ? value : defaultValue;
		}

		static void Set(string key, string value)
		{
			Load();
			values[key] = value;
		}
	}
}
