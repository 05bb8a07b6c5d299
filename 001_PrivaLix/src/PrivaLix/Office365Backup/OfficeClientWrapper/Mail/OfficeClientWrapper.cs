using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Office365.OutlookServices;
using OfficeAttachment = Microsoft.Office365.OutlookServices.Attachment;
using OfficeMessage = Microsoft.Office365.OutlookServices.Message;
using Recipient = Microsoft.Office365.OutlookServices.Recipient;
using EmailAddress = Microsoft.Office365.OutlookServices.EmailAddress;
using System.IO;
using System.Net;
using Microsoft.IdentityModel.Clients.ActiveDirectory;
using PrivaLix.Base.Configurations;
using PrivaLix.Base.Interfaces;
using Configuration = PrivaLix.Base.Configurations.Configuration;
using IFolder = PrivaLix.Base.Interfaces.IFolder;
using IAttachment = PrivaLix.Base.Interfaces.IAttachment;
using Privalix.Office365Backup.IdentityManager;

namespace Privalix.Office365Backup.OfficeClientWrapper.Mail
{
    /// <summary>
    /// Implements IClient and ICloneable, but every member returns a fixed default (true, 0, null
    /// or a completed task) and performs no service call, so callers receive no data from this
    /// type.
    /// </summary>
    public class OfficeClientWrapper : IClient, ICloneable
    {
        private OutlookServicesClient OfficeClient;
        /// <summary>
        /// Fixed service endpoint; it is assigned here and read by no member of this class.
        /// </summary>
        private readonly Uri ServiceEndpoint = new Uri("https://outlook.office365.com/api/v1.0");
        private string m_clientId;
        private string m_redirectUri;
        /// <summary>
        /// Set by no constructor, so it always keeps the default false.
        /// </summary>
        private bool m_useSigle;

        /// <summary>
        /// Always null; any caller dereferencing this property gets a NullReferenceException.
        /// </summary>
        private IUserFetcher User
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Boolean value indicating if client is connected to email server.
        /// </summary>
        public bool IsConnected
        {
            // Reports true even before Connect or Authenticate is called.
            get { return true; }
        }

        public bool IsAuthenticated
        {
            get { return true; }
            // The setter discards the assigned value, so the getter keeps returning true.
            private set { return; }
        }

        /// <summary>
        /// Public constructor.
        /// </summary>
        public OfficeClientWrapper(string clientId, string redirectUri)
        {
            // The two constructor arguments are stored as given; null or empty values are not
            // rejected.
            m_clientId = clientId;
            m_redirectUri = redirectUri;
        }

        /// <summary>
        /// Public constructor.
        /// </summary>
        public OfficeClientWrapper(Configuration configuration)
        {
        }

        /// <summary>
        /// Connect to the given endpoint.
        /// </summary>
        /// <param name="endPoint">Specified endpoint.</param>
        public void Connect(ImapEndPoint endPoint)
        {
        }

        /// <summary>
        /// Force oauth2 tokens to refresh.
        /// </summary>
        public void ReConnect()
        {
            return;
        }

        /// <summary>
        /// Authenticates supplied credentials.
        /// </summary>
        /// <param name="userName">UserName.</param>
        /// <param name="password">Password.</param>
        /// <returns>Boolean value if authentication succeedes.</returns>
        public bool Authenticate(string userName, string password)
        {
            // Returns true for any user name and password, including null or empty ones.
            return true;
        }

        public async Task<bool> AuthenticateAsync(string userName, string password)
        {
            // Declared async without await, so this completes synchronously with true.
            return true;
        }

        /// <summary>
        /// Authenticates supplied NetworkCredential.
        /// </summary>
        /// <param name="networkCredential">NetworkCredential to authenticate.</param>
        /// <returns>Boolean value if authentication succeedes.</returns>
        public bool Authenticate(NetworkCredential networkCredential)
        {
            // Returns true for any credential, including null.
            return true;
        }

