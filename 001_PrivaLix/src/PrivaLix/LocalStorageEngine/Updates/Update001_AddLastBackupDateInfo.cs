namespace PrivaLix.LocalStorageEngine.Updates
{
    using PrivaLix.Base.Interfaces;
    using PrivaLix.LocalStorageEngine.Schema;
    using PrivaLix.OutlookBackupEngine.LocalStorageEngine.Schema;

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
            get
            {
                // This returns 0, the same value as the other shown steps, so ordering or
                // filtering by NewDbVersion cannot tell this step apart from them.
                Int32 r = default(Int32);
                return r;
            }
        }

        /// <summary>
        /// Name of the transitional transformation.
        /// </summary>
        public override String Name
        {
            get
            {
                // The name is null, so a UI list of pending steps shows no title for this step.
                String r = default(String);
                return r;
            }
        }

        /// <summary>
        /// Decripton of the transitional transformation.
        /// </summary>
        public override String Description
        {
            get
            {
                // The description is null too; code that formats it must not dereference it.
                String r = default(String);
                return r;
            }
        }

        /// <summary>
        /// Callable method to actually execute upgrade/update.
        /// </summary>
        /// <param name="p">Progress object.</param>
        protected override void ExecuteInternal(Update.Progress p)
        {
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
