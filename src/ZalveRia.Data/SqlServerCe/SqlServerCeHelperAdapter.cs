/*
 * Implements the data provider for SQL Server Compact by turning a DataQuery into a command with
 * parameters and handing it to SqlServerCeHelper. Its connection string and timeout live in the
 * helper's static properties, so the constructor's write applies to all adapters at once.
 * Parameters arrive either as ready SqlCeParameter objects or as plain values matched in order to
 * the @names in the command text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.Text.RegularExpressions;
using ZalveRia.Utils;

namespace ZalveRia.Data.SqlServerCe
{
    public class SqlServerCeHelperAdapter : IDataProvider
    {
        public SqlServerCeHelperAdapter()
        {
            this.ConnectionString = ConfigManager.DefaultDataServer;
        }

        public string ConnectionString
        {
            get { return SqlServerCeHelper.connectionString; }
            protected set { SqlServerCeHelper.connectionString = value; }
        }

        public int CommandTimeout
        {
            get { return SqlServerCeHelper.commandTimeout; }
            protected set { SqlServerCeHelper.commandTimeout = value; }
        }

        public EDataProviderType ProviderType
        {
            get { return EDataProviderType.SqlServerCe; }
        }

        public IDbConnection CreateConnection()
        {
            return new SqlCeConnection(ConnectionString);
        }

        public IDbCommand CreateCommand(DataQuery query)
        {
            // A command already on the query is reused; clearing its parameters keeps a rerun from
            // piling up duplicates.
            var command = (query.Command ?? CreateConnection().CreateCommand());
            command.CommandText = query.CommandText;
            command.CommandType = query.CommandType;
            command.CommandTimeout = this.CommandTimeout;
            command.Parameters.Clear();
            foreach (var parameter in PrepareCommand(query.CommandText, query.Parameters))
                command.Parameters.Add(parameter);
            return command;
        }

        public DbParameter CreateParameter(string name, object value)
        {
            return new SqlCeParameter(name, value);
        }

        private static Regex queryParms = new Regex(@"(?<!@)@\w+", RegexOptions.Compiled);

        private SqlCeParameter[] PrepareCommand(string commandText, params object[] parameterValues)
        {
            // Only the first value is checked; when it is a SqlCeParameter, the whole array is
            // taken as parameters and passed through as they are.
            if (parameterValues != null && parameterValues.Length > 0 && parameterValues[0] is SqlCeParameter)
            {
                List<SqlCeParameter> sqlParameterList = new List<SqlCeParameter>();
                foreach (SqlCeParameter parameter in parameterValues)
                    sqlParameterList.Add(parameter);
                return sqlParameterList.ToArray();
            }
            else
            {
                Dictionary<string, SqlCeParameter> dic = new Dictionary<string, SqlCeParameter>();
                if (parameterValues != null)
                {
                    int index = 0;
                    // Values bind in order of each name's first appearance, and a repeated name
                    // reuses its value: "select @a, @b, @a" with {1, 2} gives @a=1 and @b=2, since
                    // index only advances for new names.
                    foreach (Match key in queryParms.Matches(commandText))
                        if (!dic.Keys.Contains(key.Value))
                            dic.Add(key.Value, new SqlCeParameter(key.Value, parameterValues[index++]));
                }
                return dic.Values.ToArray();
            }
        }

        /// <summary>
        /// Splits only on a GO line bounded by bare \n line feeds; text with \r\n endings stays one
        /// piece.
        /// </summary>
        private static string[] splitGO = new string[] { "\nGO\n" };

        public DataRow ExecuteDataRow(DataQuery query)
        {
            return SqlServerCeHelper.ExecuteDataRow(CreateCommand(query));
        }

        public DataSet ExecuteDataSet(DataQuery query)
        {
            return SqlServerCeHelper.ExecuteDataSet(CreateCommand(query));
        }

        public DataTable ExecuteDataTable(DataQuery query)
        {
            return SqlServerCeHelper.ExecuteDataTable(CreateCommand(query));
        }

        public int ExecuteNonQuery(DataQuery query)
        {
            return SqlServerCeHelper.ExecuteNonQuery(CreateCommand(query));
        }

        public object ExecuteScalar(DataQuery query)
        {
            // Each piece is written back into query.CommandText, which changes the caller's query,
            // and runs with the same parameter values. Only the last piece's scalar is returned,
            // so "insert ...\nGO\nselect @@IDENTITY" returns the identity from the select.
            var cmdTexts = query.CommandText.Split(splitGO, StringSplitOptions.RemoveEmptyEntries);
            object obj = null;
            foreach (var cmdText in cmdTexts)
            {
                query.CommandText = cmdText;
                obj = SqlServerCeHelper.ExecuteScalar(CreateCommand(query));
            }
            return obj;
        }
    }
}
