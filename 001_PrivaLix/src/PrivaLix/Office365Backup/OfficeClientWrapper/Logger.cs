/*
 * Routes the wrapper's log output through one shared log4net logger, looked up by the application
 * log key, with a static method per level that forwards its arguments unchanged. InitLogger
 * applies a Log4NetConfiguration by handing its XML form to log4net's XmlConfigurator, so it needs
 * to run before the other methods for their output to follow that configuration.
 */
using log4net;
using log4net.Config;
using PrivaLix.Base.Configurations.Log4Net;

namespace Privalix.Office365Backup.OfficeClientWrapper
{
    internal static class Logger
    {
        /// <summary>
        /// Resolved once, on first use of the class, and shared by every method below.
        /// </summary>
        static readonly
        ILog log = LogManager.GetLogger(LogKeys.ApplicationLogKey);

        internal static void InitLogger(
            Log4NetConfiguration p_config
            )
        {
            XmlConfigurator.Configure(p_config.ToXmlElement());
        }

        public static void Error(object p_message, System.Exception p_exception)
        {
            log.Error(p_message, p_exception);
        }
        public static void Error(object p_message)
        {
            log.Error(p_message);
        }

        /// <summary>
        /// Arguments fill composite-format placeholders, so ("{0} failed", "sync") logs "sync
        /// failed".
        /// </summary>
        public static void ErrorFormat(string p_format, params object[] p_args)
        {

              log.ErrorFormat(p_format, p_args);

        }

        public static void Warning(object p_message)
        {
            log.Warn(p_message);
        }

        public static void WarningFormat(string p_format, params object[] p_args)
        {

            log.WarnFormat(p_format, p_args);

        }

        public static void Info(object p_message)
        {
            log.Info(p_message);
        }

        public static void InfoFormat(string p_format, params object[] p_args)
        {

            log.InfoFormat(p_format, p_args);

        }

        public static void Debug(object p_message)
        {
            log.Debug(p_message);
        }

        public static void DebugFormat(string p_format, params object[] p_args)
        {

            log.DebugFormat(p_format, p_args);

        }

        public static void Fatal(object p_message)
        {
            log.Fatal(p_message);
        }

        public static void FatalFormat(string p_format, params object[] p_args)
        {

            log.FatalFormat(p_format, p_args);

        }

        /// <summary>
        /// Unlike Warning(object), this overload takes a string message plus an exception that is
        /// passed to log4net alongside it.
        /// </summary>
        public static void Warning(
            string p_message,
            System.Exception p_exception
               )
        {
            log.Warn(p_message, p_exception);
        }
    }
}
