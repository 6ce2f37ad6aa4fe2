/*
 * Lists, reads, edits, adds, deletes, imports and exports the Windows user trustees of a
 * repository. GetList merges the all, granted and denied enumerations by SID, as the group handler
 * does, but keeps users and adds last login and logout times formatted in the session locale.
 * GetGeneralInfo adds inherited groups and named-user status, which is read from the server for
 * system managers. SetGeneralInfo applies authentication first, then, under group-credential
 * licensing, registers, updates or unregisters the named user. It then applies groups and tags and
 * re-reads the trustee. The remaining members delegate to base-class helpers and LdapHelper.
 */
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Admin;
using Obnevio.WebAccess.Resources;
using LfPortable.Security.Principal;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Text.RegularExpressions;

namespace Obnevio.WebAccess.Common.Management
{
    using Trustee = Obnevio.RepositoryAccess.Trustee;
    using TrusteeType = Obnevio.RepositoryAccess.TrusteeType;
  internal class WindowsUserHandler : TrusteeHandlerWindowsBase
  {
    internal WindowsUserHandler(WARepository repConn)
      : base(repConn)
    {
    }

    public override WebTrustee[] GetList()
    {
      List<WebWindowsUser> webWindowsUserList = new List<WebWindowsUser>();
      List<TrusteeInfo> accounts;
      using (WindowsAccountReader windowsAccounts = Trustee.EnumAllWindowsAccounts(m_repo.Session, 0, -1))
        accounts = windowsAccounts.ToList<TrusteeInfo>();
      // A SID list kept in step with accounts and used only to spot duplicates while merging the
      // granted and denied readers.
      List<SecurityIdentifier> accountSids = accounts.Select<TrusteeInfo, SecurityIdentifier>(tr => tr.Sid).ToList<SecurityIdentifier>();
      List<SecurityIdentifier> grantedSids;
      // A granted account missing from the full enumeration is appended. Every granted SID is
      // recorded for the Trust check.
      using (WindowsAccountReader windowsAccounts = Trustee.EnumGrantedWindowsAccounts(m_repo.Session, 0, -1))
      {
        grantedSids = new List<SecurityIdentifier>();
        foreach (TrusteeInfo trusteeInfo in windowsAccounts)
        {
          if (!accountSids.Contains(trusteeInfo.Sid))
          {
            accounts.Add(trusteeInfo);
            accountSids.Add(trusteeInfo.Sid);
          }
          grantedSids.Add(trusteeInfo.Sid);
        }
      }
      List<SecurityIdentifier> deniedSids;
      // Denied accounts are merged the same way as granted ones, and every denied SID is recorded
      // for the Deny check.
      using (WindowsAccountReader windowsAccounts = Trustee.EnumDeniedWindowsAccounts(m_repo.Session, 0, -1))
      {
        deniedSids = new List<SecurityIdentifier>();
        foreach (TrusteeInfo trusteeInfo in windowsAccounts)
        {
          if (!accountSids.Contains(trusteeInfo.Sid))
          {
            accounts.Add(trusteeInfo);
            accountSids.Add(trusteeInfo.Sid);
          }
          deniedSids.Add(trusteeInfo.Sid);
        }
      }
      string directoryEntryName = string.Empty;
      // The object returned by m_repo.Server is disposed when this block exits, including through
      // the return inside it.
      using (this.m_repo.Server)
      {
        foreach (TrusteeInfo trusteeInfo in accounts)
        {
          // Skips the well-known Everyone SID, S-1-1-0.
          if (!(trusteeInfo.Sid.Value == "S-1-1-0"))
          {
            // A SID in both the granted and denied lists becomes Trust, and one in neither becomes
            // Inherit.
            WebAuthenticationType authType = !grantedSids.Contains(trusteeInfo.Sid) ? (!deniedSids.Contains(trusteeInfo.Sid) ? WebAuthenticationType.Inherit : WebAuthenticationType.Deny) : WebAuthenticationType.Trust;
            ActiveDirectoryListEntry directoryListEntry = ActiveDirectoryAccountCache.LookupAccount(trusteeInfo.Sid);
            string trusteeID;
            // Cache entries that are not users are skipped. On a cache miss, the repository
            // account type decides, and only WindowsUser is kept.
            if (directoryListEntry != null)
            {
              trusteeID = directoryListEntry.TrusteeID;
              if (!directoryListEntry.isUser)
                continue;
            }
            else
            {
              AccountReference accountRef = this.m_repo.GetAccountReference(trusteeInfo.Sid);
              trusteeID = accountRef.AccountName;
              if (accountRef.GetTrusteeType() != WebTrusteeType.WindowsUser)
                continue;
            }
            WebWindowsUser webWindowsUser1 = new WebWindowsUser()
            {
              Name = trusteeID,
              ID = trusteeInfo.Sid.Value,
              Type = WebTrusteeType.WindowsUser,
              AuthenticationType = authType
            };
            // DateTime.MinValue marks a user who never logged on. That shows the localized NEVER
            // text, while Ticks still carries the raw value, which is 0 for MinValue.
            WebDateTime webDateTime1 = new WebDateTime();
            DateTime dateTime = trusteeInfo.LastLogOn;
            webDateTime1.LocaleFormatedTicks = dateTime.Equals(DateTime.MinValue) ? StringTable.GetString("NEVER") : m_repo.SessionAdapter.GetSessionLocale().Format(trusteeInfo.LastLogOn, LocaleFormat.LocalTime);
            dateTime = trusteeInfo.LastLogOn;
            webDateTime1.Ticks = dateTime.Ticks;
            webWindowsUser1.LastLogin = webDateTime1;
            webWindowsUser1.ReadOnlyAccess = trusteeInfo.ReadOnlyAccess;
            // Logout uses the same MinValue rule as login.
            WebDateTime webDateTime2 = new WebDateTime();
            dateTime = trusteeInfo.LastLogOut;
            webDateTime2.LocaleFormatedTicks = dateTime.Equals(DateTime.MinValue) ? StringTable.GetString("NEVER") : m_repo.SessionAdapter.GetSessionLocale().Format(trusteeInfo.LastLogOut, LocaleFormat.LocalTime);
            dateTime = trusteeInfo.LastLogOut;
            webDateTime2.Ticks = dateTime.Ticks;
            webWindowsUser1.LastLogout = webDateTime2;
            webWindowsUser1.DirectoryEntryName = directoryEntryName;
            webWindowsUserList.Add(webWindowsUser1);
          }
        }
        return webWindowsUserList.ToArray();
      }
    }

