using System.ComponentModel;
using System.IO;
using System.Net;
using PrivaLix.ConsoleOffice.Properties;

namespace PrivaLix.ConsoleOffice.Dialogs
{
    /// <summary>
    /// CheckUpdates' download work, kept out of the window class: fetches the setup from the
    /// update server (uriSetupFile filled with the UpdateServer setting) to setupPath.
    /// </summary>
    internal static class SetupDownload
    {
        /// <summary>
        /// Reports the percentage done after each block, or -1 when the server sends no length.
        /// A pending cancel stops before the next block and marks the work cancelled.
        /// </summary>
        internal static void Run(BackgroundWorker worker, DoWorkEventArgs e, string setupPath)
        {
            var request = WebRequest.Create(string.Format(Resources.uriSetupFile, Settings.Default.UpdateServer));
            using (var response = request.GetResponse())
            using (var source = response.GetResponseStream())
            using (var target = File.Create(setupPath))
            {
                var buffer = new byte[81920];
                long done = 0;
                int read;
                while (!worker.CancellationPending && (read = source.Read(buffer, 0, buffer.Length)) > 0)
                {
                    target.Write(buffer, 0, read);
                    done += read;
                    worker.ReportProgress(response.ContentLength > 0 ? (int) (done * 100 / response.ContentLength) : -1);
                }
                e.Cancel = worker.CancellationPending;
            }
        }
    }
}
