namespace PrivaLix.LocalStorageEngine
{
    /// <summary>
    /// SQL commands of the local database.
    /// </summary>
    public static class Strings
    {
        /// <summary>
        /// Creates the tables of a new database (version 0); the updates build on them.
        /// </summary>
        public static string SQLCmdCreateLocalDB()
        {
            return Scripts.CreateLocalDB;
        }
    }
}
