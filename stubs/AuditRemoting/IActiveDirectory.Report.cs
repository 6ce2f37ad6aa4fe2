// Stand-in for the audit service's Windows directory search: the members of a group, for the report site.
using System.Collections.Generic;

namespace AuditRemoting
{
    public partial interface IActiveDirectory
    {
        List<ADTrustee> GetMembers(string group);
    }
}
