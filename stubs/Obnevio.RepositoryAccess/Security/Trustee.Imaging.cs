// Stand-in for the repository client SDK: the attributes of a trustee whose names begin with a prefix.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;

namespace Obnevio.RepositoryAccess
{
    public static partial class Trustee
    {
        public static IEnumerable<KeyValuePair<string, string>> GetAttributes(SecurityIdentifier sid, string prefix, ISession session)
        {
            return GetAttributes(new AccountReference(sid, session), session)
                .Where(a => a.Key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)).ToList();
        }
    }
}
