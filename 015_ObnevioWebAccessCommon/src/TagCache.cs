using System.Collections.Concurrent;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The repository's tags read so far, by id, until reset.
    /// </summary>
    public class TagCache
    {
        private ConcurrentDictionary<int, TagInfo> m_tags = new ConcurrentDictionary<int, TagInfo>();

        public TagInfo GetTagInfo(int tagId, WARepository repo)
        {
            return m_tags.GetOrAdd(tagId, id => Tag.GetInfo(id, repo.Session));
        }

        public void Reset()
        {
            m_tags = new ConcurrentDictionary<int, TagInfo>();
        }
    }
}
