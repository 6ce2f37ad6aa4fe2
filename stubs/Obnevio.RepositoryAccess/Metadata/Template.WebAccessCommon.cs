// Stand-in for the repository client SDK: extended properties of templates.
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.RepositoryAccess
{
    public static partial class Template
    {
        public static IEnumerable<PropResponse> GetExtendedProperties(List<PropValue> props, ISession session)
        {
            return ExtendedProperties.Get(session, "pset", data => data.Templates.Select(t => t.Name), props);
        }
    }
}
