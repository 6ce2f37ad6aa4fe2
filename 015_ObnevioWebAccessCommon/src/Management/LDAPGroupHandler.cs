/*
 * Lists the LDAP group trustees recorded in the repository and expands a group's membership
 * through its directory server profile. GetList and GetTypeList both read the repository's secured
 * LDAP accounts, keep entries whose IsLdapUser is false, and drop repeated SIDs. GetList also
 * classifies each group against the granted and denied enumerations. GetGroupMembers resets the
 * m_findedList field, then RecursiveLDAPGroupMembers walks nested groups depth-first, using that
 * set to add each SID once. The caller then filters, sorts and trims the collected list.
 */
using Obnevio.RepositoryAccess;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Linq;
using System.DirectoryServices;

namespace Obnevio.WebAccess.Common.Management
{
    using Trustee = Obnevio.RepositoryAccess.Trustee;
    using TrusteeType = Obnevio.RepositoryAccess.TrusteeType;
    internal class LDAPGroupHandler : TrusteeHandlerWindowsBase
    {
        /// <summary>
        /// SIDs already emitted during one GetGroupMembers call. The recursive helper shares this
        /// set, and every call replaces it, so it must be assigned before RecursiveLDAPGroupMembers
        /// runs.
        /// </summary>
        private HashSet<System.Security.Principal.SecurityIdentifier> m_findedList;

        internal LDAPGroupHandler(WARepository repConn): base(repConn)
        {
        }

		public override WebTrustee[] GetList( )
		{
			List <WebLdapUser> appList = new List <WebLdapUser>();
			
			TrusteeInfo [] grantedAccounts;
            // Each reader is drained into an array inside its using block, so all three
            // enumerations are fully read and released before the secured list is processed.
            using (LdapAccountReferenceReader grantedLdapUsers = Trustee.EnumGrantedLdapAccounts(m_repo.Session, 0, -1))
            {
                grantedAccounts = grantedLdapUsers.ToArray();
            }

            TrusteeInfo[] deniedAccounts;
            using (LdapAccountReferenceReader deniedLdapUsers = Trustee.EnumDeniedLdapAccounts(m_repo.Session, 0, -1))
            {
                deniedAccounts = deniedLdapUsers.ToArray();
            }

            TrusteeInfo[] securedAccounts;
            using (LdapAccountReferenceReader securedLdapUsers = Trustee.EnumSecuredLdapAccounts(m_repo.Session, 0, -1))
            {
                securedAccounts = securedLdapUsers.ToArray();
            }
            
			List<System.Security.Principal.SecurityIdentifier> sids = new List<System.Security.Principal.SecurityIdentifier>();
            string directoryEntryName = string.Empty;
			using (m_repo.Server)
			{
				// Only accounts from the secured enumeration become rows; the granted and denied
				// arrays are consulted solely to pick the authentication type.
				foreach (TrusteeInfo ldap in securedAccounts)
				{
					// The SID list keeps only the first occurrence, so a group appearing twice in
					// the secured enumeration yields one row.
					if (!ldap.IsLdapUser && !sids.Contains(ldap.Sid))
					{
						sids.Add(ldap.Sid);
						WebAuthenticationType authenticationType;
						// Granted is checked first, so a SID present in both granted and denied
						// reports Trust, and a SID in neither reports Inherit.
						if (grantedAccounts.Any(item => item.Sid.Equals(ldap.Sid)))
						{
							authenticationType = WebAuthenticationType.Trust;
						}
						else if (deniedAccounts.Any(item => item.Sid.Equals(ldap.Sid)))
						{
							authenticationType = WebAuthenticationType.Deny;
						}
						else
						{
							authenticationType = WebAuthenticationType.Inherit;
						}
						// Group rows carry no login times, so LastLogin and LastLogout are null
						// and DirectoryEntryName stays empty. Feature rights and privileges are
						// cast straight to the web enums.
						WebLdapUser comp = new WebLdapUser
						{
							Name = ldap.LdapFriendlyName,
							ID = ldap.Sid.Value,
							Type = WebTrusteeType.LdapGroup,
							LdapDistinguishedName = ldap.LdapDistinguishedName,
							AuthenticationType = authenticationType,
							ReadOnlyAccess = ldap.ReadOnlyAccess,
							IsLdapUser = false,
							LastLogin = null,
							LastLogout = null,
							DirectoryEntryName = directoryEntryName,
							Features = (WebFeatureRights)ldap.FeatureRights,
							Privileges = (WebPrivileges)ldap.Privileges
						};

						appList.Add(comp);
					}
				}
			}

			return appList.ToArray();
		}

		public override WebTypeTrustee[] GetTypeList()
		{
			List <WebTypeTrustee> list = new List <WebTypeTrustee>();
			List<System.Security.Principal.SecurityIdentifier> sids = new List<System.Security.Principal.SecurityIdentifier>();

            // Unlike GetList, this reads the reader directly instead of copying it to an array
            // first. Each entry is named by its distinguished name, not its friendly name.
            foreach (TrusteeInfo ldap in Trustee.EnumSecuredLdapAccounts(m_repo.Session, 0, -1))
			{
				if (!ldap.IsLdapUser && !sids.Contains(ldap.Sid))
				{
					sids.Add(ldap.Sid);
					WebTypeTrustee item = new WebTypeTrustee 
					{
						Name = ldap.LdapDistinguishedName,
						Sid = ldap.Sid.Value,
						Type = WebTrusteeType.LdapGroup
					};

					list.Add(item);
				}
			}

			return list.ToArray();
		}

