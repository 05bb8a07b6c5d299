/*
 * Holds the address, file name, IMAP folder and size of one retrieved message in a mutable object
 * that sets no defaults and checks nothing.
 */
namespace PrivaLix.Service.Retriever {
	using System.Runtime.CompilerServices;

	public class RetrievedMessageInfo {
        public string Address;

        public string FileName;

        public string ImapFolder;

        private long size;

        /// <summary>
        /// NoInlining stops the JIT from inlining these accessors, so each read or write of the
        /// size stays a real method call.
        /// </summary>
        public long Size {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return size;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				size = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public RetrievedMessageInfo()
		{
		}
	}
}
