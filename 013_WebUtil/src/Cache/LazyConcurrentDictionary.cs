/*
 * Caches values per key by wrapping each in a Lazy inside a ConcurrentDictionary, so the factory
 * given to GetOrAdd runs at most once per stored entry even when threads race. Values are built on
 * first read: the indexer, TryGetValue and enumeration force creation, while Values and TryRemove
 * look only at values already built. Add and the setter store a ready value and replace any
 * existing entry.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Web.Util.Cache
{
    public class LazyConcurrentDictionary<K, V> : IDictionary<K, V>
    {
        private ConcurrentDictionary<K, Lazy<V>> dict = new ConcurrentDictionary<K, Lazy<V>>();

        public V GetOrAdd(K key, Func<K, V> factory)
        {
            // Racing callers may each build a Lazy, but only the one the dictionary keeps is read,
            // and its thread-safe mode lets one thread run the factory while the others wait.
            Lazy<V> value = dict.GetOrAdd(key, new Lazy<V>(() => factory(key), true));
            try
            {
                return value.Value;
            }
            catch (Exception)
            {
                // A Lazy keeps a thrown exception and rethrows it on every read, so the entry is
                // dropped to let a later call retry the factory.
                dict.TryRemove(key, out value);
                throw;
            }
        }

        public bool TryGetValue(K key, out V value)
        {
            Lazy<V> lazy;
            if (dict.TryGetValue(key, out lazy))
            {
                // Reading Value runs the stored factory if it has not run yet, so this call can
                // throw.
                value = lazy.Value;
                return true;
            }
            value = default(V);
            return false;
        }

        public bool TryRemove(K key, out V value)
        {
            Lazy<V> lazy;
            // An entry whose value was never built is still removed, but the method reports false.
            if (dict.TryRemove(key, out lazy) && lazy.IsValueCreated)
            {
                value = lazy.Value;
                return true;
            }
            value = default(V);
            return false;
        }

        public void Clear()
        {
            dict.Clear();
        }

        public void Add(K key, V value)
        {
            dict[key] = new Lazy<V>(() => value);
        }

        public bool ContainsKey(K key)
        {
            return dict.ContainsKey(key);
        }

        public ICollection<K> Keys => dict.Keys;

        public bool Remove(K key)
        {
            Lazy<V> lazy;
            return dict.TryRemove(key, out lazy);
        }

        /// <summary>
        /// Unbuilt entries are skipped, so this can hold fewer items than Count.
        /// </summary>
        public ICollection<V> Values => dict.Values
            .Where(v => v.IsValueCreated)
            .Select(v => v.Value)
            .ToList();

        public V this[K key]
        {
            get => dict[key].Value;
            set => dict[key] = new Lazy<V>(() => value);
        }

        public void Add(KeyValuePair<K, V> item)
        {
            Add(item.Key, item.Value);
        }

        public bool Contains(KeyValuePair<K, V> item)
        {
            throw new NotSupportedException();
        }

        public void CopyTo(KeyValuePair<K, V>[] array, int arrayIndex)
        {
            throw new NotSupportedException();
        }

        public int Count => dict.Count;
        public bool IsReadOnly => false;

        public bool Remove(KeyValuePair<K, V> item)
        {
            throw new NotSupportedException();
        }

        public IEnumerator<KeyValuePair<K, V>> GetEnumerator()
        {
            return dict.Select(pair => new KeyValuePair<K, V>(pair.Key, pair.Value.Value)).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
