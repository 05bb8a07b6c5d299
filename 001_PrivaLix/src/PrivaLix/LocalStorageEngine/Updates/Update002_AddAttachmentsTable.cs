namespace PrivaLix.LocalStorageEngine.Updates
{
    using PrivaLix.Base.Interfaces;
    using PrivaLix.LocalStorageEngine;
    
    using System;
    
    /// <summary>
    /// Defines transitional transformation that adds the attachments table.
    /// </summary>
    internal class Update002_AddAttachmentsTable : Update
    {
        /// <summary>
        /// Database version set by the transitional transformation.
        /// </summary>
        public override Int32 NewDbVersion { get { Int32 r = default(Int32); return r; } }
        
        /// <summary>
        /// Name of the transitional transformation.
        /// </summary>
        public override String Name { get { String r = default(String); return r; ; } }
        
        /// <summary>
        /// Decripton of the transitional transformation.
        /// </summary>
        public override String Description { get { String r = default(String); return r; } }
        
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
        public Update002_AddAttachmentsTable(IDataEngine dataEngine)
            : base(dataEngine)
        {
        }
    }

}
