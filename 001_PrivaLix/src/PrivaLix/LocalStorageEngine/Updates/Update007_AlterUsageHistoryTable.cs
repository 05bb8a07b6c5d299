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
    internal class Update007_AlterUsageHistoryTable : Update {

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
            // Runs one named script altering usagehistory. Upgrades run in version order, so this
            // script can rely only on the table layout left by the preceding updates, including
            // the restructuring done in update 005.
            Execute("Update007_AlterUsageHistoryTable");
        }

        #endregion
    }
}
