// Stand-in for the EF6 provider of MySQL (package MySql.Data.Entity), which no registry here serves.
// Provider services: manifest, and commands built from EF's command trees.
using System;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using MySql.Data.MySqlClient;

namespace MySql.Data.Entity
{
    public class MySqlProviderServices : DbProviderServices
    {
        public const string ManifestToken = "5.7";
        public static readonly MySqlProviderServices Instance = new MySqlProviderServices();

        /// <summary>
        /// This gives the fixed "5.7" without opening the connection, while the package's provider
        /// takes the token from the server's version.
        /// </summary>
        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return ManifestToken;
        }

        static readonly Lazy<MySqlProviderManifest> Manifest = new Lazy<MySqlProviderManifest>(() => new MySqlProviderManifest(ManifestToken));

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return Manifest.Value; // one manifest, whatever the token
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var generator = new MySqlSqlGenerator();
            var command = new MySqlCommand(generator.Generate(commandTree));
            // Parameters of the tree (query parameters): EF sets their values before running the command.
            foreach (var p in commandTree.Parameters)
                command.Parameters.Add(CreateParameter(p.Key, p.Value, null));
            // Parameters made by the generator for the values of INSERT/UPDATE/DELETE.
            foreach (var p in generator.Parameters)
                command.Parameters.Add(CreateParameter(p.Name, p.Type, p.Value ?? DBNull.Value));
            return CreateCommandDefinition(command);
        }

        static MySqlParameter CreateParameter(string name, TypeUsage type, object value)
        {
            var parameter = new MySqlParameter { ParameterName = name, IsNullable = true, Direction = ParameterDirection.Input };
            var primitive = type.EdmType as PrimitiveType;
            if (primitive != null)
                parameter.DbType = DbTypeOf(primitive.PrimitiveTypeKind);
            if (value != null) parameter.Value = value;
            return parameter;
        }

        static DbType DbTypeOf(PrimitiveTypeKind kind)
        {
            switch (kind)
            {
                case PrimitiveTypeKind.Boolean: return DbType.Boolean;
                case PrimitiveTypeKind.SByte: return DbType.SByte;
                case PrimitiveTypeKind.Int32: return DbType.Int32;
                case PrimitiveTypeKind.Int64: return DbType.Int64;
                case PrimitiveTypeKind.Double: return DbType.Double;
                case PrimitiveTypeKind.Single: return DbType.Single;
                case PrimitiveTypeKind.DateTime: return DbType.DateTime;
                case PrimitiveTypeKind.Time: return DbType.Time;
                case PrimitiveTypeKind.String: return DbType.String;
                // Decimal, Guid, byte[], short and DateTimeOffset parameters throw here, while the
                // package's provider maps all of them to DbTypes.
                default: throw new NotSupportedException("MySQL provider stand-in: no parameter type for " + kind);
            }
        }
    }
}
