/*
 * Supplies the MySQL forms of the SQL templates: table and field names are quoted in backticks,
 * parameters take a ? prefix, and each statement is a format string with numbered slots such as
 * {0} and {1}. Paging uses MySQL's LIMIT offset,count form.
 */
using System;
using ZalveRia.Data.Parser.Base;

namespace ZalveRia.Data.Parser
{
    /// <summary>
    /// MySQL 的 Sql 语法解析器
    /// </summary>
    internal class MySqlParser : SqlParserBase
    {
        public MySqlParser(ISqlParserData sqlParserData) : base(sqlParserData) { }

        protected override String GetTableName(String entityName) { return "`" + entityName + "`"; }

        protected override String GetFieldName(String fieldName) { return "`" + fieldName + "`"; }

        /// <summary>
        /// MySqlHelperAdapter binds only ?name parameters.
        /// </summary>
        protected override String GetParmName(String fieldName) { return "?" + fieldName; }

        protected override DataQuery GetInsertCondition()
        {
            // The second statement reads the new auto-increment value, which LAST_INSERT_ID only
            // returns on the connection that did the insert, so both statements must run in the
            // same batch.
            return new DataQuery { CommandText = "insert into {0} ({1}) values ({2}); select LAST_INSERT_ID()" };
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
            // MySQL reads LIMIT a,b as skip a rows and then return at most b, so {3} must receive
            // the offset and {4} the row count.
            return new DataQuery { CommandText = "select {0} from {1} where {2} limit {3},{4}" };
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
        /// page counts from zero: page 2 with 10 items per page gives limit 20,10, which returns
        /// rows 21 to 30. The count query wraps sql as a derived table, which MySQL requires to
        /// carry an alias, here t.
        /// </summary>
        protected override DataQuery[] GetPageCondition(Int64 page, Int64 itemsPerPage, String sql, params Object[] args)
        {
            return new DataQuery[]
            {
                new DataQuery { CommandText = sql + " limit " + (page * itemsPerPage) + "," + itemsPerPage, Parameters = args },
                new DataQuery { CommandText = "select count(*) from (" + sql + ") t", Parameters = args }
            };
        }
    }
}
