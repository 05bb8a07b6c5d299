/*
 * Contract for the root object that exposes application identity, client credentials and the data
 * folder, plus the shared service, auth, client, data engine, storage and path resolver.
 * Configuration may be null, and LoadConfiguration returns one.
 */
using JetBrains.Annotations;
using PrivaLix.Base.Configurations;
using PrivaLix.Base.DataItems;

namespace PrivaLix.Base.Interfaces
{
    public interface IFactory
    {
        string ApplicationName { get; }
        string ClientId { get; }
        string ClientSecret { get; }
        string DataFolder { get; }
        bool IsAuthorizationNeeded { get; }
        
        IService Service { get; }
        IAuth Auth { get; set; }

        IClient Client { get; }
        IDataEngine DataEngine { get; }

        IStorage Storage { get; }
        IPathResolver PathResolver { get; }
        [CanBeNull]
        Configuration Configuration { get; }

        Configuration LoadConfiguration();

        void Initialize();

    }
}
