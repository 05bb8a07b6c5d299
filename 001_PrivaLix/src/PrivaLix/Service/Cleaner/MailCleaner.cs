/*
 * Removes attachments from the INBOX and Archive folders of one mailbox over IMAP and returns how
 * many bytes were removed. CleanStorage reloads the configuration and calls the private routine.
 * That routine connects through the data engine and lists folders only for IMAPv4 servers. For
 * each matching folder it requests 50 messages, joins their ids with the configured separator and
 * asks the engine to strip attachments from them. A running byte total is kept in a field and
 * returned whether the run finishes, stops at the traffic limit or fails, and the engine is
 * disconnected on every exit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PrivaLix.Base.Configurations;
using PrivaLix.Base.DataItems;
using PrivaLix.Base.Events;
using PrivaLix.Base.Interfaces;
using PrivaLix.Engine;
using PrivaLix.Client;
using PrivaLix.Base.Common;

namespace PrivaLix.Service.Cleaner
{
    class MailCleaner
    {
        #region Private members

        /// <summary>
        /// Mailbox address passed to ConnectAsync together with the configured user name.
        /// </summary>
        private string _emailAddress;
        private long _cleanAttachmentSize;
        /// <summary>
        /// Running total of bytes removed in the current run, returned from every exit path so a
        /// partial run still reports what it removed.
        /// </summary>
        private long _totalAttachmentFileSize;
        private Action<string, string> _statusReport;
        private Action<string, int, long> _folderStatusReport;
        private IDataEngine _engine;
        private Configuration _configuration;
        #endregion Private members

        #region Events
        /// <summary>
        /// Subscribers are added to and removed from the private delegate field directly, not
        /// through a generated backing field.
        /// </summary>
        public event Action<string, string> OnMessageAction
        {
            add { _statusReport += value; }
            remove { _statusReport -= value; }
        }

        public event Action<string, int, long> OnMessageClean
        {
            add { _folderStatusReport += value; }
            remove { _folderStatusReport -= value; }
        }

        #endregion Events

        #region Private properties

        private IDataEngine engine
        {
            get { return _engine; }
            set { _engine = value; }
        }

        private Configuration configuration
        {
            get { return _configuration; }
            set { _configuration = value; }
        }

        #endregion Private properties

        #region Constructors

        public MailCleaner()
        {
        }

        public MailCleaner(string p_emailAddress, Configuration p_configuration,
            IDataEngine p_engine, long p_cleanAttachmentSize)
        {
            _emailAddress = p_emailAddress;
            _configuration = p_configuration;
            _engine = p_engine;
            _cleanAttachmentSize = p_cleanAttachmentSize;
        }

        #endregion Constructors

        #region Public methods

        /// <summary>
        /// Calls Retrieve on the configuration before each run, so cleaning uses whatever settings
        /// Retrieve loads. Any exception from Retrieve is logged and reported as 0 instead of being
        /// thrown.
        /// </summary>
        public async Task<long> CleanStorage()
        {
            try
            {
                configuration.Retrieve();
                return await IMAPCleanStorageForUser();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                return 0;
            }
        }

        #endregion Public methods

        #region Private methods

        #region Clean

        /// <summary>
        /// Cleans IMAP inbox and archive folders.
        /// </summary>
        /// <returns>Cleaned attachments size</returns>
        private async Task<long> IMAPCleanStorageForUser()
        {
            // Stays null unless the server type is IMAPv4; then there is no folder to clean.
            MailBox mailBox = null;
            // Each run reports only the bytes it removed itself.
            _totalAttachmentFileSize = 0;

            try
            {
                // The connection is finished before any folder or storage call is made.
                await engine.ConnectAsync(configuration.ServerSettings.UserName, _emailAddress);


                if (configuration.ServerSettings.ServerType == ServerType.IMAPv4)
                    mailBox = await engine.GetFoldersAsync();


                // Folder names are compared with INBOX and Archive through the Eq extension. When
                // no mailbox was loaded the loop runs zero times, and the method disconnects and
                // returns 0.
                IEnumerable<MailboxFolder> folders =
           mailBox?.Folders.Where(f => f.FolderName.Eq("INBOX", "Archive")) ?? Enumerable.Empty<MailboxFolder>();

                foreach (var mailFolder in folders)
                {
                    var storageInfo = await engine.GetStorageInfoAsync();

                    var size = configuration.CleanSizeByPercentage
    ? storageInfo.QuotaTotal * configuration.PercentageToArchive / 100
    : storageInfo.MailboxTotalBytesCount;

                    // Traffic is checked before each folder, so cleaning can stop between INBOX
                    // and Archive. When it stops, the bytes removed so far are returned.
                    if (configuration.SkipCleaningOnBandwithOverload)
                    {
                        var total = engine.TotalNumberOfBytesDownloaded + engine.TotalNumberOfBytesUploaded;
                        if (total > configuration.SkipCleaningTrafficLimit)
                        {
                            return _totalAttachmentFileSize;
                        }
                    }

                    // Only the messages this call returns are cleaned in this run.
                    var messages = await engine.GetMessagesAsync(mailFolder.Folder, 50);

                    try
                    {
                        // Builds a separator-joined id list. For ids 7 and 9 with separator ","
                        // the loop gives "7,9,"; LastIndexOf finds the final separator at index 3
                        // and Remove(3) leaves "7,9".
                        string result = "";
                        foreach (var message in messages)
                        {
                            result += message.MessageExchangeId.ToString() +
                               configuration.ServerSettings.LogOnOptions.SeparatorValueString;
                        }
                        // A folder with no messages gives an empty string, so
                        // RemoveAttachmentAsync is not called for it.
                        if (result.Length > 0)
                        {
                            result = result.Remove(result.LastIndexOf(configuration.ServerSettings.LogOnOptions.SeparatorValueString));
                            // The engine returns the bytes it removed, which are added to the run
                            // total.
                            _totalAttachmentFileSize += await engine.RemoveAttachmentAsync(mailFolder.Folder, result);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure in one folder is logged and the loop moves on to the next
                        // folder, keeping the bytes counted so far.
                        Logger.Error(ex);
                    }
                }
                return _totalAttachmentFileSize;
            }
            catch (Exception ex)
            {
                // Failures in connecting or listing folders end the run here, and the total covers
                // only folders finished before the failure.
                Logger.Error(ex);
                return _totalAttachmentFileSize;
            }
            finally
            {
                if (engine != null)
                {
                    // Runs on every return, including the early traffic-limit return, so each run
                    // closes its connection.
                    await engine.DisconnectAsync();
                }
            }
        }

        #endregion Clean

        #endregion Private methods
    }
}
