using System;
using System.IO;

namespace PEXShared.Miscellaneous
{
	/// <summary>
	/// Where the settings and caches live, and the screen scale (1 on the desktop).
	/// </summary>
	public static class Configuration
	{
		public static string DataPath { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Express");

		public static bool SupportsLandscapeOrientation { get { return false; } }
		public static bool SupportsPortLand { get { return false; } }
		public static bool SupportsSmartphoneOrientation { get { return false; } }

		public static bool IsAppActive { get; set; }

		public static int ScaleX(int x)
		{
			return x;
		}

		public static int ScaleY(int y)
		{
			return y;
		}
	}
}
