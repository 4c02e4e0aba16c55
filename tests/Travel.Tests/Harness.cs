using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

using PEXShared.Controls;
using PEXShared.Controls.DataEntry;
using PEXShared.Data;
using PEXShared.Handler_Support;
using PEXShared.Miscellaneous;
using Travel.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Travel.Tests
{
	/// <summary>
	/// Runs Travel as the shell does, on one UI thread, with a fresh data folder and the travel
	/// data server stand-in. Modal dialogs are answered from a timer.
	/// </summary>
	public class App : IDisposable
	{
		static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
		static TravelServer.TravelDataServer server;

		public MainForm Form;
		public ExpressShell.Shell Shell = new ExpressShell.Shell();
		/// <summary>Texts of the dialogs answered so far.</summary>
		public List<string> Dialogs = new List<string>();
		/// <summary>Answers for the next dialogs; an empty queue answers Cancel.</summary>
		public Queue<Func<Form, DialogResult>> Answers = new Queue<Func<Form, DialogResult>>();
		System.Windows.Forms.Timer dialogTimer;

		static App()
		{
			Thread ui = new Thread(delegate () { foreach (Action a in queue.GetConsumingEnumerable()) a(); });
			ui.IsBackground = true;
			ui.SetApartmentState(ApartmentState.STA);
			ui.Start();
		}

		/// <summary>
		/// Runs body on the UI thread with a started app and rethrows what it throws.
		/// </summary>
		public static void Run(Action<App> body, bool withServer = true, Action before = null)
		{
			Exception error = null;
			ManualResetEvent done = new ManualResetEvent(false);
			queue.Add(delegate ()
			{
				try
				{
					using (App app = new App(withServer, before))
					{
						body(app);
					}
				}
				catch (Exception e)
				{
					error = e;
				}
				finally
				{
					done.Set();
				}
			});
			Assert.True(done.WaitOne(180000), "the test timed out");
			if (error != null)
			{
				ExceptionDispatchInfo.Capture(error).Throw();
			}
		}

		App(bool withServer, Action before)
		{
			if (withServer && server == null)
			{
				server = new TravelServer.TravelDataServer(0);
				server.Start();
			}
			Configuration.DataPath = NewDataPath();
			ExpressSettings.ServerURL = withServer ? server.Url : "http://127.0.0.1:9";
			// Kept in the settings file, as a user's is, so a restart finds it.
			ExpressSettings.Save();
			Device.DeviceLog.Lines.Clear();
			Device.Store.SetPaid("FLIGHT", false);
			Utility.CommonService = this.Shell;
			this.dialogTimer = new System.Windows.Forms.Timer();
			this.dialogTimer.Interval = 100;
			this.dialogTimer.Tick += new EventHandler(this.AnswerDialogs);
			this.dialogTimer.Start();
			if (before != null)
			{
				before();
			}
			this.Start();
		}

		static string NewDataPath()
		{
			return Path.Combine(Path.GetTempPath(), "travel-tests", Guid.NewGuid().ToString("N"));
		}

		/// <summary>
		/// Creates and shows the channel form as the shell does, and waits for a start-up request.
		/// </summary>
		public void Start()
		{
			this.Form = new MainForm();
			this.Form.Show();
			// Bare Xvfb has no window manager to activate the window, so the test does.
			typeof(Form).GetMethod("OnActivated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this.Form, new object[] { EventArgs.Empty });
			this.WaitRequest();
		}

		/// <summary>
		/// Closes the channel, copies its saved files to a new data folder and starts it again.
		/// </summary>
		public void Restart()
		{
			this.Click("PageOne");
			this.Pump(delegate () { return this.Form.IsDisposed || !this.Form.Visible; });
			string newPath = NewDataPath();
			Directory.CreateDirectory(newPath);
			foreach (string file in Directory.GetFiles(Configuration.DataPath))
			{
				File.Copy(file, Path.Combine(newPath, Path.GetFileName(file)));
			}
			Configuration.DataPath = newPath;
			this.Start();
		}

		public void Dispose()
		{
			this.dialogTimer.Stop();
			if (!this.Form.IsDisposed)
			{
				this.Form.ProxyControl = null;
				this.Form.ViewType = MainForm.ViewTypes.PageOne;
				this.Form.Close();
				this.Form.Dispose();
			}
			Application.DoEvents();
		}

		void AnswerDialogs(object sender, EventArgs e)
		{
			foreach (Form f in new ArrayList(Application.OpenForms))
			{
				if (f != this.Form && f.Visible && f.Modal)
				{
					this.Dialogs.Add(TextOf(f));
					f.DialogResult = this.Answers.Count > 0 ? this.Answers.Dequeue()(f) : DialogResult.Cancel;
				}
			}
		}

		static string TextOf(Control c)
		{
			// Mono's message box draws its text instead of holding it in a child control.
			FieldInfo msg = c.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
			string text = c.Text + (msg != null ? "|" + msg.GetValue(c) : string.Empty);
			foreach (Control child in c.Controls)
			{
				text += "|" + TextOf(child);
			}
			return text;
		}

		public void Answer(DialogResult result)
		{
			this.Answers.Enqueue(delegate (Form f) { return result; });
		}

		public void Pump(Func<bool> until, int ms = 20000)
		{
			DateTime end = DateTime.Now.AddMilliseconds(ms);
			while (!until())
			{
				Assert.True(DateTime.Now < end, "the wait timed out");
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		public void WaitRequest()
		{
			this.Pump(delegate () { return this.Form.ProxyControl == null; });
		}

		/// <summary>
		/// Waits until count dialogs have been answered.
		/// </summary>
		public void WaitDialogs(int count)
		{
			this.Pump(delegate () { return this.Dialogs.Count >= count; });
		}

		public MainForm.ViewTypes View
		{
			get { return this.Form.ViewType; }
		}

		public T Get<T>(string field)
		{
			return (T)typeof(MainForm).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this.Form);
		}

		public void Call(string method, params object[] args)
		{
			typeof(MainForm).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this.Form, args);
		}

		/// <summary>
		/// Clicks the item with this text in the form's current menu.
		/// </summary>
		public void Click(string text)
		{
			MenuItem item = Find(this.Form.Menu.MenuItems, text);
			Assert.True(item != null, "no menu item " + text);
			item.PerformClick();
			Application.DoEvents();
		}

		public bool HasMenu(string text)
		{
			MenuItem item = Find(this.Form.Menu.MenuItems, text);
			return item != null && item.Visible;
		}

		static MenuItem Find(Menu.MenuItemCollection items, string text)
		{
			foreach (MenuItem item in items)
			{
				MenuItem found = item.Text == text ? item : Find(item.MenuItems, text);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		public void CommandBar(int id)
		{
			Assert.True(this.Get<TuxedoCommandBar>("CommandBar").PerformClick(id), "no command " + id);
			Application.DoEvents();
		}

		/// <summary>
		/// The items of a list handler, without the ad row.
		/// </summary>
		public static ArrayList Items(BaseListHandler handler)
		{
			return (ArrayList)typeof(BaseListHandler).GetField("_Items", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(handler);
		}

		/// <summary>
		/// Selects item index of a list as a tap or Enter does.
		/// </summary>
		public void Select(string list, string handler, int index)
		{
			BaseListHandler h = this.Get<BaseListHandler>(handler);
			h.SetSelectedIndex(index + (h.ShowAd() ? 1 : 0));
			this.Get<RenderedListControl>(list).Action();
			Application.DoEvents();
		}

		public void Entry(string key)
		{
			this.Select("rlEntry", "EntryHandler", Items(this.Get<BaseListHandler>("EntryHandler")).IndexOf(key));
		}

		public RenderedField Field(string field)
		{
			return this.Get<RenderedField>(field);
		}

		/// <summary>
		/// Opens the combo of a field, as the user does, and chooses the item with this text.
		/// </summary>
		public void Choose(string control, string field, string text)
		{
			RenderedControl rc = this.Get<RenderedControl>(control);
			ExpressComboBox combo = (ExpressComboBox)rc.EditField(this.Field(field));
			int index = combo.Items.IndexOf(text);
			if (index < 0)
			{
				foreach (object o in combo.Items)
				{
					if (o.ToString() == text)
					{
						index = combo.Items.IndexOf(o);
					}
				}
			}
			Assert.True(index >= 0, "no choice " + text);
			combo.SelectedIndex = index;
			rc.EndEditMode();
		}

		public static bool Logged(string line)
		{
			return Device.DeviceLog.Lines.Contains(line);
		}
	}
}
