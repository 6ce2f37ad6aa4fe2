/*
 * Turns a service-side host ACE audit record into a public audit event, keeping the host's integer
 * ID and a new AccessControlEntry list built from the service entries.
 */
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.LicenseManager.LMO
{
    public class HostACEsEvent : AuditEvent
    {
        private int m_HostID;
        private List<AccessControlEntry> m_ACEs;

        public int HostID
        {
            get
            {
                return m_HostID;
            }
        }

        public List<AccessControlEntry> ACEs
        {
            get
            {
                return m_ACEs;
            }
        }

        internal HostACEsEvent(LicenseManagerService.HostACEsEvent aceEvent) : base(aceEvent.AuditEvent)
        {
            m_HostID = aceEvent.HostID;
            // One entry per source item, same order; a null ACEs collection makes Select throw.
            m_ACEs = aceEvent.ACEs.Select(ace => new AccessControlEntry(ace)).ToList();
        }
    }
}
