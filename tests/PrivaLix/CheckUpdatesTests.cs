/*
 * Tests SetupDownload.Run against a one-shot HTTP server on the loopback address. ServeSetup picks
 * a free port, points the UpdateServer setting at it and answers a single request with the known
 * setup bytes; Download runs the worker code directly on the test thread and records each progress
 * report. One test checks that the saved file matches and progress ends at 100; the other cancels
 * first and expects the work marked cancelled and the file left empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using PrivaLix.ConsoleOffice.Dialogs;
using PrivaLix.ConsoleOffice.Properties;
using Xunit;

namespace Tests.PrivaLix
{
    /// <summary>
    /// CheckUpdates' worker downloads the setup from an update server on this machine.
    /// </summary>
    public class CheckUpdatesTests : IDisposable
    {
        /// <summary>
        /// 200000 bytes whose values cycle through 0 to 255, so a match of the saved file checks
        /// every byte.
        /// </summary>
        private readonly byte[] _setup = Enumerable.Range(0, 200000).Select(i => (byte) i).ToArray();
        /// <summary>
        /// GetTempFileName creates the file empty, which is what the cancelled download must leave
        /// it as.
        /// </summary>
        private readonly string _setupPath = Path.GetTempFileName();
        private readonly List<int> _progress = new List<int>();
        /// <summary>
        /// Cancellation must be supported or CancelAsync throws.
        /// </summary>
        private readonly BackgroundWorker _worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };

        public void Dispose() => File.Delete(_setupPath);

        private Task ServeSetup()
        {
            var port = FreePort();
            Settings.Default["UpdateServer"] = $"http://127.0.0.1:{port}";
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            // The server answers one request and then stops; awaiting the returned task holds the
            // test until that answer has been sent.
            return Task.Run(() =>
            {
                var context = listener.GetContext();
                // Any path other than /setup.exe gets a 404, though the same bytes are still
                // written as its body.
                if (context.Request.Url.AbsolutePath != "/setup.exe")
                    context.Response.StatusCode = 404;
                else
                    context.Response.ContentLength64 = _setup.Length;
                context.Response.OutputStream.Write(_setup, 0, _setup.Length);
                context.Response.Close();
                listener.Stop();
            });
        }

        private static int FreePort()
        {
            // Port 0 lets the system pick a free port, which is read back and released for the
            // HttpListener.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint) probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private DoWorkEventArgs Download()
        {
            _worker.ProgressChanged += (s, e) => _progress.Add(e.ProgressPercentage);
            var args = new DoWorkEventArgs(null);
            // Run is called synchronously rather than through RunWorkerAsync, so the same args
            // object can be read afterwards for Cancel.
            SetupDownload.Run(_worker, args, _setupPath);
            return args;
        }

        [Fact]
        public async Task Download_SavesTheSetupAndReportsProgress()
        {
            var server = ServeSetup();
            var args = Download();
            await server;

            Assert.False(args.Cancel);
            Assert.Equal(_setup, File.ReadAllBytes(_setupPath));
            Assert.Equal(100, _progress.Last());
        }

        [Fact]
        public async Task Download_WhenCancelled_StopsAndMarksTheWorkCancelled()
        {
            var server = ServeSetup();
            // CancelAsync sets CancellationPending before the download starts, so the worker sees
            // the cancellation from its first check.
            _worker.CancelAsync();
            var args = Download();
            await server;

            Assert.True(args.Cancel);
            Assert.Empty(File.ReadAllBytes(_setupPath));
        }
    }
}
