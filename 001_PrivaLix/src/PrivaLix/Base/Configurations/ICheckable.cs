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
    }
}
