using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// A set that several threads may change at once.
    /// </summary>
    public class ConcurrentSet<T> : ISet<T>
    {
        private readonly ConcurrentDictionary<T, byte> m_items = new ConcurrentDictionary<T, byte>();

        public int Count { get { return m_items.Count; } }
        public bool IsReadOnly { get { return false; } }

        public bool Add(T item) { return m_items.TryAdd(item, 0); }
        void ICollection<T>.Add(T item) { Add(item); }
        public bool Remove(T item) { byte unused; return m_items.TryRemove(item, out unused); }
        public bool Contains(T item) { return m_items.ContainsKey(item); }
        public void Clear() { m_items.Clear(); }
        public void CopyTo(T[] array, int arrayIndex) { m_items.Keys.CopyTo(array, arrayIndex); }
        public IEnumerator<T> GetEnumerator() { return m_items.Keys.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        public void UnionWith(IEnumerable<T> other) { foreach (T item in other) Add(item); }
        public void ExceptWith(IEnumerable<T> other) { foreach (T item in other) Remove(item); }
        public void IntersectWith(IEnumerable<T> other)
        {
            HashSet<T> keep = new HashSet<T>(other);
            foreach (T item in m_items.Keys) if (!keep.Contains(item)) Remove(item);
        }
        public void SymmetricExceptWith(IEnumerable<T> other)
        {
            foreach (T item in new HashSet<T>(other)) if (!Remove(item)) Add(item);
        }
        public bool IsSubsetOf(IEnumerable<T> other) { return new HashSet<T>(m_items.Keys).IsSubsetOf(other); }
        public bool IsSupersetOf(IEnumerable<T> other) { return other.All(Contains); }
        public bool IsProperSubsetOf(IEnumerable<T> other) { return new HashSet<T>(m_items.Keys).IsProperSubsetOf(other); }
        public bool IsProperSupersetOf(IEnumerable<T> other) { return new HashSet<T>(m_items.Keys).IsProperSupersetOf(other); }
        public bool Overlaps(IEnumerable<T> other) { return other.Any(Contains); }
        public bool SetEquals(IEnumerable<T> other) { return new HashSet<T>(m_items.Keys).SetEquals(other); }
    }
}
