// Stand-in for the repository client SDK: reads objects of a listing one after another.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess
{
    public class ObnevioObjectReader<T> : IEnumerable<T>, IDisposable
    {
        private readonly IEnumerable<T> m_items;

        internal ObnevioObjectReader(IEnumerable<T> items)
        {
            m_items = items;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return m_items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
        }
    }
}
