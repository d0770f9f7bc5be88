/*
 * Runs ADO.NET commands against SQL Server Compact and returns a data set, table, row, scalar or
 * affected-row count. Every public method goes through the private execute wrapper, and the table
 * and row methods build on ExecuteDataSet. The connection string and timeout are static, so one
 * value is shared by every caller in the process.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Data.SqlServerCe;

namespace ZalveRia.Data.SqlServerCe
{
    internal sealed class SqlServerCeHelper
    {
        public static string connectionString { get; set; }

        private static int _commandTimeout = 0;
        public static int commandTimeout
        {
            get
            {
                return _commandTimeout;
            }
            set
            {
                _commandTimeout = value;
            }
        }

        /// <summary>
        /// Opens the command's connection, and disposes it afterwards, only when it arrives closed;
        /// an already open connection is left open, so whoever opened it keeps ownership.
        /// </summary>
        private static T execute<T>(IDbCommand cmd, Func<IDbCommand, T> action)
        {
            var cn = cmd.Connection;
            if (cn.State == ConnectionState.Closed)
            {
                using (cn)
                {
                    cn.Open();
                    return action(cmd);
                }
            }
            else
            {
                return action(cmd);
            }
        }

        public static DataSet ExecuteDataSet(IDbCommand cmd)
        {
            return execute(cmd, d =>
            {
                // The adapter fills the data set with one table per result set the command
                // returns.
                IDataAdapter da = new SqlCeDataAdapter(d as SqlCeCommand);
                DataSet ds = new DataSet();
                da.Fill(ds);
                return ds;
            });
        }

        public static DataTable ExecuteDataTable(IDbCommand cmd)
        {
            // Only the first result set is kept; a command that yields no table makes Tables[0]
            // throw.
            return ExecuteDataSet(cmd).Tables[0];
        }

        public static DataRow ExecuteDataRow(IDbCommand cmd)
        {
            var dt = ExecuteDataTable(cmd);
            // An empty result gives null rather than throwing.
            return dt.Rows.Count > 0 ? dt.Rows[0] : null;
        }

        public static object ExecuteScalar(IDbCommand cmd)
        {
            return execute(cmd, d => d.ExecuteScalar());
        }

        public static int ExecuteNonQuery(IDbCommand cmd)
        {
            return execute(cmd, d => d.ExecuteNonQuery());
        }
    }
}
