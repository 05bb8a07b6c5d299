using System;
using PrivaLix.DataItems;

namespace PrivaLix.Base.DataItems
{
	/// <summary>
	/// One session of the usage history, as the UsageHistory control lists it.
	/// </summary>
	public class UsageHistoryItem
	{
		public OperationType SessionType { get; set; }
		public DateTimeOffset SessionStart { get; set; }
		public TimeSpan SessionLength { get; set; }
		public int UpdatedItemCount { get; set; }
		public long UpdatedDataLength { get; set; }
		public StopReason StopReason { get; set; }
		/// <summary>
		/// Null where archiving does not apply to the session; the control shows N/A.
		/// </summary>
		public int? ArchivedItemCount { get; set; }
	}
}
