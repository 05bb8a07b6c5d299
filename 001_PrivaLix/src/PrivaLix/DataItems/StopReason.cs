using System;

namespace PrivaLix.DataItems
{
    /// <summary>
    /// Ok is 3, which equals Failed | Canceled, so HasFlag(Failed) is true for Ok. Compare reasons
    /// with == instead.
    /// </summary>
    [Flags]
    public enum StopReason
    {
        /// <summary>
        ///     Unknown reason
        /// </summary>
        Unknown = 0,

        /// <summary>
        ///     Failed during operation
        /// </summary>
        Failed = 1,

        /// <summary>
        ///     Operation is canceled
        /// </summary>
        Canceled = 2,

        /// <summary>
        ///     Successfully completed
        /// </summary>
        Ok = 3,

        /// <summary>
        ///     Authorization denied
        /// </summary>
        Denied = 4
    }
}
