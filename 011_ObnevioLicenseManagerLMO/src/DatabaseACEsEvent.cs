/*
 * Turns a service-side database ACE audit record into a public audit event holding only a
 * converted AccessControlEntry list. No target ID is stored.
 */
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.LicenseManager.LMO
{
    public class DatabaseACEsEvent : AuditEvent
    {
        private List<AccessControlEntry> m_ACEs;

        public List<AccessControlEntry> ACEs
        {
            get
            {
                return m_ACEs;
            }
        }

        internal DatabaseACEsEvent(LicenseManagerService.DatabaseACEsEvent aceEvent) : base(aceEvent.AuditEvent)
        {
            m_ACEs = aceEvent.ACEs.Select(ace => new AccessControlEntry(ace)).ToList();
        }
    }
}
