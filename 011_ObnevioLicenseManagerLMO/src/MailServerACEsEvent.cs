/*
 * Turns a service-side mail server ACE audit record into a public audit event holding the server's
 * integer ID and a new AccessControlEntry list.
 */
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.LicenseManager.LMO
{
    public class MailServerACEsEvent : AuditEvent
    {
        private int m_MailServerID;
        private List<AccessControlEntry> m_ACEs;

        public int MailServerID
        {
            get
            {
                return m_MailServerID;
            }
        }

        public List<AccessControlEntry> ACEs
        {
            get
            {
                return m_ACEs;
            }
        }

        internal MailServerACEsEvent(LicenseManagerService.MailServerACEsEvent serverEvent) : base(serverEvent.AuditEvent)
        {
            // The service field is named ServerID; it becomes MailServerID.
            m_MailServerID = serverEvent.ServerID;
            m_ACEs = serverEvent.ACEs.Select(ace => new AccessControlEntry(ace)).ToList();
        }
    }
}
