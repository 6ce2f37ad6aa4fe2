/*
 * Wraps a service-side application ACE audit record as a public audit event: the service
 * AuditEvent goes to the base constructor, and each service entry becomes a new AccessControlEntry
 * kept next to the application's Guid.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.LicenseManager.LMO
{
    public class ApplicationACEsEvent : AuditEvent
    {
        private Guid m_ApplicationUuid;
        private List<AccessControlEntry> m_ACEs;

        public Guid ApplicationUuid
        {
            get
            {
                return m_ApplicationUuid;
            }
        }

        public List<AccessControlEntry> ACEs
        {
            get
            {
                return m_ACEs;
            }
        }

        internal ApplicationACEsEvent(LicenseManagerService.ApplicationACEsEvent aceEvent) : base(aceEvent.AuditEvent)
        {
            m_ApplicationUuid = aceEvent.ApplicationUuid;
            // Builds a new list in source order with one AccessControlEntry per item; a null ACEs
            // collection makes Select throw.
            m_ACEs = aceEvent.ACEs.Select(ace => new AccessControlEntry(ace)).ToList();
        }
    }
}
