using System;
using PrivaLix.Base.Configurations.Log4Net;
using PrivaLix.Base.Extensions;
using PrivaLix.Base.Interfaces;
using PrivaLix.Base.Interfaces.BusinessLogic;
using PrivaLix.Engine2.Common.LocalStorage;
using PrivaLix.Engine2.Common.LocalStorage.Updates;

namespace PrivaLix.LocalStorageEngine.Updates {
    /// <summary>
    /// Änderung der Tabelle usagehistory
    /// </summary>
    internal class Update008_AlterUsageHistoryTable: Update {

        #region Properties

        /// <summary>
        /// DbVersion die nach dem Update erreicht wird
        /// </summary>
        public override int NewDbVersion { get; }

        /// <summary>
        /// Kurzbeschreibung warum Update nötig ist
        /// </summary>
        public override string Name { get; }

        /// <summary>
        /// Beschreibung der durchgeführten Änderungen am Datenbankaufbau und ggf. der Daten selbst
        /// </summary>
        public override string Description { get; }

        #endregion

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
