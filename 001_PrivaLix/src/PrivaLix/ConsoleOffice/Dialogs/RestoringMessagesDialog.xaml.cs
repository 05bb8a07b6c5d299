/*
 * Drives the restoring of messages back to the Inbox through static MailOperations members, using
 * the text of lblInfo as the dialog's page state. When the dialog loads on the "PageAuthorization"
 * page, it sets the shared client's Authorization header and then relabels itself
 * "PageFinishedRestoration", so that the Yes button starts the restore. On any other page it
 * restores as soon as it loads. RestoreTrusted runs the MailOperations calls on a worker task and
 * routes every control update through Dispatcher. Event_MessageRestored counts restored messages
 * against progressBar.Maximum and switches to the finished text once the count reaches it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using Microsoft.IdentityModel.Clients.ActiveDirectory;
using Microsoft.Office365.OutlookServices;

using Result = System.Windows.Forms.DialogResult;

using PrivaLix.ConsoleOffice.Base;

using Email = PrivaLix.Base.Interfaces.IMailMessage;

#pragma warning disable 1591

namespace PrivaLix.ConsoleOffice.Dialogs
{
    public partial class RestoringMessagesDialog : Window
    {
        /// <summary>
        /// Counts restore events received, whether or not each one updated the text; btnYes_Click
        /// copies it into the progress bar.
        /// </summary>
        private int m_confirmedMessages = 0;
        private IList<PrivaLix.Base.Interfaces.IMailMessage> m_messages;

        /// <summary>
        /// The negative top margin moves the buttons panel up out of view until restoring finishes;
        /// buttonShowMargin puts it back.
        /// </summary>
        private readonly Thickness buttonHideMargin = new Thickness(3, -100, 0, 0);
        private readonly Thickness buttonShowMargin = new Thickness(3, 0, 0, 0);

        /// <summary>
        /// The message list is stored before ShowDialog because OnLoaded runs while ShowDialog is
        /// blocking, and this call returns only after the window closes.
        /// </summary>
        public static void ShowRestorationProgress (Window windows, IList<PrivaLix.Base.Interfaces.IMailMessage> messages)
        {
            RestoringMessagesDialog dlg = new RestoringMessagesDialog();
            dlg.m_messages = messages;
            dlg.ShowDialog();
        }

        private async System.Threading.Tasks.Task GetAccessToken ()
        {
            // Sets the stored token as the Authorization header on the shared client, replacing a
            // value left by an earlier opening of this dialog.
            MailOperations.OutlookClientSingleton.ClientInstance.HttpClient.DefaultRequestHeaders.Remove("Authorization");
            MailOperations.OutlookClientSingleton.ClientInstance.HttpClient.DefaultRequestHeaders.Add(
                "Authorization", MailOperations.token);
            // Empties the current message list, so a later restore fills it from scratch.
            PrivaLix.Base.AppResources.UserResources.CurrentMessageList.Clear();
        }

        private void OnRestorationDone()
        {
            // The label's text serves as the page state; btnYes_Click calls this only on the
            // "PageFinishedRestoration" page, so from there the second branch is shown.
            if (lblInfo.Content.ToString().Equals("PageAuthorization"))
            {
                labelInformationForUser.Content =
                    "Restoring trusted messages for " + MailOperations.userID;
            }
            else
            {
                labelInformationForUser.Content =
                    "Finished restoring trusted messages for user "
                    + MailOperations.userID;
            }
        }

        public RestoringMessagesDialog()
        {
            InitializeComponent();
        }

        private async System.Threading.Tasks.Task RestoreTrusted ()
        {
            // The label is read here on the UI thread, because the worker task below cannot touch
            // WPF controls directly.
            bool authorizationPage = lblInfo.Content.ToString().Equals("PageAuthorization");

            await System.Threading.Tasks.Task.Factory.StartNew (() =>
            {
                /* start the restoration */
                if (authorizationPage)
                {
                    // Invoke blocks the worker until the text is set, so the status appears before
                    // the slower mail calls begin.
                    Dispatcher.Invoke(() =>
                    {
                        rtbDescriptions.Document = new FlowDocument(new Paragraph(new Run(
                            "Getting authorization for user " + MailOperations.userID)));
                    });
                    // On the authorization page, poisoned messages are handled first and only then
                    // is trusted mail restored.
                    MailOperations.LookAfterPoisonedMessages();
                    MailOperations.RestoreTrustedMail(true);
                }
                else
                {
                    Dispatcher.Invoke(() =>
                    {
                        rtbDescriptions.Document = new FlowDocument(new Paragraph(new Run(
                            "Getting trusted messages restoration data for user: '" +
                            MailOperations.userID + "'.")));
                    });

                    // The shared accumulator is created on first use and cleared on later runs, so
                    // entries from an earlier restore do not carry over.
                    if (MailOperations.__accumulatorList == null)
                        MailOperations.__accumulatorList = new LocalDataMgr.DB.MessageDB.MessageList();
                    else
                        MailOperations.__accumulatorList.Clear();

                    // The accumulator is given the shared Outlook client before restoreBackToInbox
                    // uses it.
                    MailOperations.__accumulatorList.Client = MailOperations.OutlookClientSingleton.ClientInstance;

                    MailOperations.restoreBackToInbox(true);
                    // After restoreBackToInbox returns, the current message list is rebuilt from
                    // the filled accumulator.
                    PrivaLix.Base.AppResources.UserResources.CurrentMessageList =
                        new LocalDataMgr.DB.MessageDB.MessageList(MailOperations.__accumulatorList);
                }
            });
        } 

        private void Event_MessageRestored (object p_sender, PrivaLix.Base.Events.MessageRestoredEventArgs p_eventArgs)
        {
            Dispatcher.Invoke(() =>
            {
                // The pre-increment counts this event before comparing. With Maximum 5, events 1
                // to 4 update the progress, and the 5th falls to the finished branch showing
                // "Restored 5". With Maximum 0, the very first event already finishes.
                if (++m_confirmedMessages < progressBar.Maximum) /* while we are restoring, we also consider it "confirmed to be restored" */
                {
                    if (lblInfo.Content.ToString().Equals("PageFinishedRestoration"))
                    {
                        rtbDescriptions.Document = new FlowDocument(new Paragraph(new Run(
                            "Restoring trusted message " + m_confirmedMessages.ToString() +
                            " ouf of " + progressBar.Maximum.ToString() + " total")));
                        progressBar.Value = m_confirmedMessages;
                    }
                    else
                    {
                        // On pages other than "PageFinishedRestoration", only messages that were
                        // attempted and succeeded update the text and the bar, but the count above
                        // still goes up for every event.
                        if (p_eventArgs.Message.RestorationAttempted &&
                            p_eventArgs.Message.RestorationSuccessfulForThisEmail)
                        {
                            rtbDescriptions.Document = new FlowDocument(new Paragraph(new Run(
                                "Restoring trusted message " + m_confirmedMessages.ToString() +
                                " ouf of " + progressBar.Maximum.ToString() + " total")));
                            progressBar.Value = m_confirmedMessages;
                        }
                    }
                }
                else
                {
                    // Brings the hidden buttons panel back into view now that restoring is done.
                    ButtonsPanel.Margin = buttonShowMargin;
                    rtbDescriptions.Document = new FlowDocument(new Paragraph(new Run(
                        "Restored " + m_confirmedMessages.ToString() + 
                        " trusted messages succcessfuly.\n")));
                    // Only on the authorization page is the user also told to quit the
                    // application.
                    if (lblInfo.Content.ToString().Equals("PageAuthorization"))
                    {
                        rtbDescriptions.Document.Blocks.Add(new Paragraph(new Run("Quit the application now")));
                    }

                    labelInformationForUser.Content = "Finished Restoring Trusted Messages";
                }
            });
        }

        private async void OnLoaded (object p_sender, RoutedEventArgs p_eventArgs)
        {
            // Hides the buttons until Event_MessageRestored reaches the finished branch.
            ButtonsPanel.Margin = buttonHideMargin;

            // Unlike the Equals checks elsewhere, this one matches any label text that contains
            // the marker.
            if (lblInfo.Content.ToString().IndexOf("PageAuthorization") >= 0)
            {
                try
                {
                    await GetAccessToken( );
                    rtbDescriptions.Document = new FlowDocument(new Paragraph(new Run(
                        "We will restore valid messages back to your Inbox. Please click on " + 
                        "the Begin Restoration button to start.")));
                    btnYes.Content = "Begin Restoration";
                    this.Title = "Restore Trusted Email Messages Back to Inbox";
                    // Switching the page state makes the next btnYes click start the restore
                    // instead of just closing.
                    lblInfo.Content = "PageFinishedRestoration";
                    DescriptionPanel.Visibility = Visibility.Visible;
                }
                catch (Exception ex)
                {
                    // The label is left unchanged here, so btnYes_Click takes its closing branch.
                    LocalLogger.LocalLogger.WriteToLogFile("Exception in authentication", ex);
                    rtbDescriptions.Document = new FlowDocument(new Paragraph(new Run(
                        "Caught exception while trying to authenticate with Office 365")));
                    btnYes.Content = "Close";
                    this.Title = "Can't Authenticate With Office 365 Access";
                }
            }
            else
            {
                // Any other page restores right away while loading, with no button click needed.
                await RestoreTrusted( );

                labelInformationForUser.Content =
                    "Restoring trusted messages for " + MailOperations.userID;
            }
        }

        private async void btnYes_Click (object p_sender, RoutedEventArgs e)
        {
            // The page state decides whether this click starts restoring (authorization done) or
            // only closes (authorization failed); both paths then close the window.
            if (lblInfo.Content.ToString().Equals("PageFinishedRestoration"))
            {
                // The progress panel is shown before the restore starts, so the events raised
                // during it are visible.
                ProgressPanel.Visibility = Visibility.Visible;
                OnRestorationDone();
                // Awaiting keeps the lines below from running until the worker task finishes.
                await RestoreTrusted( );
                btnYes.Content = "Close this window";
            }
            else
            {
                rtbDescriptions.Document = new FlowDocument(new Paragraph(new Run(
                    "Closing this window. Restoration of messages for '" + 
                    MailOperations.userID + "' is finished.")));

                btnYes.Content = "Close";
            }
            this.Title = "Finished Restoring Trusted Email Messages Back to Inbox";
            DescriptionPanel.Visibility = Visibility.Visible;
            ProgressPanel.Visibility = Visibility.Visible;
            // Puts the final count on the bar, including any events that did not update it.
            progressBar.Value = m_confirmedMessages;
            // Closes on both paths once the restore, if one ran, has finished.
            this.Close();
        }

        private void btnNo_Click (object p_sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}

#pragma warning restore 1591
