using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.IdentityModel.Clients.ActiveDirectory;
using PrivaLix.Base.Cache;
using PrivaLix.Base.Configurations;
using PrivaLix.Base.DataItems;
using PrivaLix.Base.Events;
using PrivaLix.Base.Exceptions;
using PrivaLix.Base.Instruments;
using PrivaLix.Base.Interfaces;
using PrivaLix.Base.Loggers;
using PrivaLix.Base.Networker.Tasks;
using PrivaLix.DataItems;
using PrivaLix.Licensing;
using PrivaLix.Service.Archiver;
using PrivaLix.Service.Archiver.Conditions;
using PrivaLix.Service.DataBaseEngine;
using PrivaLix.Service.Responses;
using PrivaLix.Service.Restorer;
using PrivaLix.Service.Retriever;
using PrivaLix.Service.Service.Tasks;

namespace PrivaLix.Service.Service {
    /// <summary>
    /// Provide email backup and restore functionality.
    /// </summary>
    public partial class Service : IService, IDisposable {
        #region Cancelled operations management

        /// <summary>
        /// Cancellation token.
        /// </summary>
        private CancellationToken m_cancellationToken;
        /// <summary>
        /// Cancellation token source.
        /// </summary>
        private CancellationTokenSource m_cancellationTokenSource;
        /// <summary>
        /// Object for synchronize cancelled operations access.
        /// </summary>
        private AutoResetEvent m_autoResetEvent;
        #endregion

        /// <summary>
        /// Database engine.
        /// </summary>
        private readonly IDataEngine m_databaseEngine;
        /// <summary>
        /// An authentication object.
        /// </summary>
        private readonly IAuth m_auth;
        /// <summary>
        /// Client interface.
        /// </summary>
        private readonly IClient m_client;
        /// <summary>
        /// Service configuration.
        /// </summary>
        private readonly Configuration m_configuration;
        /// <summary>
        /// Backup operation identifier.
        /// </summary>
        public Guid m_operationGuid;
        /// <summary>
        /// Defined a thread if any operation is already runs.
        /// </summary>
        private volatile bool m_connectionInProgress;
        /// <summary>
        /// Defined if mail box analysis is required.
        /// </summary>
        private bool m_analyzeRequired;
        /// <summary>
        /// Defines the case of single user.
        /// </summary>
        private bool m_singleUser;

        #region Actions that inform UI about actual events

        /// <summary>
        /// Action that is fired after new message is retrieved and stored into local database.
        /// </summary>
        private Action<string,string> m_messageAction;
        /// <summary>
        /// Action that is fired after service is reconnected to the exchange server after connectivity lost.
        /// </summary>
        private Action<string> m_reconnectAction;
        /// <summary>
        /// Action that is fired after any exception occurs.
        /// </summary>
        private Action<string, string> m_exceptionAction;
        /// <summary>
        /// Action that is fired when new folder that need to be backuped is analysed.
        /// </summary>
        private Action<string, string, int, int> m_analyzeFolderAction;
        /// <summary>
        /// Action that is fired after new message is fetched.
        /// </summary>
        private Action<string, int, int, int,long> m_messageRetrievingAction;
        /// <summary>
        /// Action that is invoked when service is opened folders of specified mailbox.
        /// </summary>
        private Action<string, string, bool> m_openCloseMailboxAction;
        /// <summary>
        /// Action that is invoked when service starts receiving the mailboxes.
        /// </summary>
        private Action<string> m_searchEmailsAction;
        /// <summary>
        /// Action that is fired on the message archived event.
        /// </summary>
        private Action<string> m_messageArchivedAction;
        /// <summary>
        /// Action that is fired on the adding message to archiving list event.
        /// </summary>
        private Action<string> m_addMessageToArchivingListAction;
        /// <summary>
        /// Action that is fired on the analysing messages for archiving event.
        /// </summary>
        private Action<string> m_analyzeMessagesArchiveAction;
        /// <summary>
        /// Event that is fired on the starting message archiving event.
        /// </summary>
        private EventHandler<ArchivingEventArgs> m_startingMessageArchivingEvent;
        /// <summary>
        /// Represents the current application state.
        /// </summary>
        private State m_currentState;
        /// <summary>
        /// Arhiving user account e-mail.
        /// </summary>
        private string m_currentEmail;
        #endregion

        /// <summary>
        /// Initializing a new instance of the <see cref="PrivaLix.Service.Service.Service"/> class.
        /// </summary>
        public Service(Configuration p_configuration, IDataEngine p_databaseEngine, IAuth p_auth, IClient p_client, bool cleanUp) {
            LoggingUtils.Log(this, this.GetType().Name + " created", LoggingUtils.LogLevel.Trace);
            m_messageAction = null;
            m_reconnectAction = null;
            m_exceptionAction = null;
            m_configuration = p_configuration;
            this.m_databaseEngine = p_databaseEngine;
            this.m_auth = p_auth;
            this.m_client = p_client;
            this.m_analyzeRequired = false;

            // Cleaning runs only when asked and only if the database holds backed-up messages; the
            // state is set to Idle either way.
            if (cleanUp) {
                var needToClean = this.m_databaseEngine.GetNumberOfMessagesBackup();
                if (needToClean > 0) {
                    this.CurrentState = State.CleaningDataBase;
                    this.m_databaseEngine.ClenaUp();
                }
                this.CurrentState = State.Idle;
                LoggingUtils.Log(this, this.GetType().Name + " Data base cleaned", LoggingUtils.LogLevel.Diagnostic);
            }
        }

