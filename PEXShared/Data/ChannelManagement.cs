using System.Collections.Generic;
using System.Windows.Forms;

using PEXShared.Forms;
using PEXShared.Miscellaneous;

namespace PEXShared.Data
{
	/// <summary>
	/// Counts what the user does in each channel (key=value lines "channel/action=count" in the file
	/// ChannelManagement) and guards the parts of a channel that must be paid for.
	/// </summary>
	public static class ChannelManagement
	{
		static Dictionary<string, string> actions;
		static string loadedFrom;

		public static void TrackAction(string channel, string action)
		{
			string key = channel + "/" + action;
			string count;
			Actions.TryGetValue(key, out count);
			Actions[key] = (Utility.ParseInteger(count) + 1).ToString();
		}

		public static bool CanLaunch(string channel)
		{
			return IsPaid(channel);
		}

		public static bool CanUpdate(string channel)
		{
			return IsPaid(channel);
		}

		public static void SaveToCache()
		{
			DataStore.SaveLines("ChannelManagement", Actions);
		}

		/// <summary>
		/// True when the store says the channel is paid for. Otherwise the user is told, may open
		/// the purchase form, and the answer is false.
		/// </summary>
		static bool IsPaid(string channel)
		{
			if (Device.Store.IsPaid(channel))
				return true;
			if (MessageBox.Show(SharedStrings.PurchaseRequiredMsg, SharedStrings.AppName, MessageBoxButtons.YesNo) == DialogResult.Yes)
				Helper.ShowPexPurchaseForm(Form.ActiveForm, channel);
			return false;
		}

		static Dictionary<string, string> Actions
		{
			get
			{
				if (actions == null || loadedFrom != Configuration.DataPath)
				{
					loadedFrom = Configuration.DataPath;
					actions = DataStore.LoadLines("ChannelManagement");
				}
				return actions;
			}
		}
	}
}
