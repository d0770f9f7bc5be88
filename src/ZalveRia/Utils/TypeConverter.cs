/*
 * Converts DataTable rows into entity objects, either by matching column names to property names
 * or by matching them to the mapper's field names. It also builds typed delegates from MethodInfo
 * and offers two small type checks used when building mapping definitions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Reflection;
using System.Linq.Expressions;
using ZalveRia.Mapper.Base;
using ZalveRia.Aspect.Definition;

namespace ZalveRia.Utils
{
    internal static class TypeConverter
    {
        /// <summary>
        /// Columns are matched to properties by exact, case-sensitive name, and only string or
        /// value-type properties are set. DBNull becomes null. Values are assigned as read, so a
        /// column's type must fit its property, because SetValue does no general conversion.
        /// </summary>
        internal static T GetEntity<T>(DataRow dr) where T : new()
        {
            Object entity = new T();
            PropertyInfo[] properties = typeof(T).GetProperties();

            PropertyInfo propertyInfo;
            foreach (DataColumn dc in dr.Table.Columns)
            {
                // Linear search per column; the first property with that name wins.
                propertyInfo = properties.Where(d => d.Name == dc.ColumnName).FirstOrDefault();
                if (propertyInfo != null)
                {
                    if (propertyInfo.PropertyType.FullName == "System.String" || propertyInfo.PropertyType.IsValueType)
                    {
                        if (dr[dc.ColumnName] == DBNull.Value)
                        {
                            propertyInfo.SetValue(entity, null,null);
                        }
                        else
                        {
                            propertyInfo.SetValue(entity, dr[dc.ColumnName],null);
                        }
                    }
                }
            }
            return (T)entity;
        }

        /// <summary>
        /// Calls GetEntity once per row, in row order.
        /// </summary>
        internal static List<T> GetEntityList<T>(this DataTable dt) where T : new()
        {
            List<T> l = new List<T>();
            foreach (DataRow dr in dt.Rows)
            {
                l.Add(GetEntity<T>(dr));
            }
            return l;
        }

        /// <summary>
        /// Matches columns against each field's FieldName, not the property name. There is no type
        /// filter here: every matched field's property is set.
        /// </summary>
        internal static T GetEntity<T>(DataRow dr, IMapper mapper) where T : new()
        {
            Object entity = new T();

            EntityFieldInfo entityFieldInfo;
            foreach (DataColumn dc in dr.Table.Columns)
            {
                entityFieldInfo = mapper.EntityFieldInfos.Values.Where(d => d.FieldName == dc.ColumnName).FirstOrDefault();
                if (entityFieldInfo != null)
                {
                    if (dr[dc.ColumnName] == DBNull.Value)
                    {
                        entityFieldInfo.PropertyInfo.SetValue(entity, null, null);
                    }
                    else
                    {
                        entityFieldInfo.PropertyInfo.SetValue(entity, dr[dc.ColumnName], null);
                    }
                }
            }
            return (T)entity;
        }

        internal static List<T> GetEntityList<T>(this DataTable dt, IMapper mapper) where T : new()
        {
            List<T> l = new List<T>();
            foreach (DataRow dr in dt.Rows)
            {
                l.Add(GetEntity<T>(dr, mapper));
            }
            return l;
        }

        /// <summary>
        /// 根据方法返回动态委托
        /// </summary>
        /// <param name="method"></param>
        /// <returns></returns>
        internal static Delegate CreateDelegate(MethodInfo method)
        {
            if (method == null)
            {
                throw new ArgumentNullException("method");
            }
            else if (method.IsStatic)
            {
                return CreateDelegate(method, null);
            }
            else
            {
                return CreateDelegate(method, Activator.CreateInstance(method.ReflectedType));
            }
        }

        /// <summary>
        /// 根据方法和目标对象返回委托
        /// </summary>
        /// <param name="method"></param>
        /// <param name="target"></param>
        /// <returns></returns>
        internal static Delegate CreateDelegate(MethodInfo method, Object target)
        {
            if (method == null)
            {
                throw new ArgumentNullException("method");
            }

            Type delegateType; List<Type> paramTypes = method.GetParameters().Select(p => p.ParameterType).ToList();
            if (method.ReturnType == typeof(void))
            {
                delegateType = Expression.GetActionType(paramTypes.ToArray());
            }
            else
            {
                paramTypes.Add(method.ReturnType);
                delegateType = Expression.GetFuncType(paramTypes.ToArray());
            }

            // A null target binds as an open static delegate; otherwise the delegate is bound to
            // the given instance.
            Delegate del = (target == null) ? Delegate.CreateDelegate(delegateType, method) : Delegate.CreateDelegate(delegateType, target, method);
            return del;
        }

        internal static bool IsNumberType(Type type)
        {
            // Only Int32 and Int64 and their nullable forms count; Int16 or Decimal, for example,
            // return false.
            Type[] keys = new Type[] { typeof(Int32?), typeof(Int32), typeof(Int64?), typeof(Int64) };
            return keys.Contains(type);
        }

        internal static bool IsValueType(Type type)
        {
            // True for string and every value type, including nullable types, enums and structs.
            return type.FullName == "System.String" || type.IsValueType;
        }
    }
}
