/*
 * Runs the setup's BurnHost entry point in a separate AppDomain and works its MainForm as a user
 * would. It returns the exit code and a Screen for the first view and for each click. Run passes
 * the arguments and click names in through AppDomain data. Drive, running inside that domain,
 * starts Main on a thread, waits for the form, performs each click on the form's thread, and
 * stores the HostRun for Run to read back. Screen and HostRun are serializable so they can cross
 * the domain boundary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using SetupBootstraper;

namespace Tests.Setup
{
    /// <summary>
    /// What the setup window showed: the heading, the panel in view, the error text and the action button.
    /// </summary>
    [Serializable]
    public class Screen
    {
        /// <summary>
        /// Each field is the Text of the named control, except Panel, which is the name of the
        /// first visible child of panel whose name starts with panel.
        /// </summary>
        public string Caption, Panel, ErrorText, Action;
    }

    [Serializable]
    public class HostRun
    {
        public int ExitCode;
        public List<Screen> Screens = new List<Screen>();
    }

    /// <summary>
    /// Starts BurnHost as its command line does, in an AppDomain configured like BurnHost.exe (the
    /// BootstrapperApplicationFactory reads its wix.bootstrapper section), and clicks MainForm's controls
    /// by name as a user would, noting the screen after each click.
    /// </summary>
    public static class SetupHost
    {
        public static readonly string Desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        public static readonly string Shortcut = Path.Combine(Desktop, "GMail Backup.lnk");
        /// <summary>
        /// The installed program's folder: Reset deletes it and ProgramStarts reads started.log
        /// there.
        /// </summary>
        public static readonly string Bin = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PrivaLix", "GMail Backup", "bin");

        public static HostRun Run(string[] args, params string[] clicks)
        {
            // The new domain shares the test base directory but reads BurnHost.exe.config, so
            // configuration sections load as they would for the executable.
            var domain = AppDomain.CreateDomain("BurnHost", null, new AppDomainSetup
            {
                ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
                ConfigurationFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BurnHost.exe.config"),
            });
            try
            {
                domain.SetData("args", args);
                domain.SetData("clicks", clicks);
                // DoCallBack runs Drive in the new domain and returns once it finishes, by which
                // time the result is stored under run.
                domain.DoCallBack(Drive);
                return (HostRun)domain.GetData("run");
            }
            finally
            {
                // Unloading discards the domain's static state, so each Run starts fresh.
                AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// Removes what the stand-in host and the setup leave: the bundles' registration, the program's
        /// key and folder, and the desktop shortcut. Runs in a domain of its own, as Mono's registry
        /// keeps what a domain has read.
        /// </summary>
        public static void Reset()
        {
            var domain = AppDomain.CreateDomain("Reset", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(() =>
                {
                    const string uninstall = @"Software\Microsoft\Windows\CurrentVersion\Uninstall";
                    // Deletes every uninstall entry whose DisplayName matches the product name,
                    // whatever its subkey is called.
                    using (var key = Registry.CurrentUser.CreateSubKey(uninstall))
                        foreach (var code in key.GetSubKeyNames().Where(code => Registry.GetValue(@"HKEY_CURRENT_USER\" + uninstall + "\\" + code, "DisplayName", null) as string == "PrivaLix GMail Backup Freeware"))
                            key.DeleteSubKeyTree(code);
                    // Passing false means no exception is thrown when the key is already gone.
                    Registry.CurrentUser.DeleteSubKeyTree(@"Software\PrivaLix\GMail Backup", false);
                    if (Directory.Exists(Bin))
                        Directory.Delete(Bin, true);
                    File.Delete(Shortcut);
                    // Makes sure the desktop folder exists, since the shortcut is written there.
                    Directory.CreateDirectory(Desktop);
                });
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// Lines the stand-in program wrote, one for each start; waits a little for a start to land.
        /// </summary>
        public static int ProgramStarts(int expected)
        {
            var log = Path.Combine(Bin, "started.log");
            // Polls every 50 ms for up to 100 tries, about 5 s, until the log has at least the
            // expected number of lines. It then returns the count, which may still be lower.
            for (var i = 0; i < 100 && (File.Exists(log) ? File.ReadAllLines(log).Length : 0) < expected; i++)
                Thread.Sleep(50);
            return File.Exists(log) ? File.ReadAllLines(log).Length : 0;
        }

        private static void Drive()
        {
            var domain = AppDomain.CurrentDomain;
            var args = (string[])domain.GetData("args");
            var run = new HostRun();
            // Main runs on its own thread so that this thread can wait for the window and drive
            // it. Main's return value becomes ExitCode.
            var host = new Thread(() => run.ExitCode = BurnHost.Program.Main(args));
            host.Start();
            // With -quiet no window is driven, and only the exit code is collected.
            if (!args.Contains("-quiet"))
            {
                MainForm form = null;
                Until(() => (form = Application.OpenForms.OfType<MainForm>().FirstOrDefault()) != null && form.IsHandleCreated);
                // The first screen is taken once the form is visible and either a scenario has
                // been set or Cancel is hidden.
                Until(() => (bool)form.Invoke(new Func<bool>(() => form.Visible && (Field(form, "m_scenario") != null || !Field<Control>(form, "btnCancel").Visible))));
                form.Invoke(new Action(() => run.Screens.Add(Look(form))));
                foreach (var name in (string[])domain.GetData("clicks"))
                    form.Invoke(new Action(() =>
                    {
                        var control = Field(form, name);
                        // A hidden control cannot be clicked by a user, so naming one fails the
                        // run.
                        if (!((Control)control).Visible)
                            throw new InvalidOperationException(name + " is not in view.");
                        // A checkbox toggles and a radio button is selected. Anything else must be
                        // a Button, or the cast throws.
                        if (control is CheckBox box)
                            box.Checked = !box.Checked;
                        else if (control is RadioButton radio)
                            radio.Checked = true;
                        else
                            ((Button)control).PerformClick();
                        // No screen is recorded after a click that closed the form.
                        if (!form.IsDisposed)
                            run.Screens.Add(Look(form));
                    }));
            }
            // Waits for Main to return before storing the run, so ExitCode is set.
            host.Join();
            domain.SetData("run", run);
        }

        private static Screen Look(MainForm form)
        {
            return new Screen
            {
                Caption = Field<Control>(form, "screenCaption").Text,
                Panel = Field<Control>(form, "panel").Controls.Cast<Control>().First(c => c.Visible && c.Name.StartsWith("panel")).Name,
                ErrorText = Field<Control>(form, "textStopText").Text,
                Action = Field<Control>(form, "btnAction").Text,
            };
        }

        private static object Field(MainForm form, string name)
        {
            return typeof(MainForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        private static T Field<T>(MainForm form, string name)
        {
            return (T)Field(form, name);
        }

        private static void Until(Func<bool> condition)
        {
            for (var i = 0; !condition(); i++)
            {
                // 600 tries, 50 ms apart, give the window about 30 seconds to come up.
                if (i == 600)
                    throw new TimeoutException("The setup window did not come up.");
                Thread.Sleep(50);
            }
        }
    }
}
