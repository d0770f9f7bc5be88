/*
 * Defines commands whose CommandType is Sync, so EventManager.Send invokes their handlers one
 * after another on the caller's thread before it returns. Because of this, a handler can read
 * BeforeSubmitCommand.Query and the field dictionaries, or set Cancel, and the sender sees the
 * change once Send returns. AfterReturningCommand also sits in this file but derives from
 * AfterSubmitCommand, so it is Async and its handlers run on the thread pool without being
 * awaited.
 */
using System;
using System.Collections.Generic;
using ZalveRia.Data;
using ZalveRia.Utils;

namespace ZalveRia.Mapper.Commands
{
    public abstract class SyncCommand : ICommand
    {
        public SyncCommand() { }

        public SyncCommand(string commandName) { this.CommandName = commandName; }

        public string CommandName { get; protected set; }

        public CommandType CommandType { get { return CommandType.Sync; } }

        /// <summary>
        /// A writable flag for handlers; since sync handlers run in registration order, each
        /// handler sees any value set by the ones before it.
        /// </summary>
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// 提交之前执行命令
    /// </summary>
    public class BeforeSubmitCommand : SyncCommand
    {
        internal BeforeSubmitCommand(string commandName, DataQuery query, ReadonlyOrderedDictionary keys, ReadonlyOrderedDictionary values)
        {
            this.CommandName = commandName;
            this.Query = query;
            // A null key or field dictionary is replaced with an empty one, as in
            // AfterSubmitCommand.
            this.PrimaryFields = keys ?? new ReadonlyOrderedDictionary(new List<KeyValuePair<string, object>>());
            this.EntityFields = values ?? new ReadonlyOrderedDictionary(new List<KeyValuePair<string, object>>());
        }

        public DataQuery Query { get; private set; }

        public ReadonlyOrderedDictionary PrimaryFields { get; private set; }
        public ReadonlyOrderedDictionary EntityFields { get; private set; }
    }

    /// <summary>
    /// 无异常后执行命令
    /// </summary>
    public class AfterReturningCommand : AfterSubmitCommand
    {
        /// <summary>
        /// Its base class is AfterSubmitCommand, so this command is dispatched asynchronously even
        /// though it is in the sync file.
        /// </summary>
        protected internal AfterReturningCommand(string commandName, int affectedRows) :
            base(commandName, affectedRows, null, null)
        { }

        protected internal AfterReturningCommand(string commandName, int affectedRows, ReadonlyOrderedDictionary keys, ReadonlyOrderedDictionary values) :
            base(commandName, affectedRows, keys, values)
        { }

        protected internal AfterReturningCommand(string commandName, int affectedRows, ReadonlyOrderedDictionary keys, ReadonlyOrderedDictionary values, Exception exception)
            : base(commandName, affectedRows, keys, values, exception)
        { }
    }
}
