namespace PrivaLix.LocalStorageEngine.Updates
{
    using PrivaLix.Base.Interfaces;
    using PrivaLix.LocalStorageEngine;

    using System;

    /// <summary>
    /// Defines transitional transformation that adds the usage history table.
    /// </summary>
    internal class Update004_AddUsageHistoryTable : Update
    {
        /// <summary>
        /// Database version set by the transitional transformation.
        /// </summary>
        public override Int32 NewDbVersion
        {
            get { return 4; }
        }

        /// <summary>
        /// Name of the transitional transformation.
        /// </summary>
        public override String Name
        {
            get { return "Usage history"; }
        }

        /// <summary>
        /// Decripton of the transitional transformation.
        /// </summary>
        public override String Description
        {
            get { return "Adds the usagehistory table: one row per backup run."; }
        }

        /// <summary>
        /// Callable method to actually execute upgrade/update.
        /// </summary>
        /// <param name="p">Progress object.</param>
        protected override void ExecuteInternal(Update.Progress p)
        {
            m_dataEngine.Execute(Scripts._004AddUsageHistoryTable);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dataEngine">Data engine.</param>
        public Update004_AddUsageHistoryTable(IDataEngine dataEngine)
            : base(dataEngine)
        {
        }
    }
}
