/*
 * Wraps one named log4net logger behind static methods, so callers can log at error, warning,
 * info, debug and fatal levels without holding an ILog. Each method passes its arguments on to the
 * matching ILog call.
 */
namespace PrivaLix.ConsoleOffice
{
    using log4net;
    using System;
    using System.Diagnostics;

    internal static class Logger
    {
        /// <summary>
        /// Fetched once when the class is first used. Every method writes through this logger, so
        /// which appenders and levels apply follows the log4net configuration for this name.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger("MainLogger");

        public static void Error(object message, Exception t)
        {
            logger.Error(message, t);
        }

        public static void Error(object message)
        {
            logger.Error(message);
        }

        /// <summary>
        /// Format and args go to log4net as they are, so the text is only built when the level is
        /// enabled.
        /// </summary>
        public static void ErrorFormat(string format, params object[] args)
        {
            logger.ErrorFormat(format, args);
        }

        public static void Warning(object message)
        {
            logger.Warn(message);
        }

        public static void WarningFormat(string format, params object[] args)
        {
            logger.WarnFormat(format, args);
        }

        public static void Info(object message)
        {
            logger.Info(message);
        }

        public static void InfoFormat(string format, params object[] args)
        {
            logger.InfoFormat(format, args);
        }

        public static void Debug(object message)
        {
            logger.Debug(message);
        }

        public static void DebugFormat(string format, params object[] args)
        {
            logger.DebugFormat(format, args);
        }

        public static void Fatal(object message)
        {
            logger.Fatal(message);
        }

        /// <summary>
        /// The exception is passed apart from the message, so log4net can record its type and stack
        /// trace alongside.
        /// </summary>
        public static void Fatal(object message, Exception t)
        {
            logger.Fatal(message, t);
        }

        public static void FatalFormat(string format, params object[] args)
        {
            logger.FatalFormat(format, args);
        }
    }
}
