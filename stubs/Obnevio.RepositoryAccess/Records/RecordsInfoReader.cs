// Stand-in for the repository client SDK: reads records management objects one after another.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Records
{
    public class RecordsInfoReader<T> : IEnumerable<T>, IDisposable
    {
        private readonly List<T> m_items;

        internal RecordsInfoReader(IEnumerable<T> items)
        {
            m_items = new List<T>(items);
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
