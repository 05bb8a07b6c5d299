using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using PrivaLix.DataItems;

namespace PrivaLix.Base.Interfaces
{
    /// <summary>
    /// The names the Messages and Properties windows read a message and an attachment by.
    /// </summary>
    public static class MailMessageExtensions
    {
        extension(IMailMessage p_message)
        {
            public string SenderAddress => p_message.From;
            public string RecipientAddresses => p_message.To;
            public string CCAddresses => p_message.Cc;
            public System.DateTime DateTime => p_message.Date.LocalDateTime;
            public string DisplatSize => p_message.Size.ToReadableString();

            public Task<bool> HasAttachments() => Task.FromResult(p_message.IsAttachmentsPresent);

            public Task<IEnumerable<IAttachment>> GetAttachments() => Task.FromResult(p_message.Attachments);

            /// <summary>
            /// The HTML body as UTF-8.
            /// </summary>
            public Stream GetInlineHtml() => new MemoryStream(Encoding.UTF8.GetBytes(p_message.HtmlMessage ?? string.Empty));
        }

        extension(IAttachment p_attachment)
        {
            public string FileName => p_attachment.OriginalFileName;

            /// <summary>
            /// The picture of an image attachment; null for any other.
            /// </summary>
            public System.Drawing.Image Thumbnail => p_attachment.ContentType != null && p_attachment.ContentType.StartsWith("image/")
                ? System.Drawing.Image.FromStream(new MemoryStream(p_attachment.ContentBytes))
                : null;
        }

        /// <summary>
        /// All the bytes of the stream.
        /// </summary>
        public static byte[] Flatten(this Stream p_stream)
        {
            using (var bytes = new MemoryStream())
            {
                p_stream.CopyTo(bytes);
                return bytes.ToArray();
            }
        }
    }
}
