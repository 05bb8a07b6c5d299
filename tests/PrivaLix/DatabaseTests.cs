/*
 * Tests the local database as the splash screen builds it. Each test gets its own temporary
 * database file; RunAsSplashScreen applies one Updater update the way the splash screen's worker
 * does and is also used by BackupTests to build the program's database. The tests check the update
 * chain from empty and from version 4, that older usage-history rows survive it, and how
 * GetUsageHistory reads rows back.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using global::PrivaLix.DataItems;
using global::PrivaLix.LocalStorageEngine;
using Xunit;

namespace Tests.PrivaLix
{
    /// <summary>
    /// The local database as DbUpdateSplashScreen creates and updates it, and the usage history read from it.
    /// </summary>
    public class DatabaseTests : IDisposable
    {
        /// <summary>
        /// A Guid in the file name keeps each test's database apart; Dispose deletes it.
        /// </summary>
        private readonly Database m_database = new Database(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db"));

        public void Dispose()
        {
            File.Delete(m_database.FileName);
        }

        /// <summary>
        /// What the splash screen's worker does with each queued update.
        /// </summary>
        internal static void RunAsSplashScreen(Database database, Update update)
        {
            // When the update's own query returns no rows, the create-database script runs first,
            // then the update itself is executed.
            if (database.Query(update.SQLCmd).Rows.Count == 0)
                database.Execute(Strings.SQLCmdCreateLocalDB());
            SetupUpdater.Execute(update);
        }

        private string[] Tables()
        {
            // sqlite_master lists the schema, filtered here to tables.
            return m_database.Query("SELECT name FROM sqlite_master WHERE type = 'table'").Rows.Cast<System.Data.DataRow>().Select(row => (string)row[0]).ToArray();
        }

        [Fact]
        public void NewDatabase_IsCreatedAtTheLatestVersion()
        {
            var updater = new Updater(m_database);
            Assert.True(updater.IsUpdatingNeeded());

            var updates = updater.Updates;
            // An empty database must get all ten updates, versions 1 to 10 in order; afterwards no
            // further update is due.
            Assert.Equal(Enumerable.Range(1, 10), updates.Select(update => update.NewDbVersion));
            foreach (var update in updates)
                RunAsSplashScreen(m_database, update);

            Assert.Equal(10, m_database.GetDbVersion());
            Assert.False(updater.IsUpdatingNeeded());
            Assert.Empty(updater.GetUpdates());
            // Each listed table must exist; other tables may exist too.
            Assert.Subset(Tables().ToHashSet(), new[] { "emailmessages", "attachments", "backups", "usagehistory", "usagehistory2", "emailmessages2", "dayofweeks" }.ToHashSet());
        }

        [Fact]
        public void DatabaseAtAnEarlierVersion_IsUpdatedAndKeepsItsRows()
        {
            // Applying only versions up to 4 leaves an older schema, whose usagehistory columns
            // are the ones this insert names.
            foreach (var update in new Updater(m_database).Updates.Where(update => update.NewDbVersion <= 4))
                RunAsSplashScreen(m_database, update);
            Insert("INSERT INTO usagehistory (start, duration, items, bytes, status) VALUES (@start, 90, 3, 2048, 'Ok')");

            var updater = new Updater(m_database);
            Assert.True(updater.IsUpdatingNeeded());
            var updates = updater.Updates;
            // Range(5, 6) is versions 5 to 10, the updates still due.
            Assert.Equal(Enumerable.Range(5, 6), updates.Select(update => update.NewDbVersion));
            foreach (var update in updates)
                RunAsSplashScreen(m_database, update);

            Assert.Equal(10, m_database.GetDbVersion());
            var item = Assert.Single(m_database.GetUsageHistory());
            Assert.Equal(OperationType.Backup, item.SessionType);
            Assert.Equal(StopReason.Ok, item.StopReason);
            // The old duration of 90 must be read as 90 seconds, and the old row has no archived
            // count.
            Assert.Equal(TimeSpan.FromSeconds(90), item.SessionLength);
            Assert.Null(item.ArchivedItemCount);
            // Exactly one row is expected in usagehistory2 with these two ids for the migrated
            // session.
            Assert.Equal(1, m_database.Query("SELECT * FROM usagehistory2 WHERE iddayofweek = 2 AND idmonthofyear = 1").Rows.Count);
        }

        [Fact]
        public void UsageHistory_IsReadBackNewestFirst()
        {
            foreach (var update in new Updater(m_database).Updates)
                RunAsSplashScreen(m_database, update);
            // 3725 seconds is 1 h 2 min 5 s, and 1572864 bytes is 1.5 × 1048576, shown as "1.50
            // MB".
            Insert("INSERT INTO usagehistory (operationtype, sessionstart, sessionlength, itemcount, datalength, stopreason, archiveditemcount) VALUES (1, @start, 3725, 12, 1572864, 3, NULL)");
            // This session starts a day later, so it is expected first in the list; its operation
            // type 3 reads as Archive and stop reason 1 as Failed.
            Insert("INSERT INTO usagehistory (operationtype, sessionstart, sessionlength, itemcount, datalength, stopreason, archiveditemcount) VALUES (3, @later, 5, 2, 10, 1, 4)");

            var items = m_database.GetUsageHistory();

            Assert.Equal(2, items.Count);
            Assert.Equal(OperationType.Archive, items[0].SessionType);
            Assert.Equal(4, items[0].ArchivedItemCount);
            Assert.Equal(StopReason.Failed, items[0].StopReason);
            var first = items[1];
            Assert.Equal(OperationType.Backup, first.SessionType);
            Assert.Equal(new DateTimeOffset(2024, 1, 2, 10, 0, 0, TimeSpan.Zero), first.SessionStart);
            Assert.Equal(new TimeSpan(1, 2, 5), first.SessionLength);
            Assert.Equal(12, first.UpdatedItemCount);
            Assert.Equal("1.50 MB", first.UpdatedDataLength.ToReadableString());
            Assert.Null(first.ArchivedItemCount);
        }

        private void Insert(string sql)
        {
            using (var connection = m_database.Open())
            using (var command = new SQLiteCommand(sql, connection))
            {
                // Both start times are bound as round-trip ISO 8601 strings; each statement uses
                // whichever of the two it names.
                command.Parameters.AddWithValue("@start", new DateTimeOffset(2024, 1, 2, 10, 0, 0, TimeSpan.Zero).ToString("o"));
                command.Parameters.AddWithValue("@later", new DateTimeOffset(2024, 1, 3, 10, 0, 0, TimeSpan.Zero).ToString("o"));
                command.ExecuteNonQuery();
            }
        }
    }
}
