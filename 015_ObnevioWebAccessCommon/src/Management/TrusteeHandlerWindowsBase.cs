/*
 * Creates, deletes, exports and imports Windows, LDAP and LFDS trustee accounts in the repository,
 * and reports which members of a Windows or LDAP group hold named-user licences. The add methods
 * check that the account is not already secured, register it, set read-only and log-on access,
 * save, then move its group links to the requested groups. Export writes each account's settings
 * into a namespaced XML document, and import reads the same element names back using a conflict
 * rule. GetNamedUserListForWindowsLDAP loads the named-user database into a field that
 * hasNamedUser then reads, so those two must be called in that order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace Obnevio.WebAccess.Common.Management
{
    using Trustee = Obnevio.RepositoryAccess.Trustee;
    using TrusteeType = Obnevio.RepositoryAccess.TrusteeType;
    public class TrusteeHandlerWindowsBase : TrusteeHandlerBase
    {
        /// <summary>
        /// Regex of Email-Account Convention for Windows Accounts.
        /// </summary>
        private static readonly Regex EmailAccountRegex = new Regex(@"(?<account>[a-zA-Z0-9\-\._]+)@(?<domain>\w+)(\..+)?", RegexOptions.Compiled);
        /// <summary>
        /// Loaded by GetNamedUserListForWindowsLDAP and read by hasNamedUser; it stays null until
        /// that method has run as a system manager.
        /// </summary>
        private Obnevio.RepositoryAccess.Admin.NamedUserDatabase m_NamedUserDatabase;
        private HashSet<System.Security.Principal.SecurityIdentifier> m_findedList;

        public TrusteeHandlerWindowsBase(WARepository repo) : base(repo) {}

        /// <summary>
        /// Registers a Windows or LDAP account by name and returns its SID string. It fails if the
        /// trustee is already secured, and it updates named-user status as its last step.
        /// </summary>
        protected string AddWindowsLdapAccount(WebWindowsUser info)
        {
            var accountReference = m_repo.GetAccountReference(info.Name);
            Obnevio.RepositoryAccess.TrusteeInfo trusteeInfo = new Obnevio.RepositoryAccess.TrusteeInfo();

            trusteeInfo = Obnevio.RepositoryAccess.Trustee.GetInfo(accountReference, m_repo.Session);
            if (trusteeInfo.IsSecured)
                throw new Exception(Resources.StringTable.GetString("MANAGEMENT_ACCOUNT_ALREADY_EXIST"));

            // Writing the freshly read, unsecured info back is what registers the trustee; the
            // second read then returns the stored record with its SID.
            Obnevio.RepositoryAccess.Trustee.SetInfo(accountReference, trusteeInfo, m_repo.Session);
            trusteeInfo = Obnevio.RepositoryAccess.Trustee.GetInfo(accountReference, m_repo.Session);
            trusteeInfo.ReadOnlyAccess = info.ReadOnlyAccess;

            // Trust grants log-on and Deny denies it; any other authentication type leaves log-on
            // access unchanged here.
            if (info.AuthenticationType == WebAuthenticationType.Trust)
                Obnevio.RepositoryAccess.Repository.GrantLogOnAccess(trusteeInfo.Sid, m_repo.Session); ;

            if (info.AuthenticationType == WebAuthenticationType.Deny)
                Obnevio.RepositoryAccess.Repository.DenyLogOnAccess(trusteeInfo.Sid, m_repo.Session);

            // Save persists the read-only flag set above; the log-on grant or deny is a separate
            // repository call made before it.
            trusteeInfo.Save();

            //Need to remove the linked groups first, in the LinkWindowsAccount 
            //the invalid group will be removed.
            foreach (Obnevio.RepositoryAccess.AccountReference reference in trusteeInfo.LinkedAccounts)
            {
                Obnevio.RepositoryAccess.AccountInfo accountInfo = Obnevio.RepositoryAccess.Account.GetInfo(reference.AccountName, m_repo.Session);
                if (reference.TrusteeType == Obnevio.RepositoryAccess.TrusteeType.Group)
                {
                    accountInfo.UnlinkWindowsAccount(trusteeInfo.Sid);
                    accountInfo.Save();
                }
            }

            // Each assigned group name is loaded and cast to GroupInfo, then the account is linked
            // and the group is saved one group at a time.
            foreach (Obnevio.RepositoryAccess.GroupInfo gi in info.AssignedGroups.Select(l => Obnevio.RepositoryAccess.Account.GetInfo(l, m_repo.Session) as Obnevio.RepositoryAccess.GroupInfo))
            {
                gi.LinkWindowsAccount(trusteeInfo.Sid);
                gi.Save();
            }

            SetNamedUserStatus(info);

            return trusteeInfo.Sid.Value;
        }

        protected string AddWindowsAccount(WebTrustee info)
        {
            WebWindowsUser windowsAccInfo = info as WebWindowsUser;
            try
            {
                var m = m_repo.GetAccountReference(windowsAccInfo.Name);
                if (m.TrusteeType == RepositoryAccess.TrusteeType.WindowsUser &&
                    info.Name.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries).Count() != 2)
                {
                    // This plain Exception is not caught by the catch below, because that catch
                    // handles only repository exceptions.
                    throw new Exception(string.Format(Resources.StringTable.GetString("MANAGEMENT_WINDOWS_ACCOUNT_INVALID"), info.Name));
                }
            }
            catch (RepositoryAccess.ObnevioRepositoryException lrex)
            {
                // Only an invalid-name error on a name matching the address pattern is retried;
                // every other repository error is rethrown unchanged.
                if (lrex.ErrorCode == (int)LfErrorEnum.LFCR_E_INVALID_NAME && EmailAccountRegex.IsMatch(info.Name))
                {
                    try
                    {
                        GroupCollection gc = EmailAccountRegex.Match(info.Name).Groups;
                        windowsAccInfo.Name = string.Format("{0}\\{1}", gc["domain"].Value, gc["account"].Value);
                        m_repo.GetAccountReference(windowsAccInfo.Name);
                    }
                    catch
                    {
                        // If the rewritten name also fails, the original error code is rethrown
                        // with the first exception as inner exception, so the caller sees the
                        // initial invalid-name failure.
                        throw new RepositoryAccess.ObnevioRepositoryException(lrex.ErrorCode, lrex);
                    }
                }
                else
                {
                    throw;
                }
            }

            return AddWindowsLdapAccount(windowsAccInfo);
        }

        /// <summary>
        /// Adds an LFDS account by name using the same steps as AddWindowsLdapAccount, except that
        /// it works by account name and does not update named-user status.
        /// </summary>
        protected string AddLfdsAccount(WebTrustee info)
        {
            WebWindowsUser windowsAccInfo = info as WebWindowsUser;
            // Appends the suffix when it is missing, so "user1" becomes "user1@lfds"; the
            // comparison ignores case, so "user1@LFDS" is left as it is.
            if (!windowsAccInfo.Name.EndsWith("@lfds", StringComparison.OrdinalIgnoreCase))
            {
                windowsAccInfo.Name = windowsAccInfo.Name + "@lfds";
            }

            Obnevio.RepositoryAccess.TrusteeInfo trusteeInfo = Obnevio.RepositoryAccess.Trustee.GetInfo(windowsAccInfo.Name, m_repo.Session);
            if (trusteeInfo.IsSecured)
                throw new Exception(Resources.StringTable.GetString("MANAGEMENT_ACCOUNT_ALREADY_EXIST"));

            Obnevio.RepositoryAccess.Trustee.SetInfo(windowsAccInfo.Name, trusteeInfo, m_repo.Session);
            trusteeInfo = Obnevio.RepositoryAccess.Trustee.GetInfo(windowsAccInfo.Name, m_repo.Session);
            trusteeInfo.ReadOnlyAccess = windowsAccInfo.ReadOnlyAccess;

            if (info.AuthenticationType == WebAuthenticationType.Trust)
                Obnevio.RepositoryAccess.Repository.GrantLogOnAccess(trusteeInfo.Sid, m_repo.Session);

            if (info.AuthenticationType == WebAuthenticationType.Deny)
                Obnevio.RepositoryAccess.Repository.DenyLogOnAccess(trusteeInfo.Sid, m_repo.Session);

            trusteeInfo.Save();

            //Need to remove the linked groups first, in the LinkWindowsAccount 
            //the invalid group will be removed.
            foreach (Obnevio.RepositoryAccess.AccountReference reference in trusteeInfo.LinkedAccounts)
            {
                Obnevio.RepositoryAccess.AccountInfo accountInfo = Obnevio.RepositoryAccess.Account.GetInfo(reference.AccountName, m_repo.Session);
                if (reference.TrusteeType == Obnevio.RepositoryAccess.TrusteeType.Group)
                {
                    accountInfo.UnlinkWindowsAccount(trusteeInfo.Sid);
                    accountInfo.Save();
                }
            }

            foreach (Obnevio.RepositoryAccess.GroupInfo gi in windowsAccInfo.AssignedGroups.Select(l => Obnevio.RepositoryAccess.Account.GetInfo(l, m_repo.Session) as Obnevio.RepositoryAccess.GroupInfo))
            {
                gi.LinkWindowsAccount(trusteeInfo.Sid);
                gi.Save();
            }
            return trusteeInfo.Sid.Value;
        }

        /// <summary>
        /// Applies the requested named-user status, but only under the named-user licence regime
        /// and only for a system manager; otherwise it returns silently. Groups are skipped. An
        /// existing entry with status None is unregistered, an existing entry with ReadWrite is
        /// updated, and a missing entry with ReadWrite is registered. Any other combination changes
        /// nothing.
        /// </summary>
        public void SetNamedUserStatus(WebWindowsUser info)
        {
            if (m_repo.Server.LicenseRegime != RepositoryAccess.LicenseRegime.NamedUser)
                return;

            if (m_repo.IsSystemManager)
            {
                using (RepositoryAccess.Server svr = m_repo.Server)
                {
                    Obnevio.RepositoryAccess.Admin.NamedUserDatabase nud = Obnevio.RepositoryAccess.Admin.NamedUserDatabase.GetFromServerInstance(svr);
                    var m = m_repo.GetAccountReference(info.Name);
                    Obnevio.RepositoryAccess.TrusteeInfo ti = Obnevio.RepositoryAccess.Trustee.GetInfo(m, m_repo.Session);
                    if (m.IsGroup())
                        return;
                    Obnevio.RepositoryAccess.Admin.NamedUser nu = nud.GetNamedUser(ti.Sid);

                    if (nu != null && info.NamedUserStatus == WebNamedUserStatus.None)
                        nud.UnregisterNamedUser(ti.Sid);
                    else if (nu != null && info.NamedUserStatus == WebNamedUserStatus.ReadWrite)
                        nud.UpdateNamedUser(m.ToSecurityIdentifier(), RepositoryAccess.NamedUserStatus.ReadWrite);
                    else if (nu == null && info.NamedUserStatus == WebNamedUserStatus.ReadWrite)
                        nud.RegisterNamedUser(m.AccountName, m.ToSecurityIdentifier(), RepositoryAccess.NamedUserStatus.ReadWrite);
                }
            }
        }

        protected void DeleteWindowsLdapAccount(string[] idList)
        {
            // The self check uses an exact string match against the signed-in user's SID and runs
            // before the loop, so a list that includes the caller removes no accounts at all.
            if (idList.Contains(m_repo.SessionAdapter.UserIdentity.Value))
            {
                throw new Exception(Resources.StringTable.GetString("MANAGEMENT_CANNOT_REMOVE_SELF"));
            }
            foreach (string id in idList)
            {
                var sid = new System.Security.Principal.SecurityIdentifier(id);
                // Log-on access is revoked before security is deleted, account by account; a
                // failure part way leaves the earlier accounts already removed.
                Obnevio.RepositoryAccess.Repository.RevokeLogOnAccess(new List<RepositoryAccess.AccountReference> { m_repo.GetAccountReference(sid) }, m_repo.Session);
                Obnevio.RepositoryAccess.Trustee.DeleteSecurity(sid, m_repo.Session);
            }
        }

        /// <summary>
        /// Parses the XML and imports accounts of the given type under the conflict rule; when
        /// needTag is set, tag definitions are imported first.
        /// </summary>
        protected void AddWindowsAccXMLItems(string xmlString, Obnevio.RepositoryAccess.TrusteeType type, ConflictResolution conflict, bool needTag)
        {
            XmlDocument doc = new XmlDocument();
            // With the resolver set to null, external DTDs and entities referenced by the input
            // are not fetched.
            doc.XmlResolver = null;
            MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(xmlString));
            memoryStream.Flush();
            memoryStream.Position = 0;
            doc.Load(memoryStream);
            XmlNamespaceManager nsMgr = new XmlNamespaceManager(doc.NameTable);
            // The prefix maps to the namespace that _BuildAccountXmlString declares, so documents
            // it exports can be read back here.
            nsMgr.AddNamespace("ns", "http://obnevio.com/namespaces/cr/");
            if (needTag)
            {
                XmlNodeList nodeList = doc.DocumentElement.SelectNodes("child::ns:tags/ns:tag", nsMgr);
                try
                {
                    // Tags are created only when missing, and any tag failure is swallowed so the
                    // account import still runs.
                    this.AddTagsXmlItems(nodeList, ConflictResolution.NotExistCreate);
                }
                catch { }
            }

            AddAccountFromXmlString(conflict, doc, nsMgr, type);
        }

        /// <summary>
        /// Imports each account element of the given type's definition list. An element with an
        /// empty name attribute is skipped. Otherwise the conflict rule decides whether it is
        /// created, updated or ignored.
        /// </summary>
        private void AddAccountFromXmlString(ConflictResolution conflict, XmlDocument xmldoc, XmlNamespaceManager nsMgr, RepositoryAccess.TrusteeType type)
        {
            Obnevio.RepositoryAccess.TrusteeInfo trusteeInfo = null;
            XmlNodeList nodeList;
            if (type == RepositoryAccess.TrusteeType.LfdsUser)
            {
                nodeList = xmldoc.DocumentElement.SelectNodes("//ns:lfdsaccountdefs/ns:lfdsaccount", nsMgr);
            }
            else if (type == RepositoryAccess.TrusteeType.LdapUser)
            {
                nodeList = xmldoc.DocumentElement.SelectNodes("//ns:ldapaccountdefs/ns:ldapaccount", nsMgr);
            }
            else
            {
                nodeList = xmldoc.DocumentElement.SelectNodes("//ns:windowsaccountdefs/ns:windowsaccount", nsMgr);
            }

            bool trusteeExist = false;
            bool needCreation = false;
            string strAccName = "";
            using (Obnevio.RepositoryAccess.Server svr = m_repo.Server)
            {
                foreach (XmlElement trusteeXmlEle in nodeList)
                {
                    trusteeExist = false;
                    needCreation = false;
                    strAccName = trusteeXmlEle.GetAttribute("name");
                    if (!string.IsNullOrEmpty(strAccName))
                    {
                        if (type == Obnevio.RepositoryAccess.TrusteeType.LfdsUser && !strAccName.EndsWith("@lfds", StringComparison.OrdinalIgnoreCase))
                        {
                            strAccName = strAccName + "@lfds";
                        }
                        // An account counts as existing when its trustee record is secured; the
                        // LFDS suffix is added beforehand so the lookup uses the stored name.
                        trusteeExist = Obnevio.RepositoryAccess.Trustee.GetInfo(strAccName, m_repo.Session).IsSecured;

                        // The entry is processed when it is missing under NotExistCreate or
                        // UpdateCreate, when the rule is AlwaysCreate, or when it exists under
                        // Update or UpdateCreate; a missing account under Update, or an existing
                        // one under NotExistCreate, is ignored.
                        if (!trusteeExist && (conflict == ConflictResolution.NotExistCreate || conflict == ConflictResolution.UpdateCreate)
                            || (ConflictResolution.AlwaysCreate == conflict)
                            || ((ConflictResolution.UpdateCreate == conflict || ConflictResolution.Update == conflict) && trusteeExist))
                        {
                            // AlwaysCreate always asks for creation; otherwise an existing account
                            // is only updated, and a missing one is created under UpdateCreate or
                            // NotExistCreate.
                            needCreation =
                                ConflictResolution.AlwaysCreate == conflict ? true :
                                    trusteeExist ? false :
                                    ConflictResolution.UpdateCreate == conflict || ConflictResolution.NotExistCreate == conflict;

                            if (needCreation && trusteeExist)
                            {
                                // AlwaysCreate on an existing account throws and stops the whole
                                // loop, leaving earlier elements already applied.
                                throw new Exception(Resources.StringTable.GetString("MANAGEMENT_OBJECT_ALREADY_EXISTS"));
                            }

                            trusteeInfo = null;
                            if (needCreation)
                            {
                                trusteeInfo = new RepositoryAccess.TrusteeInfo();
                                Obnevio.RepositoryAccess.Trustee.SetInfo(m_repo.GetAccountReference(strAccName), trusteeInfo, m_repo.Session);
                            }

                            trusteeInfo = Obnevio.RepositoryAccess.Trustee.GetInfo(strAccName, m_repo.Session);
                            // The name variable is reused for the attribute values from here on; a
                            // missing attribute reads as an empty string.
                            strAccName = trusteeXmlEle.GetAttribute("access");
                            // "trust" grants and "deny" denies log-on access, ignoring case; any
                            // other value, including a missing attribute, revokes it.
                            if (strAccName.ToLower() == "trust")
                            {
                                Obnevio.RepositoryAccess.Repository.GrantLogOnAccess(trusteeInfo.Sid, m_repo.Session);
                            }
                            else if (strAccName.ToLower() == "deny")
                            {
                                Obnevio.RepositoryAccess.Repository.DenyLogOnAccess(trusteeInfo.Sid, m_repo.Session);
                            }
                            else
                            {
                                Obnevio.RepositoryAccess.Repository.RevokeLogOnAccess(trusteeInfo.Sid, m_repo.Session);
                            }

                            strAccName = trusteeXmlEle.GetAttribute("is_readonly");
                            // A missing is_readonly attribute leaves the flag as stored; "1" sets
                            // it, and any other value clears it.
                            if (strAccName != "")
                                trusteeInfo.ReadOnlyAccess = string.Equals(strAccName, "1");

                            this.ParseFeaturerightsXml(trusteeXmlEle, nsMgr, trusteeInfo);
                            this.ParsePrivilegesXml(trusteeXmlEle, nsMgr, trusteeInfo);
                            this.ParseAttributeXml(trusteeXmlEle, nsMgr, trusteeInfo);
                            this.ParseTagsXml(trusteeXmlEle, nsMgr, trusteeInfo);
                            this.ParseAuditXml(svr, trusteeXmlEle, nsMgr, trusteeInfo);
                            this.ParseWaterMarkXml(svr, trusteeXmlEle, nsMgr, trusteeInfo);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Exports the given trustees into an XML string: a root repository element, one definition
        /// element, and one account element per ID, each holding its settings and the sections
        /// added by the Insert helpers.
        /// </summary>
        protected string _BuildAccountXmlString(IEnumerable<string> ids, string accountDef, string accountType, WARepository repo)
        {
            using (Obnevio.RepositoryAccess.Server svr = m_repo.Server)
            {
                XmlDocument xmlDoc = new XmlDocument();
                XmlNode xmlNode = xmlDoc.CreateNode(XmlNodeType.XmlDeclaration, "", "");
                xmlDoc.AppendChild(xmlNode);
                // The application version written to the "app" attributes is the file version of
                // the executing assembly.
                string appVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;

                XmlElement repository = xmlDoc.CreateElement("repository");
                // Setting xmlns as a plain attribute makes the serialized text declare the default
                // namespace, so a reparse puts the elements into the namespace that
                // AddWindowsAccXMLItems maps to its prefix.
                repository.SetAttribute("xmlns", "http://obnevio.com/namespaces/cr/");
                repository.SetAttribute("version", "1.1");
                repository.SetAttribute("app", appVersion);
                xmlDoc.AppendChild(repository);

                XmlElement accountDefinition = xmlDoc.CreateElement(accountDef);
                accountDefinition.SetAttribute("xmlns", "http://obnevio.com/namespaces/cr/");
                accountDefinition.SetAttribute("version", "1.1");
                accountDefinition.SetAttribute("app", appVersion);
                repository.AppendChild(accountDefinition);
                int count = 1;
                // A single tag list is shared across every account in the loop and is passed by
                // reference, together with the root element, to the tag helper.
                List<Obnevio.RepositoryAccess.AssignedTag> tagList = new List<Obnevio.RepositoryAccess.AssignedTag>();
                foreach (string id in ids)
                {
                    LfPortable.Security.Principal.LFSecurityIdentifier fullsid = new LfPortable.Security.Principal.LFSecurityIdentifier(id);
                    Obnevio.RepositoryAccess.TrusteeInfo trusteeInfo =  Obnevio.RepositoryAccess.Trustee.GetInfo(fullsid, repo.Session);
                    XmlElement accountEle = xmlDoc.CreateElement(accountType);
                    // The id attribute is a running position starting at 1, for example 1, 2, 3
                    // for three accounts, and not the repository identifier, which goes into sid.
                    accountEle.SetAttribute("id", (count++).ToString());
                    accountEle.SetAttribute("sid", fullsid.Value);
                    accountEle.SetAttribute("name", m_repo.GetAccountReference(trusteeInfo.Sid).AccountName);
                    accountEle.SetAttribute("is_readonly", trusteeInfo.ReadOnlyAccess ? "1" : "0");
                    accountEle.SetAttribute("access", MetadataManagementHelper.GetWindowsAuthentication(fullsid, trusteeInfo.TrusteeType, repo).ToString());
                    accountDefinition.AppendChild(accountEle);
                    InsertFeaturerightsXml(xmlDoc, ref accountEle, trusteeInfo);
                    InsertPrivilegesXml(xmlDoc, ref accountEle, trusteeInfo);
                    InsertAttributeXml(xmlDoc, accountEle, repo, trusteeInfo);
                    InsertTagsXml(xmlDoc, ref repository, ref accountEle, ref tagList, repo, trusteeInfo);
                    InsertAuditXml(svr, xmlDoc, ref accountEle, repo, trusteeInfo);
                    InsertWaterMarkXml(svr, xmlDoc, accountEle, repo, trusteeInfo);
                }

                return xmlDoc.OuterXml;
            }
        }

        /// <summary>
        /// Picks the element names for the trustee type: LFDS and LDAP have their own names, and
        /// every other type uses the Windows names, matching the lists that AddAccountFromXmlString
        /// selects.
        /// </summary>
        protected string _BuildWindowsAccXMLString(string[] ids, Obnevio.RepositoryAccess.TrusteeType type, WARepository repo)
        {
            string accountDef = "windowsaccountdefs";
            string accountType = "windowsaccount";
            if (type == RepositoryAccess.TrusteeType.LfdsUser)
            {
                accountDef = "lfdsaccountdefs";
                accountType = "lfdsaccount";
            }
            else if (type == RepositoryAccess.TrusteeType.LdapUser)
            {
                accountDef = "ldapaccountdefs";
                accountType = "ldapaccount";
            }
            return _BuildAccountXmlString(ids, accountDef, accountType, repo);
        }

        /// <summary>
        /// Returns a Windows or LDAP group's members, with AvailableList holding every member and
        /// MemberList only those registered as named users. It returns null for a caller who is not
        /// a system manager. For any other trustee type both lists are empty.
        /// </summary>
        public GroupMembers GetNamedUserListForWindowsLDAP(string id)
        {
            List<WebTypeTrustee> memberList = new List<WebTypeTrustee>();
            System.Security.Principal.SecurityIdentifier securityId = new System.Security.Principal.SecurityIdentifier(id);
            var m = m_repo.GetAccountReference(securityId);
            if (m_repo.IsSystemManager)
            {
                using (RepositoryAccess.Server svr = m_repo.Server)
                {
                    // Stores the database in the field so that hasNamedUser, called in the loop
                    // below, can use it.
                    m_NamedUserDatabase = Obnevio.RepositoryAccess.Admin.NamedUserDatabase.GetFromServerInstance(svr);
                    m_findedList = new HashSet<System.Security.Principal.SecurityIdentifier>();
                    if (m.TrusteeType == RepositoryAccess.TrusteeType.WindowsUser)
                    {
                        // The arguments ask for all members: an empty filter and -1 as the limit.
                        memberList = MetadataManagementHelper.GetWindowsGroup(m_repo).GetGroupMembers(id, string.Empty, -1, false).AvailableList.ToList<WebTypeTrustee>();
                    }
                    else if(m.TrusteeType == RepositoryAccess.TrusteeType.LdapUser)
                    {
                        memberList = MetadataManagementHelper.GetLDAPGroup(m_repo).GetGroupMembers(id, string.Empty, -1, false).AvailableList.ToList<WebTypeTrustee>();
                    }

                    List<WebTypeTrustee> namedUserMemberList = new List<WebTypeTrustee>();
                    foreach (WebTypeTrustee member in memberList)
                    {
                        // Each member's SID string is parsed and checked against the named-user
                        // database; matching members are copied into new objects carrying only
                        // name, SID and type.
                        if (hasNamedUser(new System.Security.Principal.SecurityIdentifier(member.Sid)))
                        {
                            namedUserMemberList.Add(new WebTypeTrustee()
                            {
                                Name = member.Name,
                                Sid = member.Sid,
                                Type = member.Type
                            });
                        }
                    }

                    GroupMembers members = new GroupMembers()
                    {
                        ID = id,
                        AvailableList = memberList.ToArray(),
                        MemberList = namedUserMemberList.ToArray()
                    };
                    return members;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Requires m_NamedUserDatabase to have been loaded by GetNamedUserListForWindowsLDAP; a
        /// SID counts as named only when the database returns an entry for it.
        /// </summary>
        protected bool hasNamedUser(System.Security.Principal.SecurityIdentifier sid)
        {
            return m_NamedUserDatabase.GetNamedUser(sid) != null;
        }
    }
}
