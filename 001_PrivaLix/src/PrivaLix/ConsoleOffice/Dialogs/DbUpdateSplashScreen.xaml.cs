/*
 * Runs a queue of updates from an Updater on a BackgroundWorker while a bar, a label and the
 * taskbar entry show progress. For each update with a check query that returns no rows, the local
 * database creation command runs first, and then the update goes to SetupUpdater.Execute. The user
 * cannot close the window while the worker runs, because the Closing handler cancels the close
 * until updatesCompleted is set. On completion the flag is set, the window closes, and any error
 * is shown and logged. A 200 ms timer copies the bar's value to the taskbar.
 */
using System;
using System.Collections.Generic;
using System.Windows.Shell;
using System.ComponentModel;
using PrivaLix.LocalStorageEngine;
using PrivaLix.ConsoleOffice.Properties;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;

namespace PrivaLix.ConsoleOffice.Dialogs
{
    /// <summary>
    /// Interaction logic for DbUpdateSplashScreen.xaml
    /// </summary>
    public partial class DbUpdateSplashScreen : Window
    {
        /// <summary>
        /// This is a copy of the updater's list, and only the worker thread drains it.
        /// </summary>
        private                 Queue<Update> updates;
        private readonly        System.Windows.Forms.Timer _taskbarTimer;
        private                 BackgroundWorker BW;
        private                 bool updatesCompleted;

        public DbUpdateSplashScreen(Updater _updater)
        {
            InitializeComponent();

            SetTopUpdates(new Queue<Update>(_updater.Updates));

            #region BackgroundWorker(doUpdates)

            BW = new BackgroundWorker
            {
                WorkerReportsProgress = true
            };

            BW.DoWork                += DoWorkDoUpdates;
            BW.RunWorkerCompleted    += BackgroundWorkerRunComplited;
            BW.RunWorkerAsync();
            #endregion

            taskbarItemInfo.ProgressState = TaskbarItemProgressState.Normal;

            _taskbarTimer            =  new System.Windows.Forms.Timer{ Enabled = true, Interval = 200 };
            _taskbarTimer.Tick       += TaskbarTimerTick;



            Closing += DbUpdateSplashScreenClosing;
        }

        private void SetTopUpdates(Queue<Update> topUpdates )
        {
            updates          = new Queue<Update>(topUpdates);
            taskbarItemInfo.ProgressState = TaskbarItemProgressState.Indeterminate;
        }

        private void  BackgroundWorkerRunComplited(object _sender, RunWorkerCompletedEventArgs _e)
        {
            // The flag is set before Close so that DbUpdateSplashScreenClosing lets this close
            // through instead of cancelling it.
            updatesCompleted = true;
            Close();
            // A failed update is shown and logged as any other error; the next start runs it again.
            if (_e.Error != null)
            {
                MessageBox.Show(_e.Error.Message, "Privalix", MessageBoxButton.OK, MessageBoxImage.Error);
                Logger.Error(_e.Error);
            }
        }


        private void DoWorkDoUpdates(object _sender, DoWorkEventArgs _e)
        {
            int done = 0;
            while (updates.Count > 0)
            {
                Update update = updates.Dequeue();

                // Invoke blocks the worker until the UI thread has applied the progress values.
                this.Dispatcher.Invoke(() =>
                {
                    // The dequeued update still counts as left, so with 3 queued updates the first
                    // call shows 0/3 at 0% and the second shows 1/3 at 33.3%.
                    RenewProgress(done, updates.Count + 1);
                });

                // If the check query returns no rows, the local database creation command is
                // run. An exception from this step ends the worker before the update runs.
                if (!string.IsNullOrEmpty(update.SQLCmd))
                    if (Localstorage.Database.Query(update.SQLCmd).Rows.Count == 0)
                        Localstorage.Database.Execute(Strings.SQLCmdCreateLocalDB());

                SetupUpdater.Execute(update);

                done++;
            }
        }

        private void RenewProgress(int done, int left)
        {
            int total    = done + left;
            // The zero check guards the division when total is zero.
            double value = total == 0 ? 0 : done * 100.0 / total;

            progressBar.Value             = value;
            lbProgress.Content            = $"{done}/{total}";
            // Taskbar progress runs from 0 to 1, so the percentage is divided by 100.
            taskbarItemInfo.ProgressValue = value / 100.0;
        }

        private void TaskbarTimerTick(object sender, EventArgs e)
        {
            Dispatcher.Invoke(delegate
            {
                // This overwrites the value set in RenewProgress with the bar's Value over its
                // Maximum, and a zero Maximum gives 0.
                taskbarItemInfo.ProgressValue = progressBar.Maximum > 0 ? progressBar.Value / progressBar.Maximum : 0;
            });
        }

        private void DbUpdateSplashScreenClosing(object sender, CancelEventArgs e)
        {
            if (!updatesCompleted)
            {
                // Cancelling keeps the window open while updates run, for example when the user
                // presses Alt+F4.
                e.Cancel = true;
                return;
            }

            // The timer is stopped only here, once the close is allowed.
            _taskbarTimer.Stop();
        }
    }
}
