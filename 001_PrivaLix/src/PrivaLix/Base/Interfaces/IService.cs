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
    /// Local database access; its implementation stays out of the build.
    /// </summary>
    public interface IDataEngine
    {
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
