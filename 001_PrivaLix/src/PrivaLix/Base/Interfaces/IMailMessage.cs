/*
 * Contract for one mail message: its ids, addresses, subject, dates, size, server UniqueId,
 * archive flags, attachments, headers and raw bytes. It saves, writes and loads itself through
 * streams in blocking and async forms. It exposes an attachment as a file through GetFile or
 * Unload, where Unload returns a temporary-file wrapper.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using PrivaLix.Base.DataEngine;
using PrivaLix.DataItems;

namespace PrivaLix.Base.Interfaces
{
    public interface IMailMessage
    {
        string FileName { get; set; }

        string Id { get; }
        string ExtendedId { get; }

        string MessageId { get; }

        string MessageExtendedId { get; }

        string Bcc { get; }

        string Cc { get; }
        string From { get; }
        string Subject { get; }

        string To { get; }

        string ParentFolderId { get; }

        DateTimeOffset Date { get; }
        DateTimeOffset Sent { get; }
        DateTimeOffset Received { get; }

        string Sender { get; }

        string ReplyTo { get; }

        long Size { get; set; }

        /// <summary>
        /// This is nullable and settable, unlike Id, so code that reads it must handle null.
        /// </summary>
        long? UniqueId { get; set; }

        byte[] MessageBytes { get; }

        bool IsArchived { get; set; }

        /// <summary>
        /// This is nullable, so readers must handle a missing date.
        /// </summary>
        DateTimeOffset? ArchivingDate { get; set; }

        bool IsAttachmentsPresent { get; }

        IEnumerable<IAttachment> Attachments { get; set; }

        List<string> Headers { get; }

        string DumpHeaders { get; }

        string HtmlMessage { get; }

        CompressionAlgorithm CompressionAlgorithm { get; set; }

        /// <summary>
        /// Adding an attachment is asynchronous and returns an IAttachment, which the signature
        /// allows to differ from the one passed in.
        /// </summary>
        Task<IAttachment> AddAttachment(IAttachment attachment);

        FileWrapper GetFile(IAttachment attachment);

        TemporaryFileWrapper Unload(IAttachment attachment);

        IAttachment GetAttachment(string id, IMailMessage message);

        Task AddToFolderAsync(IFolder folder, CancellationToken token = default(CancellationToken));

        bool IsMailContains(string key);

        void Save(Stream stream);
        Task SaveAsync(Stream stream);

        void WriteTo(Stream stream);

        Task WriteToAsync(Stream stream);

        IMailMessage Load(Stream stream);

        Task<IMailMessage> LoadAsync(Stream stream);

        string GetEmailRaw();
    }
}
