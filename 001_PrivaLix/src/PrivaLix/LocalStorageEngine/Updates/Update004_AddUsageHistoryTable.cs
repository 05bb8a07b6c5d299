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
            get
            {
                // NewDbVersion is 0 here as in steps 001 to 003, so a queue sorted by version
                // keeps no fixed order among these steps.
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
                // The step name is null and must be handled wherever it is shown to the user.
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
                // The description is null; the UI must tolerate a missing description for this
                // step.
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
        public Update004_AddUsageHistoryTable(IDataEngine dataEngine)
            : base(dataEngine)
        {
        }
    }
}
