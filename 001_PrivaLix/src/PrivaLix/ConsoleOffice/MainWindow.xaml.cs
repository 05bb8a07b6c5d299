using System.IO;
using System.Windows;
using PrivaLix.Base;
using PrivaLix.ConsoleOffice.Dialogs;
using PrivaLix.LocalStorageEngine;

namespace PrivaLix.ConsoleOffice
{
    /// <summary>
    /// The window App shows at startup.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            usageHistory.DisplayHistory(Localstorage.Database.GetUsageHistory());
        }

        private void mnuAbout_Click(object sender, RoutedEventArgs e)
        {
            About.ShowForm(this);
        }

        /// <summary>
        /// The backed-up messages; the usage history shows the backups made from there when it closes.
        /// </summary>
        private async void mnuMessages_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new MessagesDialog(this) { Owner = this, IsLoading = true };
            dialog.Closed += (s, a) => usageHistory.DisplayHistory(Localstorage.Database.GetUsageHistory());
            dialog.Show();
            await dialog.FillLabelComboBox();
            dialog.IsLoading = false;
        }

        private void mnuOptions_Click(object sender, RoutedEventArgs e)
        {
            using (var dialog = new OptionsDialog())
                dialog.ShowDialog();
        }

        /// <summary>
        /// The setup is downloaded into the program's temp folder.
        /// </summary>
        private void mnuCheckUpdates_Click(object sender, RoutedEventArgs e)
        {
            new CheckUpdates(this, false, Path.Combine(AdminObject.Folders.TempPath, "setup.exe")).ShowDialog();
        }
    }
}
