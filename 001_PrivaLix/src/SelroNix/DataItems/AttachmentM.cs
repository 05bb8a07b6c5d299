using System;

namespace SelroNix.DataItems
{
	/// <summary>
	/// Microsoft attachment data model
	/// </summary>
	public class AttachmentM
	{
		/// <summary>
		/// Links the attachment to its message; Num orders attachments within it.
		/// </summary>
		public Guid MsgId { get; set; }
		public int Num { get; set; }
		public string Name { get; set; }

	}
}
