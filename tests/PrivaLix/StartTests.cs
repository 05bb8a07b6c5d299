using System;
using System.IO;
using System.Threading.Tasks;
using PrivaLix.Base;
using PrivaLix.Base.Classes;
using Xunit;

namespace Tests.PrivaLix
{
    public class StartTests
    {
        [Fact]
        public void SetFolderPath_CreatesTheFoldersAndStartsTheLog()
        {
            AdminObject.Folders.SetFolderPath();
            Assert.True(Directory.Exists(AdminObject.Folders.DataPath));
            Assert.True(Directory.Exists(AdminObject.Folders.TempPath));

            var marker = Guid.NewGuid().ToString();
            global::PrivaLix.ConsoleOffice.Logger.Error(marker);

            using (var log = new FileStream(Path.Combine(AdminObject.Folders.LogsPath, "Console.log"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                Assert.Contains(marker, new StreamReader(log).ReadToEnd());
        }

        [Fact]
        public async Task ClearTemp_EmptiesTheTempFolder()
        {
            AdminObject.Folders.SetFolderPath();
            var temp = AdminObject.Folders.TempPath;
            File.WriteAllText(Path.Combine(temp, "left.tmp"), "x");
            Directory.CreateDirectory(Path.Combine(temp, "sub", "deeper"));

            var result = await AppState.ClearTemp();

            Assert.False(result.Item1);
            Assert.Empty(Directory.GetFileSystemEntries(temp));
        }
    }
}
