/*
 * Wraps the inherited insert, update and delete in named events on a message endpoint that belongs
 * to the mapper. Callers subscribe for each mapper event through Before, AfterReturning,
 * AfterThrowing and AfterFinally, and the overridden Create, Update and Delete raise events whose
 * names use the same prefixes. A submit raises the before event and stops if its Cancel flag is
 * set. Otherwise it runs the command, raises the returning event on success or the throwing event
 * on failure, and then raises the finally event. A failure is rethrown only when no throwing
 * handler is registered for that operation.
 */
using System;
using System.Collections.Generic;

using ZalveRia.Utils;
using ZalveRia.Data;
using ZalveRia.Data.Parser;
using ZalveRia.Aspect.Definition;
using ZalveRia.Mapper.Base;
using ZalveRia.Mapper.Events;
using ZalveRia.CQRS;
using ZalveRia.CQRS.Subscriber;
using ZalveRia.CQRS.Publisher;

namespace ZalveRia.Mapper
{
    /// <summary>
    /// AOP面向切面的对象映射器
    /// </summary>
    /// <remarks>用于AOP模式下进行对象与关系数据表之间的映射</remarks>
    public class AspectMapper<T> : SimpleMapper<T>, IAspectMapper<T> where T : new()
    {
        /// <summary>
        /// Each mapper instance gets one endpoint. Use clones with MemberwiseClone, so the clone it
        /// returns shares this endpoint and every handler registered on it.
        /// </summary>
        IEndpoint eventBus = MessageBus.NewEndpoint();

        /// <summary>
        /// 初始化AOP面向切面的对象映射器
        /// </summary>
        protected internal AspectMapper() : base()
        {

        }

        /// <summary>
        /// 初始化AOP面向切面的对象映射器
        /// </summary>
        /// <param name="targetEntity">指定一个映射实体</param>
        protected internal AspectMapper(T targetEntity, IEntityDefinitionRule definitionRule)
            : base(targetEntity, definitionRule)
        {

        }

        public void On(string messageName, Action<IMessage> messageHandler)
        {
            eventBus.On<IMessage>(messageName, messageHandler);
        }

        public void Send(IMessage message)
        {
            eventBus.Send(message);
        }

        /// <summary>
        /// Stored under "BeforeSubmitCommand_" plus the event value, which is the name the
        /// overrides give their before event. A handler stops the submit by setting Cancel on the
        /// event it receives.
        /// </summary>
        public AspectMapper<T> Before(MapperEvent eventName, Action<BeforeSubmitEvent> eventHandler)
        {
            eventBus.On<BeforeSubmitEvent>("BeforeSubmitCommand_" + eventName, cmd => eventHandler(cmd));
            return this;
        }

        public AspectMapper<T> AfterReturning(MapperEvent eventName, Action<AfterReturningEvent> eventHandler)
        {
            eventBus.On<AfterReturningEvent>("AfterReturningCommand_" + eventName, cmd => eventHandler(cmd));
            return this;
        }

        /// <summary>
        /// Registering any handler here also makes that operation swallow its exception instead of
        /// rethrowing it, because the catch blocks test HasHandler for this name.
        /// </summary>
        public AspectMapper<T> AfterThrowing(MapperEvent eventName, Action<AfterThrowingEvent> eventHandler)
        {
            eventBus.On<AfterThrowingEvent>("AfterThrowingCommand_" + eventName, cmd => eventHandler(cmd));
            return this;
        }

        /// <summary>
        /// Raised from the finally blocks, so it follows both success and failure, including a
        /// rethrow, but not a cancel.
        /// </summary>
        public AspectMapper<T> AfterFinally(MapperEvent eventName, Action<AfterFinallyEvent> eventHandler)
        {
            eventBus.On<AfterFinallyEvent>("AfterFinallyCommand_" + eventName, cmd => eventHandler(cmd));
            return this;
        }

        #region 修饰性重写实现实体映射器的常规方法（增删改加入切面支持）
        /// <summary>
        /// Reads each field value through the indexer in definition order. Primary fields go into
        /// keys and also into values: Id (primary) and Name give keys {Id} and values {Id, Name}.
        /// </summary>
        protected void GetEntityKeyValues(out ReadonlyOrderedDictionary keys, out ReadonlyOrderedDictionary values)
        {
            var primaryFieldKeyValues = new List<KeyValuePair<string, object>>();
            var fieldKeyValues = new List<KeyValuePair<string, object>>();
            foreach (var field in EntityFieldInfos)
            {
                if (field.Value.IsPrimaryField == true)
                {
                    primaryFieldKeyValues.Add(new KeyValuePair<string, object>(field.Key, this[field.Key]));
                }
                fieldKeyValues.Add(new KeyValuePair<string, object>(field.Key, this[field.Key]));
            }
            keys = new ReadonlyOrderedDictionary(primaryFieldKeyValues);
            values = new ReadonlyOrderedDictionary(fieldKeyValues);
        }

