using System;
using System.Collections.Generic;

namespace PrivaLix.Base.Configurations
{
    /// <summary>
    /// A settings part that can report its configuration errors.
    /// </summary>
    public interface ICheckable
    {
        IList<string> CheckForErrors();
    }

    /// <summary>
    /// The account a domain is reached with.
    /// </summary>
    public class ServiceAccount
    {
    }

    /// <summary>
    /// The IMAP server IClient.Connect connects to.
    /// </summary>
    public class ImapEndPoint
    {
        /// <summary>
        /// Reads the server from an address such as imap://127.0.0.1:1143; imaps:// connects with SSL.
        /// </summary>
        public ImapEndPoint(Uri p_server)
        {
            Host = p_server.Host;
            Port = p_server.Port;
            UseSsl = p_server.Scheme == "imaps";
        }

        public string Host { get; }
        public int Port { get; }
        public bool UseSsl { get; }
    }
}
