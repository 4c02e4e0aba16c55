// Stands in for the handheld's e-mail accounts and outbox: it keeps a list of account names and
// only says which mail it would send.
using System.Collections.Generic;

namespace Device
{
	public static class Mail
	{
		public static List<string> Accounts = new List<string>(new string[] { "Personal" });

		public static void Send(string account, string to, string subject, string body, bool withImage)
		{
			DeviceLog.Write("EMail " + account + " to " + to + ": " + subject);
		}
	}
}
