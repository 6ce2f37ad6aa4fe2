// Stand-in for the repository client SDK: extended properties of tags.
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.RepositoryAccess
{
    public static partial class Tag
    {
        public static IEnumerable<PropResponse> GetExtendedProperties(List<PropValue> props, ISession session)
        {
            return ExtendedProperties.Get(session, "tag", data => data.Tags.Select(t => t.Name), props);
        }
    }
}
