/*
 * Lists, reads, edits and deletes the Windows group trustees of a repository, and expands a
 * group's directory membership. GetList merges the all, granted and denied Windows account
 * enumerations into one SID-deduplicated list, works out each account's Trust, Deny or Inherit
 * state, and keeps only groups. It checks ActiveDirectoryAccountCache before falling back to the
 * repository. SetGeneralInfo applies changes through base-class helpers and then re-reads the
 * trustee with GetGeneralInfo. GetGroupMembers resets the m_findedList field and then walks LDAP
 * membership recursively, so each SID is visited once, before filtering, sorting and truncating
 * the result.
 */
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Resources;
using LfPortable.Security.Principal;
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using System.Security.Principal;
using System.Text;

namespace Obnevio.WebAccess.Common.Management
{
    using Trustee = Obnevio.RepositoryAccess.Trustee;
    using TrusteeType = Obnevio.RepositoryAccess.TrusteeType;
  internal class WindowsGroupHandler : TrusteeHandlerWindowsBase
  {
    /// <summary>
    /// SIDs already added during one GetGroupMembers walk. Because Add returns false for a repeat,
    /// nested or cyclic group chains add each member once and stop recursing.
    /// </summary>
    private HashSet<SecurityIdentifier> m_findedList;

    internal WindowsGroupHandler(WARepository repConn)
      : base(repConn)
    {
    }

    public override WebTrustee[] GetList()
    {
      List<WebTrustee> webTrusteeList = new List<WebTrustee>();
      // The full enumeration is copied into a list, so its reader can be disposed before the
      // granted and denied readers are opened.
      List<TrusteeInfo> accounts;
      using (WindowsAccountReader windowsAccounts = Trustee.EnumAllWindowsAccounts(m_repo.Session, 0, -1))
        accounts = windowsAccounts.ToList<TrusteeInfo>();
      // A SID list kept in step with accounts and used only to detect duplicates while merging.
      List<SecurityIdentifier> all = accounts.Select<TrusteeInfo, SecurityIdentifier>(tr => tr.Sid).ToList<SecurityIdentifier>();
      List<SecurityIdentifier> grantedSids;
      // A granted account missing from the full enumeration is appended so it still appears. Every
      // granted SID is recorded whether or not it was new.
      using (WindowsAccountReader windowsAccounts = Trustee.EnumGrantedWindowsAccounts(m_repo.Session, 0, -1))
      {
        grantedSids = new List<SecurityIdentifier>();
        foreach (TrusteeInfo trusteeInfo in windowsAccounts)
        {
          if (!all.Contains(trusteeInfo.Sid))
          {
            accounts.Add(trusteeInfo);
            all.Add(trusteeInfo.Sid);
          }
          grantedSids.Add(trusteeInfo.Sid);
        }
      }
      List<SecurityIdentifier> deniedSids;
      // Denied accounts are merged the same way as granted ones, and every denied SID is recorded.
      using (WindowsAccountReader windowsAccounts = Trustee.EnumDeniedWindowsAccounts(m_repo.Session, 0, -1))
      {
        deniedSids = new List<SecurityIdentifier>();
        foreach (TrusteeInfo trusteeInfo in windowsAccounts)
        {
          if (!all.Contains(trusteeInfo.Sid))
          {
            accounts.Add(trusteeInfo);
            all.Add(trusteeInfo.Sid);
          }
          deniedSids.Add(trusteeInfo.Sid);
        }
      }
      // This value is never reassigned, so each returned entry has an empty DirectoryEntryName.
      string directoryEntryName = string.Empty;
      foreach (TrusteeInfo trusteeInfo in accounts)
      {
        // Skips the well-known Everyone SID, S-1-1-0.
        if (!(trusteeInfo.Sid.Value == "S-1-1-0"))
        {
          // Granted takes precedence: a SID in both lists becomes Trust, a SID only in the denied
          // list becomes Deny, and a SID in neither becomes Inherit.
          WebAuthenticationType authType = !grantedSids.Contains(trusteeInfo.Sid) ? (!deniedSids.Contains(trusteeInfo.Sid) ? WebAuthenticationType.Inherit : WebAuthenticationType.Deny) : WebAuthenticationType.Trust;
          string trusteeID;
          ActiveDirectoryListEntry directoryListEntry;
          // On a cache hit, the name comes from the cache and any entry that is not a user is kept
          // as a group. On a miss, the repository account reference supplies the name, and only
          // the WindowsGroup type is kept.
          if ((directoryListEntry = ActiveDirectoryAccountCache.LookupAccount(trusteeInfo.Sid)) != null)
          {
            trusteeID = directoryListEntry.TrusteeID;
            if (directoryListEntry.isUser)
              continue;
          }
          else
          {
            AccountReference accountRef = this.m_repo.GetAccountReference(trusteeInfo.Sid);
            trusteeID = accountRef.AccountName;
            if (accountRef.GetTrusteeType() != WebTrusteeType.WindowsGroup)
              continue;
          }
          // Feature rights and privileges are cast directly to the web enums, so their numeric
          // values must match the repository's.
          WebTrustee webTrustee = new WebTrustee()
          {
            Name = trusteeID,
            ID = trusteeInfo.Sid.Value,
            Type = WebTrusteeType.WindowsGroup,
            AuthenticationType = authType,
            ReadOnlyAccess = trusteeInfo.ReadOnlyAccess,
            DirectoryEntryName = directoryEntryName,
            Features = (WebFeatureRights) trusteeInfo.FeatureRights,
            Privileges = (WebPrivileges) trusteeInfo.Privileges
          };
          webTrusteeList.Add(webTrustee);
        }
      }
      return webTrusteeList.ToArray();
    }

