namespace PrivaLix.LocalStorageEngine
{
    using PrivaLix.Base.Interfaces;

    using System;
    using System.Linq;
    using System.Threading;

    /// <summary>
    /// Base abstract class to specify local storage 
    /// transitional transformation for migration purpose.
    /// </summary>
    public abstract class Update
    {
        /// <summary>
        /// Requires implementation.
        /// Declares db version number to set when transitional
        /// transformation is completed.
        /// </summary>
        public abstract Int32 NewDbVersion { get; }

        /// <summary>
        /// Requires implementation.
        /// Declares a name for transitional transformation to be displayed in UI.
        /// </summary>
        public abstract String Name { get; }


        /// <summary>
        /// Requires override.
        /// Declares a description of the transformation to be displayed in UI.
        /// </summary>
        public abstract String Description { get; }

        /// <summary>
        /// Holds data engine instance that may be accessed from implementation.
        /// </summary>
        protected readonly IDataEngine m_dataEngine;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dataEngine"><see cref="IDataEngine"/> instance.</param>
        protected Update(IDataEngine dataEngine)
        {
            this.m_dataEngine = dataEngine;
        }

        /// <summary>
        /// Query that finds the tables of <see cref="Strings.SQLCmdCreateLocalDB"/>: no row means
        /// the database has to be created before the update runs.
        /// </summary>
        public virtual String SQLCmd
        {
            get { return "SELECT name FROM sqlite_master WHERE type = 'table' AND name = 'emailmessages'"; }
        }

        /// <summary>
        /// Instance of the class to provide information about execution progress.
        /// 
        /// Try to avoid accessing GUI controls from <see cref="ExecuteInternal"/> method implementation 
        /// because the execution part may be transfered in transparent secondary thread.
        /// </summary>
        public class Progress
        {
            /// <summary>
            /// Completion flag.
            /// </summary>
            private Boolean m_isCompleted;

            /// <summary>
            /// Property is set to true when transformation is completed.
            /// </summary>
            public Boolean IsCompleted
            {
                get
                {
                    return m_isCompleted;
                }
                set
                {
                    m_isCompleted = value;
                    if (value)
                        m_waitProgress.Set();
                }
            }

            /// <summary>
            /// Get or set maximum value of transformation progress.
            /// </summary>
            public Int32 MaxProgressValue { get; set; }

            /// <summary>
            /// Get or set current value for current transformation progress stage.
            /// Value may exceed provided <see cref="Progress.MaxProgressValue"/>.
            /// </summary>
            public Int32 CurrentProgressValue { get; set; }

            /// <summary>
            /// Get or set current transformation stage description.
            /// </summary>
            public String CurrentAction { get; set; }

            /// <summary>
            /// Wait handle to manage cross thread synchronization.
            /// </summary>
            private readonly EventWaitHandle m_waitProgress;

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="progressCompletedWaiter">Cross-thread synchrnization object.</param>
            public Progress(EventWaitHandle progressCompletedWaiter)
            {
                this.m_waitProgress = progressCompletedWaiter;
            }

            /// <summary>
            /// Error that stopped the transformation, if any.
            /// </summary>
            public Exception Error { get; set; }

            /// <summary>
            /// Wait for synchronization object ready.
            /// Synchronization object is typically <see cref="System.Threading.AutoResetEvent"/> instance.
            /// </summary>
            /// <exception cref="InvalidOperationException">The transformation failed.</exception>
            public void WaitComleted()
            {
                while (!IsCompleted)
                    m_waitProgress.WaitOne();
                if (Error != null)
                    throw new InvalidOperationException(Error.Message, Error);
            }
        }

        /// <summary>
        /// Main method to apply transformation. Transfer execution part to transparent secondary thread.
        /// </summary>
        /// <returns>Instance of <see cref="Update.Progress"/> to hold and manage execution progress.</returns>
        public virtual Update.Progress Execute()
        {
            var progress = new Update.Progress(new AutoResetEvent(false)) { MaxProgressValue = 1, CurrentAction = Name };
            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    ExecuteInternal(progress);
                    m_dataEngine.SetDbVersion(NewDbVersion);
                    progress.CurrentProgressValue = progress.MaxProgressValue;
                }
                catch (Exception e)
                {
                    progress.Error = e;
                }
                progress.IsCompleted = true;
            });
            return progress;
        }

        /// <summary>
        /// Runs the SQL script of that name from <see cref="Scripts"/>.
        /// </summary>
        /// <param name="scriptName">Name of the script in Scripts.resx.</param>
        protected void Execute(String scriptName)
        {
            m_dataEngine.Execute(Scripts.ResourceManager.GetString(scriptName, Scripts.Culture));
        }

        /// <summary>
        /// Requires override.
        /// Apply actual transitional transformation.
        /// </summary>
        /// <param name="p">Holds execution progress and manages syncronization.</param>
        protected abstract void ExecuteInternal(Update.Progress p);
    }
}
