// Stand-in for the repository's older COM API (LFSO91Lib): a COM indexed property (such as HasPrivilege[p] or Stats[recursive]) read through an indexer.
using System;

namespace LFSO91Lib
{
    public sealed class LFIndexedProperty<TKey, TValue>
    {
        readonly Func<TKey, TValue> m_get;

        internal LFIndexedProperty(Func<TKey, TValue> get)
        {
            m_get = get;
        }

        public TValue this[TKey key]
        {
            get { return m_get(key); }
        }
    }
}
