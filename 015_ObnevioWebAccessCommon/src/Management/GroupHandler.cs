using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;

namespace Obnevio.WebAccess.Common.Management
{
    /// <summary>
    /// The management page's groups node: the repository's own groups and the Windows, LDAP and
    /// directory-server groups it knows. Each call goes to the handler of the group's kind;
    /// members are kept by the repository's own groups only. Groups as XML are the Windows
    /// groups' (repository groups have a handler of their own).
    /// </summary>
    public class GroupHandler : TrusteeKindsHandler
    {
        public GroupHandler(WARepository repo)
            : base(repo)
        {
        }

        protected override ITrustee RepositoryKind { get { return MetadataManagementHelper.GetLFGroup(m_repo); } }
        protected override ITrustee WindowsKind { get { return MetadataManagementHelper.GetWindowsGroup(m_repo); } }
        protected override ITrustee LdapKind { get { return MetadataManagementHelper.GetLDAPGroup(m_repo); } }
        protected override ITrustee LfdsKind { get { return MetadataManagementHelper.GetLFDSGroup(m_repo); } }

        protected override ITrustee HandlerOf(WebTrusteeType type)
        {
            switch (type)
            {
                case WebTrusteeType.ObnevioGroup:
                case WebTrusteeType.Everyone:
                    return RepositoryKind;
                case WebTrusteeType.LdapGroup:
                    return LdapKind;
                case WebTrusteeType.LfdsGroup:
                    return LfdsKind;
                default:
                    return WindowsKind;
            }
        }

        protected override bool IsRepositoryKind(WebTrustee info)
        {
            return info is WebLFGroup;
        }

        public override GroupMembers GetGroupMembers(string id, string searchString, int count, bool extractAvailable)
        {
            return RepositoryKind.GetGroupMembers(id, searchString, count, extractAvailable);
        }

        public override GroupMembers GetAvailableGroupMembers(string id, string searchString, int count)
        {
            return RepositoryKind.GetAvailableGroupMembers(id, searchString, count);
        }

        public override GroupMembers SetGroupMembers(string id, WebTypeTrustee[] memberList, int count)
        {
            return RepositoryKind.SetGroupMembers(id, memberList, count);
        }
    }
}