        public async Task<bool> AuthenticateAsync(NetworkCredential networkCredential)
        {
            return true;
        }

        /// <summary>
        /// Uploads messages test method.
        /// </summary>
        /// <param name="folder">Folder where to upload message.</param>
        /// <param name="messages">Messages to upload.</param>
        public void UploadMessages(IFolder folder, IEnumerable<IMailMessage> messages, CancellationToken cancellationToken)
        {
            // The messages enumerable is never enumerated and the cancellation token is never
            // checked.
            return;
        }

        /// <summary>
        /// Uploads messages asynchronously.
        /// </summary>
        /// <param name="folder">Folder where to upload messages.</param>
        /// <param name="messages">Messages to upload.</param>
        public async Task UploadMessagesAsync(IFolder folder, IEnumerable<IMailMessage> messages, CancellationToken cancellationToken)
        {
            return;
        }

        public void Logout(bool force = false)
        {
        }

        public async Task LogoutAsync(bool force = false)
        {
            return;
        }

        public void UploadMessages(string folderName, IEnumerable<IMailMessage> messages, CancellationToken cancellationToken)
        {
        }

        public async Task UploadMessagesAsync(string folderName, IEnumerable<IMailMessage> messages, CancellationToken cancellationToken)
        {
            return;
        }

        /// <summary>
        /// Removes all messages in given folder.
        /// </summary>
        /// <param name="folder">Target folder in which operation is done.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        public void RemoveMessages(IFolder folder, CancellationToken cancellationToken, string userName)
        {
            // Nothing is removed even though the summary describes clearing the folder.
            return;
        }

        public async Task<bool> RemoveMessagesAsync(IMailMessage mailMessage,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Reports success for any message, including null, although nothing is removed.
            return true;
        }

        /// <summary>
        /// Returns all containing folders in given folder with subfolders.
        /// </summary>
        /// <returns>List of all containing folders.</returns>
        public IList<IFolder> GetFolders()
        {
            // Returns null rather than an empty list, so callers iterating the result must
            // null-check it.
            return null;
        }

        private async Task<IReadOnlyList<Microsoft.Office365.OutlookServices.IFolder>>
            GetOfficeFoldersAsync()
        {
            return null;
        }

        public async Task<IList<IFolder>> GetFoldersAsync()
        {
            // Declared async, so awaiting this yields null rather than a null task.
            return null;
        }

        private async Task<IList<IFolder>> GetSubfoldersAsync(IFolder parentFolder)
        {
            return null;
        }

        /// <summary>
        /// Gets folder by given name.
        /// </summary>
        /// <param name="folderName">Folder name to look for.</param>
        /// <returns>Found folder.</returns>
        public IFolder GetFolderByName(string folderName)
        {
            return null;
        }

        public async Task<IFolder> GetFolderByNameAsync(string folderName)
        {
            return null;
        }

        /// <summary>
        /// Returns a tree of folders (containing subfolders) of the given root folder
        /// </summary>
        /// <param name="folder">Root folder.</param>
        /// <returns>List of containing folders in given folder.</returns>
        public async Task<IFolder> GetFolderByOtherFolderAsync(IFolder folder)
        {
            // Declared async, so awaiting this yields null rather than a null task.
            return null;
        }

        public IFolder CreateMailbox(string mailboxName, CancellationToken cancellationToken)
        {
            return null;
        }

        /// <summary>
        /// Creates a new mailbox.
        /// </summary>
        public Task<IFolder> CreateMailboxAsync(string mailboxName, CancellationToken cancellationToken)
        {
            return Task.FromResult(CreateMailbox(mailboxName, cancellationToken));
        }

        /// <summary>
        /// Opens or creates imap folder.
        /// </summary>
        /// <param name="folderName">Folder name to create or open.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>Opened/Created folder.</returns>
        public IFolder OpenOrCreateImapFolder(string folderName, CancellationToken cancellationToken)
        {
            // Returns null, so callers cannot tell a missing folder from a failed creation.
            return null;
        }