        /// <summary>
        /// An action that provides external client with actual archiving state.
        /// </summary>
        public State CurrentState {
            get => this.m_currentState;
            private set {
                // The description of the previous state is captured before the field is
                // overwritten, so the log line below can report both the old and the new state.
                var state = Extensions.GetDescription(this.m_currentState);
                this.m_currentState = value;
                switch (value) {
                    case State.Idle:
                        // Returning to Idle resets the folder-analysis display to zero of zero so
                        // no stale folder progress remains visible.
                        this.OnAnalyzeFolderAction(
                            $"{Extensions.GetDescription(State.Idle)} ... {Extensions.GetDescription(State.Idle)} ... {Extensions.GetDescription(State.Idle)}",
                            null, 0, 0);
                        break;
                    case State.OpeningMailBox:
                    case State.ClosingMailBox:
                    case State.ArchivingMessages:
                    case State.SearchingForEmails:
                        this.OnMessageRetrievingAction($"{Extensions.GetDescription(value)} ...", 0, 0, 0, 0);
                        // Entering any of these four states starts a new operation identifier;
                        // GeneratingReport reports progress but keeps the current identifier.
                        m_operationGuid = Guid.NewGuid();
                        break;
                    case State.GeneratingReport:
                        this.OnMessageRetrievingAction($"{Extensions.GetDescription(value)} ...", 0, 0, 0,0);
                        break;
                }
                var logInformation = $"Application state: {state}, set to the state: {this.m_currentState}".Trim();
                LoggingUtils.Log(this, logInformation, LoggingUtils.LogLevel.Information);
            }
        }

        /// <summary>
        /// An action that provides external client with backup state.
        /// </summary>
        public bool IsBackupInProgress {
            get {
                return this.m_currentState == State.RetrievingMessages;
            }
        }

        /// <summary>
        /// Gets or sets the e-mail of the current archiving account, or an empty string if none is set.
        /// </summary>
        public string CurrentEmail {
            get => string.IsNullOrEmpty(this.m_currentEmail) ? String.Empty : this.m_currentEmail;
            set => this.m_currentEmail = value;
        }

        /// <summary>
        /// Gets the e-mail of a single user.
        /// </summary>
        public string SingleUserEMail {
            get {
                return this.m_singleUser ? this.CurrentEmail : string.Empty;
            }
            set {
                this.m_singleUser = !string.IsNullOrEmpty(value);
                if (this.m_singleUser) {
                    this.CurrentEmail = value;
                }
            }
        }

        /// <summary>
        /// Signs out from the remote server.
        /// </summary>
        public async Task SignOutAsync() {
            await this.StopCurrentActionAsync();
            if (m_client is IEWSClient client) {
                client.Dispose();
            }

            if (m_auth.IsAuthenitcated) {
                if (this.m_auth is MSALAuth auth) {
                    auth.Dispose();
                }
                if (this.m_auth is EWSAuth auth2) {
                    auth2.Dispose();
                }
            }
        }

        /// <summary>
        ///     Retrieves specified messages from exchange server and stores them into local database.
        /// </summary>
        public async Task BackupOnesAsync(Guid batchId) {
            m_cancellationTokenSource = new CancellationTokenSource();
            m_cancellationToken = m_cancellationTokenSource.Token;
            var addresses = Enumerable.Empty<string>();
            var stopReason = StopReason.Completed;
            addresses = await this.RetrieveEmailAddresesAsync();

            if (!addresses.Any()) {
                this.CurrentState = State.Idle;
                OnMessageActionDone($"{Resources.NoEmails.ToUpper()}.");
                return;
            }
            stopReason = await Task.Run(() => this.RetrieveMailboxesContentsAsync(addresses, batchId));

            if (stopReason == StopReason.Canceled) {
                OnMessageActionDone($"{Resources.OperationCanceled.ToUpper()}.");
            } else {
                OnMessageActionDone($"{Resources.OperationComplete.ToUpper()}.");
            }

            this.CurrentState = State.Idle;
        }

        /// <summary>
        /// Retrieves e-mail addresses of the archiving user.
        /// </summary>
        public async Task<IEnumerable<string>> RetrieveEmailAddresesAsync() {
            var getMailboxesCommand = new GetMailboxesCommand(this.m_configuration, this.m_client, this.CurrentState);
            this.CurrentState = State.GettingEmailAdresses;
            return await Task.Run( () => getMailboxesCommand.Execute());
        }

        /// <summary>
        ///     Retrieves messages till token end.
        /// </summary>
        public async Task<StopReason> RetrieveMailboxesContentsAsync(IEnumerable<string> p_emailAddresses, Guid batchId) {
            StopReason finalResult = StopReason.Completed;
            foreach (string emailAddres in p_emailAddresses) {
                finalResult = await RetrieveMailboxContentsAsync(emailAddres, batchId);
                // The loop always stops after the first address, so only the first mailbox in the
                // sequence is backed up and its result becomes the final result.
                break;
            }

            this.CurrentState = State.Idle;
            // The operation identifier is cleared only after the state has returned to Idle, so
            // the Idle transition does not assign a new identifier.
            this.m_operationGuid = Guid.Empty;

            return finalResult;
        }

