// Stand-in for the EF6 provider of MySQL (package MySql.Data.Entity), which no registry here serves.
// Provider manifest: the store types and their mapping to and from EDM types.
using System;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Metadata.Edm;
using System.IO;
using System.Text;
using System.Xml;

namespace MySql.Data.Entity
{
    public class MySqlProviderManifest : DbXmlEnabledProviderManifest
    {
        /// <summary>
        /// The manifest lists only these eight store types. The MySQL package's manifest also has
        /// decimal, char, smallint, blob, binary, timestamp and others, so a model that uses
        /// decimal, byte[], short or DateTimeOffset fails in GetStoreType here.
        /// </summary>
        const string Xml = @"<?xml version=""1.0"" encoding=""utf-8""?>
<ProviderManifest Namespace=""MySql"" xmlns=""http://schemas.microsoft.com/ado/2006/04/edm/providermanifest"">
  <Types>
    <Type Name=""bool"" PrimitiveTypeKind=""Boolean"" />
    <Type Name=""tinyint"" PrimitiveTypeKind=""SByte"" />
    <Type Name=""int"" PrimitiveTypeKind=""Int32"" />
    <Type Name=""bigint"" PrimitiveTypeKind=""Int64"" />
    <Type Name=""float"" PrimitiveTypeKind=""Single"" />
    <Type Name=""double"" PrimitiveTypeKind=""Double"" />
    <Type Name=""datetime"" PrimitiveTypeKind=""DateTime"">
      <FacetDescriptions>
        <Precision Minimum=""0"" Maximum=""6"" DefaultValue=""0"" Constant=""false"" />
      </FacetDescriptions>
    </Type>
    <Type Name=""time"" PrimitiveTypeKind=""Time"">
      <FacetDescriptions>
        <Precision Minimum=""0"" Maximum=""6"" DefaultValue=""0"" Constant=""false"" />
      </FacetDescriptions>
    </Type>
    <Type Name=""varchar"" PrimitiveTypeKind=""String"">
      <FacetDescriptions>
        <MaxLength Minimum=""1"" Maximum=""16383"" DefaultValue=""255"" Constant=""false"" />
        <Unicode DefaultValue=""true"" Constant=""true"" />
        <FixedLength DefaultValue=""false"" Constant=""true"" />
      </FacetDescriptions>
    </Type>
    <Type Name=""longtext"" PrimitiveTypeKind=""String"">
      <FacetDescriptions>
        <MaxLength DefaultValue=""1073741823"" Constant=""true"" />
        <Unicode DefaultValue=""true"" Constant=""true"" />
        <FixedLength DefaultValue=""false"" Constant=""true"" />
      </FacetDescriptions>
    </Type>
  </Types>
</ProviderManifest>";

        public MySqlProviderManifest(string manifestToken)
            : base(XmlReader.Create(new StringReader(Xml)))
        {
        }

        /// <summary>Constant LIKE patterns are escaped with '~' (see DbLikeExpression in the generator).</summary>
        public override bool SupportsEscapingLikeArgument(out char escapeCharacter)
        {
            escapeCharacter = '~';
            return true;
        }

        public override string EscapeLikeArgument(string argument)
        {
            var sb = new StringBuilder(argument.Length);
            foreach (var c in argument)
            {
                if (c == '~' || c == '%' || c == '_') sb.Append('~');
                sb.Append(c);
            }
            return sb.ToString();
        }

        public override bool SupportsInExpression()
        {
            return true;
        }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            var kind = ((PrimitiveType)storeType.EdmType).PrimitiveTypeKind;
            var edm = PrimitiveType.GetEdmPrimitiveType(kind);
            var maxLength = MaxLength(storeType);
            if (kind != PrimitiveTypeKind.String)
                return TypeUsage.CreateDefaultTypeUsage(edm);
            return maxLength.HasValue
                ? TypeUsage.CreateStringTypeUsage(edm, true, false, maxLength.Value)
                : TypeUsage.CreateStringTypeUsage(edm, true, false);
        }

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            var primitive = edmType.EdmType as PrimitiveType;
            if (primitive == null)
                throw new NotSupportedException("MySQL provider stand-in: no store type for " + edmType.EdmType.FullName);
            var maxLength = MaxLength(edmType);
            switch (primitive.PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.Boolean: return Store("bool");
                case PrimitiveTypeKind.SByte: return Store("tinyint");
                case PrimitiveTypeKind.Int32: return Store("int");
                case PrimitiveTypeKind.Int64: return Store("bigint");
                case PrimitiveTypeKind.Single: return Store("float");
                case PrimitiveTypeKind.Double: return Store("double");
                case PrimitiveTypeKind.DateTime: return Store("datetime");
                case PrimitiveTypeKind.Time: return Store("time");
                case PrimitiveTypeKind.String:
                    return maxLength.HasValue && maxLength.Value <= 16383
                        ? TypeUsage.CreateStringTypeUsage(StoreTypeNameToStorePrimitiveType["varchar"], true, false, maxLength.Value)
                        : TypeUsage.CreateStringTypeUsage(StoreTypeNameToStorePrimitiveType["longtext"], true, false);
                default:
                    throw new NotSupportedException("MySQL provider stand-in: no store type for " + primitive.PrimitiveTypeKind);
            }
        }

        /// <summary>Store schema definition and mapping are for designer/reverse-engineering tools, which code-first does not use.</summary>
        protected override XmlReader GetDbInformation(string informationType)
        {
            // This throws for every kind of information, while the package's manifest returns its
            // store schema definition and mapping. Tooling that reads them, such as reverse
            // engineering a database, therefore fails against this stub.
            throw new NotSupportedException("MySQL provider stand-in: no provider information '" + informationType + "'");
        }

        TypeUsage Store(string name)
        {
            return TypeUsage.CreateDefaultTypeUsage(StoreTypeNameToStorePrimitiveType[name]);
        }

        static int? MaxLength(TypeUsage type)
        {
            Facet facet;
            if (type.Facets.TryGetValue("MaxLength", false, out facet) && !facet.IsUnbounded && facet.Value != null)
                return (int)facet.Value;
            return null;
        }
    }
}
