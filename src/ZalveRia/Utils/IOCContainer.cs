/*
 * Process-wide registry that maps a requested type to an implementation type, plus a cache of one
 * instance per requested type. RegisterType must run before Resolve or Singleton is called for
 * that type.
 */
using System;
using System.Collections.Generic;


namespace ZalveRia.Utils
{
    public static class IOCContainer
    {
        private static Dictionary<Type, Type> typeHandlers = new Dictionary<Type, Type>();
        private static Dictionary<Type, object> objectHandlers = new Dictionary<Type, object>();

        public static void RegisterType<TFrom, TTo>() where TTo : TFrom
        {
            RegisterType(typeof(TFrom), typeof(TTo));
        }

        public static void RegisterType(Type tFrom, Type tTo)
        {
            lock (typeHandlers)
            {
                // Rejects pairs where tTo cannot be assigned to tFrom, such as string registered
                // for IDisposable.
                if (!tFrom.IsAssignableFrom(tTo))
                    throw new ArgumentOutOfRangeException("tTo", tTo.FullName + "不是" + tFrom.FullName + "的实现类。");

                // A later registration for the same tFrom replaces the earlier one.
                if (!typeHandlers.ContainsKey(tFrom))
                    typeHandlers.Add(tFrom, tTo);
                typeHandlers[tFrom] = tTo;
            }
        }

        public static T Resolve<T>()
        {
            return Resolve<T>(null);
        }

        public static T Resolve<T>(params object[] args)
        {
            // An unregistered T makes the dictionary lookup throw KeyNotFoundException; null args
            // selects the parameterless constructor.
            return (T)Activator.CreateInstance(typeHandlers[typeof(T)], args);
        }

        public static T Singleton<T>()
        {
            return Singleton<T>(null);
        }

        public static T Singleton<T>(params object[] args)
        {
            lock (objectHandlers)
            {
                // The first call creates and stores the instance; later calls return it and ignore
                // args.
                if (objectHandlers.ContainsKey(typeof(T)))
                    return (T)objectHandlers[typeof(T)];
                else
                    objectHandlers.Add(typeof(T), Resolve<T>(args));
                return (T)objectHandlers[typeof(T)];
            }
        }
    }
}
