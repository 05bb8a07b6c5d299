// Stand-in for the Windows Script Host COM object IWshRuntimeLibrary.WshShell and its shortcut
// object. There is no COM here: CreateShortcut hands back a managed IWshShortcut whose Save writes
// the shortcut as a small text file (a Description= line and a TargetPath= line) at the given path.
// Shell32.FolderItem.GetLink reads that file back.
using System.IO;

namespace IWshRuntimeLibrary
{
    public class WshShell
    {
        public object CreateShortcut(string PathLink)
        {
            return new WshShortcut(PathLink);
        }
    }

    public class WshShortcut : IWshShortcut
    {
        public WshShortcut(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; private set; }

        public string Description { get; set; }

        public string TargetPath { get; set; }

        // The vtable gaps of the COM interface: members no caller uses.
        void IWshShortcut._VtblGap1_2() { }
        void IWshShortcut._VtblGap2_5() { }
        void IWshShortcut._VtblGap3_5() { }

        public void Save()
        {
            File.WriteAllLines(FullName, new[] { "Description=" + Description, "TargetPath=" + TargetPath });
        }
    }
}
