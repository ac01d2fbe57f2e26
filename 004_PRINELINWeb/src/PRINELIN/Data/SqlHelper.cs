/*
 * Runs SQL Server commands through ADO.NET. Each public method either opens its own SqlConnection
 * from the configured string and disposes it afterwards, or runs on a connection the caller
 * supplies, which it opens if needed but leaves open. Every call goes through CreateCommand, which
 * opens the connection and attaches the parameters. DataTable and DataRow results are cut from the
 * first table of a DataSet. ExecutePageProc builds a two-statement paging query from a PageParam,
 * writes RecordCount and PageCount back into it, and returns only the current page's rows.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace PRINELIN.Data
{
    /// <summary>
    /// 数据库访问
    /// </summary>
    public static class SqlHelper
    {
        /// <summary>
        /// 连接字符串，取自web.config的connectionStrings["ConnectionString"]
        /// </summary>
        public static string ConnectionString
        {
            // The named-entry indexer returns null when no "ConnectionString" entry is configured,
            // so this getter then throws NullReferenceException.
            get { return ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString; }
        }

        private static SqlCommand CreateCommand(SqlConnection conn, CommandType commandType, string commandText, SqlParameter[] parms)
        {
            // A closed connection is opened here, and an open one is reused. Nothing in this class
            // closes a caller-supplied connection, so it stays open until the caller disposes it.
            if (conn.State != ConnectionState.Open) conn.Open();
            var cmd = new SqlCommand(commandText, conn) { CommandType = commandType };
            // A SqlParameter can belong to only one SqlParameterCollection at a time, so each call
            // needs fresh parameter objects. An omitted params list arrives as an empty array;
            // only an explicit null skips this step.
            if (parms != null) cmd.Parameters.AddRange(parms);
            return cmd;
        }

        public static int ExecuteNonQuery(string commandText, params SqlParameter[] parms)
        {
            using (var conn = new SqlConnection(ConnectionString))
            {
                // The using block disposes the connection as soon as the affected-row count is
                // returned.
                return ExecuteNonQuery(conn, CommandType.Text, commandText, parms);
            }
        }

        public static int ExecuteNonQuery(SqlConnection conn, CommandType commandType, string commandText, params SqlParameter[] parms)
        {
            using (var cmd = CreateCommand(conn, commandType, commandText, parms))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText, params SqlParameter[] parms)
        {
            using (var conn = new SqlConnection(connectionString))
            {
                return ExecuteNonQuery(conn, commandType, commandText, parms);
            }
        }

        public static object ExecuteScalar(string commandText, params SqlParameter[] parms)
        {
            using (var conn = new SqlConnection(ConnectionString))
            {
                return ExecuteScalar(conn, CommandType.Text, commandText, parms);
            }
        }

        public static object ExecuteScalar(SqlConnection conn, CommandType commandType, string commandText, params SqlParameter[] parms)
        {
            using (var cmd = CreateCommand(conn, commandType, commandText, parms))
            {
                return cmd.ExecuteScalar();
            }
        }

        public static DataSet ExecuteDataSet(string commandText, params SqlParameter[] parms)
        {
            using (var conn = new SqlConnection(ConnectionString))
            {
                return ExecuteDataSet(conn, CommandType.Text, commandText, parms);
            }
        }

        public static DataSet ExecuteDataSet(SqlConnection conn, CommandType commandType, string commandText, params SqlParameter[] parms)
        {
            using (var cmd = CreateCommand(conn, commandType, commandText, parms))
            using (var adapter = new SqlDataAdapter(cmd))
            {
                var ds = new DataSet();
                // The connection is already open, so Fill leaves it open. Each result set of a
                // multi-statement batch becomes its own table, in order, which ExecutePageProc
                // relies on.
                adapter.Fill(ds);
                return ds;
            }
        }

        public static DataSet ExecuteDataSet(string connectionString, CommandType commandType, string commandText, params SqlParameter[] parms)
        {
            using (var conn = new SqlConnection(connectionString))
            {
                return ExecuteDataSet(conn, commandType, commandText, parms);
            }
        }

        public static DataTable ExecuteDataTable(string commandText, params SqlParameter[] parms)
        {
            // Indexing Tables[0] throws when the command produces no result set at all.
            return ExecuteDataSet(commandText, parms).Tables[0];
        }

        public static DataTable ExecuteDataTable(SqlConnection conn, CommandType commandType, string commandText, params SqlParameter[] parms)
        {
            return ExecuteDataSet(conn, commandType, commandText, parms).Tables[0];
        }

        /// <summary>
        /// 返回第一行，没有数据时返回null
        /// </summary>
        public static DataRow ExecuteDataRow(string commandText, params SqlParameter[] parms)
        {
            DataTable dt = ExecuteDataTable(commandText, parms);
            return dt.Rows.Count == 0 ? null : dt.Rows[0];
        }

        public static DataRow ExecuteDataRow(SqlConnection conn, CommandType commandType, string commandText, params SqlParameter[] parms)
        {
            DataTable dt = ExecuteDataTable(conn, commandType, commandText, parms);
            return dt.Rows.Count == 0 ? null : dt.Rows[0];
        }

        /// <summary>
        /// 分页查询：用ROW_NUMBER() OVER (ORDER BY …)取出当前页，并用COUNT(*)填入RecordCount和PageCount
        /// </summary>
        public static DataSet ExecutePageProc(PageParam param, params SqlParameter[] parms)
        {
            using (var conn = new SqlConnection(ConnectionString))
            {
                return ExecutePageProc(conn, param, parms);
            }
        }

        /// <summary>
        /// 分页查询，条件中的参数由parms给出
        /// </summary>
        public static DataSet ExecutePageProc(SqlConnection conn, PageParam param, params SqlParameter[] parms)
        {
            // A page below 1 is clamped to 1 and written back into param, so the caller sees the
            // page that was actually read.
            if (param.CurrPage < 1) param.CurrPage = 1;
            string where = string.IsNullOrEmpty(param.Condition) ? "" : " WHERE " + param.Condition;
            // The first statement counts the matching rows. The second numbers them by OrderBy and
            // keeps the requested window. Tables, Condition, OrderBy and Fields go into the SQL
            // text verbatim; only values in parms travel as parameters.
            string sql = string.Format(
                "SELECT COUNT(*) FROM {0}{1}; SELECT * FROM (SELECT ROW_NUMBER() OVER (ORDER BY {2}) AS [RowNumber], {3} FROM {0}{1}) T WHERE [RowNumber] BETWEEN @first AND @last ORDER BY [RowNumber]",
                param.Tables, where, param.OrderBy, param.Fields);
            // Example: CurrPage 3 with PageSize 10 gives @first 21 and @last 30, both inclusive
            // under BETWEEN. Copying an explicit null parms array into the list throws.
            var all = new List<SqlParameter>(parms)
            {
                new SqlParameter("@first", (param.CurrPage - 1) * param.PageSize + 1),
                new SqlParameter("@last", param.CurrPage * param.PageSize)
            };
            DataSet ds = ExecuteDataSet(conn, CommandType.Text, sql, all.ToArray());
            // Table 0 holds the single COUNT(*) row from the first statement.
            param.RecordCount = Convert.ToInt32(ds.Tables[0].Rows[0][0]);
            // This is ceiling division: 21 records at PageSize 10 give (21 + 9) / 10 = 3 pages. A
            // PageSize of 0 or less yields 0 pages instead of dividing by zero.
            param.PageCount = param.PageSize > 0 ? (param.RecordCount + param.PageSize - 1) / param.PageSize : 0;
            // Removing the count table leaves the page rows as Tables[0]. Those rows still carry
            // the extra RowNumber column.
            ds.Tables.RemoveAt(0);
            return ds;
        }
    }
}
