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

        /// <summary>The tag of that name (case ignored) among the ones the user may see; null when there is none.</summary>
        public TagInfo GetTagInfo(string tagName, WARepository repo)
        {
            return System.Linq.Enumerable.FirstOrDefault(repo.AuthorizedTags, t => string.Equals(t.Name, tagName, System.StringComparison.OrdinalIgnoreCase));
        }
    }
}
