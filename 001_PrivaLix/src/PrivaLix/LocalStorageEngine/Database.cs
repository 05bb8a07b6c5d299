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
        /// Runs a query and returns its rows.
        /// </summary>
        public DataTable Query(string sql)
        {
            using (var connection = Open())
            using (var command = new SQLiteCommand(sql, connection))
            using (var reader = command.ExecuteReader())
            {
                var table = new DataTable();
                table.Load(reader);
                return table;
            }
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
