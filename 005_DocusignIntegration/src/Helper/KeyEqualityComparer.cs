using System;
using System.Collections.Generic;

namespace DocusignIntegration.Helper
{
    /// <summary>
    /// Compares two items by a key taken from each.
    /// </summary>
    public class KeyEqualityComparer<T, TKey> : IEqualityComparer<T>
    {
        private readonly Func<T, TKey> m_keySelector;

        public KeyEqualityComparer(Func<T, TKey> keySelector)
        {
            m_keySelector = keySelector;
        }

        public bool Equals(T x, T y)
        {
            return EqualityComparer<TKey>.Default.Equals(m_keySelector(x), m_keySelector(y));
        }

        public int GetHashCode(T obj)
        {
            TKey key = m_keySelector(obj);
            return key == null ? 0 : key.GetHashCode();
        }
    }
}
