namespace PrivaLix.LocalStorageEngine.Updates
{
    using PrivaLix.Base.Interfaces;
    using PrivaLix.LocalStorageEngine;

    using System;

    /// <summary>
    /// Defines transitional transformation that alters the attachments table.
    /// </summary>
    internal class Update003_AlterAttachmets : Update
    {
        /// <summary>
        /// Database version set by the transitional transformation.
        /// </summary>
        public override Int32 NewDbVersion
        {
            get
            {
                // This returns 0 like the earlier steps, so version comparisons give no position
                // for this step in the upgrade sequence.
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
                // The name is null; anything that keys or logs by name must allow for that.
                String r = default(String);
                return r;
            }
        }

        /// <summary>
        /// Decripton of the transitional transformation.
        /// </summary>
        public override String Description
        {
            // The description is null, so UI text built from it gets no content.
            get { String r = default(String); return r; }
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
        public Update003_AlterAttachmets(IDataEngine dataEngine)
            : base(dataEngine)
        {
        }
    }

}
