using System;
using PrivaLix.Base.Interfaces;

namespace PrivaLix.LocalStorageEngine.Updates {
    /// <summary>
    /// Änderung der Tabelle usagehistory
    /// </summary>
    internal class Update008_AlterUsageHistoryTable: Update {

        #region Properties

        /// <summary>
        /// DbVersion die nach dem Update erreicht wird
        /// </summary>
        public override int NewDbVersion { get; } = 8;

        /// <summary>
        /// Kurzbeschreibung warum Update nötig ist
        /// </summary>
        public override string Name { get; } = "Usage history account";

        /// <summary>
        /// Beschreibung der durchgeführten Änderungen am Datenbankaufbau und ggf. der Daten selbst
        /// </summary>
        public override string Description { get; } = "Adds the account address to usagehistory.";

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dataEngine">Data engine.</param>
        public Update008_AlterUsageHistoryTable(IDataEngine dataEngine)
            : base(dataEngine)
        {
        }

        #region Methods

        /// <summary>
        /// führt das Update innerhalb der Datenbank aus
        /// </summary>
        protected override void ExecuteInternal(Update.Progress progressStatus) {
            // Another alteration of usagehistory, applied on top of update 007. Because both
            // change the same table, changing either script can change what the other finds when
            // it runs.
            Execute("Update008_AlterUsageHistoryTable");
        }

        #endregion
    }
}
