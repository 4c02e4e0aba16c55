// Stands in for the handheld's phone dialer: it only says which number it would dial.
namespace Device
{
	public static class Phone
	{
		public static void Dial(string number)
		{
			DeviceLog.Write("Dial " + number);
		}
	}
}
