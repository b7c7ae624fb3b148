/*
 * Wraps a SQL Server SqlConnection that opens lazily and reports failures through ExistError and
 * ErrorDescription rather than by throwing. Each query method connects first if the connection is
 * not open and clears the error state. On failure, methods that return data return null or false.
 * Paginate builds SQL text from the fragments it is given and uses a session temp table to number
 * primary keys. Paginate and the list overload of GetDataSet close the connection when they
 * finish; ExecuteQuery, GetDatareader and the single GetDataSet leave it open. That lets
 * GetIdentity follow an insert on the same session.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace CityServer.DAL.Core
{
    public class DbConnection 
    {
        /// <summary>
        /// Fixed at construction; every Connect opens a new SqlConnection with it.
        /// </summary>
        private readonly string _mSConnectionString;




        public DbConnection(string sConnectionString)
        {
            OConnection = null;
            _mSConnectionString = sConnectionString;
            ResetError();
        }

        /// <summary>
        /// The finalizer also closes the connection, so an instance dropped without Close still
        /// releases it when collected.
        /// </summary>
        ~DbConnection()
        {
            Close();
        }

        public string ErrorDescription { get; private set; }

        public bool ExistError { get; private set; }

        private void ResetError()
        {
            ExistError = false;
            ErrorDescription = "";
        }

        private void SetError(string sMessage)
        {
            ExistError = true;
            ErrorDescription = sMessage;
        }

        /// <summary>
        /// Clears the error state as a side effect, so calling it discards any earlier
        /// ErrorDescription.
        /// </summary>
        public bool IsConnected()
        {
            bool bRes = false;

            ResetError();

            if (OConnection != null)
            {
                if (OConnection.State == ConnectionState.Open)
                {
                    bRes = true;
                }
            }
            return bRes;
        }

        /// <summary>
        /// Close swallows exceptions into the error state and always clears OConnection afterwards,
        /// even if closing failed.
        /// </summary>
        public void Close()
        {
            ResetError();

            try
            {
                if (IsConnected())
                {
                    OConnection.Close();
                }
            }
            catch (Exception oExc)
            {
                SetError(oExc.Message);
            }

            OConnection = null;
        }

        /// <summary>
        /// Drops any existing connection first, then opens a new one. On failure it returns false
        /// and records the message, and OConnection is left as an unopened SqlConnection, so
        /// IsConnected reports false.
        /// </summary>
        public bool Connect()
        {
            bool bRes = false;

            ResetError();

            try
            {
                Close();

                OConnection = new SqlConnection(_mSConnectionString);
                OConnection.Open();

                bRes = true;
            }
            catch (Exception oExc)
            {
                SetError(oExc.Message);
            }

            return bRes;
        }

        public SqlConnection OConnection { get; private set; }

        public bool ExecuteQuery(string sSQL, List<SqlParameter> par = null)
        {
            bool bRes = false;

            // The result of Connect is not checked. If it fails, ResetError below clears that
            // message, and the error recorded is the one raised when the command runs on the
            // unopened connection.
            if (!IsConnected())
            {
                Connect();
            }

            try
            {
                ResetError();

                SqlCommand oCmd = new SqlCommand(sSQL, OConnection);
                if (par != null)
                {
                    foreach (SqlParameter p in par)
                    {
                        oCmd.Parameters.Add(p);
                    }
                }

                // CommandTimeout is in seconds, so 30000 allows about 8 hours 20 minutes; the same
                // value is used in Paginate.
                oCmd.CommandTimeout = 30000;
                oCmd.ExecuteNonQuery();
                bRes = true;
            }
            catch (Exception oExc)
            {
                SetError(oExc.Message);
            }

            return bRes;
        }

        /// <summary>
        /// The adapter fills a DataSet in full, and the returned DataTableReader reads that
        /// in-memory copy. Reading it therefore does not need the connection to stay open.
        /// </summary>
        public DataTableReader GetDatareader(string sSql, List<SqlParameter> par = null)
        {
            if (!IsConnected())
            {
                Connect();
            }

            DataTableReader oRes;

            try
            {
                ResetError();

                SqlDataAdapter daDataAdapter = new SqlDataAdapter(sSql, OConnection);
                if (par != null)
                {
                    foreach (SqlParameter p in par)
                    {
                        daDataAdapter.SelectCommand.Parameters.Add(p);
                    }
                }

                DataSet dsDataSet = new DataSet();

                daDataAdapter.Fill(dsDataSet);

                oRes = dsDataSet.CreateDataReader();
            }
            catch (Exception oExc)
            {
                oRes = null;
                SetError(oExc.Message);
            }
            return oRes;
        }

        public DataSet GetDataSet(string sSql, List<SqlParameter> par = null)
        {
            if (!IsConnected())
            {
                Connect();
            }

            DataSet oRes;

            try
            {
                ResetError();

                SqlDataAdapter daDataAdapter = new SqlDataAdapter(sSql, OConnection);
                // 600 seconds, that is a 10-minute limit for each query run through this method.
                daDataAdapter.SelectCommand.CommandTimeout = 600;
                if (par != null)
                {
                    foreach (SqlParameter p in par)
                    {
                        daDataAdapter.SelectCommand.Parameters.Add(p);
                    }
                }

                oRes = new DataSet();
                daDataAdapter.Fill(oRes);
            }
            catch (Exception oExc)
            {
                oRes = null;
                SetError(oExc.Message);
            }

            return oRes;
        }

        public long GetIdentity()
        {
            if (!IsConnected())
            {
                Connect();
            }

            DataSet dt = GetDataSet("SELECT @@IDENTITY;");

            return Convert.ToInt64(dt.Tables[0].Rows[0][0]);
        }

        /// <summary>
        /// Runs the queries in order and returns one entry per query, with null for each that
        /// failed. The final Close clears the error state, so only the null entries show failures.
        /// </summary>
        public List<DataSet> GetDataSet(List<string> lSql)
        {
            List<DataSet> oRes = new List<DataSet>();

            foreach (string sSql in lSql)
            {
                oRes.Add(GetDataSet(sSql));
            }

            Close();

            return oRes;
        }

        /// <summary>
        /// Shortcut for a primary key of SQL type int with no grouping clause.
        /// </summary>
        public DataSet Paginate(string fields, string pk, string table, string joins, string filters, string order, int pageNum, int pageSize)
        {
            return Paginate(fields, pk, "int", table, joins, filters, "", order, pageNum, pageSize);
        }

        /// <summary>
        /// Returns two result sets: Tables[0] holds the rows and Tables[1] holds the count in
        /// column cnt. The fields, table, joins, filters and order fragments are inserted into the
        /// SQL as given. "where" and "order by" are always emitted, so filters and order must be
        /// non-empty.
        /// </summary>
        public DataSet Paginate(string fields, string pK, string pKtype, string table, string joins, string filters, string grouping, string order, int pageNum, int pageSize)
        {
            DataSet oRes;
            string sql = "";
            if (!IsConnected())
            {
                Connect();
            }

            SqlDataAdapter oDaAdapter;

            // A pageSize of 0 means no paging: every matching row is returned.
            if (pageSize == 0)
            {
                sql = $"select {fields} from {table} {joins} where {filters} {grouping} order by {order} " +
                      $" select count({pK}) as 'cnt' from {table} {joins} where {filters}";
                try
                {
                    ResetError();
                    oDaAdapter = new SqlDataAdapter(sql, OConnection);

                    oDaAdapter.SelectCommand.CommandTimeout = 30000;

                    oRes = new DataSet();
                    oDaAdapter.Fill(oRes);
                }
                catch (Exception oExc)
                {
                    oRes = null;
                    SetError(oExc.Message);
                }
            }
            else
            {
                // Numbers the first pageNum*pageSize keys in sort order through the identity
                // column tid. For example, pageNum 3 and pageSize 20 select the top 60 keys.
                string t1 =
                    $"create table #temptable(tid int identity(1,1), tpk " + pKtype + $")  insert into #temptable select top {(pageNum * pageSize):0} {pK} from {table} {joins} where {filters} {grouping} order by {order}";

                try
                {
                    ResetError();

                    oDaAdapter = new SqlDataAdapter(t1, OConnection);
                    oDaAdapter.SelectCommand.CommandTimeout = 30000;
                    // The temp table belongs to this connection's session, so the page query below
                    // must run on the same open connection before Close. ExecuteNonQuery returns
                    // the number of keys inserted, which becomes the upper bound of the page.
                    int tempReturn = oDaAdapter.SelectCommand.ExecuteNonQuery();

                    // For pageNum 3 and pageSize 20, start is 41 and the page spans tid 41 to 60.
                    // If only 50 rows match, tempReturn is 50 and the page holds rows 41 to 50.
                    int start = ((pageNum - 1) * pageSize) + 1;
                    if (table.Contains("select "))
                    {
                        // Unlike the pageSize 0 branch, this count query includes grouping. With a
                        // non-empty grouping it yields one count row per group.
                        sql =
                            $"select {fields} from {table} inner join #temptable temp on temp.tpk = " + pK + $" and temp.tid between {start:0} and {tempReturn:0} {joins} where {filters} {grouping} order by {order} " +
                            $" select count(" + pK + $") as 'cnt' from {table} {joins} where {filters} {grouping}";
                    }
                    else
                    {
                        sql =
                            $"select {fields} from {table} inner join #temptable temp on temp.tpk = " + pK + $" and temp.tid between {start:0} and {tempReturn:0} {joins} where {filters} {grouping} order by {order} " +
                            $" select count(" + pK + $") as 'cnt' from {table} {joins} where {filters} {grouping}";
                    }
                    ResetError();

                    oDaAdapter = new SqlDataAdapter(sql, OConnection);

                    oDaAdapter.SelectCommand.CommandTimeout = 30000;

                    oRes = new DataSet();
                    oDaAdapter.Fill(oRes);
                }
                catch (Exception oExc)
                {
                    oRes = null;
                    SetError(oExc.Message);
                }

            }

            // Close also clears the error state, so a caller detects a failed Paginate by the null
            // result rather than by ExistError.
            Close();

            return oRes;
        }
    }
}
