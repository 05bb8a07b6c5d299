/*
 * Carries download progress counters for one address; only the address is fixed at construction,
 * and the caller updates the counts and byte total as retrieval goes on.
 */
using System.Diagnostics.CodeAnalysis;

namespace PrivaLix.Base.DataItems
{
	public class ProgressDataInformation
	{
		public string EmailAddress { get; private set; }
		public int AlreadyRetrievedEMails { get; set; }
		public int TotalRetrievedEMails { get; set; }
		public int AllEMailsCount { get; set; }
		public long AlreadyRetrievedSize { get; set; }

		public ProgressDataInformation(string emailAddress)
		{
			EmailAddress = emailAddress;
		}

		public override string ToString()
		{
			return $"EmailAddress : {EmailAddress} AllEMails : {AllEMailsCount} RetrievedEMails : {AlreadyRetrievedEMails}";
		}
	}
}
