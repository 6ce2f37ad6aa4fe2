/*
 * Turns a service-side container ACE audit record into a public audit event, keeping the
 * container's integer ID and converting each service entry to an AccessControlEntry after the base
 * class takes the AuditEvent.
 */
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.LicenseManager.LMO
{
    public class ContainerACEsEvent : AuditEvent
    {
        private int m_ContainerID;
        private List<AccessControlEntry> m_ACEs;

        public int ContainerID
        {
            get
            {
                return m_ContainerID;
            }
        }

        public List<AccessControlEntry> ACEs
        {
            get
            {
                return m_ACEs;
            }
        }

        internal ContainerACEsEvent(LicenseManagerService.ContainerACEsEvent aceEvent) : base(aceEvent.AuditEvent)
        {
            m_ContainerID = aceEvent.ContainerID;
            // Source order is kept; a null ACEs collection makes Select throw.
            m_ACEs = aceEvent.ACEs.Select(ace => new AccessControlEntry(ace)).ToList();
        }
    }
}
