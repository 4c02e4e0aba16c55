/*
 * Part of the main form that handles the news story viewer's command bar and menu, emailing
 * stories, flight status lookups, purchase and share. Network requests all go through the single
 * ProxyControl field. When it is already set, a new request is ignored. Otherwise a proxy server
 * object is set up, wrapped in a ProxyServerProgressControl docked at the bottom, and linked to a
 * completion handler. Each handler reads the proxy from ProxyControl before removing, disposing
 * and clearing it. It then processes the response and calls SetViewType with the current view.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using PEXShared.Forms;
using PEXShared.Interfaces;
using PEXShared.Controls;
using PEXShared.Data;
using PEXShared.Handler_Support;
using PEXShared.Miscellaneous;
using PEXShared.Server;
using PEXShared.Server.Supercall;
using PEXShared.util.logging;
using Travel.Server;




namespace Travel.Forms
{
    public partial class MainForm : BaseForm
    {
        public enum 	ViewTypes {NONE, ENTRY, 
									FlightStatusSearch, FlightScheduleSearch, FlightAirport, FlightResults, FlightInfo,
									HotelSearch, HotelOptions, HotelRecent, HotelResults, HotelInfo,
									TravelLinksTop, TravelLinksList, CurrencyConverter, LiveAssist, LiveAssistInfo,
									StoryList, Story, PageOne, Extras}

		/// <summary>
		/// Parameterless callback, for running a method on the form's thread through Invoke.
		/// </summary>
		private delegate void Task();
        /// <summary>
        /// One static logger named "Travel" is shared by all instances of the form.
        /// </summary>
        protected static Logger logger = LogManager.getLogManager().getLogger("Travel");

   
        /// <summary>
        /// Rebuilds the command bar from scratch for the current story. Back and Mail always
        /// appear, Full only for summaries, and Image only when HasImage is 'Y'. PageOne is added
        /// in every case except a summary with an image. The menu items are enabled to match.
        /// </summary>
        private void ManageStoryViewerMenu()
        {
            CommandBar.Clear();
            if (StoryViewerHandler.Story.Summary)
            {
                if (StoryViewerHandler.Story.HasImage == 'Y')
                {
                    menuFullStory.Enabled = true;
                    menuNewsImage.Enabled = true;
							
                    CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Full, CMDBAR_FULLSTORY));
                    CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Mail, CMDBAR_MAILSTORY));
                    CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Image, CMDBAR_IMAGE));
                }
                else
                {
                    menuFullStory.Enabled = true;
                    menuNewsImage.Enabled = false;
						
                    CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Full, CMDBAR_FULLSTORY));
                    CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Mail, CMDBAR_MAILSTORY));
                    CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                }
            }
            else
            {
                menuFullStory.Enabled = false;
                if (StoryViewerHandler.Story.HasImage == 'Y')
                {
                    menuNewsImage.Enabled = true;

                    CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Mail, CMDBAR_MAILSTORY));
                    CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Image, CMDBAR_IMAGE));
                    CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                }
                else
                {
                    menuNewsImage.Enabled = false;

                    CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Mail, CMDBAR_MAILSTORY));
                    CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                }
            }
            // Toolbar visibility follows the user setting after every rebuild.
            CommandBar.Visible = ExpressSettings.ShowToolbar;
        }

        private void menuMarkAllRead_Click(object sender, System.EventArgs e)
        {
            // Marks every item in the list's category as read, then repaints the list so the new
            // state is shown.
            NewsItemsCache.Instance.MarkAllRead(StoryListHandler.CategoryID);
            StoryList.Invalidate();
        }

        private void menuFullStory_Click(object sender, System.EventArgs e)
        {
			// Only one proxy request can run at a time; clicks during a request are ignored.
			if (ProxyControl != null) return;

            NewsProxyServer proxy = new NewsProxyServer();
            proxy.FullStoryItem = StoryViewerHandler.Story;

            HideAll();
            ProxyControl = new ProxyServerProgressControl(this, proxy);
			if (ProxyControl != null) 
			{
				ProxyControl.ProxyRequestCompleted += new ProxyRequestCompleted(ProxyControl_ProxyRequestCompleted_FullStory);
				ProxyControl.Dock = DockStyle.Bottom;
				Controls.Add(ProxyControl);
			}
            SetViewType(ViewType);
        }

		private void menuNewsVideo_Click(object sender, System.EventArgs e)
		{
		}

		private void menuNewsImage_Click(object sender, EventArgs e)
		{
			if (ProxyControl != null) return;

			if (StoryViewerHandler.Story.HasImage == 'N')
			{
				MessageBox.Show(SharedStrings.NoStoryImageMsg);
				return;
			}

			//If first time, download image
			if (StoryViewerHandler.Story.NewsImage == null)
			{
                NewsProxyServer proxy = new NewsProxyServer();
				proxy.ImageItem = StoryViewerHandler.Story;
			
				HideAll();
				ProxyControl = new ProxyServerProgressControl(this, proxy);
				if (ProxyControl != null) 
				{
					ProxyControl.ProxyRequestCompleted += new ProxyRequestCompleted(ProxyControl_ProxyRequestCompleted_NewsImage);
					ProxyControl.Dock = DockStyle.Bottom;
					Controls.Add(ProxyControl);
				}
				SetViewType(ViewType);
			}
			else
			{
				ShowNewsImage(StoryViewerHandler.Story);
			}
		}

        private void menuEMailStory_Click(object sender, System.EventArgs e)
        {
            // The story comes from the list selection, not from the story viewer.
            NewsItem story = StoryListHandler.GetSelectedItem() as NewsItem;

            List<OutlookAccount> accounts = Utility.GetEMailAccounts();
            if (accounts.Count == 0)
            {
                MessageBox.Show(SharedStrings.NoActiveEmailAcctsMsg, SharedStrings.AppName);
                return;
            }

            // With one account it is used directly, and with several the user picks one.
            // Cancelling leaves sAccount empty, so no email form is shown.
            string sAccount = string.Empty;
            if (accounts.Count == 1)
            {
                sAccount = accounts[0].Name;
            }
            else
            {
                OutlookAccountsForm frmAccts = new OutlookAccountsForm();
                if (frmAccts.ShowDialog() == DialogResult.OK)
                {
                    sAccount = frmAccts.AccountName;
                }
                frmAccts.Dispose();
                // Brings the main form back to the front after the modal dialog closes.
                Activate();
            }

            if (sAccount != string.Empty)
            {
                OutlookEMailForm frmEMail = new OutlookEMailForm();
                if (frmEMail.ShowDialog() == DialogResult.OK)
                {
					Utility.EMail(sAccount, frmEMail.rfTo.StrFieldValue, story.Title, story.Story, story.NewsImage);
                }
                frmEMail.Dispose();
                Activate();
            }
        }
		
		private void ProxyControl_ProxyRequestCompleted_NewsStories(object sender)
		{
			// The proxy must be read before ProxyControl is set to null below; this handler
			// expects a SupercallProxyServer.
			SupercallProxyServer proxy = (SupercallProxyServer)ProxyControl.ProxyServer;
			HideAll();

			Controls.Remove(ProxyControl);
			ProxyControl.Dispose();
			ProxyControl = null;
			SetViewType(ViewType);

            // If no data came back, the view is restored but no caches, lists or banner are
            // updated.
            if (proxy.dataStream != null)
            {
                proxy.ProcessResponse();
                EntryHandler.UpdateAvailableItems();
                StoryListHandler.RefreshFromCache();
                UpdateAdBanner(true);
            }
		}

		private void ProxyControl_ProxyRequestCompleted_NewsImage(object sender)
		{
			NewsProxyServer proxy = (NewsProxyServer)ProxyControl.ProxyServer;
			HideAll();

			Controls.Remove(ProxyControl);
			ProxyControl.Dispose();
			ProxyControl = null;
			SetViewType(ViewType);

			// The image is shown only when ProcessResponse reports success.
			if (proxy.ProcessResponse()) 
			{
				ShowNewsImage(proxy.Item);
			}
		}

		private void ProxyControl_ProxyRequestCompleted_FullStory(object sender)
		{
			NewsProxyServer proxy = (NewsProxyServer)ProxyControl.ProxyServer;
			HideAll();
			Controls.Remove(ProxyControl);
			ProxyControl.Dispose();
			ProxyControl = null;

			// SetViewType runs after the response is processed, so the restored view already uses
			// the story viewer source.
			if (proxy.ProcessResponse()) 
			{
                StoryViewer.SupportStoryViewer = StoryViewerHandler;
			}
			SetViewType(ViewType);
		}

		private void ctlFlightInfo_FlightStatusRequested(object sender, object leg)
		{
			if (ProxyControl != null)
				return;
			// Only starts when the "FLIGHT" channel can update. Unlike the news requests, the
			// current view is not hidden while the progress control is shown.
			if (ChannelManagement.CanUpdate("FLIGHT")) 
			{
				FlightStatusProxyServer server = new FlightStatusProxyServer();
				if (server != null)
				{
					server.Flight = leg as FlightLeg;

					ProxyControl = new ProxyServerProgressControl(this, server);
					if (ProxyControl != null) 
					{
						ProxyControl.ProxyRequestCompleted += new ProxyRequestCompleted(ProxyControl_ProxyRequestCompleted_FlightStatus);
						ProxyControl.Dock = DockStyle.Bottom;
						Controls.Add(ProxyControl);
					}
				}
			}
		}

		private void ProxyControl_ProxyRequestCompleted_FlightStatus(object sender)
		{
			FlightStatusProxyServer proxy = (FlightStatusProxyServer)ProxyControl.ProxyServer;
			HideAll();

			Controls.Remove(ProxyControl);
			ProxyControl.Dispose();
			ProxyControl = null;

			// The result of ProcessResponse is not read: only a message in the static
			// ProxyServerBase.LastError is shown.
			proxy.ProcessResponse();
			if (ProxyServerBase.LastError != string.Empty) 
			{
				MessageBox.Show(ProxyServerBase.LastError, SharedStrings.FlightStatus, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
			SetViewType(ViewType);
		}

		private void menuItemMoreInfo_Click(object sender, System.EventArgs e)
		{
			vType = ViewTypes.LiveAssistInfo;
		}

		private void menuItemPurchase_Click(object sender, System.EventArgs e)
		{
			Helper.ShowPexPurchaseForm(this, "FLIGHT");

			// Updates the purchase menu item once the purchase form call returns.
			Utility.ManagePurchaseMenuItem(menuItemPurchase, "FLIGHT");
		}

		private void menuShare_Click(object sender, System.EventArgs e)
		{
			// If no common service is available, Share does nothing.
			IProvideCommonService service = Utility.CommonService;
			if (service != null)
			{
				service.ShareContent(this, ShareContext.TravelPage, null);
			}
		}
    }
}
