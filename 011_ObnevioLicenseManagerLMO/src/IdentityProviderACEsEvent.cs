/*
 * Turns a service-side identity-provider ACE audit record into a public audit event, keeping the
 * provider's integer ID and converting each service entry to an AccessControlEntry while the base
 * class takes the AuditEvent.
 */
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.LicenseManager.LMO
{
    public class IdentityProviderACEsEvent : AuditEvent
    {
        private int m_IdentityProviderID;
        private List<AccessControlEntry> m_ACEs;

        public int IdentityProviderID
        {
            get
            {
                return m_IdentityProviderID;
            }
        }

        public List<AccessControlEntry> ACEs
        {
            get
            {
                return m_ACEs;
            }
        }

        internal IdentityProviderACEsEvent(LicenseManagerService.IdentityProviderACEsEvent providerEvent) : base(providerEvent.AuditEvent)
        {
            m_IdentityProviderID = providerEvent.IdentityProviderID;
            // Source order is kept in the new list; a null ACEs collection makes Select throw.
            m_ACEs = providerEvent.ACEs.Select(ace => new AccessControlEntry(ace)).ToList();
        }
    }
}
