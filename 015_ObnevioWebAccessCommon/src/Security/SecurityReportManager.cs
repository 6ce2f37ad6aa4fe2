/*
 * Turns a trustee selection into the flat list of user accounts that the security reports run on.
 * GetDefaultReportUserList merges the repository's cached accounts with any named users not
 * already among them. ExpandGroups expands repository, LFDS and Active Directory groups, records
 * the direct members of each group, and then tags each user with every originally selected group
 * that reaches it, directly or through nested groups. When expansion finds nothing, the default
 * user list is used instead. EntryRightsInfo pairs one report's table with its display name.
 */
using System;
using LfPortable.Security.Principal;
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Admin;
using Obnevio.WebAccess.Resources;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;

namespace Obnevio.WebAccess.Common.Security
{
  using TrusteeType = Obnevio.RepositoryAccess.TrusteeType;

  /// <summary>
  /// The shown members are static apart from the Instance accessor.
  /// </summary>
  public class SecurityReportManager
  {
    private static readonly SecurityReportManager instance = new SecurityReportManager();
    public static SecurityReportManager Instance
    {
      get { return SecurityReportManager.instance; }
    }

    /// <summary>
    /// Lists the cached repository accounts first, then the named users whose SID is not among
    /// them, with each named user's kind taken from its SID.
    /// </summary>
    public static List<TrusteeListItem> GetDefaultReportUserList(WARepository repo)
    {
      List<TrusteeListItem> defaultReportUserList = new List<TrusteeListItem>();
      // LFDS - filter repository users in LFDS accounts
      Dictionary<System.Security.Principal.SecurityIdentifier, bool> repositoryUserList = new Dictionary<System.Security.Principal.SecurityIdentifier, bool>();
      foreach (LFAccountInfo act in ObnevioAccountCache.EnumAll(repo, true, false, int.MaxValue))
      {
        repositoryUserList.Add(act.Sid, true);
        defaultReportUserList.Add(new TrusteeListItem(act));
      }
      foreach (NamedUser u in NamedUserDatabase.GetFromSession(repo.Session).GetNamedUserCollection())
      {
        if (!repositoryUserList.ContainsKey(u.Sid))
        {
          // The kind is chosen by checking the SID in this order: Windows gives AD, then LFDS,
          // then LDAP gives CustomLdap. Any other SID stays User.
          TrusteeType type = TrusteeType.User;
          string displayName = u.Name;
          if (AccountReference.IsWindowsAccountSid(u.Sid))
          {
            type = TrusteeType.AD;
          }
          else if (AccountReference.IsLFDSAccountSid(LFSecurityIdentifier.ToLFSid(u.Sid)))
          {
            type = TrusteeType.LFDS;
          }
          else if (AccountReference.IsLdapAccountSid(u.Sid))
          {
            type = TrusteeType.CustomLdap;
            // If the LDAP account cannot be resolved, the named user's own name is kept as the
            // display name.
            try
            {
              AccountReference acct = repo.GetAccountReference(u.Sid);
              displayName = acct.LdapFriendlyName;
            }
            catch (Exception) { }
          }

          defaultReportUserList.Add(new TrusteeListItem(displayName, null, u.Sid.ToString(), type, true));
        }
      }

      return defaultReportUserList;
    }

