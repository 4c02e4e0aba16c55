using System.Windows.Forms;

namespace PEXShared.Interfaces
{
	public enum ShareContext
	{
		TravelPage
	}

	/// <summary>
	/// The services the host shell offers a channel form.
	/// </summary>
	public interface IProvideCommonService
	{
		void ChannelFormReady(string channel, Form f);
		void ChannelFormClosing(Form f);
		bool MapLocation(Form owner, string address, string countryCode);
		void ShareContent(Form owner, ShareContext ctx, object data);
	}
}
