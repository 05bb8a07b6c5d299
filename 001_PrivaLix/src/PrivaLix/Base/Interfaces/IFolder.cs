/*
 * Contract for one mailbox folder in a tree, linked to its neighbours through ParentFolder and
 * Subfolders, that reports its names, message count and existence. It adds, reads and deletes
 * messages. It pages through them either as full messages or as summaries between two indexes,
 * optionally filtered by date.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PrivaLix.Base.DataEngine;
using PrivaLix.Base.DataItems;

namespace PrivaLix.Base.Interfaces
{
    public interface IFolder
    {
        IFolder ParentFolder { get; set; }

        IEnumerable<IFolder> Subfolders { get; set; }

        string Id { get; }

        string MailboxName { get; }

        string Name { get; }
        string ShortName { get; }

        string FullName { get; }

        int Count { get; }

        bool Exists { get; }

        Task<IMailMessage> AddMessageAsync(IMailMessage message,
            CancellationToken token = default(CancellationToken));

        IFolder Create(string folderName, bool resursiveOnlyPath,
            CancellationToken token = default(CancellationToken));

        void DeleteMessages(IList<string> messageId,
            CancellationToken token = default(CancellationToken));

        IMailMessage GetMessage(string uniqueId,
            CancellationToken token = default(CancellationToken));

        Task<IMailMessage> GetMessageAsync(MessageSummaryInfo message,
            CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Unlike IClient.Fetch, the date here is a DateTimeOffset. fetchCount again defaults to
        /// 50, and FetchNext has no arguments, so the folder keeps its own paging position.
        /// </summary>
        Task<IEnumerable<IMailMessage>> Fetch(DateTimeOffset? downloadDate = null, int fetchCount = 50);

        Task<IEnumerable<IMailMessage>> FetchNext();

        Task<int> GetIndexOfUidAsync(long uniqueId);

        Task<IEnumerable<MessageSummaryInfo>> FetchMessageSummariesAsync(int minIndex, int maxIndex,
            DateTimeOffset? downloadDate = null);

        Task<IEnumerable<MessageSummaryInfo>> FetchNextMessageSummariesAsync();

        string ToString();
    }
}
