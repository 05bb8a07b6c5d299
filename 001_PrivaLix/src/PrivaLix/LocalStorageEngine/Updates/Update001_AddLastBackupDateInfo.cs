namespace PrivaLix.LocalStorageEngine.Updates
{
    using PrivaLix.Base.Interfaces;

    using System;

    /// <summary>
    /// Defines transitional transformation that adds last backup date information.
    /// </summary>
    internal class Update001_AddLastBackupDateInfo : Update
    {
        /// <summary>
        /// Database version set by the transitional transformation.
        /// </summary>
        public override Int32 NewDbVersion
        {
            get { return 1; }
        }

        /// <summary>
        /// Name of the transitional transformation.
        /// </summary>
        public override String Name
        {
            get { return "Last backup date"; }
        }

        /// <summary>
        /// Decripton of the transitional transformation.
        /// </summary>
        public override String Description
        {
            get { return "Adds the backups table: the date of the last backup of each account."; }
        }

        /// <summary>
        /// Callable method to actually execute upgrade/update.
        /// </summary>
        /// <param name="p">Progress object.</param>
        protected override void ExecuteInternal(Update.Progress p)
        {
            m_dataEngine.Execute(Scripts._001AddLastBackupDateInfo);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dataEngine">Data engine.</param>
        public Update001_AddLastBackupDateInfo(IDataEngine dataEngine)
            : base(dataEngine)
        {
        }
    }
}
