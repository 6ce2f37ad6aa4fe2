using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class AttributeDefinitionACEsEvent
    {
        public AccessControlEntry[] ACEs { get; set; }
        public int AttrDefinitionID { get; set; }
        public AuditEvent AuditEvent { get; set; }
    }
}
