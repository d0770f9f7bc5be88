/*
 * Tags a method with a command name so the startup scan in EventManager registers it as a handler
 * for that name; the scan reads only the first tag.
 */
using System;
using ZalveRia.Mapper.Events;

namespace ZalveRia.Aspect
{
    /// <summary>
    /// 可继承此类，定制属性参数来监控Mapper中各类事件命令
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true), Serializable]
    public class HandlerAttribute : Attribute
    {
        public HandlerAttribute(string commandName)
        {
            this.CommandName = commandName;
        }

        public string CommandName { get; set; }
    }
}
