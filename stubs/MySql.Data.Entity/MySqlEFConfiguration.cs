// Stand-in for the EF6 provider of MySQL (package MySql.Data.Entity), which no registry here serves.
// Registers the provider under "MySql.Data.MySqlClient" and leaves the shipped schema alone.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Infrastructure.DependencyResolution;
using MySql.Data.MySqlClient;

namespace MySql.Data.Entity
{
    public class MySqlEFConfiguration : DbConfiguration
    {
        public const string ProviderName = "MySql.Data.MySqlClient";

        public MySqlEFConfiguration()
        {
            SetProviderFactory(ProviderName, MySqlClientFactory.Instance);
            SetProviderServices(ProviderName, MySqlProviderServices.Instance);
            SetDefaultConnectionFactory(new MySqlConnectionFactory());
            SetManifestTokenResolver(new MySqlManifestTokenResolver());
            // Mono's DbProviderFactories.GetFactory(DbConnection) is not relied on: the factory is known.
            SetProviderFactoryResolver(new MySqlProviderFactoryResolver());
            // No database creation, migrations-history or model-hash check, for every context type.
            AddDependencyResolver(new NullInitializerResolver());
        }
    }

    /// <summary>Makes a MySqlConnection from a plain connection string (a bare name is taken as the database).</summary>
    public class MySqlConnectionFactory : IDbConnectionFactory
    {
        public DbConnection CreateConnection(string nameOrConnectionString)
        {
            return new MySqlConnection(nameOrConnectionString.Contains("=")
                ? nameOrConnectionString : "Database=" + nameOrConnectionString);
        }
    }

    /// <summary>Answers the manifest token without opening the connection.</summary>
    public class MySqlManifestTokenResolver : IManifestTokenResolver
    {
        public string ResolveManifestToken(DbConnection connection)
        {
            return MySqlProviderServices.ManifestToken;
        }
    }

    public class MySqlProviderFactoryResolver : IDbProviderFactoryResolver
    {
        public DbProviderFactory ResolveProviderFactory(DbConnection connection)
        {
            if (connection is MySqlConnection) return MySqlClientFactory.Instance;
            return DbProviderFactories.GetFactory(connection);
        }
    }

    /// <summary>Answers every IDatabaseInitializer&lt;T&gt; request with a NullDatabaseInitializer&lt;T&gt;.</summary>
    public class NullInitializerResolver : IDbDependencyResolver
    {
        public object GetService(Type type, object key)
        {
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IDatabaseInitializer<>))
                return Activator.CreateInstance(typeof(NullDatabaseInitializer<>).MakeGenericType(type.GetGenericArguments()));
            return null;
        }

        public IEnumerable<object> GetServices(Type type, object key)
        {
            var service = GetService(type, key);
            return service == null ? new object[0] : new[] { service };
        }
    }
}
