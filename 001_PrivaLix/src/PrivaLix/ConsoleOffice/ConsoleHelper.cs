using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using PrivaLix.Base.Configurations;
using PrivaLix.Base.DataItems;
using PrivaLix.Base.Helpers;
using PrivaLix.Base.Interfaces;
using PrivaLix.ConsoleOffice.Properties;
using PrivaLix.DataItems;
using PrivaLix.LocalStorageEngine;

namespace PrivaLix.ConsoleOffice
{
    /// <summary>
    /// Commands the console's windows share.
    /// </summary>
    public static class ConsoleHelper
    {
        /// <summary>
        /// Backs up the signed-in account over IMAP: in each folder the messages after the last UID stored for
        /// it are saved as .eml under DataPath\address\folder, each with its rows in the local database, and the
        /// run writes one usage history row. Returns that row; null when nobody is signed in.
        /// </summary>
        public static UsageHistoryItem RunManualBackup()
        {
            var address = Globals.Instance.SignedInAddress;
            if (string.IsNullOrEmpty(address))
            {
                MessageBox.Show(Resources.strGmailAccountIsNotSpecified, "Privalix", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }

            var session = new UsageHistoryItem { SessionType = OperationType.Backup, SessionStart = DateTimeOffset.Now, StopReason = StopReason.Ok };
            Exception failure = null;
            try
            {
                // On a worker thread: the IMAP calls must not wait for the UI thread that waits here.
                Task.Run(() => BackupAsync(address, session)).Wait();
            }
            catch (AggregateException ex)
            {
                failure = ex.GetBaseException();
                session.StopReason = StopReason.Failed;
            }
            session.SessionLength = DateTimeOffset.Now - session.SessionStart;
            Localstorage.Database.AddUsageHistory(session, address);
            if (failure != null)
                UI.ShowError(failure);
            return session;
        }

        private static async Task BackupAsync(string p_address, UsageHistoryItem p_session)
        {
            var database = Localstorage.Database;
            var client = new ImapMailClient();
            client.Connect(new ImapEndPoint(new Uri(Settings.Default.ImapServer)));
            if (!await client.AuthenticateAsync(p_address, string.Empty))
                throw new UnauthorizedAccessException("The server refused the account " + p_address + ".");

            foreach (var folder in (await client.GetFoldersAsync()).Where(p_folder => p_folder.Exists))
            {
                var lastUid = database.GetLastUid(p_address, folder.FullName);
                var first = lastUid == null ? 0 : await folder.GetIndexOfUidAsync(lastUid.Value) + 1;
                foreach (var summary in await folder.FetchMessageSummariesAsync(first, -1))
                {
                    var message = await folder.GetMessageAsync(summary);
                    message.FileName = Path.Combine(Globals.Instance.Configuration.DataPath, p_address, folder.FullName, summary.UniqueId + ".eml");
                    Directory.CreateDirectory(Path.GetDirectoryName(message.FileName));
                    using (var file = File.Create(message.FileName))
                        await message.SaveAsync(file);
                    database.AddMessage(p_address, message);
                    p_session.UpdatedItemCount++;
                    p_session.UpdatedDataLength += message.Size;
                }
            }
            database.SetLastBackupDate(p_address, p_session.SessionStart);
            await client.LogoutAsync(true);
        }
    }
}
