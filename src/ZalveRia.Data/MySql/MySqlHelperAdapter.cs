/*
 * Serves as the MySQL data provider: each execute method turns a DataQuery into a command through
 * CreateCommand and hands it to MySqlHelper to run. Parameters arrive either as ready
 * MySqlParameter objects or as plain values, which are bound by position to ?name placeholders
 * found in the SQL text. The connection string and timeout live in MySqlHelper's static
 * properties, so the setters here change them for every instance.
 */
using System;
using System.Data;
using MySql.Data.MySqlClient;
using System.Collections.Generic;
using System.Data.Common;
using System.Text.RegularExpressions;
using System.Linq;
using ZalveRia.Utils;

namespace ZalveRia.Data.MySql
{
    public class MySqlHelperAdapter : IDataProvider
    {
        public MySqlHelperAdapter()
        {
            // This writes the shared static value, so constructing any adapter resets the
            // connection string that all instances use.
            this.ConnectionString = ConfigManager.DefaultDataServer;
        }

        public String ConnectionString
        {
            get
            {
                return MySqlHelper.connectionString;
            }
            protected set
            {
                MySqlHelper.connectionString = value;
            }
        }
        public int CommandTimeout
        {
            get
            {
                return MySqlHelper.commandTimeout;
            }
            protected set
            {
                MySqlHelper.commandTimeout = value;
            }
        }
        public EDataProviderType ProviderType
        {
            get
            {
                return EDataProviderType.MySql;
            }
        }
        public IDbConnection CreateConnection()
        {
            return new MySqlConnection(ConnectionString);
        }
        public IDbCommand CreateCommand(DataQuery query)
        {
            // A command supplied on the query keeps its own connection; otherwise the command gets
            // a new, unopened connection, which MySqlHelper opens and then disposes after running
            // it.
            IDbCommand cmd = query.Command != null ? query.Command : CreateConnection().CreateCommand();

            cmd.CommandText = query.CommandText;
            cmd.CommandType = query.CommandType;
            cmd.CommandTimeout = CommandTimeout;
            // Clearing matters when the query's command is reused, so parameters from an earlier
            // run do not pile up alongside the new ones.
            cmd.Parameters.Clear();
            
            foreach (MySqlParameter p in PrepareCommand(query.CommandText, query.Parameters))
            {
                cmd.Parameters.Add(p);
            }
            return cmd;
        }

        public DbParameter CreateParameter(string name, object value)
        {
            return new MySqlParameter(name, value);
        }

        #region private method
        /// <summary>
        /// Matches ?name placeholders; the lookbehind skips a ? that directly follows another ?, so
        /// ??x produces no match.
        /// </summary>
        private static Regex queryParms = new Regex(@"(?<!\?)\?\w+", RegexOptions.Compiled);
        private MySqlParameter[] PrepareCommand(string commandText, params object[] parameterValues)
        {
            // Only the first element is checked; once it is a MySqlParameter, every element is
            // cast to one in the loop.
            if (parameterValues != null && parameterValues.Length > 0 && parameterValues[0] is MySqlParameter)
            {
                List<MySqlParameter> lp = new List<MySqlParameter>();
                foreach (MySqlParameter p in parameterValues)
                {
                    lp.Add(p);
                }
                return lp.ToArray();

            }
            else
            {
                Dictionary<string, MySqlParameter> d = new Dictionary<string, MySqlParameter>();

                // With null values the result is an empty array; when the text has no
                // placeholders, the values are ignored.
                if (parameterValues != null)
                {
                    MatchCollection mc = queryParms.Matches(commandText);
                    
                    int i = 0;
                    foreach (Match m in mc)
                    {
                        // Values are taken in the order each placeholder first appears, and a
                        // repeated name reuses its first value. Example: "a=?id OR b=?id AND
                        // c=?name" with (5, "x") gives ?id=5 and ?name="x".
                        if (!d.Keys.Contains(m.Value))
                        {
                            d.Add(m.Value, new MySqlParameter(m.Value, parameterValues[i++]));
                        }
                    }
                }

                return d.Values.ToArray();
            }
        }
        #endregion

        #region execute
        
        public DataRow ExecuteDataRow(DataQuery query)
        {
            return MySqlHelper.ExecuteDataRow(CreateCommand(query));
        }

        public DataSet ExecuteDataSet(DataQuery query)
        {
            return MySqlHelper.ExecuteDataSet(CreateCommand(query));
        }

        public DataTable ExecuteDataTable(DataQuery query)
        {
            return MySqlHelper.ExecuteDataTable(CreateCommand(query));
        }


        public int ExecuteNonQuery(DataQuery query)
        {
            return MySqlHelper.ExecuteNonQuery(CreateCommand(query));
        }


        public object ExecuteScalar(DataQuery query)
        {
            return MySqlHelper.ExecuteScalar(CreateCommand(query));
        }
        #endregion
    }
}
