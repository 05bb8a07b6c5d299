/*
 * Opens the Options dialog on a chosen page, works its private controls by field name through
 * reflection, and presses OK, Apply or Cancel. It then checks what Configuration.Load reads back
 * from the saved file and what the live Globals configuration holds. All dialogs and message boxes
 * run on one STA thread that takes its work from a blocking queue. OnUiThread blocks the calling
 * test until the queued work ends and rethrows any exception from it. Show runs a test's steps
 * from the dialog's Shown event, once the form is up, and closes the dialog if the steps left it
 * open. The constructor and Dispose both delete the configuration file.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using EmailLibary;
using PrivaLix.Base.Configurations;
using PrivaLix.Base.Configurations.ArchivingRules;
using PrivaLix.ConsoleOffice;
using PrivaLix.ConsoleOffice.Dialogs;
using Xunit;
using Page = PrivaLix.ConsoleOffice.Dialogs.OptionsDialog.OptionTabPage;

namespace Tests.PrivaLix
{
    /// <summary>
    /// Each page edited through the real Options dialog, saved with OK/Apply and read back.
    /// </summary>
    public class OptionsDialogTests : IDisposable
    {
        /// <summary>
        /// Type.GetType with throwOnError set fails the whole class at once if the Console assembly
        /// or its App type cannot be found, instead of failing later when the storage page opens.
        /// </summary>
        static OptionsDialogTests()
        {
            // As Main does: the running App answers the storage page (WPF stand-in next to the tests).
            Activator.CreateInstance(Type.GetType("PrivaLix.ConsoleOffice.App, Console", true));
        }

        /// <summary>
        /// Globals.Instance outlives each test, so its configuration is reset field by field to a
        /// fresh Configuration's values. Deleting the file first means any file that Load reads
        /// later was written by this test.
        /// </summary>
        public OptionsDialogTests()
        {
            File.Delete(Configuration.FileName);
            var live = Globals.Instance.Configuration;
            var defaults = new Configuration();
            live.AccountType = defaults.AccountType;
            live.GmailAccount = defaults.GmailAccount;
            live.SignOutOnExit = defaults.SignOutOnExit;
            live.DataPath = defaults.DataPath;
            live.LoggingLevel = defaults.LoggingLevel;
            live.LogFile = defaults.LogFile;
            live.ArchivingInformation = defaults.ArchivingInformation;
            // The default data folder is created so that a page whose data path is left unchanged
            // still passes the dialog's check that the folder exists.
            Directory.CreateDirectory(defaults.DataPath);
            // Each test starts signed out, so Sign In is enabled on the account page.
            new GmailManager("", "").SignOut();
        }

        public void Dispose()
        {
            // Applying a fresh Configuration's logging puts the logger back on the default level
            // and file after a test has changed them through the dialog.
            File.Delete(Configuration.FileName);
            new Configuration().ApplyLogging();
        }

        [Fact]
        public void Account_SignsInTheGmailAccountAndKeepsTheChoice()
        {
            // OK is pressed inside the steps, so Show returns OK rather than the Cancel that
            // Show's own Close would give.
            var result = Show(Page.Account, d =>
            {
                Get<RadioButton>(d, "accountOptions", "rdbGmailAccount").Checked = true;
                Get<TextBox>(d, "accountOptions", "txtGmailAccount").Text = "someone@example.com";
                Get<Button>(d, "accountOptions", "btnSignIn").PerformClick();
                Assert.True(Get<Button>(d, "accountOptions", "btnSignOut").Enabled);
                Assert.False(Get<Button>(d, "accountOptions", "btnSignIn").Enabled);
                Assert.Equal("someone@example.com", Get<TextBox>(d, "accountOptions", "txtEmail").Text);
                // Apply stays disabled after the sign-in and is enabled only by the checkbox
                // change that follows.
                Assert.False(Get<Button>(d, "btnApply").Enabled);
                Get<CheckBox>(d, "accountOptions", "chkSignOutOnClosing").Checked = true;
                Assert.True(Get<Button>(d, "btnApply").Enabled);
                Get<Button>(d, "btnOK").PerformClick();
            });

            Assert.Equal(DialogResult.OK, result);
            var saved = Configuration.Load();
            Assert.Equal(Configuration.UsedAccountType.Gmail, saved.AccountType);
            Assert.Equal("someone@example.com", saved.GmailAccount);
            Assert.True(saved.SignOutOnExit);
            // A static check that an address with several dot-separated domain labels counts as an
            // email.
            Assert.True(global::PrivaLix.ConsoleOffice.Controls.Options.AccountOptions.IsEmail("someone@mail.example.co.uk"));

            // Second opening: the saved choices come back into the controls. Signing out and
            // switching to the OAuth button then change the live configuration at once, and Show
            // closes the dialog without OK.
            Show(Page.Account, d =>
            {
                Assert.True(Get<RadioButton>(d, "accountOptions", "rdbGmailAccount").Checked);
                Assert.True(Get<CheckBox>(d, "accountOptions", "chkSignOutOnClosing").Checked);
                Get<Button>(d, "accountOptions", "btnSignOut").PerformClick();
                Assert.True(Get<Button>(d, "accountOptions", "btnSignIn").Enabled);
                Assert.Equal("", Get<TextBox>(d, "accountOptions", "txtEmail").Text);
                Get<RadioButton>(d, "accountOptions", "rdbGoogleOAuth").Checked = true;
                Assert.Equal(Configuration.UsedAccountType.GoogleOAuth, Globals.Instance.Configuration.AccountType);
            });
            // The sign-out done inside the dialog stays in effect even though the dialog was not
            // confirmed.
            Assert.False(Globals.Instance.GoogleConnectionManager.IsSignedIn);
            // Closed without OK: the account choice is the saved one again.
            Assert.Equal(Configuration.UsedAccountType.Gmail, Globals.Instance.Configuration.AccountType);
        }

        [Fact]
        public void Storage_ShowsTheBackupSizeAndRefusesAFolderThatIsNotThere()
        {
            // This is a new temp folder holding a 1,572,864-byte file. 1572864 / 1024 / 1024 =
            // 1.5, so the page should show 1.50 MB.
            var backup = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            File.WriteAllBytes(Path.Combine(backup, "mail.db"), new byte[1572864]);
            Globals.Instance.Configuration.DataPath = backup;
            var moved = Directory.CreateDirectory(Path.Combine(backup, "moved")).FullName;
            try
            {
                Show(Page.Storage, d =>
                {
                    var size = Get<Label>(d, "storageOptions", "lblBackupSizeValue");
                    // The label is filled later, not while the page opens. Pumping up to 100
                    // times, 20 ms apart (about 2 s), lets that update run before the assertion.
                    for (var i = 0; i < 100 && size.Text != "1.50 MB"; i++)
                        Pump();
                    Assert.Equal("1.50 MB", size.Text);

                    Get<TextBox>(d, "storageOptions", "txtDataPath").Text = Path.Combine(backup, "missing");
                    // Apply with a folder that does not exist shows the error box and writes no
                    // configuration file.
                    Assert.Equal("Path to data is not specified.", MessageShownBy(() => Get<Button>(d, "btnApply").PerformClick()));
                    Assert.False(File.Exists(Configuration.FileName));

                    Get<TextBox>(d, "storageOptions", "txtDataPath").Text = moved;
                    Get<Button>(d, "btnOK").PerformClick();
                });
                Assert.Equal(moved, Configuration.Load().DataPath);
            }
            finally
            {
                // Deletes the temp folder, including its moved subfolder, even when an assertion
                // fails.
                Directory.Delete(backup, true);
            }
        }

        [Fact]
        public void Logging_SavesLevelAndFile_CancelKeepsThem()
        {
            var logFile = Path.Combine(Path.GetTempPath(), "options-test.log");
            Show(Page.Logging, d =>
            {
                // Index 2 of the level list is expected to map to Warning, as the saved value
                // checked below shows.
                Get<ComboBox>(d, "loggingOptions", "cmbLogLevel").SelectedIndex = 2;
                Assert.True(Get<Button>(d, "btnApply").Enabled);
                Get<TextBox>(d, "loggingOptions", "txtLogFile").Text = logFile;
                Get<Button>(d, "btnOK").PerformClick();
            });
            var saved = Configuration.Load();
            Assert.Equal(LoggingLevel.Warning, saved.LoggingLevel);
            Assert.Equal(logFile, saved.LogFile);
            // OK put the saved level and file into effect.
            var marker = Guid.NewGuid().ToString();
            // Finding this warning in the chosen file shows that OK put the new level and file
            // into effect in the running logger, and did not only save them.
            global::PrivaLix.ConsoleOffice.Logger.Warning(marker);
            Assert.Contains(marker, StartTests.ReadLog(logFile));

            // Second opening: the saved values load into the controls, and Cancel drops the edits
            // made then, both in the file and in the live configuration.
            var result = Show(Page.Logging, d =>
            {
                Assert.Equal(LoggingLevel.Warning, Get<ComboBox>(d, "loggingOptions", "cmbLogLevel").SelectedValue);
                Assert.Equal(logFile, Get<TextBox>(d, "loggingOptions", "txtLogFile").Text);
                Get<ComboBox>(d, "loggingOptions", "cmbLogLevel").SelectedIndex = 0;
                Get<TextBox>(d, "loggingOptions", "txtLogFile").Text = "other.log";
                Get<Button>(d, "btnCancel").PerformClick();
            });
            Assert.Equal(DialogResult.Cancel, result);
            Assert.Equal(LoggingLevel.Warning, Configuration.Load().LoggingLevel);
            Assert.Equal(logFile, Globals.Instance.Configuration.LogFile);
        }

        [Fact]
        public void Archiving_RefusesAnEmptyHeaderTextAndSavesTheRules()
        {
            Show(Page.Archiving, d =>
            {
                // The floating sent-date choice, 3 and separator index 2, is checked below as a
                // saved DatePeriodNum of 3 and a DatePeriodType of Mouths, so index 2 stands for
                // that enum value.
                Get<CheckBox>(d, "archivingOptions", "chkEnableArchiving").Checked = true;
                Get<CheckBox>(d, "archivingOptions", "chkDateRuleEnabled").Checked = true;
                Get<RadioButton>(d, "archivingOptions", "rdbFloatingSentDate").Checked = true;
                Assert.False(Get<RadioButton>(d, "archivingOptions", "rdbConcreteSentDate").Checked);
                Get<NumericUpDown>(d, "archivingOptions", "nupdFloatingSentDays").Value = 3;
                Get<ComboBox>(d, "archivingOptions", "cbFloatingSentDateSeparateParams").SelectedIndex = 2;
                Get<CheckBox>(d, "archivingOptions", "chkFromContains").Checked = true;

                // From-contains is ticked with no text, so OK shows the message and DialogResult
                // stays None, which keeps the dialog open.
                Assert.Equal("Specify the text the sender must contain.", MessageShownBy(() => Get<Button>(d, "btnOK").PerformClick()));
                Assert.Equal(DialogResult.None, d.DialogResult);

                Get<TextBox>(d, "archivingOptions", "tbFromContains").Text = "boss";
                Get<Button>(d, "btnOK").PerformClick();
            });

            var archiving = Configuration.Load().ArchivingInformation;
            Assert.True(archiving.EnableArchiving);
            // Although the date rule checkbox was ticked, the floating choice is saved as an
            // enabled ComputedDateRule and the DateRule stays disabled.
            Assert.False(archiving.Rules.OfType<DateRule>().Single().Enabled);
            var computed = archiving.Rules.OfType<ComputedDateRule>().Single();
            Assert.True(computed.Enabled);
            Assert.Equal((int)ComputedDateRule.CalculatingDateParam.Mouths, computed.DatePeriodType);
            Assert.Equal(3, computed.DatePeriodNum);
            var header = archiving.Rules.OfType<HeaderSubstringRule>().Single();
            Assert.True(header.FromEnabled);
            Assert.Equal("boss", header.FromContains);

            Show(Page.Archiving, d =>
            {
                Assert.True(Get<RadioButton>(d, "archivingOptions", "rdbFloatingSentDate").Checked);
                Assert.Equal(2, Get<ComboBox>(d, "archivingOptions", "cbFloatingSentDateSeparateParams").SelectedIndex);
                Assert.Equal(3, Get<NumericUpDown>(d, "archivingOptions", "nupdFloatingSentDays").Value);
                // After reloading, only the header field that was turned on has its text box
                // enabled.
                Assert.True(Get<TextBox>(d, "archivingOptions", "tbFromContains").Enabled);
                Assert.False(Get<TextBox>(d, "archivingOptions", "tbToContains").Enabled);
            });
        }

        [Fact]
        public void TabControl_TracksTheTabUnderTheMouse()
        {
            Show(Page.Account, d =>
            {
                var tabs = Get<TabControl>(d, "tabControl");
                // A point 2 px inside the second tab's rectangle should set hotTabIndex to 1. A
                // point near the control's bottom-left corner, below the tab strip, should reset
                // it to -1.
                var second = tabs.GetTabRect(1);
                // OnMouseMove is not public, so it is called through reflection with a made-up
                // mouse event.
                Invoke(tabs, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, second.X + 2, second.Y + 2, 0));
                Assert.Equal(1, Get<int>(tabs, "hotTabIndex"));
                Invoke(tabs, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 2, tabs.Height - 2, 0));
                Assert.Equal(-1, Get<int>(tabs, "hotTabIndex"));
            });
        }

        /// <summary>
        /// Shows the dialog on the page and runs the steps once it is up; returns how it closed.
        /// </summary>
        private static DialogResult Show(Page p_page, Action<OptionsDialog> p_steps)
        {
            // ShowDialog blocks the UI thread in a modal loop, and the steps run inside that loop
            // from the Shown handler.
            return OnUiThread(() =>
            {
                Exception failure = null;
                using (var dialog = new OptionsDialog())
                {
                    dialog.SelectPage(p_page);
                    dialog.Shown += (s, e) =>
                    {
                        // The exception is stored instead of leaving the event handler, so the
                        // modal loop ends normally. After ShowDialog returns, the failure is
                        // rethrown with its original stack.
                        try { p_steps(dialog); }
                        catch (Exception ex) { failure = ex; }
                        // If the steps pressed OK or Cancel, the dialog is already closing.
                        // Otherwise Close ends ShowDialog, which then returns Cancel.
                        if (dialog.DialogResult == DialogResult.None)
                            dialog.Close();
                    };
                    var result = dialog.ShowDialog();
                    if (failure != null)
                        ExceptionDispatchInfo.Capture(failure).Throw();
                    return result;
                }
            });
        }

        /// <summary>
        /// Runs the action, closes the message box it shows and returns its text.
        /// </summary>
        internal static string MessageShownBy(Action p_action)
        {
            // The action blocks inside the message box's own modal loop, so the box is found by a
            // timer that ticks every 50 ms inside that loop.
            return OnUiThread(() =>
            {
                string text = null;
                var timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    // The box is recognised by its form type name. Its text is read from the
                    // private msgbox_text field, which Field finds by searching up the base types.
                    var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                    if (box == null)
                        return;
                    timer.Stop();
                    text = (string)Field(box.GetType(), "msgbox_text").GetValue(box);
                    box.Close();
                };
                timer.Start();
                p_action();
                // If the action showed no box, text stays null and the caller's assertion fails.
                timer.Dispose();
                return text;
            });
        }

        /// <summary>
        /// Under Mono, WinForms hands the continuations of awaits to the thread that first used it, so the
        /// tests show all their windows on this one thread.
        /// </summary>
        private static readonly BlockingCollection<Action> UiWork = new BlockingCollection<Action>();
        private static readonly Thread UiThread = StartUiThread();

        private static Thread StartUiThread()
        {
            // The thread runs queued work for the whole test run. As a background thread it does
            // not keep the process alive, and the STA apartment is what WinForms dialogs expect.
            var thread = new Thread(() => { foreach (var work in UiWork.GetConsumingEnumerable()) work(); }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return thread;
        }

        private static T OnUiThread<T>(Func<T> p_work)
        {
            // Nested calls, such as MessageShownBy from inside Show's steps, already run on the UI
            // thread and must run directly. Queueing them would deadlock, because that thread is
            // busy with the caller.
            if (Thread.CurrentThread == UiThread)
                return p_work();
            var result = default(T);
            ExceptionDispatchInfo failure = null;
            using (var done = new ManualResetEventSlim())
            {
                UiWork.Add(() =>
                {
                    try { result = p_work(); }
                    catch (Exception ex) { failure = ExceptionDispatchInfo.Capture(ex); }
                    finally { done.Set(); }
                });
                // Returns only when the work item has ended, whether or not it succeeded, because
                // the finally block always sets the event.
                done.Wait();
            }
            // Rethrows the failure on the test thread, keeping its original stack trace.
            failure?.Throw();
            return result;
        }

        private static void Pump()
        {
            // Processes pending window messages so that queued callbacks and timers run, then
            // waits 20 ms.
            Application.DoEvents();
            Thread.Sleep(20);
        }

        /// <summary>
        /// Follows a chain of field names, each read from the previous value. For example, dialog
        /// then accountOptions then btnSignIn reaches the button inside the account page. A null
        /// value partway along throws.
        /// </summary>
        private static T Get<T>(object p_owner, params string[] p_path)
        {
            var value = p_owner;
            foreach (var name in p_path)
                value = Field(value.GetType(), name).GetValue(value);
            return (T)value;
        }

        private static void Invoke(object p_owner, string p_method, object p_argument)
        {
            p_owner.GetType().GetMethod(p_method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(p_owner, new[] { p_argument });
        }

        private static FieldInfo Field(Type p_type, string p_name)
        {
            // GetField does not return private fields declared on a base class, so each base type
            // is searched in turn.
            for (var type = p_type; type != null; type = type.BaseType)
            {
                var field = type.GetField(p_name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                    return field;
            }
            // Throws, naming the starting type, when no class in the chain declares the field.
            throw new MissingFieldException(p_type.Name, p_name);
        }
    }
}
