// Stand-in for the repository client SDK: reads audit reasons one after another.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Audit
{
    public class AuditReasonReader : ObnevioObjectReader<IAuditReason>
    {
        internal AuditReasonReader(IEnumerable<IAuditReason> items) : base(items)
        {
        }
    }
}
