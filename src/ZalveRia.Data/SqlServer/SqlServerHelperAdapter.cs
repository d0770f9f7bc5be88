/*
 * Adapts DataQuery objects to SQL Server by turning each one into a configured command and passing
 * it to SqlServerHelper to run. CreateCommand is the hub. It reuses or creates a command, copies
 * the text, type and timeout onto it, and fills its parameters through PrepareCommand.
 * PrepareCommand either accepts ready SqlParameter objects or binds plain values to the @names
 * found in the SQL text. The connection string and timeout live in SqlServerHelper's static
 * members, so all instances read and write the same values, and constructing a new instance resets
 * the connection string for every instance.
 */
namespace ZalveRia.Data.SqlServer
{
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Text.RegularExpressions;

    /// <summary>
    /// 支持Microsoft SQL Server的 <see cref="IDataProvider"/> 实现
    /// </summary>
    public class SqlServerHelperAdapter : IDataProvider
    {
        /// <summary>
        /// 初始化 <see cref="SqlServerHelperAdapter"/> 类的新实例
        /// </summary>
        public SqlServerHelperAdapter()
        {
            // Overwrites the shared static connection string, which also changes it for any other
            // instance.
            this.ConnectionString = Utils.ConfigManager.DefaultDataServer;
        }

        /// <summary>
        /// 连接字符串
        /// </summary>
        public string ConnectionString
        {
            get
            {
                return SqlServerHelper.connectionString;
            }

            protected set
            {
                SqlServerHelper.connectionString = value;
            }
        }

        /// <summary>
        /// 设置执行命令超时时间，单位是秒
        /// </summary>
        public int CommandTimeout
        {
            get
            {
                return SqlServerHelper.commandTimeout;
            }

            protected set
            {
                SqlServerHelper.commandTimeout = value;
            }
        }

        /// <summary>
        /// 获取数据服务类型
        /// </summary>
        public EDataProviderType ProviderType
        {
            get
            {
                return EDataProviderType.SqlServer;
            }
        }

        /// <summary>
        /// 创建对数据源的连接对象
        /// </summary>
        /// <returns>数据连接对象</returns>
        public IDbConnection CreateConnection()
        {
            return new SqlConnection(this.ConnectionString);
        }

        /// <inheritdoc/>
        public IDbCommand CreateCommand(DataQuery query)
        {
            // A command supplied by the query is reused along with its own connection. Otherwise a
            // new, closed connection is created, and SqlServerHelper.execute opens and disposes it
            // around the one call.
            IDbCommand cmd = query.Command ?? this.CreateConnection().CreateCommand();
            cmd.CommandText = query.CommandText;
            cmd.CommandType = query.CommandType;
            cmd.CommandTimeout = this.CommandTimeout;

            // Clearing first stops parameters from a reused command's earlier run from piling up
            // or repeating names.
            cmd.Parameters.Clear();
            foreach (SqlParameter p in this.PrepareCommand(query.CommandText, query.Parameters))
            {
                cmd.Parameters.Add(p);
            }

            return cmd;
        }

        /// <inheritdoc/>
        public DbParameter CreateParameter(string name, object value)
        {
            return new SqlParameter(name, value);
        }

        private static Regex queryParms = new Regex(@"(?<!@)@\w+", RegexOptions.Compiled);
        private SqlParameter[] PrepareCommand(string commandText, params object[] parameterValues)
        {
            // Only the first element is checked. If it is a SqlParameter, every value is taken as
            // it is, and a later element of another type throws InvalidCastException in the loop's
            // cast.
            if (parameterValues != null && parameterValues.Length > 0 && parameterValues[0] is SqlParameter)
            {
                List<SqlParameter> ps = new List<SqlParameter>();
                foreach (SqlParameter p in parameterValues)
                {
                    ps.Add(p);
                }

                return ps.ToArray();
            }

            Dictionary<string, SqlParameter> parameterCollection = new Dictionary<string, SqlParameter>();
            // A null value array gives no parameters, even when the text names some.
            if (parameterValues != null)
            {
                int index = 0;
                // Values bind to distinct names in order of first appearance. For "WHERE a=@id OR
                // b=@id AND c=@name" with values (5, "x"), @id gets 5 and @name gets "x", and the
                // repeated @id shares one parameter. More distinct names than values throws
                // IndexOutOfRangeException; extra values are ignored.
                foreach (Match match in queryParms.Matches(commandText))
                {
                    if (!parameterCollection.Keys.Contains(match.Value))
                    {
                        parameterCollection.Add(match.Value, new SqlParameter(match.Value, parameterValues[index++]));
                    }
                }
            }

            return parameterCollection.Values.ToArray();
        }

        /// <summary>
        /// 执行SQL命令，返回DataRow。
        /// </summary>
        /// <param name="query">数据查询体</param>
        /// <returns>DataSet 中的第一个表的第一行，且为 System.Data.DataRow；若没有行，则返回空值</returns>
        public DataRow ExecuteDataRow(DataQuery query)
        {
            // Each Execute method builds a fresh command from the query and delegates to
            // SqlServerHelper, so that class's open-and-close handling of connections applies.
            return SqlServerHelper.ExecuteDataRow(this.CreateCommand(query));
        }

        /// <summary>
        /// 执行SQL命令，返回DataSet对象。
        /// </summary>
        /// <param name="query">数据查询体</param>
        /// <returns>DataSet对象，返回的是包括若干结果集的集合
        /// 即便没有结果，这里也会返回一个实例，其结果集的集合可能为空</returns>
        public DataSet ExecuteDataSet(DataQuery query)
        {
            return SqlServerHelper.ExecuteDataSet(this.CreateCommand(query));
        }

        /// <summary>
        /// 执行SQL命令，返回第一个结果表
        /// </summary>
        /// <param name="query">数据查询体</param>
        /// <returns>数据表</returns>
        public DataTable ExecuteDataTable(DataQuery query)
        {
            // Throws when the query returns no result set, because the helper indexes Tables[0].
            return SqlServerHelper.ExecuteDataTable(this.CreateCommand(query));
        }

        /// <summary>
        /// 执行 SQL 命令，不返回结果集
        /// </summary>
        /// <param name="query">数据查询体</param>
        /// <returns>该命令影响的行数</returns>
        public int ExecuteNonQuery(DataQuery query)
        {
            return SqlServerHelper.ExecuteNonQuery(this.CreateCommand(query));
        }

        /// <summary>
        /// 执行SQL命令，返回首行首列，其他列被忽略
        /// </summary>
        /// <param name="query">数据查询体</param>
        /// <returns>首行首列，其他列被忽略；如果未返回行，则返回 null 引用 </returns>
        public object ExecuteScalar(DataQuery query)
        {
            // Gives null when no row is returned and DBNull.Value when the first cell is NULL.
            return SqlServerHelper.ExecuteScalar(this.CreateCommand(query));
        }
    }
}