        /// <summary>
        ///     Retrieves messages till token end.
        /// </summary>
        private async Task<StopReason> RetrieveMailboxContentsAsync(string emailAddress, Guid batchId) {
            StopReason stopReason = StopReason.Completed;
            var currentBackupStatistic = new UsageHistoryItem();
            ProgressDataInformation progressData = null;
            try {
                var lastMessageSummaryInfo = new MessageSummaryInfo();
                if (string.IsNullOrEmpty(m_currentEmail)) {
                    this.CurrentEmail = emailAddress;
                }

                progressData = new ProgressDataInformation {
                    Guid = Guid.NewGuid(),
                    EmailAddress = this.CurrentEmail,
                    Action = string.Empty,
                    AlreadyRetrieved = 0,
                    TotalRetrieving = 0,
                    AllEmailsCount = 0,
                    TotalMessagesCount = 0
                };

                // Performs 3 retrieving atempts.
                for (var i = 0; i < Constants.SyncRetryAttempts; i++) {
                    var treeCache = MailBoxTreeCacheFactory.GetMailboxTreeCache(emailAddress);
                    var backuppedFolderNames = new List<string>();
                    if (treeCache.CacheSize > 0) {
                        // take all folders and create a list
                        var currentBatchRoot = treeCache.GetNode(batchId);
                        backuppedFolderNames = treeCache.GetAllNodesNameWithNode(currentBatchRoot, batchId);

                    } else {
                        // cache empty
                        m_analyzeRequired = true;
                    }

                    // This assignment runs on every attempt regardless of the cache check above,
                    // so the tree cache is always cleared before retrieval.
                    m_analyzeRequired = true;
                    if (m_analyzeRequired) {
                        treeCache.Clear();
                    }

                    #region Retrieve messages

                    var isConnected = this.CheckIsConnected(emailAddress, m_cancellationToken);
                    if (!isConnected) {
                        currentBackupStatistic.EmailStatus = EmailStatus.ServerConnectionIssue;
                        this.m_databaseEngine.InsertUpdateUsageHistoryItem(currentBackupStatistic);
                        if (this.m_cancellationToken.IsCancellationRequested) {
                            stopReason = StopReason.Canceled;
                        } else {
                            stopReason = StopReason.NotConfigured;
                        }

                        OnReconnectAction(string.Format(Resources.ReconnectMessage, emailAddress, Constants.ForceClientReconnectAfterHours));
                        // On a failed connection the usage history item is written here and the
                        // method returns at once, skipping the final write at the end of the
                        // method.
                        return stopReason;
                    }

                    await this.RetrieveAndStoreMessagesInfoAsync(emailAddress, currentBackupStatistic, backuppedFolderNames, progressData, lastMessageSummaryInfo);
                    // Retrieval leaves the retry loop after the first attempt that gets past the
                    // connection check; only a failed check returns early.
                    break;
                }
                #endregion

                // A normal completion is reported as Completed.
                stopReason = StopReason.Completed;
                // Only a status still at Initialized is promoted to Completed; any status set
                // during retrieval is kept.
                if (currentBackupStatistic.EmailStatus == EmailStatus.Initialized) {
                    currentBackupStatistic.EmailStatus = EmailStatus.Completed;
                }

                OnMessageAction($"{emailAddress}: {Resources.BackupCompleted}");
            } catch (AdalServiceException ex) {
                LoggingUtils.Log(this, ex.ToString(), LoggingUtils.LogLevel.Error);
                currentBackupStatistic.EmailStatus = EmailStatus.AuthenticationIssue;
                OnExceptionAction(emailAddress, ex.ErrorCode);
                // After an authentication service error an EWS client is disposed and the exchange
                // service is initialized again with the current access token, ready for the next
                // run.
                var ewsClient = this.m_client as IEWSClient;
                ewsClient?.Dispose();
                this.m_client.InitializeExchangeService(this.m_auth.AccessToken);
            } catch (ServiceRequestException ex) {
                LoggingUtils.Log(this, ex.ToString(), LoggingUtils.LogLevel.Error);
                currentBackupStatistic.EmailStatus = EmailStatus.AuthenticationIssue;
                OnExceptionAction(emailAddress, ex.Message);
            } catch (AdalException aex) {
                LoggingUtils.Log(this, aex.ToString(), LoggingUtils.LogLevel.Error);
                currentBackupStatistic.EmailStatus = EmailStatus.AuthenticationIssue;
                var strMessage = aex.Message;
                if (aex.InnerException != null) {
                    // The inner exception's message is preferred because it usually holds the
                    // specific cause that the outer ADAL message wraps.
                    strMessage = aex.InnerException.Message;
                }
                OnExceptionAction(emailAddress, strMessage);
                // let's not retry the operation let the user do by them self.
            } catch (OperationCanceledException cex) {
                LoggingUtils.Log(this, cex.ToString(), LoggingUtils.LogLevel.Trace);
                currentBackupStatistic.EmailStatus = EmailStatus.Canceled;
                // Cancellation is the only exception path that returns Canceled; every other
                // failure falls through with the Completed result set at the start.
                stopReason = StopReason.Canceled;
            } catch (Exception ex) {
                LoggingUtils.Log(this, ex.ToString(), LoggingUtils.LogLevel.Error);
                currentBackupStatistic.EmailStatus = EmailStatus.UnknownException;
                OnExceptionAction(emailAddress, ex.Message);
            }

            // The usage history item is written on every path that reaches here, including all
            // caught exceptions.
            this.m_databaseEngine.InsertUpdateUsageHistoryItem(currentBackupStatistic);

            return stopReason;
        }

