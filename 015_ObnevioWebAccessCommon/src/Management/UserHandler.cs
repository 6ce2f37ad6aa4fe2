using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;

namespace Obnevio.WebAccess.Common.Management
{
    /// <summary>
    /// The management page's users node: every kind of user the repository knows (its own users,
    /// Windows, LDAP and directory-server users). Each call goes to the handler of the user's
    /// kind; the page's trustee-wide settings (rights, attributes, audit, password policy,
    /// lockout) come from the base class. Users and groups as XML are the Windows accounts'
    /// (repository users and groups have handlers of their own).
    /// </summary>
    public class UserHandler : TrusteeKindsHandler
    {
        public UserHandler(WARepository repo)
            : base(repo)
        {
        }

        protected override ITrustee RepositoryKind { get { return MetadataManagementHelper.GetLFUser(m_repo); } }
        protected override ITrustee WindowsKind { get { return MetadataManagementHelper.GetWindowsUser(m_repo); } }
        protected override ITrustee LdapKind { get { return MetadataManagementHelper.GetLDAPUser(m_repo); } }
        protected override ITrustee LfdsKind { get { return MetadataManagementHelper.GetLFDSUser(m_repo); } }

        protected override ITrustee HandlerOf(WebTrusteeType type)
        {
            switch (type)
            {
                case WebTrusteeType.ObnevioUser:
                    return RepositoryKind;
                case WebTrusteeType.LdapUser:
                    return LdapKind;
                case WebTrusteeType.LfdsUser:
                    return LfdsKind;
                default:
                    return WindowsKind;
            }
        }

        protected override bool IsRepositoryKind(WebTrustee info)
        {
            return info is WebLfUser;
        }

        /// <summary>
        /// One page of the users of the kinds asked for (all kinds when none are given) whose name
        /// contains the search text, sorted by the column (Name, Type, Description, LastLogin,
        /// LastLogout; else by name).
        /// </summary>
        public WebUserListing GetUserList(string searchString, WebTrusteeType[] searchTypes, int offset, int count, string sortColumn, bool sortIsAsc)
        {
            IEnumerable<ITrustee> handlers = searchTypes == null || searchTypes.Length == 0
                ? Handlers()
                : searchTypes.Select(HandlerOf).GroupBy(h => h.GetType()).Select(g => g.First());
            IEnumerable<WebTrustee> users = handlers.SelectMany(handler => handler.GetList());
            if (searchTypes != null && searchTypes.Length > 0)
            {
                users = users.Where(user => searchTypes.Contains(user.Type));
            }
            if (!string.IsNullOrEmpty(searchString))
            {
                users = users.Where(user => user.Name != null && user.Name.IndexOf(searchString, StringComparison.CurrentCultureIgnoreCase) >= 0);
            }

            List<WebTrustee> sorted = users.ToList();
            Comparison<WebTrustee> comparison;
            switch (sortColumn ?? "")
            {
                case "Type":
                    comparison = (a, b) => a.Type.CompareTo(b.Type) != 0 ? a.Type.CompareTo(b.Type) : a.CompareTo(b);
                    break;
                case "Description":
                    comparison = (a, b) => string.Compare(Description(a), Description(b), StringComparison.CurrentCultureIgnoreCase);
                    break;
                case "LastLogin":
                    comparison = (a, b) => Ticks(a.LastLogin).CompareTo(Ticks(b.LastLogin));
                    break;
                case "LastLogout":
                    comparison = (a, b) => Ticks(a.LastLogout).CompareTo(Ticks(b.LastLogout));
                    break;
                default:
                    comparison = (a, b) => a.CompareTo(b);
                    break;
            }
            sorted.Sort(comparison);
            if (!sortIsAsc)
            {
                sorted.Reverse();
            }

            return new WebUserListing
            {
                listing = sorted.Skip(Math.Max(offset, 0)).Take(count).ToArray(),
                offset = offset,
                count = count,
                sortColumn = sortColumn,
                sortIsAsc = sortIsAsc,
                total = sorted.Count
            };
        }

        private static string Description(WebTrustee trustee)
        {
            WebLfUser user = trustee as WebLfUser;
            return user != null ? user.Description ?? "" : "";
        }

        private static long Ticks(WebDateTime dateTime)
        {
            return dateTime != null ? dateTime.Ticks : 0;
        }
    }
}
