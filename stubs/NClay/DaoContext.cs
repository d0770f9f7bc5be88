// Stand-in for NClay's DaoContext (NClay.Data): add, load, edit, list, count and delete of the
// mapped classes, through MySql.Data on the connection string named "NClay" in the program's
// App.config.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using MySql.Data.MySqlClient;
using NClay.Data.Expressions;
using NClay.Data.Mappings;

namespace NClay.Data
{
    public static class DaoContext
    {
        private class Column
        {
            public PropertyInfo Property;
            public string Name;
            public string FullName;
            public bool IsKey;
        }

        private static string TableName(Type type)
        {
            var attr = type.GetCustomAttribute<TableMapperAttribute>(false);
            return attr == null || string.IsNullOrEmpty(attr.Name) ? type.Name : attr.Name;
        }

        /// <summary>
        /// A view's source is its GetTable's joins, else the class's own table.
        /// </summary>
        private static string FromText(Type type)
        {
            if (typeof(IView).IsAssignableFrom(type))
                return ((IView)Activator.CreateInstance(type)).GetTable().FromText;
            return TableName(type);
        }

        /// <summary>
        /// Each mapped property, named by its own class's table, so a view's inherited columns
        /// name the table they come from.
        /// </summary>
        private static List<Column> Columns(Type type)
        {
            return type.GetProperties()
                .Select(p => new { p, attr = p.GetCustomAttribute<ColumnAttribute>(true) })
                .Where(d => d.attr != null)
                .Select(d => new Column { Property = d.p, Name = d.attr.Name, FullName = TableName(d.p.DeclaringType) + "." + d.attr.Name, IsKey = d.attr is PrimaryKeyAttribute })
                .ToList();
        }

        private static MySqlCommand Command(MySqlConnection conn, string sql, List<object> values)
        {
            var cmd = new MySqlCommand(sql, conn);
            for (int i = 0; i < values.Count; i++)
                cmd.Parameters.AddWithValue("@p" + i, values[i]);
            return cmd;
        }

        private static T Execute<T>(string sql, List<object> values, Func<MySqlCommand, T> action)
        {
            using (var conn = new MySqlConnection(ConfigurationManager.ConnectionStrings["NClay"].ConnectionString))
            {
                conn.Open();
                return action(Command(conn, sql, values));
            }
        }

        private static string Parameter(List<object> values, object value)
        {
            values.Add(value);
            return "@p" + (values.Count - 1);
        }

        private static object ToPropertyType(object value, Type type)
        {
            if (type.IsInstanceOfType(value))
                return value;
            if (type == typeof(Guid))
                return Guid.Parse(value.ToString());
            return Convert.ChangeType(value, type);
        }

        private static IList<T> Select<T>(string sql, List<object> values) where T : new()
        {
            var columns = Columns(typeof(T));
            return Execute(sql, values, cmd =>
            {
                var list = new List<T>();
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        T entity = new T();
                        for (int i = 0; i < columns.Count; i++)
                            if (!reader.IsDBNull(i))
                                columns[i].Property.SetValue(entity, ToPropertyType(reader.GetValue(i), columns[i].Property.PropertyType));
                        list.Add(entity);
                    }
                }
                return list;
            });
        }

        public static int Add(object entity)
        {
            var columns = Columns(entity.GetType());
            var values = new List<object>();
            string parameters = string.Join(",", columns.Select(c => Parameter(values, c.Property.GetValue(entity))));
            return Execute("insert into " + TableName(entity.GetType()) + " (" + string.Join(",", columns.Select(c => c.Name)) + ") values (" + parameters + ")", values, cmd => cmd.ExecuteNonQuery());
        }

        public static int Edit(object entity)
        {
            var columns = Columns(entity.GetType());
            var values = new List<object>();
            string set = string.Join(",", columns.Where(c => !c.IsKey).Select(c => c.Name + "=" + Parameter(values, c.Property.GetValue(entity))));
            string where = string.Join(" and ", columns.Where(c => c.IsKey).Select(c => c.Name + "=" + Parameter(values, c.Property.GetValue(entity))));
            return Execute("update " + TableName(entity.GetType()) + " set " + set + " where " + where, values, cmd => cmd.ExecuteNonQuery());
        }

        /// <summary>
        /// The row whose primary key is key, or null when there is none.
        /// </summary>
        public static T Load<T>(object key) where T : new()
        {
            var columns = Columns(typeof(T));
            var values = new List<object> { key };
            string sql = "select " + string.Join(",", columns.Select(c => c.FullName)) + " from " + TableName(typeof(T)) + " where " + columns.First(c => c.IsKey).FullName + "=@p0";
            return Select<T>(sql, values).FirstOrDefault();
        }

        public static int Delete<T>(Expression expression)
        {
            var values = new List<object>();
            string where = expression.Render(values);
            return Execute("delete from " + TableName(typeof(T)) + " where " + where, values, cmd => cmd.ExecuteNonQuery());
        }

        internal static IList<T> List<T>(Expression expression) where T : new()
        {
            var values = new List<object>();
            string where = expression.Render(values);
            return Select<T>("select " + string.Join(",", Columns(typeof(T)).Select(c => c.FullName)) + " from " + FromText(typeof(T)) + " where " + where, values);
        }

        internal static int CountOf<T>(Expression expression)
        {
            var values = new List<object>();
            string where = expression.Render(values);
            return Execute("select count(*) from " + FromText(typeof(T)) + " where " + where, values, cmd => Convert.ToInt32(cmd.ExecuteScalar()));
        }
    }
}
