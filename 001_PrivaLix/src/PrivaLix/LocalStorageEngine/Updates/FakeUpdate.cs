namespace PrivaLix.LocalStorageEngine.Updates
{
    using PrivaLix.Base.Interfaces;

    using System;


    /// <summary>
    /// Defines very fake transitional transformation.
    /// Mainly used for unit test.
    /// </summary>
    public class FakeUpdate : Update
    {
        /// <summary>
        /// Database version set by the fake transitional transformation.
        /// </summary>
        public override Int32 NewDbVersion
        {
            get { return version; }
        }

        /// <summary>
        /// Name of the fake transitional transformation.
        /// </summary>
        public override String Name
        {
            get { return "Fake update"; }
        }

        /// <summary>
        /// Decripton of the fake transitional transformation.
        /// </summary>
        public override String Description
        {
            get { return "Changes nothing but the database version."; }
        }

        /// <summary>
        /// Callable method to actually execute upgrade/update.
        /// </summary>
        /// <param name="p">Progress object.</param>
        protected override void ExecuteInternal(Update.Progress p)
        {
        }

        /// <summary>
        /// Fake Constructor.
        /// </summary>
        /// <param name="dataEngine">Data engine.</param>
        /// <param name="version">Version number.</param>
        public FakeUpdate(IDataEngine dataEngine, Int32 version)
            : base(dataEngine)
        {
            this.version = version;
        }

        /// <summary>
        /// Database version set by the fake transitional transformation.
        /// </summary>
        public Int32 version;
    }
}
