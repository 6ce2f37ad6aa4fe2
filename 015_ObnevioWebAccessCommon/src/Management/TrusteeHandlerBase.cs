/*
 * Carries out the trustee-management operations over one WARepository, mostly by handing each call
 * to a helper such as TrusteeRightHandler, TrusteeAttributeHandler, TrusteeAuditHandler, the
 * password-policy, lockout and tag handlers or TravelHelper. A new helper is built on every call,
 * and most helpers are given m_repo, so the repository passed to the constructor is the only state
 * shared between calls. Protected helpers give subclasses shared steps for saving a trustee:
 * syncing group membership, setting Windows logon access and the read-only flag, and inserting or
 * parsing the XML sections for rights, privileges, watermarks, attributes, audit and tags.
 * GetNamedUserStatusFromServer reports named-user status only when the server grants administrator
 * access.
 */
namespace Obnevio.WebAccess.Common.Management
{
    using Trustee = Obnevio.RepositoryAccess.Trustee;
    using TrusteeType = Obnevio.RepositoryAccess.TrusteeType;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Security.Principal;
    using System.Xml;

    using Obnevio.RepositoryAccess;
    using Obnevio.RepositoryAccess.Admin;

    /// <summary>
    /// Public members forward to per-concern handlers, and protected members are building blocks
    /// for subclasses that save trustees.
    /// </summary>
    public class TrusteeHandlerBase : ITrustee
    {
        /// <summary>
        /// The repository is stored without a check, so a null repo only fails later, when a method
        /// first dereferences m_repo.
        /// </summary>
        public TrusteeHandlerBase(WARepository repo)
        {
            this.m_repo = repo;
        }

        /// <summary>
        /// Get-only, so it is fixed at construction and shared by every handler this instance
        /// creates.
        /// </summary>
        public WARepository m_repo { get; }

        /// <summary>
        /// The SecurityIdentifier constructor parses the SID string form and throws
        /// ArgumentException when it is malformed, before the repository is queried.
        /// </summary>
        public string GetNameFromSid(string sid)
        {
            return m_repo.GetAccountReference(new SecurityIdentifier(sid)).AccountName;
        }

        public virtual WebTrustee[] GetList()
        {
            throw new NotImplementedException();
        }

        public virtual WebTypeTrustee[] GetTypeList()
        {
            throw new NotImplementedException();
        }

        public virtual WebTrustee GetGeneralInfo(string id)
        {
            throw new NotImplementedException();
        }

        public virtual WebTrustee SetGeneralInfo(string id, WebTrustee info)
        {
            throw new NotImplementedException();
        }

        public virtual string AddAccount(WebTrustee info)
        {
            throw new NotImplementedException();
        }

        public virtual void DeleteAccounts(string[] ids)
        {
            throw new NotImplementedException();
        }

        public virtual string SetAccountName(string id, string name)
        {
            throw new NotImplementedException();
        }

        public WebEffectiveRightsList GetEffectiveRights(string id)
        {
            // A fresh handler per call means no handler state carries over between requests; only
            // the repository is shared.
            TrusteeRightHandler rightHandler = new TrusteeRightHandler(this.m_repo);
            return rightHandler.GetEffectiveRights(id);
        }

        public void SetRightsInfo(string id, WebTrustee trustee)
        {
            TrusteeRightHandler rightHandler = new TrusteeRightHandler(this.m_repo);
            rightHandler.SetRightsInfo(id, trustee);
        }

        public WebAttributes[] GetAccountAttributesList(string id, bool showSysAttr)
        {
            // Each attribute method below builds its own TrusteeAttributeHandler, so adding and
            // then modifying an attribute uses two separate handler instances.
            TrusteeAttributeHandler attrHandler = new TrusteeAttributeHandler(this.m_repo);
            return attrHandler.GetAccountAttributesList(id, showSysAttr);
        }

        public void AddAccountAttributes(string id, WebAttributes attrInfo)
        {
            TrusteeAttributeHandler attrHandler = new TrusteeAttributeHandler(this.m_repo);
            attrHandler.AddAccountAttributes(id, attrInfo);
        }

        public void RemoveAccountAttributes(string id, WebAttributes[] attrList)
        {
            TrusteeAttributeHandler attrHandler = new TrusteeAttributeHandler(this.m_repo);
            attrHandler.RemoveAccountAttributes(id, attrList);
        }

        public void ModifyAccountAttributes(string id, WebAttributes attrInfo)
        {
            TrusteeAttributeHandler attrHandler = new TrusteeAttributeHandler(this.m_repo);
            attrHandler.ModifyAccountAttributes(id, attrInfo);
        }

