/*
 * Checks startup behaviour that depends on shared static state: folder setup and the default log,
 * logging settings saved to and loaded from the configuration file, sign-out on exit, and emptying
 * the temp folder. ReadLog is also used by OptionsDialogTests to read log files the logger may
 * still hold open.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using PrivaLix.Base;
using PrivaLix.Base.Classes;
using PrivaLix.Base.Configurations;
using PrivaLix.ConsoleOffice;
using Xunit;

namespace Tests.PrivaLix
{
    public class StartTests
    {
        [Fact]
        public void SetFolderPath_CreatesTheFoldersAndStartsTheLog()
        {
            // SetFolderPath creates the data and temp folders and also points the logger at
            // Console.log under LogsPath, as the marker read back below shows.
            AdminObject.Folders.SetFolderPath();
            Assert.True(Directory.Exists(AdminObject.Folders.DataPath));
            Assert.True(Directory.Exists(AdminObject.Folders.TempPath));

            var marker = Guid.NewGuid().ToString();
            global::PrivaLix.ConsoleOffice.Logger.Error(marker);

            Assert.Contains(marker, ReadLog(Path.Combine(AdminObject.Folders.LogsPath, "Console.log")));
        }

        [Fact]
        public void SavedLogging_SetsLevelAndFile()
        {
            var logFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".log");
            // With level Error saved and loaded, the error line must appear in the file and the
            // warning must not, which shows that messages below Error are filtered out.
            new Configuration { LoggingLevel = LoggingLevel.Error, LogFile = logFile }.Save();
            try
            {
                Configuration.Load().ApplyLogging();
                global::PrivaLix.ConsoleOffice.Logger.Warning("a warning");
                global::PrivaLix.ConsoleOffice.Logger.Error("an error");

                var log = ReadLog(logFile);
                Assert.Contains("an error", log);
                Assert.DoesNotContain("a warning", log);
            }
            finally
            {
                // Restores the default logging so that later tests log at the default level and to
                // the default file again.
                File.Delete(Configuration.FileName);
                new Configuration().ApplyLogging();
            }
        }

        [Fact]
        public void Exit_SignsOutOnlyWhenSet()
        {
            var globals = Globals.Instance;
            try
            {
                // Each pass signs in and then exits. With SignOutOnExit false the account stays
                // signed in, and with true it is signed out.
                foreach (var signOut in new[] { false, true })
                {
                    globals.Configuration.SignOutOnExit = signOut;
                    globals.GoogleConnectionManager.SignIn("someone@example.com");
                    globals.OnExit();
                    Assert.Equal(!signOut, globals.GoogleConnectionManager.IsSignedIn);
                }
            }
            finally
            {
                globals.Configuration.SignOutOnExit = false;
                globals.GoogleConnectionManager.SignOut();
            }
        }

        internal static string ReadLog(string p_file)
        {
            // FileShare.ReadWrite lets the file be opened while the logger still holds it open for
            // writing.
            using (var log = new FileStream(p_file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                return new StreamReader(log).ReadToEnd();
        }

        [Fact]
        public async Task ClearTemp_EmptiesTheTempFolder()
        {
            AdminObject.Folders.SetFolderPath();
            var temp = AdminObject.Folders.TempPath;
            File.WriteAllText(Path.Combine(temp, "left.tmp"), "x");
            Directory.CreateDirectory(Path.Combine(temp, "sub", "deeper"));

            var result = await AppState.ClearTemp();

            // The first item of the result is expected to be false after the folder's file and
            // nested folders have been cleared.
            Assert.False(result.Item1);
            Assert.Empty(Directory.GetFileSystemEntries(temp));
        }
    }
}
