using System;
using System.IO;
using System.Xml.Serialization;
using PrivaLix.Base.Configurations.Log4Net;

namespace PrivaLix.Base.Configurations
{
    /// <summary>
    /// The program's settings, kept as XML in the program's data folder.
    /// </summary>
    public class Configuration
    {
        /// <summary>
        /// The kind of account the mailbox is reached with.
        /// </summary>
        public enum UsedAccountType
        {
            Unspecified,
            GoogleOAuth,
            Gmail,
            OfficeOAuth
        }

        /// <summary>
        /// The settings file: Configuration.xml in the program's folder under LocalApplicationData.
        /// </summary>
        public static string FileName => Path.Combine(AdminObject.Folders.RootPath, "Configuration.xml");

        public UsedAccountType AccountType { get; set; }

        /// <summary>
        /// The account signed in when AccountType is Gmail.
        /// </summary>
        public string GmailAccount { get; set; } = string.Empty;

        public bool SignOutOnExit { get; set; }

        /// <summary>
        /// The folder the backup is stored in.
        /// </summary>
        public string DataPath { get; set; } = AdminObject.Folders.DataPath;

        public LoggingLevel LoggingLevel { get; set; } = LoggingLevel.Error;

        public string LogFile { get; set; } = DefaultLogFile();

        public ArchivingConfiguration ArchivingInformation { get; set; } = new ArchivingConfiguration();

        /// <summary>
        /// Reads the settings file; without one, or when it cannot be read, the defaults.
        /// </summary>
        public static Configuration Load()
        {
            if (!File.Exists(FileName))
                return new Configuration();
            try
            {
                using (var stream = File.OpenRead(FileName))
                    return (Configuration)new XmlSerializer(typeof(Configuration)).Deserialize(stream);
            }
            catch (Exception ex) when (ex is IOException || ex is InvalidOperationException || ex is UnauthorizedAccessException)
            {
                Logger.Error("Cannot read " + FileName, ex);
                return new Configuration();
            }
        }

        /// <summary>
        /// Writes the settings file.
        /// </summary>
        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FileName));
            using (var stream = File.Create(FileName))
                new XmlSerializer(typeof(Configuration)).Serialize(stream, this);
        }

        /// <summary>
        /// Sets log4net up with the saved level and file.
        /// </summary>
        public void ApplyLogging()
        {
            Logger.InitLogger(new Log4NetConfiguration
            {
                LogFilePath = Path.GetDirectoryName(Path.GetFullPath(LogFile)) + Path.DirectorySeparatorChar,
                LogFilename = Path.GetFileNameWithoutExtension(LogFile),
                Level = LoggingLevel == LoggingLevel.None ? log4net.Core.Level.Off : LoggingLevel == LoggingLevel.Error ? log4net.Core.Level.Error : log4net.Core.Level.Warn
            });
        }

        private static string DefaultLogFile()
        {
            var log = new Log4NetConfiguration();
            return log.LogFilePath + log.LogFilename + ".log";
        }
    }

    /// <summary>
    /// Which messages the log keeps.
    /// </summary>
    public enum LoggingLevel
    {
        None,
        Error,
        Warning
    }

    /// <summary>
    /// Whether old messages are archived, and the rules that pick them.
    /// </summary>
    public class ArchivingConfiguration
    {
        public bool EnableArchiving { get; set; }

        public System.Collections.Generic.List<ArchivingRules.Rule> Rules { get; set; } = new System.Collections.Generic.List<ArchivingRules.Rule>();
    }
}
