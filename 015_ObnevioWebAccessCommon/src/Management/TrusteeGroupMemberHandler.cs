/*
 * Lists the users and groups that can be picked as members, and works out which groups an account
 * belongs to only through inheritance. GetInheritedGroupList first collects the account's direct
 * groups, then its whole inherited group set, and returns the inherited groups that are not also
 * direct ones. Each group is returned as an EffectiveGroupInfo carrying its SID, display name,
 * user flag and web trustee type.
 */
using Obnevio.WebAccess.Resources;
using LfPortable.Security.Principal;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.WebAccess.Common.Management
{
    using Trustee = Obnevio.RepositoryAccess.Trustee;
    using TrusteeType = Obnevio.RepositoryAccess.TrusteeType;
    public class TrusteeGroupMemberHandler
    {
        /// <summary>
        /// Merges the user type list and the group type list into one list and sorts the combined
        /// result, so users and groups can come out interleaved rather than in two blocks.
        /// </summary>
        public static List<WebTypeTrustee> GetAvailableMembers(WARepository waRepo)
        {
            List<WebTypeTrustee> result = new List<WebTypeTrustee>();
            ITrustee user = MetadataManagementHelper.GetUser(waRepo);
            ITrustee group = MetadataManagementHelper.GetGroup(waRepo);
            result.AddRange(user.GetTypeList());
            result.AddRange(group.GetTypeList());
            result.Sort();
            return result;
        }

        /// <summary>
        /// Is compared with List.Contains in GetInheritedGroupList using the struct's default value
        /// equality, which matches all four fields.
        /// </summary>
        public struct EffectiveGroupInfo
        {
            public System.Security.Principal.SecurityIdentifier Sid;
            public string Name;
            public bool IsUser;
            public WebTrusteeType Type;

            public EffectiveGroupInfo(System.Security.Principal.SecurityIdentifier sid, string name, bool isUser, WebTrusteeType type)
            {
                Sid = sid;
                Name = name;
                IsUser = isUser;
                Type = type;
            }

            /// <summary>
            /// Builds the entry from a repository account reference; the repository is used only to
            /// look up a display name when the account name cannot be used.
            /// </summary>
            public EffectiveGroupInfo(Obnevio.RepositoryAccess.AccountReference ar, WARepository repo)
            {
                Sid = ar.ToSecurityIdentifier();
                // Groups, basic users and Windows users use the account name as stored; every
                // other trustee type takes its name from the SID through GetRealName.
                if (ar.TrusteeType == RepositoryAccess.TrusteeType.Group || ar.TrusteeType == RepositoryAccess.TrusteeType.BasicUser || ar.TrusteeType == RepositoryAccess.TrusteeType.WindowsUser)
                {
                    this.Name = ar.AccountName;
                }
                else
                {
                    this.Name = Sid.GetRealName(repo);
                }
                IsUser = ar.IsUser;
                Type = ar.GetTrusteeType();
            }
        }

        public static EffectiveGroupInfo[] GetInheritedGroupList(string id, WARepository repo)
        {
            LFSecurityIdentifier fullsid = new LFSecurityIdentifier(id);
            var accountReference = repo.GetAccountReference(fullsid);
            var Groups = new List<EffectiveGroupInfo>();
            var groupsToBeRemoved = new List<EffectiveGroupInfo>();
            // Only these four user types get direct groups; for any other type, such as a group,
            // the direct list stays empty and every inherited group is returned.
            switch (accountReference.TrusteeType)
            {
                case RepositoryAccess.TrusteeType.BasicUser:
                    // A basic user's direct groups come from its user info's Groups collection,
                    // each turned into an account reference.
                    foreach (var member in ((RepositoryAccess.UserInfo)RepositoryAccess.Account.GetInfo(fullsid, repo.Session)).Groups.Select(group => repo.GetAccountReference(group)).ToList())
                    {
                        Groups.Add(new EffectiveGroupInfo(member, repo));
                    }
                    break;
                case RepositoryAccess.TrusteeType.WindowsUser:
                case RepositoryAccess.TrusteeType.LdapUser:
                case RepositoryAccess.TrusteeType.LfdsUser:
                    // For Windows, LDAP and LFDS users the direct groups are the linked accounts
                    // that are not users.
                    foreach (var member in RepositoryAccess.Trustee.GetLinkedAccounts(fullsid, repo.Session).Select(ar => (RepositoryAccess.AccountReference)ar).Where(m => !m.IsUser).ToList())
                    {
                        Groups.Add(new EffectiveGroupInfo(member, repo));
                    }
                    break;
            }

            List<System.Security.Principal.SecurityIdentifier> inheritedSids;
            // When the requested account is the signed-in user, the session's own group identities
            // are used instead of enumerating inherited groups.
            if (fullsid == LFSecurityIdentifier.ToLFSid(repo.SessionAdapter.UserIdentity))
            {
                // This is used to include anonymous group and public group.
                inheritedSids = repo.SessionAdapter.GetGroupIdentities().ToList();
            }
            else
            {
                // Distinct removes repeated entries before conversion, so a group reached by
                // several paths appears once.
                inheritedSids = RepositoryAccess.Trustee.EnumInheritedGroups(fullsid, repo.Session).Distinct().Select(act => act.ToSecurityIdentifier()).ToList();
            }

            foreach (var rgroup in inheritedSids)
            {
                var ragr = repo.GetAccountReference(rgroup);
                // Only entries that resolve to the Group trustee type are kept; other identities
                // in the inherited set are skipped.
                if (ragr.TrusteeType == RepositoryAccess.TrusteeType.Group)
                {
                    groupsToBeRemoved.Add(new EffectiveGroupInfo(ragr, repo));
                }
            }

            // An inherited group is dropped only when a direct entry matches it on SID, name, user
            // flag and type together.
            return groupsToBeRemoved.Where(g => !Groups.Contains(g)).ToArray();
        }
    }
}
