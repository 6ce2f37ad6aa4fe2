/*
 * Lists LFDS group trustees from the repository and returns a group's members from an LFDS account
 * cache. GetList merges the granted, denied and secured LFDS enumerations, keeps entries whose
 * IsLfdsUser is false, and emits one row per SID with a Trust, Deny or Inherit classification.
 * GetTypeList reads only the secured enumeration. GetGroupMembers validates the id as a SID and
 * maps cached members to user trustees, then applies an optional name filter, a sort and a count
 * limit.
 */
using Obnevio.RepositoryAccess;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.WebAccess.Common.Management
{
    using Trustee = Obnevio.RepositoryAccess.Trustee;
    using TrusteeType = Obnevio.RepositoryAccess.TrusteeType;
    internal class LFDSGroupHandler : TrusteeHandlerWindowsBase
    {
        internal LFDSGroupHandler(WARepository repConn)
            : base(repConn)
        {
        }

        public override WebTrustee[] GetList()
        {
            List<WebLfdsUser> appList = new List<WebLfdsUser>();

            TrusteeInfo[] grantedAccounts;
            // Each reader is copied into an array inside its using block, so the later Union and
            // Any calls work on in-memory data.
            using (LfdsAccountReferenceReader grantedLfdsUsers = Trustee.EnumGrantedLfdsAccounts(m_repo.Session, 0, -1))
            {
                grantedAccounts = grantedLfdsUsers.ToArray();
            }

            TrusteeInfo[] deniedAccounts;
            using (LfdsAccountReferenceReader deniedLfdsUsers = Trustee.EnumDeniedLfdsAccounts(m_repo.Session, 0, -1))
            {
                deniedAccounts = deniedLfdsUsers.ToArray();
            }

            TrusteeInfo[] securedAccounts;
            using (LfdsAccountReferenceReader securedLfdsUsers = Trustee.EnumSecuredLfdsAccounts(m_repo.Session, 0, -1))
            {
                securedAccounts = securedLfdsUsers.ToArray();
            }

            // Union merges all three arrays, so a group that is only granted or only denied still
            // gets a row. Union compares TrusteeInfo objects with their own equality rather than
            // by SID, so the SID check below removes any remaining repeats.
            var allLfdsAccs = grantedAccounts.Union(deniedAccounts).Union(securedAccounts);

            List<System.Security.Principal.SecurityIdentifier> sids = new List<System.Security.Principal.SecurityIdentifier>();
            string directoryEntryName = string.Empty;
            using (m_repo.Server)
            {
                foreach (TrusteeInfo lfdsAcc in allLfdsAccs)
                {
                    // Only group entries pass, and the SID list keeps the first occurrence, which
                    // comes from the granted array when present there.
                    if (!lfdsAcc.IsLfdsUser && !sids.Contains(lfdsAcc.Sid))
                    {
                        sids.Add(lfdsAcc.Sid);
                        WebAuthenticationType authenticationType;
                        // Granted is tested before denied, so a SID in both reports Trust; a SID
                        // reached only through the secured array reports Inherit.
                        if (grantedAccounts.Any(item => item.Sid.Equals(lfdsAcc.Sid)))
                        {
                            authenticationType = WebAuthenticationType.Trust;
                        }
                        else if (deniedAccounts.Any(item => item.Sid.Equals(lfdsAcc.Sid)))
                        {
                            authenticationType = WebAuthenticationType.Deny;
                        }
                        else
                        {
                            authenticationType = WebAuthenticationType.Inherit;
                        }
                        // Rows carry the LFDS name and organization rather than distinguished
                        // names. Login times are null and DirectoryEntryName is empty.
                        WebLfdsUser comp = new WebLfdsUser
                        {
                            Name = lfdsAcc.LfdsName,
                            ID = lfdsAcc.Sid.Value,
                            LfdsOrganization = lfdsAcc.LfdsOrganization,
                            AuthenticationType = authenticationType,
                            ReadOnlyAccess = lfdsAcc.ReadOnlyAccess,
                            IsLfdsUser = false,
                            Type = WebTrusteeType.LfdsGroup,
                            LastLogin = null,
                            LastLogout = null,
                            DirectoryEntryName = directoryEntryName,
                            Features = (WebFeatureRights)lfdsAcc.FeatureRights,
                            Privileges = (WebPrivileges)lfdsAcc.Privileges
                        };

                        appList.Add(comp);
                    }
                }
            }

            return appList.ToArray();
        }

        public override WebTypeTrustee[] GetTypeList()
        {
            List<WebTypeTrustee> list = new List<WebTypeTrustee>();
            List<System.Security.Principal.SecurityIdentifier> sids = new List<System.Security.Principal.SecurityIdentifier>();

            // Unlike GetList, only secured accounts are listed here, read directly from the reader
            // without copying.
            foreach (TrusteeInfo lfdsAcc in Trustee.EnumSecuredLfdsAccounts(m_repo.Session, 0, -1))
            {
                if (!lfdsAcc.IsLfdsUser && !sids.Contains(lfdsAcc.Sid))
                {
                    sids.Add(lfdsAcc.Sid);
                    WebTypeTrustee item = new WebTypeTrustee
                    {
                        Name = lfdsAcc.LfdsName,
                        Sid = lfdsAcc.Sid.Value,
                        Type = WebTrusteeType.LfdsGroup
                    };

                    list.Add(item);
                }
            }

            return list.ToArray();
        }

        public override GroupMembers GetGroupMembers(string id, string searchString, int count, bool extractAvailable)
        {
            var memberList = new List<WebTypeTrustee>();

            // Constructing the SecurityIdentifier throws for an id that is not a valid SID string,
            // so a malformed id fails before the cache is queried.
            System.Security.Principal.SecurityIdentifier sid = new System.Security.Principal.SecurityIdentifier(id);

            AccountReference account = m_repo.GetAccountReference(sid);

            // The cache is queried with the original id string. Every cached member is typed as an
            // LFDS user, with no recursion, so nested groups are neither told apart nor expanded
            // here.
            memberList = LFDSAccountCache.GetLFDSGroupMembers(id).Select(trustee => new WebTypeTrustee
            {
                Name = trustee.DisplayName,
                Sid = trustee.SID,
                Type = WebTrusteeType.LfdsUser
            }).ToList();

            if (!string.IsNullOrEmpty(searchString))
            {
                // Case-insensitive substring match on the display name using the current culture;
                // a null or empty search string keeps every member.
                memberList = memberList.Where(trustee => trustee.Name.IndexOf(searchString, StringComparison.CurrentCultureIgnoreCase) > -1).ToList();
            }
            memberList.Sort();

            // A count of zero or less disables the limit; with 12 sorted members and count 10,
            // RemoveRange(10, 2) keeps the first 10 and sets Truncated to true.
            var trunc = count > 0 && memberList.Count > count;
            if (trunc)
            {
                memberList.RemoveRange(count, memberList.Count - count);
            }

            // Members go into AvailableList, while MemberList is always empty.
            return new GroupMembers() { ID = id, AvailableList = memberList.ToArray(), MemberList = new WebTypeTrustee[0], Truncated = trunc };
        }

        public override GroupMembers GetAvailableGroupMembers(string id, string searchString, int count)
        {
            // Returns exactly what GetGroupMembers builds for the same id, filter and count, with
            // extractAvailable passed as true.
            return this.GetGroupMembers(id, searchString, count, true);
        }
    }
}
