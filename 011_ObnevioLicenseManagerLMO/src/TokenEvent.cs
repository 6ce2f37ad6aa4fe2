/*
 * Turns a service-side token audit record into a public audit event holding the user, built
 * through User.Create, and the IP address string as given. Both can be replaced later through
 * public setters.
 */
using Obnevio.LicenseManager.LMO.LicenseManagerService;

namespace Obnevio.LicenseManager.LMO
{
    public class TokenEvent : AuditEvent
    {
        private User m_User;
        private string m_IPAddress;

        public User User
        {
            get
            {
                return m_User;
            }
            set
            {
                m_User = value;
            }
        }

        public string IPAddress
        {
            get
            {
                return m_IPAddress;
            }
            set
            {
                m_IPAddress = value;
            }
        }

        internal TokenEvent(LicenseManagerService.TokenEvent tokenEvent) : base(tokenEvent.AuditEvent)
        {
            // The user comes from the User.Create factory with a new Database, not from a
            // constructor; what it returns is up to that factory.
            m_User = User.Create(new Database(), tokenEvent.User);
            m_IPAddress = tokenEvent.IPAddress;
        }
    }
}
