/*
 * Runs the news category end to end inside App.Run. The Open helper updates, waits for the
 * request, enters the REDTRAVEL row and can then select a story. Each test then drives menus and
 * command bar buttons and checks NewsItemsCache and the story handler. Stories reads the cache's
 * REDTRAVEL list, so an index in an assertion refers to the same object the list and viewer show.
 * The update yields five stories, N1001 to N1005, all unread at first. Dialog answers must be
 * queued in app.Answers before the action that opens the dialog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using PEXShared.Controls;
using PEXShared.Data;
using PEXShared.Forms;
using PEXShared.Handler_Support;
using PEXShared.Miscellaneous;
using PEXShared.Server;
using Travel.Forms;
using Xunit;

namespace Travel.Tests
{
	public class NewsTests
	{
		// Command bar IDs of the story view (MainForm.cs CMDBAR_*).
		const int Back = 3, Image = 11, Mail = 12, Full = 13;

		/// <summary>
		/// Updates, opens the news row and, when story is not negative, that story.
		/// </summary>
		static void Open(App app, int story)
		{
			// The update must finish before the row is entered, because the REDTRAVEL entry and
			// its stories only appear after that request.
			app.Click("Update");
			app.WaitRequest();
			app.Entry("REDTRAVEL");
			Assert.Equal(MainForm.ViewTypes.StoryList, app.View);
			// A negative index, as the first test passes with -1, stops at the story list without
			// selecting anything.
			if (story >= 0)
			{
				app.Select("StoryList", "StoryListHandler", story);
				Assert.Equal(MainForm.ViewTypes.Story, app.View);
			}
		}

		static List<NewsItem> Stories
		{
			// Read again on each access, so after a later update the property gives the cache's
			// current REDTRAVEL list.
			get { return NewsItemsCache.Instance.GetItems("REDTRAVEL"); }
		}

		static NewsItem Shown(App app)
		{
			// The story the viewer handler holds now; tests compare it by reference with entries
			// in the cache.
			return app.Get<StoryHandler>("StoryViewerHandler").Story;
		}

		static bool Enabled(App app, string menu)
		{
			return app.Get<MenuItem>(menu).Enabled;
		}

		/// <summary>
		/// An answer that fills a dialog's input, then presses its OK button as the user does.
		/// </summary>
		static Func<Form, DialogResult> Fill(string control, string value)
		{
			return delegate (Form f)
			{
				// Find searches nested controls too and the first match is taken; if no control
				// has that name, indexing the empty array throws.
				Control c = f.Controls.Find(control, true)[0];
				// A list box gets the value as its selected item; any other input gets it as text.
				if (c is ListBox)
				{
					((ListBox)c).SelectedItem = value;
				}
				else
				{
					c.Text = value;
				}
				((Button)f.Controls.Find("OK", true)[0]).PerformClick();
				return DialogResult.OK;
			};
		}

		[Fact]
		public void NewsRowOpensTheStoryListWithItsStories()
		{
			App.Run(delegate (App app)
			{
				Open(app, -1);
				Assert.Contains("REDTRAVEL", App.Items(app.Get<BaseListHandler>("EntryHandler")).ToArray());
				Assert.Equal(Stories.ToArray(), App.Items(app.Get<BaseListHandler>("StoryListHandler")).ToArray(typeof(NewsItem)));
				Assert.Equal(new string[] { "N1001", "N1002", "N1003", "N1004", "N1005" }, Stories.ConvertAll(delegate (NewsItem n) { return n.ID; }));
				// All five stories are unread before any of them is opened.
				Assert.Equal(5, NewsItemsCache.Instance.UnreadItems("REDTRAVEL"));
				Assert.True(app.HasMenu("MarkAllRead"));
			});
		}

		[Theory]
		[InlineData(DialogResult.Yes, 5)]
		[InlineData(DialogResult.No, 0)]
		public void NewsRowWithAnEmptyCacheAsksToUpdate(DialogResult answer, int stories)
		{
			App.Run(delegate (App app)
			{
				app.Click("Update");
				app.WaitRequest();
				// Emptying the cached list after the update leaves the row with no stories, so
				// entering it raises the NoCachedNewsMsg question.
				Stories.Clear();
				// The answer is queued before Entry because the question opens during that call.
				app.Answer(answer);
				app.Entry("REDTRAVEL");
				// Yes starts another update whose request must finish before counting, giving 5
				// stories; No leaves the entry list showing and the list empty, giving 0.
				app.WaitRequest();
				Assert.Contains(Travel.Data.Strings.NoCachedNewsMsg, app.Dialogs[0]);
				Assert.Equal(MainForm.ViewTypes.ENTRY, app.View);
				Assert.Equal(stories, Stories.Count);
			});
		}

		[Fact]
		public void StoryOpensMarksReadAndTracksTheFirstOpenOnly()
		{
			App.Run(delegate (App app)
			{
				Open(app, 1);
				Assert.Same(Stories[1], Shown(app));
				Assert.True(Stories[1].ReadStory);
				// Opening story 1 marks it read, so unread drops from 5 to 4.
				Assert.Equal(4, NewsItemsCache.Instance.UnreadItems("REDTRAVEL"));
				app.CommandBar(Back);
				Assert.Equal(MainForm.ViewTypes.StoryList, app.View);
				// Opening the same story a second time after Back must not count again.
				app.Select("StoryList", "StoryListHandler", 1);
				Assert.Equal(MainForm.ViewTypes.Story, app.View);
				// The counter is only in the ChannelManagement file after SaveToCache writes it,
				// and it reads 1 despite two opens.
				ChannelManagement.SaveToCache();
				Assert.Contains("TRAVEL/OPEN_UNIQUE_REDTRAVEL=1", File.ReadAllLines(Path.Combine(Configuration.DataPath, "ChannelManagement")));
			});
		}

		// ManageStoryViewerMenu: Full only for a summary, Image only with a picture. The fourth case
		// (full text with a picture) is N1001 once its full story came.
		[Theory]
		[InlineData(0, false, true, true)]
		[InlineData(0, true, false, true)]
		[InlineData(1, false, true, false)]
		[InlineData(3, false, false, false)]
		public void StoryMenuFollowsSummaryAndImage(int story, bool fetchFull, bool full, bool image)
		{
			App.Run(delegate (App app)
			{
				// By the data rows, story 0 is a summary with a picture, story 1 a summary without
				// one, and story 3 full text without one; fetching story 0's full text leaves only
				// Image enabled.
				Open(app, story);
				if (fetchFull)
				{
					app.CommandBar(Full);
					app.WaitRequest();
				}
				Assert.Equal(full, Enabled(app, "menuFullStory"));
				Assert.Equal(image, Enabled(app, "menuNewsImage"));
				TuxedoCommandBar bar = app.Get<TuxedoCommandBar>("CommandBar");
				// A missing button answers false and runs nothing; present ones run in the other tests.
				if (!full)
				{
					Assert.False(bar.PerformClick(Full));
				}
				if (!image)
				{
					Assert.False(bar.PerformClick(Image));
				}
				// No dialog at all confirms that neither refused click started anything.
				Assert.Empty(app.Dialogs);
			});
		}

		[Fact]
		public void FullStoryFetchesTheTextOfThatStoryOnly()
		{
			App.Run(delegate (App app)
			{
				Open(app, 2);
				// Story 0 serves as a control: its summary text must be unchanged after story 2 is
				// fetched, so the request replaces only the shown story.
				string summary = Stories[0].Story;
				app.Click("FullStory");
				app.WaitRequest();
				Assert.Equal(MainForm.ViewTypes.Story, app.View);
				Assert.False(Stories[2].Summary);
				Assert.StartsWith("Average nightly rates", Stories[2].Story);
				Assert.Contains("analysts say", Stories[2].Story);
				Assert.True(Stories[0].Summary);
				Assert.Equal(summary, Stories[0].Story);
				// Once the full text is in place the Full menu is disabled.
				Assert.False(Enabled(app, "menuFullStory"));
			});
		}

		[Fact]
		public void FullStoryOfAStoryTheServerLacksKeepsTheSummary()
		{
			App.Run(delegate (App app)
			{
				Open(app, 0);
				string summary = Stories[0].Story;
				// An ID the server does not know makes the full story request fail, so the story
				// keeps its summary and the last error names that ID.
				Stories[0].ID = "N9999";
				app.CommandBar(Full);
				app.WaitRequest();
				Assert.Equal(MainForm.ViewTypes.Story, app.View);
				Assert.True(Stories[0].Summary);
				Assert.Equal(summary, Stories[0].Story);
				Assert.Contains("N9999", ProxyServerBase.LastError);
				// Full stays enabled because the story is still a summary.
				Assert.True(Enabled(app, "menuFullStory"));
			});
		}

		[Fact]
		public void ImageDownloadsOnceAndShowsWithCaptionAndCredit()
		{
			App.Run(delegate (App app)
			{
				Open(app, 2);
				ImageViewerForm viewer = null;
				// The queued answer keeps the viewer form so its image, caption and credit can be
				// checked after it closes.
				app.Answers.Enqueue(delegate (Form f) { viewer = (ImageViewerForm)f; return DialogResult.OK; });
				app.CommandBar(Image);
				app.WaitRequest();
				app.WaitDialogs(1);
				Assert.NotNull(Stories[2].NewsImage);
				// Story 0 gets no picture, so only the shown story's image is downloaded.
				Assert.Null(Stories[0].NewsImage);
				Assert.Same(Stories[2].NewsImage, viewer.Image);
				Assert.Equal("A hotel lobby at check-in time", viewer.Caption);
				Assert.Equal("Staff photo", viewer.Credit);
				// The viewer's link shows the kept picture without a request.
				StoryViewerControl story = app.Get<StoryViewerControl>("StoryViewer");
				// MoveUp moves to the viewer's link and Action follows it; no proxy control
				// appears because the kept picture is reused, and a second dialog shows its
				// caption.
				Assert.True(story.MoveUp());
				Assert.True(story.Action());
				Assert.Null(app.Form.ProxyControl);
				app.WaitDialogs(2);
				Assert.Contains("A hotel lobby at check-in time", app.Dialogs[1]);
			});
		}

		[Fact]
		public void ImageOfAStoryWithoutOneSaysSo()
		{
			App.Run(delegate (App app)
			{
				// Story 1 has no picture, so the NewsImage menu shows NoStoryImageMsg and starts
				// no request.
				Open(app, 1);
				app.Click("NewsImage");
				app.WaitDialogs(1);
				Assert.Contains("NoStoryImageMsg", app.Dialogs[0]);
				Assert.Null(app.Form.ProxyControl);
			});
		}

		[Theory]
		[InlineData("", null)]
		[InlineData("Personal", "EMail Personal to ann@example.com: New nonstop routes to Europe this spring")]
		[InlineData("Personal,Work", "EMail Work to ann@example.com: New nonstop routes to Europe this spring")]
		public void EMailStoryUsesTheAccounts(string accounts, string sent)
		{
			// Mail accounts are global device state, so they are replaced for this test and
			// restored in finally even when an assertion fails.
			List<string> saved = Device.Mail.Accounts;
			// RemoveEmptyEntries turns the empty string into no accounts and "Personal,Work" into
			// two.
			Device.Mail.Accounts = new List<string>(accounts.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
			try
			{
				App.Run(delegate (App app)
				{
					Open(app, 1);
					// With more than one account a picker comes first and is answered with Work,
					// then the address dialog follows.
					if (Device.Mail.Accounts.Count > 1)
					{
						app.Answers.Enqueue(Fill("Accounts", "Work"));
					}
					if (sent != null)
					{
						app.Answers.Enqueue(Fill("To", "ann@example.com"));
					}
					app.CommandBar(Mail);
					// Sent mail is read from device log lines that start with EMail.
					List<string> mails = Device.DeviceLog.Lines.FindAll(delegate (string l) { return l.StartsWith("EMail"); });
					if (sent == null)
					{
						Assert.Contains("NoActiveEmailAcctsMsg", app.Dialogs[0]);
						Assert.Empty(mails);
					}
					else
					{
						Assert.Equal(new string[] { sent }, mails);
						Assert.StartsWith(SharedStrings.EMailStory, app.Dialogs[app.Dialogs.Count - 1]);
						// The dialog count equals the account count: one account shows one dialog,
						// two accounts show the picker plus one more.
						Assert.Equal(Device.Mail.Accounts.Count, app.Dialogs.Count);
					}
				});
			}
			finally
			{
				Device.Mail.Accounts = saved;
			}
		}

		[Fact]
		public void MarkAllReadMarksOnlyThatCategory()
		{
			App.Run(delegate (App app)
			{
				// A second category with one unread item shows that MarkAllRead leaves other
				// categories alone.
				NewsItem other = new NewsItem();
				other.ID = "X1";
				NewsItemsCache.Instance.UpdateItems("OTHER", new List<NewsItem>(new NewsItem[] { other }));
				Open(app, 0);
				app.CommandBar(Back);
				// Opening story 0 already left 4 unread.
				Assert.Equal(4, NewsItemsCache.Instance.UnreadItems("REDTRAVEL"));
				app.Click("MarkAllRead");
				Assert.Equal(0, NewsItemsCache.Instance.UnreadItems("REDTRAVEL"));
				Assert.True(Stories.TrueForAll(delegate (NewsItem n) { return n.ReadStory; }));
				Assert.Equal(1, NewsItemsCache.Instance.UnreadItems("OTHER"));
			});
		}

		[Fact]
		public void ReadMarksFullTextAndImageSurviveAnUpdate()
		{
			App.Run(delegate (App app)
			{
				// Read mark, full text and image of story 0 are set before a second update, which
				// must keep all three on the merged items with 5 stories and 4 unread.
				Open(app, 0);
				app.CommandBar(Full);
				app.WaitRequest();
				app.CommandBar(Image);
				app.WaitRequest();
				app.CommandBar(Back);
				app.Click("Update");
				app.WaitRequest();
				Assert.Equal(5, Stories.Count);
				Assert.True(Stories[0].ReadStory);
				Assert.False(Stories[0].Summary);
				Assert.Contains("on Monday", Stories[0].Story);
				Assert.NotNull(Stories[0].NewsImage);
				Assert.Equal(4, NewsItemsCache.Instance.UnreadItems("REDTRAVEL"));
				// Opening a story after the update still marks the cache's item read.
				app.Select("StoryList", "StoryListHandler", 1);
				Assert.True(Stories[1].ReadStory);
			});
		}
	}
}
