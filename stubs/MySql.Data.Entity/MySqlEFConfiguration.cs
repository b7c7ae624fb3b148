// Stand-in for the EF6 provider of MySQL (package MySql.Data.Entity), which no registry here serves.
using System.Data.Entity;

namespace MySql.Data.Entity
{
    public class MySqlEFConfiguration : DbConfiguration
    {
    }
}
