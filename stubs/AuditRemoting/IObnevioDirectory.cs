// Stand-in for the audit service's directory-server (LFDS) search.
using System.Collections.Generic;

namespace AuditRemoting
{
    public interface IObnevioDirectory
    {
        List<Dictionary<string, object>> SearchByString(string domain, bool users, bool groups, string text);
    }
}
