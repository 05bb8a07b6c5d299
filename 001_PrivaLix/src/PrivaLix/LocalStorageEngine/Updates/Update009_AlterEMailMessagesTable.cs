using System;
using PrivaLix.Base.Configurations.Log4Net;
using PrivaLix.Base.Extensions;
using PrivaLix.Base.Interfaces;
using PrivaLix.Base.Interfaces.BusinessLogic;
using PrivaLix.Engine2.Common.LocalStorage;
using PrivaLix.Engine2.Common.LocalStorage.Updates;

namespace PrivaLix.LocalStorageEngine.Updates {
    /// <summary>
    /// hinzufügen eines Status-Attributes in emailmessages
    /// </summary>
    internal class Update009_AlterEMailMessagesTable: Update {
        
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
            // Adds a status attribute to emailmessages, as update 006 did. The script name is the
            // only link to its SQL, so it must stay distinct from the 006 script.
            Execute("Update009_AlterEMailMessagesTable");
       }

        #endregion
    }
}
