// Stand-in for SQL Server Compact's ADO.NET classes (System.Data.SqlServerCe), written for
// ZalveRia's SqlServerCeHelper and SqlServerCeHelperAdapter. The Compact engine is Windows-only,
// so these classes hand on to SQLite (Microsoft.Data.Sqlite) on the file that the connection
// string's Data Source names; ZalveRia.sql beside this file creates its tables.
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeConnection : SqliteConnection
    {
        public SqlCeConnection(string connectionString) : base(connectionString) { }

        public override SqliteCommand CreateCommand()
        {
            // Carries the connection's pending transaction, as SQLite's own COMMIT and ROLLBACK need.
            return new SqlCeCommand { Connection = this, Transaction = base.CreateCommand().Transaction };
        }
    }

    /// <summary>
    /// Carries over the two Compact forms that SQLite lacks: @@IDENTITY and
    /// OFFSET n ROWS FETCH NEXT m ROWS ONLY.
    /// </summary>
    public class SqlCeCommand : SqliteCommand
    {
        private static Regex rxIdentity = new Regex(@"@@IDENTITY", RegexOptions.IgnoreCase);
        private static Regex rxOffset = new Regex(@"\boffset\s+(\d+)\s+rows\s+fetch\s+next\s+(\d+)\s+rows\s+only", RegexOptions.IgnoreCase);

        public override string CommandText
        {
            get { return base.CommandText; }
            set
            {
                string text = rxIdentity.Replace(value ?? string.Empty, "last_insert_rowid()");
                base.CommandText = rxOffset.Replace(text, "limit $2 offset $1");
            }
        }
    }

    public class SqlCeParameter : SqliteParameter
    {
        public SqlCeParameter(string parameterName, object value) : base(parameterName, value) { }
    }

    /// <summary>
    /// Fills a table whose columns take the declared Compact types of the table's columns, since
    /// SQLite itself only keeps integers, reals, text and blobs.
    /// </summary>
    public class SqlCeDataAdapter : DbDataAdapter
    {
        private SqlCeCommand command;

        public SqlCeDataAdapter(SqlCeCommand selectCommand)
        {
            this.command = selectCommand;
        }

        public override int Fill(DataSet dataSet)
        {
            DataTable table = dataSet.Tables.Add();
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                Type[] types = new Type[reader.FieldCount];
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    types[i] = GetColumnType(reader.GetDataTypeName(i));
                    string name = reader.GetName(i);
                    // Repeated names (a join's "*") get a suffix, as a DataTable needs unique names.
                    for (int n = 1; table.Columns.Contains(name); n++)
                        name = reader.GetName(i) + n;
                    table.Columns.Add(name, types[i]);
                }
                while (reader.Read())
                {
                    object[] values = new object[reader.FieldCount];
                    for (int i = 0; i < reader.FieldCount; i++)
                        values[i] = reader.IsDBNull(i) ? DBNull.Value : ToColumnType(reader.GetValue(i), types[i]);
                    table.Rows.Add(values);
                }
            }
            return table.Rows.Count;
        }

        private static Type GetColumnType(string declaredType)
        {
            string type = (declaredType ?? string.Empty).ToLowerInvariant();
            if (type.Contains("uniqueidentifier")) return typeof(Guid);
            if (type.Contains("bigint")) return typeof(long);
            if (type.Contains("int")) return typeof(int);
            if (type.Contains("datetime")) return typeof(DateTime);
            if (type.Contains("numeric") || type.Contains("decimal") || type.Contains("money")) return typeof(decimal);
            if (type == "bit") return typeof(bool);
            if (type.Contains("float") || type.Contains("real")) return typeof(double);
            if (type.Contains("char") || type.Contains("text")) return typeof(string);
            return typeof(object);
        }

        private static object ToColumnType(object value, Type type)
        {
            if (type == typeof(object) || type.IsInstanceOfType(value))
                return value;
            if (type == typeof(Guid))
                return value is byte[] bytes ? new Guid(bytes) : Guid.Parse(value.ToString());
            if (type == typeof(DateTime))
                return DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture);
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
