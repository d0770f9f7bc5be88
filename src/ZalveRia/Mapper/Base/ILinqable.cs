/*
 * LINQ-style query operations over mapped entities of T. The first region takes no arguments
 * beyond counts. The second repeats each operation with a query entity of T as its first argument.
 * Fetch combines skip and take, each optional.
 */
using System;
using System.Collections.Generic;
using ZalveRia.Mapper.Base;


namespace ZalveRia.Mapper.Base
{
    public interface ILinqable<T> where T : new()
    {
        #region 无查询条件实体
        bool Any();
        List<T> Distinct();
        T First();
        T FirstOrDefault();
        T Single();
        T SingleOrDefault();
        List<T> Skip(int count);
        List<T> Take(int count);
        List<T> Fetch(int? skip, int? take);
        int Count();
        #endregion

        #region 有查询条件实体
        bool Any(T queryEntity);
        List<T> Distinct(T queryEntity);
        T First(T queryEntity);
        T FirstOrDefault(T queryEntity);
        T Single(T queryEntity);
        T SingleOrDefault(T queryEntity);
        List<T> Skip(T queryEntity, int count);
        List<T> Take(T queryEntity, int count);
        List<T> Fetch(T queryEntity, int? skip, int? take);
        int Count(T queryEntity);
        #endregion
    }
}
