using PrivaLix.Base.Interfaces;

namespace PrivaLix.LocalStorageEngine.Updates {
    /// <summary>
    /// Vereinheitlichung und Umstrukturierung wie im Dokument "Analyse - 151012 - LocalDB-UserData.xlsx" beschrieben
    /// </summary>
    public class Update005_ReDesignUsageHistory : Update {

        /// <summary>
        /// Script that creates the new usage history table.
        /// </summary>
        private const string HISTORY_SQL_FILENAME = "005ReDesignUsageHistory";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dataEngine">Data engine.</param>
        public Update005_ReDesignUsageHistory(IDataEngine dataEngine)
            : base(dataEngine)
        {
        }

        /// <summary>
        /// DbVersion die nach dem Update erreicht wird
        /// </summary>
        public override int NewDbVersion { get; } = 5;

        /// <summary>
        /// Kurzbeschreibung warum Update nötig ist
        /// </summary>
        public override string Name { get; } = "Usage history redesign";

        /// <summary>
        /// Beschreibung der durchgeführten Änderungen am Datenbankaufbau und ggf. der Daten selbst
        /// </summary>
        public override string Description { get; } = "Rebuilds usagehistory with the operation type, session start and length, items, bytes and stop reason of each run.";

        /// <summary>
        /// führt das Update innerhalb der Datenbank aus
        /// ACHTUNG: es sollte immer nur bis zur nächsten TransationCommit()-Anweisung mind. aber ein Statement ausgeführt werden!
        ///          ansonsten werden die Zeit- und Schrittanzsichten im Frontend nicht immer korrekt angezeigt
        /// </summary>
        protected override void ExecuteInternal(Progress progressStatus) {
            // Scripts run in this order: the history script first (the new table), then insert
            // the old rows into it, then update those rows, and only then replace the old table.
            // Later scripts depend on what earlier ones leave behind, so reordering can lose or
            // mismatch rows.
            Execute(HISTORY_SQL_FILENAME);
            Execute("Update005_InsertToUsageHistory");
            Execute("Update005_UpdateUsageHistory");
            Execute("Update005_UpdateTableStructures");

        }
    }
}
