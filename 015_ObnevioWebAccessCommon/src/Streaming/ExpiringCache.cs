/*
 * Wraps a concurrent dictionary so that each value carries an expiry time, set when it is stored
 * and at least ten seconds ahead. Expired entries are purged lazily: most reads and adds first
 * call RemoveExpiredItems, which removes them and passes each removed value to an optional
 * callback. Reads never extend an entry's lifetime; only storing the key again through the indexer
 * does. Remove, Clear and the indexer setter do not purge and never call the callback.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.WebAccess.Common.Streaming
{
    /// <summary>
    /// Wrapper cache system which allows objects to be expired from the cache by just accessing the cache.
    /// </summary>
    public class ExpiringCache<Key, Value> : IDictionary<Key, Value> 
    {
        // collection of cached objects and their expiry time.
        private IDictionary<Key, CachedObject<Value>> cache = new ConcurrentDictionary<Key, CachedObject<Value>>(new SortedDictionary<Key, CachedObject<Value>>());
        /// <summary>
        /// Lifetime in seconds for new entries; SetCacheSeconds raises anything below 10 to 10, so
        /// 5 becomes 10 and 30 stays 30.
        /// </summary>
        private int m_cacheSeconds = 10;
        /// <summary>
        /// Called with each value removed because it expired; Remove and Clear do not call it.
        /// </summary>
        private Action<Value> m_removeAction = null;

        public ExpiringCache()
        {
            // no-op
        }

        public ExpiringCache(int cacheSeconds)
        {
            SetCacheSeconds(cacheSeconds);
        }

        public ExpiringCache(int cacheSeconds, Action<Value> removeAction) : this(cacheSeconds)
        {
            m_removeAction = removeAction;
        }


        // remove all expired entries
        private void RemoveExpiredItems()
        {
            // The expired entries are snapshotted first, so the dictionary is not changed while it
            // is being enumerated.
            var removalList = cache.Where(entry => entry.Value.Expired()).ToList();

            if (removalList.Count > 0)
            {
                if (m_removeAction == null)
                {
                    foreach (var removeEntry in removalList)
                    {
                        cache.Remove(removeEntry);
                    }
                }
                else
                {
                    foreach (var removeEntry in removalList)
                    {
                        // Removing the key/value pair only succeeds if the key still maps to this
                        // same CachedObject. An entry replaced since the snapshot is therefore
                        // kept, and the callback runs at most once per removed entry even when
                        // purges overlap.
                        if (cache.Remove(removeEntry))
                        {
                            try {
                                // Exceptions from the callback are swallowed, so one failing value
                                // does not stop the purge or the caller's operation.
                                m_removeAction(removeEntry.Value.LFObj);
                            } catch {}
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A cached item has an object and a cacheSeconds
        /// </summary>
        private class CachedItem
        {
            private DateTime m_Expires;
            private int m_cacheSeconds = 10;

            public CachedItem(int seconds)
            {
                // The same ten-second floor as SetCacheSeconds applies here; the expiry is fixed
                // from the local clock and never moved later.
                m_cacheSeconds = Math.Max(seconds, 10);
                m_Expires = DateTime.Now.AddSeconds(m_cacheSeconds);
            }

            public bool Expired()
            {
                return (m_Expires < DateTime.Now);
            }
        }

        /// <summary>
        /// A generically typed Cached Item
        /// </summary>
        private class CachedObject<T> : CachedItem
        {
            public readonly T LFObj;

            public CachedObject(T Entry, int seconds)
                : base(seconds)
            {
                LFObj = Entry;
            }
        }


        #region IDictionary<K,V> Overrides

        public virtual void Add(Key key, Value value)
        {
            // purge any expired objects before adding
            RemoveExpiredItems();
            // As with a dictionary Add, this throws if the key is already present and unexpired.
            cache.Add(key, new CachedObject<Value>(value, m_cacheSeconds));
        }

        public bool ContainsKey(Key key)
        {
            RemoveExpiredItems();
            return cache.ContainsKey(key);
        }

        public ICollection<Key> Keys
        {
            get
            {
                RemoveExpiredItems();
                return cache.Keys;
            }
        }

        public virtual bool Remove(Key key)
        {
            // Does not purge first and does not call the removal callback.
            return cache.Remove(key);
        }

        public bool TryGetValue(Key key, out Value value)
        {
            RemoveExpiredItems();

            CachedObject<Value> cachedObject;
            if (cache.TryGetValue(key, out cachedObject))
            {
                value = cachedObject.LFObj;
                return true;
            }

            value = default(Value);
            return false;
        }

        public virtual bool TryAdd(Key key, Value value)
        {
            RemoveExpiredItems();
            // Relies on the backing dictionary being a ConcurrentDictionary; returns false instead
            // of throwing when the key exists.
            return ((ConcurrentDictionary<Key, CachedObject<Value>>)cache).TryAdd(key, new CachedObject<Value>(value, m_cacheSeconds));
        }

        public ICollection<Value> Values
        {
            get
            {
                RemoveExpiredItems();
                return cache.Values.Select(v => v.LFObj).ToList();
            }
        }

        public virtual Value this[Key key]
        {
            get
            {
                RemoveExpiredItems();

                // Throws KeyNotFoundException for a missing key, including one that just expired
                // in the purge above.
                return cache[key].LFObj;
            }
            set
            {
                // Replaces any existing entry with a fresh one, which restarts its lifetime.
                cache[key] = new CachedObject<Value>(value, m_cacheSeconds);
            }
        }

        public void Add(KeyValuePair<Key, Value> item)
        {
            Add(item.Key, item.Value);
        }

        public virtual void Clear()
        {
            cache.Clear();
        }

        public bool Contains(KeyValuePair<Key, Value> item)
        {
            RemoveExpiredItems();
            CachedObject<Value> cachedObject;
            // Matches only when the key is present and its value equals item.Value under the
            // default comparer.
            return cache.TryGetValue(item.Key, out cachedObject) && EqualityComparer<Value>.Default.Equals(cachedObject.LFObj, item.Value);
        }

        public void CopyTo(KeyValuePair<Key, Value>[] array, int arrayIndex)
        {
            // Goes through GetEnumerator, so expired entries are purged before copying.
            this.ToList().CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get 
            {
                RemoveExpiredItems();
                return cache.Count;
            }
        }

        public bool IsReadOnly
        {
            get { return cache.IsReadOnly; }
        }

        public bool Remove(KeyValuePair<Key, Value> item)
        {
            // Removes by key only after the value matched; the check and the removal are separate
            // steps.
            return Contains(item) && Remove(item.Key);
        }

        public void SetCacheSeconds(int cacheSeconds)
        {
            m_cacheSeconds = Math.Max(10, cacheSeconds);
        }

        public int GetCacheSeconds()
        {
            return m_cacheSeconds;
        }

        public IEnumerator<KeyValuePair<Key, Value>> GetEnumerator()
        {
            RemoveExpiredItems();
            return cache.Select(p => new KeyValuePair<Key, Value>(p.Key, p.Value.LFObj)).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion


    }
}
