// Stand-in for the repository client SDK: extended properties of fields.
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.RepositoryAccess
{
    public static partial class Field
    {
        public static IEnumerable<PropResponse> GetExtendedProperties(List<PropValue> props, ISession session)
        {
            return ExtendedProperties.Get(session, "prop", data => data.Fields.Select(f => f.Name), props);
        }
    }
}
