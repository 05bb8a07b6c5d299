/*
 * Static helpers for the installer: splitting a command line into program and arguments and
 * starting it, creating a desktop shortcut after clearing an older link, and writing a per-user
 * registry value that the wizard sequences refresh at many screen changes. The registry and
 * shortcut code catches all exceptions, so callers see only return codes or nothing.
 */
using Microsoft.Win32;
using Shell32;
using System;
using System.Diagnostics;
using System.IO;
using IWshRuntimeLibrary;

namespace SetupBootstraper
{
    class Utils
    {
        /// <summary>
        /// Splits at the first pair of double quotes: "C:\a.exe" -x gives the name C:\a.exe and the
        /// arguments " -x" with the leading space. With no quotes, a.exe -x yields the whole line
        /// as the name and empty arguments. An empty line makes Substring throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static void ParseCommandLine
            (string p_cmdLine,
             out string p_exeName,
             out string p_arguments)
        {
            bool l_quotesFound = false;
            bool l_exeNameFound = false;
            bool l_argsIsQuoted = false;

            int l_exeNameStart = 0;
            int l_exeNameLen = 0;

            // Find the exe name.
            for (int i = 0; i < p_cmdLine.Length - 1; i++)
            {
                if (!l_exeNameFound)
                {
                    if (p_cmdLine[i] == '"')
                    {
                        if (!l_quotesFound)
                        {
                            l_exeNameStart++;
                            l_quotesFound = true;
                        }
                        // This is the ending quote after the name.
                        else
                        {
                            l_exeNameFound = true;
                            l_quotesFound = false;
                            l_argsIsQuoted = true;
                        }
                    }
                    else
                    {
                        l_exeNameLen++;
                    }
                }
            }

            if (!l_argsIsQuoted)
            {
                // The loop never looks at the last character: a closing quote there ends a quoted
                // name with no arguments, any other character is added back to the name.
                if (l_quotesFound && p_cmdLine[p_cmdLine.Length - 1] == '"')
                    l_argsIsQuoted = true;
                else
                    l_exeNameLen++;
            }

            p_exeName = p_cmdLine.Substring(l_exeNameStart, l_exeNameLen);

            // For a quoted name, the two quotes are subtracted just below; with "C:\a.exe" -x this
            // gives 13-8=5, then 3, taken from index 10.
            int l_argsLen = p_cmdLine.Length - l_exeNameLen;

            if (l_argsIsQuoted)
            {
                l_argsLen -= 2;
                p_arguments = p_cmdLine.Substring
                    (l_exeNameStart + l_exeNameLen + 1, l_argsLen);
            }
            else
            {
                p_arguments = p_cmdLine.Substring
                    (l_exeNameStart + l_exeNameLen, l_argsLen);
            }
        }
        /// <summary>
        /// Returns the exit code only when asked to wait and a process was started; otherwise it
        /// returns 0, the same value a successful wait can return.
        /// </summary>
        public static int RunCommandLine(string p_commandLine, bool p_wait)
        {
            string l_exeName;
            string l_args;

            Utils.ParseCommandLine
                (p_commandLine, out l_exeName, out l_args);

            using (Process l_process = Process.Start(l_exeName, l_args))
            {
                if (p_wait && l_process != null)
                {
                    l_process.WaitForExit();
                }
                return l_process == null ? 0 : (p_wait ? l_process.ExitCode : 0);
            }
        }

        /// <summary>
        /// Returns 0 after saving the shortcut, 1 when the target file is missing after the cleanup
        /// call, and -1 on any exception. The target path is first passed to
        /// DeleteShortcutTargetFile, which removes it only if it is itself a shell link whose
        /// target contains a fixed fragment.
        /// </summary>
        public static int CreateShortcutToDesktop(string targetFileLocation)
        {
            try
            {
                DeleteShortcutTargetFile(targetFileLocation);
                if (!File.Exists(targetFileLocation)) return 1;
                // The shortcut has a fixed file name on the current user's desktop, so each call
                // writes the same .lnk file.
                string shortcutLocation = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\GMail Backup.lnk";
                WshShell shell = new WshShell();
                IWshShortcut shortcut = (IWshShortcut)shell.CreateShortcut(shortcutLocation);// 'cast the object to an Ishortcut

                shortcut.Description = Consts.CompanyName + " " + Consts.ProductName;
                shortcut.TargetPath = targetFileLocation;

                shortcut.Save();
                GC.Collect();
                return 0;
            }
            catch
            {
                GC.Collect();
                return -1;
            }
        }

        //--------------------------------------------------------------------------
        //                         DeleteShortcutTargetFile
        //--------------------------------------------------------------------------
        public static bool DeleteShortcutTargetFile(string shortcutFilename)
        {
            // Returns true only after deleting a link whose target path contains the fixed
            // fragment; a missing file, a non-link, an empty target or any exception gives false.
            try
            {
                if (!File.Exists(shortcutFilename)) return false;

                string pathOnly = Path.GetDirectoryName(shortcutFilename);
                string filenameOnly = Path.GetFileName(shortcutFilename);

                Shell shell = new Shell();
                Folder folder = shell.NameSpace(pathOnly);
                FolderItem folderItem = folder.ParseName(filenameOnly);

                if (folderItem == null) return false;

                ShellLinkObject link = (ShellLinkObject)folderItem.GetLink;
                if (link == null) return false;


                if(string.IsNullOrEmpty(link.Path)) return false;
                
                if (link.Path.Contains(@"\GMail Backup\bin\Console.exe"))
                {
                    File.Delete(shortcutFilename);
                    return true;
                }//check if file related to current app directory
                else return false;
            }
            catch
            {
                return false;
            }
        }

        public static void SetExplorerRegKeyValue()
        {
            try
            {
                // Each level of the path is made sure to exist, from the top down, before the
                // writable open below; if that open still returns null, nothing is written.
                CreateKey("SOFTWARE\\Microsoft");
                CreateKey("SOFTWARE\\Microsoft\\Internet Explorer");
                CreateKey("SOFTWARE\\Microsoft\\Internet Explorer\\Main");
                CreateKey("SOFTWARE\\Microsoft\\Internet Explorer\\Main\\FeatureControl");
                CreateKey("SOFTWARE\\Microsoft\\Internet Explorer\\Main\\FeatureControl\\FEATURE_BROWSER_EMULATION");

                using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\" +
                                                                                 @"Internet Explorer\Main\FeatureControl\" +
                                                                                 @"FEATURE_BROWSER_EMULATION", true))
                {
                    if (registryKey == null) return;

                    // SetValue overwrites an existing value, so repeated calls leave the same
                    // state.
                    registryKey.SetValue("Console.exe", 9000, RegistryValueKind.DWord);
                    registryKey.Close();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens the key for writing and creates it only when the open returns null. An exception
        /// from either call propagates to the caller, where SetExplorerRegKeyValue swallows it.
        /// </summary>
        static void CreateKey(string key)
        {
            using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(key, true))
            {
                if (registryKey == null)
                {
                    Registry.CurrentUser.CreateSubKey(key)?.Close();
                }
            }
        }
    }
}
