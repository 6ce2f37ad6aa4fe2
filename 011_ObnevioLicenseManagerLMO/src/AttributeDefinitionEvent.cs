/*
 * Turns a service-side attribute-definition audit record into a public audit event whose only
 * extra content is a wrapped AttributeDefinition.
 */
using Obnevio.LicenseManager.LMO.LicenseManagerService;

namespace Obnevio.LicenseManager.LMO
{
    public class AttributeDefinitionEvent : AuditEvent
    {
        private AttributeDefinition m_AttributeDefinition;

        public AttributeDefinition AttributeDefinition
        {
            get
            {
                return m_AttributeDefinition;
            }
        }

        internal AttributeDefinitionEvent(LicenseManagerService.AttributeDefinitionEvent attrDefEvent) : base(attrDefEvent.AuditEvent)
        {
            // Each event builds its own new Database and hands it to the AttributeDefinition
            // constructor along with the service data.
            m_AttributeDefinition = new AttributeDefinition(new Database(), attrDefEvent.AttributeDefinition);
        }
    }
}
