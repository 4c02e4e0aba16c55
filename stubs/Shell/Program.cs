// Stands in for the suite's shell, the host program that loads a channel on the handheld: it offers
// the common services to the channel form and runs it. Mapping and sharing only say what they would do.
using System;
using System.Windows.Forms;

using PEXShared.Interfaces;
using PEXShared.Miscellaneous;

namespace ExpressShell
{
	public class Shell : IProvideCommonService
	{
		public Form ReadyForm;
		public string ReadyChannel;
		public Form ClosingForm;

		public void ChannelFormReady(string channel, Form f)
		{
			this.ReadyChannel = channel;
			this.ReadyForm = f;
		}

		public void ChannelFormClosing(Form f)
		{
			this.ClosingForm = f;
		}

		public bool MapLocation(Form owner, string address, string countryCode)
		{
			Console.WriteLine("Map " + address + " (" + countryCode + ")");
			return true;
		}

		public void ShareContent(Form owner, ShareContext ctx, object data)
		{
			Console.WriteLine("Share " + ctx + " " + data);
		}

		[STAThread]
		public static void Main()
		{
			Utility.CommonService = new Shell();
			Application.Run(new Travel.Forms.MainForm());
		}
	}
}
