namespace PrivaLix.LocalStorageEngine.Updates
{
    using PrivaLix.Base.Interfaces;
    using PrivaLix.LocalStorageEngine.Schema;
    using PrivaLix.OutlookBackupEngine.LocalStorageEngine.Schema;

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
            get
            {
                // The fake returns the Int32 default of 0 here rather than the version passed to
                // its constructor, so a test that needs that number must read the public version
                // field.
                Int32 r = default(Int32);
                return r;
            }
        }

        /// <summary>
        /// Name of the fake transitional transformation.
        /// </summary>
        public override String Name
        {
            get
            {
                // Name is null, so any display or sort that uses it must accept a null string.
                String r = default(String);
                return r;
            }
        }

        /// <summary>
        /// Decripton of the fake transitional transformation.
        /// </summary>
        public override String Description
        {
            get
            {
                // Description is null as well; a UI that shows it must handle a missing text.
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
        /// Fake Constructor.
        /// </summary>
        /// <param name="p">Data engine.</param>
        /// <param name="version">Version number.</param>
        public FakeUpdate(IDataEngine p, Int32 version)
            : base(p)
        {
            // Only this field records the version given by the test; the base class and
            // NewDbVersion never read it.
            this.version = version;
        }

        /// <summary>
        /// This is a public mutable field, so a test can change the version after construction
        /// without making a new instance.
        /// </summary>
        public Int32 version;
    }
}
