/*
 * Wraps one MailKit IMAP connection behind IClient: Connect stores the endpoint, and each
 * Authenticate call the server accepts stores the credentials, so ReConnect and Clone can open the
 * same session again. Folders come back as ImapMailFolder objects tagged with the signed-in user
 * name, and GetFolders links them into a tree by full name. Fetch pins the inbox as the folder
 * FetchNext pages through, so Fetch must come first. The Create* methods build project MimeMessage
 * and MailAttachment objects from header streams, content streams or header values without
 * contacting the server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Security;
using MimeKit;
using PrivaLix.Base.Configurations;
using PrivaLix.Base.DataItems;
using PrivaLix.Base.Interfaces;
using MimeKitMessage = MimeKit.MimeMessage;

namespace PrivaLix.Base.Helpers
{
    /// <summary>
    /// Mail server client over IMAP, through MailKit: Connect, then Authenticate as the account.
    /// </summary>
    public class ImapMailClient : IClient
    {
        /// <summary>
        /// The single MailKit connection of this instance; Clone opens a separate one rather than
        /// sharing it.
        /// </summary>
        private readonly ImapClient m_client = new ImapClient();
        private ImapEndPoint m_endPoint;
        /// <summary>
        /// Set only after a successful sign-in and cleared by Logout(true); ReConnect and Clone
        /// sign in again only when it is set.
        /// </summary>
        private NetworkCredential m_credentials;
        private IFolder m_fetchFolder;

        public bool IsConnected => m_client.IsConnected;
        public bool IsAuthenticated => m_client.IsAuthenticated;

        /// <summary>
        /// The signed-in user name, null before any accepted sign-in or after Logout(true); every
        /// ImapMailFolder made here gets it as its MailboxName.
        /// </summary>
        private string Account => m_credentials?.UserName;

        public void Connect(ImapEndPoint imapEndPoint)
        {
            m_endPoint = imapEndPoint;
            m_client.Connect(imapEndPoint.Host, imapEndPoint.Port, imapEndPoint.UseSsl ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.StartTlsWhenAvailable);
        }

        /// <summary>
        /// Connects again to the last endpoint and signs in again with the last credentials.
        /// </summary>
        public void ReConnect()
        {
            // Disconnect(true) sends LOGOUT first and runs only when connected; Connect below
            // needs an earlier Connect call, since m_endPoint is otherwise null.
            if (m_client.IsConnected) m_client.Disconnect(true);
            Connect(m_endPoint);
            if (m_credentials != null) Authenticate(m_credentials);
        }

        public bool Authenticate(string username, string password) => Authenticate(new NetworkCredential(username, password));

        public Task<bool> AuthenticateAsync(string username, string password) => AuthenticateAsync(new NetworkCredential(username, password));

        /// <summary>
        /// False when the server refuses the credentials.
        /// </summary>
        public bool Authenticate(NetworkCredential credentials)
        {
            try
            {
                // Only MailKit's AuthenticationException, a refused login, becomes false; other
                // failures, such as not being connected, propagate to the caller.
                m_client.Authenticate(credentials);
            }
            catch (AuthenticationException)
            {
                return false;
            }
            // Stored after the call, so a refused login never replaces credentials that worked.
            m_credentials = credentials;
            return true;
        }

        public async Task<bool> AuthenticateAsync(NetworkCredential credentials)
        {
            try
            {
                await m_client.AuthenticateAsync(credentials);
            }
            catch (AuthenticationException)
            {
                return false;
            }
            m_credentials = credentials;
            return true;
        }

        public void UploadMessages(IFolder folder, IEnumerable<IMailMessage> mailItems, CancellationToken cancellationToken)
        {
            // Looks the target up by full name on this connection; each message is re-parsed from
            // its raw bytes and appended flagged as Seen.
            var target = m_client.GetFolder(folder.FullName, cancellationToken);
            foreach (var item in mailItems)
                target.Append(MimeKitMessage.Load(new MemoryStream(item.MessageBytes)), MessageFlags.Seen, cancellationToken);
        }

        public async Task UploadMessagesAsync(IFolder folder, IEnumerable<IMailMessage> mailItems, CancellationToken cancellationToken)
        {
            // Appends one message at a time through the folder, which also flags each as Seen; the
            // copies it returns are not kept.
            foreach (var item in mailItems)
                await folder.AddMessageAsync(item, cancellationToken);
        }

        /// <summary>
        /// IMAP's LOGOUT ends the connection either way; disconnect also forgets the credentials, so
        /// ReConnect does not sign in again.
        /// </summary>
        public void Logout(bool disconnect = false)
        {
            m_client.Disconnect(true);
            // With disconnect true the credentials are dropped, so a later ReConnect or Clone
            // connects without signing in.
            if (disconnect) m_credentials = null;
        }

        public async Task LogoutAsync(bool disconnect = false)
        {
            await m_client.DisconnectAsync(true);
            if (disconnect) m_credentials = null;
        }

        public void UploadMessages(string folderOfName, IEnumerable<IMailMessage> mailItems, CancellationToken cancellationToken)
        {
            UploadMessages(GetFolderByName(folderOfName), mailItems, cancellationToken);
        }

        public async Task UploadMessagesAsync(string folderOfName, IEnumerable<IMailMessage> mailItems, CancellationToken cancellationToken)
        {
            await UploadMessagesAsync(await GetFolderByNameAsync(folderOfName), mailItems, cancellationToken);
        }

        /// <summary>
        /// Deletes the message from its folder on the server; false when it has no UID.
        /// </summary>
        public async Task<bool> RemoveMessagesAsync(IMailMessage mailMessageObject, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Without a UID the message cannot be addressed on the server, so nothing is sent; the
            // folder is found by ParentFolderId, which ImapMailFolder sets to its full name.
            if (mailMessageObject.UniqueId == null) return false;
            (await GetFolderByNameAsync(mailMessageObject.ParentFolderId)).DeleteMessages(new[] { mailMessageObject.Id }, cancellationToken);
            return true;
        }

        /// <summary>
        /// All folders of the account, each linked to its parent and subfolders.
        /// </summary>
        public IList<IFolder> GetFolders() => Link(m_client.GetFolders(m_client.PersonalNamespaces[0]));

        /// <summary>
        /// Reads the first personal namespace only; shared and other users' namespaces are left
        /// out.
        /// </summary>
        public async Task<IList<IFolder>> GetFoldersAsync() => Link(await m_client.GetFoldersAsync(m_client.PersonalNamespaces[0]));

        private IList<IFolder> Link(IEnumerable<IMailFolder> p_folders)
        {
            // First pass: each wrapper finds its parent by the full name of its MailKit folder's
            // parent; top-level folders, whose parent is not in the list, keep null.
            var folders = p_folders.Select(f => new ImapMailFolder(f, Account)).ToList();
            foreach (var folder in folders)
                folder.ParentFolder = folders.FirstOrDefault(p => p.FullName == folder.Folder.ParentFolder?.FullName);
            // This pass needs every ParentFolder already set: for Work and Work/Old, Work's
            // Subfolders becomes [Old] by reference match, and Old's stays empty.
            foreach (var folder in folders)
                folder.Subfolders = folders.Where(c => c.ParentFolder == folder).ToList();
            return folders.ToList<IFolder>();
        }

        public IFolder GetFolderByName(string folderName) => new ImapMailFolder(m_client.GetFolder(folderName), Account);

        public async Task<IFolder> GetFolderByNameAsync(string folderName) => new ImapMailFolder(await m_client.GetFolderAsync(folderName), Account);

        /// <summary>
        /// This account's folder of the same full name.
        /// </summary>
        public Task<IFolder> GetFolderByOtherFolderAsync(IFolder folder) => GetFolderByNameAsync(folder.FullName);

        public IFolder CreateMailbox(string folderName, CancellationToken cancellationToken)
        {
            // New mailboxes go directly under the root of the first personal namespace; true asks
            // MailKit for a folder that can hold messages.
            var root = m_client.GetFolder(m_client.PersonalNamespaces[0]);
            return new ImapMailFolder(root.Create(folderName, true, cancellationToken), Account);
        }

        public async Task<IFolder> CreateMailboxAsync(string folderName, CancellationToken cancellationToken)
        {
            var root = m_client.GetFolder(m_client.PersonalNamespaces[0]);
            return new ImapMailFolder(await root.CreateAsync(folderName, true, cancellationToken), Account);
        }

        public IFolder OpenOrCreateImapFolder(string parentFolderName, CancellationToken cancellationToken)
        {
            try
            {
                // An existing folder is opened by name; only FolderNotFoundException leads to
                // creating it, and any other error propagates.
                return GetFolderByName(parentFolderName);
            }
            catch (FolderNotFoundException)
            {
                return CreateMailbox(parentFolderName, cancellationToken);
            }
        }

        public async Task<IFolder> OpenOrCreateImapFolderAsync(string parentFolderName, CancellationToken cancellationToken)
        {
            try
            {
                return await GetFolderByNameAsync(parentFolderName);
            }
            catch (FolderNotFoundException)
            {
                return await CreateMailboxAsync(parentFolderName, cancellationToken);
            }
        }

        /// <summary>
        /// The inbox's first fetchCount messages received since downloadDate; FetchNext gives the next ones.
        /// </summary>
        public Task<IEnumerable<IMailMessage>> Fetch(DateTime? downloadDate = null, int fetchCount = 50)
        {
            // A fresh wrapper on each call, so every Fetch restarts paging from a new search;
            // FetchNext continues this wrapper's queue and needs Fetch to have run first.
            m_fetchFolder = new ImapMailFolder(m_client.Inbox, Account);
            return m_fetchFolder.Fetch(downloadDate, fetchCount);
        }

        public Task<IEnumerable<IMailMessage>> FetchNext() => m_fetchFolder.FetchNext();

        /// <summary>
        /// A message of the headers read from source, without a body.
        /// </summary>
        public async Task<IMailMessage> CreateMessageInfoAsync(Stream source)
        {
            // The message is built from the header block alone, so it has no body.
            return new MimeMessage(new MimeKitMessage(await HeaderList.LoadAsync(source)));
        }

        /// <summary>
        /// A whole message (.eml) read from source.
        /// </summary>
        public Task<IMailMessage> CreateMessageAsync(Stream source) => new MimeMessage().LoadAsync(source);

        /// <summary>
        /// The message of the headers in source, with each of attachements (a MIME part) attached.
        /// </summary>
        public async Task<IMailMessage> CreateMessageInfoAsync(Stream source, IEnumerable<Stream> attachements)
        {
            var message = await CreateMessageInfoAsync(source);
            // Each stream is parsed as one MIME part, and the parts are added in the given order,
            // one after another.
            return await AssembleMessageAsync(message, attachements.Select(CreateAttachment).ToList());
        }

        public async Task<IMailMessage> AssembleMessageAsync(IMailMessage message, IList<IAttachment> attachements)
        {
            foreach (var attachment in attachements)
                await message.AddAttachment(attachment);
            return message;
        }

        /// <summary>
        /// An attachment read from a MIME part (headers and content) in stream.
        /// </summary>
        public IAttachment CreateAttachment(Stream stream) => new MailAttachment(MimeEntity.Load(stream), null);

        /// <summary>
        /// An attachment of the headers in source (ended by a blank line) and the decoded content in dataSource.
        /// </summary>
        public async Task<IAttachment> CreateAttachmentAsync(Stream source, Stream dataSource)
        {
            // The cast needs a single leaf part; a multipart or attached-message header makes it
            // throw InvalidCastException.
            var part = (MimePart)await MimeEntity.LoadAsync(source);
            var content = new MemoryStream();
            await dataSource.CopyToAsync(content);
            // Rewinds after the copy; without it the content would be read from its end and come
            // out empty.
            content.Position = 0;
            part.Content = new MimeContent(content);
            return new MailAttachment(part, null);
        }

        public IAttachment CreateAttachmentInfo(IMailMessage message, string contentId, string contentType, string contentDisposition, string originalFileName, long size)
        {
            // Only headers are built, no content; size is kept in the MailAttachment so its Size
            // reports the given value instead of measuring empty content.
            var part = new MimePart(ContentType.Parse(contentType)) { ContentId = contentId, ContentDisposition = ContentDisposition.Parse(contentDisposition) };
            // Set after parsing, so it replaces any filename already in the contentDisposition
            // string.
            part.ContentDisposition.FileName = originalFileName;
            return new MailAttachment(part, message, size);
        }

        public Task<IAttachment> CreateAttachmentInfoAsync(IMailMessage message, string contentId, string contentType, string contentDisposition, string originalFileName, long size)
        {
            return Task.FromResult(CreateAttachmentInfo(message, contentId, contentType, contentDisposition, originalFileName, size));
        }

        /// <summary>
        /// A second connection to the same server, signed in as this one.
        /// </summary>
        public object Clone()
        {
            var clone = new ImapMailClient();
            // A fresh ImapClient, so the clone runs on its own; it connects and signs in only with
            // what this instance already has, and fetch paging is not copied.
            if (m_endPoint != null) clone.Connect(m_endPoint);
            if (m_credentials != null) clone.Authenticate(m_credentials);
            return clone;
        }

        /// <summary>
        /// Null parts print as empty: before Connect and sign-in this gives " at :".
        /// </summary>
        public override string ToString() => $"{Account} at {m_endPoint?.Host}:{m_endPoint?.Port}";
    }
}
