// Stands in for the handheld's contacts store: it only says which contact it would add.
namespace Device
{
	public static class Contacts
	{
		public static void Add(string name, string address, string city, string state, string zip, string phone)
		{
			DeviceLog.Write("AddContact " + name + ", " + phone);
		}
	}
}
