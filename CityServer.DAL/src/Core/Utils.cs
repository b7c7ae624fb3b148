/*
 * Builds SqlParameter objects, with one overload that fixes the SQL type and fills in a value when
 * none is given.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace CityServer.DAL.Core
{
    class Utils
    {
        public static SqlParameter GetPar(string name, object value)
        {
            return new SqlParameter(name, value);
        }

        public static SqlParameter GetPar(string name, object value, SqlDbType type, object defaultval = null)
        {
            var parameter = new SqlParameter(name, type);
            if (value == null)
            {
                // A null value falls back to defaultval, and then to DBNull.Value, so GetPar("@n",
                // null, SqlDbType.Int, 5) sends 5 while leaving out the 5 sends a database NULL.
                if (defaultval == null)
                {
                    parameter.Value = DBNull.Value;
                }
                else
                {
                    parameter.Value = defaultval;
                }
            }
            else
            {
                parameter.Value = value;
            }
            return parameter;
        }
    }
}
