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
            get { return 3; }
        }

        /// <summary>
        /// Name of the transitional transformation.
        /// </summary>
        public override String Name
        {
            get { return "Attachment types"; }
        }

        /// <summary>
        /// Decripton of the transitional transformation.
        /// </summary>
        public override String Description
        {
            get { return "Adds the MIME type and content id of each attachment."; }
        }

        /// <summary>
        /// Callable method to actually execute upgrade/update.
        /// </summary>
        /// <param name="p">Progress object.</param>
        protected override void ExecuteInternal(Update.Progress p)
        {
            m_dataEngine.Execute(Scripts._003AlterAttachments);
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
