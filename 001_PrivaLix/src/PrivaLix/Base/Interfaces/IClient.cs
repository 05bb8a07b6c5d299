/*
 * Contract for a mail-server client that connects to an IMAP endpoint, logs in, browses and
 * creates folders, fetches messages in pages, uploads or removes messages, and builds message and
 * attachment objects from streams. Most operations come as a blocking and Task-returning pair.
 * IsConnected and IsAuthenticated report connection and login state. ICloneable lets callers take
 * a separate copy of a client.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using PrivaLix.Base.Configurations;
using PrivaLix.Base.DataEngine;
using PrivaLix.Base.DataItems;

namespace PrivaLix.Base.Interfaces
{
    public interface IClient:ICloneable
    {
        bool IsConnected { get; }
        bool IsAuthenticated { get; }

        void Connect(ImapEndPoint imapEndPoint);
        void ReConnect();

        /// <summary>
        /// One overload takes a user name and password, the other a NetworkCredential. Both report
        /// success as a bool.
        /// </summary>
        bool Authenticate(string username, string password);
        Task<bool> AuthenticateAsync(string username, string password);
        bool Authenticate(NetworkCredential credentials);
        Task<bool> AuthenticateAsync(NetworkCredential credentials);
        
        void UploadMessages(IFolder folder, IEnumerable<IMailMessage> mailItems,
            CancellationToken cancellationToken);

        Task UploadMessagesAsync(IFolder folder, IEnumerable<IMailMessage> mailItems,
            CancellationToken cancellationToken);

        /// <summary>
        /// The disconnect parameter defaults to false. Callers pass true to also request
        /// disconnection.
        /// </summary>
        void Logout(bool disconnect = false);
        Task LogoutAsync(bool disconnect = false);

        /// <summary>
        /// This is the same upload as above, except the target folder is named by a string instead
        /// of an IFolder.
        /// </summary>
        void UploadMessages(string folderOfName, IEnumerable<IMailMessage> mailItems,
            CancellationToken cancellationToken);

        Task UploadMessagesAsync(string folderOfName, IEnumerable<IMailMessage> mailItems,
            CancellationToken cancellationToken);

        Task<bool> RemoveMessagesAsync(IMailMessage mailMessageObject, CancellationToken cancellationToken = default(CancellationToken));


        IList<IFolder> GetFolders();
        Task<IList<IFolder>> GetFoldersAsync();

        IFolder GetFolderByName(string folderName);
        Task<IFolder> GetFolderByNameAsync(string folderName);
        Task<IFolder> GetFolderByOtherFolderAsync(IFolder folder);
        IFolder CreateMailbox(string folderName, CancellationToken cancellationToken);
        Task<IFolder> CreateMailboxAsync(string folderName, CancellationToken cancellationToken);

        IFolder OpenOrCreateImapFolder(string parentFolderName, CancellationToken cancellationToken);
        Task<IFolder> OpenOrCreateImapFolderAsync(string parentFolderName, CancellationToken cancellationToken);

        /// <summary>
        /// It asks for fetchCount messages, or 50 when that is omitted, and downloadDate is
        /// optional. FetchNext takes no arguments, so the implementation must keep the paging
        /// position between calls.
        /// </summary>
        Task<IEnumerable<IMailMessage>> Fetch(
            DateTime? downloadDate=null,
            int fetchCount = 50);
        Task<IEnumerable<IMailMessage>> FetchNext();

        Task<IMailMessage> CreateMessageInfoAsync(Stream source);
        Task<IMailMessage> CreateMessageAsync(Stream source);
        Task<IMailMessage> CreateMessageInfoAsync(Stream source,IEnumerable<Stream> attachements);

        /// <summary>
        /// It takes an existing message and a list of attachments and returns the resulting message
        /// asynchronously.
        /// </summary>
        Task<IMailMessage> AssembleMessageAsync(IMailMessage message, IList<IAttachment> attachements);

        IAttachment CreateAttachment(Stream stream);
        Task<IAttachment> CreateAttachmentAsync(Stream source, Stream dataSource);

        /// <summary>
        /// Identity, type, disposition, file name and size are given as plain values, with no
        /// content stream.
        /// </summary>
        IAttachment CreateAttachmentInfo(IMailMessage message, string contentId, 
                                         string contentType, string contentDisposition, 
                                         string originalFileName, long size);
        Task<IAttachment> CreateAttachmentInfoAsync(IMailMessage message, string contentId, 
                                         string contentType, string contentDisposition, 
                                         string originalFileName, long size);
        string ToString();
    }
}