        /// <summary>
        /// Streams progress results from the retriever: message batches are written to the
        /// database, and folder progress updates the stored progress record and the user interface.
        /// </summary>
        private async Task RetrieveAndStoreMessagesInfoAsync(string p_emailAddres, UsageHistoryItem p_currentBackupStatistic, List<string> p_backuppedFolderNames, ProgressDataInformation progressData, MessageSummaryInfo lastMessageSummaryInfo) {
            var mailRetriever = new MailRetriever(m_auth, this.m_configuration, m_client, m_databaseEngine, this.m_cancellationToken, this.CurrentEmail);
            var emailMessages = new List<EmailMessage>();
            p_currentBackupStatistic.EmailStatus = EmailStatus.RetrievingFoders;
            this.CurrentState = State.RetrievingFoldersTree;
            var enumerator = mailRetriever.GetEmailMessages(p_emailAddres, p_backuppedFolderNames, p_currentBackupStatistic, m_operationGuid);
            while (await enumerator.MoveNextAsync()) {
                var progressResult = enumerator.Current;
                progressResult.OperationGuid = m_operationGuid;
                if (progressResult.ProgressType == ReportProgressType.RetrievingMessagesProgress) {
                    foreach (var emailMessage in progressResult.EmailMessages) {
                        emailMessage.MailboxOwner = this.CurrentEmail;
                        emailMessages.Add(emailMessage);
                        // A full batch of BatchMaxEntries messages is written as soon as it fills,
                        // bounding the size of each database insert.
                        if (emailMessages.Count == Constants.BatchMaxEntries) {
                            var task = new InsertMessageSumaryInfoTask(emailMessages, lastMessageSummaryInfo);
                            task.Execute(m_databaseEngine);
                            emailMessages.Clear();
                            // Clearing the last message id after each write keeps the next batch
                            // from being linked to a message that was already stored.
                            lastMessageSummaryInfo.LastEmailMessageId = Guid.Empty;
                        }
                    }
                    // The remaining messages are written after each progress result; when the list
                    // is empty, an empty batch is still passed to the insert task.
                    if (emailMessages.Count < Constants.BatchMaxEntries) {
                        var task = new InsertMessageSumaryInfoTask(emailMessages, lastMessageSummaryInfo);
                        task.Execute(m_databaseEngine);
                        emailMessages.Clear();
                        lastMessageSummaryInfo.LastEmailMessageId = Guid.Empty;
                    }
                    // The summary from this progress result is carried into the next batch so
                    // consecutive batches can be chained.
                    lastMessageSummaryInfo = progressResult.LastMessageInfoSummaryInfo;
                }

                if (progressResult.ProgressType == ReportProgressType.RetrievingFoldersProgress) {
                    progressData.AlreadyRetrieved = progressResult.AlreadyRetrieved;
                    progressData.TotalMessagesCount = progressResult.TotalMessagesCount;
                    progressData.TotalRetrieving = progressResult.TotalRetrieving;
                    progressData.Action = progressResult.CurrentOperation;
                    var logInformation =
                        $"Enumerated folders {progressResult.Current} from {progressResult.Total} path {progressResult.CurrentOperation}";
                    InternalLogger.LogInfo(logInformation);

                    // The progress record keeps the same Guid for the whole mailbox, so each
                    // folder update replaces the stored progress rather than adding a row.
                    this.m_databaseEngine.ExecuteTask(new InsertOrUpdateProgressDataInformationTask(progressData));
                    // Since analysis is always required at this point, the RetrievingFoldersTree
                    // branch is the one taken during a backup.
                    if (m_analyzeRequired) {
                        OnAnalyzeFolderAction(
                            $"{p_emailAddres}: {Extensions.GetDescription(State.RetrievingFoldersTree)} ...",
                            progressResult.CurrentOperation, progressResult.Current, progressResult.Total);
                        this.CurrentState = State.RetrievingFoldersTree;
                    } else {
                        OnAnalyzeFolderAction(
                            $"{p_emailAddres}: {Extensions.GetDescription(State.RetrievingMessages)} ...",
                            progressResult.CurrentOperation, progressResult.Current, progressResult.Total);
                        this.CurrentState = State.RetrievingMessages;
                    }
                }
            }
        }

        /// <summary>
        /// Checks the connection to the server and tries to restore it if it is lost.
        /// </summary>
        /// <param name="emailAddress">The e-mail address of the mailbox that is checked.</param>
        /// <param name="token">The cancellation token.</param>
        /// <returns><c>true</c> if the connection is available, otherwise <c>false</c>.</returns>
        private bool CheckIsConnected(string emailAddress, CancellationToken token) {
            var connected = true;
            // The connection problem check runs twice: once to decide whether to reconnect and
            // once to see whether refreshing the token and credentials helped.
            if (IsConnectionProblem()) {
                this.m_auth.RefreshToken();
                if (this.m_auth is EWSAuth ewsAuth) {
                    // This cast assumes an EWSAuth is always paired with an IEWSClient; any other
                    // client makes the member access below throw.
                    var ewsClient = this.m_client as IEWSClient;
                    // A client created without a service is initialized with the new token; an
                    // existing one only has its credentials replaced.
                    if (ewsClient.Client == null) {
                        ewsClient.InitializeExchangeService(ewsAuth.AccessToken);
                    } else {
                        ewsClient.ResetCredentials(ewsAuth.AccessToken);
                    }
                    
                }
                if (IsConnectionProblem()) {
                    if (token.IsCancellationRequested) {
                        // Cancellation takes priority over reporting a lost connection, so a
                        // cancelled run throws OperationCanceledException instead of returning
                        // false.
                        token.ThrowIfCancellationRequested();
                    }
                    LoggingUtils.Log(this, string.Format(Resources.ReconnectMessage, emailAddress, Constants.ForceClientReconnectAfterHours), LoggingUtils.LogLevel.Error);
                    connected = false;
                } else {
                    OnReconnect(emailAddress);
                }

            }

            return connected;
        }

        /// <summary>
        /// Retrives information about all backped up mail boxes.
        /// </summary>
        /// <param name="emailAddress">The E-mail that mailboxes are archived on.</param>
        /// <returns>A collection of <see cref="MailBox"/> items.</returns>
        public async Task<IEnumerable<MailBox>> GetStoredMailboxesAsync(string emailAddress) {
            this.CurrentState = State.OpeningMailBox;
            this.m_operationGuid = Guid.NewGuid();
            // The database query runs on a worker thread so the calling thread is not blocked
            // while the batch summaries load.
            var result = await Task.Run(() => this.m_databaseEngine.GetBatchSummaryItems(emailAddress));
            this.CurrentState = State.Idle;
            return result;
        }

        /// <summary>
        /// Uploads messages to the specified mailbox folder.
        /// </summary>
        /// <param name="mailbox">The mailbox that holds messages.</param>
        /// <param name="mailMessages">Messages that need to be saved</param>
        /// <returns>A task object that represents the operation.</returns>
        public Task UploadMessagesAsync(MailboxFolder mailbox, IEnumerable<IMailMessage> mailMessages) {
            return Task.FromResult(0);
        }

        /// <summary>
        /// Retrieves messages information from database.
        /// </summary>
        /// <param name="p_mailbox">The <see cref="MailboxFolder"/> mailbox that holds messages.</param>
        /// <returns>A collection of <see cref="IMailMessage"/> items.</returns>
        public async Task<IEnumerable<IMailMessage>> GetStoredMessagesInfoAsync(MailboxFolder p_mailbox) {
            this.CurrentState = State.OpeningMailBox;
            IEnumerable<IMailMessage> result = await Task.Run(() => this.m_databaseEngine.GetMessagesInformation(p_mailbox));
            this.CurrentState = State.Idle;

            return result;
        }

