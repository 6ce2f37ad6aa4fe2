// Stand-in for the repository client SDK: reads the classification levels one after another.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess
{
    public class ClassificationLevelInfoReader : IEnumerable<ClassificationLevelInfo>, IDisposable
    {
        private readonly List<ClassificationLevelInfo> m_levels;

        internal ClassificationLevelInfoReader(List<ClassificationLevelInfo> levels)
        {
            m_levels = levels;
        }

        public IEnumerator<ClassificationLevelInfo> GetEnumerator()
        {
            return m_levels.GetEnumerator();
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
