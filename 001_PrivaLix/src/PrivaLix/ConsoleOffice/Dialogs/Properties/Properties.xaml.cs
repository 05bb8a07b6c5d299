/*
 * Shows a properties dialog for either a mailbox or a single message, depending on which
 * constructor is used. The tab that does not apply is removed from OwnerDetailTabControl and the
 * window height is halved. For a message, a read-only text summary is written into
 * TextAdditionalInfo. For a mailbox, LoadAdditionalInfo fetches the matching contact through
 * ExchangeHelper into editable text boxes and keeps it in _mailContact. UpdateInfoBtn_Click later
 * copies the edited text into that contact and sends it with ExchangeHelper.UpdateContact, so an
 * update can only follow a completed load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using PrivaLix.Base.DataItems;
using PrivaLix.Base.Exchange;
using PrivaLix.Base.Interfaces;

namespace PrivaLix.ConsoleOffice.Dialogs.Properties
{
    /// <summary>
    /// Interaction logic for PropertiesWindow.xaml
    /// </summary>
    public partial class PropertiesWindow : Window
    {
        /// <summary>
        /// Each constructor sets only one of these two fields, and PropertiesWindow_Initialized
        /// decides which mode the window is in by checking which one is null.
        /// </summary>
        private IMailBox _curMailbox;
        private IMailMessage _curMessage;
        public PropertiesWindow(IMailBox mailbox)
        {
            _curMailbox = mailbox;
            // InitializeComponent must run before PropertiesWindow_Initialized, because that
            // method works on the tab control and window height that come from the XAML.
            InitializeComponent();
            PropertiesWindow_Initialized();

        }

        public PropertiesWindow(IMailMessage message)
        {
            _curMessage = message;
            InitializeComponent();
            PropertiesWindow_Initialized();
        }

        private void PropertiesWindow_Initialized()
        {
            if (_curMailbox == null)
            {
                // Message mode: the mailbox tab at index 0 is dropped, and the summary is filled
                // straight away from _curMessage.
                OwnerDetailTabControl.SelectedIndex = 1;
                OwnerDetailTabControl.Items.Remove(OwnerDetailTabControl.Items[0]);
                this.Height = this.Height / 2;
                FillMessageProperties();
                return;
            }



            // Mailbox mode: the message tab at index 1 is dropped, and the contact boxes stay
            // empty until LoadAdditionalInfo fills them.
            if (_curMessage == null)
            {
                OwnerDetailTabControl.SelectedIndex = 0;
                OwnerDetailTabControl.Items.Remove(OwnerDetailTabControl.Items[1]);
                this.Height = this.Height / 2;
            }

        }

        private void FillMessageProperties()
        {
            PlaceHolder.Text = _curMessage.Subject;
            StringBuilder builder = new StringBuilder();

            // Each field goes on its own line with a \n separator, while the closing permissions
            // line is fixed text that is not read from the message.
            builder = builder.Append("Type: message\n");

            builder = builder.Append($"Subject: {_curMessage.Subject}\n");

            builder = builder.Append($"From: {_curMessage.SenderAddress}\n");

            builder = builder.Append($"To: {_curMessage.RecipientAddresses}\n");

            builder = builder.Append($"CopyTo: {_curMessage.CCAddresses}\n");

            builder = builder.Append($"Date and time: {_curMessage.DateTime}\n");

            builder = builder.Append($"Size on disk: {_curMessage.DisplatSize}\n");

            builder = builder.Append("Actions allowed for others\n");

            builder.Append("Can read, can move, can delete, can classify, can share, can open, can modify");

            TextAdditionalInfo.Text = builder.ToString();
        }

        private void FolderCancelBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private MailContact _mailContact;
#pragma warning disable RECS0154 // Parameter is never used

        private async void LoadAdditionalInfo(object sender, RoutedEventArgs e)
#pragma warning restore RECS0154 // Parameter is never used
        {
            if (_curMailbox != null)
            {
                // The contact is looked up by the mailbox's address, and _mailContact keeps it so
                // that UpdateInfoBtn_Click can edit and resend the same object.
                _mailContact = await ExchangeHelper.RetriveContact(_curMailbox.MailAddress);
                this.ContactNameTxtBox.Text = _mailContact.DisplayName;
                this.CompanyTxtBox.Text = _mailContact.Company;
                this.JopTitleTxtBox.Text = _mailContact.JobTitle;
                this.ContactOutlookTxtBox.Text = _mailContact.Office;
                this.EmailAsTxtBox.Text = _mailContact.EmailAddresses;
                this.EmailWebTxtBox.Text = _mailContact.BusinessHomePage;
                this.EmailPhoneTxtBox.Text = _mailContact.BusinessPhones;
            }
        }


        private void UpdateInfoBtn_Click(object sender, RoutedEventArgs e)
        {
            // Until the contact is loaded there is nothing to update.
            if (_curMailbox != null && _mailContact != null)
            {
                // Only these six fields are copied back into the contact, and the e-mail address
                // box is not among them.
                _mailContact.DisplayName = this.ContactNameTxtBox.Text;
                _mailContact.Company = this.CompanyTxtBox.Text;
                _mailContact.JobTitle = this.JopTitleTxtBox.Text;
                _mailContact.Office = this.ContactOutlookTxtBox.Text;
                _mailContact.BusinessHomePage = this.EmailWebTxtBox.Text;
                _mailContact.BusinessPhones = this.EmailPhoneTxtBox.Text;

                MessageBox.Show("Update request is sent. After the update the changes will be visible in Outlook.");
                ExchangeHelper.UpdateContact(_mailContact);
            }
        }
    }
}
