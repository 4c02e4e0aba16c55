// Stands in for the ad service the handheld's suite gets its ads from: a short fixed list of text
// ads. Impressions and actions are only reported as lines; an action dials or opens a page.
using System.Collections.Generic;

namespace Device
{
	public static class AdService
	{
		public enum ActionKind { Call, Web }

		public class Ad
		{
			public string Text;
			public ActionKind Kind;
			public string ActionInfo;

			public Ad(string text, ActionKind kind, string actionInfo)
			{
				this.Text = text;
				this.Kind = kind;
				this.ActionInfo = actionInfo;
			}
		}

		public static List<Ad> Ads = new List<Ad>(new Ad[] {
			new Ad("Call the travel desk: 800-555-0100", ActionKind.Call, "8005550100"),
			new Ad("Trip deals at www.example.com", ActionKind.Web, "http://www.example.com/"),
			new Ad("Airport parking: 800-555-0199", ActionKind.Call, "8005550199")
		});

		public static void Impression(Ad ad)
		{
			DeviceLog.Write("Impression " + ad.Text);
		}

		/// <summary>
		/// Returns true when the action's window comes to the top (a web page), false otherwise.
		/// </summary>
		public static bool Action(Ad ad)
		{
			if (ad.Kind == ActionKind.Call)
			{
				Phone.Dial(ad.ActionInfo);
				return false;
			}
			Browser.Open(ad.ActionInfo);
			return true;
		}
	}
}
