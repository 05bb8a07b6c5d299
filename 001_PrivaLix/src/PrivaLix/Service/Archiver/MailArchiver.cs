/*
 * Archives mail from the user's cloud mailbox. ProcessArchivingMessages walks the mailbox's
 * folders and skips the drop folder and any folder names already handled. It collects each
 * remaining folder's messages page by page, then archives them one at a time: each message is
 * written to a file under the given path, gets a SHA-256 based verification value, has its count
 * and size added to both the run's usage statistic and the shared user settings, and is finally
 * moved on the server into the configured drop folder. One cancellation token, given at
 * construction, is checked between folders and pages and before each move. Cancellation or any
 * error marks the statistic as interrupted and not backed up, and progress is reported only
 * through events and debug output.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PrivaLix.Base.Configurations;
using PrivaLix.Base.Constants;
using PrivaLix.Base.DataItems;
using PrivaLix.Base.Events;
using PrivaLix.Base.Helpers;
using PrivaLix.Base.Interfaces;
using FlagNames = PrivaLix.Base.Constants.FlagNames;

namespace PrivaLix.Service.Archiver
{
    public class MailArchiver
    {
        private readonly IDataEngine _dataEngine;

        private readonly Base.Configurations.Configuration _configuration;
        /// <summary>
        /// Folder passed to every MailBoxHandler that writes archived messages.
        /// </summary>
        private readonly string _filepath;
        private readonly IClient _msGraphServiceClient;
        /// <summary>
        /// Checked between folders, between result pages and before each server-side move;
        /// GetFolderWiseMail also passes it to ArchiveMessages as a parameter.
        /// </summary>
        private readonly CancellationToken _cancellationToken;
        private IEnumerable<Base.Configurations.ArchivingRules.Rule> _archivingRules;
        private int _archivedMessageCount;
        private long _archivedMessageSize;

        // Events
        public event Action<string, string> OnMessageAction;
        public event Action<string> OnMessageArchived;
        public event Action<string> OnAnalyzeMessagesArchive;
        public event Action<string> OnAddArchivingMessages;
        public event Action<string, string, int, int> AnalyzeFolderAction;
        public event EventHandler<MessageArchivedEventArgs> UserMessageArchived;

        /// <summary>
        /// Like the other private On... helpers, this copies the event into a local before invoking
        /// it, so a handler removed on another thread between the null check and the call cannot
        /// cause a NullReferenceException; the debug line is written even with no subscribers.
        /// </summary>
        private void OnFolderAction(string currentType, string currentAction, int folderCount, int messageCount)
        {
            var handler = AnalyzeFolderAction;
            Debug.WriteLine($"Currently analyzing {currentType}");
            handler?.Invoke(currentType, currentAction, folderCount, messageCount);
        }

        private void OnAddingArchivingMessage(string message)
        {
            var handler = OnAddArchivingMessages;
            Debug.WriteLine(message);
            handler?.Invoke(message);
        }

        private void OnAnalyzingMessageArchivingAction(string message)
        {
            var handler = OnAnalyzeMessagesArchive;
            Debug.WriteLine(message);
            handler?.Invoke(message);
        }

        private void OnActionTransferred(string message)
        {
            var handler = OnMessageArchived;
            Debug.WriteLine(message);
            handler?.Invoke(message);
        }

        /// <summary>
        /// Mind the argument order: ArchiveMessages passes the message text as currentType and the
        /// action constant as currentAction, and the debug line prints the action first.
        /// </summary>
        private void OnMessageArchivedAction(string currentType, string currentAction)
        {
            var handler = OnMessageAction;
            Debug.WriteLine($"{currentAction}: {currentType}");
            handler?.Invoke(currentType, currentAction);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public MailArchiver(Base.Configurations.Configuration configuration, IClient msGraphServiceClient, string filepath, CancellationToken cancellationToken, IDataEngine dataEngine)
        {
            // Only stores its dependencies; no remote call is made until ProcessArchivingMessages
            // runs.
            _dataEngine = dataEngine;
            _configuration = configuration;
            _filepath = filepath;
            _msGraphServiceClient = msGraphServiceClient;
            _cancellationToken = cancellationToken;
        }

        /// <summary>
        /// Raises the event for updating statistics
        /// </summary>
        /// <param name="sizeOfMail"></param>
        public void OnUserMessageArchived(long sizeOfMail)
        {
            // ArchiveMessages passes the running total TotalArchivingMailSize from the user
            // settings, so subscribers receive a cumulative size rather than the size of one
            // message.
            var handler = UserMessageArchived;
            handler?.Invoke(this, new MessageArchivedEventArgs { TotalArchivingSize = sizeOfMail });
        }

        /// <summary>
        /// Processes the backup messages.
        /// </summary>
        /// <param name="currentBackupStatistic">The current backup usage.</param>
        /// <param name="backuppedFolderNames">The backupped folder names.</param>
        /// <returns></returns>
        public async Task ProcessArchivingMessages(UsageHistoryItem currentBackupStatistic, List<string> backuppedFolderNames)
        {
            // An exception thrown while archiving propagates from here, so the FINISHED stop
            // reason and the Backuped flag below are then never set; ArchiveMessages has already
            // recorded the interruption.
            await GetMailboxMessages(currentBackupStatistic, backuppedFolderNames);

            // Also runs after a cancelled run, once the loops have already stopped the statistic
            // with USER_BACKUP_INTERRUPTED; Backuped then stays false because only an uncancelled
            // token sets it to true.
            currentBackupStatistic.StopUsageCollecting(StopReason.USER_BACKUP_FINISHED);

            if (!_cancellationToken.IsCancellationRequested)
            {
                currentBackupStatistic.Backuped = true;
            }
        }

        /// <summary>
        /// Check to continue backup or not
        /// </summary>
        /// <param name="mailbox">The mailbox.</param>
        /// <param name="backuppedFolderNames">The backupped folder names.</param>
        /// <returns></returns>
        private bool CheckToContinueArchiving(MailboxFolder mailbox, ICollection<string> backuppedFolderNames)
        {
            // With no list of handled folders, every folder is processed except the drop folder.
            if (backuppedFolderNames == null)
            {
                return mailbox.Id != _configuration.ArchivingInformation.ArchivingRules.DropFolder;
            }

            // Handled folders are matched by name while the drop folder is matched by Id; for
            // example, with the list {"Inbox"} a folder named Inbox is skipped, as is the drop
            // folder, so mail already moved there is not picked up again.
            return !backuppedFolderNames.Contains(mailbox.Name) && mailbox.Id != _configuration.ArchivingInformation.ArchivingRules.DropFolder;
        }

        /// <summary>
        /// Gets the mailbox messages.
        /// </summary>
        /// <param name="currentBackupStatistic">The current backup usage.</param>
        /// <param name="backuppedFolderNames">The backupped folder names.</param>
        /// <returns></returns>
        private async Task GetMailboxMessages(UsageHistoryItem currentBackupStatistic, ICollection<string> backuppedFolderNames)
        {
            // Folders are taken from the mailbox named in the user settings and processed one
            // after another.
            var currentMailbox = await _msGraphServiceClient.Me.GetMailEntityFromId(Settings.Info.UserSetting.MailboxName);

            foreach (var mailbox in currentMailbox.Folders)
            {
                // Cancellation is checked before each folder; the statistic is stopped and marked
                // as not backed up before leaving the loop.
                if (_cancellationToken.IsCancellationRequested)
                {
                    currentBackupStatistic.StopUsageCollecting(StopReason.USER_BACKUP_INTERRUPTED);
                    currentBackupStatistic.Backuped = false;
                    break;
                }

                if (!CheckToContinueArchiving(mailbox, backuppedFolderNames))
                {
                    continue;
                }

                // Reports the folder's child-folder and message counts before any of its messages
                // is fetched.
                OnFolderAction(mailbox.Name, ActionConstants.GathieringEmailFolderAction, mailbox.ChildFolderCount, mailbox.MessageCount);

                await GetFolderWiseMail(mailbox, currentBackupStatistic);
            }
        }

        /// <summary>
        /// Process each folderwise
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="currentBackupStatistic"></param>
        /// <returns></returns>
        private async Task GetFolderWiseMail(MailboxFolder folder, UsageHistoryItem currentBackupStatistic)
        {
            // All pages of the folder are collected into one list first, so archiving starts only
            // after the whole folder has been read into memory.
            var archivingMessages = await GetMailByFolderId(folder, currentBackupStatistic);

            await ArchiveMessages(archivingMessages, currentBackupStatistic, _cancellationToken);
        }

        /// <summary>
        /// Archives the messages.
        /// </summary>
        /// <param name="mailMessages">The mail messages.</param>
        /// <param name="currentBackupStatistic">The current backup usage.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        public async Task ArchiveMessages(IEnumerable<IMailMessage> mailMessages, UsageHistoryItem currentBackupStatistic, CancellationToken cancellationToken)
        {
            IMailMessage mailmessage = null;
            IEnumerator<IMailMessage> dataEnumerator = null;
            try
            {
                // A null sequence leaves the enumerator null, so the loop does not run and nothing
                // is archived.
                dataEnumerator = mailMessages?.GetEnumerator();
                while (dataEnumerator?.MoveNext() == true)
                {
                    mailmessage = dataEnumerator.Current;

                    // The start time is reset to the current UTC time for every message, so the
                    // date window below moves slightly with each message.
                    Settings.Info.UserSetting.ArchivingStartDate = DateTimeOffset.Now.UtcDateTime;
                    // Stored as milliseconds since the Unix epoch; for example 1970-01-01 00:00:01
                    // UTC gives 1000.
                    currentBackupStatistic.MailboxStatistic.LatestArchivingDate = (long)(Settings.Info.UserSetting.ArchivingStartDate - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
                    OnAnalyzingMessageArchivingAction($"Archiving started: {Settings.Info.UserSetting.ArchivingStartDate}");

                    // The start time is formatted with the invariant culture, parsed back as UTC
                    // and compared with the received date. With a negative ArchiveDays the first
                    // test selects mail older than that many days: with ArchiveDays = -30, a
                    // message received 40 days ago passes both tests, while one received 10 days
                    // ago fails the first. With ArchiveDays of zero or more the second test alone
                    // decides, since any message received by the start time also passes the first.
                    var mustArchive = DateTimeOffset.Parse(Settings.Info.UserSetting.ArchivingStartDate.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal).AddDays(Settings.Info.UserSetting.ArchiveDays) >= mailmessage.ReceivedDateTime &&
                                      mailmessage.ReceivedDateTime <= DateTimeOffset.Parse(Settings.Info.UserSetting.ArchivingStartDate.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal);

                    if (mustArchive)
                    {
                        // fileName appears only in the progress messages here; it joins the
                        // message Id with today's local date in dd-MM-yyyy form.
                        var fileName = $"{mailmessage.Id}_{DateTime.Now:dd-MM-yyyy}";

                        // A new handler is created and disposed for each archived message, and the
                        // move to the drop folder below happens before it is disposed.
                        using (var fs = new MailBoxHandler(_filepath, _dataEngine))
                        {
                            var message = $"{fileName}: {mailmessage.ReceivedDateTime}";
                            OnMessageArchivedAction(message, ActionConstants.DownloadingActionMessage);

                            var email = await fs.WriteToFile(mailmessage, Settings.Info.UserSetting.DataOption);

                            // Email entities carry their own verification hash; only attachment
                            // entities get one computed here. The exact-type check also sends an
                            // EmailEntity flagged as an attachment to this first branch.
                            if (email.IsAttachment == false || email.GetType() == typeof(EmailEntity))
                            {
                                var emailEntity = (EmailEntity)email;
                                fs.PinModelSha = emailEntity.VerifySha;
                            }
                            else
                            {
                                var verificationFile = (EmailAttachmentEntity)email;
                                var verificationBuffer = verificationFile.VerificationFullFileBuffer;

                                using (var provider = new SHA256CryptoServiceProvider())
                                {
                                    // SHA-256 over the UTF-8 bytes of the full file buffer yields
                                    // 32 bytes, stored as a 44-character Base64 string.
                                    var shaBytes = provider.ComputeHash(Encoding.UTF8.GetBytes(verificationBuffer.FullFileBuffer));
                                    fs.PinModelSha = Convert.ToBase64String(shaBytes);
                                }
                            }
                            // Counters are updated after the write but before the server move, so
                            // a failed or cancelled move still leaves this message counted.
                            currentBackupStatistic.MailboxStatistic.ArchivedMailCount += 1;
                            currentBackupStatistic.MailboxStatistic.ArchiveMessageSize += mailmessage.Size;
                            Settings.Info.UserSetting.TotalArchiveMailCount += 1;
                            Settings.Info.UserSetting.TotalArchivingMailSize += mailmessage.Size;

                            OnActionTransferred(message);
                            OnUserMessageArchived(Settings.Info.UserSetting.TotalArchivingMailSize);

                            // Archiving the message - Removes message from the cloud mailbox
                            cancellationToken.ThrowIfCancellationRequested();
                            await _msGraphServiceClient.Me.Messages.GetById(mailmessage.Id).Move(_configuration.ArchivingInformation.ArchivingRules.DropFolder);
                        }
                    }
                }
            }
            catch (OperationCanceledException oex)
            {
                // OperationCanceledException is caught here before the general handler; it is
                // recorded like other failures, logged with the source of the message in progress,
                // and rethrown so the caller skips its FINISHED step.
                currentBackupStatistic.StopUsageCollecting(StopReason.USER_BACKUP_INTERRUPTED);
                currentBackupStatistic.Backuped = false;
                ExceptionHandler.WriteException(
                    $"{nameof(MailArchiver)} : {nameof(ArchiveMessages)} : BackupProcessUsername= {Settings.Info.UserSetting.AccountUserName}: Source: {mailmessage?.Source}",
                    oex);
                throw;
            }
            catch (Exception e)
            {
                currentBackupStatistic.StopUsageCollecting(StopReason.USER_BACKUP_INTERRUPTED);
                currentBackupStatistic.Backuped = false;
                ExceptionHandler.WriteException(
                    $"{nameof(MailArchiver)} : {nameof(ArchiveMessages)} : BackupProcessUsername= {Settings.Info.UserSetting.AccountUserName}: Source: {mailmessage?.Source}",
                    e);
                throw;
            }
            finally
            {
                // Disposing the enumerator here releases it whether the loop completed, was
                // cancelled or threw.
                mailMessages = null;
                dataEnumerator?.Dispose();
            }
        }

        /// <summary>
        /// Gets the mail messages of a folder.
        /// </summary>
        /// <param name="mailboxFolder">The mailbox folder.</param>
        /// <param name="currentBackupStatistic">The current backup usage.</param>
        /// <returns></returns>
        private async Task<List<IMailMessage>> GetMailByFolderId(MailboxFolder mailboxFolder, UsageHistoryItem currentBackupStatistic)
        {
            var archivingMessages = new List<IMailMessage>();

            // Returns mail messages for the current folder
            IFolder currentFolder = await _msGraphServiceClient.Me.GetFolder(mailboxFolder.Name, SchemaId.ClutterFolderId, _configuration.ArchivingInformation.ArchivingRules.DropFolder);
            // The folder is looked up by name, passing the clutter folder id and the drop folder;
            // the first page of messages is requested with ArchiveDays passed along.
            var runningMessages = await _msGraphServiceClient.Me.Folders.GetById(currentFolder.Id).GetMailMessages(Settings.Info.UserSetting.ArchiveDays, null, _configuration.UserEmailAddress, _configuration.MSGraphServiceConfig.MsGraphAPIVersion, _cancellationToken);

            // With no first page an empty list is returned rather than null, so the caller always
            // gets a list.
            if (runningMessages == null) return archivingMessages;

            // Returns Paginated odata
            while (runningMessages != null)
            {
                // On cancellation the pages gathered so far are still returned and handed to
                // ArchiveMessages, where the token is checked again before each move.
                if (_cancellationToken.IsCancellationRequested)
                {
                    currentBackupStatistic.StopUsageCollecting(StopReason.USER_BACKUP_INTERRUPTED);
                    currentBackupStatistic.Backuped = false;
                    break;
                }

                Settings.Info.UserSetting.MailAddress = _configuration.UserEmailAddress;
                // ConfigureAwait(false) lets the rest of this method continue on a thread-pool
                // thread, so code after it must not rely on the caller's synchronization context.
                var emails = await _msGraphServiceClient.GetLegalMessagesFromMessages(currentBackupStatistic.MailBoxName, runningMessages.CurrentPage).ConfigureAwait(false);

                OnAddingArchivingMessage($"Analyzing folder: {currentFolder.DisplayName}");

                archivingMessages.AddRange(emails);
                // Fetching the next page replaces runningMessages; a null result ends the loop.
                runningMessages = await runningMessages.GetMailMessages(_cancellationToken);
            }

            return archivingMessages;
        }
    }
}
