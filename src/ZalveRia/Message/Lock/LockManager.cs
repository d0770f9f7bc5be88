/*
 * Builds a named lock on the shared message provider. Enter claims the key with SetNX and sets an
 * expiry only when the claim succeeds, so a lock whose holder never calls Exit still disappears
 * after the timeout. Exit compares the stored owner with its own before deleting the key.
 */
using System;
using System.Text;

namespace ZalveRia.Message.Lock
{
    public class LockManager
    {
        private IMessageProvider client = MessageProvider.GetInstance();

        private string ClassId { get; set; }
        private string Pk { get; set; }
        /// <summary>
        /// The key combines the class id and the primary key, so every caller locking the same
        /// record competes for one key; for example, classId "Order" and pk "7" give
        /// "KyORM:LockMgr:Order:7".
        /// </summary>
        private string LockKey { get { return "KyORM:LockMgr:" + ClassId + ":" + Pk; } }

        private string Owner { get; set; }

        private LockManager(string classId, string pk, string owner)
        {
            this.ClassId = classId;
            this.Pk = pk;
            this.Owner = owner;
        }

        public static LockManager Define(string classId, string pk, string owner)
        {
            return new LockManager(classId, pk, owner);
        }

        public bool Enter()
        {
            // The default expiry is ten minutes.
            return Enter(new TimeSpan(0, 10, 0));
        }

        public bool Enter(TimeSpan timeout)
        {
            bool result = client.SetNX(LockKey, Encoding.UTF8.GetBytes(Owner));
            // Only the caller that wins SetNX sets the expiry, so a failed Enter never extends
            // another owner's lock.
            if (result)
                client.Expire(LockKey, timeout);
            return result;
        }

        public string HeldOwner
        {
            get { return client.Get<string>(LockKey); }
        }

        /// <summary>
        /// Deletes the key only while this Owner holds it, so no caller releases another owner's
        /// lock.
        /// </summary>
        public void Exit()
        {
            if (HeldOwner == Owner)
                client.Del(LockKey);
        }
    }
}
