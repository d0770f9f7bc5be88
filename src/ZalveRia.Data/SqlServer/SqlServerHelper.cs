/*
 * Runs an ADO.NET command against SQL Server and returns the result as a DataSet, DataTable,
 * DataRow, scalar or affected-row count. Every public method goes through execute, which opens the
 * command's connection only when it is closed and closes it again after the single call; an
 * already-open connection is left open for its owner. ExecuteDataTable and ExecuteDataRow build on
 * ExecuteDataSet, so each call fills a whole DataSet before taking its first table or row. The
 * connection string and timeout are static, so every caller in the process shares them.
 */
namespace ZalveRia.Data.SqlServer
{
    using System;
    using System.Data;
    using System.Data.SqlClient;

    /// <summary>
    /// 通用 Microsoft Sql Server 数据访问帮助类。可作为业务逻辑层访问数据库的通用类
    /// </summary>
    internal sealed class SqlServerHelper
    {
        /// <summary>
        /// 数据库连接字符串
        /// </summary>
        /// <value>The connection string.</value>
        public static string connectionString { get; set; }

        /// <summary>
        /// Defaults to 300 seconds. Nothing in this class applies it;
        /// SqlServerHelperAdapter.CreateCommand copies it onto each command it builds.
        /// </summary>
        private static int _commandTimeout = 300;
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
        #region private utility methods

        /// <summary>
        /// 打开可用连接，执行libraray提供的封装方法外部方法，然后关闭连接
        /// </summary>
        /// <typeparam name="T">返回值类型</typeparam>
        /// <param name="cmd">数据库命令</param>
        /// <param name="action">对数据库命令的外部操作</param>
        /// <returns>操作结果</returns>
        private static T execute<T>(IDbCommand cmd, Func<IDbCommand, T> action)
        {
            IDbConnection conn = cmd.Connection;
            // A closed connection belongs to this call. The using block disposes it once the
            // action returns or throws, so the connection is closed again after every call.
            if (conn.State == ConnectionState.Closed)
            {
                using (conn)
                {
                    conn.Open();
                    return action(cmd);
                }
            }
            else
            {
                // An open connection, for example one used by a caller's transaction, is used as
                // it is and left open.
                return action(cmd);
            }
        }

        #endregion private utility methods

        #region ExecuteDataset

        /// <summary>
        /// 执行SQL命令，返回DataSet对象。
        /// </summary>
        /// <param name="cmd">数据已命令</param>
        /// <returns>DataSet对象，返回的是包括若干结果集的集合
        /// 即便没有结果，这里也会返回一个实例，其结果集的集合可能为空</returns>
        public static DataSet ExecuteDataSet(IDbCommand cmd)
        {
            return execute(cmd, d =>
            {
                // The connection is already open by this point. Fill adds one DataTable for each
                // result set the command returns.
                IDataAdapter adp = new SqlDataAdapter(d as SqlCommand);
                DataSet ds = new DataSet();
                adp.Fill(ds);
                return ds;
            });
        }

        #endregion ExecuteDataset

        #region ExecuteDataTable

        /// <summary>
        /// 执行SQL命令，返回第一个结果表
        /// </summary>
        /// <param name="cmd">数据库命令</param>
        /// <returns>数据表</returns>
        public static DataTable ExecuteDataTable(IDbCommand cmd)
        {
            // Throws IndexOutOfRangeException when the command returns no result set, such as a
            // plain UPDATE, because Tables is then empty.
            return ExecuteDataSet(cmd).Tables[0];
        }

        #endregion ExecuteDataTable

        #region ExecuteDataRow

        /// <summary>
        /// 执行SQL命令，返回DataRow。
        /// </summary>
        /// <param name="cmd">数据库命令</param>
        /// <returns>DataSet 中的第一个表的第一行，且为 System.Data.DataRow；若没有行，则返回空值</returns>
        public static DataRow ExecuteDataRow(IDbCommand cmd)
        {
            DataTable dataTable = ExecuteDataTable(cmd);
            // An empty first table gives null instead of an exception. A missing table still
            // throws inside ExecuteDataTable.
            if (dataTable.Rows.Count == 0)
            {
                return null;
            }

            return dataTable.Rows[0];
        }

        #endregion ExecuteDataRow

        #region ExecuteScalar

        /// <summary>
        /// 执行SQL命令，返回首行首列，其他列被忽略
        /// </summary>
        /// <param name="cmd">数据库命令</param>
        /// <returns>首行首列，其他列被忽略；如果未返回行，则返回 null 引用 </returns>
        public static object ExecuteScalar(IDbCommand cmd)
        {
            // Returns null when no row comes back, and DBNull.Value when the first cell holds SQL
            // NULL.
            return execute(cmd, d => d.ExecuteScalar());
        }

        #endregion ExecuteScalar

        #region ExecuteNonQuery

        /// <summary>
        /// 执行 SQL 命令，不返回结果集
        /// </summary>
        /// <param name="cmd">数据库命令</param>
        /// <returns>该命令影响的行数</returns>
        public static int ExecuteNonQuery(IDbCommand cmd)
        {
            // ADO.NET reports -1 for statements such as SELECT that affect no rows.
            return execute(cmd, d => d.ExecuteNonQuery());
        }

        #endregion ExecuteNonQuery
    }
}