    /// <summary>
    /// Consumes the trustees list: it is used as a work stack and is empty on return, so callers
    /// pass a fresh list. The result holds users only, each tagged with the selected groups it
    /// belongs to.
    /// </summary>
    public static List<GroupedTrusteeListItem> ExpandGroups(WARepository repo, List<GroupedTrusteeListItem> trustees)
    {
      Dictionary<LFSecurityIdentifier, GroupedTrusteeListItem> expandedResults = new Dictionary<LFSecurityIdentifier, GroupedTrusteeListItem>();
      List<GroupedTrusteeListItem> groups = new List<GroupedTrusteeListItem>();
      if (trustees != null)
      {
        // The selected groups are copied before the loop empties trustees, because they are the
        // roots for TraverseMembership later.
        groups = new List<GroupedTrusteeListItem>(System.Linq.Enumerable.Where(new List<GroupedTrusteeListItem>(trustees), tr => tr.IsUser == false));

        Dictionary<LFSecurityIdentifier, HashSet<LFSecurityIdentifier>> membershipDict = new Dictionary<LFSecurityIdentifier, HashSet<LFSecurityIdentifier>>();

        // Nested groups are inserted at index 0, so they are expanded next and the walk proceeds
        // depth first.
        while (trustees.Count > 0)
        {
          GroupedTrusteeListItem trustee = trustees[0];
          trustees.RemoveAt(0);
          LFSecurityIdentifier sid = trustee.SID != null ? new LFSecurityIdentifier(trustee.SID) : null;
          // The first occurrence of each SID is recorded. Only groups get a membership set, and
          // users are never looked up further.
          if (sid != null && !expandedResults.ContainsKey(sid))
          {
            expandedResults.Add(sid, new GroupedTrusteeListItem(trustee));
            if (!trustee.IsUser)
            {
              membershipDict[sid] = new HashSet<LFSecurityIdentifier>();
            }
          }
          
          if (!trustee.IsUser)
          {
            switch (trustee.TrusteeType)
            {
              case TrusteeType.User:
                break;
              // For repository groups both direct members and linked accounts are expanded. Users
              // are recorded directly, while unseen nested groups are pushed for expansion. Groups
              // already recorded are not pushed again, which ends any membership cycles.
              case TrusteeType.LF:
                // expand members of the group
                GroupInfo group = Account.GetInfo(sid, repo.Session) as GroupInfo;
                if (group == null)
                    continue;
                foreach (AccountReference member in group.Members)
                {
                  LFSecurityIdentifier memSid = LFSecurityIdentifier.ToLFSid(member.ToSecurityIdentifier());
                  membershipDict[sid].Add(memSid);
                  if (!expandedResults.ContainsKey(memSid))
                  {
                    if (member.IsUser)
                    {
                      GroupedTrusteeListItem item = new GroupedTrusteeListItem(member);
                      expandedResults.Add(memSid, item);
                    }
                    else
                    {
                      GroupedTrusteeListItem item = new GroupedTrusteeListItem(member);
                      trustees.Insert(0, item);
                    }
                  }
                }

                foreach (LFSecurityIdentifier linkedAccountSid in group.LinkedAccounts)
                {
                  AccountReference linkedAccountRef = repo.GetAccountReference(linkedAccountSid);
                  membershipDict[sid].Add(linkedAccountSid);
                  if (!expandedResults.ContainsKey(linkedAccountSid))
                  {
                    if (linkedAccountRef.IsUser)
                    {
                      GroupedTrusteeListItem item = new GroupedTrusteeListItem(linkedAccountRef);
                      expandedResults.Add(linkedAccountSid, item);
                    }
                    else
                    {
                      GroupedTrusteeListItem item = new GroupedTrusteeListItem(linkedAccountRef);
                      trustees.Insert(0, item);
                    }
                  }
                }
                break;
              case TrusteeType.LFDS:
                // expand members of the group
                List<TrusteeListItem> members = GetLFDSGroupMembers(sid);
                foreach (TrusteeListItem member in members)
                {
                  LFSecurityIdentifier memSid = new LFSecurityIdentifier(member.SID);
                  membershipDict[sid].Add(memSid);
                  if (!expandedResults.ContainsKey(memSid))
                  {
                    if (member.IsUser)
                    {
                      GroupedTrusteeListItem item = new GroupedTrusteeListItem(member);
                      expandedResults.Add(memSid, item);
                    }
                    else
                    {
                      GroupedTrusteeListItem item = new GroupedTrusteeListItem(member);
                      trustees.Insert(0, item);
                    }
                  }
                }
                break;
              case TrusteeType.AD:
              {
                // expand members of the group
                List<ActiveDirectoryListEntry> adMembers = ActiveDirectoryAccountCache.GetGroupMembers(sid);
                foreach (ActiveDirectoryListEntry adMember in adMembers)
                {
                  membershipDict[sid].Add(LFSecurityIdentifier.ToLFSid(adMember.SID));
                  if (!expandedResults.ContainsKey(LFSecurityIdentifier.ToLFSid(adMember.SID)))
                  {
                    if (adMember.isUser)
                    {
                      GroupedTrusteeListItem item = new GroupedTrusteeListItem(adMember);
                      expandedResults.Add(LFSecurityIdentifier.ToLFSid(adMember.SID), item);
                    }
                    else
                    {
                      GroupedTrusteeListItem item = new GroupedTrusteeListItem(adMember);
                      trustees.Insert(0, item);
                    }
                  }
                }
                break;
              }
              // Other group types are recorded but not expanded.
              default:
                break;
            }
          }
          else if (trustee.DisplayName == StringTable.GetString("ALL_USERS") && trustee.SID == null)
          {
            // The "All users" pseudo-entry (localized name with a null SID) adds every default
            // report user, keeping any entry already recorded for the same SID.
            foreach (TrusteeListItem l in GetDefaultReportUserList(repo))
            {
              if (!expandedResults.ContainsKey(new LFSecurityIdentifier(l.SID)))
              {
                expandedResults.Add(new LFSecurityIdentifier(l.SID), new GroupedTrusteeListItem(l));
              }
            }
          }
        }

        foreach (GroupedTrusteeListItem group in groups)
        {
          TraverseMembership(group, membershipDict, expandedResults);
        }
      }

      List<GroupedTrusteeListItem> userResults;
      // The fallback also applies when trustees were given but none resolved to an entry, for
      // example when the list was empty.
      if (trustees == null || expandedResults.Count == 0)
      {
        userResults = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(GetDefaultReportUserList(repo), tr => new GroupedTrusteeListItem(tr)));
      }
      else
      {
        userResults = new List<GroupedTrusteeListItem>();
        // Groups are dropped here, since they only serve to tag users.
        foreach (var key in expandedResults.Keys)
        {
          if (expandedResults[key].IsUser)
          {
            userResults.Add(expandedResults[key]);
          }
        }
      }
      return userResults;
    }