        public string BuildAttributeXMLString(string sid, string[] ids)
        {
            // Uses the static helper with the repository passed in, so no handler instance is
            // created.
            return TrusteeAttributeHandler.BuildXMLString(sid, ids, this.m_repo);
        }

        public void AddAttributeXMLItems(string strXml, string id, AttrConflictReolution conflict)
        {
            TrusteeAttributeHandler.AddXMLItems(strXml, id, conflict, this.m_repo);
        }

        public AuditInfo GetAuditInfo(string id)
        {
            TrusteeAuditHandler auditHandler = new TrusteeAuditHandler(this.m_repo);
            return auditHandler.GetAuditInfo(id);
        }

        public void SetAuditInfo(string id, AuditInfo auditInfo)
        {
            TrusteeAuditHandler auditHandler = new TrusteeAuditHandler(this.m_repo);
            auditHandler.SetAuditInfo(id, auditInfo);
        }

        public virtual Dictionary<string, string> GetDomains()
        {
            throw new NotImplementedException();
        }

        public virtual string BuildXMLString(string[] ids)
        {
            throw new NotImplementedException();
        }

        public virtual void AddXMLItems(string strXml, ConflictResolution conflict)
        {
            throw new NotImplementedException();
        }

        public PasswordPolicyInfo GetPasswordPolicyInfo()
        {
            // The Set variant below returns whatever the handler returns for the saved policy.
            TrusteePasswordPolicyHandler ppHandler = new TrusteePasswordPolicyHandler(this.m_repo);
            return ppHandler.GetPasswordPolicyInfo();
        }

        public PasswordPolicyInfo SetPasswordPolicyInfo(PasswordPolicyInfo info)
        {
            TrusteePasswordPolicyHandler ppHandler = new TrusteePasswordPolicyHandler(this.m_repo);
            return ppHandler.SetPasswordPolicyInfo(info);
        }

        public AccountLockoutInfo GetAccountLockoutInfo()
        {
            TrusteeLockoutHandler lockoutHandler = new TrusteeLockoutHandler(this.m_repo);
            return lockoutHandler.GetAccountLockoutInfo();
        }

        public AccountLockoutInfo SetAccountLockoutInfo(AccountLockoutInfo info)
        {
            TrusteeLockoutHandler lockoutHandler = new TrusteeLockoutHandler(this.m_repo);
            return lockoutHandler.SetAccountLockoutInfo(info);
        }

        public WebAuthInheritList GetEffectiveAuthList(string id)
        {
            // Effective authentication inheritance comes from TravelHelper rather than from a
            // trustee handler.
            TravelHelper travelHelper = new TravelHelper(this.m_repo);
            return travelHelper.GetEffectiveAuthList(id);
        }

        public virtual GroupMembers GetGroupMembers(string id, string searchString, int count, bool extractAvailable)
        {
            throw new NotImplementedException();
        }

        public virtual GroupMembers GetAvailableGroupMembers(string id, string searchString, int count)
        {
            throw new NotImplementedException();
        }

        public virtual GroupMembers SetGroupMembers(string id, WebTypeTrustee[] memberList, int count)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Protected helpers from here on are shared steps for subclasses that implement the
        /// trustee operations.
        /// </summary>
        protected WebSecueTag[] GetSecureTagsList()
        {
            TrusteeTagHandler tagHandler = new TrusteeTagHandler(this.m_repo);
            return tagHandler.GetSecureTagsList();
        }

#pragma warning disable CA1062 // Validate arguments of public methods
        protected void SetAssignedTag(string id, WebTrustee info)
        {
            TrusteeTagHandler tagHandler = new TrusteeTagHandler(this.m_repo);
            tagHandler.SetAssignedTag(id, info);
        }

        protected void SetAssignedWatermark(string id, WebTrustee info)
        {
            TrusteeWatermarkHandler watermarkHandler = new TrusteeWatermarkHandler(this.m_repo);
            watermarkHandler.SetWatermarksInfo(id, info);
        }

