/*
 * Defines commands whose CommandType is Async, so EventManager.Send queues each of their handlers
 * on the thread pool and does not wait for them. AfterSubmitCommand carries the outcome of a
 * submit: the affected row count, the key and entity field dictionaries, and an optional
 * exception. AfterThrowingCommand and AfterFinallyCommand add no members and only pass their
 * arguments up to AfterSubmitCommand. Every constructor is protected internal, so only this
 * assembly or a subclass can create these commands.
 */
using System;
using System.Collections.Generic;
using ZalveRia.Data;
using ZalveRia.Utils;

namespace ZalveRia.Mapper.Commands
{
    public abstract class AsyncCommand : ICommand
    {
        /// <summary>
        /// Leaves CommandName null; subclasses assign it through the protected setter, as
        /// AfterSubmitCommand does.
        /// </summary>
        public AsyncCommand() { }

        public AsyncCommand(string commandName)
        {
            this.CommandName = commandName;
        }

        public string CommandName { get; protected set; }

        /// <summary>
        /// EventManager.Send reads this value to decide whether to run the handlers inline or queue
        /// them.
        /// </summary>
        public CommandType CommandType { get { return CommandType.Async; } }
    }

    /// <summary>
    /// 提交后（无考虑是否成功）执行命令
    /// </summary>
    public class AfterSubmitCommand : AsyncCommand
    {
        protected internal AfterSubmitCommand(string commandName, int affectedRows)
            : this(commandName, affectedRows, null, null)
        { }

        protected internal AfterSubmitCommand(string commandName, int affectedRows, ReadonlyOrderedDictionary keys, ReadonlyOrderedDictionary values)
            : this(commandName, affectedRows, keys, values, null)
        { }

        protected internal AfterSubmitCommand(string commandName, int affectedRows, ReadonlyOrderedDictionary keys, ReadonlyOrderedDictionary values, Exception exception)
        {
            this.CommandName = commandName;
            this.AffectedRows = affectedRows;
            // Missing dictionaries become empty ones, so handlers can enumerate PrimaryFields and
            // EntityFields without checking for null.
            this.PrimaryFields = keys ?? new ReadonlyOrderedDictionary(new List<KeyValuePair<string, object>>());
            this.EntityFields = values ?? new ReadonlyOrderedDictionary(new List<KeyValuePair<string, object>>());
            this.Exception = exception;
            // Derived only from the argument: it is true exactly when an exception was passed and
            // false for the shorter constructors.
            this.ExceptionHandled = exception != null;
        }

        public int AffectedRows { get; private set; }

        public Exception Exception { get; private set; }
        public bool ExceptionHandled { get; private set; }

        public ReadonlyOrderedDictionary PrimaryFields { get; private set; }
        public ReadonlyOrderedDictionary EntityFields { get; private set; }
    }

    /// <summary>
    /// 有异常后执行命令
    /// </summary>
    public class AfterThrowingCommand : AfterSubmitCommand
    {
        protected internal AfterThrowingCommand(string commandName, int affectedRows) :
            base(commandName, affectedRows, null, null)
        { }

        /// <summary>
        /// Passes a null exception on purpose, so Exception is null and ExceptionHandled is false.
        /// </summary>
        protected internal AfterThrowingCommand(string commandName, int affectedRows, ReadonlyOrderedDictionary keys, ReadonlyOrderedDictionary values) :
            base(commandName, affectedRows, keys, values, null)
        { }

        protected internal AfterThrowingCommand(string commandName, int affectedRows, ReadonlyOrderedDictionary keys, ReadonlyOrderedDictionary values, Exception exception) :
            base(commandName, affectedRows, keys, values, exception)
        { }
    }

    /// <summary>
    /// 无论有没有异常都执行命令
    /// </summary>
    public class AfterFinallyCommand : AfterSubmitCommand
    {
        protected internal AfterFinallyCommand(string commandName, int affectedRows) :
            base(commandName, affectedRows, null, null)
        { }

        /// <summary>
        /// Reaches the five-argument base constructor with a null exception, the same result as
        /// passing null explicitly.
        /// </summary>
        protected internal AfterFinallyCommand(string commandName, int affectedRows, ReadonlyOrderedDictionary keys, ReadonlyOrderedDictionary values) :
            base(commandName, affectedRows, keys, values)
        { }

        protected internal AfterFinallyCommand(string commandName, int affectedRows, ReadonlyOrderedDictionary keys, ReadonlyOrderedDictionary values, Exception exception) :
            base(commandName, affectedRows, keys, values, exception)
        { }
    }
}
