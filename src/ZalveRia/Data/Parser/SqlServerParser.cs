using System;
using System.Linq;
using System.Text.RegularExpressions;
using ZalveRia.Data.Parser.Base;

namespace ZalveRia.Data.Parser
{
    /// <summary>
    /// Microsoft SQL Server 的 Sql 语法解析器
    /// </summary>
    internal class SqlServerParser : SqlParserBase
    {
        public SqlServerParser(ISqlParserData sqlParserData) : base(sqlParserData) { }

        protected override String GetTableName(String entityName) { return "[" + entityName + "]"; }

        protected override String GetFieldName(String fieldName) { return "[" + fieldName + "]"; }

        protected override String GetParmName(String fieldName) { return "@" + fieldName; }

        /// <summary>
        /// OFFSET needs an order: the first primary field, else the first field.
        /// </summary>
        protected String GetOrderField()
        {
            var field = entityDef.EntityFieldInfos.Where(d => d.Value.IsPrimaryField == true).Concat(entityDef.EntityFieldInfos).First();
            return GetFieldName(field.Value.FieldName);
        }

        protected override DataQuery GetInsertCondition()
        {
            return new DataQuery { CommandText = "insert into {0} ({1}) values ({2}); select SCOPE_IDENTITY()" };
        }

        protected override DataQuery GetUpdateCondition()
        {
            return new DataQuery { CommandText = "update {0} set {1} where {2}" };
        }

        protected override DataQuery GetSelectCondition()
        {
            return new DataQuery { CommandText = "select {0} from {1} where {2}" };
        }

        protected override DataQuery GetSelectCondition(String sql, params Object[] parms)
        {
            return new DataQuery { CommandText = "select {0} from {1} where {2}" };
        }

        protected override DataQuery GetSelectCondition(Int32 skip, Int32 take)
        {
            return new DataQuery { CommandText = "select {0} from {1} where {2} order by " + GetOrderField() + " offset {3} rows fetch next {4} rows only" };
        }

        protected override DataQuery GetCountCondition()
        {
            return new DataQuery { CommandText = "select count(*) from {0} where {1}" };
        }

        protected override DataQuery GetDeleteCondition()
        {
            return new DataQuery { CommandText = "delete from {0} where {1}" };
        }

        /// <summary>
        /// The SQL's own trailing ORDER BY, outside any parentheses.
        /// </summary>
        private static Regex rxTrailingOrderBy = new Regex(@"\s+order\s+by\s+(?:[^()]|\([^()]*\))+$", RegexOptions.IgnoreCase);

        protected override DataQuery[] GetPageCondition(Int64 page, Int64 itemsPerPage, String sql, params Object[] args)
        {
            // The caller's order stays; the key's order is added only when the SQL has none. The
            // count runs over the SQL without its order, which a subquery may not hold.
            String order = rxTrailingOrderBy.Match(sql).Value;
            String unordered = sql.Substring(0, sql.Length - order.Length);
            return new DataQuery[]
            {
                new DataQuery { CommandText = unordered + (order.Length > 0 ? order : " order by " + GetOrderField()) + " offset " + (page * itemsPerPage) + " rows fetch next " + itemsPerPage + " rows only", Parameters = args },
                new DataQuery { CommandText = "select count(*) from (" + unordered + ") t", Parameters = args }
            };
        }
    }
}