    public override WebTypeTrustee[] GetTypeList()
    {
      List<WebTypeTrustee> webTypeTrusteeList = new List<WebTypeTrustee>();
      using (WindowsAccountReader windowsAccounts = Trustee.EnumAllWindowsAccounts(m_repo.Session, 0, -1))
      foreach (TrusteeInfo trusteeInfo in windowsAccounts)
      {
        AccountReference accountReference = this.m_repo.GetAccountReference(trusteeInfo.Sid);
        WebTrusteeType trusteeType = accountReference.GetTrusteeType();
        if (trusteeType == WebTrusteeType.WindowsUser)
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
      WebWindowsUser windowsUser = new WebWindowsUser()
      {
        Type = RAExtension.GetTrusteeType(trusteeId, m_repo),
        AuthenticationType = MetadataManagementHelper.GetWindowsAuthentication(trusteeId, account.TrusteeType, m_repo),
        ReadOnlyAccess = trusteeInfo.ReadOnlyAccess,
        AssignedGroups = linkedAccounts.Select<IAccountReference, string>(group => group.AccountName).ToArray<string>()
      };
      ITrustee lfGroup = MetadataManagementHelper.GetLFGroup(m_repo);
      windowsUser.Groups = lfGroup.GetList().Select<WebTrustee, string>(group => group.Name).ToArray<string>();
      // Inherited groups are the effective groups that the group member handler resolves for this
      // id, reduced to their names.
      windowsUser.InheritedGroups = TrusteeGroupMemberHandler.GetInheritedGroupList(id, m_repo).Select<TrusteeGroupMemberHandler.EffectiveGroupInfo, string>(group => group.Name).ToArray<string>();
      windowsUser.Tags = GetSecureTagsList();
      AssignedTagCollection tags = trusteeInfo.Tags;
      windowsUser.AssignedTags = tags.Select<AssignedTag, string>(tag => tag.TagName).ToArray<string>();
      windowsUser.Name = RAExtension.GetRealName(trusteeId, m_repo);
      windowsUser.ID = id;
      // The repository named-user status is cast directly to the web enum, so the numeric values
      // of the two enums must line up.
      windowsUser.NamedUserStatus = (WebNamedUserStatus)trusteeInfo.NamedUserStatus;
      // An LfdsUser whose status is ReadOnly or Restricted is forced to read-only access. The
      // check uses the status from the trustee info, before any server override below.
      if (windowsUser.Type == WebTrusteeType.LfdsUser && (windowsUser.NamedUserStatus == WebNamedUserStatus.ReadOnly || windowsUser.NamedUserStatus == WebNamedUserStatus.Restricted))
        windowsUser.ReadOnlyAccess = true;
      // For system managers, the status read from the server replaces the one taken from the
      // trustee info.
      if (m_repo.IsSystemManager)
      {
        using (Server server = this.m_repo.Server)
          windowsUser.NamedUserStatus = GetNamedUserStatusFromServer(server, windowsUser);
      }
      return windowsUser;
    }

    public override WebTrustee SetGeneralInfo(string id, WebTrustee info)
    {
      // info must be a WebWindowsUser. Any other type yields null here, and the property reads
      // below then throw NullReferenceException.
      WebWindowsUser windowsUser = info as WebWindowsUser;
      SecurityIdentifier trusteeID = new SecurityIdentifier(id);
      AccountReference accountReference = this.m_repo.GetAccountReference(trusteeID);
      // Authentication and read-only access are applied for every caller, before any licensing
      // work.
      SetWindowsAuthentication(id, windowsUser.AuthenticationType, windowsUser.ReadOnlyAccess);
      if (this.m_repo.IsSystemManager)
      {
        using (Server server = this.m_repo.Server)
        {
          // Named-user registration is touched only for system managers under GroupCredential
          // licensing, and only when the requested status differs from the one the server reports.
          if (server.LicenseRegime == LicenseRegime.GroupCredential)
          {
            NamedUserDatabase fromServerInstance = NamedUserDatabase.GetFromServerInstance(server);
            if (windowsUser.NamedUserStatus != this.GetNamedUserStatusFromServer(server, info))
            {
              NamedUser namedUser = fromServerInstance.GetNamedUser(trusteeID);
              // A registered user asking for None is unregistered, a registered user asking for
              // ReadWrite is updated, and an unregistered user asking for ReadWrite is registered.
              // Any other requested status, or None for an unregistered user, changes nothing.
              if (namedUser != null && windowsUser.NamedUserStatus == WebNamedUserStatus.None)
                fromServerInstance.UnregisterNamedUser(trusteeID);
              else if (namedUser != null && windowsUser.NamedUserStatus == WebNamedUserStatus.ReadWrite)
                fromServerInstance.UpdateNamedUser(accountReference.ToSecurityIdentifier(), Obnevio.RepositoryAccess.NamedUserStatus.ReadWrite);
              else if (namedUser == null && windowsUser.NamedUserStatus == WebNamedUserStatus.ReadWrite)
                fromServerInstance.RegisterNamedUser(accountReference.AccountName, accountReference.ToSecurityIdentifier(), Obnevio.RepositoryAccess.NamedUserStatus.ReadWrite);
            }
          }
        }
      }
      // Groups and tags are applied after the licensing step, then the stored state is re-read and
      // returned.
      SetTrusteeGroups(id, info);
      SetAssignedTag(id, info);
      return GetGeneralInfo(id);
    }

    public override string AddAccount(WebTrustee info) => AddWindowsAccount(info);

    public override void DeleteAccounts(string[] idList) => DeleteWindowsLdapAccount(idList);

    /// <summary>
    /// Each domain name is both key and value. ToDictionary throws ArgumentException if AllDomains
    /// repeats a name.
    /// </summary>
    public override Dictionary<string, string> GetDomains() => LdapHelper.AllDomains.ToDictionary<string, string, string>(domain => domain, domain => domain);

    /// <summary>
    /// Export delegates to the shared Windows-account XML builder, restricted to the WindowsUser
    /// trustee type.
    /// </summary>
    public override string BuildXMLString(string[] ids) => _BuildWindowsAccXMLString(ids, TrusteeType.WindowsUser, m_repo);

    public override void AddXMLItems(string strXml, ConflictResolution conflict) => AddWindowsAccXMLItems(strXml, TrusteeType.WindowsUser, conflict, true);

    private static readonly Regex EmailAccountRegex = new Regex("(?<account>[a-zA-Z0-9\\-\\._]+)@(?<domain>\\w+)(\\..+)?", RegexOptions.Compiled);
  }
}
