using System.Windows;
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
    }
}
