using System;
using PrivaLix.Base.Interfaces;

namespace PrivaLix.LocalStorageEngine.Updates {
    /// <summary>
    /// hinzufügen eines Status-Attributes in emailmessages
    /// </summary>
    internal class Update006_AlterEMailMessagesTable: Update {
        
        #region Properties

        /// <summary>
        /// DbVersion die nach dem Update erreicht wird
        /// </summary>
        public override int NewDbVersion { get; } = 6;

        /// <summary>
        /// Kurzbeschreibung warum Update nötig ist
        /// </summary>
        public override string Name { get; } = "Message status";

        /// <summary>
        /// Beschreibung der durchgeführten Änderungen am Datenbankaufbau und ggf. der Daten selbst
        /// </summary>
        public override string Description { get; } = "Adds the status column to emailmessages.";

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dataEngine">Data engine.</param>
        public Update006_AlterEMailMessagesTable(IDataEngine dataEngine)
            : base(dataEngine)
        {
        }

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
