// Stand-in for the repository client SDK: reads the directory accounts of a listing one after another.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess
{
    public class LdapAccountReferenceReader : ObnevioObjectReader<TrusteeInfo>
    {
        internal LdapAccountReferenceReader(IEnumerable<TrusteeInfo> items) : base(items)
        {
        }
    }
}
