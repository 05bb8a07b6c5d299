using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Threading.Tasks;
using MimeKit;
using PrivaLix.Base.DataItems;
using PrivaLix.Base.Exchange;
using PrivaLix.Base.Interfaces;
using System.IO;
using System.Linq;
using PrivaLix.Base;
using PrivaLix.Base.Configurations;
using PrivaLix.ConsoleOffice;
using PrivaLix.DataItems;
using PrivaLix.LocalStorageEngine;
using Xunit;

namespace Tests.PrivaLix
{
    /// <summary>
    /// The manual backup as the Messages dialog's button runs it, against the stand-in IMAP server, into the
    /// program's database as the start creates it.
    /// </summary>
    public class BackupTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so every test gets its own
        /// server with the same starting messages.
        /// </summary>
        private readonly ImapServer m_server = new ImapServer();
        private readonly string m_dataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        public BackupTests()
        {
            AdminObject.Folders.SetFolderPath();
            // Deleting the database file makes every update below run on an empty database, as at
            // the program's first start.
            File.Delete(Localstorage.Database.FileName);
            foreach (var update in new Updater(Localstorage.Database).Updates)
                DatabaseTests.RunAsSplashScreen(Localstorage.Database, update);
            // Backed-up .eml files are written under this path, in a folder named after the
            // account and then one per mail folder.
            Globals.Instance.Configuration.DataPath = m_dataPath;
            Globals.Instance.GoogleConnectionManager.SignIn(ImapServer.Address);
        }

        public void Dispose()
        {
            m_server.Dispose();
            // SignOut only returns false when a test has already signed out, so Dispose works
            // after Backup_NotSignedIn_FetchesNothing.
            Globals.Instance.GoogleConnectionManager.SignOut();
            // A new Configuration supplies the default data path to restore.
            Globals.Instance.Configuration.DataPath = new Configuration().DataPath;
            Directory.Delete(m_dataPath, true);
        }

        private static DataTable Rows(string p_sql) => Localstorage.Database.Query(p_sql);

        [Fact]
        public void Backup_StoresEveryMessage_ThenOnlyWhatIsNew()
        {
            UsageHistoryItem first = null;
            // An error would show a message box.
            Assert.Null(OptionsDialogTests.MessageShownBy(() => first = ConsoleHelper.RunManualBackup()));

            Assert.Equal(StopReason.Ok, first.StopReason);
            // The server starts with four messages, one of them in Projects.2025, and all four are
            // expected as files.
            Assert.Equal(4, first.UpdatedItemCount);
            var files = Directory.GetFiles(Path.Combine(m_dataPath, ImapServer.Address), "*.eml", SearchOption.AllDirectories);
            Assert.Equal(4, files.Length);
            Assert.Single(Directory.GetFiles(Path.Combine(m_dataPath, ImapServer.Address, "Projects.2025"), "*.eml"));
            // The session's data length must equal the summed size of the stored .eml files.
            Assert.Equal(files.Sum(file => new FileInfo(file).Length), first.UpdatedDataLength);
            var report = Rows("SELECT * FROM emailmessages WHERE subject = 'Monthly report'").Rows[0];
            Assert.Equal("INBOX", report["folder"]);
            Assert.True(File.Exists((string)report["filename"]));
            // Attachment rows refer to their message by its id.
            Assert.Equal(ImapServer.AttachmentName, Rows("SELECT filename FROM attachments WHERE idmessage = " + report["id"]).Rows[0][0]);

            // After one message is added, the second run must fetch only it, leaving five rows;
            // usage history lists the newest session first, so its counts read 1 then 4.
            m_server.AddMessage("Work", ImapServer.Message("Follow-up", "Minutes attached."));
            var second = ConsoleHelper.RunManualBackup();

            Assert.Equal(1, second.UpdatedItemCount);
            Assert.Equal(5, Rows("SELECT * FROM emailmessages").Rows.Count);
            Assert.Equal(new[] { 1, 4 }, Localstorage.Database.GetUsageHistory().Select(item => item.UpdatedItemCount));
        }

