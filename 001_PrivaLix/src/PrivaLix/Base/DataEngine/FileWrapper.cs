using System;
using System.IO;

namespace PrivaLix.Base.DataEngine
{
    /// <summary>
    /// A stored file handed out by IMailMessage.GetFile.
    /// </summary>
    public class FileWrapper
    {
        public FileWrapper(string p_filePath)
        {
            FilePath = p_filePath;
        }

        public string FilePath { get; }
    }

    /// <summary>
    /// A file unloaded to a temporary place by IMailMessage.Unload; disposing it deletes the file.
    /// </summary>
    public class TemporaryFileWrapper : FileWrapper, IDisposable
    {
        public TemporaryFileWrapper(string p_filePath) : base(p_filePath)
        {
        }

        public void Dispose()
        {
            File.Delete(FilePath);
        }
    }
}
