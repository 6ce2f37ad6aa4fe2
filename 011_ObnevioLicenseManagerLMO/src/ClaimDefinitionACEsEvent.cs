/*
 * Turns a service-side claim-definition ACE audit record into a public audit event, keeping the
 * definition's integer ID and a new AccessControlEntry list while the base class takes the service
 * AuditEvent.
 */
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.LicenseManager.LMO
{
    public class ClaimDefinitionACEsEvent : AuditEvent
    {
        private int m_ClaimDefinitionID;
        private List<AccessControlEntry> m_ACEs;

        public int ClaimDefinitionID
        {
            get
            {
                return m_ClaimDefinitionID;
            }
        }

        public List<AccessControlEntry> ACEs
        {
            get
            {
                return m_ACEs;
            }
        }

        internal ClaimDefinitionACEsEvent(LicenseManagerService.ClaimDefinitionACEsEvent aceEvent) : base(aceEvent.AuditEvent)
        {
            m_ClaimDefinitionID = aceEvent.ClaimDefinitionID;
            // Each source entry becomes a new AccessControlEntry, in source order; a null ACEs
            // collection makes Select throw.
            m_ACEs = aceEvent.ACEs.Select(ace => new AccessControlEntry(ace)).ToList();
        }
    }
}
