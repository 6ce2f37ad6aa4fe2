// Stand-in for the hosted sign-in: the repositories whose reports the signed-in user may see, from the user's role claims "Report:<repository>".
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;

namespace AuditCommon.Authentication
{
    public partial class Acs
    {
        public IEnumerable<string> GetRepositoryReportingClaims()
        {
            var user = m_context.User as ClaimsPrincipal;
            if (user == null) return new string[0];
            return user.FindAll(ClaimTypes.Role).Where(c => c.Value.StartsWith("Report:")).Select(c => c.Value.Substring("Report:".Length)).ToList();
        }
    }
}
