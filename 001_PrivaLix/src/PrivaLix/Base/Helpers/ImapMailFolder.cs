using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MailKit;
using MailKit.Search;
using PrivaLix.Base.DataItems;
using PrivaLix.Base.Interfaces;
using MimeKitMessage = MimeKit.MimeMessage;

namespace PrivaLix.Base.Helpers
{
    /// <summary>
    /// A folder of an IMAP mailbox, read through MailKit. Messages are identified by their IMAP UID.
    /// </summary>
    public class ImapMailFolder : IFolder
    {
        private readonly IMailFolder m_folder;
        private Queue<UniqueId> m_pending = new Queue<UniqueId>();
        private int m_fetchCount;
        private int m_nextIndex;
        private int m_pageSize;
        private DateTimeOffset? m_downloadDate;

        public ImapMailFolder(IMailFolder p_folder, string p_mailboxName)
        {
            m_folder = p_folder;
            MailboxName = p_mailboxName;
        }

        internal IMailFolder Folder => m_folder;

        public IFolder ParentFolder { get; set; }

        public IEnumerable<IFolder> Subfolders { get; set; } = new List<IFolder>();

        /// <summary>
        /// The folder's full name, which its messages carry as ParentFolderId.
        /// </summary>
        public string Id => m_folder.FullName;

        public string MailboxName { get; }

        public string Name => m_folder.Name;
        public string ShortName => m_folder.Name;

        public string FullName => m_folder.FullName;

        public int Count
        {
            get
            {
                Open(FolderAccess.ReadOnly);
                return m_folder.Count;
            }
        }

        /// <summary>
        /// False too for a folder that only holds others and cannot be opened (\Noselect, as Gmail's [Gmail]).
        /// </summary>
        public bool Exists => m_folder.Exists && !m_folder.Attributes.HasFlag(FolderAttributes.NoSelect);

        private void Open(FolderAccess p_access)
        {
            if (!m_folder.IsOpen || m_folder.Access < p_access) m_folder.Open(p_access);
        }

        private async Task OpenAsync(CancellationToken p_token = default(CancellationToken))
        {
            if (!m_folder.IsOpen) await m_folder.OpenAsync(FolderAccess.ReadOnly, p_token);
        }

        /// <summary>
        /// Appends the message to the folder and returns it as stored there, with its new UID.
        /// </summary>
        public async Task<IMailMessage> AddMessageAsync(IMailMessage message, CancellationToken token = default(CancellationToken))
        {
            var mime = MimeKitMessage.Load(new MemoryStream(message.MessageBytes));
            var uid = await m_folder.AppendAsync(mime, MessageFlags.Seen, token);
            return new MimeMessage(mime, Id, uid?.Id);
        }

        /// <summary>
        /// resursiveOnlyPath: the new folder holds only subfolders, no messages.
        /// </summary>
        public IFolder Create(string folderName, bool resursiveOnlyPath, CancellationToken token = default(CancellationToken))
        {
            return new ImapMailFolder(m_folder.Create(folderName, !resursiveOnlyPath, token), MailboxName) { ParentFolder = this };
        }

        /// <summary>
        /// Deletes the messages of the given UIDs.
        /// </summary>
        public void DeleteMessages(IList<string> messageId, CancellationToken token = default(CancellationToken))
        {
            Open(FolderAccess.ReadWrite);
            var uids = messageId.Select(UniqueId.Parse).ToList();
            m_folder.Store(uids, new StoreFlagsRequest(StoreAction.Add, MessageFlags.Deleted) { Silent = true }, token);
            m_folder.Expunge(uids, token);
        }

        public IMailMessage GetMessage(string uniqueId, CancellationToken token = default(CancellationToken))
        {
            Open(FolderAccess.ReadOnly);
            var uid = UniqueId.Parse(uniqueId);
            return new MimeMessage(m_folder.GetMessage(uid, token), Id, uid.Id);
        }

        public async Task<IMailMessage> GetMessageAsync(MessageSummaryInfo message, CancellationToken token = default(CancellationToken))
        {
            await OpenAsync(token);
            var mime = await m_folder.GetMessageAsync(new UniqueId((uint)message.UniqueId.Value), token);
            return new MimeMessage(mime, Id, message.UniqueId);
        }

        /// <summary>
        /// The first fetchCount messages received since downloadDate (all when null); FetchNext gives the next ones.
        /// </summary>
        public Task<IEnumerable<IMailMessage>> Fetch(DateTimeOffset? downloadDate = null, int fetchCount = 50)
        {
            Open(FolderAccess.ReadOnly);
            var query = downloadDate.HasValue ? SearchQuery.DeliveredAfter(downloadDate.Value.DateTime) : SearchQuery.All;
            m_pending = new Queue<UniqueId>(m_folder.Search(query));
            m_fetchCount = fetchCount;
            return FetchNext();
        }

        public async Task<IEnumerable<IMailMessage>> FetchNext()
        {
            await OpenAsync();
            var messages = new List<IMailMessage>();
            while (messages.Count < m_fetchCount && m_pending.Count > 0)
            {
                var uid = m_pending.Dequeue();
                messages.Add(new MimeMessage(await m_folder.GetMessageAsync(uid), Id, uid.Id));
            }
            return messages;
        }

        /// <summary>
        /// The index of the last message whose UID is at most uniqueId (-1 when there is none): the
        /// messages newer than that UID start at the next index.
        /// </summary>
        public async Task<int> GetIndexOfUidAsync(long uniqueId)
        {
            await OpenAsync();
            var uids = await m_folder.SearchAsync(SearchQuery.All);
            return uids.Count(u => u.Id <= uniqueId) - 1;
        }

        /// <summary>
        /// Summaries of the messages at indexes minIndex to maxIndex (-1: to the last), received since
        /// downloadDate when given; FetchNextMessageSummariesAsync gives the same number after them.
        /// </summary>
        public async Task<IEnumerable<MessageSummaryInfo>> FetchMessageSummariesAsync(int minIndex, int maxIndex, DateTimeOffset? downloadDate = null)
        {
            await OpenAsync();
            var last = maxIndex < 0 ? m_folder.Count - 1 : Math.Min(maxIndex, m_folder.Count - 1);
            m_nextIndex = Math.Max(last + 1, minIndex);
            m_pageSize = maxIndex < 0 ? -1 : maxIndex - minIndex + 1;
            m_downloadDate = downloadDate;
            if (minIndex > last) return new List<MessageSummaryInfo>();

            var request = new FetchRequest(MessageSummaryItems.UniqueId | MessageSummaryItems.Envelope | MessageSummaryItems.InternalDate);
            var summaries = await m_folder.FetchAsync(minIndex, last, request);
            return summaries.Where(s => downloadDate == null || s.InternalDate >= downloadDate)
                .Select(s => new MessageSummaryInfo(s.Envelope.MessageId, s.Date, s.UniqueId.Id)).ToList();
        }

        public Task<IEnumerable<MessageSummaryInfo>> FetchNextMessageSummariesAsync()
        {
            return FetchMessageSummariesAsync(m_nextIndex, m_pageSize < 0 ? -1 : m_nextIndex + m_pageSize - 1, m_downloadDate);
        }

        public override string ToString() => FullName;
    }
}
