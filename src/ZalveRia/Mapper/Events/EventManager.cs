using System;
using System.Collections.Generic;
using System.Linq;
using ZalveRia.Mapper.Commands;
using System.Reflection;
using System.Threading.Tasks;
using ZalveRia.Utils;
using ZalveRia.Aspect;

namespace ZalveRia.Mapper.Events
{
    public class EventManager
    {
        public static EventManager Bus;

        /// <summary>
        /// Scans every assembly already loaded when the type is first used. Handlers in assemblies
        /// loaded later are never registered, and an assembly whose types or attributes cannot all
        /// be loaded is skipped.
        /// </summary>
        static EventManager()
        {
            Bus = Define();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                try
                {
                    foreach (Type type in assembly.GetTypes())
                    {
                        // Skips types in the ASP namespace.
                        if (type.Namespace == "ASP")
                            continue;

                        #region 启用AOP机制自动注册切面Handler
                        foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
                        {
                            var attrs = method.GetCustomAttributes(typeof(HandlerAttribute), false);
                            if (attrs == null || attrs.Length <= 0)
                                continue;

                            // Only the first attribute is used, so one method registers for a single
                            // command.
                            var attr = attrs[0] as HandlerAttribute;
                            Bus.On(attr.CommandName, TypeConverter.CreateDelegate(method));
                        }
                        #endregion
                    }
                }
                catch (Exception e) when (e is TypeLoadException || e is ReflectionTypeLoadException || e is System.IO.FileNotFoundException)
                {
                }
            }
        }

        private Dictionary<string, List<Delegate>> eventHandlers = new Dictionary<string, List<Delegate>>();

        private EventManager()
        { }

        public static EventManager Define()
        {
            return new EventManager();
        }

        /// <summary>
        /// Adding a handler twice makes it run twice. Readers take the same lock, and Send runs a
        /// copy of the handler list.
        /// </summary>
        public void On(string commandName, Delegate commandHandler)
        {
            lock (this.eventHandlers)
            {
                if (!this.eventHandlers.Keys.Contains(commandName))
                    this.eventHandlers.Add(commandName, new List<Delegate>());

                this.eventHandlers[commandName].Add(commandHandler);
            }
        }

        public List<Delegate> GetHandlers(string commandName)
        {
            List<Delegate> handlers;
            lock (this.eventHandlers)
                this.eventHandlers.TryGetValue(commandName, out handlers);
            // An unknown command gives a fresh empty list, so changes to that list are not kept.
            return handlers ?? new List<Delegate>();
        }

        public bool HasHandler(string commandName)
        {
            lock (this.eventHandlers)
                return this.eventHandlers.ContainsKey(commandName);
        }

        public void Send(ICommand command)
        {
            List<Delegate> handlers;
            lock (this.eventHandlers)
            {
                if (!this.eventHandlers.Keys.Contains(command.CommandName))
                    return;
                handlers = new List<Delegate>(this.eventHandlers[command.CommandName]);
            }

            handlers.ForEach(
                (Delegate d) =>
                {
                    if (command.CommandType == CommandType.Sync)
                    {
                        // Sync exceptions reach the sender wrapped in TargetInvocationException
                        // and stop the rest of the handlers.
                        d.DynamicInvoke(command);
                        return;
                    }
                    // Task.Run queues the work on the thread pool without waiting for it, so any
                    // exception from the handler is lost.
                    Task.Run(() => d.DynamicInvoke(command));
                }
                );
        }
    }
}
