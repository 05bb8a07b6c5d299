using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using MimeKit;
using PrivaLix.Base.DataEngine;
using PrivaLix.Base.DataItems;
using PrivaLix.Base.Interfaces;
using PrivaLix.DataItems;
using MimeKitMessage = MimeKit.MimeMessage;

namespace PrivaLix.Base.Helpers
{
    /// <summary>
    /// A mail message read with MimeKit, with the folder and UID it was fetched from.
    /// </summary>
    public class MimeMessage : IMailMessage
    {
        private MimeKitMessage m_message;
        private List<IAttachment> m_attachments;
        private readonly DateTimeOffset? m_received;

        /// <summary>
        /// An empty message, to be filled by Load.
        /// </summary>
        public MimeMessage() : this(new MimeKitMessage())
        {
        }

        /// <summary>
        /// p_received is the server's arrival date (IMAP INTERNALDATE); without it Received is the Date header.
        /// </summary>
        public MimeMessage(MimeKitMessage p_message, string p_parentFolderId = null, long? p_uniqueId = null, DateTimeOffset? p_received = null)
        {
            ParentFolderId = p_parentFolderId;
            UniqueId = p_uniqueId;
            m_received = p_received;
            SetMessage(p_message);
        }

        private void SetMessage(MimeKitMessage p_message)
        {
            m_message = p_message;
            m_attachments = p_message.Attachments.Select(a => (IAttachment)new MailAttachment(a, this)).ToList();
            Size = MessageBytes.LongLength;
        }

        public string FileName { get; set; }

        /// <summary>
        /// The IMAP UID, as IFolder.GetMessage and DeleteMessages take it.
        /// </summary>
        public string Id => UniqueId?.ToString();

        /// <summary>
        /// Folder and UID: unique within the account.
        /// </summary>
        public string ExtendedId => $"{ParentFolderId}/{Id}";

        public string MessageId => m_message.MessageId;

        public string MessageExtendedId => new MessageSummaryInfo(MessageId, Date, UniqueId).MessageExtendedId;

        public string Bcc => m_message.Bcc.ToString();
        public string Cc => m_message.Cc.ToString();
        public string From => m_message.From.ToString();
        public string Subject => m_message.Subject;
        public string To => m_message.To.ToString();

        public string ParentFolderId { get; }

        public DateTimeOffset Date => m_message.Date;
        public DateTimeOffset Sent => m_message.Date;
        public DateTimeOffset Received => m_received ?? m_message.Date;

        public string Sender => m_message.Sender?.ToString() ?? From;

        public string ReplyTo => m_message.ReplyTo.ToString();

        public long Size { get; set; }

        public long? UniqueId { get; set; }

        public byte[] MessageBytes
        {
            get
            {
                using (var stream = new MemoryStream())
                {
                    WriteTo(stream);
                    return stream.ToArray();
                }
            }
        }

        public bool IsArchived { get; set; }

        public DateTimeOffset? ArchivingDate { get; set; }

        public bool IsAttachmentsPresent => m_attachments.Count > 0;

        public IEnumerable<IAttachment> Attachments
        {
            get { return m_attachments; }
            set { m_attachments = value.ToList(); }
        }

        public List<string> Headers => m_message.Headers.Select(h => h.ToString()).ToList();

        public string DumpHeaders => string.Join(Environment.NewLine, Headers);

        /// <summary>
        /// The HTML body, or the text body as preformatted HTML.
        /// </summary>
        public string HtmlMessage => m_message.HtmlBody ?? $"<pre>{WebUtility.HtmlEncode(m_message.TextBody)}</pre>";

        public CompressionAlgorithm CompressionAlgorithm { get; set; }

        /// <summary>
        /// Adds a MailAttachment's part to the message, under a multipart/mixed body.
        /// </summary>
        public Task<IAttachment> AddAttachment(IAttachment attachment)
        {
            if (!(m_message.Body is Multipart mixed && mixed.ContentType.MediaSubtype == "mixed"))
            {
                mixed = new Multipart("mixed");
                if (m_message.Body != null) mixed.Add(m_message.Body);
                m_message.Body = mixed;
            }
            mixed.Add(((MailAttachment)attachment).Entity);
            attachment.Message = this;
            m_attachments.Add(attachment);
            return Task.FromResult(attachment);
        }

        /// <summary>
        /// The attachment's file beside the message's file (FileName), written there when it is not yet.
        /// </summary>
        public FileWrapper GetFile(IAttachment attachment)
        {
            var path = Path.Combine(Path.GetDirectoryName(FileName), attachment.StorageName ?? attachment.OriginalFileName);
            if (!File.Exists(path)) File.WriteAllBytes(path, attachment.ContentBytes);
            return new FileWrapper(path);
        }

        /// <summary>
        /// Writes the attachment to a new file in the program's temp folder.
        /// </summary>
        public TemporaryFileWrapper Unload(IAttachment attachment)
        {
            Directory.CreateDirectory(AdminObject.Folders.TempPath);
            var path = Path.Combine(AdminObject.Folders.TempPath, Guid.NewGuid().ToString("N") + Path.GetExtension(attachment.OriginalFileName));
            File.WriteAllBytes(path, attachment.ContentBytes);
            return new TemporaryFileWrapper(path);
        }

        /// <summary>
        /// The attachment of message whose Content-ID or file name is id.
        /// </summary>
        public IAttachment GetAttachment(string id, IMailMessage message)
        {
            return message.Attachments.FirstOrDefault(a => a.ContentId == id || a.StorageName == id || a.OriginalFileName == id);
        }

        public Task AddToFolderAsync(IFolder folder, CancellationToken token = default(CancellationToken))
        {
            return folder.AddMessageAsync(this, token);
        }

        /// <summary>
        /// True when the subject, addresses or text hold key, in any case.
        /// </summary>
        public bool IsMailContains(string key)
        {
            return new[] { Subject, From, To, Cc, m_message.TextBody }.Any(t => t != null && t.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        public void Save(Stream stream) => WriteTo(stream);
        public Task SaveAsync(Stream stream) => WriteToAsync(stream);

        public void WriteTo(Stream stream) => m_message.WriteTo(stream);

        public Task WriteToAsync(Stream stream) => m_message.WriteToAsync(stream);

        /// <summary>
        /// Reads the message (.eml) from the stream into this one.
        /// </summary>
        public IMailMessage Load(Stream stream)
        {
            SetMessage(MimeKitMessage.Load(stream));
            return this;
        }

        public async Task<IMailMessage> LoadAsync(Stream stream)
        {
            SetMessage(await MimeKitMessage.LoadAsync(stream));
            return this;
        }

        public string GetEmailRaw() => m_message.ToString();

        public override string ToString() => $"{ExtendedId} {Subject}";
    }
}