        /// <summary>
        /// Stops current action.
        /// </summary>
        public async Task StopCurrentActionAsync() {
            if (this.m_client == null || this.m_auth == null) {
                this.CurrentState = State.Idle;
                return;
            }
            // A fresh token source is created by each backup, restore and archive call, so this
            // cancels only the most recent operation.
            if (m_cancellationTokenSource != null && m_cancellationTokenSource.Token.CanBeCanceled) {
                this.CurrentState = State.StopingCurrentTask;
                this.m_cancellationTokenSource.Cancel();
            }

            this.CurrentState = State.Idle;
        }

        /// <summary>
        /// retieves last backup date
        /// </summary>
        public async Task<DateTimeOffset?> GetLastBackupDateAsync(string p_email) {
            return await Task.Run(() => this.m_databaseEngine.GetLastBackup(p_email));
        }

        /// <summary>
        /// Gets storage free space.
        /// </summary>
        /// <returns>Number of bytes of free space.</returns>
        public async Task<long> GetStorageFreeSpaceAsync() {
            long storageSize = 0;
            await Task.Run(() => {
                // Each serviced account's folder size is added; with no accounts the result is
                // zero.
                var client = m_client as IEWSClient;
                foreach (var email in EmailConfiguration.ServicedEmailAccounts) {
                    // The sum is collected in a captured local that the outer method returns after
                    // the task finishes; the value returned by the lambda is not used.
                    storageSize += client.EnumUserFolderSize(email);
                }
                return storageSize;
            });

            return storageSize;
        }


        /// <summary>
        /// Retrieves storage info summary.
        /// </summary>
        public async Task<StorageSummaryItem> GetStorageSummaryAsync(string email) {
            return await Task.Run(() => this.m_databaseEngine.GetStorageSummary(email));
        }

        /// <summary>
        /// Retrieves storage info summary.
        /// </summary>
        public IList<StorageSummaryItem> GetStorageSummary() {
            return this.m_databaseEngine.GetStorageSummary();
        }

        /// <summary>
        /// Retrieves storage info summary.
        /// </summary>
        public async Task<IList<StorageSummaryItem>> GetStorageSummaryAsync() {
            return await Task.Run(() => this.m_databaseEngine.GetStorageSummary());
        }

        /// <summary>
        /// Retrieves archiving usage info summary.
        /// </summary>
        public async Task<IEnumerable<UsageHistoryItem>> GetUsageHistoryAsync(string p_email = null) {
            return await Task.Run(() => this.m_databaseEngine.GetUsageHistory(p_email));
        }

        /// <summary>
        /// Restores specified messages from local database to exchange server.
        /// </summary>
        /// <param name="emailAddress">The user e-mail address.</param>
        /// <param name="targetFolder">The target folder path.</param>
        /// <param name="mailMessageInfos">The mail message id collection will be restored.</param>
        /// <param name="messageRestoredHandler">The event delegate thar is called on restored.</param>
        /// <param name="batchId">The mail box folder batch id</param>
        public async Task RestoreMessagesAsync(string emailAddress, string targetFolder, IList<IMailMessage> mailMessageInfos, EventHandler<MessageRestoredEventArgs> messageRestoredHandler, Guid batchId) {
            m_cancellationTokenSource = new CancellationTokenSource();
            this.m_operationGuid = Guid.NewGuid();
            m_cancellationToken = m_cancellationTokenSource.Token;

            var parameters = this.GetConnectionParameters();
            // The restorer receives this token; later cancellation of the same source stops
            // restoring.
            var restorer = new MailRestorer(parameters.Item1, parameters.Item2, m_client, m_databaseEngine, this.m_cancellationToken);
            m_operationGuid = Guid.NewGuid();
            var isConnected = this.CheckIsConnected(emailAddress, m_cancellationToken);
            if (!isConnected) {
                if (this.m_cancellationToken.IsCancellationRequested) {
                    OnMessageAction($"{Resources.OperationCanceled}");
                } else {
                    OnMessageAction($"{emailAddress} {Resources.ProblemWithEwsConnection}");
                }

                OnReconnectAction(string.Format(Resources.ReconnectMessage, emailAddress, Constants.ForceClientReconnectAfterHours));
                return;
            }

            var currentBackupStatistic = new UsageHistoryItem();
            foreach (var item in mailMessageInfos) {
                currentBackupStatistic.EmailStatus = EmailStatus.RestoringMessages;
                // The same usage history item is written before and after the state change, then
                // once more after each message; all writes update one record.
                this.m_databaseEngine.InsertUpdateUsageHistoryItem(currentBackupStatistic);
                
                this.CurrentState = State.RestoringMessages;
                this.m_databaseEngine.InsertUpdateUsageHistoryItem(currentBackupStatistic);
                // Cancellation is checked before each message, so a message whose restore has
                // already started finishes before the loop stops.
                if (m_cancellationToken.IsCancellationRequested) {
                    currentBackupStatistic.EmailStatus = EmailStatus.Canceled;
                    this.m_databaseEngine.InsertUpdateUsageHistoryItem(currentBackupStatistic);
                    OnMessageAction($"{Resources.OperationCanceled}");
                    break;
                }
                var progress = new Progress<ProgressDataInformation>();
                progress.ProgressChanged += (s, e) => {
                    this.m_databaseEngine.LogOperationHistory(e);
                };

                await restorer.RestoreMessage(emailAddress, item.Id, targetFolder, progress);

                currentBackupStatistic.NumberOfMessagesBackuped++;
                // Sizes come from the supplied message info; for example, restoring two messages
                // of 1200 and 800 bytes leaves Size at 2000.
                currentBackupStatistic.Size += item.MessageSize;
                currentBackupStatistic.EmailStatus = EmailStatus.Completed;
                this.m_databaseEngine.InsertUpdateUsageHistoryItem(currentBackupStatistic);
            }

            this.CurrentState = State.Idle;
            if (currentBackupStatistic.EmailStatus == EmailStatus.Canceled) {
                OnMessageActionDone($"{Resources.OperationCanceled.ToUpper()}.");
            } else {
                OnMessageActionDone($"{Resources.OperationComplete.ToUpper()}.");
            }
        }

