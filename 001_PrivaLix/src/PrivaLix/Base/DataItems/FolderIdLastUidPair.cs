/*
 * Pairs a folder id with the last UID recorded for it; LastUid is null when no UID is held.
 */
using System;

namespace PrivaLix.Base.DataItems {
	public class FolderIdLastUidPair {
		private Guid _folderId;
		private long? _lastUid;

		public Guid FolderId { get { return _folderId; } set { _folderId = value; } }
		public long? LastUid { get { return _lastUid; } set { _lastUid = value; } }
	}
}
