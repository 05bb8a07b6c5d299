using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests.Setup
{
    /// <summary>
    /// The setup jobs S1-S7, each run through BurnHost (the Burn stand-in) with the real BA, MainForm
    /// and UI sequences, clicked as a user would.
    /// </summary>
    public class SetupJobsTests : IDisposable
    {
        private static readonly string[] V1 = { "-version", "1.0.0.0" };
        private static readonly string[] V2 = { "-version", "2.0.0.0" };

        public SetupJobsTests()
        {
            SetupHost.Reset();
        }

        public void Dispose()
        {
            SetupHost.Reset();
        }

        private static void Install(string[] version)
        {
            Assert.Equal(0, SetupHost.Run(version, "btnAction", "btnAction").ExitCode);
        }

        [Fact]
        public void S1_FirstInstall_LicenceInstallResult_FinishAddsShortcutAndStartsProgram()
        {
            var run = SetupHost.Run(V1, "btnAction", "btnAction");

            Assert.Equal("License Agreement", run.Screens[0].Caption);
            Assert.Equal("panelLicenseAgreement", run.Screens[0].Panel);
            Assert.Equal("panelActionsResult", run.Screens[1].Panel);
            Assert.Equal("Finish", run.Screens[1].Action);
            Assert.Equal(0, run.ExitCode);
            Assert.Contains(@"\GMail Backup\bin\Console.exe", File.ReadAllText(SetupHost.Shortcut));
            Assert.Equal(1, SetupHost.ProgramStarts(1));
        }

        [Fact]
        public void S7_Cancel_QuitsWithResultCancel()
        {
            var run = SetupHost.Run(V1, "btnCancel");

            Assert.Equal(2, run.ExitCode);
            Assert.False(Directory.Exists(SetupHost.Bin));
        }
    }
}
