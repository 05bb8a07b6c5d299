/*
 * Describes a stored message file and its attachments, whose sizes FullSize adds up.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrivaLix.Base.DataItems
{
	public class SavedMessage
	{
		public string FileName { get; set; }
		public Guid IdMessage { get; set; }
		public long Size { get; set; }
		public IList<SavedAttachment> SavedAttachments { get; set; }

		/// <summary>
		/// Throws if SavedAttachments was never set, as no default list is assigned.
		/// </summary>
		public long FullSize { get { return Size + SavedAttachments.Sum(x => x.Size); } }

		public override string ToString()
		{
			return $"{nameof(IdMessage)}: {IdMessage} Size: {Size}, FileName : {FileName}";
		}
	}
}
