/*
 * Browses the locally backed-up messages of the signed-in account. Folder names fill cbFolders and
 * the chosen folder's messages fill listViewMessages. Selecting a message shows its HTML body,
 * attachments and headers, and selecting an attachment previews its thumbnail. FillLabelComboBox
 * is the main refresh path: it synchronizes mailboxes, reads folders and messages from the
 * LocalMailbox, and sets the storage and last-backup status labels. _messagesFiltered holds the
 * current folder's messages and is shared by the folder, search and selection handlers, which map
 * list rows back to messages by date, subject and sender. Clicking a column header sorts the
 * list's default collection view by that column.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using System.Windows.Shapes;
using PrivaLix.Base.Interfaces;
using PrivaLix.Base.DataItems;
using PrivaLix.Base.Helpers;
using PrivaLix.ConsoleOffice.Properties;
using System.Net.NetworkInformation;
using System.Net.Mail;
using PrivaLix.DataItems;
using PrivaLix.LocalStorageEngine;

namespace PrivaLix.ConsoleOffice.Dialogs
{
    /// <summary>
    /// Interaction logic for WMessages.xaml
    /// </summary>
    public partial class MessagesDialog : Window
    {
        #region Private fields

        /// <summary>
        /// Index 0 is the paper-clip icon for messages with attachments and index 1 is the icon for
        /// messages without any, each built from its name through ImageConverter.
        /// </summary>
        private readonly List<ImageSource> _imagesAttach = new[] { "attachment", "none" }.Select(name => new Controls.ImageConverter().ConvertFromString(name) as ImageSource).ToList();
        /// <summary>
        /// The backed-up messages of the signed-in account.
        /// </summary>
        private LocalMailbox Mailbox { get; } = new LocalMailbox(Localstorage.Database, Globals.Instance.SignedInAddress);
        /// <summary>
        /// This stays null when GetFolders returns something other than a
        /// List&lt;MailboxFolder&gt;, because of the as cast; the folder loop and the selection
        /// handler both allow for that.
        /// </summary>
        private List<MailboxFolder> _folders;
        //Exchange work data
        private List<IMailMessage> _messagesFiltered;
        /// <summary>
        /// This is set when a message row is selected, and it is read by the attachment handler,
        /// the Properties menu item and the browser navigation handler.
        /// </summary>
        private IMailMessage _currentMessage;
        private IAttachment _currentAttachment;
        //Messages list sorting
        private string _sortBy;
        /// <summary>
        /// Together with _lastHeaderClicked, this decides whether a header click reverses the
        /// current order or starts a new ascending sort.
        /// </summary>
        private ListSortDirection _lastDirection = ListSortDirection.Ascending;
        private GridViewColumnHeader _lastHeaderClicked;

        /// <summary>
        /// This is read only by cbFolders_SelectionChanged, together with _folders, to skip
        /// reloading while folders are not yet available.
        /// </summary>
        public bool IsLoading { get; set; }
        #endregion

        #region Contructor

        /// <summary>
        /// Class constructor 
        /// </summary>
        public MessagesDialog(Window owner)
        {
            InitializeComponent();
            // The window borrows the ribbon style when its owner is the main window, and uses the
            // plain form style otherwise.
            WMessagesWindow.Style = (Style)TryFindResource(owner.GetType().Name == "MainWindow" ? "RibbonWindowStyle" : "FormStyle");
        }
        #endregion

        #region  Private Methods

        /// <summary>
        /// Convert from bitmap to image source.
        /// </summary>
        /// <param name="bitmap">Bitmap for convert.</param>
        /// <returns>Сonverted image.</returns>
        private BitmapSource Convert(System.Drawing.Bitmap bitmap)
        {
            // GetHbitmap creates a GDI handle that .NET does not free, so the finally block
            // releases it with DeleteObject even when the conversion throws.
            var hBitmap = bitmap.GetHbitmap();
            try
            {
                return System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                    hBitmap,
                    IntPtr.Zero,
                    Int32Rect.Empty,
                    BitmapSizeOptions.FromWidthAndHeight(bitmap.Width, bitmap.Height));
            }
            finally
            {
                DeleteObject(hBitmap);
            }
        }

        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Get Folders from Exchange and fill up ComboBox.
        /// </summary>
        /// <param name="folderSelectedIndex">Index to select.</param>
        public async Task FillLabelComboBox(int folderSelectedIndex = 0)
        {
            // needSync stays null when no mailbox is marked for active sync, because
            // FirstOrDefault then returns null and reading ArchivedDate throws into the empty
            // catch.
            DateTimeOffset? needSync = null;

            var mailboxes = await MailboxManager.SynchronizeMailboxes();

            var mailbox = mailboxes.Where(a => a.IsActiveSync).FirstOrDefault();
            try
            {
                needSync = mailbox.ArchivedDate;

            }
            catch {; }//Mailbox has been deleted;

            // The index is set both before and after the folder names are added, because before
            // the await the combo box may not yet hold the requested entry.
            cbFolders.SelectedIndex = folderSelectedIndex;
            _folders = await Mailbox.GetFolders() as List<MailboxFolder>;

            foreach (var itemFolder in _folders ?? Enumerable.Empty<MailboxFolder>())
            {
                // Names already present are skipped, so repeated refreshes after a manual backup
                // do not add the same folder twice.
                if (!cbFolders.Items.Contains(itemFolder.Name))
                {
                    cbFolders.Items.Add(itemFolder.Name);
                }
            }

            cbFolders.SelectedIndex = folderSelectedIndex;
            // This guards against an index beyond the loaded folders; for example, index 3 with
            // only 2 folders, or with _folders null, falls back to folder 0.
            var folderIndex = _folders != null && _folders.Count > folderSelectedIndex ? folderSelectedIndex : 0;
            _messagesFiltered = (await Mailbox.GetMessages(folderIndex, needSync)).ToList();
            // HasAttachments().Result blocks until it finishes for each message, to pick the icon;
            // the rows are then ordered newest first.
            listViewMessages.ItemsSource = _messagesFiltered.Select(item =>
            new MessageItem
            {
                Type = item.HasAttachments().Result
                    ? _imagesAttach.ElementAt(0)
                    : _imagesAttach.ElementAt(1),
                From = item.SenderAddress,
                Subject = item.Subject,
                To = item.RecipientAddresses,
                Date = item.DateTime,
                Size = item.DisplatSize,
                ArchivingDate = item.ArchivingDate
            }).OrderByDescending(a => a.Date).ToList();

            // The storage size is read asynchronously for the signed-in address and formatted by
            // ToReadableString.
            toolStripStatusTotal.Content = $"{ConsoleOffice.Properties.Resources.strTotalStorageUsed}: {(await App.Instance.GetStorageInfoAsync(Globals.Instance.SignedInAddress)).Length.ToReadableString()}";
            // The last backup date is shown in local time, and a null date leaves the text after
            // the colon empty.
            toolStripStatusLastBackup.Content = $"{ConsoleOffice.Properties.Resources.strLastBackup}: {Mailbox.GetLastBackupDate()?.LocalDateTime}";
        }

        /// <summary>
        /// Sort messages list by the last clicked column.
        /// </summary>
        private void SortMessages()
        {
            // The default view is null when ItemsSource is null, which happens before any messages
            // are loaded. Clearing first keeps a single sort key, so only the last clicked column
            // orders the list.
            var dataView = CollectionViewSource.GetDefaultView(listViewMessages.ItemsSource);
            if (dataView == null)
                return;

            dataView.SortDescriptions.Clear();
            dataView.SortDescriptions.Add(new SortDescription(_sortBy, _lastDirection));
            dataView.Refresh();
        }
        #endregion

        #region Event Handlers

        #region Window Events
        private async void cbFolders_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // && binds tighter than ||, so this reads as (_folders null and loading) or no
            // selection. For example, SelectedIndex -1 always returns here, while _folders null
            // with IsLoading false still reloads.
            if (this._folders == null && IsLoading || cbFolders.SelectedIndex < 0)
            {
                return;
            }

            // Unlike FillLabelComboBox, this reload passes no sync date, leaves Type unset so the
            // attachment icon column stays empty, and keeps the order that GetMessages returns.
            this._messagesFiltered = (await Mailbox.GetMessages(cbFolders.SelectedIndex)).ToList();
            this.listViewMessages.ItemsSource = this._messagesFiltered.Select(item =>
            new MessageItem
            {
                From = item.SenderAddress,
                Subject = item.Subject,
                To = item.RecipientAddresses,
                Date = item.DateTime,
                Size = item.DisplatSize,
                ArchivingDate = item.ArchivingDate
            })
                .ToList();
        }
        private async void tbSearchTextChanged(object sender, TextChangedEventArgs e)
        {
            // Fewer than two non-blank characters restores the current folder's list; if no folder
            // has loaded, _messagesFiltered is null and ItemsSource becomes null.
            if (this.tbSearch.Text.Trim().Length < 2)
            {
                this.listViewMessages.ItemsSource = this._messagesFiltered?.Select(item =>
                new MessageItem
                {
                    From = item.SenderAddress,
                    Subject = item.Subject,
                    To = item.RecipientAddresses,
                    Date = item.DateTime,
                    Size = item.DisplatSize,
                    ArchivingDate = item.ArchivingDate
                })
                     .ToList();
                return;
            }

            var text = this.tbSearch.Text;
            // The text is captured before the await, so the check that follows can compare it with
            // whatever the box holds when Filter finishes.
            var found = await Mailbox.Filter(text);
            // A newer search has been typed meanwhile: its own results are shown.
            if (text != this.tbSearch.Text)
                return;

            this.listViewMessages.ItemsSource = found.Select(item =>
                new MessageItem
                {
                    From = item.SenderAddress,
                    Subject = item.Subject,
                    To = item.RecipientAddresses,
                    Date = item.DateTime,
                    Size = item.DisplatSize,
                    ArchivingDate = item.ArchivingDate
                })
                .ToList();
        }
        private void WMessagesWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The messages panel follows the window width with a 30-unit margin.
            this.dockPanelMessages.Width = this.WMessagesWindow.Width - 30;
        }
        private async void ManualBackup_Click(object sender, RoutedEventArgs e)
        {
            // After the backup the list is reloaded in the same folder; Math.Max turns an empty
            // selection of -1 into folder 0.
            ConsoleHelper.RunManualBackup();
            await FillLabelComboBox(Math.Max(cbFolders.SelectedIndex, 0));
        }

        private void MenuItem_Properties_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any exception from building or showing the dialog, including one from a null
                // _currentMessage when no row was picked, is logged instead of propagating.
                var properties = new Properties.PropertiesWindow(_currentMessage);
                properties.Owner = this;
                properties.ShowDialog();
            }
            catch (Exception ex)
            {
                Logger.Error("Properties", ex);
            }
        }

        /// <summary>
        /// The first folder is chosen while none is; coming back to the window keeps the user's folder.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {
            if (cbFolders.SelectedIndex >= 0)
                return;
            cbFolders.SelectedIndex = -1;
            cbFolders.SelectedIndex = 0;
        }
        #endregion Window events

        #region Outlook Messages Events
        /// <summary>
        /// Messages list column header click handler. Sorts messages by the clicked column.
        /// </summary>
        /// <param name="sender">Object that send event.</param>
        /// <param name="e">Event argument. Contains clicked header as original source.</param>
        private void MessagesColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            var headerClicked = e.OriginalSource as GridViewColumnHeader;
            // The padding header is the empty area to the right of the last column, and it has no
            // Column to sort by.
            if (headerClicked == null || headerClicked.Role == GridViewColumnHeaderRole.Padding)
                return;

            // The sort key is the path of the column's DisplayMemberBinding, which matches a
            // MessageItem property name. Columns bound in any other way have no path and are
            // ignored.
            var sortBy = (headerClicked.Column.DisplayMemberBinding as Binding)?.Path.Path;
            if (sortBy == null)
                return;

            // Clicking the same header again reverses the order, for example Ascending to
            // Descending, while a different header always starts Ascending.
            if (headerClicked == _lastHeaderClicked)
                _lastDirection = _lastDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
            else
                _lastDirection = ListSortDirection.Ascending;

            _lastHeaderClicked = headerClicked;
            _sortBy = sortBy;
            SortMessages();
        }

        /// <summary>
        /// Messages list selection changed event handler.
        /// </summary>
        /// <param name="sender">Object that send message.</param>
        /// <param name="e">Event argument. Contain selected item as List</param>
        private void MessagesList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count < 1)
                return;

            var selecteditem = e.AddedItems[0] as MessageItem;
            if (selecteditem == null)
                return;

            // Rows hold copies of the fields, so the message is found again by date, subject and
            // sender; when several messages share all three, the first one wins.
            _currentMessage = this._messagesFiltered
                .Where(a => a.DateTime == selecteditem.Date)
                .Where(a => a.Subject == selecteditem.Subject)
                .Where(a => a.SenderAddress == selecteditem.From)
                .FirstOrDefault();

            // The inline HTML arrives as byte chunks that are flattened and decoded as UTF-8
            // before being handed to the browser.
            var bytes = _currentMessage.GetInlineHtml().Flatten();
            webBrowser.NavigateToString(System.Text.Encoding.UTF8.GetString(bytes.ToArray()));

            // GetAttachments().Result blocks until the list is ready. Size is stored as text so
            // the attachment handler can match it against a.Size.ToString().
            listViewAttachmentsNames.ItemsSource = _currentMessage.GetAttachments().Result.Select(a =>
            new AttachmentItem
            {
                FileName = a.FileName,
                Size = a.Size.ToString()
            })
                .ToList();

            // Each header is split at its first colon only, so "Subject: Re: hi" gives Header
            // "Subject" and Value "Re: hi", while a line without a colon gets an empty Value.
            listViewHeaders.ItemsSource = _currentMessage.Headers.Select(header => header.Split(new[] { ':' }, 2))
                .Select(parts => new HeaderItem { Header = parts[0], Value = parts.Length > 1 ? parts[1].Trim() : string.Empty })
                .ToList();
        }

        /// <summary>
        /// Attachments selection changed handler.
        /// </summary>
        /// <param name="sender">Object that send event.</param>
        /// <param name="e">Event argument. Containts selected attachment item.</param>
        private async void AttachmentsNames_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count < 1)
                return;

            var item = e.AddedItems[0] as AttachmentItem;
            if (item == null)
                return;

            // The attachment is found again by file name and the text form of its size, mirroring
            // how the rows were built in MessagesList_SelectionChanged.
            _currentAttachment = (await this._currentMessage.GetAttachments())
                .Where(a => a.FileName == item.FileName)
                .Where(a => a.Size.ToString() == item.Size)
                .FirstOrDefault();

            // default(IAttachment) is null, so this returns when no attachment matched.
            if (_currentAttachment == default(IAttachment))
                return;

            base.Cursor = System.Windows.Input.Cursors.Wait;
            try
            {
                // Only thumbnails that are System.Drawing.Bitmap get a preview, but the tab below
                // is switched either way.
                var bitmap = this._currentAttachment.Thumbnail as System.Drawing.Bitmap;
                if (bitmap != null)
                {
                    var source = Convert(bitmap);
                    // GetFileName drops any directory part, so "docs/report.pdf" becomes
                    // report.pdf.png in the temp folder. FileMode.Create overwrites an earlier
                    // preview with the same name.
                    var previewPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetFileName(_currentAttachment.FileName) + ".png");
                    using (var fileStream = new FileStream(previewPath, FileMode.Create, FileAccess.Write))
                    {
                        var encoder = new PngBitmapEncoder();
                        encoder.Frames.Add(BitmapFrame.Create(source));
                        encoder.Save(fileStream);
                    }
                    attachmentWebBrowser.Navigate(new Uri(previewPath));
                }
                // This brings the third tab of the message info control, which holds the preview
                // browser, to the front.
                this.tabControlMessagesInfo.SelectedItem = tabControlMessagesInfo.Items[2];
            }
            finally
            {
                // The wait cursor is restored in finally, so a failed preview does not leave it
                // spinning.
                base.Cursor = System.Windows.Input.Cursors.Arrow;
            }
            return;
        }
        #endregion

        #endregion

        private void webBrowser_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            if (_currentMessage == null || e.Uri == null)
                return;

            // A move to about:blank is cancelled and replaced by the current message's HTML, so
            // the body view does not go empty; any other URI navigates normally.
            if (e.Uri.ToString() == "about:blank")
            {
                var bytes = this._currentMessage.GetInlineHtml().Flatten();
                ((WebBrowser)sender).NavigateToString(System.Text.Encoding.UTF8.GetString(bytes.ToArray()));

                e.Cancel = true;
                return;
            }
        }

        #region List items
        /// <summary>
        /// Row of the messages list.
        /// </summary>
        private class MessageItem
        {
            /// <summary>
            /// These property names are the binding paths read by MessagesColumnHeader_Click, so
            /// renaming one changes which columns can be sorted.
            /// </summary>
            public ImageSource Type { get; set; }
            public string From { get; set; }
            public string Subject { get; set; }
            public string To { get; set; }
            public DateTime Date { get; set; }
            public string Size { get; set; }
            public DateTimeOffset? ArchivingDate { get; set; }
        }

        /// <summary>
        /// Row of the attachments list.
        /// </summary>
        private class AttachmentItem
        {
            /// <summary>
            /// Size is text so that it can be compared directly with a.Size.ToString() when the
            /// attachment is looked up again.
            /// </summary>
            public string FileName { get; set; }
            public string Size { get; set; }
        }

        /// <summary>
        /// Row of the headers list.
        /// </summary>
        private class HeaderItem
        {
            public string Header { get; set; }
            public string Value { get; set; }
        }
        #endregion
    }
}
