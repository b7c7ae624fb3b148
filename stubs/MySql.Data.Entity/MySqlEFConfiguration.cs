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
            // No database creation, migrations-history or model-hash check, for every context type.
            AddDependencyResolver(new NullInitializerResolver());
        }
    }

    /// <summary>Makes a MySqlConnection from the connection string that CityContext passes.</summary>
    public class MySqlConnectionFactory : IDbConnectionFactory
    {
        public DbConnection CreateConnection(string nameOrConnectionString)
        {
            return new MySqlConnection(nameOrConnectionString);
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
