namespace PrivaLix.LocalStorageEngine
{
    using PrivaLix.Base;

    using System.IO;

    /// <summary>
    /// The program's local database.
    /// </summary>
    public static class Localstorage
    {
        /// <summary>
        /// The database file in the program's data folder.
        /// </summary>
        public static Database Database { get; } = new Database(Path.Combine(AdminObject.Folders.DataPath, "PrivaLix.db"));
    }
}
