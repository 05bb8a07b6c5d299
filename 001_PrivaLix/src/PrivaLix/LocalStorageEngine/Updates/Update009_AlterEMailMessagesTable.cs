using System;
using PrivaLix.Base.Interfaces;

namespace PrivaLix.LocalStorageEngine.Updates {
    /// <summary>
    /// hinzufügen eines Status-Attributes in emailmessages
    /// </summary>
    internal class Update009_AlterEMailMessagesTable: Update {
        
        #region Properties

        /// <summary>
        /// DbVersion die nach dem Update erreicht wird
        /// </summary>
        public override int NewDbVersion { get; } = 9;

        /// <summary>
        /// Kurzbeschreibung warum Update nötig ist
        /// </summary>
        public override string Name { get; } = "Archived messages";

        /// <summary>
        /// Beschreibung der durchgeführten Änderungen am Datenbankaufbau und ggf. der Daten selbst
        /// </summary>
        public override string Description { get; } = "Adds the archived flag to emailmessages.";

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dataEngine">Data engine.</param>
        public Update009_AlterEMailMessagesTable(IDataEngine dataEngine)
            : base(dataEngine)
        {
        }

        #region Methods

        /// <summary>
        /// führt das Update innerhalb der Datenbank aus
        /// </summary>
        protected override void ExecuteInternal(Update.Progress progressStatus) {
            // Adds the archived flag, a second status attribute of emailmessages beside the status
            // of update 006. The script name is the only link to its SQL, so it must stay distinct
            // from the 006 script.
            Execute("Update009_AlterEMailMessagesTable");
       }

        #endregion
    }
}
