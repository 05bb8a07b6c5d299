// Stand-in for the Windows shell COM objects Shell32.Shell, Folder, FolderItem and ShellLinkObject.
// There is no COM here: a folder is a directory, an item is a file in it, and GetLink reads the
// target back from a shortcut file written by the IWshRuntimeLibrary.WshShell stand-in.
using System;
using System.IO;
using System.Linq;

namespace Shell32
{
    public class Shell
    {
        public Folder NameSpace(object vDir)
        {
            return new Folder((string)vDir);
        }
    }

    public class Folder
    {
        private readonly string m_path;

        public Folder(string path)
        {
            m_path = path;
        }

        /// <summary>
        /// Null when the folder holds no file of that name.
        /// </summary>
        public FolderItem ParseName(string bName)
        {
            var path = Path.Combine(m_path, bName);
            return File.Exists(path) ? new ShellFolderItem(path) : null;
        }
    }

    public class ShellFolderItem : FolderItem
    {
        private readonly string m_path;

        public ShellFolderItem(string path)
        {
            m_path = path;
            Name = Path.GetFileName(path);
        }

        public string Name { get; set; }

        /// <summary>
        /// Null when the file is not a shortcut (has no TargetPath= line).
        /// </summary>
        public object GetLink
        {
            get
            {
                const string key = "TargetPath=";
                var line = File.ReadAllLines(m_path).FirstOrDefault(l => l.StartsWith(key, StringComparison.Ordinal));
                return line == null ? null : new ShellLinkObject(line.Substring(key.Length));
            }
        }
    }

    public class ShellLinkObject
    {
        public ShellLinkObject(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }
    }
}