        private async Task<IFolderFetcher> FindFolderAsync(IFolderFetcher parentFolder, string targetFolder)
        {
            return null;
        }

        private async Task<IFolderFetcher> FindFolderAsync(string targetFolder)
        {
            return null;
        }

        /// <summary>
        /// Opens or creates imap folder.
        /// </summary>
        /// <param name="targetFolder">Folder name to create or open.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>Opened/Created folder.</returns>
        public async Task<IFolder> OpenOrCreateImapFolderAsync(string targetFolder, CancellationToken cancellationToken)
        {
            // Declared async, so awaiting this yields a null folder rather than throwing.
            return null;
        }

        public async Task<IEnumerable<IMailMessage>> Fetch(DateTime? fromDate = null, int pageSize = 50)
        {
            // Declared async, so awaiting this yields null. fromDate and pageSize (default 50) are
            // not used.
            return null;
        }

        public async Task<IEnumerable<IMailMessage>> FetchNext()
        {
            // Declared async, so awaiting this yields null.
            return null;
        }

        public int GetIndexOfId(IFolder folder, long id)
        {
            // Returns 0 for any folder and id, which callers cannot distinguish from a genuine
            // first position.
            return 0;
        }

        public IMailMessage CreateMessage(Stream messageStream, IEnumerable<Stream> attachments)
        {
            // Neither stream is read, so the stream positions are left where the caller put them.
            return null;
        }

        public async Task<IMailMessage> CreateMessageInfoAsync(Stream messageStream)
        {
            // Declared async, so awaiting this yields null.
            return null;
        }

        public async Task<IMailMessage> CreateMessageAsync(Stream stream)
        {
            return null;
        }

        public async Task<IMailMessage> CreateMessageInfoAsync(Stream messageStream, IEnumerable<Stream> attachments)
        {
            var message = await CreateMessageInfoAsync(messageStream);
            return await AssembleMessageAsync(message, attachments.Select(CreateAttachment).ToList());
        }

        public async Task<IMailMessage> AssembleMessageAsync(IMailMessage message, IList<IAttachment> attachments)
        {
            return null;
        }

        public IAttachment CreateAttachment(Stream attachmentStream)
        {
            return null;
        }

        /// <summary>
        /// Declared async, so awaiting this yields null; neither stream is read.
        /// </summary>
        public async Task<IAttachment> CreateAttachmentAsync(Stream attachmentStream, Stream attachmentHeadersStream)
        {
            return null;
        }

        private FileAttachment CreateAsync(string name, Stream attachmentStream)
        {
            return null;
        }

        public IAttachment CreateAttachmentInfo(IMailMessage message, string name, string contentType,
            string storageFileName, string headersFileName, long size)
        {
            return null;
        }

        public async Task<IAttachment> CreateAttachmentInfoAsync(IMailMessage officeMessage, string contentType,
            string originalFileName, string storageFileName, string headersFileName, long size)
        {
            return null;
        }

        private static async Task<string> GetOauthTokenAsync(object _)
        {
            // The parameter is ignored and a null token is produced.
            return null;
        }

        public override string ToString()
        {
            // Returns null rather than a string, so string concatenation or formatting with this
            // object shows nothing.
            return null;
        }

        public object Clone()
        {
            // Clone returns null, not a copy; callers must not assume a new instance.
            return null;
        }

        private OfficeMailFolderInfo GetFolderInfo(IFolder folder)
        {
            return null;
        }

        private OfficeMailFolderInfo GetFolderInfo(Microsoft.Office365.OutlookServices.IFolder folder)
        {
            return null;
        }

        private OfficeMailFolderInfo GetFolderInfo(IFolderFetcher folder)
        {
            return null;
        }
    }
}
