// Stand-in for the repository client SDK: reads tags one after another.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess
{
    public class TagInfoReader : IEnumerable<TagInfo>, IDisposable
    {
        private readonly List<TagInfo> m_tags;

        internal TagInfoReader(List<TagInfo> tags)
        {
            m_tags = tags;
        }

        public IEnumerator<TagInfo> GetEnumerator()
        {
            return m_tags.GetEnumerator();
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
