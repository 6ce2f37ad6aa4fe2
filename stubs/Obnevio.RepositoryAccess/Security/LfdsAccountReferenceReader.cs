// Stand-in for the repository client SDK: reads the directory accounts of a listing one after another.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess
{
    public class LfdsAccountReferenceReader : ObnevioObjectReader<TrusteeInfo>
    {
        internal LfdsAccountReferenceReader(IEnumerable<TrusteeInfo> items) : base(items)
        {
        }
    }
}