        public override GroupMembers GetGroupMembers(string id, string searchString, int count, bool extractAvailable)
        {
            var memberList = new List<WebTypeTrustee>();

            // The SecurityIdentifier constructor throws for an id that is not a valid SID string,
            // before any directory search starts.
            System.Security.Principal.SecurityIdentifier sid = new System.Security.Principal.SecurityIdentifier(id);

            // Get group name via Id and pass it to helper function.
            AccountReference account = m_repo.GetAccountReference(sid);
            // A fresh set per call means SIDs seen in an earlier call do not suppress members now.
            // The first lookup uses the group's friendly name, while nested lookups pass
            // distinguished names.
            m_findedList = new HashSet<System.Security.Principal.SecurityIdentifier>();
            RecursiveLDAPGroupMembers(account.LdapFriendlyName, memberList);

            if (!string.IsNullOrEmpty(searchString))
            {
                // Filtering runs only after the full recursive walk, as a case-insensitive
                // substring match on the display name under the current culture.
                memberList = memberList.Where(trustee => trustee.Name.IndexOf(searchString, StringComparison.CurrentCultureIgnoreCase) > -1).ToList();
            }
            // Sort relies on WebTypeTrustee's default comparison. Truncation comes after sorting,
            // so the first count entries in that order are the ones kept.
            memberList.Sort();

            // A count of zero or less means no limit; for example, 7 matches with count 5 removes
            // indices 5 and 6 and sets Truncated.
            var trunc = count > 0 && memberList.Count > count;
            if (trunc)
            {
                memberList.RemoveRange(count, memberList.Count - count);
            }

            // Expanded members are returned in AvailableList, while MemberList is always empty.
            return new GroupMembers() { ID = id, AvailableList = memberList.ToArray(), MemberList = new WebTypeTrustee[0], Truncated = trunc };
        }

        public override GroupMembers GetAvailableGroupMembers(string id, string searchString, int count)
        {
            return this.GetGroupMembers(id, searchString, count, true);
        }

        /// <summary>
        /// Helper function to recursively get LDAP group members.
        /// </summary>
        /// <param name="name">name of group to get members for</param>
        /// <param name="memberList">Name of matching trustees</param>
        private void RecursiveLDAPGroupMembers(string name, List<WebTypeTrustee> memberList)
        {
            LfSearchResultCollection searchResults = null;
            try
            {
                // When no LDAP profile is found for name, this branch adds nothing and returns.
                LdapServerProfileInfo profile = ServerProfileHandler.RetrieveLDAPProfile(name, m_repo);
                if (profile == null)
                {
                    return;
                }

                LfDirectorySearcher searcher = profile.GetSearcher();
                searcher.SearchRoot = new LfDirectoryEntry(profile.Id, name);
                // The search is rooted at the entry for name with base scope and the recursive and
                // group-members flags. Only DirectoryEntryType and DistinguishedName are requested
                // for each result.
                searcher.SearchScope = System.DirectoryServices.SearchScope.Base;
                searcher.Flags = LfDirectorySearchFlags.LfRecursive | LfDirectorySearchFlags.LfGroupMembers;
                searcher.LoadProperties = true;
                searcher.PropertiesToLoad = new System.Collections.Specialized.StringCollection();
                searcher.PropertiesToLoad.Add("DirectoryEntryType");
                searcher.PropertiesToLoad.Add("DistinguishedName");

                searchResults = searcher.FindChildren();
                // Results are ordered by distinguished name and copied to a list before the loop,
                // so each level is visited in a stable order.
                foreach (var entry in searchResults.OrderBy(l => l.DistinguishedName).ToList())
                {
                    // Each member's SID is resolved from the repository by distinguished name.
                    // When HashSet.Add returns false the SID was already emitted, so the entry is
                    // skipped, which also stops cycles such as group A containing B containing A.
                    System.Security.Principal.SecurityIdentifier sid = Trustee.GetInfo(entry.DistinguishedName, m_repo.Session).Sid;
                    WebTypeTrustee member = null;
                    var isGroup = entry.DirectoryEntryType == DirectoryEntryType.Group;
                    if (m_findedList.Add(sid))
                    {
                        member = new WebTypeTrustee()
                        {
                            Name = GetNameFromDistinguishedName(entry.DistinguishedName),
                            Sid = sid.Value,
                            Type = isGroup ? WebTrusteeType.LdapGroup : WebTrusteeType.LdapUser
                        };

                        memberList.Add(member);
                        if (isGroup)
                        {
                            // Nested groups are expanded right after being added, so the list is
                            // built depth-first.
                            RecursiveLDAPGroupMembers(entry.DistinguishedName, memberList);
                        }
                    }
                }
            }
            catch
            {
                // Any failure silently ends only this branch. Members added before the exception
                // stay in memberList, and the finally block still closes the results.
                return;
            }
            finally
            {
                if (searchResults != null)
                {
                    searchResults.Close();
                }
            }
        }

        /// <summary>
        /// Extracts the friendly name from the full distinguished name.
        /// </summary>
        /// <param name="distinguishedName"></param>
        /// <returns></returns>
        private string GetNameFromDistinguishedName(string distinguishedName)
        {
            // Keeps the text between the first '=' and the first ','; for example,
            // "CN=Sales,OU=Groups,DC=corp" becomes "CN=Sales" and then "Sales". Input with neither
            // character passes through unchanged.
            var retvalue = distinguishedName;

            int namePos = distinguishedName.IndexOf(",");

            if (-1 != namePos)
            {
                retvalue = distinguishedName.Substring(0, namePos);
            }

            namePos = retvalue.IndexOf("=");

            if (-1 != namePos)
            {
                return retvalue.Substring(namePos + 1);
            }
            else
            {
                return retvalue;
            }
        }
    }
}
