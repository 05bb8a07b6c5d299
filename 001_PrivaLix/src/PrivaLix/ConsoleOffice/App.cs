using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using PrivaLix.Base;
using PrivaLix.Base.Classes;
using PrivaLix.Base.DataItems;
using PrivaLix.Base.Interfaces;
using System.Diagnostics;
using System.Windows.Controls;

using System.Windows.Shell;

namespace PrivaLix.ConsoleOffice
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public class App : System.Windows.Application
    {
        public static IFactory Factory { get; set; }

        public static string SingleUserEMail { get; set; }

        /// <summary>
        /// The running application, the one Main creates.
        /// </summary>
        public static App Instance { get; private set; }

        public App()
        {
            Instance = this;
        }

        /// <summary>
        /// Size of the backup in the configured data path; with an address, of that account's folder in it.
        /// </summary>
        public Task<StorageInfo> GetStorageInfoAsync(string p_email)
        {
            var path = Globals.Instance.Configuration.DataPath;
            if (!string.IsNullOrEmpty(p_email))
                path = Path.Combine(path, p_email);
            return Task.Run(() =>
            {
                var folder = new DirectoryInfo(path);
                return new StorageInfo { Length = folder.Exists ? folder.EnumerateFiles("*", SearchOption.AllDirectories).Sum(p_file => p_file.Length) : 0 };
            });
        }

        [STAThread]
        public static void Main()
        {
            var app = new App();
            app.InitializeComponent();
            app.Run();
        }

        void App_Startup(object sender, StartupEventArgs e)
        {

            // Runs once the application has started, before any page needs the working folders.
            Base.AdminObject.Folders.SetFolderPath();
            Globals.Instance.Configuration.ApplyLogging();

            // The splash screen creates or updates the local database and closes itself; closing
            // it must not end the program before the main window is shown.
            var updater = new LocalStorageEngine.Updater(LocalStorageEngine.Localstorage.Database);
            if (updater.IsUpdatingNeeded())
            {
                ShutdownMode = ShutdownMode.OnExplicitShutdown;
                new Dialogs.DbUpdateSplashScreen(updater).ShowDialog();
                ShutdownMode = ShutdownMode.OnLastWindowClose;
            }

            MainWindow = new MainWindow();
            MainWindow.Show();
        }

        /// <summary>
        /// Wires startup, exit and unhandled UI errors; Main must call this before Run or none of
        /// the handlers fire.
        /// </summary>
        [DebuggerNonUserCode]
        public void InitializeComponent()
        {
            this.Startup += this.App_Startup;
            this.Exit += this.CloseApp;
            this.DispatcherUnhandledException += (sender, args) =>
            {
                MessageBox.Show(args.Exception.InnerException?.InnerException?.Message??args.Exception.InnerException?.Message??args.Exception.Message,"Privalix",MessageBoxButton.OK,MessageBoxImage.Error);
                args.Handled = true;

                Logger.Error(args.Exception);
            };
        }

        /// <summary>
        /// Async void, so the exit path does not wait for ClearTemp; the message shows only when
        /// its first item is true.
        /// </summary>
        private async void CloseApp(object sender, ExitEventArgs e)
        {
            Globals.Instance.OnExit();
            var result = await AppState.ClearTemp();
            if(result.Item1)
                MessageBox.Show(result.Item2);
        }
    }
}
