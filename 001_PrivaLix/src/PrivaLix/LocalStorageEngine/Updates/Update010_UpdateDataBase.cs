using System;
using System.Data.SQLite;
using PrivaLix.Base.Interfaces;

namespace PrivaLix.LocalStorageEngine.Updates {
    /// <summary>
    /// Anlage neuer Tabellen und Portierung der bestehenden Daten
    /// </summary>
    public class Update010_UpdateDataBase : Update {

        #region Properties

        /// <summary>
        /// DbVersion die nach dem Update erreicht wird
        /// </summary>
        public override int NewDbVersion { get; } = 10;

        /// <summary>
        /// Kurzbeschreibung warum Update nötig ist
        /// </summary>
        public override string Name { get; } = "New tables";

        /// <summary>
        /// Beschreibung der durchgeführten Änderungen am Datenbankaufbau und ggf. der Daten selbst
        /// </summary>
        public override string Description { get; } = "Adds the lookup tables, usagehistory2 and emailmessages2 and copies the existing rows into them.";

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dataEngine">Data engine.</param>
        public Update010_UpdateDataBase(IDataEngine dataEngine)
            : base(dataEngine)
        {
        }

        #region Methods

        /// <summary>
        /// führt das Update innerhalb der Datenbank aus
        /// </summary>
        protected override void ExecuteInternal(Update.Progress progressStatus) {

            // Lookup tables are created first because the new tables created below may reference
            // them.
            Execute("Update010_CreateEMailHeadersTable");
            Execute("Update010_CreateHttpHeadersTable");
            Execute("Update010_CreateHtmlHeadersTable");
            Execute("Update010_CreateDayOfWeeksTable");
            Execute("Update010_CreateMonthOfYearsTable");

            // usagehistory2 is created before the port steps that fill it.
            Execute("Update010_CreateUsageHistory2Table");

            Execute("Update010_CreateEMailMessages2Table");
            
            // Daten portieren bis Application entsprechend umgebaut ist!
            Execute("Update010_PortUsageHistoryEntries");
            // Porting comes last: both source and target tables must exist by now. The old tables
            // are kept and copied from, so the application can keep using them until it is rebuilt
            // around the new tables.
            Execute("Update010_PortEmailmessagesEntries");
        }

        #endregion
    }
}
