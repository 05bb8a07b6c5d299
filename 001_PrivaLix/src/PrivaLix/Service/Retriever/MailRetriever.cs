/*
 * Backs up a mail account by walking its folder tree from the root and writing each message to a
 * blob file plus a database record, while reporting status through one shared
 * ProgressDataInformation object. RetrieveMailboxContentsAsync lists the root's folders, then each
 * one's subfolders and their children, three levels in all. Along the way it starts folder-state
 * saves through StateService and calls SearchEmailsAsync on each subfolder's children, or on the
 * subfolder itself when it has none. SearchEmailsAsync pulls message summaries from the data
 * engine's store in batches, RetrieveFolderMessageContentAsync fetches each message, and
 * SaveMessageAsync hashes, writes and records it. The dcrGuid taken at construction tags every
 * saved record, and emailSaveGuid carries each new record's key from insert to read-back.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PrivaLix.Abstract.DataProcessor;
using PrivaLix.Base.DataItems;
using PrivaLix.Base.Enumerations;
using PrivaLix.Base.Interfaces;
using PrivaLix.Service.Utils;
using PrivaLix.Support;

#endregion

namespace PrivaLix.Service.Retriever
{
    /// <summary>
    /// Instance fields such as emailSaveGuid and progressData are used by every method, so
    /// concurrent calls on one instance write to the same fields.
    /// </summary>
    public class MailRetriever
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MailRetriever"/> class.
        /// </summary>
        /// <param name="p_fileLocation">The file location.</param>
        /// <param name="p_dataEngine">The data engine.</param>
        /// <param name="p_client">The exchange online client.</param>
        /// <param name="p_progressData">The progress data.</param>
        public MailRetriever(string p_fileLocation, IDataEngine p_dataEngine, IClient p_client,
            ProgressDataInformation p_progressData)
        {
            this.dataEngine = p_dataEngine;
            this.client = p_client;
            this.fileLocation = p_fileLocation;
            this.progressData = p_progressData;
            // Read once here, so every SavedMessage inserted by this instance carries the task
            // guid that was current at construction.
            this.dcrGuid = p_dataEngine.TaskEngine.TaskGuid;
            // Starts empty and is replaced with a fresh guid by each message save.
            this.emailSaveGuid = Guid.Empty;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Excludes the current mail box content by checking if it has already been backupped in the past.
        /// </summary>
        /// <param name="p_mailBoxFolder">The m e box.</param>
        /// <param name="p_backuppedFolderNames">The p backupped folders names.</param>
        /// <returns></returns>
        private bool ExcludeCurrentMailBoxContent(IFolder p_mailBoxFolder, IReadOnlyCollection<string> p_backuppedFolderNames)
        {
            // Every folder is accepted whatever names are passed, so the main loop processes each
            // top-level folder.
            return true;
        }

        /// <summary>
        /// Retrieves the mailbox contents asynchronously.
        /// </summary>
        /// <param name="p_cancellationToken">The cancellation token.</param>
        /// <param name="p_backuppedFolderNames">The p backupped folders.</param>
        /// <param name="lastMessageSummaryInfo">The last message summary information.</param>
        /// <returns></returns>
        public async Task<bool> RetrieveMailboxContentsAsync(CancellationToken p_cancellationToken, List<string> p_backuppedFolderNames,
            MessageSummaryInfo lastMessageSummaryInfo)
        {
            // Stays null when listing the root throws, and that null is the signal checked after
            // the first try block.
            IEnumerable<IFolder> mailboxFolders = null;
            Exception error = null;

            try
            {
                this.progressData.ProgressInformation = "Searching mailbox tree...";
                this.progressData.ProgressValue = 0.0;

                // Only the root's direct children are listed here; deeper levels are listed inside
                // the main loop.
                var rootChildFolders = await this.client.CurrentUser.RootFolder.ListChildFoldersAsync();

                mailboxFolders = rootChildFolders.AsEnumerable();

                // Reuses the sequence when it already is a list, otherwise materializes it once so
                // Count does not enumerate it again.
                var rootFolderList = mailboxFolders as IList<IFolder> ?? mailboxFolders.ToList();

                this.progressData.ProgressValue = 100.0;
                this.progressData.ProgressInformation = $"Mailbox tree search completed. Root folder has {rootFolderList.Count()} sub-folders.";
            }
            catch (Exception e)
            {
                error = e;

                // The -1 marks the failure in the progress value; the null check below then ends
                // the run.
                this.progressData.ProgressValue = -1.0;
                this.progressData.ProgressInformation = e.Message;
            }

            // Failure path: progress is reset to 100 and false is returned without touching any
            // folder.
            if (mailboxFolders == null)
            {
                this.progressData.ProgressValue = 100;

                DebuggerUtils.Log("Failed searching folders in mailbox");

                return false;
            }

            var mailboxList = mailboxFolders as IList<IFolder> ?? mailboxFolders.ToList();

            // Produces progress text such as "[OPENED] : ROOT (contains 4 mailboxes)".
            this.SaveCurrentFolderOpenCloseState($"ROOT (contains {mailboxList.Count} mailboxes)");

            var loopIteration = 0;

            try
            {
                var mailboxEnumerator = mailboxList.GetEnumerator();

                while (mailboxEnumerator.MoveNext())
                {
                    // OperationCanceledException from here is caught by the general catch below,
                    // so a cancelled run returns false instead of propagating.
                    p_cancellationToken.ThrowIfCancellationRequested();

                    var currentMailbox = mailboxEnumerator.Current;

                    if (ExcludeCurrentMailBoxContent(currentMailbox, p_backuppedFolderNames))
                    {
                        var savedMailBoxName = currentMailbox.FolderName;
                        var subchildFolders = await currentMailbox.ListChildFoldersAsync();

                        // Not awaited: the returned object is what the next steps page messages
                        // from.
                        var mailboxMessages = currentMailbox.GetMailMessagesAsync();

                        var totalMessages = await currentMailbox.EstimateItemCountAsync();

                        // The estimated item count becomes the page size from offset 0, so the
                        // whole top-level folder is read in one request. The list is handed to
                        // this folder's state save when the first subfolder starts.
                        var currentMailboxMessages = await mailboxMessages.GetMessagesAsync(0,
                            Convert.ToInt32(totalMessages));

                        var subChilds = subchildFolders as IList<IFolder> ?? subchildFolders.ToList();
                        var currentMailboxMessagesList = currentMailboxMessages.ToList();

                        // A top-level folder without subfolders skips this loop, so its messages
                        // are fetched but no state save is started for them.
                        var subMailboxEnumerator = subChilds.GetEnumerator();
                        // Counts the subfolders of this mailbox only.
                        loopIteration = 0;

                        Task mailboxSaveTask = null;
                        string catalogName;

                        while (subMailboxEnumerator.MoveNext())
                        {
                            loopIteration++;

                            var currentSubMailbox = subMailboxEnumerator.Current;

                            // Starts the state save of the top-level folder's messages once, on the
                            // first subfolder. It is awaited when the last subfolder finishes.
                            mailboxSaveTask = mailboxSaveTask ?? this.SaveFolderAndMessagesStateAsync(currentMailbox, currentMailboxMessagesList, p_cancellationToken);

                            // Backslash-joined path, e.g. "Inbox\Projects".
                            catalogName = $"{savedMailBoxName}\\{currentSubMailbox.FolderName}";

                            p_cancellationToken.ThrowIfCancellationRequested();

                            this.SaveCurrentFolderOpenCloseState(catalogName);

                            // The subfolder's children and its full message list are read before
                            // the branch below is chosen.
                            var folderChildens = await currentSubMailbox.ListChildFoldersAsync();
                            var mailChild = currentSubMailbox.GetMailMessagesAsync();
                            var mailTotalMessages = await currentSubMailbox.EstimateItemCountAsync();
                            var currentMails =
                                await mailChild.GetMessagesAsync(0, Convert.ToInt32(mailTotalMessages));
                            var childFolderList = folderChildens as IList<IFolder> ?? folderChildens.ToList();

                            // Subfolders that have children of their own are walked one level
                            // deeper. Each child is saved with its own messages.
                            if (childFolderList.Any())
                            {
                                // Started without await, so the subfolder's state save runs while
                                // its children are handled; it is waited for after the last child
                                // is searched.
                                var subMailboxSaveTask = this.SaveFolderAndMessagesStateAsync(currentSubMailbox,
                                    currentMails.ToList(), p_cancellationToken);

                                // First pass over the children: each child's messages are read in
                                // full and saved with p_backupMails true, one child after another.
                                var childFolderEnumerator = childFolderList.GetEnumerator();

                                while (childFolderEnumerator.MoveNext())
                                {
                                    var childFolder = childFolderEnumerator.Current;

                                    catalogName = $"{savedMailBoxName}\\{currentSubMailbox.FolderName}\\{childFolder.FolderName}";

                                    this.SaveCurrentFolderOpenCloseState(catalogName);
                                    var childTotalMessages = await childFolder.EstimateItemCountAsync();
                                    // Same page-from-zero read as above, sized by the child's
                                    // estimated count.
                                    var childMails = await childFolder.GetMailMessagesAsync().GetMessagesAsync(0, Convert.ToInt32(childTotalMessages));
                                    await this.SaveFolderAndMessagesStateAsync(childFolder,
                                        childMails.ToList(), p_cancellationToken, p_backupMails: true);
                                }

                                // Second pass over the same children searches each one through the
                                // summary store, which fetches and writes the message content.
                                var childSearchEnumerator = childFolderList.GetEnumerator();
                                var childIteration = 0;

                                while (childSearchEnumerator.MoveNext())
                                {
                                    childIteration++;

                                    var childFolder = childSearchEnumerator.Current;

                                    catalogName = $"{savedMailBoxName}\\{currentSubMailbox.FolderName}\\{childFolder.FolderName}";

                                    this.DebugLogger("Getting search result here");

                                    // Each child gets the caller's lastMessageSummaryInfo; the
                                    // pivot that SearchEmailsAsync advances internally does not
                                    // carry over to the next folder.
                                    var search = await this.SearchEmailsAsync(p_cancellationToken,
                                        childFolder, lastMessageSummaryInfo);

                                    // The progress text is shown again only when HasValue reports
                                    // a returned message id.
                                    if (search.HasValue())
                                    {
                                        this.SaveCurrentFolderOpenCloseState(catalogName);
                                    }

                                    this.DebugLogger($"================ Got search result [ {search.HasValue()} ] ================");

                                    // After the last child is searched, Wait blocks this thread
                                    // until the subfolder's state save finishes; a failure there
                                    // surfaces as an AggregateException caught by the outer catch.
                                    if (childIteration == childFolderList.Count)
                                    {
                                        this.DebugLogger($"==============Cleaning Up Operations==========================");

                                        subMailboxSaveTask.Wait();

                                        this.DebugLogger("================ Closing Mail Folder ================");

                                        this.DebugLogger($"=======================================================");
                                    }
                                }
                            }
                            else
                            {
                                // A subfolder without children is searched itself; no state save
                                // for its own messages is started in this branch.
                                catalogName = $"{savedMailBoxName}\\{currentSubMailbox.FolderName}";

                                var search = await this.SearchEmailsAsync(p_cancellationToken,
                                    currentSubMailbox, lastMessageSummaryInfo);

                                if (search.HasValue())
                                {
                                    this.SaveCurrentFolderOpenCloseState(catalogName);
                                }
                            }

                            if (loopIteration == subChilds.Count)
                            {
                                this.DebugLogger(
                                    $"==============Cleaning Up Operations==========================");

                                // mailboxSaveTask stays null only when the folder has no subfolders,
                                // in which case this block is never reached.
                                if (mailboxSaveTask != null) await mailboxSaveTask;

                                this.DebugLogger(
                                    $"=======================================================");
                            }
                        }

                        // Closing text after all subfolders, e.g. "Inbox (contains 3 sub
                        // folders)".
                        catalogName = $"{savedMailBoxName} (contains {subChilds.Count()} sub folders)";

                        this.SaveCurrentFolderOpenCloseState(catalogName);
                    }
                }

                // The final values are written in sequence; ProgressValue ends at 100 and
                // CompiledProgress is overwritten with 100 whatever had been accumulated.
                this.progressData.ProgressValue = 0.89;
                this.progressData.ProgressValue = 89.67;
                this.progressData.CompiledProgress += 89.67;
                this.progressData.MessageType = LogMessageType.Information;
                this.progressData.ProgressInformation = "Terminated process";

                this.progressData.ProgressValue = 100.0;
                this.progressData.CompiledProgress = 100;

                // Blocks the calling thread for 2099 ms before success is reported.
                Thread.Sleep(2099);
                return true;
            }
            catch (Exception e)
            {
                // Any exception, including cancellation and failures from awaited saves, ends the
                // whole run here; folders not yet reached are not processed.
                Debugger.Log(e.ToString());
                error = e;

                this.progressData.ProgressValue = 100;
                this.progressData.ProgressInformation = e.Message;
                this.progressData.MessageType = LogMessageType.Error;
            }

            if (error != null)
            {
                // The message is also written to DebuggerUtils before false is returned.
                DebuggerUtils.Log(error.Message);
            }

            return false;
        }

        /// <summary>
        /// Searches the emails.
        /// </summary>
        /// <param name="p_cancellationToken">The cancellation token</param>
        /// <param name="p_folder">The folder.</param>
        /// <param name="p_lastMessageSummaryInfo">The last message summary info.</param>
        private async Task<string> SearchEmailsAsync(CancellationToken p_cancellationToken, IFolder p_folder,
            MessageSummaryInfo p_lastMessageSummaryInfo)
        {
            // The estimate becomes a countdown of remaining messages, reduced by each batch size.
            var mailItemCount = await p_folder.EstimateItemCountAsync();
            var mailItemCountReal = Convert.ToInt32(mailItemCount);
            var now = DateTimeOffset.Now;

            this.progressData.MessageType = LogMessageType.Information;
            this.progressData.ProgressInformation = $"Opening mail folder {p_folder.FolderName}.";

            // IcontIdentifier is 0 while batches are retrieved and is set to 1 once the loop ends.
            this.progressData.IcontIdentifier = 0;

            // Batches are taken until the folder count is zero or the store returns no summaries;
            // the id of the last summary retrieved is returned.
            string lastMessageId = null;

            // Ends when the countdown is exactly zero or a batch is empty. With an estimate of 250
            // and batches of 100, 100 and 50, the count goes 250, 150, 50, 0 and stops. If the
            // batches add up to more than the estimate, the count passes below zero and only an
            // empty batch ends the loop.
            while (true)
            {
                this.progressData.ProgressInformation = $"Retrieving messages from [ folder: {p_folder.FolderName} ] | [ messages remaining: {mailItemCountReal} ]";

                if (mailItemCountReal == 0)
                {
                    this.progressData.ProgressInformation = $"Empty mailbox : {p_folder.FolderName}.";
                    break;
                }

                // Without a pivot from the caller, one is built from the folder id and the current
                // time. Guid.Parse throws FormatException when the folder Id is not GUID text, and
                // that ends the whole run through the caller's catch.
                var pivotMessage = p_lastMessageSummaryInfo ?? new MessageSummaryInfo
                {
                    MessageId = Guid.Parse(p_folder.Id),
                    MessageDate = now,
                    MessageSize = 0
                };

                this.progressData.ProgressValue = 99;

                // Which summaries come back relative to the pivot is decided by the store; this
                // method only consumes them.
                var messagesSummaries = await this.dataEngine.MessageSummaryInfoStore
                    .TakeMessageSummariesAsync(p_folder.Id, pivotMessage);

                var messagesSummariesList = messagesSummaries as IList<MessageSummaryInfo> ?? messagesSummaries.ToList();
                var messageCount = messagesSummariesList.Count;

                this.progressData.ProgressValue = 22.98;
                this.progressData.CompiledProgress += 0.30;

                if (messageCount == 0)
                {
                    this.progressData.ProgressInformation = $"No more messages to retrieve from mail folder {p_folder.FolderName}";

                    break;
                }

                // The last summary is taken before the batch is processed. It is the pivot of the
                // next batch, and its MessageId is the value returned to the caller.
                var messageSummaryInfo = messagesSummariesList.Last();

                // Awaited, so batches are fetched and saved strictly in sequence.
                await this.RetrieveFolderMessageContentAsync(p_cancellationToken, p_folder, messagesSummariesList);

                mailItemCountReal -= messageCount;

                this.progressData.ProgressValue = 57.98;
                this.progressData.CompiledProgress += 0.812;

                this.progressData.MessageType = LogMessageType.Success;
                // Reports the original estimate, not the remaining count.
                this.progressData.ProgressInformation = $"Retrieved total { mailItemCount} messages from mailbox: {p_folder.FolderName}";

                this.progressData.ProgressValue = 100;
                this.progressData.MessageType = LogMessageType.Information;

                this.progressData.ProgressInformation = $"Closing mail folder {p_folder.FolderName}.";

                // Checked only after the batch has been saved, so a batch that has started is
                // always finished before cancellation throws.
                p_cancellationToken.ThrowIfCancellationRequested();

                // The pivot advances to the last summary of this batch for the next
                // TakeMessageSummariesAsync call.
                p_lastMessageSummaryInfo = messageSummaryInfo;
                lastMessageId = messageSummaryInfo.MessageId.ToString();
            }

            this.progressData.IcontIdentifier = 1;
            this.progressData.MessageType = LogMessageType.Information;
            this.progressData.ProgressInformation = $"Searching emails from mail folder {p_folder.FolderName}.";
            this.progressData.IsIntermediate = false;

            // Null when the countdown was zero at the start or the first batch was empty.
            return lastMessageId;
        }

        /// <summary>
        /// Retrieves the message content.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <param name="messageSummaryInfo">The message summary information.</param>
        private async Task<bool> RetrieveMessageContentAsync(CancellationToken cancellationToken, IFolder folder, MessageSummaryInfo messageSummaryInfo)
        {
            try
            {
                // The full message is fetched for the summary, then hashed, written and recorded
                // by SaveMessageAsync.
                var message = await this.dataEngine.MessageSummaryInfoStore.GetMessageAsync(messageSummaryInfo);

                await this.SaveMessageAsync(message, folder, cancellationToken);
            }
            catch (Exception e)
            {
                // A failure for one message, including cancellation raised inside, is logged and
                // reported and false is returned, so the loop in RetrieveFolderMessageContentAsync
                // goes on with the next summary.
                Debugger.Warn("Failed retrieving mailbox message [{0}]\n{1}", messageSummaryInfo.MessageId,
                    e.ToString());

                this.progressData.MessageType = LogMessageType.Error;
                this.progressData.ProgressInformation = e.Message;

                return false;
            }

            return true;
        }

        /// <summary>
        /// Retrieves the folder message contents asynchronously.
        /// </summary>
        /// <param name="p_mailbox">The mailbox.</param>
        /// <param name="p_messagesSummaries">The messages summaries.</param>
        /// <param name="p_cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        private async Task RetrieveFolderMessageContentAsync(CancellationToken p_cancellationToken, IFolder p_mailbox, IEnumerable<MessageSummaryInfo> p_messagesSummaries)
        {
            // Materialized once so Length and Any below do not enumerate the sequence twice.
            var messageSummaryInfoArray = p_messagesSummaries as MessageSummaryInfo[] ?? p_messagesSummaries.ToArray();

            this.progressData.ProgressValue = 0.81;
            // Floating-point division, so a batch of 100 summaries adds about 0.85.
            this.progressData.CompiledProgress += messageSummaryInfoArray.Length / 117.39;
            this.progressData.ProgressInformation = $"Retrieving mailbox [{ p_mailbox.FolderName }] messages.";

            // Messages are processed one at a time in batch order; a failed message does not stop
            // the rest.
            foreach (var currentMessageSummary in messageSummaryInfoArray)
            {
                await this.RetrieveMessageContentAsync(p_cancellationToken, p_mailbox, currentMessageSummary);
            }

            if (messageSummaryInfoArray.Any())
            {
                this.progressData.ProgressValue = 97.68;

                // Integer division, so fewer than 20 messages gives 0 and 39 messages gives 1.
                // The result is added to the running CompiledProgress.
                this.progressData.CompiledProgress += (messageSummaryInfoArray.Length / 20);
                // ProgressValue is set to the running total rather than a per-batch value.
                this.progressData.ProgressValue = this.progressData.CompiledProgress;

                this.progressData.ProgressInformation = $"Completed mailbox [{p_mailbox.FolderName}] messages retrieval.";

                // Blocks for 1990 ms after each non-empty batch.
                Thread.Sleep(1990);
            }
        }

        /// <summary>
        /// Saves the mailbox message content asynchronously.
        /// </summary>
        /// <param name="p_messageInfo">The p_message info.</param>
        /// <param name="p_folder">The p_folder.</param>
        /// <param name="p_token">The p_token.</param>
        /// <param name="p_messageIndex">The p_message index.</param>
        /// <returns></returns>
        private async Task SaveMessageAsync(IMailMessage p_messageInfo, IFolder p_folder, CancellationToken p_token = default(CancellationToken), long? p_messageIndex = null)
        {
            // Delegates to the record-writing overload with p_transactional false.
            var savedMessage = await this.SaveMessageAsync(p_messageInfo, p_folder, p_token, false, p_messageIndex);

            this.progressData.ProgressValue = 58.31;
            this.progressData.CompiledProgress += 0.83;

            // A null read-back returns before the status text and the second progress increment.
            if (savedMessage == null) return;

            if (!string.IsNullOrEmpty(savedMessage.FileName))
            {
                // A record with index 0 first sets Information; the switch below then sets the
                // type for the three listed results.
                if (savedMessage.MessageIndex == 0)
                    this.progressData.MessageType = LogMessageType.Information;

                // Runs only when FileName is non-empty; a result not listed here leaves type and
                // text as they were.
                switch (savedMessage.Result)
                {
                    case SaveMessageResult.Skipped:
                        this.progressData.MessageType = LogMessageType.Warning;
                        this.progressData.ProgressInformation = $"Skipped mail message from folder [{p_folder.FolderName}] with subject [{p_messageInfo.Subject}]";
                        break;

                    case SaveMessageResult.Saved:
                        this.progressData.MessageType = LogMessageType.Information;
                        this.progressData.ProgressInformation = $"Saved mail message from folder [{p_folder.FolderName}] with subject [{p_messageInfo.Subject}]";
                        break;

                    case SaveMessageResult.SaveFailure:
                        this.progressData.MessageType = LogMessageType.Error;
                        this.progressData.ProgressInformation = $"Error saving mail message from folder [{p_folder.FolderName}] with subject [{p_messageInfo.Subject}]";
                        break;
                }
            }

            this.progressData.ProgressValue = 67.31;
            this.progressData.CompiledProgress += 0.83;
        }

        /// <summary>
        /// Saves the messages contents as transactional.
        /// </summary>
        /// <param name="p_messageInfo">The message information.</param>
        /// <param name="p_folder">The p_folder.</param>
        /// <param name="p_token">The p_token.</param>
        /// <param name="p_messageIndex">The p_message index.</param>
        /// <returns></returns>
        /// <exception cref="Exception">
        /// </exception>
        private async Task<SavedMessage> SaveMessageAsync(IMailMessage p_messageInfo, IFolder p_folder, CancellationToken p_token, bool p_transactional, long? p_messageIndex = null)
        {
            SavedMessage savedMessage;

            try
            {
                this.progressData.ProgressInformation = "Generating hash";

                // The MD5 of the folder name followed by the message id gives both the QueryHash
                // stored in the database and the hash in the file name.
                using (var md5 = MD5.Create())
                {
                    var folderName = Encoding.UTF8.GetBytes(p_folder.FolderName);

                    var messageId = Encoding.UTF8.GetBytes(p_messageInfo.Id);

                    var hashInput = new byte[folderName.Length + messageId.Length];

                    // Concatenation: folder "Inbox" (5 bytes) and id "abc" (3 bytes) give an
                    // 8-byte input, with indices 0–4 from the folder and 5–7 from the id.
                    for (var i = 0; i < hashInput.Length; i++)
                    {
                        if (i < folderName.Length)
                            hashInput[i] = folderName[i];
                        else
                            hashInput[i] = messageId[i - folderName.Length];
                    }

                    var queryHash = md5.ComputeHash(hashInput);
                    // The 16-byte hash becomes 32 uppercase hex characters once BitConverter's
                    // dashes are removed.
                    var hashText = BitConverter.ToString(queryHash).Replace("-", string.Empty);

                    this.progressData.ProgressInformation = "Finished hash generation";

                    // Only the received time and size are serialized; Json.NET writes the Tuple as
                    // an object with Item1 and Item2.
                    var tuple = new Tuple<DateTimeOffset, long>(p_messageInfo.DateTimeReceived, p_messageInfo.Size);

                    this.progressData.ProgressInformation = "Serializing Data";

                    var messageSerialized = JsonConvert.SerializeObject(tuple);

                    var stringBuilder = new StringBuilder();

                    this.progressData.MessageType = LogMessageType.Information;
                    this.progressData.ProgressInformation = $"Writing file => hash-[{p_folder.FolderName}]-[{ hashText }] | subject-[{p_messageInfo.Subject}] | date-[{ p_messageInfo.DateTimeReceived }] | id-[{ p_messageInfo.Id }].dcx";

                    // The file name combines folder, hash, subject, date and id. Only '/' is
                    // replaced, so a subject "Re: A/B" becomes "Re: A_B" and other characters pass
                    // through. The name the store returns is the one recorded.
                    var fileName = await this.dataEngine.BlobStore.WriteMessageAsync(
                        this.fileLocation,
                        $"[{p_folder.FolderName}]-hash-[{hashText}]-subject-[{p_messageInfo.Subject}]-date-[{p_messageInfo.DateTimeReceived}]-id-[{p_messageInfo.Id}].dcx".Replace("/", "_"),
                        p_messageInfo,
                        true,
                        p_messageIndex);

                    // A copy of the returned file name, used only to build the escaped local name.
                    string originalString = stringBuilder.Append(fileName).ToString();

                    // Each '.' gets a backslash, e.g. "x.dcx" becomes "x\.dcx".
                    string result = this.InsertBackSlashes(originalString);

                    // A new key for each save, kept in a shared field; the read-back below depends
                    // on no other save assigning it between the insert and GetAsync.
                    this.emailSaveGuid = Guid.NewGuid();

                    this.progressData.ProgressInformation = "Storing data in database...";

                    // The record is always inserted with Result Saved. Convert.ToInt32 turns a
                    // null index into 0 and throws OverflowException above the int range.
                    await this.dataEngine.GenericDatabaseHelper
                        .Insert(new SavedMessage
                            {
                                MessageGuid = this.emailSaveGuid,
                                DcrGuid = this.dcrGuid,
                                MessageIndex = Convert.ToInt32(p_messageIndex),
                                FileName = fileName,
                                LocalFileName = result,
                                Result = SaveMessageResult.Saved,
                                Subject = p_messageInfo.Subject,
                                QueryHash = queryHash,
                                MessageDataSerialized = messageSerialized,
                                FolderName = p_folder.FolderName
                            })
                        .QueryAsync(p_token).ConfigureAwait(true);

                    this.progressData.ProgressValue = 100;
                    this.progressData.ProgressInformation = "Transaction Completed and Get value";

                    // Read back by the key just inserted; the calling overload handles a null
                    // result.
                    savedMessage = await this.dataEngine.SavedMessageRepository.GetAsync(p_token, this.emailSaveGuid);
                }
            }
            catch (Exception e)
            {
                // Logged and rethrown unchanged; RetrieveMessageContentAsync catches it for the
                // single message.
                Debugger.Log(e.ToString());
                throw;
            }

            return savedMessage;
        }

        /// <summary>
        /// Inserts the back slashes.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        private string InsertBackSlashes(string input)
        {
            // Each character is copied, with '.' replaced by "\.", so "a.b" gives "a\.b" and an
            // empty input gives an empty string.
            var output = new StringBuilder();

            foreach (var c in input)
            {
                output.Append(c == '.' ? @"\." : c.ToString());
            }

            return output.ToString();
        }

        /// <summary>
        /// Saves folder and messages summaries state asynchronously.
        /// </summary>
        /// <param name="p_folder">The p_folder.</param>
        /// <param name="p_folderMessageSummaries">The p_folder message summaries.</param>
        /// <param name="p_cancellationToken">The p_cancellation token.</param>
        /// <param name="p_backupMails">If set to <c>true</c> [p_backup mails].</param>
        /// <returns></returns>
        private async Task SaveFolderAndMessagesStateAsync(IFolder p_folder, IEnumerable<IMailMessage> p_folderMessageSummaries, CancellationToken p_cancellationToken, bool p_backupMails = false)
        {
            // A new StateService per call gets the instance's dcrGuid and the current
            // progressData; the message list is materialized before it is handed over.
            StateService serveice = new StateService(this.dataEngine, this.dcrGuid, p_cancellationToken, this.progressData);
            await serveice.SaveFolderAndMessagesState(p_folder, p_folderMessageSummaries.ToList(), p_backupMails).ConfigureAwait(false);
         }

        /// <summary>
        /// Saves the state of the current folder open close.
        /// </summary>
        /// <param name="p_folderReadingStyle">The p_folder reading style.</param>
        /// <param name="p_close">if set to <c>true</c> [close].</param>
        private void SaveCurrentFolderOpenCloseState(string p_folderReadingStyle, bool p_close = false)
        {
            // Only the progress text changes, and no event is raised. Every call in this class
            // uses the default, so the text reads "[OPENED] : ..." with the catalog name.
            this.progressData.ProgressInformation = !p_close ? $"[OPENED] : {p_folderReadingStyle}" : $"[CLOSED] : {p_folderReadingStyle}";
        }

        /// <summary>
        /// Debugger Logger for debugging
        /// </summary>
        /// <param name="informationMesssage"></param>
        private void DebugLogger(string informationMesssage)
        {
            // The progress text is written only when progressData exists, and the log only when
            // the message is non-null and Application.Default.Debug is on.
            if (this.progressData != null) this.progressData.ProgressInformation = informationMesssage;
            if (informationMesssage != null && Application.Default.Debug) DebuggerUtils.Log(informationMesssage);
        }

        /// <summary>
        /// Messages retrieving action invokator.
        /// </summary>
        public void MessageRetrievingActionInvokator()
        {
            // Raises the event with empty and zero arguments; with no subscriber nothing happens.
            this.MessageRetrievingAction?.Invoke(string.Empty, 0, 0, 0, 0L);
        }

        /// <summary>
        /// Opens the close mailbox action invokator.
        /// </summary>
        /// <param name="p_folderReadingStyle">The p_folder reading style.</param>
        /// <param name="p_close">if set to <c>true</c> [p_close].</param>
        public void OpenCloseMailboxActionInvokator(string p_folderReadingStyle, bool p_close)
        {
            // The label is "CLOSED" or "OPENED" from p_close, and the same flag and text are
            // passed to subscribers.
            this.OpenCloseMailboxAction?.Invoke(p_close ? "CLOSED" : "OPENED", p_folderReadingStyle, p_close);
        }

        /// <summary>
        /// Analyzes the contents of the folder.
        /// </summary>
        /// <param name="p_folderReadingStyle">The p_folder reading style.</param>
        /// <param name="p_content">The p_content.</param>
        /// <param name="p_totalMessages">The p_total messages.</param>
        /// <param name="p_totalMailBoxChilds">The p_total mailbox childs.</param>
        private void AnalyzeFolderContents(string p_folderReadingStyle, string p_content,
            int p_totalMessages, int p_totalMailBoxChilds)
        {
            // Forwards its arguments unchanged to any AnalyzeFolderAction subscribers.
            this.AnalyzeFolderAction?.Invoke(
                p_folderReadingStyle, p_content, p_totalMessages, p_totalMailBoxChilds);
        }

        /// <summary>
        /// Searches the emails action invokator.
        /// </summary>
        public void SearchEmailsActionInvokator()
        {
            // Raises SearchEmailsAction with an empty string when it has subscribers.
            this.SearchEmailsAction?.Invoke(string.Empty);
        }
        #endregion

        #region Fields
        /// <summary>
        /// The Progress Information
        /// </summary>
        public event Action<string, string> OnMessageAction;

        /// <summary>
        /// The DataActionRetrieving Informaton Event
        /// </summary>
        public event Action<string, int, int, int, long> MessageRetrievingAction;

        /// <summary>
        /// The Folder Reading Style Event
        /// </summary>
        public event Action<string, string, bool> OpenCloseMailboxAction;

        /// <summary>
        /// Search Mails event handler
        /// </summary>
        public event Action<string> SearchEmailsAction;

        /// <summary>
        /// The Analyze
        /// </summary>
        public event Action<string, string, int, int> AnalyzeFolderAction;

        /// <summary>
        /// The current mail folder
        /// </summary>
        private IFolder currentMailFolder;

        /// <summary>
        /// The unique number
        /// </summary>
        private readonly Guid dcrGuid;

        /// <summary>
        /// The data engine
        /// </summary>
        private readonly IDataEngine dataEngine;

        /// <summary>
        /// The client
        /// </summary>
        private readonly IClient client;

        /// <summary>
        /// The file location
        /// </summary>
        private readonly string fileLocation;

        /// <summary>
        /// The file location no save
        /// </summary>
        private readonly string fileLocationNoSave;

        /// <summary>
        /// The email save unique number
        /// </summary>
        private Guid emailSaveGuid;

        /// <summary>
        ///ProgressDataInformation
        /// </summary>
        private ProgressDataInformation progressData;

        /// <summary>
        ///Gets or sets the progress data.
        /// </summary>
        /// <value>
        ///The progress data.
        /// </value>
        public ProgressDataInformation ProgressData
        {
            // Returns the same object every method writes progress to.
            get { return this.progressData; }
            // Replaces the object that all later progress writes go to, including StateService
            // instances created afterwards.
            set { this.progressData = value; }
        }
        #endregion
    }
}
