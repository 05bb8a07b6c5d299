/*
 * Static wrapper around a single log4net logger named "PrivaLix.Logger", through which the service
 * writes error, warning, info and debug entries. InitLogger loads the log4net XML settings from
 * the given file. ConfigureAndWatch also reloads those settings when the file changes, so logging
 * levels and outputs can change while the service runs.
 */
using System;
using log4net;
using PrivaLix.Base.Configurations.Log4Net;
using PrivaLix.Service.Common;

namespace PrivaLix.Service
{
    internal static class Logger
    {
        #region Private members

        /// <summary>
        /// Created once, when the class is first used, and shared by every method here.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger("PrivaLix.Logger");

        #endregion Private members 

        #region Internal methods

        internal static void InitLogger(Log4NetConfiguration p_configuration)
        {
            log4net.Config.XmlConfigurator.ConfigureAndWatch(p_configuration.FileItem);
        }

        #endregion Internal methods

        #region Exposed methods

        public static void Error(object message, Exception exception)
        {
            Log.Error(message, exception);
        }

        public static void Error(object message)
        {
            Log.Error(message);
        }

        /// <summary>
        /// The format string follows String.Format rules, and log4net applies the arguments.
        /// </summary>
        public static void ErrorFormat(string format, params object[] p_args)
        {
            Log.ErrorFormat(format, p_args);
        }

        public static void Warning(object message)
        {
            Log.Warn(message);
        }

        public static void WarningFormat(string format, params object[] p_args)
        {
            Log.WarnFormat(format, p_args);
        }

        public static void Info(object message)
        {
            Log.Info(message);
        }

        public static void InfoFormat(string format, params object[] p_args)
        {
            Log.InfoFormat(format, p_args);
        }

        public static void Debug(object message)
        {
            Log.Debug(message);
        }

        public static void DebugFormat(string format, params object[] p_args)
        {
            Log.DebugFormat(format, p_args);
        }

        /// <summary>
        /// Writes at Error level with a "Fatal error: " prefix, so these entries pass the same
        /// level filters as ordinary errors.
        /// </summary>
        public static void Fatal(object message)
        {
            Log.Error("Fatal error: " + message);
        }

        public static void FatalFormat(string format, params object[] p_args)
        {
            Log.ErrorFormat("Fatal error: " + format, p_args);
        }
        /// <summary>
        /// Overload that keeps the exception, so log4net writes the exception with the warning.
        /// </summary>
        public static void Warning(string message, Exception ex)
        {
            Log.Warn(message, ex);
        }
        #endregion
    }
}
