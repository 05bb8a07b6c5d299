using System.Windows;
using PrivaLix.ConsoleOffice.Dialogs;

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
        }

        private void mnuAbout_Click(object sender, RoutedEventArgs e)
        {
            About.ShowForm(this);
        }
    }
}
