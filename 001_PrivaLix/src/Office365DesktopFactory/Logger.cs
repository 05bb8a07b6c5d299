/*
 * Routes messages at error, warning, info, debug and fatal levels to one shared log4net logger.
 * InitLogger must run before any other method, because each of them calls through the static Log
 * field, which is null until then.
 */
using log4net;
using System;
using PrivaLix.Base.Configurations.Log4Net;

namespace Office365DesktopFactory {
    /// <summary>
    /// Statische Klasse zur Weiterleitung von Meldungen an den log4net-Logger
    /// </summary>
    internal static class Logger {

        #region Fields

        /// <summary>
        /// Shared by every method for the whole process, so a second InitLogger call replaces the
        /// logger for all later callers.
        /// </summary>
        private static ILog Log;

        #endregion

        #region Methods

        /// <summary>
        /// The logger is looked up by the configuration's Category, so the log4net settings for
        /// that name decide where messages go and which levels are written.
        /// </summary>
        internal static void InitLogger(Log4NetConfiguration log4NetConfiguration) {
            Log = LogManager.GetLogger(log4NetConfiguration.Category);
        }

        public static void Error(object message, Exception ex) {
            Log.Error(message, ex);
        }

        public static void Error(object message) {
            Log.Error(message);
        }

        /// <summary>
        /// Format and arguments are handed to log4net unchanged, and log4net formats them only when
        /// its error level is enabled.
        /// </summary>
        public static void ErrorFormat(String format, params object[] p_args) {
            Log.ErrorFormat(format, p_args);
        }

        public static void Warning(object message) {
            Log.Warn(message);
        }

        public static void WarningFormat(String format, params object[] p_args) {
            Log.WarnFormat(format, p_args);
        }

        public static void Info(object message){
            Log.Info(message);
        }

        public static void InfoFormat(String format, params object[] p_args) {
            Log.InfoFormat(format, p_args);
        }

        public static void Debug(object message) {
            Log.Debug(message);
        }

        public static void DebugFormat(String format, params object[] p_args) {
            Log.DebugFormat(format, p_args);
        }

        public static void Fatal(object message) {
            Log.Fatal(message);
        }

        public static void FatalFormat(String format, params object[] p_args) {
            Log.FatalFormat(format, p_args);
        }

        /// <summary>
        /// Passes the exception as its own argument, so log4net records it with the warning instead
        /// of folding it into the message text.
        /// </summary>
        public static void Warning(string message, Exception e) {
            Log.Warn(message, e);
        }
        #endregion
    }
}
