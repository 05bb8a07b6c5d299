using System;


using PrivaLix.Base;
using PrivaLix.Base.Configurations.Log4Net;

using log4net;

namespace SelroNix.LocalStorageEngine
{
    /// <summary>
    /// Wraps log4net for the local storage engine; it asks for the same logger name as the base
    /// module, so both modules write through one logger.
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
        /// Applies the configuration once; later edits to it are not picked up while the program
        /// runs.
        /// </summary>
        internal static void InitLogger(Log4NetConfiguration config)
        {
            // Calling this after the base module's watcher has started replaces the
            // repository-wide configuration for every logger, not only this module's.
            log4net.Config.XmlConfigurator.Configure(config);
        }

        /// <summary>
        /// Logs an exception.
        /// </summary>
        public static void Error(object message, Exception exception)
        {
            // Pass the exception as the second argument so its stack trace is logged, not merged
            // into the message text.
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
            // Arguments are only formatted when the Error level is enabled, so building costly
            // arguments here still costs even if nothing is written.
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
            Log.Warn(message, exception);
        }
    }
}
