/*
 * Read-only, ordered list of string-keyed pairs with lookup by key; its object-valued form holds
 * event field sets. Keys and values are copied into parallel arrays at construction, and the
 * indexer scans them in order. Cloning builds a new dictionary whose values are cloned one by one
 * where they support it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;


namespace ZalveRia.Utils
{
    public class ReadonlyOrderedDictionary<T> : ReadOnlyCollection<KeyValuePair<string, T>>, ICloneable<ReadonlyOrderedDictionary<T>>
    {
        readonly string[] keys;
        readonly T[] values;

        /// <summary>
        /// ReadOnlyCollection wraps the list without copying, so Items follows later changes to it,
        /// while the key and value arrays keep only the pairs present now.
        /// </summary>
        internal ReadonlyOrderedDictionary(IList<KeyValuePair<string, T>> list)
            : base(list)
        {
            var count = this.Items.Count;
            this.keys = new string[count];
            this.values = new T[count];
            for (int i = 0; i < count; i++)
            {
                var item = this.Items[i];
                this.keys[i] = item.Key;
                this.values[i] = item.Value;
            }
        }

        public T this[string key]
        {
            get
            {
                if (key == null)
                    throw new ArgumentNullException("key");
                // Linear scan returning the first match: with keys Id, Name, Id, this["Id"] gives
                // the value at index 0, and a missing key throws KeyNotFoundException.
                for (int i = 0; i < keys.Length; i++)
                    if (keys[i] == key)
                        return values[i];
                throw new KeyNotFoundException();
            }
        }

        public string[] Keys { get { return keys; } }
        public T[] Values { get { return values; } }

        ReadonlyOrderedDictionary<T> ICloneable<ReadonlyOrderedDictionary<T>>.Clone()
        {
            var listClone = new KeyValuePair<string, T>[this.Items.Count];
            // The clone strategy is picked for each value; a null or uncloneable value is copied as
            // is.
            for (var i = 0; i < listClone.Length; i++)
            {
                var src = this.Items[i];
                listClone[i] = new KeyValuePair<string, T>(src.Key, getCloneMethod(src.Value)(src.Value));
            }
            return new ReadonlyOrderedDictionary<T>(listClone);
        }

        /// <summary>
        /// The strategy depends on the runtime value, so with T as object each value can differ;
        /// the typed interface is tried before System.ICloneable.
        /// </summary>
        Func<T, T> getCloneMethod(T src)
        {
            if (src is ICloneable<T>)
                return d => ((ICloneable<T>)d).Clone();
            else if (src is ICloneable)
                return d => (T)((ICloneable)d).Clone();
            else
                return d => d;
        }

        #region ICloneable Member

        object ICloneable.Clone()
        {
            return ((ICloneable<ReadonlyOrderedDictionary<T>>)this).Clone();
        }

        #endregion
    }

    public class ReadonlyOrderedDictionary : ReadonlyOrderedDictionary<object>
    {
        internal ReadonlyOrderedDictionary(IList<KeyValuePair<string, object>> list) : base(list) { }
    }
}