    /// <summary>
    /// This reader is disposed once the list is built, like the readers in GetList.
    /// </summary>
    public override WebTypeTrustee[] GetTypeList()
    {
      List<WebTypeTrustee> webTypeTrusteeList = new List<WebTypeTrustee>();
      using (WindowsAccountReader windowsAccounts = Trustee.EnumAllWindowsAccounts(m_repo.Session, 0, -1))
      foreach (TrusteeInfo trusteeInfo in windowsAccounts)
      {
        // Unlike GetList, this uses no cache and no granted or denied merge, so each enumerated
        // account costs one repository lookup.
        AccountReference accountReference = this.m_repo.GetAccountReference(trusteeInfo.Sid);
        WebTrusteeType trusteeType = accountReference.GetTrusteeType();
        if (trusteeType == WebTrusteeType.WindowsGroup)
          webTypeTrusteeList.Add(new WebTypeTrustee()
          {
            Name = accountReference.AccountName,
            Sid = trusteeInfo.Sid.Value,
            Type = trusteeType
          });
      }
      return webTypeTrusteeList.ToArray();
    }

    public override WebTrustee GetGeneralInfo(string id)
    {
      LFSecurityIdentifier trusteeId = new LFSecurityIdentifier(id);
      AccountReference account = m_repo.GetAccountReference(trusteeId);
      TrusteeInfo trusteeInfo = Trustee.GetInfo(trusteeId, m_repo.Session);
      AccountReferenceCollection linkedAccounts = Trustee.GetLinkedAccounts(account, m_repo.Session);
      WebTrustee webTrustee = new WebTrustee()
      {
        Name = RAExtension.GetRealName(trusteeId, m_repo),
        Type = RAExtension.GetTrusteeType(trusteeId, m_repo),
        ID = trusteeId.ToString(),
        AuthenticationType = MetadataManagementHelper.GetWindowsAuthentication(trusteeId, account.TrusteeType, m_repo),
        ReadOnlyAccess = trusteeInfo.ReadOnlyAccess,
        AssignedGroups = linkedAccounts.Select<IAccountReference, string>(group => group.AccountName).ToArray<string>()
      };
      // Groups holds the names of every repository group from the group handler's list, and
      // AssignedGroups holds only the linked ones. Callers therefore get both the choices and the
      // current selection.
      ITrustee lfGroup = MetadataManagementHelper.GetLFGroup(m_repo);
      webTrustee.Groups = lfGroup.GetList().Select<WebTrustee, string>(group => group.Name).ToArray<string>();
      webTrustee.Tags = GetSecureTagsList();
      AssignedTagCollection tags = trusteeInfo.Tags;
      webTrustee.AssignedTags = tags.Select<AssignedTag, string>(tag => tag.TagName).ToArray<string>();
      // Watermarks are read only when the repository has them; otherwise an empty array keeps the
      // field non-null.
      if (m_repo.HasWatermarks)
        webTrustee.AssignedWatermarks = trusteeInfo.GetWatermarks().ToArray<string>();
      else
        webTrustee.AssignedWatermarks = new string[0];
      return webTrustee;
    }

    public override WebTrustee SetGeneralInfo(string id, WebTrustee info)
    {
      // The SecurityIdentifier constructor throws for a malformed SID string, so a bad id fails
      // before any change is applied.
      SecurityIdentifier trusteeId = new SecurityIdentifier(id);
      m_repo.GetAccountReference(trusteeId);
      // Authentication and read-only access change only for callers holding SystemManager. Groups,
      // tags and watermarks are applied for every caller, and the fresh state is then returned.
      if (m_repo.SessionAdapter.HasAnyPrivileges(Privileges.SystemManager))
        SetWindowsAuthentication(id, info.AuthenticationType, info.ReadOnlyAccess);
      SetTrusteeGroups(id, info);
      SetAssignedTag(id, info);
      SetAssignedWatermark(id, info);
      return GetGeneralInfo(id);
    }

    public override void DeleteAccounts(string[] idList) => DeleteWindowsLdapAccount(idList);

