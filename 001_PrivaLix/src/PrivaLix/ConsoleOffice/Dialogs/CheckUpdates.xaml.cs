/*
 * Shows an update prompt whose description and buttons appear only after a two-second timer tick.
 * Pressing Yes starts a BackgroundWorker, which passes itself, its event args and setupPath to
 * SetupDownload.Run and feeds reported progress into the progress bar. On success the setup file
 * is started and the owner window is closed. On cancellation the close button is enabled and a
 * message is shown, and on error only the message is shown. ownerClosed is shared by every close
 * path and Window_Closed, so the owner is shown again only if the dialog did not close it.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.ComponentModel;
using System.Windows.Threading;

namespace PrivaLix.ConsoleOffice.Dialogs
{
    /// <summary>
    /// Interaction logic for CheckUpdates.xaml
    /// </summary>
    public partial class CheckUpdates : Window
    {
        /// <summary>
        /// This is a one-shot delay: its first tick stops it and reveals the panels and buttons
        /// hidden in the constructor.
        /// </summary>
        DispatcherTimer       dpTimer;
        BackgroundWorker      bw;
        string                setupPath;
        bool                  ownerClosed;
        /// <summary>
        /// The window is stored as Owner and must not be null, since the completion handler,
        /// btnClose_Click and Window_Closed all call it; setupFile is passed to the download and
        /// later started as a process.
        /// </summary>
        public                CheckUpdates(Window _window, bool isOutOfDate, string setupFile)
        {
            InitializeComponent();

            // These are hidden rather than collapsed, so the layout keeps their space while the
            // timer runs.
            DescriptionPanel.Visibility             = Visibility.Hidden;
            ButtonsPanel.Visibility                 = Visibility.Hidden;
            btnClose.IsEnabled                      = false;
            btnYes.IsEnabled                        = false;
            rtbDescriptions.IsReadOnly              = true;

            setupPath     = setupFile;
            Owner         = _window;
            bw            = new BackgroundWorker();
            // This is needed for ReportProgress calls from the worker to raise ProgressChanged;
            // without it ReportProgress throws InvalidOperationException.
            bw.WorkerReportsProgress = true;
            bw.DoWork             += Bw_DoWork;
            bw.RunWorkerCompleted += Bw_RunWorkerCompleted;
            bw.ProgressChanged    += Bw_ProgressChanged;

            dpTimer               = new DispatcherTimer();
            dpTimer.Tick          += DpTimer_Tick;
            dpTimer.Interval      = TimeSpan.FromSeconds(2);
            dpTimer.Start();

        }

        private void DpTimer_Tick(object sender, EventArgs e)
        {
            dpTimer.Stop();
            DescriptionPanel.Visibility             = Visibility.Visible;
            ButtonsPanel.Visibility                 = Visibility.Visible;
            btnClose.IsEnabled                      = true;
            btnYes.IsEnabled                        = true;
        }

        private void Bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Negative percentages are ignored, so the bar keeps its last value.
            if (e.ProgressPercentage >= 0)
            {
                Console.WriteLine($"{e.ProgressPercentage}");
                pbDownload.Value = e.ProgressPercentage;
            }
        }

        void Bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                Console.WriteLine($"Bw_RunWorkerCompleted 1 {e.Error}");
                MessageBox.Show(e.Error.Message);
                return;
            }

            // This is reached only when the worker ended without an exception.
            switch (e.Cancelled)
            {
                case true:
                    Console.WriteLine($"Bw_RunWorkerCompleted 2");
                    btnClose.IsEnabled      = true;
                    
                    MessageBox.Show("Действие прервано!");
                    break;
                case false:
                    // Starts the setup and then closes the owner; ownerClosed is set first because
                    // closing the owner also closes this owned dialog, and Window_Closed must not
                    // show the owner again.
                    Process.Start(setupPath);
                    Console.WriteLine($"Bw_RunWorkerCompleted 3 {setupPath}");
                    ownerClosed = true;
                    Owner.Close();
                    break;
            }
        }

        void Bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // This runs on the worker thread; an exception here arrives in Bw_RunWorkerCompleted
            // as e.Error.
            SetupDownload.Run(bw, e, setupPath);
        }

        /// <summary>
        /// The timer is stopped in case the dialog closes before its first tick; the owner is shown
        /// again unless the dialog closed it.
        /// </summary>
        private void Window_Closed(object sender, System.EventArgs e)
        {
            dpTimer.Stop();
            if (!ownerClosed)
                Owner.Show();
        }

        /// <summary>
        /// Closes the owner before this dialog; Window_Closed then leaves the closed owner alone.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Console.WriteLine("btnClose_Click");
            ownerClosed = true;
            Owner.Close();
            this.Close();
        }

        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            // Yes is disabled so that a second RunWorkerAsync cannot be called while the worker is
            // busy, which would throw InvalidOperationException.
            bw.RunWorkerAsync();
            btnYes.IsEnabled    = false;
        }


    }
}
