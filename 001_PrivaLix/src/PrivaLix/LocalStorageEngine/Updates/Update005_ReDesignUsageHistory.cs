using PrivaLix.Base.Extensions;
using PrivaLix.Base.Interfaces;
using PrivaLix.Engine2.Common.LocalStorage;
using PrivaLix.Engine2.Common.LocalStorage.Extensions;
using PrivaLix.Engine2.Common.LocalStorage.Updates;

namespace PrivaLix.LocalStorageEngine.Updates {
    /// <summary>
    /// Vereinheitlichung und Umstrukturierung wie im Dokument "Analyse - 151012 - LocalDB-UserData.xlsx" beschrieben
    /// </summary>
    public class Update005_ReDesignUsageHistory : Update {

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

        /// <summary>
        /// führt das Update innerhalb der Datenbank aus
        /// ACHTUNG: es sollte immer nur bis zur nächsten TransationCommit()-Anweisung mind. aber ein Statement ausgeführt werden!
        ///          ansonsten werden die Zeit- und Schrittanzsichten im Frontend nicht immer korrekt angezeigt
        /// </summary>
        protected override void ExecuteInternal(Progress progressStatus) {
            // Scripts run in this order: the history script first, then insert into usagehistory,
            // then update those rows, and only then restructure the tables. Later scripts depend
            // on what earlier ones leave behind, so reordering can lose or mismatch rows. Each
            // call passes an empty parameter array, so the scripts get no mapped values.
            Execute(HISTORY_SQL_FILENAME, new ISqllite3MapValue[] { });
            Execute("Update005_InsertToUsageHistory", new ISqllite3MapValue[] { });
            Execute("Update005_UpdateUsageHistory", new ISqllite3MapValue[] { });
            Execute("Update005_UpdateTableStructures", new ISqllite3MapValue[] { });

        }
    }
}
