/*
 * Turns a service-side group membership audit record into a public audit event. Each member is
 * converted to a MemberAttributes object, and the group's SID and name are copied alongside.
 */
using System.Collections.Generic;
using System.Linq;
using Obnevio.LicenseManager.LMO.LicenseManagerService;

namespace Obnevio.LicenseManager.LMO
{
    public class GroupMembersEvent : AuditEvent
    {
        private List<MemberAttributes> m_Members;
        private string m_GroupSID;
        private string m_GroupName;

        public List<MemberAttributes> Members
        {
            get
            {
                return m_Members;
            }
        }

        public string GroupSID
        {
            get
            {
                return m_GroupSID;
            }
        }

        public string GroupName
        {
            get
            {
                return m_GroupName;
            }
        }
        internal GroupMembersEvent(LMO.LicenseManagerService.GroupMembersEvent membersEvent) : base(membersEvent.AuditEvent)
        {
            // Builds a new list with one MemberAttributes per source member, in source order; a
            // null Members collection makes Select throw before the SID and name are set.
            m_Members = membersEvent.Members.Select(mmb => new MemberAttributes(mmb)).ToList();
            m_GroupSID = membersEvent.GroupSID;
            m_GroupName = membersEvent.GroupName;
        }
    }
}
