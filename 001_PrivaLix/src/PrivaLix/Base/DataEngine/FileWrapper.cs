namespace PrivaLix.Base.DataEngine
{
    /// <summary>
    /// A stored file handed out by IMailMessage.GetFile.
    /// </summary>
    public class FileWrapper
    {
    }

    /// <summary>
    /// A file unloaded to a temporary place by IMailMessage.Unload.
    /// </summary>
    public class TemporaryFileWrapper : FileWrapper
    {
    }
}