        [Fact]
        public async Task MessagesDialog_ListsTheBackedUpMessages()
        {
            // A 4 by 3 PNG is attached so that the listed attachment gets a thumbnail, checked by
            // its width at the end.
            var picture = new MemoryStream();
            new Bitmap(4, 3).Save(picture, ImageFormat.Png);
            var photo = ImapServer.Message("Photo", "See the picture.");
            var body = new BodyBuilder { TextBody = "See the picture." };
            body.Attachments.Add("photo.png", picture.ToArray());
            photo.Body = body.ToMessageBody();
            m_server.AddMessage("INBOX", photo);
            ConsoleHelper.RunManualBackup();

            // After the backup, exactly one mailbox is expected, marked for sync.
            var mailbox = Assert.Single(await MailboxManager.SynchronizeMailboxes());
            Assert.True(mailbox.IsActiveSync);
            var messages = new LocalMailbox(Localstorage.Database, mailbox.MailAddress);
            Assert.Equal(new[] { "INBOX", "Projects.2025", "Work" }, (await messages.GetFolders()).Select(folder => folder.Name));
            Assert.NotNull(messages.GetLastBackupDate());

            var inbox = (await messages.GetMessages(0)).ToList();
            Assert.Equal(new[] { "Welcome", "Monthly report", "Photo" }, inbox.Select(message => message.Subject));
            // Only the Photo message holds the word "picture", so the filter keeps it alone.
            Assert.Equal(new[] { "Photo" }, (await messages.Filter("picture")).Select(message => message.Subject));
            var report = inbox[1];
            Assert.Equal("\"Sender\" <sender@example.com>", report.SenderAddress);
            Assert.Equal(ImapServer.Address, report.RecipientAddresses);
            // DisplatSize must be the readable form of Size.
            Assert.Equal(report.Size.ToReadableString(), report.DisplatSize);
            Assert.Contains("The report is attached.", Encoding.UTF8.GetString(report.GetInlineHtml().Flatten()));
            Assert.Contains("Subject: Monthly report", report.Headers);
            Assert.True(await report.HasAttachments());
            var attachment = Assert.Single(await report.GetAttachments());
            Assert.Equal(ImapServer.AttachmentName, attachment.FileName);
            // The report's attachment is not an image, so it has no thumbnail.
            Assert.Null(attachment.Thumbnail);
            Assert.Equal(4, Assert.Single(await inbox[2].GetAttachments()).Thumbnail.Width);

            // Passing a date one day ahead must leave no message.
            Assert.Empty(await messages.GetMessages(0, DateTimeOffset.Now.AddDays(1)));
            // An account without a backup has no folder to list.
            Assert.Empty(await new LocalMailbox(Localstorage.Database, "nobody@example.com").GetMessages(0));
        }

        [Fact]
        public async Task Properties_MailboxContactIsReadAndUpdated()
        {
            // Guid.Empty serves as the mailbox's id; only its address is used below.
            IMailBox mailbox = new MailBox(ImapServer.Address, Guid.Empty);
            var contact = await ExchangeHelper.RetriveContact(mailbox.MailAddress);
            contact.Company = "Example Ltd";
            await ExchangeHelper.UpdateContact(contact);

            Assert.Equal("Example Ltd", (await ExchangeHelper.RetriveContact(mailbox.MailAddress)).Company);
        }

        [Fact]
        public void Backup_NotSignedIn_FetchesNothing()
        {
            // With no account signed in, the backup must return null, show this message and write
            // neither messages nor a usage-history row.
            Globals.Instance.GoogleConnectionManager.SignOut();

            Assert.Equal("PrivaLix account is not specified.", OptionsDialogTests.MessageShownBy(() => Assert.Null(ConsoleHelper.RunManualBackup())));
            Assert.Equal(0, Rows("SELECT * FROM emailmessages").Rows.Count);
            Assert.Empty(Localstorage.Database.GetUsageHistory());
        }

        [Fact]
        public void Backup_ServerStopped_RecordsAFailedSession()
        {
            // Stopping the server first makes the connection fail; a message is shown, and one
            // session is still recorded as Failed with no items.
            m_server.Dispose();

            Assert.NotNull(OptionsDialogTests.MessageShownBy(() => ConsoleHelper.RunManualBackup()));
            var session = Assert.Single(Localstorage.Database.GetUsageHistory());
            Assert.Equal(StopReason.Failed, session.StopReason);
            Assert.Equal(0, session.UpdatedItemCount);
        }
    }
}
