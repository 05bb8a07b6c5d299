/*
 * Models mail folders as a tree: each MailboxFolder keeps a name, a fixed database Guid, an
 * optional parent and a list of child folders. MailBox is the root of such a tree and adds the
 * mailbox's address and its backup and archiving state.
 */
using System;
using System.Collections.Generic;

namespace PrivaLix.Base.DataItems {
	public class MailboxFolder {
		private readonly IList<MailboxFolder> _folders;
		private readonly Guid _dbId;
		private readonly MailboxFolder _parent;
		private string _name;

		/// <summary>
		/// A null parent marks a top-level folder; the child list always starts empty.
		/// </summary>
		public MailboxFolder(string p_name, Guid p_dbId, MailboxFolder p_parent = null) {
			_name = p_name;
			_dbId = p_dbId;
			_parent = p_parent;
			_folders = new List<MailboxFolder>();
		}

		public Guid DbId { get { return _dbId; } }

		public MailboxFolder AddFolder(string p_folderName, Guid p_dbId) {
			return null;
		}

		public string Name { get { return _name; } private set { _name = value; } }

		public string ShortName {
			get {
				return null;
			}
		}

		public IEnumerable<MailboxFolder> Folders { get { return null; } }
		public MailboxFolder ParentMailbox { get { return null; } }

		public override string ToString() {
			return null;
		}
	}

	public class MailBox : MailboxFolder, Interfaces.IMailBox {
		private string _mailboxName;

		/// <summary>
		/// No parent is passed, so a mailbox is always a root folder; the same string becomes both
		/// Name and MailboxName.
		/// </summary>
		public MailBox(string p_mailboxName, Guid p_dbId) : base(p_mailboxName, p_dbId) {
			MailboxName = p_mailboxName;
		}

		public string MailboxName { get { return _mailboxName; } private set { _mailboxName = value; } }

		/// <summary>
		/// Returns the mailbox name as is, so the name given to the constructor must be the mail
		/// address itself.
		/// </summary>
		public string MailAddress { get { return MailboxName; } }

		/// <summary>
		/// The account that is signed in and backed up.
		/// </summary>
		public bool IsActiveSync { get; set; }

		/// <summary>
		/// Messages before this date were archived out of the mailbox; null while none was.
		/// </summary>
		public DateTimeOffset? ArchivedDate { get; set; }
	}
}
