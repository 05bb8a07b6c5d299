/*
 * xUnit tests that run complete setup sessions through SetupHost and click named controls in
 * order. Each test checks the screens seen, the exit code and the files left under SetupHost.Bin
 * and the desktop. SetupHost.Reset runs before and after every test, so install state never
 * carries between tests. Within a test, state does carry: Install seeds an earlier bundle, and the
 * next Run meets it as an upgrade, a downgrade or a maintenance case.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests.Setup
{
    /// <summary>
    /// The setup tests share the user's install state of the stand-in and a WinForms display: they run alone.
    /// </summary>
    [CollectionDefinition("Setup", DisableParallelization = true)]
    public class SetupCollection
    {
    }

    /// <summary>
    /// The setup jobs S1-S7, each run through BurnHost (the Burn stand-in) with the real BA, MainForm
    /// and UI sequences, clicked as a user would.
    /// </summary>
    [Collection("Setup")]
    public class SetupJobsTests : IDisposable
    {
        /// <summary>
        /// Argument pairs passed to SetupHost.Run to pick the bundle version; V2 is newer than V1.
        /// </summary>
        private static readonly string[] V1 = { "-version", "1.0.0.0" };
        private static readonly string[] V2 = { "-version", "2.0.0.0" };

        /// <summary>
        /// xUnit builds a fresh instance per test, so this Reset clears the install left by
        /// whichever test ran before.
        /// </summary>
        public SetupJobsTests()
        {
            SetupHost.Reset();
        }

        /// <summary>
        /// Dispose also resets, so the machine state ends clean even when an assertion throws
        /// mid-test.
        /// </summary>
        public void Dispose()
        {
            SetupHost.Reset();
        }

        /// <summary>
        /// Seeds an installed bundle by clicking through the licence and result screens; a nonzero
        /// exit fails the test here, before the scenario under test starts.
        /// </summary>
        private static void Install(string[] version)
        {
            Assert.Equal(0, SetupHost.Run(version, "btnAction", "btnAction").ExitCode);
        }

        [Fact]
        public void S1_FirstInstall_LicenceInstallResult_FinishAddsShortcutAndStartsProgram()
        {
            // Each name is a control clicked in turn, one per screen; Screens records those
            // screens in the order they appeared.
            var run = SetupHost.Run(V1, "btnAction", "btnAction");

            Assert.Equal("License Agreement", run.Screens[0].Caption);
            Assert.Equal("panelLicenseAgreement", run.Screens[0].Panel);
            Assert.Equal("panelActionsResult", run.Screens[1].Panel);
            Assert.Equal("Finish", run.Screens[1].Action);
            Assert.Equal(0, run.ExitCode);
            Assert.Contains(@"\GMail Backup\bin\Console.exe", File.ReadAllText(SetupHost.Shortcut));
            Assert.Equal(1, SetupHost.ProgramStarts(1));
        }

        [Theory]
        [InlineData("2.0.0.0", false)] // MajorUpgrade: the old bundle's quiet uninstall removes its bin folder first
        [InlineData("1.5.0.0", true)] // MinorUpdate: no uninstall, the program's started.log stays
        public void S2_Upgrade_UpdateInstallsOverTheOlderBundle(string version, bool oldFolderKept)
        {
            Install(V1);

            // checkRunProgram is clicked between the two btnAction clicks, so the finish screen
            // runs with that option changed.
            var run = SetupHost.Run(new[] { "-version", version }, "btnAction", "checkRunProgram", "btnAction");

            Assert.Equal("panelUpgrade", run.Screens[0].Panel);
            Assert.Equal("Update", run.Screens[0].Action);
            Assert.Equal("The product has been successfully upgraded.", run.Screens[1].Caption);
            Assert.Equal("panelActionsResult", run.Screens[1].Panel);
            Assert.Equal(0, run.ExitCode);
            Assert.True(File.Exists(Path.Combine(SetupHost.Bin, "Console.exe")));
            // started.log only survives when nothing removed the old bin folder, so its presence
            // tells a minor update (1.5) from a major upgrade (2.0).
            Assert.Equal(oldFolderKept, File.Exists(Path.Combine(SetupHost.Bin, "started.log")));
            // A second session of the same version must open on the maintenance choice, which
            // proves the new version is now the one registered.
            Assert.Equal("panelActionChoice", SetupHost.Run(new[] { "-version", version }, "btnCancel").Screens[0].Panel);
        }

        [Fact]
        public void S3_NewerBundleInstalled_DowngradeRefused()
        {
            Install(V2);

            var run = SetupHost.Run(V1, "btnAction");

            Assert.Equal("panelError", run.Screens[0].Panel);
            Assert.Equal("You need to uninstall the previous version of the product \"PrivaLix GMail Backup Freeware\" in order to install a previous version.", run.Screens[0].ErrorText);
            Assert.Equal("Finish", run.Screens[0].Action);
            Assert.Equal(0, run.ExitCode);
            Assert.True(File.Exists(Path.Combine(SetupHost.Bin, "Console.exe")));
        }

        [Fact]
        public void S4_Maintenance_RepairRestoresTheProgram_UninstallRemovesItsFolderAndShortcutOnly()
        {
            // The foreign shortcut and the deleted Console.exe set up the conditions the repair
            // and the uninstall must each handle.
            Install(V1);
            var otherShortcut = Path.Combine(SetupHost.Desktop, "Other.lnk");
            File.WriteAllText(otherShortcut, @"TargetPath=C:\Other\bin\Console.exe");
            File.Delete(Path.Combine(SetupHost.Bin, "Console.exe"));

            HostRun repair, uninstall;
            bool repaired, keptAfterFailure, otherKept;
            try
            {
                // On the maintenance page, radioRepare selects repair before the two btnAction
                // clicks.
                repair = SetupHost.Run(V1, "radioRepare", "btnAction", "btnAction");
                repaired = File.Exists(Path.Combine(SetupHost.Bin, "Console.exe"));
                // An uninstall whose apply fails leaves the program's folder.
                SetupHost.Run(new[] { "-version", "1.0.0.0", "-fail", "apply" }, "btnAction", "btnCancel");
                keptAfterFailure = File.Exists(Path.Combine(SetupHost.Bin, "Console.exe"));
                uninstall = SetupHost.Run(V1, "btnAction", "btnAction");
                otherKept = File.Exists(otherShortcut);
            }
            finally
            {
                // The foreign shortcut is removed in finally because Reset only restores the
                // setup's own state.
                File.Delete(otherShortcut);
            }

            Assert.True(repaired);
            Assert.True(keptAfterFailure);
            Assert.Equal("Product maintenance", repair.Screens[0].Caption);
            Assert.Equal("panelActionChoice", repair.Screens[0].Panel);
            Assert.Equal("The PrivaLix GMail Backup Freeware has been successfully installed.", repair.Screens[2].Caption);
            Assert.Equal("panelActionsResult", uninstall.Screens[1].Panel);
            Assert.False(Directory.Exists(SetupHost.Bin));
            Assert.False(File.Exists(SetupHost.Shortcut));
            Assert.True(otherKept);
            // With nothing installed, the next session starts again at the licence page, as a
            // first install does.
            Assert.Equal("panelLicenseAgreement", SetupHost.Run(V1, "btnCancel").Screens[0].Panel);
        }

        [Fact]
        public void S5_QuietUninstall_RemovesTheProgramWithoutWindow()
        {
            Install(V1);
            // A failed apply leaves the program as it was.
            SetupHost.Run(new[] { "-uninstall", "-quiet", "-fail", "apply" });
            Assert.True(File.Exists(Path.Combine(SetupHost.Bin, "Console.exe")));

            var run = SetupHost.Run(new[] { "-uninstall", "-quiet" });

            Assert.Equal(0, run.ExitCode);
            Assert.False(Directory.Exists(SetupHost.Bin));
            Assert.False(File.Exists(SetupHost.Shortcut));
        }

        [Fact]
        public void S6_DetectionError_ShowsTheEngineMessage()
        {
            var run = SetupHost.Run(new[] { "-fail", "detect" }, "btnAction");

            Assert.Equal("panelError", run.Screens[0].Panel);
            // The shown text joins a fixed message and the engine's message with ": ".
            Assert.Equal("An error occurred while installing this product. Please contact customer support.: Failed to read the bundle registration.", run.Screens[0].ErrorText);
            Assert.Equal("Finish", run.Screens[0].Action);
            Assert.Equal(0, run.ExitCode);
        }

        [Theory]
        [InlineData(false, "1.0.0.0", true)] // NotFinded: first install
        [InlineData(true, "1.0.0.0", false)] // Installed: uninstall from the maintenance page
        [InlineData(true, "2.0.0.0", true)] // InstalledRelated: major upgrade
        public void S6_ApplyError_ShowsTheEngineMessage_RetryRunsTheActionAgain(bool installed, string version, bool programAfter)
        {
            // For each case, the installed flag and the version select the detected state named in
            // its InlineData comment.
            if (installed)
                Install(V1);

            // Three clicks: the first starts the action, the second is Retry on the error screen,
            // and the third closes the result screen.
            var run = SetupHost.Run(new[] { "-version", version, "-fail", "apply" }, "btnAction", "btnAction", "btnAction");

            Assert.Equal("panelError", run.Screens[1].Panel);
            Assert.Equal("Fatal error during installation.", run.Screens[1].ErrorText);
            Assert.Equal("Retry", run.Screens[1].Action);
            Assert.Equal("panelActionsResult", run.Screens[2].Panel);
            // Console.exe is expected afterwards unless the retried action was the uninstall.
            Assert.Equal(programAfter, File.Exists(Path.Combine(SetupHost.Bin, "Console.exe")));
        }

        [Fact]
        public void CommandLine_QuotedProgramWithoutArguments_IsSplit()
        {
            // The two nulls fill the output slots; reflection's Invoke writes the method's out
            // values back into this array.
            var parts = new object[] { "\"C:\\Program Files\\a.exe\"", null, null };
            typeof(SetupBootstraper.MainForm).Assembly.GetType("SetupBootstraper.Utils").GetMethod("ParseCommandLine").Invoke(null, parts);

            // Skip(1) compares only those outputs: the program path without its quotes, and an
            // empty argument string.
            Assert.Equal(new object[] { @"C:\Program Files\a.exe", "" }, parts.Skip(1));
        }

        [Fact]
        public void S7_Cancel_QuitsWithResultCancel()
        {
            var run = SetupHost.Run(V1, "btnCancel");

            // Cancel ends with exit code 2, where the other sessions end with 0, and nothing is
            // installed.
            Assert.Equal(2, run.ExitCode);
            Assert.False(Directory.Exists(SetupHost.Bin));
        }
    }
}
