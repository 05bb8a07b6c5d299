/*
 * Holds a domain's name, its administrator's email and its service account as plain settable
 * values, with no validation of its own.
 */
using System.Collections.Generic;

namespace PrivaLix.Base.Configurations {
	public class DomainConfiguration : ICheckable {
		private string _domainName;
		private string _domainAdminEmail;
		private ServiceAccount _serviceAccount;

		public DomainConfiguration() {
		}

		public string DomainName { get { return _domainName; } set { _domainName = value; } }
		public string DomainAdminEmail { get { return _domainAdminEmail; } set { _domainAdminEmail = value; } }
		public ServiceAccount ServiceAccount { get { return _serviceAccount; } set { _serviceAccount = value; } }

		/// <summary>
		/// Returns null, not an empty list, so a caller must check for null before reading any
		/// errors.
		/// </summary>
		public IList<string> CheckForErrors() {
			return null;
		}
	}
}
