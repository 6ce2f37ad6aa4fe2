/*
 * Turns a service-side attribute-definition ACE audit record into a public audit event, holding
 * the definition's integer ID and a freshly built AccessControlEntry list after the base class
 * takes the service AuditEvent.
 */
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.LicenseManager.LMO
{
    public class AttributeDefinitionACEsEvent : AuditEvent
    {
        private int m_AttributeDefinitionID;
        private List<AccessControlEntry> m_ACEs;

        public int  AttributeDefinitionID
        {
            get
            {
                return m_AttributeDefinitionID;
            }
        }

        public List<AccessControlEntry> ACEs
        {
            get
            {
                return m_ACEs;
            }
        }

        internal AttributeDefinitionACEsEvent(LicenseManagerService.AttributeDefinitionACEsEvent aceEvent) : base(aceEvent.AuditEvent)
        {
            // The service record names this value AttrDefinitionID; it is copied unchanged.
            m_AttributeDefinitionID = aceEvent.AttrDefinitionID;
            // One new AccessControlEntry per source item, same order; a null source collection
            // makes Select throw.
            m_ACEs = aceEvent.ACEs.Select(ace => new AccessControlEntry(ace)).ToList();
        }
    }
}