    /// <summary>
    /// Breadth-first walk from one selected group over the recorded memberships. Every member
    /// reached, user or nested group, gets root added to its Groups, and the visited set stops
    /// cycles. For example, if selected group A contains group B and B contains user u, both B and
    /// u get A.
    /// </summary>
    private static void TraverseMembership(GroupedTrusteeListItem root, Dictionary<LFSecurityIdentifier, HashSet<LFSecurityIdentifier>> membershipDict, Dictionary<LFSecurityIdentifier, GroupedTrusteeListItem> results)
    {
      HashSet<LFSecurityIdentifier> visited = new HashSet<LFSecurityIdentifier>();
      List<LFSecurityIdentifier> queue = new List<LFSecurityIdentifier>();
      queue.Add(new LFSecurityIdentifier(root.SID));
      while (queue.Count > 0)
      {
        LFSecurityIdentifier current = queue[0];
        queue.RemoveAt(0);
        if (!visited.Contains(current))
        {
          visited.Add(current);
          if (membershipDict.ContainsKey(current))
          {
            foreach (LFSecurityIdentifier member in membershipDict[current])
            {
              // A member reached through more than one edge gets root added once per edge.
              results[member].Groups.Add(root);
              queue.Add(member);
            }
          }
        }
      }
    }

    public static List<TrusteeListItem> GetLFDSGroupMembers(LFSecurityIdentifier grpSid)
    {
      return LFDSAccountCache.GetLFDSGroupMembers(grpSid.ToString());
    }
  }

  /// <summary>
  /// Pairs one user's report table with the name under which the report writer receives it.
  /// </summary>
  public class EntryRightsInfo
  {
    public EntryRightsAuditDatum data;
    public string reportName;
  }
}