        /// <summary>
        /// Restores specified messages from local database to exchange server.
        /// </summary>
        /// <param name="emailAddress">The user e-mail address.</param>
        /// <param name="targetFolder">The target folder path.</param>
        /// <param name="messageIds">The mail message id collection will be restored.</param>
        /// <param name="messageRestoredHandler">The event delegate thar is called on restored.</param>
        /// <param name="batchId">The mail box folder batch id</param>
        public async Task RestoreMessagesAsync(string emailAddress, string targetFolder, IEnumerable<string> messageIds, EventHandler<MessageRestoredEventArgs> messageRestoredHandler, Guid batchId) {
            m_cancellationTokenSource = new CancellationTokenSource();
            m_cancellationToken = m_cancellationTokenSource.Token;
            var parameters = this.GetConnectionParameters();
            var restorer = new MailRestorer(parameters.Item1, parameters.Item2, m_client, m_databaseEngine, m_cancellationToken);
            this.m_operationGuid = Guid.NewGuid();
            var currentBackupStatistic = new UsageHistoryItem();
            var isConnected = this.CheckIsConnected(emailAddress, m_cancellationToken);
            if (!isConnected) {
                OnMessageAction($"{emailAddress}: {Resources.ProblemWithEwsConnection}");
                OnReconnectAction(string.Format(Resources.ReconnectMessage, emailAddress, Constants.ForceClientReconnectAfterHours));
                return;
            }

            foreach (var mailMessageInfo in messageIds) {
                if (this.m_cancellationToken.IsCancellationRequested) {
                    currentBackupStatistic.EmailStatus = EmailStatus.Canceled;
                    break;
                }
                this.CurrentState = State.RestoringMessages;
                currentBackupStatistic.EmailStatus = EmailStatus.RestoringMessages;
                this.m_databaseEngine.InsertUpdateUsageHistoryItem(currentBackupStatistic);

                var progress = new Progress<ProgressDataInformation>();
                progress.ProgressChanged += (s, e) => {
                    this.m_databaseEngine.LogOperationHistory(e);
                };

                await restorer.RestoreMessage(emailAddress, mailMessageInfo, targetFolder, progress);
                // The message id must be a Guid string, because Guid.Parse throws on any other
                // text after the restore has already run.
                var message = await this.m_databaseEngine.GetMessage(Guid.Parse(mailMessageInfo));
                currentBackupStatistic.NumberOfMessagesBackuped++;
                currentBackupStatistic.Size += message.MessageSize;
                currentBackupStatistic.EmailStatus = EmailStatus.Completed;
                this.m_databaseEngine.InsertUpdateUsageHistoryItem(currentBackupStatistic);
            }

            // The final message reflects the token state, so a cancellation requested after the
            // last message still reports the operation as cancelled.
            if (m_cancellationToken.IsCancellationRequested) {
                OnMessageActionDone($"{Resources.OperationCanceled.ToUpper()}.");
            } else {
                OnMessageActionDone($"{Resources.OperationComplete.ToUpper()}.");
            }

            this.CurrentState = State.Idle;
        }

        /// <summary>
        /// Archives specified messages from local database to exchange server.
        /// </summary>
        /// <param name="p_emailAddress">The user e-mail address.</param>
        /// <param name="targetFolder">A mailbox folder.</param>
        /// <param name="p_mailMessages">The collection of messages that will be archived.</param>
        /// <param name="p_messageArchiveHandler">The event delegate thar is called on archived.</param>
        public async Task UserArchiveMessagesAsync(string p_emailAddress, MailboxFolder targetFolder, IEnumerable<IMailMessage> p_mailMessages, EventHandler<MessageArchivedEventArgs> p_messageArchiveHandler) {
            m_cancellationTokenSource = new CancellationTokenSource();
            this.m_operationGuid = Guid.NewGuid();
            m_cancellationToken  = m_cancellationTokenSource.Token;
            var archiveIsConnected = this.CheckIsConnected(p_emailAddress, m_cancellationToken);
            if (!archiveIsConnected) {
                OnMessageAction($"{p_emailAddress}: {Resources.ProblemWithEwsConnection}");
                OnReconnectAction(string.Format(Resources.ReconnectMessage, p_emailAddress, Constants.ForceClientReconnectAfterHours));
                return;
            }

            var currentArchiveStatistic = new UsageHistoryItem();
            var emailParameters = EmailConfiguration.GetEmailParams(this.m_configuration, Constants.UserArchiveC);
            var archiver = new MailArchiver(this.m_configuration, emailParameters.Item1, emailParameters.Item2, m_client, m_databaseEngine, m_cancellationTokenSource.Token, this.CurrentEmail);
            this.CurrentState = State.ArchivingMessages;
            currentArchiveStatistic.EmailStatus = EmailStatus.ArchivingMessages;
            // The item created just above is replaced by a fully initialised one, so the
            // ArchivingMessages status set before it is not stored.
            currentArchiveStatistic = new UsageHistoryItem {
                EmailAddress = p_emailAddress,
                BackupOperationGuid = m_operationGuid,
                EmailStatus = EmailStatus.InProgress,
                ItemType = UsageHistoryItemType.UserMessageArchiving,
                NumberOfMessagesBackuped = 0,
                NumberOfMessagesFailedBackup = 0,
                Size = 0,
                StartDateTime = DateTime.Now,
                LastBackup = new DateTimeOffset(DateTime.Now)
            };

            this.m_databaseEngine.InsertUpdateUsageHistoryItem(currentArchiveStatistic);

            var progress = new Progress<ProgressDataInformation>();
            progress.ProgressChanged += (s, e) => {
                this.m_databaseEngine.LogOperationHistory(e);
            };


            foreach (var mailMessage in p_mailMessages) {
                // When no archiver is configured the method returns on the first message without
                // writing a final usage history status.
                if (archiver.CurrentAchiver == null) {
                    this.CurrentState = State.Idle;
                    OnMessageActionDone($"{p_emailAddress}: {Resources.AchivingNeedToBeConfigured.ToUpper()} {Resources.DelegatedAccountDoesntHaveEnoughRights.ToUpper()}.");
                    return;
                }
                await archiver.Archive(mailMessage, progress);
                // Stops when cancellation is requested.
                if (m_cancellationTokenSource.Token.IsCancellationRequested) {
                    currentArchiveStatistic.EmailStatus = EmailStatus.Canceled;
                    this.m_databaseEngine.InsertUpdateUsageHistoryItem(currentArchiveStatistic);
                    OnMessageActionDone($"{Resources.OperationCanceled.ToUpper()}.");
                    this.CurrentState = State.Idle;
                    return;
                }
            }

            currentArchiveStatistic.EmailStatus = EmailStatus.Completed;
            // The message sequence is enumerated again here and below, so a lazily produced
            // sequence is evaluated more than once.
            currentArchiveStatistic.ServerMailBoxItemsCount = p_mailMessages.Count();
            this.m_databaseEngine.InsertUpdateUsageHistoryItem(currentArchiveStatistic);
            this.CurrentState = State.Idle;
            OnMessageActionDone($"{Resources.ArchivingFinished.ToUpper()}: {p_mailMessages.Count()}.");
        }

