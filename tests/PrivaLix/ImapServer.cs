using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MailKit;
using MailKit.Net.Imap;
using MimeKit;
using PrivaLix.ConsoleOffice.Properties;

namespace Tests.PrivaLix
{
    /// <summary>
    /// The stand-in IMAP server (stubs/Dovecot) on a free port with a maildir of its own, holding
    /// INBOX (a text message and one with an attachment), Work (one message) and Projects.2025 (one message;
    /// its parent Projects is listed as \Noselect, as Gmail's [Gmail]); the ImapServer
    /// setting points at it. Disposing stops it and its children by its process group.
    /// </summary>
    public sealed class ImapServer : IDisposable
    {
        public const string Address = "backup.test@gmail.com";
        public const string AttachmentName = "report.pdf";
        public static readonly byte[] AttachmentBytes = { 37, 80, 68, 70, 0, 1, 2, 255 };

        private readonly string _root = Path.Combine(Path.GetTempPath(), "imap-" + Guid.NewGuid().ToString("N"));
        private readonly int _pid;

        public ImapServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint) probe.LocalEndpoint).Port;
            probe.Stop();

            // A maildir folder whose parent has none: the server lists Projects as \Noselect (MailKit creates no such folder).
            foreach (var part in new[] { "cur", "new", "tmp" })
                Directory.CreateDirectory(Path.Combine(_root, "mail", Address, ".Projects.2025", part));
            var script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Dovecot", "start.sh");
            var start = Process.Start(new ProcessStartInfo("bash", $"\"{script}\" {Port} \"{_root}/mail\" \"{_root}/run\"") { UseShellExecute = false, RedirectStandardOutput = true });
            _pid = int.Parse(start.StandardOutput.ReadLine());
            start.WaitForExit();
            Settings.Default["ImapServer"] = Uri.ToString();

            AddMessage("INBOX", Message("Welcome", "Hello from the stand-in server."));
            var report = Message("Monthly report", "The report is attached.");
            var body = new BodyBuilder { TextBody = "The report is attached." };
            body.Attachments.Add(AttachmentName, AttachmentBytes);
            report.Body = body.ToMessageBody();
            AddMessage("INBOX", report);
            AddMessage("Work", Message("Meeting", "Tomorrow at ten."));
            AddMessage("Projects.2025", Message("Plan", "The plan for the year."));
        }

        public int Port { get; }

        public Uri Uri => new Uri($"imap://127.0.0.1:{Port}");

        public static MimeMessage Message(string subject, string text)
        {
            var message = new MimeMessage { Subject = subject, Body = new TextPart("plain") { Text = text } };
            message.From.Add(new MailboxAddress("Sender", "sender@example.com"));
            message.To.Add(new MailboxAddress("", Address));
            message.MessageId = MimeKit.Utils.MimeUtils.GenerateMessageId();
            return message;
        }

        /// <summary>
        /// Appends the message to the folder (created when missing) and returns its UID.
        /// </summary>
        public uint AddMessage(string folder, MimeMessage message)
        {
            using (var client = new ImapClient())
            {
                for (var tries = 0; ; tries++)
                {
                    try { client.Connect("127.0.0.1", Port); break; }
                    catch (SocketException) when (tries < 50) { Thread.Sleep(100); }
                }
                client.Authenticate(Address, "");
                var target = folder == "INBOX" ? client.Inbox : OpenOrCreate(client, folder);
                var uid = target.Append(message).Value.Id;
                client.Disconnect(true);
                return uid;
            }
        }

        private static IMailFolder OpenOrCreate(ImapClient client, string folder)
        {
            try { return client.GetFolder(folder); }
            catch (FolderNotFoundException) { return client.GetFolder(client.PersonalNamespaces[0]).Create(folder, true); }
        }

        public void Dispose()
        {
            if (!Directory.Exists(_root)) return;
            // The whole process group, imap-login too: the setup's running-program check sees that name.
            Process.Start("bash", $"-c \"kill -- -{_pid}; while pgrep -g {_pid} >/dev/null; do sleep 0.05; done\"").WaitForExit();
            Directory.Delete(_root, true);
        }
    }
}
