// Stands in for the handheld's web browser and help viewer: it only says which page it would open.
namespace Device
{
	public static class Browser
	{
		public static void Open(string page)
		{
			DeviceLog.Write("Open " + page);
		}
	}
}
