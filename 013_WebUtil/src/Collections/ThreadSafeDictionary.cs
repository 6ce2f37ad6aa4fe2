/*
 * Wraps an existing IDictionary behind one ReaderWriterLockSlim, running lookups under the read
 * lock and changes under the write lock through four small helpers. Keys, Values, enumeration and
 * GetWhere copy the data into new lists while the lock is held. Callers then iterate over a
 * snapshot without holding the lock, and later writes do not change it. The wrapped dictionary is
 * kept by reference, so only access through this wrapper is guarded.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Threading;

namespace Web.Util.Collections
{
    public class ThreadSafeDictionary<Key, Value> : IDictionary<Key, Value>
    {
        private IDictionary<Key, Value> m_dict;
        /// <summary>
        /// Created with the default policy, which forbids recursion. Calling back into this
        /// dictionary while a lock is held, for example from a GetWhere predicate, throws
        /// LockRecursionException.
        /// </summary>
        ReaderWriterLockSlim m_lock = new ReaderWriterLockSlim();

        public ThreadSafeDictionary(IDictionary<Key, Value> dict)
        {
            // Stores the reference only; writes made directly to dict elsewhere bypass the lock.
            m_dict = dict;
        }

        /// <summary>
        /// The finally block releases the lock even when the action throws, such as a duplicate key
        /// in Add or a missing key in the indexer.
        /// </summary>
        private void WithReadLock(Action a)
        {
            m_lock.EnterReadLock();
            try
            {
                a();
            }
            finally
            {
                m_lock.ExitReadLock();
            }
        }

        private void WithWriteLock(Action a)
        {
            m_lock.EnterWriteLock();
            try
            {
                a();
            }
            finally
            {
                m_lock.ExitWriteLock();
            }
        }

        private T WithReadLock<T>(Func<T> f )
        {
            m_lock.EnterReadLock();
            try
            {
                return f();
            }
            finally
            {
                m_lock.ExitReadLock();
            }
        }

        private T WithWriteLock<T>(Func<T> f)
        {
            m_lock.EnterWriteLock();
            try
            {
                return f();
            }
            finally
            {
                m_lock.ExitWriteLock();
            }
        }


        public void Add(Key key, Value value)
        {
            WithWriteLock(() => m_dict.Add(key, value) );
        }

        public bool ContainsKey(Key key)
        {
            return WithReadLock(() => m_dict.ContainsKey(key));
        }

        public ICollection<Key> Keys
        {
            // ToList copies the keys under the lock; the returned list stays fixed while the
            // dictionary changes.
            get { return WithReadLock(() => m_dict.Keys.ToList()); }
        }

        public bool Remove(Key key)
        {
            return WithWriteLock(() => m_dict.Remove(key));
        }

        public bool TryGetValue(Key key, out Value value)
        {
            // Written out by hand instead of using WithReadLock, because a lambda cannot capture
            // an out parameter.
            m_lock.EnterReadLock();
            try
            {
                Value v;
                if (m_dict.TryGetValue(key, out v))
                {
                    value = v;
                    return true;
                }
                value = default(Value);
                return false;
            }
            finally
            {
                m_lock.ExitReadLock();
            }
        }

        public ICollection<Value> Values
        {
            get { return WithReadLock(() => m_dict.Values.ToList()); }
        }

        public Value this[Key key]
        {
            get
            {
                // A missing key throws KeyNotFoundException from the inner dictionary after the
                // lock is released; TryGetValue avoids the exception.
                return WithReadLock(() => m_dict[key]);
            }
            set
            {
                WithWriteLock(() => m_dict[key] = value);
            }
        }

        public void Add(KeyValuePair<Key, Value> item)
        {
            var coll = m_dict;
            WithWriteLock(() => coll.Add(item));
        }

        public void Clear()
        {
            WithWriteLock(() => m_dict.Clear());
        }

        public bool Contains(KeyValuePair<Key, Value> item)
        {
            var coll = m_dict;
            return WithReadLock(() => coll.Contains(item) );
        }

        public void CopyTo(KeyValuePair<Key, Value>[] array, int arrayIndex)
        {
            WithReadLock(() => m_dict.CopyTo(array, arrayIndex));
        }

        public int Count
        {
            get { return WithReadLock( () => m_dict.Count); }
        }

        public bool IsReadOnly
        {
            // Read without taking the lock.
            get { return m_dict.IsReadOnly; }
        }

        public bool Remove(KeyValuePair<Key, Value> item)
        {
            var coll = m_dict;
            return WithWriteLock(() => coll.Remove(item));
        }

        public IEnumerator<KeyValuePair<Key, Value>> GetEnumerator()
        {
            // Copies all pairs into a list under the read lock and returns that list's enumerator,
            // so a slow enumeration never blocks writers.
            return WithReadLock(() =>
                new List<KeyValuePair<Key, Value>>(m_dict).GetEnumerator());
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return WithReadLock(() =>
                new List<KeyValuePair<Key, Value>>(m_dict).GetEnumerator());
        }

        public IEnumerable<KeyValuePair<Key, Value>> GetWhere(Func<KeyValuePair<Key, Value>, bool> predicate )
        {
            var coll = m_dict;
            // The predicate runs with the read lock held, so writers wait until it finishes;
            // ToList forces the filter to run before the lock is released.
            return WithReadLock(() => coll.Where(predicate).ToList());
        }
    }
}
