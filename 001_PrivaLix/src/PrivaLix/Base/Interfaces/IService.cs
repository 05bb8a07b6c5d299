namespace PrivaLix.Base.Interfaces
{
    /// <summary>
    /// The backup service the factory hands out; its implementation stays out of the build.
    /// </summary>
    public interface IService
    {
    }

    /// <summary>
    /// Sign-in to the mail server; its implementation stays out of the build.
    /// </summary>
    public interface IAuth
    {
    }

    /// <summary>
    /// Local database access, as the database updates use it.
    /// </summary>
    public interface IDataEngine
    {
        /// <summary>
        /// Runs SQL statements; returns the number of rows changed.
        /// </summary>
        int Execute(string sql);

        /// <summary>
        /// The version of the database's tables, 0 for a new database.
        /// </summary>
        int GetDbVersion();

        /// <summary>
        /// Records the version the database's tables have reached.
        /// </summary>
        void SetDbVersion(int version);
    }

    /// <summary>
    /// Local message storage; its implementation stays out of the build.
    /// </summary>
    public interface IStorage
    {
    }

    /// <summary>
    /// Maps mailbox items to local paths; its implementation stays out of the build.
    /// </summary>
    public interface IPathResolver
    {
    }
}
