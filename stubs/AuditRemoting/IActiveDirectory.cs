// Stand-in for the audit service's Windows directory search.
using System.Collections.Generic;

namespace AuditRemoting
{
    public partial interface IActiveDirectory
    {
        List<string> GetDomainList();
        List<Dictionary<string, object>> SearchByString(string domain, bool users, bool groups, string text);
    }
}
