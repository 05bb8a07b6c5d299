/*
 * Sums up one address's stored backup: message count, total size and optional last backup time;
 * EMail starts empty, not null.
 */
using System;

namespace PrivaLix.Base.DataItems
{
	public class StorageSummaryItem
	{
		public string EMail { get; set; } = String.Empty;
		public int MessagesCount { get; set; }
		public long Size { get; set; }
		public DateTimeOffset? LastBackupDate { get; set; }

		public override string ToString()
		{
			return $"messageCount : {MessagesCount}, size: {Size}, lastBackup : {LastBackupDate}";
		}
	}
}
