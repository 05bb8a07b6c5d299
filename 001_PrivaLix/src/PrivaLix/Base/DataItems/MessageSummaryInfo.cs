/*
 * Holds one message's id, optional date and optional unique id, and joins them into one extended
 * id string.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace PrivaLix.Base.DataItems
{
	public class MessageSummaryInfo
	{
		public long? UniqueId { get; set; }
		public string MessageId { get; set; }
		public DateTimeOffset MessageDate { get; set; }
		/// <summary>
		/// The id is the date as yyMMddHHmmss, then UniqueId padded to five digits (42 gives 00042,
		/// null gives 00000, longer values are not cut), then a dot and MessageId.
		/// </summary>
		public string MessageExtendedId { get { return $"{MessageDate.ToString("yyMMddHHmmss")}{UniqueId.ToString().PadLeft(5, '0')}.{MessageId}"; } }

		public MessageSummaryInfo(string messageId, DateTimeOffset? messageDate = null, long? uniqueId = null)
		{
			MessageId = messageId;
			MessageDate = messageDate ?? DateTimeOffset.MinValue;
			UniqueId = uniqueId;
		}

		public MessageSummaryInfo(string messageId, DateTimeOffset? messageDate)
			: this(messageId, messageDate, null)
		{
		}

		public MessageSummaryInfo()
		{
		}

		public override string ToString()
		{
			return $"UniqueId={UniqueId}, MessageDate={MessageDate}, MessageId={MessageId}";
		}
	}
}
