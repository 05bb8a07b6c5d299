/*
 * Copies backed-up messages from storage into one IMAP folder, then downloads each listed
 * attachment stream into that folder. Two overloads repeat the same per-message steps. One takes
 * message records that name their own vault and source id and may be GZip-compressed. The other
 * takes bare ids and reads them as plain text from a lowercased path built from the backup
 * container setting and the address. Both resolve the target folder once and check cancellation
 * between messages. A message whose download returns null is skipped without logging, event or
 * count.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PrivaLix.DataItems;
using PrivaLix.Base.Events;
using PrivaLix.Base.Interfaces;

namespace PrivaLix.Service.Restorer
{
    /// <summary>
    /// Restores backed-up messages and their attachments into one IMAP folder, timing each message
    /// and raising MessageRestored after each one restored with all its attachments.
    /// </summary>
    public class MailRestorer
    {
        #region Private members

        private readonly IDataEngine _engine;
        private readonly IStorage _storage;
        private readonly IClient _client;
        /// <summary>
        /// ReportResourceRestored copies this field into a local before the null check, so a
        /// handler removed on another thread between the check and the call cannot cause a null
        /// invocation.
        /// </summary>
        private EventHandler<MessageRestoredEventArgs> _messageRestored;
        /// <summary>
        /// This count and the summed milliseconds below only grow. They cover every fully restored
        /// message across all calls on this instance.
        /// </summary>
        private int _restoreCount;
        private long _restoreTotalTime;
        private readonly string _location;
        /// <summary>
        /// Read once from app settings; the id-based overload uses it as the first part of its
        /// storage path.
        /// </summary>
        private readonly string _backupContainer;
        private readonly Guid _clientId;

        #endregion Private members

        #region Events

        public event EventHandler<MessageRestoredEventArgs> MessageRestored
        {
            add { _messageRestored += value; }
            remove { _messageRestored -= value; }
        }

        #endregion Events

        #region Private methods

        void ReportResourceRestored(long p_elapsedTime)
        {
            EventHandler<MessageRestoredEventArgs> handler = _messageRestored;
            if (handler != null)
            {
                handler(this, new MessageRestoredEventArgs(p_elapsedTime));
            }
        }

        #endregion Private methods

        #region Public methods

        public MailRestorer(string location, IDataEngine engine, IClient client)
        {
            _engine = engine;
            _location = location;
           
            _backupContainer = AppSettingsProvider.GetAttachmentsBackupContainerAppKey();
            // Guid.Parse throws FormatException when the setting is not a valid GUID, so
            // construction fails instead of creating an instance without an id.
            _clientId = Guid.Parse(AppSettingsProvider.GetClientIdAppKey());
        }      

        #endregion Public methods

        #region Restore



        /// <summary>
        /// Restores messages from the list of messages
        /// </summary>
        /// <param name="p_emailAddress"></param>
        /// <param name="p_targetImapFolder"></param>
        /// <param name="p_mailMessageInfos"></param>
        /// <param name="p_cancellationToken"></param>
        public async Task RestoreMessagesAsync(string p_emailAddress, string p_targetImapFolder, 
            IList<IMailMessage> p_mailMessageInfos, CancellationToken p_cancellationToken)
        {
            // Resolved once before the loop, so every message in the list goes into the same
            // folder.
            var folder = await _engine.GetFolderAsync(p_targetImapFolder);

            foreach (var message in p_mailMessageInfos)
            {
                // restores messages in user's mailbox with sender/recipient redirect
                if (p_cancellationToken.IsCancellationRequested)
                {
                    // Cancellation is checked only between messages, so a message already started
                    // finishes, including its attachments.
                    break;
                }

                System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();

                MailMessageDbInfo messageContent = null;
                // The download is keyed by the vault name and source id in the message's backup
                // record.
                var content = await _engine.StorageEngine.DownloadIMessageAsync(
                    p_emailAddress,
                    message.BackupSessionItem.VaultName,
                    message.BackupSessionItem.SourceMessageExchangeId);

                if (content != null)
                {
                    // GZip content is decompressed to text with the default parse encoding.
                    // Anything else is read by StreamReader, which detects a byte order mark or
                    // otherwise uses UTF-8.
                    if (message.BackupSessionItem.OriginalMbxCompressionAlgorithm == CompressionAlgorithm.GZip)
                    {
                        messageContent = new MailMessageDbInfo(await content.UnzipTextAsync(MessageParseConstants.DefaultEncoding));
                    }
                    else
                    {
                        // Disposing the reader also closes the downloaded stream.
                        using (StreamReader readerStream = new StreamReader(content))
                        {
                            string str = await readerStream.ReadToEndAsync();
                            messageContent = new MailMessageDbInfo(str);
                        }
                    }
                    // Saves the parsed message and its attachment data first, then copies each
                    // stream listed in MailAttachmentDbInfos by its InStreamId. Exceptions from
                    // these two saves are not caught and end the whole call.
                    await _engine.SaveMessageBytesAsync(folder, messageContent);
                    await _engine.SaveAttachmentAsync(folder, messageContent);
                    var fileRef = messageContent.MailAttachmentDbInfos;
                    var attachmentsRestored = true;

                    if (fileRef != null)
                    {
                        foreach (var attachmentStreamInfo in fileRef)
                        {
                            // Each attachment has its own try block, so a failure is logged and
                            // marks the message as incomplete, and the remaining attachments are
                            // still tried.
                            try
                            {
                                var attachmentContent = await _engine.StorageEngine.DownloadIMessageAsync(
                                    p_emailAddress,
                                    message.BackupSessionItem.VaultName,
                                    attachmentStreamInfo.InStreamId);
                                await _engine.CopyAttachmentToImapMailboxAsync(
                                    folder, attachmentContent, attachmentStreamInfo.InStreamId);
                            }
                            catch (Exception ex)
                            {
                                Logger.Error(ex);
                                attachmentsRestored = false;
                            }
                        }
                    }


                    // The elapsed time covers the download, parsing, saving and all attachment
                    // copies for this message.
                    watch.Stop();
                    // A message with a failed attachment is not reported or counted as restored.
                    if (attachmentsRestored)
                    {
                        ReportResourceRestored(watch.ElapsedMilliseconds);
                        _restoreCount++;
                        _restoreTotalTime += watch.ElapsedMilliseconds;
                    }
                }
            }
        }

        /// <summary>
        /// Restores messages by their extended ids
        /// </summary>
        /// <param name="p_emailAddress"></param>
        /// <param name="p_targetImapFolder"></param>
        /// <param name="messageExtendedIds"></param>
        /// <param name="p_cancellationToken"></param>
        public async Task RestoreMessagesAsync(string p_emailAddress, string p_targetImapFolder,
            IEnumerable<string> messageExtendedIds,  CancellationToken p_cancellationToken)
        {
            // As in the other overload, the folder is resolved once and receives every message.
            var folder = await _engine.GetFolderAsync(p_targetImapFolder);

            foreach (var messageEid in messageExtendedIds)
            {
                // restores messages only from backup session in user's mailbox without sender/recipient redirect

                if (p_cancellationToken.IsCancellationRequested)
                {
                    break;
                }


                MailMessageDbInfo messageContent = null;
                System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
                // The whole path is lowercased, container included; a container named "Backups"
                // gives "backups/" followed by the lowercased address.
                var  uri = String.Format("{0}/{1}", _backupContainer, p_emailAddress).ToLower();

                var content = await _engine.StorageEngine.DownloadIMessageAsync(
                    p_emailAddress,
                    uri,
                    messageEid);

                if (content != null)
                {
                    // There is no compression check here, so the content is always read as plain
                    // text.
                    using (StreamReader readerStream = new StreamReader(content))
                    {
                        string str = await readerStream.ReadToEndAsync();
                        messageContent = new MailMessageDbInfo(str);
                    }

                    await _engine.SaveMessageBytesAsync(folder, messageContent);
                    await _engine.SaveAttachmentAsync(folder, messageContent);
                    var fileRef = messageContent.MailAttachmentDbInfos;
                    var attachmentsRestored = true;

                    if (fileRef != null)
                    {
                        foreach (var attachmentStreamInfo in fileRef)
                        {
                            try
                            {
                                // Attachments are read from the same lowercased path as their
                                // message.
                                var attachmentContent = await _engine.StorageEngine.DownloadIMessageAsync(
                                    p_emailAddress,
                                    uri,
                                    attachmentStreamInfo.InStreamId);
                                await _engine.CopyAttachmentToImapMailboxAsync(
                                    folder, attachmentContent, attachmentStreamInfo.InStreamId);
                            }
                            catch (Exception ex)
                            {
                                Logger.Error(ex);
                                attachmentsRestored = false;
                            }
                        }
                    }

                    watch.Stop();
                    // As in the other overload, a message with any failed attachment raises no
                    // event and adds nothing to the count or total time.
                    if (attachmentsRestored)
                    {
                        ReportResourceRestored(watch.ElapsedMilliseconds);
                        _restoreCount++;
                        _restoreTotalTime += watch.ElapsedMilliseconds;
                    }
                }
            }
        }
        #endregion Restore
    }
}
