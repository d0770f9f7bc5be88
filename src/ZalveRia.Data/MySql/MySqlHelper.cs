/*
 * Runs ADO.NET commands against MySQL and returns a DataSet, a DataTable, the first DataRow, a
 * scalar or an affected-row count. Every public method goes through execute, which opens the
 * command's connection only when it is closed and disposes it afterwards, so a connection the
 * caller opened stays open. The connection string and command timeout are static and shared by
 * every caller in the process.
 */
using System;
using System.Data;
using MySql.Data.MySqlClient;
using System.Data.Common;

namespace ZalveRia.Data.MySql
{
    internal sealed class MySqlHelper
    {
        public static string connectionString { get; set; }

        /// <summary>
        /// Default command timeout in seconds (300 is five minutes), which the adapter copies onto
        /// each command it builds.
        /// </summary>
        static int _commandTimeout = 300;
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
        /// The using block disposes the connection after action returns or throws, but only in the
        /// branch that opened it; an already open connection is left to its owner.
        /// </summary>
        static T execute<T>(IDbCommand cmd, Func<IDbCommand, T> action)
        {
            if (cmd.Connection.State == ConnectionState.Closed)
            {
                using (cmd.Connection)
                {
                    cmd.Connection.Open();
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
            Func<IDbCommand, DataSet> f = (d) =>
            {
                IDataAdapter da = new MySqlDataAdapter((d as MySqlCommand));
                DataSet ds = new DataSet();
                // Fill adds one table to the DataSet for each result set the command returns.
                da.Fill(ds);
                return ds;
            };

            return execute(cmd, f);
        }
        public static DataTable ExecuteDataTable(IDbCommand cmd)
        {
            // Only the first result set is kept, so the command must return at least one, because
            // an empty Tables collection has no index 0.
            return ExecuteDataSet(cmd).Tables[0];
        }
        public static DataRow ExecuteDataRow(IDbCommand cmd)
        {
            DataTable dt = ExecuteDataTable(cmd);

            // Returns null instead of throwing when the query finds no rows.
            return dt.Rows.Count == 0 ? null : dt.Rows[0];
        }
        public static object ExecuteScalar(IDbCommand cmd)
        {
            Func<IDbCommand, object> f = (d) =>
            {
                return d.ExecuteScalar();
            };
            return execute(cmd, f);
        }
        public static int ExecuteNonQuery(IDbCommand cmd)
        {
            Func<IDbCommand, int> f = (d) =>
            {
                return d.ExecuteNonQuery();
            };

            return execute(cmd, f);
        }
    }
}
