/*
 * Runs the application's startup and shutdown. Startup sets up logging from the shared
 * configuration, refuses to run if another instance holds the mutex, hooks domain-wide exception
 * logging, and then runs an update check whose result decides whether the application keeps
 * running. CheckUpdates returns true only when CheckForUpdate returns false, when a newly created
 * repository is just marked as updated, or when the user accepts the upgrade and the progress
 * dialog ends with OK. Every other outcome, including an exception, shuts the application down.
 */
namespace SelroNix.GoogleApps.GMailBackup.ConsoleWPF
{
    using System;
    using System.Reflection;
    using System.Windows;
    using SelroNix.GoogleApps.GMailBackup.Console.Dialogs;
    using SelroNix.GoogleApps.GMailBackup.MainLogic;
    using SelroNix.GoogleApps.GMailBackup.MainLogic.Configurations;
    using ConsoleResources = SelroNix.GoogleApps.GMailBackup.ConsoleWPF.Properties.Resources;

    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    [Obfuscation]
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // The cast requires LoggingParams to be a Log4NetConfiguration, and it runs before any
            // logger exists.
            var loggingParams = (Log4NetConfiguration) Commons.GetConfiguration().LoggingParams;

            Loggers.InitializeLoggers(loggingParams);

            // The mutex is checked after logging is set up so the refusal can be logged. The
            // return stops the rest of startup once Shutdown has been requested.
            if (!Commons.TryLockMutex())
            {
                LogicLogger.Log("Another program instance is already running. Aborting.");
                var msg = "Another program instance is already running. Aborting.";
                var caption = ConsoleResources.ProductName;
                MessageBox.Show(msg, caption, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                this.Shutdown();
                return;
            }

            // The handler is attached only after this instance holds the mutex.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            LogicLogger.Log("Program started. v{0}", Configuration.ApplicationVersion);

            Commons.OpenUrl("http://vendor.example/"); //Preparing the browser

            if (!CheckUpdates())
            {
                this.Shutdown();
            }
        }

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject need not be an Exception, so other objects are logged through the
            // format string instead.
            if (e.ExceptionObject is Exception)
            {
                LogicLogger.Log("Domain UnhandledException", (Exception) e.ExceptionObject);
            }
            else
            {
                LogicLogger.Log("Domain UnhandledException: {0}", e.ExceptionObject);
            }
        }

        private static bool CheckUpdates()
        {
            // This starts as false, so a caught exception or a declined upgrade both make the
            // caller shut down.
            var resuming = false;

            try
            {
                var manager = new UpdateManager(Commons.GetConfiguration());

                resuming = !manager.CheckForUpdate();

                if (!resuming)
                {
                    var configuration = Commons.GetConfiguration();
                    var deConfig = configuration.DataEngineConfiguration;

                    // A new repository needs no upgrade. It is marked as updated, and the cleared
                    // flag is saved so later starts take the prompt path.
                    if (deConfig.RepositoryIsNewlyCreated)
                    {
                        manager.MarkDatabaseAsUpdated();
                        deConfig.RepositoryIsNewlyCreated = false;
                        Commons.GetConfiguration().Save();

                        resuming = true;
                    }
                    else
                    {
                        var msg = ConsoleResources.strUpgradeRepositoryMessage;
                        var caption = string.Format(ConsoleResources.strUpgradeRepositoryCaption, ConsoleResources.ProductName);

                        var result = System.Windows.Forms.MessageBox.Show(
                            msg, caption,
                            System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Asterisk,
                            System.Windows.Forms.MessageBoxDefaultButton.Button1);

                        // Cancel leaves resuming false.
                        if (result == System.Windows.Forms.DialogResult.OK)
                        {
                            var form = new ProgressForm(manager);
                            var formResult = form.ShowDialog();
                            // Any dialog result other than OK counts as a failed upgrade.
                            resuming = formResult == System.Windows.Forms.DialogResult.OK;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogicLogger.Log("Check for update error.", e);
                MessageBox.Show(e.Message, ConsoleResources.ProductName, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return resuming;
        }

        private void Application_Exit(object sender, ExitEventArgs e)
        {
            // Only logs the stop.
            LogicLogger.Log("WPF: Program stopped");
        }
    }
}