        /// <summary>
        /// Makes the trustee's group set equal info.AssignedGroups in two passes, removals first
        /// and then additions; with current {A, B} and assigned {B, C}, A is removed, C is added
        /// and B is untouched. Each changed group is saved on its own, so an exception partway
        /// through keeps the groups already saved.
        /// </summary>
        protected void SetTrusteeGroups(string id, WebTrustee info)
        {
            // id must be a SID string; a malformed one throws here, before any group is read or
            // changed.
            SecurityIdentifier sid = new SecurityIdentifier(id);
            AccountReference trustee = this.m_repo.GetAccountReference(sid);

            string[] curGroups = new string[] { };
            // Users list their groups directly, while other trustee types belong to groups through
            // linked accounts, so the current set is read in two different ways.
            if (trustee.TrusteeType == Obnevio.RepositoryAccess.TrusteeType.User)
            {
                Obnevio.RepositoryAccess.UserInfo userInfo = (Obnevio.RepositoryAccess.UserInfo)Obnevio.RepositoryAccess.Account.GetInfo(sid, this.m_repo.Session);
                curGroups = userInfo.Groups;
            }
            else
            {
                // Only the account names of the linked groups are kept, so they can be compared
                // with the names in AssignedGroups.
                curGroups = Obnevio.RepositoryAccess.Trustee.GetLinkedAccounts(trustee, this.m_repo.Session).Select(group => group.AccountName).ToArray();
            }

            // delete extra groups
            foreach (string group in curGroups)
            {
                if (!info.AssignedGroups.Contains(group))
                {
                    // The as cast yields null when the named account is not a GroupInfo, and the
                    // member call that follows would then throw NullReferenceException.
                    GroupInfo remGroup = Obnevio.RepositoryAccess.Account.GetInfo(group, this.m_repo.Session) as GroupInfo;
                    if (trustee.TrusteeType == Obnevio.RepositoryAccess.TrusteeType.User)
                    {
                        // Users are removed by account name, while other trustees are unlinked by
                        // SID.
                        remGroup.RemoveMember(trustee.AccountName);
                    }
                    else
                    {
                        remGroup.UnlinkWindowsAccount(sid);
                    }

                    remGroup.Save();
                }
            }

            // add new groups
            foreach (string group in info.AssignedGroups)
            {
                // Enumerable.Contains on a string array uses ordinal, case-sensitive equality, so
                // names that differ only in case count as different groups.
                if (!curGroups.Contains(group))
                {
                    GroupInfo newGroup = Obnevio.RepositoryAccess.Account.GetInfo(group, this.m_repo.Session) as GroupInfo;
                    if (trustee.TrusteeType == Obnevio.RepositoryAccess.TrusteeType.User)
                    {
                        // Adding takes the whole AccountReference, whereas the removal pass above
                        // passes only the account name.
                        newGroup.AddMember(trustee);
                    }
                    else
                    {
                        newGroup.LinkWindowsAccount(sid);
                    }

                    newGroup.Save();
                }
            }
        }
#pragma warning restore CA1062 // Validate arguments of public methods

        /// <summary>
        /// Trust, Deny and Inherit map to granting, denying and revoking logon access; any other
        /// value leaves logon access as it is. The read-only flag is saved in every case, after the
        /// logon step.
        /// </summary>
        protected void SetWindowsAuthentication(string id, WebAuthenticationType info, bool readOnlyAccess)
        {
            SecurityIdentifier sid = new SecurityIdentifier(id);

            if (info == WebAuthenticationType.Trust)
            {
                Repository.GrantLogOnAccess(sid, m_repo.Session);
            }
            else if (info == WebAuthenticationType.Deny)
            {
                Repository.DenyLogOnAccess(sid, m_repo.Session);
            }
            else if (info == WebAuthenticationType.Inherit)
            {
                Repository.RevokeLogOnAccess(sid, m_repo.Session);
            }

            TrusteeInfo trustee = Obnevio.RepositoryAccess.Trustee.GetInfo(sid, this.m_repo.Session);
            trustee.ReadOnlyAccess = readOnlyAccess;
            trustee.Save();
        }

        protected void InsertFeaturerightsXml(XmlDocument xmldoc, ref XmlElement ele, TrusteeInfo trusteeinfo)
        {
            // These XML helpers forward to static handler methods; the ref element is passed
            // through, so the handler may replace it for the caller.
            TrusteeRightHandler.InsertFeaturerightsXml(xmldoc, ref ele, trusteeinfo);
        }

        protected void ParseFeaturerightsXml(XmlElement node, XmlNamespaceManager nsMgr, TrusteeInfo trusteeinfo)
        {
            TrusteeRightHandler.ParseFeaturerightsXml(node, nsMgr, trusteeinfo);
        }

        protected void InsertPrivilegesXml(XmlDocument xmldoc, ref XmlElement ele, TrusteeInfo trusteeinfo)
        {
            TrusteeRightHandler.InsertPrivilegesXml(xmldoc, ref ele, trusteeinfo);
        }

        protected void ParsePrivilegesXml(XmlElement node, XmlNamespaceManager nsMgr, TrusteeInfo trusteeinfo)
        {
            TrusteeRightHandler.ParsePrivilegesXml(node, nsMgr, trusteeinfo);
        }

