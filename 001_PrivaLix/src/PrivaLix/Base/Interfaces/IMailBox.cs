namespace PrivaLix.Base.Interfaces
{
    /// <summary>
    /// A backed-up account's mailbox, as the Properties window shows it.
    /// </summary>
    public interface IMailBox
    {
        string MailAddress { get; }
    }
}