        /// <summary>
        /// Retrieves information about archived message.
        /// </summary>
        /// <param name="id">The database id.</param>
        /// <returns>A collection represents <see cref="IMailMessage"/> archived messages.</returns>
        public async Task<IEnumerable<IMailMessage>> GetStoredMessageInfoAsync(Guid id) {
            return await Task.Run(() => this.m_databaseEngine.GetMessageInformation(id));
        }

        /// <summary>
        /// Retrieves information about archived messages.
        /// </summary>
        /// <param name="ids">The database id list.</param>
        /// <returns>A collection represents <see cref="IMailMessage"/> archived messages.</returns>
        public async Task<IEnumerable<IMailMessage>> GetStoredMessagesInfoAsync(List<Guid> ids) {
            var resultList = new List<IMailMessage>();
            foreach (var id in ids) {
                resultList.Add((await this.m_databaseEngine.GetMessageInformation(id)).FirstOrDefault());
            }
            return resultList;
        }

        /// <summary>
        /// Retrieves information about archived messages of a folder.
        /// </summary>
        /// <param name="p_folderId">The database id of the folder.</param>
        /// <returns>A collection represents <see cref="IMailMessage"/> archived messages.</returns>
        public async Task<IEnumerable<IMailMessage>> GetStoredMessagesInfoFromFolderAsync(Guid p_folderId) {
            return await Task.Run(() => this.m_databaseEngine.GetMessagesInformationFromFolder(p_folderId));
        }

        /// <summary>
        /// Retrieves information about archived messages of an e-mail account.
        /// </summary>
        /// <param name="p_emailId">The database id of the e-mail account.</param>
        /// <returns>A collection represents <see cref="IMailMessage"/> archived messages.</returns>
        public async Task<IEnumerable<IMailMessage>> GetStoredMessagesInfoFromEmailAsync(Guid p_emailId) {
            return await Task.Run(() => this.m_databaseEngine.GetMessagesInformationFromEmail(p_emailId));
        }

        #region Implement IDisposable.
        /// <summary>
        ///     Frees resources.
        /// </summary>
        public void Dispose() {
            // The current action is stopped before the configuration and database are disposed so
            // nothing still running uses them.
            this.StopCurrentAction();
            this.m_configuration.Dispose();
            this.m_databaseEngine.Dispose();
        }

        #endregion

        #region Event triggers
        /// <summary>
        ///     Message action event.
        /// </summary>
        public event Action<string, string> MessageAction {
            add {
                // Removing the handler before adding it keeps each handler subscribed at most
                // once, so adding the same handler twice does not cause double calls.
                this.m_messageAction -= value;
                this.m_messageAction += value;
            }
            remove => this.m_messageAction -= value;
        }

        /// <summary>
        ///     Reconnect action event.
        /// </summary>
        public event Action<string> ReconnectAction {
            add {
                this.m_reconnectAction -= value;
                this.m_reconnectAction += value;
            }
            remove => this.m_reconnectAction -= value;
        }

        /// <summary>
        ///     Exception action event.
        /// </summary>
        public event Action<string, string> ExceptionAction {
            add {
                this.m_exceptionAction -= value;
                this.m_exceptionAction += value;
            }
            remove => this.m_exceptionAction -= value;
        }

        /// <summary>
        ///     Analyze folder action event.
        /// </summary>
        public event Action<string, string, int, int> AnalyzeFolderAction {
            add {
                this.m_analyzeFolderAction -= value;
                this.m_analyzeFolderAction += value;
            }
            remove => this.m_analyzeFolderAction -= value;
        }

        /// <summary>
        ///     Message retrieving event.
        /// </summary>
        public event Action<string, int, int, int, long> MessageRetrievingAction {
            add {
                this.m_messageRetrievingAction -= value;
                this.m_messageRetrievingAction += value;
            }
            remove => this.m_messageRetrievingAction -= value;
        }

        /// <summary>
        ///     Opened/Closed folder event.
        /// </summary>
        public event Action<string, string, bool> OpenCloseMailboxAction {
            add {
                this.m_openCloseMailboxAction -= value;
                this.m_openCloseMailboxAction += value;
            }
            remove => this.m_openCloseMailboxAction -= value;
        }

        /// <summary>
        ///     Search e-mails event.
        /// </summary>
        public event Action<string> SearchEmailsAction {
            add {
                this.m_searchEmailsAction -= value;
                this.m_searchEmailsAction += value;
            }
            remove => this.m_searchEmailsAction -= value;
        }

        /// <summary>
        ///     The event that fires after message archive event.
        /// </summary>
        public event Action<string> MessageArchived {
            add {
                this.m_messageArchivedAction -= value;
                this.m_messageArchivedAction += value;
            }
            remove => this.m_messageArchivedAction -= value;
        }

        /// <summary>
        ///     The event that fires on the "message is pushed to list for archiving"  event.
        /// </summary>
        public event Action<string> AddMessageToArchivingList {
            add {
                this.m_addMessageToArchivingListAction -= value;
                this.m_addMessageToArchivingListAction += value;
            }
            remove => this.m_addMessageToArchivingListAction -= value;
        }