        /// <summary>
        /// Returns the new identity from UpdateIdentity, or -1 when the submit is cancelled, when
        /// no identity comes back, or when a handled exception occurs.
        /// </summary>
        public override int Create()
        {
            GetEntityKeyValues(out ReadonlyOrderedDictionary keys, out ReadonlyOrderedDictionary values);

            var cmd = this.mapperCommand.GetInsertCommand();
            // The caller's command from Use carries its connection and transaction.
            if (this.cmd != null) cmd.Command = this.cmd;
            // 创建实体执行前事件
            var eBefore = new BeforeSubmitEvent("BeforeSubmitCommand_" + MapperEvent.EntityCreate, cmd, keys, values);
            eventBus.Send(eBefore);

            // Cancel is read once Send returns. A cancelled create returns -1 here, before the
            // try, so no returning, throwing or finally event follows.
            if (eBefore.Cancel) return -1;

            // Starts at -1, so the events report 0 unless UpdateIdentity produced an identity. An
            // insert for a type with no identity field therefore reports 0 even when it succeeds.
            int retInt = -1;
            Exception exp = null;
            try
            {
                // This runs inside the try, so an exception thrown by an AfterReturning handler is
                // also caught below and reported as a throwing event.
                retInt = UpdateIdentity(DataProvider.GetInstance().ExecuteScalar(cmd));

                // 创建实体执行后事件
                var e = new AfterReturningEvent("AfterReturningCommand_" + MapperEvent.EntityCreate, retInt == -1 ? 0 : 1, keys, values, exp);
                eventBus.Send(e);
            }
            catch (Exception e)
            {
                exp = e;

                // 创建实体错误后事件
                var eError = new AfterThrowingEvent("AfterThrowingCommand_" + MapperEvent.EntityCreate, retInt == -1 ? 0 : 1, keys, values, e);
                eventBus.Send(eError);

                // 如果错误未捕获，进行重新抛出
                if (!eventBus.HasHandler("AfterThrowingCommand_" + MapperEvent.EntityCreate))
                {
                    // throw; keeps the original stack trace. When a handler exists this is skipped
                    // and Create returns retInt, which is -1 if the insert itself failed.
                    throw;
                }
            }
            finally
            {
                // 创建实体最终事件
                var eFinally = new AfterFinallyEvent("AfterFinallyCommand_" + MapperEvent.EntityCreate, retInt == -1 ? 0 : 1, keys, values, exp);
                eventBus.Send(eFinally);
            }
            return retInt;
        }


        /// <summary>
        /// Raises the same event sequence as Create, but the events carry the affected row count,
        /// starting at 0. The result is true only when at least one row changed, and a cancel
        /// returns false.
        /// </summary>
        public override bool Update()
        {
            GetEntityKeyValues(out ReadonlyOrderedDictionary keys, out ReadonlyOrderedDictionary values);

            var cmd = this.mapperCommand.GetUpdateCommand();
            if (this.cmd != null) cmd.Command = this.cmd;
            // 更新实体执行前事件
            var eBefore = new BeforeSubmitEvent("BeforeSubmitCommand_" + MapperEvent.EntityUpdate, cmd, keys, values);
            eventBus.Send(eBefore);

            if (eBefore.Cancel) return false;

            int retInt = 0;
            Exception exp = null;
            try
            {
                retInt = DataProvider.GetInstance().ExecuteNonQuery(cmd);

                // 更新实体执行后事件
                var e = new AfterReturningEvent("AfterReturningCommand_" + MapperEvent.EntityUpdate, retInt, keys, values, exp);
                eventBus.Send(e);
            }
            catch (Exception e)
            {
                exp = e;

                // 更新实体错误后事件
                var eError = new AfterThrowingEvent("AfterThrowingCommand_" + MapperEvent.EntityUpdate, retInt, keys, values, e);
                eventBus.Send(eError);

                // 如果错误未捕获，进行重新抛出
                if (!eventBus.HasHandler("AfterThrowingCommand_" + MapperEvent.EntityUpdate))
                {
                    throw;
                }
            }
            finally
            {
                // 更新实体最终事件
                var eFinally = new AfterFinallyEvent("AfterFinallyCommand_" + MapperEvent.EntityUpdate, retInt, keys, values, exp);
                eventBus.Send(eFinally);
            }
            return retInt > 0;
        }

        /// <summary>
        /// Mirrors Update for the delete command: it returns false on cancel, on zero affected
        /// rows, or on a handled failure of the delete.
        /// </summary>
        public override bool Delete()
        {
            GetEntityKeyValues(out ReadonlyOrderedDictionary keys, out ReadonlyOrderedDictionary values);

            var cmd = mapperCommand.GetDeleteCommand();
            if (this.cmd != null) cmd.Command = this.cmd;
            // 删除实体执行前事件
            var eBefore = new BeforeSubmitEvent("BeforeSubmitCommand_" + MapperEvent.EntityDelete, cmd, keys, values);
            eventBus.Send(eBefore);

            if (eBefore.Cancel) return false;

            int retInt = 0;
            Exception exp = null;
            try
            {
                retInt = DataProvider.GetInstance().ExecuteNonQuery(cmd);

                // 删除实体执行后事件
                var e = new AfterReturningEvent("AfterReturningCommand_" + MapperEvent.EntityDelete, retInt, keys, values, exp);
                eventBus.Send(e);
            }
            catch (Exception e)
            {
                exp = e;

                // 删除实体错误后事件
                var eError = new AfterThrowingEvent("AfterThrowingCommand_" + MapperEvent.EntityDelete, retInt, keys, values, e);
                eventBus.Send(eError);

                // 如果错误未捕获，进行重新抛出
                if (!eventBus.HasHandler("AfterThrowingCommand_" + MapperEvent.EntityDelete))
                {
                    throw;
                }
            }
            finally
            {
                // 删除实体最终事件
                var eFinally = new AfterFinallyEvent("AfterFinallyCommand_" + MapperEvent.EntityDelete, retInt, keys, values, exp);
                eventBus.Send(eFinally);
            }
            return retInt > 0;
        }
        #endregion
    }
}
