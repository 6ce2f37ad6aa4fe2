/*
 * Builds the trustee lists behind a security report and maps entry access rights to short labels
 * and localized names. ExpandGroups does the main work: it drains a caller's list of trustees and
 * expands Windows domain groups through GetGroupMembers, local groups through the repository
 * account API, and repository groups through GetLFDSGroupMembers, collecting everything in a
 * dictionary keyed by SID. TraverseMembership then records which users each originally requested
 * group reaches, and only users are returned. GetDefaultReportUserList supplies the fallback set
 * from a direct SQL query of repository trustees plus named users. Two pieces of static state are
 * shared across calls: the cached domain list and the lazily built rights table.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.DirectoryServices.AccountManagement;
using System.Security.Principal;
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Admin;

namespace Obnevio.Client.ClientHelper
{
    public class SecurityReportManager
    {
        /// <summary>
        /// Groups individual entry rights for display; each entry in dictAccessRights carries
        /// exactly one category.
        /// </summary>
        public enum AccessRightCategory { CATEGORY_VIEW, CATEGORY_ADD, CATEGORY_MODIFY, CATEGORY_DELETE, 
            CATEGORY_SEETHRUREDACTIONS, CATEGORY_RECORDS_MANAGEMENT, CATEGORY_MANAGE_SECURITY, CATEGORY_DISCUSSIONS };

        /// <summary>
        /// One row of the rights table. DisplayName holds a StringTable resource key, not text, and
        /// is only translated when GetEntryAccessRightDisplayName runs.
        /// </summary>
        public class EntryRightDef
        {
            public string DisplayName;
            public string Abbreviation;
            public AccessRightCategory Category;

            public EntryRightDef(string _DisplayName, string _Abbreviation, AccessRightCategory _Category)
            {
                DisplayName = _DisplayName;
                Abbreviation = _Abbreviation;
                Category = _Category;
            }
        }

        /// <summary>
        /// Stays null until the first GetAllDomains call and is then reused until a call passes
        /// forceRefresh. An empty list is cached too.
        /// </summary>
        static List<string> m_allDomains = null;
        /// <summary>
        /// Built by initAccessRightsHelpers on first use and not changed afterwards.
        /// </summary>
        static Dictionary<EntryRights, EntryRightDef> dictAccessRights;

        #region LF accounts
        /// <summary>
        /// Reads repository trustees straight from the LF.trustee table through the session's
        /// connection and returns one LFAccountInfo per usable row. A row is skipped when its name
        /// ends with $, when its type column is neither U nor G, or when its trustee ID is missing.
        /// </summary>
        private static List<LFAccountInfo> EnumObnevioAccounts(Session session)
        {
            List<LFAccountInfo> accounts = new List<LFAccountInfo>();

            //use SQL as other way is far too slow.
            using (var lfconnection = new Obnevio.RepositoryAccess.Data.LfConnection(session))
            {
                lfconnection.Open();
                using (var cmd = new Obnevio.RepositoryAccess.Data.LfCommand("SELECT trustee_name, sid, type, trustee_id FROM LF.trustee where trustee_id is not null", lfconnection))
                {
                    using (var reader = cmd.ExecuteReader())
                    {

                        while (reader.Read())
                        {
                            //username in sql result
                            string n = (string)reader[0];

                            //LDAP users have username like sid$
                            if (n.EndsWith("$"))
                            {
                                continue;
                            }

                            SecurityIdentifier s = new SecurityIdentifier((string)reader[1]);
                            Byte[] b = new Byte[s.BinaryLength];
                            s.GetBinaryForm(b, 0);

                            bool isUser = false;

                            // U maps to a user and G to a group. The continue in the default case
                            // moves on to the next row, so other types are left out.
                            switch ((string)reader[2])
                            {
                                case "U":
                                    isUser = true;
                                    break;
                                case "G":
                                    isUser = false;
                                    break;
                                default:
                                    continue;
                            }

                            int id = -1;

                            if (reader[3] == null)
                            {
                                continue;
                            }
                            else
                            {
                                id = (int)reader[3];
                            }

                            accounts.Add(new LFAccountInfo { Name = n, Sid = s, IsUser = isUser });
                        }
                    }
                }
            }

            return accounts;
        }

        #endregion

        /// <summary>
        /// Collects the current forest's domain names plus both ends of every trust each domain
        /// reports, removes duplicates and caches the result. If reading one domain's trusts fails,
        /// the failure is logged and that domain's own name is still added. If reaching the forest
        /// fails, the failure is logged and the list so far, possibly empty, is cached. Example:
        /// domains A and B, where A reports a trust to B, give A, B, A, B before Distinct and A, B
        /// after. Distinct uses ordinary case-sensitive string equality.
        /// </summary>
        static public List<string> GetAllDomains(bool forceRefresh)
        {
            if (((m_allDomains == null) || forceRefresh))
            {
                List<string> domains = new List<string>();
                try
                {
                    Forest Forest = Forest.GetCurrentForest();
                    foreach (Domain InnerDomain in Forest.Domains)
                    {
                        try
                        {
                            TrustRelationshipInformationCollection Trusts = InnerDomain.GetAllTrustRelationships();
                            foreach (TrustRelationshipInformation Trust in Trusts)
                            {
                                domains.Add(Trust.SourceName);
                                domains.Add(Trust.TargetName);
                            }
                        }
                        catch(Exception domainEx)
                        {
                            Logger.Log(domainEx, Logger.LogLevel.Informational);
                        }
                        domains.Add(InnerDomain.Name);
                    }
                }
                catch (Exception e)
                {
                    //We might not be able to connect to the forrest, but try to go on anyway
                    Logger.Log(e, Logger.LogLevel.Informational);
                }
                m_allDomains = domains.Distinct().ToList();
            }
            return m_allDomains;
        }

        /// <summary>
        /// Looks the group up by SID in the current domain through
        /// System.DirectoryServices.AccountManagement and maps each direct member to an
        /// ActiveDirectoryListEntry. The UPN becomes the TrusteeID, and only UserPrincipal members
        /// count as users. The lookup is skipped entirely when GetAllDomains finds no domains. Any
        /// exception is logged, and the members mapped before it are returned, so callers get an
        /// empty or partial list rather than an error.
        /// </summary>
        static public List<ActiveDirectoryListEntry> GetGroupMembers(SecurityIdentifier groupSid)
        {
            var groupMembers = new List<ActiveDirectoryListEntry>();

            if (GetAllDomains(false).Count > 0)
            {
                try
                {
                    //ctx is PrincipalContext
                    using (PrincipalContext ctx = new PrincipalContext(ContextType.Domain))
                    {

                        //group is GroupPrincipal
                        GroupPrincipal adReportGroup = GroupPrincipal.FindByIdentity(ctx, IdentityType.Sid, groupSid.ToString());

                        if (adReportGroup != null)
                        {
                            foreach (Principal member in adReportGroup.Members)
                            {
                                groupMembers.Add(new ActiveDirectoryListEntry
                                {
                                    DisplayName = member.DisplayName,
                                    DN = member.DistinguishedName,
                                    SID = member.Sid.ToString(),
                                    isUser = member is UserPrincipal,
                                    Name = member.Name,
                                    LoginName = member.SamAccountName,
                                    TrusteeID = member.UserPrincipalName
                                });
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.Log(e, Logger.LogLevel.Informational);
                }
            }

            return groupMembers;
        }

        /// <summary>
        /// Builds the fallback all-users list: first every row from EnumObnevioAccounts, then each
        /// named user whose SID has not already been seen. Named users get a null trustee ID,
        /// IsUser true, and a type chosen from the SID in the order Windows, LFDS, LDAP, with
        /// LocalUser when none match. Groups returned by the SQL query are included as well as
        /// users.
        /// </summary>
        static public List<TrusteeListItem> GetDefaultReportUserList(Session session)
        {
            List<TrusteeListItem> returnval = new List<TrusteeListItem>();
            Dictionary<SecurityIdentifier, bool> lookup = new Dictionary<SecurityIdentifier, bool>();

            foreach (var account in EnumObnevioAccounts(session))
            {
                // Dictionary.Add throws on a repeated key, so this expects each SID to appear in
                // at most one trustee row.
                lookup.Add(account.Sid, true);
                returnval.Add(new TrusteeListItem(account));
            }

            ReadOnlyCollection<NamedUser> namedUsers = NamedUserDatabase.GetFromSession(session).GetNamedUserCollection();

            foreach (var account in namedUsers)
            {
                if (!lookup.ContainsKey(account.Sid))
                {
                    TrusteeType type = Obnevio.RepositoryAccess.TrusteeType.LocalUser;

                    if (AccountReference.IsWindowsAccountSid(account.Sid))
                    {
                        type = Obnevio.RepositoryAccess.TrusteeType.WindowsAccount;
                    }
                    else if (AccountReference.IsLFDSAccountSid(account.Sid))
                    {
                        type = Obnevio.RepositoryAccess.TrusteeType.LFDSAccount;
                    }
                    else if (AccountReference.IsLdapAccountSid(account.Sid))
                    {
                        type = Obnevio.RepositoryAccess.TrusteeType.LdapAccount;
                    }

                    returnval.Add(new TrusteeListItem(account.Name, null, account.Sid.ToString(), type, true));
                }
            }

            return returnval;
        }

        /// <summary>
        /// Expands the given trustees into the users they cover and returns only user items, each
        /// with Groups listing the requested groups that reach it. The passed list serves as a work
        /// stack and is empty when the method returns. A null list, or one from which no SIDs are
        /// gathered, returns the default report user list instead. Items in the result are new
        /// objects, so the caller's items keep their own Groups lists.
        /// </summary>
        static public List<GroupedTrusteeListItem> ExpandGroups(Session session, List<GroupedTrusteeListItem> trustees)
        {
            Dictionary<SecurityIdentifier, GroupedTrusteeListItem> trusteeDictionary = new Dictionary<SecurityIdentifier, GroupedTrusteeListItem>();
            List<GroupedTrusteeListItem> outReturn;

            if (trustees != null)
            {
                //We expand groups first and store them in a dictionary
                List<GroupedTrusteeListItem> groupTrustees = (new List<GroupedTrusteeListItem>(trustees)).Where(tr => (tr.IsUser == false)).ToList();
                // Maps each group SID to the SIDs of its direct members, users and groups alike,
                // as found during expansion.
                Dictionary<SecurityIdentifier, HashSet<SecurityIdentifier>> membershipDictionary = new Dictionary<SecurityIdentifier, HashSet<SecurityIdentifier>>();

                // Works as a stack: nested groups are inserted at index 0, so each one is expanded
                // right after the group that contained it, depth first. Users found as members go
                // straight into trusteeDictionary and are never pushed.
                while (trustees.Count > 0)
                {
                    GroupedTrusteeListItem trustee = trustees[0];
                    trustees.RemoveAt(0);

                    // An item without a SID, such as the all-users entry, gets no dictionary entry
                    // of its own.
                    SecurityIdentifier trusteeSid = (trustee.SID != null ? new SecurityIdentifier(trustee.SID) : null);

                    if ((trusteeSid != null) && (!trusteeDictionary.ContainsKey(trusteeSid)))
                    {
                        // Stores a copy of the first item seen for this SID; later items with the
                        // same SID do not replace it.
                        trusteeDictionary.Add(trusteeSid, new GroupedTrusteeListItem(trustee));
                    }

                    // Created before the switch, so every non-user trustee with a SID has a
                    // membership entry even when its expansion finds no members.
                    if ((trusteeSid != null) && (trustee.IsUser == false) && (!membershipDictionary.ContainsKey(trusteeSid)))
                    {
                        membershipDictionary[trusteeSid] = new HashSet<SecurityIdentifier>();
                    }

                    if (!trustee.IsUser)
                    {
                        switch (trustee.TrusteeType)
                        {
                            case Obnevio.RepositoryAccess.TrusteeType.WindowsAccount:
                                {
                                    //windows group
                                    foreach (var member in GetGroupMembers(trusteeSid))
                                    {
                                        SecurityIdentifier memberSid = new SecurityIdentifier(member.SID);
                                        membershipDictionary[trusteeSid].Add(memberSid);

                                        // A member that is already in the dictionary is only
                                        // recorded as a member. A new user is added directly,
                                        // while a new group is pushed onto the stack and added
                                        // when it is popped.
                                        if (!trusteeDictionary.ContainsKey(memberSid))
                                        {
                                            if (member.isUser == true)
                                            {
                                                GroupedTrusteeListItem listItem = new GroupedTrusteeListItem(member);
                                                trusteeDictionary.Add(memberSid, listItem);
                                            }
                                            else
                                            {
                                                GroupedTrusteeListItem listItem = new GroupedTrusteeListItem(member);
                                                trustees.Insert(0, listItem);
                                            }
                                        }
                                    }

                                }
                                break;
                            case Obnevio.RepositoryAccess.TrusteeType.LocalGroup:
                                {
                                    //local group
                                    GroupInfo group = Account.GetInfo(trusteeSid, session) as GroupInfo;

                                    if (group == null)
                                    {
                                        break;
                                    }

                                    foreach (var member in group.Members)
                                    {
                                        var memberSid = member.ToSecurityIdentifier();
                                        membershipDictionary[trusteeSid].Add(memberSid);

                                        if (!trusteeDictionary.ContainsKey(memberSid))
                                        {
                                            if (member.IsUser == true)
                                            {
                                                GroupedTrusteeListItem listItem = new GroupedTrusteeListItem(member);
                                                trusteeDictionary.Add(memberSid, listItem);
                                            }
                                            else
                                            {
                                                GroupedTrusteeListItem listItem = new GroupedTrusteeListItem(member);
                                                trustees.Insert(0, listItem);
                                            }
                                        }
                                    }

                                    //Add alias group members
                                    foreach (var linkedAccountSid in group.LinkedAccounts)
                                    {
                                        var linkedAccount = new AccountReference(linkedAccountSid, session);

                                        membershipDictionary[trusteeSid].Add(linkedAccountSid);

                                        if (!trusteeDictionary.ContainsKey(linkedAccountSid))
                                        {
                                            if (linkedAccount.IsUser == true)
                                            {
                                                GroupedTrusteeListItem listItem = new GroupedTrusteeListItem(linkedAccount);
                                                trusteeDictionary.Add(linkedAccountSid, listItem);
                                            }
                                            else
                                            {
                                                GroupedTrusteeListItem listItem = new GroupedTrusteeListItem(linkedAccount);
                                                trustees.Insert(0, listItem);
                                            }
                                        }
                                    }

                                    break;
                                }
                            case Obnevio.RepositoryAccess.TrusteeType.LFDSAccount:
                                {
                                    //Repository account group
                                    foreach (var member in GetLFDSGroupMembers(trusteeSid, session))
                                    {
                                        SecurityIdentifier memberSid = new SecurityIdentifier(member.SID);
                                        membershipDictionary[trusteeSid].Add(memberSid);

                                        if (!trusteeDictionary.ContainsKey(memberSid))
                                        {
                                            if (member.IsUser == true)
                                            {
                                                GroupedTrusteeListItem listItem = new GroupedTrusteeListItem(member);
                                                trusteeDictionary.Add(memberSid, listItem);
                                            }
                                            else
                                            {
                                                GroupedTrusteeListItem listItem = new GroupedTrusteeListItem(member);
                                                trustees.Insert(0, listItem);
                                            }
                                        }
                                    }
                                    break;
                                }
                        }

                    }
                    else if (trustee.DisplayName == StringTable.GetString("RIGHTS_REPORT_ALL_USERS") && trustee.SID == null)
                    {
                        foreach (var allUserAccount in GetDefaultReportUserList(session))
                        {
                            var sid = new SecurityIdentifier(allUserAccount.SID);

                            if (!trusteeDictionary.ContainsKey(sid))
                            {
                                trusteeDictionary.Add(sid, new GroupedTrusteeListItem(allUserAccount));
                            }
                        }
                    }
                }

                //Then we use the group membership dictionary to traverse back up the list to find groups that
                //users are a member of.
                foreach (var trusteeItem in groupTrustees)
                {
                    // Runs only after all expansion, so membershipDictionary is complete before
                    // any walk begins.
                    TraverseMembership(trusteeItem, membershipDictionary, trusteeDictionary);
                }
            }

            //Then we turn reconverrt our dictionary into a list
            if ((trustees == null) || (trusteeDictionary.Count == 0))
            {
                // Fallback when nothing could be resolved: every default report user, wrapped with
                // an empty Groups list.
                outReturn = GetDefaultReportUserList(session).Select(tr => new GroupedTrusteeListItem(tr)).ToList();
            }
            else
            {
                outReturn = new List<GroupedTrusteeListItem>();

                foreach (var trusteeItem in trusteeDictionary.Keys)
                {
                    //We only want users at top level in result
                    if (trusteeDictionary[trusteeItem].IsUser == true)
                    {
                        outReturn.Add(trusteeDictionary[trusteeItem]);
                    }
                }
            }

            return outReturn;
        }

        /// <summary>
        /// Walks breadth first from a requested group down through membershipDict and appends root
        /// to the Groups list of each member reached, whether directly or through nested groups.
        /// visited stops cycles between groups from looping forever. The results indexer requires
        /// every member SID to be a key there. Example: if root G contains group H and H contains
        /// user U, G's entry adds G to H's Groups, H's entry adds G to U's Groups, and U ends up
        /// listing G.
        /// </summary>
        private static void TraverseMembership(GroupedTrusteeListItem root, Dictionary<SecurityIdentifier, HashSet<SecurityIdentifier>> membershipDict,
            Dictionary<SecurityIdentifier, GroupedTrusteeListItem> results)
        {
            HashSet<SecurityIdentifier> visited = new HashSet<SecurityIdentifier>();
            List<SecurityIdentifier> workingQueue = new List<SecurityIdentifier>();
            workingQueue.Add(new SecurityIdentifier(root.SID));

            while (workingQueue.Count > 0)
            {
                var i = workingQueue[0];
                workingQueue.RemoveAt(0);

                if (visited.Contains(i))
                {
                    continue;
                }

                visited.Add(i);

                if (membershipDict.ContainsKey(i))
                {
                    foreach (SecurityIdentifier grp in membershipDict[i])
                    {
                        results[grp].Groups.Add(root);
                        workingQueue.Add(grp);
                    }
                }
            }
        }

        /// <summary>
        /// Lists the members of a repository group through Trustee.EnumGroups and converts each
        /// through LFAccountInfo. This lets the LFAccountInfo constructor pick the LFDS or local
        /// trustee type from the SID.
        /// </summary>
        static public List<TrusteeListItem> GetLFDSGroupMembers(SecurityIdentifier grpSid, Session session)
        {
            List<TrusteeListItem> outReturn = new List<TrusteeListItem>();

            foreach (var item in Trustee.EnumGroups(grpSid, session))
            {
                outReturn.Add(new TrusteeListItem(new LFAccountInfo { IsUser = item.IsUser, Name = item.AccountName, Sid = item.ToSecurityIdentifier() }));
            }

            return outReturn;
        }

        /// <summary>
        /// Fills dictAccessRights on the first call and returns at once on later calls. Both public
        /// lookups call it first, so callers need no separate setup.
        /// </summary>
        static private void initAccessRightsHelpers()
        {
            if (dictAccessRights != null)
                return;

            dictAccessRights = new Dictionary<EntryRights, EntryRightDef>();
            dictAccessRights[EntryRights.Browse] = new EntryRightDef("ACCESS_RIGHT_BROWSE_DESC", "Brs", AccessRightCategory.CATEGORY_VIEW);
            dictAccessRights[EntryRights.Rea] = new EntryRightDef("ACCESS_RIGHT_READ_DESC", "Rea", AccessRightCategory.CATEGORY_VIEW);
            dictAccessRights[EntryRights.MCn] = new EntryRightDef("ACCESS_RIGHT_WRITECONTENT_DESC", "MCn", AccessRightCategory.CATEGORY_MODIFY);
            dictAccessRights[EntryRights.ADa] = new EntryRightDef("ACCESS_RIGHT_ADDPAGE_DESC", "ADa", AccessRightCategory.CATEGORY_ADD);
            dictAccessRights[EntryRights.Del] = new EntryRightDef("ACCESS_RIGHT_DELETE_DESC", "Del", AccessRightCategory.CATEGORY_DELETE);
            dictAccessRights[EntryRights.Ren] = new EntryRightDef("ACCESS_RIGHT_RENAME_DESC", "Ren", AccessRightCategory.CATEGORY_MODIFY);
            dictAccessRights[EntryRights.DPg] = new EntryRightDef("ACCESS_RIGHT_REMOVEPAGE_DESC", "DPg", AccessRightCategory.CATEGORY_DELETE);
            dictAccessRights[EntryRights.SAn] = new EntryRightDef("ACCESS_RIGHT_SEEANNOTATIONS_DESC", "SAn", AccessRightCategory.CATEGORY_VIEW);
            dictAccessRights[EntryRights.Ann] = new EntryRightDef("ACCESS_RIGHT_ANNOTATE_DESC", "Ann", AccessRightCategory.CATEGORY_MODIFY);
            dictAccessRights[EntryRights.Red] = new EntryRightDef("ACCESS_RIGHT_SEETHROUGHREDACTIONS_DESC", "Red", AccessRightCategory.CATEGORY_SEETHRUREDACTIONS);
            dictAccessRights[EntryRights.WMe] = new EntryRightDef("ACCESS_RIGHT_WRITEMETADATA_DESC", "WMe", AccessRightCategory.CATEGORY_MODIFY);
            dictAccessRights[EntryRights.CrD] = new EntryRightDef("ACCESS_RIGHT_CREATEDOCUMENT_DESC", "CrD", AccessRightCategory.CATEGORY_ADD);
            dictAccessRights[EntryRights.CrF] = new EntryRightDef("ACCESS_RIGHT_CREATEFOLDER_DESC", "CrF", AccessRightCategory.CATEGORY_ADD);
            dictAccessRights[EntryRights.RAc] = new EntryRightDef("ACCESS_RIGHT_READPERMISSIONS_DESC", "RAc", AccessRightCategory.CATEGORY_MANAGE_SECURITY);
            dictAccessRights[EntryRights.WAc] = new EntryRightDef("ACCESS_RIGHT_CHANGEPERMISSIONS_DESC", "WAc", AccessRightCategory.CATEGORY_MANAGE_SECURITY);
            dictAccessRights[EntryRights.COw] = new EntryRightDef("ACCESS_RIGHT_TAKEOWNERSHIP_DESC", "COw", AccessRightCategory.CATEGORY_MANAGE_SECURITY);
            dictAccessRights[EntryRights.SRD] = new EntryRightDef("ACCESS_RIGHT_SETREVIEWDATE_DESC", "SRD", AccessRightCategory.CATEGORY_RECORDS_MANAGEMENT);
            dictAccessRights[EntryRights.Frz] = new EntryRightDef("ACCESS_RIGHT_FREEZE_DESC", "Frz", AccessRightCategory.CATEGORY_RECORDS_MANAGEMENT);
            dictAccessRights[EntryRights.EvT] = new EntryRightDef("ACCESS_RIGHT_SETEVENTDATE_DESC", "EvT", AccessRightCategory.CATEGORY_RECORDS_MANAGEMENT);
            dictAccessRights[EntryRights.Cls] = new EntryRightDef("ACCESS_RIGHT_CLOSE_DESC", "Cls", AccessRightCategory.CATEGORY_RECORDS_MANAGEMENT);
        }

        /// <summary>
        /// Returns the fixed short label for a right. A right missing from the table makes the
        /// dictionary indexer throw KeyNotFoundException.
        /// </summary>
        public static string GetEntryAccessRightAbbreviation(EntryRights right)
        {
            initAccessRightsHelpers();
            return dictAccessRights[right].Abbreviation;
        }

        /// <summary>
        /// Translates the stored resource key through StringTable, which falls back to the key
        /// itself when no localized string is found.
        /// </summary>
        public static string GetEntryAccessRightDisplayName(EntryRights ar)
        {
            initAccessRightsHelpers();
            return (StringTable.GetString(dictAccessRights[ar].DisplayName));
        }
    }
}
