/*
 * Database access contract: EDataProviderType names the backend, and an IDataProvider creates
 * connections, commands and parameters and runs a DataQuery. Each run returns a row, a set, a
 * table, an affected count or a single value.
 */
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;


namespace ZalveRia.Data
{
    public enum EDataProviderType
    {
        SqlServer = 0,
        SqlServerCe = 1,
        MySql = 2,
        Oracle = 3,
        SQLite = 4
    }

    public interface IDataProvider
    {
        string ConnectionString { get; }
        int CommandTimeout { get; }

        EDataProviderType ProviderType { get; }

        IDbConnection   CreateConnection();
        IDbCommand      CreateCommand(DataQuery query);

        DbParameter     CreateParameter(string name, object value);

        /// <summary>
        /// Returns one DataRow, where ExecuteDataTable returns the whole table.
        /// </summary>
        DataRow         ExecuteDataRow(DataQuery query);
        DataSet         ExecuteDataSet(DataQuery query);
        DataTable       ExecuteDataTable(DataQuery query);

        int             ExecuteNonQuery(DataQuery query);
        object          ExecuteScalar(DataQuery query);
    }
}
