using System;
using System.IO;

namespace PrivaLix.Base
{
    /// <summary>
    /// The program's working state.
    /// </summary>
    public static class AdminObject
    {
        /// <summary>
        /// The working folders under LocalApplicationData\PrivaLix.
        /// </summary>
        public static class Folders
        {
            public static string RootPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PrivaLix");
            public static string DataPath => Path.Combine(RootPath, "Data");
            public static string LogsPath => Path.Combine(RootPath, "Logs");
            public static string TempPath => Path.Combine(RootPath, "Temp");

            /// <summary>
            /// Creates the data, logs and temp folders, then starts the log.
            /// </summary>
            public static void SetFolderPath()
            {
                Directory.CreateDirectory(DataPath);
                Directory.CreateDirectory(LogsPath);
                Directory.CreateDirectory(TempPath);
                Logger.Info("Working folders: " + RootPath);
            }
        }
    }
}