        protected void InsertWaterMarkXml(Server server, XmlDocument xmldoc, XmlElement ele, WARepository repo, TrusteeInfo trusteeinfo)
        {
            // Uses the repo argument rather than m_repo, while ParseWaterMarkXml below uses
            // m_repo.
            TrusteeWatermarkHandler.InsertXml(xmldoc, ele, repo, trusteeinfo, server);
        }

        protected void ParseWaterMarkXml(Server server, XmlElement node, XmlNamespaceManager nsMgr, TrusteeInfo trusteeinfo)
        {
            TrusteeWatermarkHandler.ParseXml(node, nsMgr, trusteeinfo, server, this.m_repo);
        }

        protected void InsertAttributeXml(XmlDocument xmldoc, XmlElement ele, WARepository repo, TrusteeInfo trusteeinfo)
        {
            TrusteeAttributeHandler.InsertXml(xmldoc, ref ele, repo, trusteeinfo);
        }

        protected void ParseAttributeXml(XmlElement node, XmlNamespaceManager nsMgr, TrusteeInfo trusteeinfo)
        {
            TrusteeAttributeHandler.ParseXml(node, nsMgr, trusteeinfo, this.m_repo);
        }

        protected void InsertAuditXml(Server server, XmlDocument xmldoc, ref XmlElement ele, WARepository repo, TrusteeInfo trusteeinfo)
        {
            TrusteeAuditHandler.InsertXml(xmldoc, ref ele, repo, trusteeinfo, server);
        }

        protected void ParseAuditXml(Server server, XmlElement node, XmlNamespaceManager nsMgr, TrusteeInfo trusteeinfo)
        {
            TrusteeAuditHandler.ParseXml(node, nsMgr, trusteeinfo, server, this.m_repo);
        }

        protected void InsertTagsXml(XmlDocument xmldoc, ref XmlElement repos, ref XmlElement ele, ref List<AssignedTag> _tagList, WARepository repo, TrusteeInfo trusteeinfo)
        {
            // All three ref arguments pass through, so the caller sees any element or tag list the
            // handler builds or replaces.
            TrusteeTagHandler.InsertXml(xmldoc, ref repos, ref ele, ref _tagList, repo, trusteeinfo);
        }

        protected void ParseTagsXml(System.Xml.XmlElement node, System.Xml.XmlNamespaceManager nsMgr, TrusteeInfo trusteeinfo)
        {
            TrusteeTagHandler.parseXml(node, nsMgr, trusteeinfo, this.m_repo);
        }

        /// <summary>
        /// Imports tag nodes through TagHandler with the given conflict mode; a null list throws at
        /// the Count check.
        /// </summary>
        protected void AddTagsXmlItems(XmlNodeList tagsNodes, ConflictResolution conflict)
        {
            // An empty list returns before any handler is created.
            if (tagsNodes.Count == 0)
            {
                return;
            }

            // Build the conflicts list
            Dictionary<string, object> conflictsList = new Dictionary<string, object>();

            // Get the SecureTags handler
            TagHandler tagHandler = new TagHandler(this.m_repo);

            // Call the add xml items method to add the tags
            tagHandler.AddXMLItems(tagsNodes, conflict, conflictsList, true);
        }

        /// <summary>
        /// Returns None without administrator access on the server, Group for group-like trustees,
        /// and otherwise the status stored for the trustee's SID.
        /// </summary>
        protected WebNamedUserStatus GetNamedUserStatusFromServer(Server server, WebTrustee trustee)
        {
            if (server.CheckHasAdministratorAccess())
            {
                // An LDAP trustee not marked as an LDAP user, or a Windows trustee typed as
                // WindowsGroup, counts as a group, so no named-user lookup is made.
                if ((trustee is WebLdapUser && !((WebLdapUser)trustee).IsLdapUser)
                    || (trustee is WebWindowsUser && trustee.Type == WebTrusteeType.WindowsGroup))
                {
                    return WebNamedUserStatus.Group;
                }

                // trustee.ID must be a SID string here; a malformed one throws from the
                // SecurityIdentifier constructor.
                Obnevio.RepositoryAccess.Admin.NamedUser namedUser = Obnevio.RepositoryAccess.Admin.NamedUserDatabase.GetFromServerInstance(
                    server).GetNamedUser(new SecurityIdentifier(trustee.ID));
                if (namedUser == null)
                {
                    return WebNamedUserStatus.None;
                }

                // The cast keeps the numeric value, so the two status enums must stay aligned
                // value for value.
                return (WebNamedUserStatus)namedUser.Status;
            }

            return WebNamedUserStatus.None;
        }
    }
}
