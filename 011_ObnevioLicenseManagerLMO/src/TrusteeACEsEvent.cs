/*
 * Turns a service-side trustee ACE audit record into a public audit event holding the trustee's
 * SID string and a converted AccessControlEntry list.
 */
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.LicenseManager.LMO
{
    public class TrusteeACEsEvent : AuditEvent
    {
        private List<AccessControlEntry> m_ACEs;
        private string m_TrusteeSID;
        public string TrusteeSID
        {
            get
            {
                return m_TrusteeSID;
            }
        }

        public List<AccessControlEntry> ACEs
        {
            get
            {
                return m_ACEs;
            }
        }

        internal TrusteeACEsEvent(LicenseManagerService.TrusteeACEsEvent aceEvent) : base(aceEvent.AuditEvent)
        {
            m_TrusteeSID = aceEvent.TrusteeSID;
            // Runs after the SID is set; a null ACEs collection makes Select throw here.
            m_ACEs = aceEvent.ACEs.Select(ace => new AccessControlEntry(ace)).ToList();
        }
    }
}
