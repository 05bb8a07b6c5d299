namespace PrivaLix.LocalStorageEngine
{
    using PrivaLix.Base.DataItems;
    using PrivaLix.Base.Interfaces;

    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;

    using MimeMessage = PrivaLix.Base.Helpers.MimeMessage;

    /// <summary>
    /// The backed-up messages of one account, as the Messages dialog lists them: the rows of the local database
    /// and the .eml files they name.
    /// </summary>
    public class LocalMailbox
    {
        private readonly Database m_database;
        private readonly string m_address;
        private List<MailboxFolder> m_folders = new List<MailboxFolder>();
        private List<IMailMessage> m_messages = new List<IMailMessage>();

        public LocalMailbox(Database p_database, string p_address)
        {
            m_database = p_database;
            m_address = p_address;
        }

        /// <summary>
        /// The folders that hold backed-up messages of the account, by name.
        /// </summary>
        public Task<IList<MailboxFolder>> GetFolders()
        {
            return Task.Run(() => (IList<MailboxFolder>)(m_folders = m_database.Query("SELECT DISTINCT folder FROM emailmessages WHERE email = @email ORDER BY folder", new { email = m_address })
                .Rows.Cast<DataRow>().Select(p_row => new MailboxFolder((string)p_row["folder"], Guid.Empty)).ToList()));
        }

        /// <summary>
        /// The messages of the folder at that index of GetFolders (none while it has no folder there); with p_since,
        /// those dated then or later.
        /// </summary>
        public Task<IEnumerable<IMailMessage>> GetMessages(int p_folderIndex, DateTimeOffset? p_since = null)
        {
            var folder = m_folders.ElementAtOrDefault(p_folderIndex)?.Name;
            return Task.Run(() => (IEnumerable<IMailMessage>)(m_messages = m_database.Query("SELECT * FROM emailmessages WHERE email = @email AND folder = @folder ORDER BY uid", new { email = m_address, folder })
                .Rows.Cast<DataRow>()
                .Where(p_row => p_since == null || DateTimeOffset.Parse((string)p_row["date"], CultureInfo.InvariantCulture) >= p_since)
                .Select(Load).ToList()));
        }

        /// <summary>
        /// The messages of the last GetMessages that contain the text.
        /// </summary>
        public Task<IEnumerable<IMailMessage>> Filter(string p_text)
        {
            var messages = m_messages;
            return Task.Run(() => (IEnumerable<IMailMessage>)messages.Where(p_message => p_message.IsMailContains(p_text)).ToList());
        }

        /// <summary>
        /// The start of the account's last backup; null before the first.
        /// </summary>
        public DateTimeOffset? GetLastBackupDate()
        {
            var date = m_database.Scalar("SELECT lastbackupdate FROM backups WHERE email = @email", new { email = m_address });
            return date is string text ? DateTimeOffset.Parse(text, CultureInfo.InvariantCulture) : (DateTimeOffset?)null;
        }

        private static IMailMessage Load(DataRow p_row)
        {
            using (var file = File.OpenRead((string)p_row["filename"]))
                return new MimeMessage(MimeKit.MimeMessage.Load(file), (string)p_row["folder"], Convert.ToInt64(p_row["uid"]))
                {
                    FileName = (string)p_row["filename"],
                    IsArchived = Convert.ToInt32(p_row["isarchived"]) != 0
                };
        }
    }
}
