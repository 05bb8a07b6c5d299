using PrivaLix.Base.Configurations.Log4Net;
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Layout;
using log4net.Repository.Hierarchy;
using System;

namespace PrivaLix.Base
{
	internal static class Logger
	{
		static readonly ILog Log;


		/// <summary>
		/// Configures log4net before fetching the logger, so Log is never used unconfigured.
		/// </summary>
		static Logger()
		{
			InitLogger(new Log4NetConfiguration());
			Log = LogManager.GetLogger(InfoTexts.DefaultLoggerName);
		}

		internal static void InitLogger(Log4NetConfiguration params4Net)
		{
			// Appenders attach to the root, so every logger in the repository writes through them.
			Hierarchy hierarchy = (Hierarchy)LogManager.GetRepository();
			// A new set of parameters replaces the appenders of the one before.
			hierarchy.Root.RemoveAllAppenders();

			// rollingFileAppender
			var rollingFileAppender = new RollingFileAppender();

			// roll String leads to log backup files : logger.big.log.2016-10-27
			rollingFileAppender.DatePattern = params4Net.LogFileSuffix;
			rollingFileAppender.AppendToFile = true;
			// name is only relevant for log4net internal logging
			rollingFileAppender.Name = "fileAppender_" + params4Net.LogFilename;

			// LogFilePath is concatenated without a separator, so it must end with one.
			rollingFileAppender.File = params4Net.LogFilePath + params4Net.LogFilename + ".log";

			// rolling effect
			rollingFileAppender.RollingStyle = params4Net.RollingMethod;
			// Size-based rolling caps each file at 10MB; MaxSizeRollBackups limits how many rolled
			// files are kept.
			rollingFileAppender.MaximumFileSize = "10MB";
			rollingFileAppender.MaxSizeRollBackups = params4Net.MaxSizeRollBackups;
			// With extended logging the date suffix is part of the active file name instead of a
			// fixed name.
			rollingFileAppender.StaticLogFileName = !params4Net.SwitchOnExtendedLog;

			// Now create the Layout : [time, message] for eg.: [2010-04-19 12:35:51,376] [TestMessage]
			PatternLayout pattern = new PatternLayout();
			if (params4Net.SwitchOnExtendedLog)
			{
				// [TimeStamp Thread Domain]
				pattern.ConversionPattern = params4Net.LogFileFormat;
			}
			else
			{
				pattern.ConversionPattern = "[%d] %m%n";
			}

			// ActivateOptions must run after all properties are set or the settings are not
			// applied.
			pattern.ActivateOptions();
			rollingFileAppender.Layout = pattern;
			rollingFileAppender.Threshold = Level.All;
			rollingFileAppender.ActivateOptions();
			hierarchy.Root.AddAppender(rollingFileAppender);


			// consoleAppender
			var consoleAppender = new ConsoleAppender();
			PatternLayout consolePattern = null;
			consoleAppender.Name = "consoleAppender_" + params4Net.LogFilename;
			if (params4Net.SwitchOnExtendedLog)
			{
				// [TimeStamp Thread Domain]
				consolePattern = new PatternLayout("%date [%thread] %-5level %logger - %message%newline");
			}
			else
			{
				consolePattern = new PatternLayout("[%d] %m%n");
			}
			consoleAppender.Layout = consolePattern;
			consoleAppender.ActivateOptions();

			// Set the default logging level to ALL, this will allow all log messages
			if (params4Net.SwitchOnExtendedLog)
			{
				// Extended mode logs every level; otherwise messages below the configured level
				// are dropped at the hierarchy.
				hierarchy.Root.Level = Level.All;
				hierarchy.Threshold = Level.All;
			}
			else
			{
				hierarchy.Root.Level = params4Net.Level;
				hierarchy.Threshold = params4Net.Level;
			}

			// now wrap around rollingfileappender
			hierarchy.Root.AddAppender(rollingFileAppender);
			// The console only gets output in non-extended mode.
			if (!params4Net.SwitchOnExtendedLog)
			{
				hierarchy.Root.AddAppender(consoleAppender);
			}
			// Without this log4net treats the repository as unconfigured and ignores the
			// appenders.
			hierarchy.Configured = true;
		}

		#region public methods

		// only for this app
		public static void Error(object message, Exception e)
		{
			Log.Error(message, e);
		}

		public static void Error(object message)
		{
			Log.Error(message);
		}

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

		public static void Fatal(object message)
		{
			Log.Fatal(message);
		}

		public static void FatalFormat(string format, params object[] p_args)
		{
			Log.FatalFormat(format, p_args);
		}

		public static void Warning(string progressMessage, Exception ex)
		{
			Log.Warn(progressMessage, ex);
		}

		#endregion public methods
	}
}
