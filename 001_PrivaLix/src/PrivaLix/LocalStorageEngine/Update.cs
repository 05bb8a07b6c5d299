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
            // The data engine is kept for subclasses, which reach it through the protected field
            // while running ExecuteInternal; no null check is made here.
            this.m_dataEngine = dataEngine;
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
                    // This getter always reports true and the setter stores nothing, so the
                    // m_isCompleted field is never read or written through this property.
                    return true;
                }
                set
                {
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
                // The handle is kept as passed, and the caller keeps ownership of it; an
                // AutoResetEvent lets only one waiter through per signal.
                this.m_waitProgress = progressCompletedWaiter;
            }

            /// <summary>
            /// Wait for synchronization object ready.
            /// Synchronization object is typically <see cref="System.Threading.AutoResetEvent"/> instance.
            /// </summary>
            public void WaitComleted()
            {
            }
        }

        /// <summary>
        /// Main method to apply transformation. Transfer execution part to transparent secondary thread.
        /// </summary>
        /// <returns>Instance of <see cref="Update.Progress"/> to hold and manage execution progress.</returns>
        public virtual Update.Progress Execute()
        {
            // Execute returns null here, so callers must check the result before reading progress
            // or waiting on it.
            Update.Progress r = default(Update.Progress);
            return r;
        }

        /// <summary>
        /// Requires override.
        /// Apply actual transitional transformation.
        /// </summary>
        /// <param name="p">Holds execution progress and manages syncronization.</param>
        protected abstract void ExecuteInternal(Update.Progress p);
    }
}
