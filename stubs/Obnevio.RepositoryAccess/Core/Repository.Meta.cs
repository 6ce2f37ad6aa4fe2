// Stand-in for the repository client SDK: the extensions of the repository's electronic files.
using System;
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class Repository
    {
        public static IEnumerable<string> GetAllExtensions(ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data => data.Entries.Values.Where(e => e.Edoc != null && !string.IsNullOrEmpty(e.Edoc.Extension))
                .Select(e => e.Edoc.Extension).Distinct(StringComparer.OrdinalIgnoreCase).OrderBy(x => x, StringComparer.OrdinalIgnoreCase).ToList());
        }
    }
}
