/*
 * Collects steps through the fluent Define().AddMethod(...) chain and runs them in Commit, in the
 * order they were added, on one newly opened connection and transaction from the shared
 * DataProvider. Every step receives the same command, already bound to the transaction, so each
 * step must set its own CommandText and parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace ZalveRia.Data.Transaction
{
    /// <summary>
    /// 事务管理器：所有步骤共用一个连接上的同一个事务命令，一起提交或一起回滚
    /// </summary>
    public class TransactionManager
    {
        private List<Action<IDbCommand>> methods = new List<Action<IDbCommand>>();

        private TransactionManager() { }

        public static TransactionManager Define()
        {
            return new TransactionManager();
        }

        public TransactionManager AddMethod(Action<IDbCommand> method)
        {
            this.methods.Add(method);
            return this;
        }

        public void Commit()
        {
            using (IDbConnection conn = DataProvider.GetInstance().CreateConnection())
            {
                conn.Open();
                using (IDbTransaction tran = conn.BeginTransaction())
                {
                    IDbCommand cmd = conn.CreateCommand();
                    cmd.Transaction = tran;
                    try
                    {
                        this.methods.ForEach(method => method(cmd));
                        tran.Commit();
                    }
                    catch
                    {
                        // An exception from any step rolls back the work of all earlier steps and
                        // is rethrown unchanged, and the steps after it do not run.
                        tran.Rollback();
                        throw;
                    }
                }
            }
        }
    }
}
