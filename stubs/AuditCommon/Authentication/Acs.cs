// Stand-in for the hosted (cloud sign-in) SSO: the sign-in service is not rebuilt; the request's own user must be in the Administrators role.
using System;
using System.Web;

namespace AuditCommon.Authentication
{
    public partial class Acs : SSO
    {
        public Acs(HttpContext context) : base(context)
        {
        }

        public override void RequireAdministrator()
        {
            if (m_context.User == null || !m_context.User.Identity.IsAuthenticated || !m_context.User.IsInRole("Administrators"))
                throw new UnauthorizedAccessException();
        }
    }
}
