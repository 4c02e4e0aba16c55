using System;
using System.Threading;
using System.Windows.Forms;

using PEXShared.Server;

namespace PEXShared.Controls
{
	/// <summary>
	/// Shows a running progress bar while it carries out the request of its proxy on a background
	/// thread. The request starts at once; ProxyRequestCompleted is raised later on the UI thread
	/// (from a timer), so a handler attached right after construction is in time. The proxy's
	/// dataStream then holds the answer, or null with ProxyServerBase.LastError set.
	/// </summary>
	public class ProxyServerProgressControl : UserControl
	{
		public event ProxyRequestCompleted ProxyRequestCompleted;

		private ProxyServerBase server;
		private ProgressBar progress;
		private System.Windows.Forms.Timer timer;
		private volatile bool done;

		public ProxyServerProgressControl(Form owner, ProxyServerBase server)
		{
			this.server = server;
			this.Height = 20;

			this.progress = new ProgressBar();
			this.progress.Style = ProgressBarStyle.Marquee;
			this.progress.MarqueeAnimationSpeed = 50;
			this.progress.Dock = DockStyle.Fill;
			this.Controls.Add(this.progress);

			this.timer = new System.Windows.Forms.Timer();
			this.timer.Interval = 50;
			this.timer.Tick += new EventHandler(this.timer_Tick);
			this.timer.Start();

			Thread thread = new Thread(new ThreadStart(this.Run));
			thread.IsBackground = true;
			thread.Start();
		}

		public ProxyServerBase ProxyServer
		{
			get { return this.server; }
		}

		private void Run()
		{
			try
			{
				this.server.Request();
			}
			finally
			{
				this.done = true;
			}
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			if (!this.done)
				return;
			this.timer.Stop();
			if (this.ProxyRequestCompleted != null)
				this.ProxyRequestCompleted(this);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.timer != null)
			{
				this.timer.Stop();
				this.timer.Dispose();
				this.timer = null;
			}
			base.Dispose(disposing);
		}
	}
}
