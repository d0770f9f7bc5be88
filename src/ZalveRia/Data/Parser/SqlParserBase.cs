/*
 * Builds the SQL commands for one entity. Provider-specific subclasses supply name-quoting hooks
 * and DataQuery templates whose CommandText holds format placeholders. Each Get*Command method
 * takes its template and fills the placeholders with the table, the column list and a WHERE clause
 * built from the entity's non-null property values, in definition order. The values are attached
 * as Parameters. The entity and its definition are read through ISqlParserData each time they are
 * used.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using ZalveRia.Mapper.Base;
using ZalveRia.Utils;
using ZalveRia.Data.Parser.Base;

namespace ZalveRia.Data.Parser
{
    internal abstract class SqlParserBase
    {
        /// <summary>
        ///  匹配 select 语法开始
        /// </summary>
        private static Regex rxSelect = new Regex(@"^\s*(SELECT|EXECUTE|CALL)\s", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// 匹配 from 语法
        /// </summary>
        private static Regex rxFrom = new Regex(@"\s*FROM\s", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// Called through Activator by SqlParserProvider.GetInstance with the entity data to work
        /// on.
        /// </summary>
        public SqlParserBase(ISqlParserData sqlParserData)
        {
            this.sqlParserData = sqlParserData;
        }

        private ISqlParserData sqlParserData;
        /// <summary>
        /// Re-read from sqlParserData on every access rather than cached.
        /// </summary>
        protected Object entity { get { return sqlParserData.Entity; } }
        protected ZalveRia.Aspect.Definition.EntityDefinition entityDef { get { return sqlParserData.EntityDefinition; } }

        #region 不同数据库驱动的Sql语句拼接方法
        /// <summary>
        /// Hooks that quote or prefix table, column and parameter names in the provider's syntax.
        /// </summary>
        protected abstract String GetTableName(String entityName);
        protected abstract String GetFieldName(String fieldName);
        protected abstract String GetParmName(String fieldName);

        /// <summary>
        /// Templates with format placeholders: insert {0} table, {1} columns, {2} parameter names;
        /// update {0} table, {1} SET list, {2} key condition; delete {0} table, {1} condition;
        /// count {0} table source, {1} condition.
        /// </summary>
        protected abstract DataQuery GetInsertCondition();
        protected abstract DataQuery GetUpdateCondition();
        /// <summary>
        /// Select {0} column list, {1} table source, {2} condition; the skip/take form also
        /// receives skip as {3} and take as {4}.
        /// </summary>
        protected abstract DataQuery GetSelectCondition();
        protected abstract DataQuery GetSelectCondition(String sql, params Object[] parms);
        protected abstract DataQuery GetSelectCondition(Int32 skip, Int32 take);
        protected abstract DataQuery GetCountCondition();
        protected abstract DataQuery GetDeleteCondition();
        /// <summary>
        /// Paging is left entirely to the subclass; the base adds nothing to its queries.
        /// </summary>
        protected abstract DataQuery[] GetPageCondition(Int64 page, Int64 itemsPerPage, String sql, params Object[] args);
        #endregion

        /// <summary>
        /// Obtained when the parser is constructed, and used only to create provider parameter
        /// objects for UPDATE.
        /// </summary>
        private IDataProvider dataProvider = Data.DataProvider.GetInstance();

        protected virtual String GetQueryTable()
        {
            StringBuilder sbSql = new StringBuilder();
            // For example, a JoinMethod string "{0} LEFT JOIN {1}" with table T and target U gives
            // the quoted T followed by "LEFT JOIN U".
            sbSql.AppendFormat(entityDef.EntityInfo.JoinMethod.ToString(), GetTableName(entityDef.EntityInfo.TableName), entityDef.EntityInfo.JoinTarget);
            return sbSql.ToString();
        }

        protected virtual String GetQueryField()
        {
            StringBuilder sbSql = new StringBuilder();

            // Each column is qualified by its own table, or by the entity's table when it has
            // none. For fields a and b on table T this gives "T.a,T.b" (after quoting), since the
            // trailing comma is trimmed.
            foreach (KeyValuePair<String, Aspect.Definition.EntityFieldInfo> pair in entityDef.EntityFieldInfos)
            {
                // Only null falls back to the entity table; an empty table name is used as it is.
                string tableName = pair.Value.TableName ?? entityDef.EntityInfo.TableName;
                string fieldName = pair.Value.FieldName;
                sbSql.AppendFormat("{0}.{1},", GetTableName(tableName), GetFieldName(fieldName));
            }
            return sbSql.ToString().TrimEnd(',');
        }

        /// <summary>
        /// Only fields whose current value is non-null become conditions, each formatted by its
        /// SelectMethod and followed by " AND ". The values are collected as raw objects in the
        /// same order. For example, with only Id = 3 set and the method "{0}={1}", the text is
        /// "T.Id=pId", where pId is the provider's parameter name, and the parameters are [3]. With
        /// no non-null values the text is "1=1".
        /// </summary>
        protected virtual void GetQueryCondition(out String commandText, out Object[] parameters)
        {
            StringBuilder sbWhere = new StringBuilder();
            List<Object> @params = new List<Object>();

            foreach (KeyValuePair<String, Aspect.Definition.EntityFieldInfo> pair in entityDef.EntityFieldInfos)
            {
                if (pair.Value.GetValue(entity) != null)
                {
                    string tableName = pair.Value.TableName ?? entityDef.EntityInfo.TableName;
                    string fieldName = pair.Value.FieldName;
                    sbWhere.AppendFormat(pair.Value.SelectMethod + " AND ", GetTableName(tableName) + "." + GetFieldName(fieldName), GetParmName(fieldName));
                    @params.Add(pair.Value.GetValue(entity));
                }
            }

            if (@params.Count > 0)
            {
                // Removes the final " AND ", which is exactly 5 characters.
                sbWhere.Remove(sbWhere.Length - 5, 5);
            }
            else
            {
                sbWhere.Append("1=1");
            }

            commandText = sbWhere.ToString();
            parameters = @params.ToArray();
        }


        /// <summary>
        /// Only non-null values are inserted, and the columns, parameter names and values share one
        /// order. With no non-null value all three lists stay empty.
        /// </summary>
        internal DataQuery GetInsertCommand()
        {
            StringBuilder sbField = new StringBuilder();
            StringBuilder sbParamName = new StringBuilder();
            List<Object> @params = new List<Object>();

            foreach (KeyValuePair<String, Aspect.Definition.EntityFieldInfo> pair in entityDef.EntityFieldInfos)
            {
                if (pair.Value.GetValue(entity) != null)
                {
                    sbField.AppendFormat("{0},", GetFieldName(pair.Value.FieldName));
                    sbParamName.AppendFormat("{0},", GetParmName(pair.Value.FieldName));
                    @params.Add(pair.Value.GetValue(entity));
                }
            }

            if (@params.Count > 0)
            {
                sbField.Remove(sbField.Length - 1, 1);
                sbParamName.Remove(sbParamName.Length - 1, 1);
            }

            DataQuery query = GetInsertCondition();
            query.CommandText = String.Format(query.CommandText, GetTableName(entityDef.EntityInfo.TableName), sbField, sbParamName);
            query.Parameters = @params.ToArray();
            return query;
        }

        /// <summary>
        /// Every field is written, with null sent as DBNull. Primary fields go to the WHERE part
        /// joined by " and ", and all others go to the SET list. Parameters are provider parameter
        /// objects from CreateParameter, covering both groups in definition order.
        /// </summary>
        internal DataQuery GetUpdateCommand()
        {
            StringBuilder sbField = new StringBuilder();
            StringBuilder sbWhere = new StringBuilder();
            List<Object> @params = new List<Object>();

            foreach (KeyValuePair<String, Aspect.Definition.EntityFieldInfo> pair in entityDef.EntityFieldInfos)
            {
                // A null IsPrimaryField counts as a non-key column.
                if (pair.Value.IsPrimaryField != true)
                {
                    sbField.AppendFormat("{0}={1},", GetFieldName(pair.Value.FieldName), GetParmName(pair.Value.FieldName));
                }
                else
                {
                    sbWhere.AppendFormat("{0}={1} and ", GetFieldName(pair.Value.FieldName), GetParmName(pair.Value.FieldName));
                }
                @params.Add(dataProvider.CreateParameter(GetParmName(pair.Value.FieldName), pair.Value.GetValue(entity) ?? DBNull.Value));
            }

            if (sbField.Length > 0)
            {
                sbField.Remove(sbField.Length - 1, 1);
            }

            if (sbWhere.Length > 0)
            {
                // Strips the trailing " and ", which is 5 characters.
                sbWhere.Remove(sbWhere.Length - 5, 5);
            }

            DataQuery query = GetUpdateCondition();
            query.CommandText = String.Format(query.CommandText, GetTableName(entityDef.EntityInfo.TableName), sbField, sbWhere);
            query.Parameters = @params.ToArray();
            return query;
        }

        /// <summary>
        /// Uses the same non-null-value condition as select, so the rows matched are those equal to
        /// (per SelectMethod) the entity's set values.
        /// </summary>
        internal DataQuery GetDeleteCommand()
        {
            String whereString; Object[] parameters;
            GetQueryCondition(out whereString, out parameters);

            DataQuery query = GetDeleteCondition();
            query.CommandText = String.Format(query.CommandText, GetTableName(entityDef.EntityInfo.TableName), whereString);
            query.Parameters = parameters;
            return query;
        }

        internal DataQuery GetSelectCommand()
        {
            String whereString; Object[] parameters;
            GetQueryCondition(out whereString, out parameters);

            DataQuery query = GetSelectCondition();
            query.CommandText = String.Format(query.CommandText, GetQueryField(), GetQueryTable(), whereString);
            query.Parameters = parameters;
            return query;
        }

        /// <summary>
        /// Three cases. Text starting with ";" is sent as-is without that character. Text starting
        /// with SELECT, EXECUTE or CALL, or containing FROM, is sent unchanged with the caller's
        /// parameters. Any other text becomes the select list over the entity's table and
        /// condition.
        /// </summary>
        internal DataQuery GetSelectCommand(string sql, params object[] parms)
        {
            if (sql.StartsWith(";"))
            {
                return new DataQuery { CommandText = sql.Substring(1), Parameters = parms };
            }
            else
            {
                String whereString; Object[] parameters;
                GetQueryCondition(out whereString, out parameters);

                // rxFrom matches "FROM" followed by whitespace anywhere in the text,
                // case-insensitively, not only at the start.
                if (rxSelect.IsMatch(sql) || rxFrom.IsMatch(sql))
                    return new DataQuery { CommandText = sql, Parameters = parms };

                DataQuery query = GetSelectCondition(sql, parms);
                query.CommandText = String.Format(query.CommandText, sql, GetQueryTable(), whereString);
                // Other text is treated as a select list; the caller's parameters come first, as the
                // list comes before the entity condition, whose values follow.
                query.Parameters = (parms == null || parms.Length == 0) ? parameters : parms.Concat(parameters).ToArray();
                return query;
            }
        }

        /// <summary>
        /// skip and take go both to the template method and into the format as {3} and {4}.
        /// </summary>
        internal DataQuery GetSelectCommand(Int32 skip, Int32 take)
        {
            String whereString; Object[] parameters;
            GetQueryCondition(out whereString, out parameters);

            DataQuery query = GetSelectCondition(skip, take);
            query.CommandText = String.Format(query.CommandText, GetQueryField(), GetQueryTable(), whereString, skip, take);
            query.Parameters = parameters;
            return query;
        }

        /// <summary>
        /// Uses the same condition as select, so the count matches the rows that select would
        /// return.
        /// </summary>
        internal DataQuery GetCountCommand()
        {
            String whereString; Object[] parameters;
            GetQueryCondition(out whereString, out parameters);

            DataQuery query = GetCountCondition();
            query.CommandText = String.Format(query.CommandText, GetQueryTable(), whereString);
            query.Parameters = parameters;
            return query;
        }

        internal DataQuery[] GetPageCommand(Int64 page, Int64 itemsPerPage, String sql, params Object[] args)
        {
            DataQuery[] query = GetPageCondition(page, itemsPerPage, sql, args);
            return query;
        }
    }
}
