using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class GroupMembersEvent
    {
        public AuditEvent AuditEvent { get; set; }
        public string GroupName { get; set; }
        public string GroupSID { get; set; }
        public MemberAttributes[] Members { get; set; }
    }
}
