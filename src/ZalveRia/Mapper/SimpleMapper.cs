/*
 * Provides the read side of the mapper. Each query gets a select, count or paged command from the
 * bound SQL parser, runs it through DataProvider, and turns the resulting table into a list,
 * passing this mapper to GetEntityList. Overloads that take a query entity first store it as
 * Entity, where the parser reads it as the condition, and it stays there for later calls on the
 * same mapper. The LINQ-style members reduce to Fetch, Count and Select. The ordering methods
 * check and translate their field lists before appending an order by clause to the generated
 * select.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using ZalveRia.Utils;
using ZalveRia.Data;
using ZalveRia.Data.Parser;
using ZalveRia.Aspect.Definition;
using ZalveRia.Mapper.Base;

namespace ZalveRia.Mapper
{
    /// <summary>
    /// 简单对象映射器
    /// </summary>
    /// <remarks>用于简单模式下进行对象与关系数据表之间的映射</remarks>
    public class SimpleMapper<T> : MapperBase<T>, ISimpleMapper<T> where T : new()
    {

        /// <summary>
        /// 初始化简单对象映射器
        /// </summary>
        protected internal SimpleMapper()
        {

        }

        /// <summary>
        /// 初始化简单对象映射器
        /// </summary>
        /// <param name="primaryFields">主键属性名</param>
        protected internal SimpleMapper(string[] primaryFields)
            : base(default(T), new EntityDefinitionRule { PrimaryFields = primaryFields })
        {

        }

        /// <summary>
        /// 初始化简单对象映射器
        /// </summary>
        /// <param name="targetEntity">指定一个映射实体</param>
        protected internal SimpleMapper(T targetEntity, IEntityDefinitionRule definitionRule)
            : base(targetEntity, definitionRule)
        {

        }

        /// <summary>
        /// 查询当前映射对象实体的集合
        /// </summary>
        /// <returns>返回当前映射对象实体的集合</returns>
        public List<T> Select()
        {
            var cmdSelect = this.mapperCommand.GetSelectCommand();
            return DataProvider.GetInstance().ExecuteDataTable(cmdSelect).GetEntityList<T>(this);
        }

        /// <summary>
        /// 条件查询当前映射对象实体的集合
        /// </summary>
        /// <param name="queryEntity">指定查询条件的映射对象实体</param>
        /// <returns>返回当前映射对象实体的集合</returns>
        public List<T> Select(T queryEntity)
        {
            // A null query entity makes the getter create a new, empty T, which the parser then
            // reads.
            this.Entity = queryEntity;
            return Select();
        }

        /// <summary>
        /// 查询当前映射对象实体的集合
        /// </summary>
        /// <param name="fields">指定要返回的列信息(逗号分割)</param>
        /// <returns>返回当前映射对象实体的集合</returns>
        public List<T> Select(string fields)
        {
            // Each comma-separated name that matches a property key is replaced by its column
            // name. Anything else, including a name with surrounding spaces, passes through
            // unchanged. Example: "Id,UserName" with UserName mapped to user_name becomes
            // "Id,user_name" when Id maps to Id.
            var fieldList = new List<string>();
            foreach (var field in fields.Split(','))
            {
                if (EntityFieldInfos.Keys.Contains(field))
                {
                    fieldList.Add(EntityFieldInfos[field].FieldName);
                }
                else
                {
                    fieldList.Add(field);
                }
            }
            // Passes a null parameter array; Distinct reaches the same parser call through the sql
            // overload.
            var cmdSelect = this.mapperCommand.GetSelectCommand(string.Join(",", fieldList.ToArray()), null);
            return DataProvider.GetInstance().ExecuteDataTable(cmdSelect).GetEntityList<T>(this);
        }

        /// <summary>
        /// 条件查询当前映射对象实体的集合
        /// </summary>
        /// <param name="queryEntity">指定查询条件的映射对象实体</param>
        /// <param name="fields">指定要返回的列信息(逗号分割)</param>
        /// <returns>返回当前映射对象实体的集合</returns>
        public List<T> Select(T queryEntity, string fields)
        {
            this.Entity = queryEntity;
            return Select(fields);
        }

        /// <summary>
        /// 根据SQL语句查询当前映射对象实体的集合
        /// </summary>
        /// <param name="sql">SQL语句</param>
        /// <param name="parms">SQL参数</param>
        /// <returns>返回当前映射对象实体的集合</returns>
        public List<T> Select(string sql, params object[] parms)
        {
            var cmdSelect = this.mapperCommand.GetSelectCommand(sql, parms);
            return DataProvider.GetInstance().ExecuteDataTable(cmdSelect).GetEntityList<T>(this);
        }

        /// <summary>
        /// 根据SQL语句查询对象实体的集合
        /// </summary>
        /// <param name="sql">SQL语句</param>
        /// <param name="parms">SQL参数</param>
        /// <returns>返回对象实体的集合</returns>
        public List<TEntity> Select<TEntity>(string sql, params object[] parms) where TEntity : new()
        {
            var cmdSelect = this.mapperCommand.GetSelectCommand(sql, parms);
            return DataProvider.GetInstance().ExecuteDataTable(cmdSelect).GetEntityList<TEntity>();
        }

        /// <summary>
        /// 根据主键查询当前映射对象实体
        /// </summary>
        /// <param name="keyValues">主键值(主键映射顺序)</param>
        /// <returns>返回当前映射对象实体</returns>
        public T Find(params object[] keyValues)
        {
            // Primary fields, in definition order, are paired with the arguments by position, up
            // to the shorter of the two lists. Example: with keys OrderId and LineNo, Find(7) sets
            // only OrderId and leaves LineNo as the stored entity had it. The values stay on
            // Entity after the call.
            var primaryFields = (from d in this.EntityFieldInfos where d.Value.IsPrimaryField == true select d).ToArray();
            for (int i = 0; i < primaryFields.Length && i < keyValues.Length; i++)
            {
                this[primaryFields[i].Key] = keyValues[i];
            }
            // Fetches at most one row, so a key with no match gives default(T).
            return FirstOrDefault();
        }

        /// <summary>
        /// 分页查询当前映射对象实体的集合
        /// </summary>
        /// <param name="page">当前页数，从0开始</param>
        /// <param name="itemsPerPage">每页显示多少条</param>
        /// <returns>返回当前映射对象实体的集合</returns>
        public DataResult<T> SelectPage(int page, int itemsPerPage)
        {
            // Uses the text and parameters of the generated select as the sql for the paged
            // overload, so the entity condition reaches both the page query and the count query.
            var cmdSelect = this.mapperCommand.GetSelectCommand();
            return SelectPage(page, itemsPerPage, cmdSelect.CommandText, cmdSelect.Parameters);
        }

        /// <summary>
        /// 分页查询当前映射对象实体的集合
        /// </summary>
        /// <param name="queryEntity">指定查询条件的映射对象实体</param>
        /// <param name="page">当前页数，从0开始</param>
        /// <param name="itemsPerPage">每页显示多少条</param>
        /// <returns>返回当前映射对象实体的集合</returns>
        public DataResult<T> SelectPage(T queryEntity, int page, int itemsPerPage)
        {
            this.Entity = queryEntity;
            return SelectPage(page, itemsPerPage);
        }

        /// <summary>
        /// 分页根据SQL语句查询当前映射对象实体的集合
        /// </summary>
        /// <param name="page">当前页数，从0开始</param>
        /// <param name="itemsPerPage">每页显示多少条</param>
        /// <param name="sql">SQL语句</param>
        /// <param name="parms">SQL参数</param>
        /// <returns>返回当前映射对象实体的集合</returns>
        public DataResult<T> SelectPage(int page, int itemsPerPage, string sql, params object[] parms)
        {
            // Element 0 of the result selects the page rows and element 1 returns the total count.
            var cmdSelect = this.mapperCommand.GetPageCommand(page, itemsPerPage, sql, parms);
            var pagedResult = new DataResult<T>();
            pagedResult.CurrentPage = page;
            pagedResult.ItemsPerPage = itemsPerPage;
            pagedResult.TotalItems = int.Parse(DataProvider.GetInstance().ExecuteScalar(cmdSelect[1]).ToString());
            // Rounds up: 23 items at 10 per page gives 2 with remainder 3, so 3 pages. An
            // itemsPerPage of 0 throws DivideByZeroException.
            pagedResult.TotalPages = pagedResult.TotalItems / itemsPerPage;
            if ((pagedResult.TotalItems % itemsPerPage) != 0)
            {
                pagedResult.TotalPages++;
            }
            pagedResult.Items = DataProvider.GetInstance().ExecuteDataTable(cmdSelect[0]).GetEntityList<T>(this);
            return pagedResult;
        }

        /// <summary>
        /// 分页根据SQL语句查询当前映射对象实体的集合
        /// </summary>
        /// <param name="page">当前页数，从0开始</param>
        /// <param name="itemsPerPage">每页显示多少条</param>
        /// <param name="sql">SQL语句</param>
        /// <param name="parms">SQL参数</param>
        /// <returns>返回当前映射对象实体的集合</returns>
        public DataResult<TEntity> SelectPage<TEntity>(int page, int itemsPerPage, string sql, params object[] parms) where TEntity : new()
        {
            var cmdSelect = this.mapperCommand.GetPageCommand(page, itemsPerPage, sql, parms);
            var pagedResult = new DataResult<TEntity>();
            pagedResult.CurrentPage = page;
            pagedResult.ItemsPerPage = itemsPerPage;
            pagedResult.TotalItems = int.Parse(DataProvider.GetInstance().ExecuteScalar(cmdSelect[1]).ToString());
            pagedResult.TotalPages = pagedResult.TotalItems / itemsPerPage;
            if ((pagedResult.TotalItems % itemsPerPage) != 0)
            {
                pagedResult.TotalPages++;
            }
            // Unlike the T overloads, this call does not pass the mapper.
            pagedResult.Items = DataProvider.GetInstance().ExecuteDataTable(cmdSelect[0]).GetEntityList<TEntity>();
            return pagedResult;
        }


        /// <summary>
        /// Matches " asc", " desc" or a comma, ignoring case, to detect a direction or a list of
        /// several fields in order text that is already normalized.
        /// </summary>
        private static Regex rxOrderBy = new Regex("( asc| desc|,)", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// Each comma item must be one name, optionally followed by asc or desc. The name is
        /// matched, ignoring case, against property names or column names and is replaced by the
        /// column name. Example: "name DESC, Age" becomes "user_name DESC,age" when Name and Age
        /// map to those columns. Null, empty text, a trailing comma, an unknown name, an extra
        /// token or any other direction word throws ArgumentException, so only known columns and
        /// the two directions reach the SQL.
        /// </summary>
        private string GetOrderByFields(string fields)
        {
            var orderList = new List<string>();
            foreach (var item in (fields ?? string.Empty).Split(','))
            {
                var parts = item.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0 || parts.Length > 2)
                {
                    throw new ArgumentException("Invalid order by field list.", nameof(fields));
                }
                var name = parts[0];
                var match = EntityFieldInfos.FirstOrDefault(d => string.Equals(d.Key, name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(d.Value.FieldName, name, StringComparison.OrdinalIgnoreCase));
                // When nothing matches, FirstOrDefault returns the default pair, whose Value is
                // null.
                if (match.Value == null)
                {
                    throw new ArgumentException("Unknown order by field: " + name, nameof(fields));
                }
                var orderItem = match.Value.FieldName;
                if (parts.Length == 2)
                {
                    if (!string.Equals(parts[1], "asc", StringComparison.OrdinalIgnoreCase)
                        && !string.Equals(parts[1], "desc", StringComparison.OrdinalIgnoreCase))
                    {
                        throw new ArgumentException("Invalid order by direction: " + parts[1], nameof(fields));
                    }
                    // The direction keeps the caller's casing.
                    orderItem += " " + parts[1];
                }
                orderList.Add(orderItem);
            }
            return string.Join(",", orderList.ToArray());
        }

        /// <summary>
        /// 对查询结果进行正序排序
        /// </summary>
        public List<T> OrderBy(string fields)
        {
            // The list is checked before any command is built, so a bad list throws without
            // touching the database.
            fields = GetOrderByFields(fields);
            var cmdSelect = this.mapperCommand.GetSelectCommand();
            cmdSelect.CommandText += " order by " + fields;
            // Adds asc only for a single field with no direction: "Name" becomes "name asc".
            // "Name,Age" contains a comma, so it gets no suffix and uses the database's default
            // order.
            if (!rxOrderBy.IsMatch(fields))
            {
                cmdSelect.CommandText += " asc";
            }
            return DataProvider.GetInstance().ExecuteDataTable(cmdSelect).GetEntityList<T>(this);
        }

        /// <summary>
        /// 条件查询当前映射对象实体的集合，并对查询结果进行正序排序
        /// </summary>
        /// <param name="queryEntity">指定查询条件的映射对象实体</param>
        /// <param name="fields">用于排序的字段列表</param>
        /// <returns>返回当前映射对象实体的集合</returns>
        public List<T> OrderBy(T queryEntity, string fields)
        {
            this.Entity = queryEntity;
            return OrderBy(fields);
        }

        /// <summary>
        /// 对查询结果进行倒序排序
        /// </summary>
        public List<T> OrderByDescending(string fields)
        {
            fields = GetOrderByFields(fields);
            // Example: "Name,Age asc" becomes "name desc,age asc" after normalization.
            var cmdSelect = this.mapperCommand.GetSelectCommand();
            // Every field given without a direction is sorted descending.
            cmdSelect.CommandText += " order by " + string.Join(",", fields.Split(',').Select(d => rxOrderBy.IsMatch(d) ? d : d + " desc"));
            return DataProvider.GetInstance().ExecuteDataTable(cmdSelect).GetEntityList<T>(this);
        }

        /// <summary>
        /// 条件查询当前映射对象实体的集合，并对查询结果进行倒序排序
        /// </summary>
        /// <param name="queryEntity">指定查询条件的映射对象实体</param>
        /// <param name="fields">用于排序的字段列表</param>
        /// <returns>返回当前映射对象实体的集合</returns>
        public List<T> OrderByDescending(T queryEntity, string fields)
        {
            this.Entity = queryEntity;
            return OrderByDescending(fields);
        }

        public virtual IEnumerator<T> GetEnumerator()
        {
            // Select runs when enumeration starts, not when GetEnumerator is called, and each new
            // enumeration runs the query again.
            foreach (var entity in Select())
            {
                yield return entity;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Runs a count query rather than fetching rows.
        /// </summary>
        public bool Any() => Count() > 0;

        /// <summary>
        /// Resolves to the sql overload with a null parameter array and passes "DISTINCT *" as the
        /// text.
        /// </summary>
        public List<T> Distinct() => Select("DISTINCT *", null);

        /// <summary>
        /// Throws InvalidOperationException when the one-row fetch comes back empty.
        /// </summary>
        public T First() => Take(1).First();

        public T FirstOrDefault() => Take(1).FirstOrDefault();

        /// <summary>
        /// Fetches up to two rows, so a second match makes Single throw.
        /// </summary>
        public T Single() => Take(2).Single();

        /// <summary>
        /// Uses the same two-row fetch as Single: zero rows give default(T), and two rows throw
        /// InvalidOperationException.
        /// </summary>
        public T SingleOrDefault() => Take(2).SingleOrDefault();

        public List<T> Take(int count) => Fetch(null, count);

        public List<T> Skip(int count) => Fetch(count, null);

        /// <summary>
        /// A null skip means 0 and a null take means int.MaxValue, so Take(n) is Fetch(null, n) and
        /// Skip(n) returns every row after the first n.
        /// </summary>
        public List<T> Fetch(int? skip, int? take)
        {
            var cmdSelect = this.mapperCommand.GetSelectCommand(skip ?? 0, take ?? int.MaxValue);
            return DataProvider.GetInstance().ExecuteDataTable(cmdSelect).GetEntityList<T>(this);
        }

        public int Count()
        {
            var cmdSelect = this.mapperCommand.GetCountCommand();
            // Parses the scalar from its text, so a count outside the int range makes int.Parse
            // throw.
            return int.Parse(DataProvider.GetInstance().ExecuteScalar(cmdSelect).ToString());
        }

        public bool Any(T queryEntity) { Entity = queryEntity; return this.Any(); }

        public List<T> Distinct(T queryEntity) { Entity = queryEntity; return this.Distinct(); }

        public T First(T queryEntity) { Entity = queryEntity; return this.First(); }

        public T FirstOrDefault(T queryEntity) { Entity = queryEntity; return this.FirstOrDefault(); }

        public T Single(T queryEntity) { Entity = queryEntity; return this.Single(); }

        public T SingleOrDefault(T queryEntity) { Entity = queryEntity; return this.SingleOrDefault(); }

        public List<T> Take(T queryEntity, int count) { Entity = queryEntity; return this.Take(count); }

        public List<T> Skip(T queryEntity, int count) { Entity = queryEntity; return this.Skip(count); }

        public List<T> Fetch(T queryEntity, int? skip, int? take) { Entity = queryEntity; return this.Fetch(skip, take); }

        public int Count(T queryEntity) { Entity = queryEntity; return this.Count(); }

    }
}
