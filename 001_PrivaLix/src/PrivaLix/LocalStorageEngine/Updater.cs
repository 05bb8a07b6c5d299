namespace PrivaLix.LocalStorageEngine
{
    using PrivaLix.Base.Interfaces;

    using System;
    using System.Collections.Generic;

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
        /// The currentDbVersion argument is the stored schema version that the queue is built from;
        /// as written, the queue returned is always null.
        /// </summary>
        private Queue<Update> CreateQueue(Int32 currentDbVersion)
        {
            Queue<Update> r = default(Queue<Update>);
            return r;
        }

        /// <summary>
        /// Update constructor.
        /// </summary>
        /// <param name="dataEngine">Data engine</param>
        public Updater(IDataEngine dataEngine)
        {
            // Only the data engine is stored; m_updates stays null until something assigns it, so
            // it holds no registered updates yet.
            this.m_dataEngine = dataEngine;
        }

        /// <summary>
        /// Adds "NewDbVersion" to data engine.
        /// </summary>
        private void AddNewDbVersion()
        {
        }

        /// <summary>
        /// Set PrivaLix current status "Updated".
        /// </summary>
        private void PrivaLixSetUpdated()
        {

        }

        /// <summary>
        /// Test whether updating needed.
        /// </summary>
        /// <returns>True if updates needed.</returns>
        public Boolean IsUpdatingNeeded()
        {
            // Always true, so callers that gate on this check will always go on to fetch or apply
            // updates.
            return true;
        }

        /// <summary>
        /// Get update queue.
        /// </summary>
        /// <returns>Updates queue.</returns>
        public Queue<Update> GetUpdates()
        {
            // Callers get null rather than an empty queue, so they must check for null before
            // dequeuing.
            Queue<Update> r = default(Queue<Update>);
            return r;
        }

        /// <summary>
        /// Apply all registered updates in silent mode.
        /// </summary>
        public void UpdateSilently()
        {
        }
    }
}
