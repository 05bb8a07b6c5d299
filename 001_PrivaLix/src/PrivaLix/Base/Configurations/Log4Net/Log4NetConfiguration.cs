using System.IO;
using log4net.Appender;
using log4net.Core;

namespace PrivaLix.Base.Configurations.Log4Net
{
    /// <summary>
    /// Parameters Logger.InitLogger builds the log4net appenders from; the file goes to the logs folder.
    /// </summary>
    public class Log4NetConfiguration
    {
        public string LogFilePath { get; set; } = AdminObject.Folders.LogsPath + Path.DirectorySeparatorChar;
        public string LogFilename { get; set; } = "Console";
        public string LogFileSuffix { get; set; } = ".yyyy-MM-dd";
        public RollingFileAppender.RollingMode RollingMethod { get; set; } = RollingFileAppender.RollingMode.Size;
        public int MaxSizeRollBackups { get; set; } = 10;
        public bool SwitchOnExtendedLog { get; set; }
        public string LogFileFormat { get; set; } = "%date [%thread] %-5level %logger - %message%newline";

        /// <summary>
        /// The lowest level written when the extended log is off.
        /// </summary>
        public Level Level { get; set; } = Level.Debug;
    }
}
