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
        public override Int32 NewDbVersion { get { return 2; } }
        
        /// <summary>
        /// Name of the transitional transformation.
        /// </summary>
        public override String Name { get { return "Attachments"; } }
        
        /// <summary>
        /// Decripton of the transitional transformation.
        /// </summary>
        public override String Description { get { return "Adds the attachments table: the saved attachments of each message."; } }
        
        /// <summary>
        /// Callable method to actually execute upgrade/update.
        /// </summary>
        /// <param name="p">Progress object.</param>
        protected override void ExecuteInternal(Update.Progress p)
        {
            m_dataEngine.Execute(Scripts._002AddAttachmetsTable);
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
