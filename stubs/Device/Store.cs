// Stands in for the handheld's app store: every channel is unpaid and every purchase is refused.
// Only a test marks a channel paid, with SetPaid.
using System.Collections.Generic;

namespace Device
{
	public static class Store
	{
		static HashSet<string> paid = new HashSet<string>();

		public static bool IsPaid(string channel)
		{
			return paid.Contains(channel);
		}

		public static void SetPaid(string channel, bool isPaid)
		{
			if (isPaid)
				paid.Add(channel);
			else
				paid.Remove(channel);
		}

		public static bool Purchase(string channel)
		{
			DeviceLog.Write("Purchase " + channel + " refused");
			return false;
		}
	}
}
