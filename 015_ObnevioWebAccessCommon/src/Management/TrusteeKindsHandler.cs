using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;

namespace Obnevio.WebAccess.Common.Management
{
    /// <summary>
    /// A management page node over the four kinds of one sort of trustee (the repository's own,
    /// Windows, LDAP and directory-server ones): each call goes to the handler of the trustee's
    /// kind. Renaming is the repository kind's; domains and XML are the Windows kind's.
    /// </summary>
    public abstract class TrusteeKindsHandler : TrusteeHandlerBase
    {
        protected TrusteeKindsHandler(WARepository repo)
            : base(repo)
        {
        }

        protected abstract ITrustee RepositoryKind { get; }
        protected abstract ITrustee WindowsKind { get; }
        protected abstract ITrustee LdapKind { get; }
        protected abstract ITrustee LfdsKind { get; }

        /// <summary>The kind of the trustee type; a type of no other kind is Windows'.</summary>
        protected abstract ITrustee HandlerOf(WebTrusteeType type);

        /// <summary>Whether the trustee's information is of the repository's own kind.</summary>
        protected abstract bool IsRepositoryKind(WebTrustee info);

        protected IEnumerable<ITrustee> Handlers()
        {
            yield return RepositoryKind;
            yield return WindowsKind;
            yield return LdapKind;
            yield return LfdsKind;
        }

        private ITrustee HandlerOf(string id)
        {
            return HandlerOf(new SecurityIdentifier(id).GetTrusteeType(m_repo));
        }

        private ITrustee HandlerOf(WebTrustee info)
        {
            if (IsRepositoryKind(info))
            {
                return RepositoryKind;
            }
            if (info is WebLdapUser)
            {
                return LdapKind;
            }
            if (info is WebLfdsUser)
            {
                return LfdsKind;
            }
            return WindowsKind;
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
            return RepositoryKind.SetAccountName(id, name);
        }

        public override Dictionary<string, string> GetDomains()
        {
            return WindowsKind.GetDomains();
        }

        public override string BuildXMLString(string[] ids)
        {
            return WindowsKind.BuildXMLString(ids);
        }

        public override void AddXMLItems(string strXml, ConflictResolution conflict)
        {
            WindowsKind.AddXMLItems(strXml, conflict);
        }
    }
}
