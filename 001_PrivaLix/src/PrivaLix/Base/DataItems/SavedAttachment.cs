/*
 * Keeps a saved attachment's file names: AttachmentFileNames pairs the name used in storage with
 * the original name, and SavedAttachment also records the size and the SavedMessage the attachment
 * belongs to.
 */
namespace PrivaLix.Base.DataItems {
	public class AttachmentFileNames {
		private string _storageFileName;
		private string _originalFileName;

		public string StorageFileName { get { return _storageFileName; } set { _storageFileName = value; } }
		public string OriginalFileName { get { return _originalFileName; } set { _originalFileName = value; } }

		public override string ToString() {
			return null;
		}
	}

	public class SavedAttachment {
		private string _fileName;
		private string _originalFileName;
		private SavedMessage _savedMessage;
		private long _size;

		public string FileName { get { return _fileName; } set { _fileName = value; } }
		public string OriginalFileName { get { return _originalFileName; } set { _originalFileName = value; } }
		/// <summary>
		/// Links the attachment back to the message that owns it, through a settable reference.
		/// </summary>
		public SavedMessage Message { get { return _savedMessage; } set { _savedMessage = value; } }

		public long Size { get { return _size; } set { _size = value; } }

		public override string ToString() {
			return null;
		}
	}
}
