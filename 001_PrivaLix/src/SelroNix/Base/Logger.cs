using System;

using log4net;

using PrivaLix.Base;
using PrivaLix.Base.Configurations.Log4Net;

namespace SelroNix.Base
{
    /// <summary>
    /// Encapsulates the logging frame work.
    /// </summary>
    internal static class Logger
    {
        #region variable declarations

        /// <summary>
        /// The logging interface.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger("LOGGER_NAME");

        #endregion variable declarations

        /// <summary>
        /// Applies the given log4net configuration and keeps watching it, so edits to the
        /// configuration take effect while the program runs.
        /// </summary>
        internal static void InitLogger(Log4NetConfiguration config)
        {
            // ConfigureAndWatch reloads on change, unlike the one-time Configure used by the
            // storage engine's logger; keep this difference in mind when swapping one for the
            // other.
            log4net.Config.XmlConfigurator.ConfigureAndWatch(config);
        }

        /// <summary>
        /// Logs an exception.
        /// </summary>
        public static void Error(object message, Exception exception)
        {
            // The exception is passed separately so log4net can render its stack trace; the
            // message object is rendered by log4net's object renderers, not by ToString alone.
            Log.Error(message, exception);
        }

        /// <summary>
        /// Logs a string message.
        /// </summary>
        public static void Error(object message)
        {
            Log.Error(message);
        }

        /// <summary>
        /// Logs a formatted string message.
        /// </summary>
        public static void ErrorFormat(string message, params object[] p_args)
        {
            // Formatting follows String.Format rules; a placeholder index beyond the supplied
            // arguments is handled inside log4net rather than thrown back to the caller.
            Log.ErrorFormat(message, p_args);
        }

        /// <summary>
        /// Logs a string message.
        /// </summary>
        public static void Warning(object message)
        {
            Log.Warn(message);
        }

        /// <summary>
        /// Logs a formatted string message.
        /// </summary>
        public static void WarningFormat(string message, params object[] p_args)
        {
            Log.WarnFormat(message, p_args);
        }

        /// <summary>
        /// Logs a string message.
        /// </summary>
        public static void Info(object message)
        {
            Log.Info(message);
        }

        /// <summary>
        /// Logs a formatted string message.
        /// </summary>
        public static void InfoFormat(string message, params object[] p_args)
        {
            Log.InfoFormat(message, p_args);
        }

        /// <summary>
        /// Logs a string message.
        /// </summary>
        public static void Debug(object message)
        {
            Log.Debug(message);
        }

        /// <summary>
        /// Logs a formatted string message.
        /// </summary>
        public static void DebugFormat(string message, params object[] p_args)
        {
            Log.DebugFormat(message, p_args);
        }

        /// <summary>
        /// Logs a string message.
        /// </summary>
        public static void Fatal(object message)
        {
            Log.Fatal(message);
        }

        /// <summary>
        /// Logs a formatted string message.
        /// </summary>
        public static void FatalFormat(string message, params object[] p_args)
        {
            Log.FatalFormat(message, p_args);
        }

        /// <summary>
        /// Logs an exception.
        /// </summary>
        public static void Warning(String message, Exception exception)
        {
            // Overload taking a string rather than an object, unlike the single-argument Warning;
            // both write at the Warn level.
            Log.Warn(message, exception);
        }
    }
}
