using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class AttributeDefinitionEvent
    {
        public AttributeDefinition AttributeDefinition { get; set; }
        public AuditEvent AuditEvent { get; set; }
    }
}
