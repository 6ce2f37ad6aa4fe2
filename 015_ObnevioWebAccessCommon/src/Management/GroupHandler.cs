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
    public class GroupHandler : TrusteeHandlerBase
    {
        public GroupHandler(WARepository repo)
            : base(repo)
        {
        }

        private IEnumerable<ITrustee> Handlers()
        {
            yield return MetadataManagementHelper.GetLFGroup(m_repo);
            yield return MetadataManagementHelper.GetWindowsGroup(m_repo);
            yield return MetadataManagementHelper.GetLDAPGroup(m_repo);
            yield return MetadataManagementHelper.GetLFDSGroup(m_repo);
        }

        private ITrustee HandlerOf(WebTrusteeType type)
        {
            switch (type)
            {
                case WebTrusteeType.ObnevioGroup:
                case WebTrusteeType.Everyone:
                    return MetadataManagementHelper.GetLFGroup(m_repo);
                case WebTrusteeType.LdapGroup:
                    return MetadataManagementHelper.GetLDAPGroup(m_repo);
                case WebTrusteeType.LfdsGroup:
                    return MetadataManagementHelper.GetLFDSGroup(m_repo);
                default:
                    return MetadataManagementHelper.GetWindowsGroup(m_repo);
            }
        }

        private ITrustee HandlerOf(string id)
        {
            return HandlerOf(new SecurityIdentifier(id).GetTrusteeType(m_repo));
        }

        private ITrustee HandlerOf(WebTrustee info)
        {
            if (info is WebLFGroup)
            {
                return MetadataManagementHelper.GetLFGroup(m_repo);
            }
            if (info is WebLdapUser)
            {
                return MetadataManagementHelper.GetLDAPGroup(m_repo);
            }
            if (info is WebLfdsUser)
            {
                return MetadataManagementHelper.GetLFDSGroup(m_repo);
            }
            return MetadataManagementHelper.GetWindowsGroup(m_repo);
        }

        public override WebTrustee[] GetList()
        {
            return Handlers().SelectMany(handler => handler.GetList()).ToArray();
        }

        public override WebTypeTrustee[] GetTypeList()
        {
            return Handlers().SelectMany(handler => handler.GetTypeList()).ToArray();
        }

        public override WebTrustee GetGeneralInfo(string id)
        {
            return HandlerOf(id).GetGeneralInfo(id);
        }

        public override WebTrustee SetGeneralInfo(string id, WebTrustee info)
        {
            return HandlerOf(info).SetGeneralInfo(id, info);
        }

        public override string AddAccount(WebTrustee info)
        {
            return HandlerOf(info).AddAccount(info);
        }

        public override void DeleteAccounts(string[] ids)
        {
            foreach (IGrouping<Type, string> kind in ids.GroupBy(id => HandlerOf(id).GetType()))
            {
                HandlerOf(kind.First()).DeleteAccounts(kind.ToArray());
            }
        }

        public override string SetAccountName(string id, string name)
        {
            return MetadataManagementHelper.GetLFGroup(m_repo).SetAccountName(id, name);
        }

        public override GroupMembers GetGroupMembers(string id, string searchString, int count, bool extractAvailable)
        {
            return MetadataManagementHelper.GetLFGroup(m_repo).GetGroupMembers(id, searchString, count, extractAvailable);
        }

        public override GroupMembers GetAvailableGroupMembers(string id, string searchString, int count)
        {
            return MetadataManagementHelper.GetLFGroup(m_repo).GetAvailableGroupMembers(id, searchString, count);
        }

        public override GroupMembers SetGroupMembers(string id, WebTypeTrustee[] memberList, int count)
        {
            return MetadataManagementHelper.GetLFGroup(m_repo).SetGroupMembers(id, memberList, count);
        }

        public override Dictionary<string, string> GetDomains()
        {
            return MetadataManagementHelper.GetWindowsGroup(m_repo).GetDomains();
        }

        public override string BuildXMLString(string[] ids)
        {
            return MetadataManagementHelper.GetWindowsGroup(m_repo).BuildXMLString(ids);
        }

        public override void AddXMLItems(string strXml, ConflictResolution conflict)
        {
            MetadataManagementHelper.GetWindowsGroup(m_repo).AddXMLItems(strXml, conflict);
        }
    }
}
