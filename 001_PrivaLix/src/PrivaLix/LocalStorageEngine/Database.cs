namespace PrivaLix.LocalStorageEngine
{
    using PrivaLix.Base.DataItems;
    using PrivaLix.Base.Interfaces;
    using PrivaLix.DataItems;
    using SelroNix.SqLiteEngine;

    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SQLite;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// A local SQLite database file. Its tables are made by <see cref="Strings.SQLCmdCreateLocalDB"/>
    /// and the updates (README, "Local database"); its version is the file's user_version.
    /// </summary>
    public class Database : IDataEngine
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="p_fileName">Database file; it is created at the first write.</param>
        public Database(string p_fileName)
        {
            FileName = p_fileName;
        }

        /// <summary>
        /// Database file.
        /// </summary>
        public string FileName { get; }

        /// <summary>
        /// Opens a connection to the database; the caller disposes it.
        /// </summary>
        public SQLiteConnection Open()
        {
            var connection = new SQLiteConnection(new SQLiteConnectionStringBuilder { DataSource = FileName }.ToString());
            connection.Open();
            return connection;
        }

        /// <summary>
        /// Runs SQL statements; returns the number of rows changed.
        /// </summary>
        public int Execute(string sql)
        {
            using (var connection = Open())
                return new SqLiteQueryExecutor(connection).ExecuteQuery(sql);
        }

        /// <summary>
        /// Runs a query and returns its rows; each property of p_values is the value of the parameter @name.
        /// </summary>
        public DataTable Query(string sql, object p_values = null)
        {
            using (var connection = Open())
            using (var command = Command(connection, sql, p_values))
            using (var reader = command.ExecuteReader())
            {
                var table = new DataTable();
                table.Load(reader);
                return table;
            }
        }

        /// <summary>
        /// Runs SQL with the parameters of p_values, as Query takes them; returns the first value it gives.
        /// </summary>
        public object Scalar(string sql, object p_values)
        {
            using (var connection = Open())
            using (var command = Command(connection, sql, p_values))
                return command.ExecuteScalar();
        }

        private static SQLiteCommand Command(SQLiteConnection p_connection, string p_sql, object p_values)
        {
            var command = new SQLiteCommand(p_sql, p_connection);
            foreach (var property in p_values?.GetType().GetProperties() ?? new PropertyInfo[0])
                command.Parameters.AddWithValue("@" + property.Name, property.GetValue(p_values) ?? DBNull.Value);
            return command;
        }

        /// <summary>
        /// The highest UID backed up from the account's folder; null before its first message.
        /// </summary>
        public long? GetLastUid(string p_email, string p_folder)
        {
            var uid = Scalar("SELECT MAX(uid) FROM emailmessages WHERE email = @email AND folder = @folder", new { email = p_email, folder = p_folder });
            return uid is DBNull ? (long?)null : Convert.ToInt64(uid);
        }

        /// <summary>
        /// Records a saved message (FileName: its .eml) and its attachments.
        /// </summary>
        public void AddMessage(string p_email, IMailMessage p_message)
        {
            var id = Scalar("INSERT INTO emailmessages (email, folder, uid, filename, size, date, sender, recipients, subject) " +
                            "VALUES (@email, @folder, @uid, @filename, @size, @date, @sender, @recipients, @subject) RETURNING id",
                            new
                            {
                                email = p_email, folder = p_message.ParentFolderId, uid = p_message.UniqueId, filename = p_message.FileName, size = p_message.Size,
                                date = p_message.Date.ToString("o"), sender = p_message.From, recipients = p_message.To, subject = p_message.Subject
                            });
            foreach (var attachment in p_message.Attachments)
                Scalar("INSERT INTO attachments (idmessage, filename, size, mimetype, contentid) VALUES (@id, @filename, @size, @mimetype, @contentid)",
                       new { id, filename = attachment.OriginalFileName, size = attachment.Size, mimetype = attachment.ContentType, contentid = attachment.ContentId });
        }

        /// <summary>
        /// Writes one usage history row of the account.
        /// </summary>
        public void AddUsageHistory(UsageHistoryItem p_item, string p_email)
        {
            Scalar("INSERT INTO usagehistory (operationtype, sessionstart, sessionlength, itemcount, datalength, stopreason, archiveditemcount, email) " +
                   "VALUES (@operationtype, @sessionstart, @sessionlength, @itemcount, @datalength, @stopreason, @archiveditemcount, @email)",
                   new
                   {
                       operationtype = (int)p_item.SessionType, sessionstart = p_item.SessionStart.ToString("o"), sessionlength = (long)p_item.SessionLength.TotalSeconds,
                       itemcount = p_item.UpdatedItemCount, datalength = p_item.UpdatedDataLength, stopreason = (int)p_item.StopReason,
                       archiveditemcount = p_item.ArchivedItemCount, email = p_email
                   });
        }

        /// <summary>
        /// The start of the account's last backup that ended well.
        /// </summary>
        public void SetLastBackupDate(string p_email, DateTimeOffset p_date)
        {
            Scalar("INSERT OR REPLACE INTO backups (email, lastbackupdate) VALUES (@email, @date)", new { email = p_email, date = p_date.ToString("o") });
        }

        public int GetDbVersion()
        {
            return Convert.ToInt32(Query("PRAGMA user_version").Rows[0][0]);
        }

        /// <summary>
        /// A pragma takes no parameters: the version goes in as a number.
        /// </summary>
        public void SetDbVersion(int version)
        {
            Execute("PRAGMA user_version = " + version.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The usage history rows, newest first, as the UsageHistory control lists them.
        /// </summary>
        public List<UsageHistoryItem> GetUsageHistory()
        {
            return Query("SELECT * FROM usagehistory ORDER BY sessionstart DESC, id DESC").Rows.Cast<DataRow>()
                .Select(row => new UsageHistoryItem
                {
                    SessionType = (OperationType)Convert.ToInt32(row["operationtype"]),
                    SessionStart = DateTimeOffset.Parse((string)row["sessionstart"], CultureInfo.InvariantCulture),
                    SessionLength = TimeSpan.FromSeconds(Convert.ToInt64(row["sessionlength"])),
                    UpdatedItemCount = Convert.ToInt32(row["itemcount"]),
                    UpdatedDataLength = Convert.ToInt64(row["datalength"]),
                    StopReason = (StopReason)Convert.ToInt32(row["stopreason"]),
                    ArchivedItemCount = row["archiveditemcount"] is DBNull ? (int?)null : Convert.ToInt32(row["archiveditemcount"])
                })
                .ToList();
        }
    }
}
