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
    internal class Update006_AlterEMailMessagesTable: Update {
        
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
            // Executes the single named SQL script that adds the status attribute to
            // emailmessages. The script name must match a stored script exactly; renaming one
            // without the other breaks this upgrade for every database below NewDbVersion.
            Execute("Update006_AlterEMailMessagesTable");
       }

        #endregion
    }
}