        /// <summary>
        ///     The event that fires on the analysing messages for archiving event.
        /// </summary>
        public event Action<string> AnalyzeMessagesArchive {
            add {
                this.m_analyzeMessagesArchiveAction -= value;
                this.m_analyzeMessagesArchiveAction += value;
            }
            remove => this.m_analyzeMessagesArchiveAction -= value;
        }

        /// <summary>
        ///     The event that fires on the start message archive event.
        /// </summary>
        public event EventHandler<ArchivingEventArgs> StartMessagesArchiving {
            add {
                this.m_startingMessageArchivingEvent -= value;
                this.m_startingMessageArchivingEvent += value;
            }
            remove => this.m_startingMessageArchivingEvent -= value;
        }
        #endregion

        #region Event triggering implementation

        /// <summary>
        /// Triggers message Message event.
        /// </summary>
        /// <param name="p_message">The message to fire.</param>
        private void OnMessageAction(string p_message) {
            // Copying the delegate to a local keeps the null check and the invocation on the same
            // list if a handler is removed from another thread.
            var handler = m_messageAction;
            handler?.Invoke(this.CurrentEmail, p_message);
        }

        /// <summary>
        /// Triggers message Message event.
        /// </summary>
        /// <param name="p_message">The message to fire.</param>
        private void OnMessageActionDone(string p_message) {
            var handler = m_messageAction;
            handler?.Invoke(this.CurrentEmail, p_message);
            // Completion messages end the operation, so the operation identifier is cleared after
            // the handlers run.
            this.m_operationGuid = Guid.Empty;

        }

        /// <summary>
        /// Triggers reconnect Reconnect event.
        /// </summary>
        /// <param name="p_email">The [e-mail is lost connection.</param>
        private void OnReconnectAction(string p_email) {
            var handler = m_reconnectAction;
            handler?.Invoke(p_email);
        }

        /// <summary>
        /// Triggers reconnect Exception event.
        /// </summary>
        private void OnExceptionAction(string emailAddress, string message) {
            var handler = m_exceptionAction;
            handler?.Invoke(emailAddress, message);
        }

        /// <summary>
        /// Triggers AnalyzeFolder event.
        /// </summary>
        /// <param name="p_message">The message source.</param>
        /// <param name="p_name">A current folder name.</param>
        /// <param name="p_current">A current folder index.</param>
        /// <param name="p_total">An amount of folders.</param>
        private void OnAnalyzeFolderAction(string p_message, string p_name, int p_current, int p_total) {
            var handler = m_analyzeFolderAction;
            handler?.Invoke(p_message, p_name, p_current, p_total);
        }

        /// <summary>
        /// Triggers message retrieving MessageRetrieving event.
        /// </summary>
        /// <param name="emailAddress">The archiving account.</param>
        /// <param name="p_current">Number of messages that are already processed.</param>
        /// <param name="p_total">An amount of folders.</param>
        /// <param name="p_all">An amount of messages that are to be processed.</param>
        private void OnMessageRetrievingAction(string emailAddress, int p_current, int p_total, int p_all, long allEmailsSize) {
            var handler = m_messageRetrievingAction;
            handler?.Invoke(emailAddress, p_current, p_total, p_all, allEmailsSize);
        }

        /// <summary>
        /// Triggers open/close mailbox event.
        /// </summary>
        /// <param name="p_mailbox">The archiving account.</param>
        /// <param name="p_message">An amount of messages that are to be processed.</param>
        /// <param name="p_isOpened"><c>true</c> if the mailbox was opened, otherwise <c>false</c>.</param>
        private void OnOpenCloseMailboxAction(string p_mailbox, string p_message, bool p_isOpened) {
            var handler = m_openCloseMailboxAction;
            handler?.Invoke(p_mailbox, p_message, p_isOpened);
        }
        /// <summary>
        /// Triggers message search event.
        /// </summary>
        /// <param name="p_mailbox">The archiving account.</param>
        private void OnSearchEmailAction(string p_mailbox) {
            var handler = m_searchEmailsAction;
            handler?.Invoke(p_mailbox);
        }

        /// <summary>
        /// Triggers message archived event.
        /// </summary>
        /// <param name="p_emailAddress">The email address thath company messages has been archived.</param>
        private void OnMessageArchived(string p_emailAddress) {
            var handler = m_messageArchivedAction;
            handler?.Invoke(p_emailAddress);
        }

        /// <summary>
        /// Triggers add message to archiving list event.
        /// </summary>
        /// <param name="folderName">The folder message comes from.</param>
        private void OnAddMessageToArchivingListAction(string folderName) {
            var handler = m_addMessageToArchivingListAction;
            handler?.Invoke(folderName);
        }

        /// <summary>
        /// Triggers analyze archiving rule event.
        /// </summary>
        /// <param name="message">Message to be conveyed.</param>
        private void OnAnalyzeMessagesArchiveAction(string message) {
            var handler = m_analyzeMessagesArchiveAction;
            handler?.Invoke(message);
        }

        /// <summary>
        /// Triggers the starting message archive event.
        /// </summary>
        /// <param name="p_action">Message to be conveyed.</param>
        private void OnMessagesArchivingStarted(string p_action) {
            var handler = m_startingMessageArchivingEvent;
            // The archiving event always carries an empty Guid along with the action text.
            handler?.Invoke(this, new ArchivingEventArgs(Guid.Empty, p_action));
        }
        #endregion

        /// <summary>
        /// Stops current action.
        /// </summary>
        public void StopCurrentAction() {
            if (this.m_client == null || this.m_auth == null) {
                // The field is set directly, bypassing the CurrentState setter, so no user
                // interface actions fire and no state change is logged.
                m_currentState = State.Idle;
                return;
            }

            // Only a running message retrieval is cancelled here; the call then blocks until the
            // reset event is signalled.
            if (m_currentState == State.RetrievingMessages) {
                this.m_operationGuid = Guid.NewGuid();
                m_cancellationTokenSource.Cancel();
                m_autoResetEvent.WaitOne();
            }

            m_currentState = State.Idle;
        }
    }
}
