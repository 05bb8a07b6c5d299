using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using MimeKit;
using PrivaLix.Base.Interfaces;

namespace PrivaLix.Base.DataItems {
	/// <summary>
	/// An attachment of a message: a MimeKit part (or attached message) with its headers and content.
	/// </summary>
	public class MailAttachment : IAttachment {
		private MimeEntity _entity;
		private readonly long? _size;

		/// <summary>
		/// p_size, when given, is the size told by the headers of an attachment whose content is not here.
		/// </summary>
		public MailAttachment(MimeEntity p_entity, IMailMessage p_message, long? p_size = null) {
			_entity = p_entity;
			_size = p_size;
			Message = p_message;
		}

		public MimeEntity Entity { get { return _entity; } }

		public bool IsInlineDisposition { get { return _entity.ContentDisposition?.Disposition == ContentDisposition.Inline; } }
		public bool IsAttachmentDisposition { get { return _entity.ContentDisposition?.IsAttachment == true; } }

		public string ContentId { get { return _entity.ContentId; } }

		public string OriginalFileName { get { return _entity.ContentDisposition?.FileName ?? _entity.ContentType.Name; } }
		public string HeadersFileName { get; set; }

		public string StorageName { get; set; }

		/// <summary>
		/// The decoded content's size.
		/// </summary>
		public long Size { get { return _size ?? ContentBytes.Length; } }

		/// <summary>
		/// The part's length as sent: headers and encoded content.
		/// </summary>
		public long Length {
			get {
				using (var stream = new MemoryStream()) {
					_entity.WriteTo(stream);
					return stream.Length;
				}
			}
		}

		public string ContentType { get { return _entity.ContentType.MimeType; } }
		public List<string> Headers { get { return _entity.Headers.Select(h => h.ToString()).ToList(); } }

		public string DumpHeaders { get { return string.Join(Environment.NewLine, Headers); } }

		public async Task SaveAsAsync(string filePath) {
			using (var stream = File.Create(filePath))
				await WriteToAsync(stream);
		}

		/// <summary>
		/// Writes the decoded content.
		/// </summary>
		public void WriteTo(Stream stream) {
			if (_entity is MessagePart message)
				message.Message.WriteTo(stream);
			else
				((MimePart)_entity).Content?.DecodeTo(stream);
		}

		public async Task WriteToAsync(Stream stream) {
			if (_entity is MessagePart message)
				await message.Message.WriteToAsync(stream);
			else if (((MimePart)_entity).Content != null)
				await ((MimePart)_entity).Content.DecodeToAsync(stream);
		}

		/// <summary>
		/// Reads the part (headers and content) from the stream into this attachment.
		/// </summary>
		public IAttachment Load(Stream stream) {
			_entity = MimeEntity.Load(stream);
			return this;
		}

		public async Task<IAttachment> LoadAsync(Stream stream) {
			_entity = await MimeEntity.LoadAsync(stream);
			return this;
		}

		public void WriteHeadersTo(Stream stream) {
			_entity.Headers.WriteTo(stream);
		}

		public Task WriteHeadersToAsync(Stream stream) {
			return _entity.Headers.WriteToAsync(stream);
		}

		public IMailMessage Message { get; set; }

		public string HeadersAsText {
			get {
				using (var stream = new MemoryStream()) {
					WriteHeadersTo(stream);
					return Encoding.UTF8.GetString(stream.ToArray());
				}
			}
		}

		public byte[] ContentBytes {
			get {
				using (var stream = new MemoryStream()) {
					WriteTo(stream);
					return stream.ToArray();
				}
			}
		}

		public override string ToString() {
			return OriginalFileName;
		}
	}
}
