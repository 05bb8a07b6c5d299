/*
 * Empties the temp folder on a thread-pool task and reports the outcome as a tuple: ClearTemp asks
 * RemoveContents for the paths it could not delete, and an empty result means success. A missing
 * temp folder also counts as success.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace PrivaLix.Base.Classes
{
    /// <summary>
    /// State the program leaves behind while it runs.
    /// </summary>
    public static class AppState
    {
        /// <summary>
        /// Empties the temp folder. Item1 is true when something could not be removed, Item2 says what.
        /// </summary>
        public static Task<Tuple<bool, string>> ClearTemp()
        {
            return Task.Run(() =>
            {
                var temp = new DirectoryInfo(AdminObject.Folders.TempPath);
                var failed = temp.Exists ? RemoveContents(temp) : string.Empty;
                return failed.Length == 0
                    ? Tuple.Create(false, string.Empty)
                    : Tuple.Create(true, "Could not remove temporary files:" + failed);
            });
        }

        private static string RemoveContents(DirectoryInfo folder)
        {
            var failed = string.Empty;
            foreach (var entry in folder.GetFileSystemInfos())
            {
                try
                {
                    if (entry is DirectoryInfo directory)
                        directory.Delete(true);
                    else
                        entry.Delete();
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    Logger.Warning("Cannot remove " + entry.FullName, ex);
                    // Each failed path is added after a newline, so the message lists one path per
                    // line after its colon; only IO and access errors are caught here, and any
                    // other error ends the task.
                    failed += Environment.NewLine + entry.FullName;
                }
            }
            return failed;
        }
    }
}
