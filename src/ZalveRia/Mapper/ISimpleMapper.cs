/*
 * Full mapper contract for T, combining metadata, writes, LINQ-style reads and enumeration. Select
 * overloads read by field list, raw SQL with parameters, or query entity. Find looks up by key
 * values, SelectPage returns one page as a DataResult, and the OrderBy pair sorts by the named
 * fields.
 */
using System.Collections.Generic;
using ZalveRia.Data;
using ZalveRia.Mapper.Base;


namespace ZalveRia.Mapper
{
    public interface ISimpleMapper<T> : IMapper, ISubmitable, ILinqable<T>, IEnumerable<T>
    where T : new()
    {
        T Entity { get; }

        List<T> Select();
        List<T> Select(string fields);
        List<T> Select(string sql, params object[] parms);
        List<TEntity> Select<TEntity>(string sql, params object[] parms) where TEntity : new();
        List<T> Select(T queryEntity);
        List<T> Select(T queryEntity, string fields);

        T Find(params object[] keyValues);

        DataResult<T> SelectPage(int page, int itemsPerPage);
        DataResult<T> SelectPage(int page, int itemsPerPage, string sql, params object[] parms);
        DataResult<TEntity> SelectPage<TEntity>(int page, int itemsPerPage, string sql, params object[] parms) where TEntity : new();
        DataResult<T> SelectPage(T queryEntity, int page, int itemsPerPage);

        List<T> OrderBy(string fields);
        List<T> OrderByDescending(string fields);
        List<T> OrderBy(T queryEntity, string fields);
        List<T> OrderByDescending(T queryEntity, string fields);
    }
}
