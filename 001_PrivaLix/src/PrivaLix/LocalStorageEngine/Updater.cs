namespace PrivaLix.LocalStorageEngine
{
    using PrivaLix.Base.Interfaces;

    using PrivaLix.LocalStorageEngine.Updates;

    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Provides primary facility to apply and manager set of transitional transformations (version migration).
    /// </summary>
    public class Updater
    {
        /// <summary>
        /// Data engine.
        /// </summary>
        private readonly IDataEngine m_dataEngine;

        /// <summary>
        /// Registered updates.
        /// </summary>
        private readonly List<Update> m_updates;

        /// <summary>
        /// Queues the updates past the stored version, in version order.
        /// </summary>
        private Queue<Update> CreateQueue(Int32 currentDbVersion)
        {
            return new Queue<Update>(m_updates.Where(update => update.NewDbVersion > currentDbVersion).OrderBy(update => update.NewDbVersion));
        }

        /// <summary>
        /// Update constructor.
        /// </summary>
        /// <param name="dataEngine">Data engine</param>
        public Updater(IDataEngine dataEngine)
        {
            this.m_dataEngine = dataEngine;
            this.m_updates = new List<Update>
            {
                new Update001_AddLastBackupDateInfo(dataEngine),
                new Update002_AddAttachmentsTable(dataEngine),
                new Update003_AlterAttachmets(dataEngine),
                new Update004_AddUsageHistoryTable(dataEngine),
                new Update005_ReDesignUsageHistory(dataEngine),
                new Update006_AlterEMailMessagesTable(dataEngine),
                new Update007_AlterUsageHistoryTable(dataEngine),
                new Update008_AlterUsageHistoryTable(dataEngine),
                new Update009_AlterEMailMessagesTable(dataEngine),
                new Update010_UpdateDataBase(dataEngine)
            };
        }

        /// <summary>
        /// Test whether updating needed.
        /// </summary>
        /// <returns>True if updates needed.</returns>
        public Boolean IsUpdatingNeeded()
        {
            return m_dataEngine.GetDbVersion() < m_updates.Max(update => update.NewDbVersion);
        }

        /// <summary>
        /// Get update queue.
        /// </summary>
        /// <returns>Updates queue.</returns>
        public Queue<Update> GetUpdates()
        {
            return CreateQueue(m_dataEngine.GetDbVersion());
        }

        /// <summary>
        /// The updates the database still needs, in the order they run.
        /// </summary>
        public Queue<Update> Updates
        {
            get { return GetUpdates(); }
        }

        /// <summary>
        /// Apply all registered updates in silent mode, to a database that has the tables of
        /// <see cref="Strings.SQLCmdCreateLocalDB"/>.
        /// </summary>
        public void UpdateSilently()
        {
            foreach (var update in GetUpdates())
                SetupUpdater.Execute(update);
        }
    }
}
