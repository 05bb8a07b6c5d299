/*
 * Runs the program's ImapMailClient end to end against a local IMAP server started for each test.
 * It connects through the ImapServer setting, signs in, checks the folder list, fetches the INBOX
 * summaries that follow a known UID, and reads the attachment of the newer message.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using PrivaLix.Base.Configurations;
using PrivaLix.Base.Helpers;
using PrivaLix.ConsoleOffice.Properties;
using Xunit;

namespace Tests.PrivaLix
{
    /// <summary>
    /// The program's IMAP client against the stand-in server.
    /// </summary>
    public class ImapMailClientTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance of the class for each test, so each test gets a new server,
        /// and Dispose stops that server.
        /// </summary>
        private readonly ImapServer _server = new ImapServer();

        public void Dispose() => _server.Dispose();

        [Fact]
        public async Task SignsIn_ListsFolders_FetchesMessagesNewerThanAUid_WithAttachment()
        {
            var client = new ImapMailClient();
            client.Connect(new ImapEndPoint(new Uri(Settings.Default.ImapServer)));
            Assert.True(client.Authenticate(ImapServer.Address, ""));

            var folders = client.GetFolders();
            Assert.Equal(new[] { "INBOX", "Projects", "Projects.2025", "Work" }, folders.Select(f => f.FullName).OrderBy(n => n));
            var inbox = folders.Single(f => f.FullName == "INBOX");

            var all = (await inbox.FetchMessageSummariesAsync(0, -1)).ToList();
            Assert.Equal(2, all.Count);
            // INBOX holds two messages, so the index of the first one's UID plus one starts the
            // fetch at the second message, and exactly one summary, the report, comes back.
            var newer = await inbox.FetchMessageSummariesAsync(await inbox.GetIndexOfUidAsync(all[0].UniqueId.Value) + 1, -1);
            var message = await inbox.GetMessageAsync(Assert.Single(newer));

            Assert.Equal("Monthly report", message.Subject);
            var attachment = Assert.Single(message.Attachments);
            Assert.Equal(ImapServer.AttachmentName, attachment.OriginalFileName);
            Assert.Equal(ImapServer.AttachmentBytes, attachment.ContentBytes);
            client.Logout(true);
        }
    }
}
