/*
 * Contract for one mail attachment: its disposition, identity, names and sizes, and its headers as
 * a list, a dump and text. It loads itself from a stream, and writes its content or its headers to
 * a stream, in both blocking and async forms.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace PrivaLix.Base.Interfaces
{
    public interface IAttachment
    {


        bool IsInlineDisposition { get; }
        bool IsAttachmentDisposition { get; }

        string ContentId { get; }

        string OriginalFileName { get; }
        string HeadersFileName { get; set; }

        string StorageName { get; set; }

        long Size { get; }
        long Length { get; }


        string ContentType { get; }
        List<string> Headers { get; }

        string DumpHeaders { get; }

        Task SaveAsAsync(string filePath);
        void WriteTo(Stream stream);
        Task WriteToAsync(Stream stream);
        IAttachment Load(Stream stream);

        Task<IAttachment> LoadAsync(Stream stream);

        void WriteHeadersTo(Stream stream);
        Task WriteHeadersToAsync(Stream stream);

        /// <summary>
        /// A settable back-reference to the owning message; IMailMessage.Attachments holds the list
        /// in the other direction.
        /// </summary>
        IMailMessage Message { get; set; }
        string HeadersAsText { get; }
        byte[] ContentBytes { get; }
        string ToString();
    }
}
