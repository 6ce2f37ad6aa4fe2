/*
 * Turns a service-side mail notification template ACE audit record into a public audit event,
 * holding the template's integer ID and a converted AccessControlEntry list.
 */
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.LicenseManager.LMO
{
    public class MailNotificationTemplateACEsEvent : AuditEvent
    {
        private int m_MailTemplateID;
        private List<AccessControlEntry> m_ACEs;

        public int MailTemplateID
        {
            get
            {
                return m_MailTemplateID;
            }
        }

        public List<AccessControlEntry> ACEs
        {
            get
            {
                return m_ACEs;
            }
        }

        internal MailNotificationTemplateACEsEvent(LicenseManagerService.MailNotificationTemplateACEsEvent aceEvent) : base(aceEvent.AuditEvent)
        {
            // The service record calls this TemplateID; it is exposed here as MailTemplateID.
            m_MailTemplateID = aceEvent.TemplateID;
            // One new AccessControlEntry per source item; a null collection makes Select throw.
            m_ACEs = aceEvent.ACEs.Select(ace => new AccessControlEntry(ace)).ToList();
        }
    }
}
