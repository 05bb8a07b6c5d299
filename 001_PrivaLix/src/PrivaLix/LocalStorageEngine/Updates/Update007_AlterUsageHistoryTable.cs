using System;
using PrivaLix.Base.Interfaces;

namespace PrivaLix.LocalStorageEngine.Updates {
    /// <summary>
    /// Änderung der Tabelle usagehistory
    /// </summary>
    internal class Update007_AlterUsageHistoryTable : Update {

        #region Properties

        /// <summary>
        /// DbVersion die nach dem Update erreicht wird
        /// </summary>
        public override int NewDbVersion { get; } = 7;

        /// <summary>
        /// Kurzbeschreibung warum Update nötig ist
        /// </summary>
        public override string Name { get; } = "Archived items";

        /// <summary>
        /// Beschreibung der durchgeführten Änderungen am Datenbankaufbau und ggf. der Daten selbst
        /// </summary>
        public override string Description { get; } = "Adds the archived item count to usagehistory.";

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dataEngine">Data engine.</param>
        public Update007_AlterUsageHistoryTable(IDataEngine dataEngine)
            : base(dataEngine)
        {
        }

        #region Methods

        /// <summary>
        /// führt das Update innerhalb der Datenbank aus
        /// </summary>
        protected override void ExecuteInternal(Update.Progress progressStatus) {
            // Runs one named script altering usagehistory. Upgrades run in version order, so this
            // script can rely only on the table layout left by the preceding updates, including
            // the restructuring done in update 005.
            Execute("Update007_AlterUsageHistoryTable");
        }

        #endregion
    }
}
