// Stand-in for the audit service's single sign-on base class (AuditCommon.Authentication.SSO).
using System;
using System.Web;

namespace AuditCommon.Authentication
{
    public abstract class SSO
    {
        protected readonly HttpContext m_context;

        protected SSO(HttpContext context)
        {
            m_context = context;
        }

        /// <summary>Throws UnauthorizedAccessException unless the signed-in user is an administrator.</summary>
        public abstract void RequireAdministrator();
    }
}