    public override GroupMembers GetGroupMembers(
      string id,
      string searchString,
      int count,
      bool extractAvailable)
    {
      List<WebTypeTrustee> memberList = new List<WebTypeTrustee>();
      SecurityIdentifier key = new SecurityIdentifier(id);
      AccountReference accountRef = m_repo.GetAccountReference(key);
      m_findedList = new HashSet<SecurityIdentifier>();
      RecursiveWindowsGroupMembers(accountRef, memberList);
      // The filter is a case-insensitive substring match in the current culture; a null or empty
      // searchString keeps every member.
      if (!string.IsNullOrEmpty(searchString))
        memberList = memberList.Where<WebTypeTrustee>(trustee => trustee.Name.IndexOf(searchString, StringComparison.CurrentCultureIgnoreCase) > -1).ToList<WebTypeTrustee>();
      // List.Sort with the default comparer needs WebTypeTrustee to implement IComparable, or it
      // throws InvalidOperationException.
      memberList.Sort();
      // A count of zero or less means no limit. For example, with 12 matches and count 5, the 7
      // entries from index 5 on are removed and Truncated is true. With count 0, all 12 are kept
      // and Truncated is false.
      bool truncated = 0 < count && memberList.Count > count;
      if (truncated)
        memberList.RemoveRange(count, memberList.Count - count);
      // The flattened members are returned in AvailableList, and MemberList is always empty.
      return new GroupMembers()
      {
        ID = id,
        AvailableList = memberList.ToArray(),
        MemberList = new WebTypeTrustee[0],
        Truncated = truncated
      };
    }

    public override GroupMembers GetAvailableGroupMembers(string id, string searchString, int count) => GetGroupMembers(id, searchString, count, true);

    private void RecursiveWindowsGroupMembers(
      AccountReference accountRef,
      List<WebTypeTrustee> memberList)
    {
      string domainPath = string.Empty;
      string checkAccName = string.Empty;
      // The account name is split into a domain path and a sAMAccountName. A name that cannot be
      // parsed contributes no members.
      if (!LdapHelper.ParseWinAccount(accountRef.AccountName, ref domainPath, ref checkAccName))
        return;
      // The searcher first loads name and member. The callback then narrows the loaded properties
      // for the per-member lookups that reuse the same searcher.
      LdapHelper.Search(domainPath, (Action<DirectorySearcher>) (searcher =>
      {
        // Escaping keeps characters in the account name from changing the filter. If no object
        // matches, nothing is added.
        searcher.Filter = string.Format("(samaccountname={0})", EscapeLdapFilterValue(checkAccName));
        if (searcher.FindOne() == null)
          return;
        // The member attribute holds the distinguished names of direct members only. It is
        // captured before the filter and the property list are replaced.
        ResultPropertyValueCollection propertyValueCollection = searcher.FindOne().Properties["member"];
        searcher.PropertiesToLoad.Clear();
        searcher.PropertiesToLoad.AddRange(new string[3]
        {
          "name",
          "objectClass",
          "objectSid"
        });
        foreach (string str in propertyValueCollection)
        {
          // Distinguished names often contain characters such as backslashes, so they are escaped
          // too. A member that no longer resolves is skipped.
          searcher.Filter = string.Format("(distinguishedName={0})", EscapeLdapFilterValue(str));
          SearchResult searchResult = searcher.FindOne();
          if (searchResult == null)
            continue;
          // objectSid is stored as binary, and the SID is read from offset 0 of that byte array.
          SecurityIdentifier key = new SecurityIdentifier(searchResult.Properties["objectSid"][0] as byte[], 0);
          WebTypeTrustee webTypeTrustee = null;
          if (m_findedList.Add(key))
          {
            AccountReference accountReference = this.m_repo.GetAccountReference(key);
            bool isGroup = LdapHelper.IsGroup(searchResult.Properties["objectClass"]);
            webTypeTrustee = new WebTypeTrustee()
            {
              Name = searchResult.Properties["name"][0].ToString(),
              Sid = key.Value,
              Type = isGroup ? WebTrusteeType.WindowsGroup : WebTrusteeType.WindowsUser
            };
            memberList.Add(webTypeTrustee);
            // A nested group is expanded through its own LDAP members. Both the group and its
            // members go into the same flat list, which ends up holding every transitive member.
            if (isGroup)
              RecursiveWindowsGroupMembers(accountReference, memberList);
          }
        }
      }), new string[2]{ "name", "member" });
    }

    /// <summary>
    /// Each backslash, asterisk, parenthesis or NUL is replaced by a backslash and two hex digits,
    /// one character at a time, so nothing is escaped twice. For example, a(b)* becomes
    /// a\28b\29\2a. Null or empty input is returned unchanged.
    /// </summary>
    private static string EscapeLdapFilterValue(string value)
    {
      if (string.IsNullOrEmpty(value))
        return value;
      StringBuilder builder = new StringBuilder(value.Length);
      foreach (char ch in value)
      {
        switch (ch)
        {
          case '\\':
            builder.Append("\\5c");
            break;
          case '*':
            builder.Append("\\2a");
            break;
          case '(':
            builder.Append("\\28");
            break;
          case ')':
            builder.Append("\\29");
            break;
          case '\0':
            builder.Append("\\00");
            break;
          default:
            builder.Append(ch);
            break;
        }
      }
      return builder.ToString();
    }
  }
}
