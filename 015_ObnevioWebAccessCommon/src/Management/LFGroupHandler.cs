/*
 * Manages repository groups for a web front end: it lists them, reads and edits their settings and
 * membership, creates and deletes them, and moves them to and from XML. Each method resolves a
 * group from a SID string through the session held by the inherited m_repo, makes its changes to a
 * GroupInfo, and then calls Save. Membership comes in two kinds: native members, which are
 * repository users or groups, and linked accounts, which are outside SIDs. Methods that create,
 * rename or delete a group force a refresh of ObnevioAccountCache afterward. The export and import
 * methods share one namespace URI and refer to members and linked accounts by account name, so an
 * exported document can be imported again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Xml;
using Obnevio.RepositoryAccess;
using LfPortable.Security.Principal;

namespace Obnevio.WebAccess.Common.Management
{
    using Trustee = Obnevio.RepositoryAccess.Trustee;
    using TrusteeType = Obnevio.RepositoryAccess.TrusteeType;
    /// <summary>
    /// Group-specific trustee handler; it relies on the repository connection and the tag,
    /// watermark, feature-right, privilege, attribute and audit helpers inherited from
    /// TrusteeHandlerBase.
    /// </summary>
    internal class LFGroupHandler : TrusteeHandlerBase
    {
        internal LFGroupHandler(WARepository repConn)
            : base(repConn)
        {
        }

        /// <summary>
        /// Builds one WebLFGroup for every group in the repository, converting each linked account
        /// SID into a display name.
        /// </summary>
        public override WebTrustee[] GetList()
        {
            List<WebLFGroup> objectList = new List<WebLFGroup>();
            ObnevioObjectReader<IAccountInfo> groups = Account.EnumGroups(m_repo.Session);

            // Caches names by SID value for the whole call, so a SID linked to several groups
            // costs only one GetRealName lookup. For example, two groups that both link the same
            // SID make one lookup, and the second group reads the name from the cache.
            Dictionary<string, string> realNamesCache = new Dictionary<string, string>();
            foreach (GroupInfo group in groups.GetAllItems())
            {
                List<string> realNames = new List<string>();
                foreach (LFSecurityIdentifier linkedAccount in group.LinkedAccounts)
                {
                    string realName;
                    if (!realNamesCache.TryGetValue(linkedAccount.Value, out realName))
                    {
                        realName = linkedAccount.GetRealName(m_repo);
                        realNamesCache[linkedAccount.Value] = realName;
                        realNames.Add(realName);
                    }
                    else
                    {
                        realNames.Add(realName);
                    }
                }
                // Feature rights and privileges are cast directly to their web enum types, so the
                // two sets of enums must keep the same numeric values.
                objectList.Add(new WebLFGroup()
                {
                    Name = group.Name,
                    ID = group.Sid.Value,
                    Description = group.Description,
                    Type = WebTrusteeType.ObnevioGroup,
                    ReadOnlyAccess = group.ReadonlyAccess,
                    Features = (WebFeatureRights)group.FeatureRights,
                    Privileges = (WebPrivileges)group.Privileges,

                    LinkedAccounts = realNames.ToArray()
                });

            }
            return objectList.ToArray();
        }
        /// <summary>
        /// Lighter than GetList: it returns only the name, SID and type of each group and resolves
        /// no linked-account names.
        /// </summary>
        public override WebTypeTrustee[] GetTypeList()
        {
            List<WebTypeTrustee> objectList = new List<WebTypeTrustee>();
            ObnevioObjectReader<IAccountInfo> users = Account.EnumGroups(m_repo.Session);
            foreach (GroupInfo user in users)
            {
                objectList.Add(new WebTypeTrustee
                {
                    Name = user.Name,
                    Sid = user.Sid.Value,
                    Type = WebTrusteeType.ObnevioGroup
                });
            }
            return objectList.ToArray();
        }
        /// <summary>
        /// Reads one group in two ways: Account.GetInfo supplies the group's own fields and
        /// members, and Trustee.GetInfo supplies its assigned tags and watermarks.
        /// </summary>
        public override WebTrustee GetGeneralInfo(string id)
        {
            WebLFGroup webInfo = new WebLFGroup();
            var binarySid = new SecurityIdentifier(id);
            TrusteeInfo trusteeInfo = Trustee.GetInfo(binarySid, m_repo.Session);
            GroupInfo group = (GroupInfo)Account.GetInfo(binarySid, m_repo.Session);
            webInfo.Name = group.Name;
            webInfo.ID = group.Sid.ToString();
            webInfo.Description = group.Description;
            webInfo.Type = WebTrusteeType.ObnevioGroup;
            webInfo.ReadOnlyAccess = group.ReadonlyAccess;

            // Members are listed by account name only, while linked accounts below are resolved to
            // display names one lookup at a time, with no cache.
            webInfo.Members = (from member in @group.Members
                               select member.AccountName).ToArray();
            List<string> linkedAccounts = new List<string>();
            foreach (var accountSid in group.LinkedAccounts)
            {
                var realName = accountSid.GetRealName(m_repo);
                linkedAccounts.Add(realName);
            }
            webInfo.LinkedAccounts = linkedAccounts.ToArray();
            // Tags holds all secure tags offered for selection, and AssignedTags holds only those
            // already on this group.
            webInfo.Tags = GetSecureTagsList();

            var trusteeInfoTags = trusteeInfo.Tags;
            webInfo.AssignedTags = (from tag in trusteeInfoTags
                                    select tag.TagName).ToArray();
            // When the repository does not support watermarks, an empty array is set, so callers
            // get an empty list instead of null.
            if (m_repo.HasWatermarks)
            {
                webInfo.AssignedWatermarks = trusteeInfo.GetWatermarks().ToArray();
            }
            else
            {
                webInfo.AssignedWatermarks = new string[0];
            }

            return webInfo;
        }
        /// <summary>
        /// The incoming info must be a WebLFGroup. Only the read-only flag, assigned tags and
        /// assigned watermarks are saved here; the name is changed through SetAccountName. Returns
        /// a fresh read of the group, so the caller sees the values as stored.
        /// </summary>
        public override WebTrustee SetGeneralInfo(string id, WebTrustee Info)
        {
            var webInfo = Info as WebLFGroup;
            SecurityIdentifier binarySid = new SecurityIdentifier(id);
            GroupInfo group = (GroupInfo)Account.GetInfo(binarySid, m_repo.Session);
            // The read-only flag is saved before the tag and watermark updates, which go through
            // separate calls that take the SID string.
            group.ReadonlyAccess = webInfo.ReadOnlyAccess;
            group.Save();
            SetAssignedTag(id, webInfo);
            SetAssignedWatermark(id, webInfo);
            return GetGeneralInfo(id);
        }
        public override string SetAccountName(string id, string name)
        {
            var binarySid = new SecurityIdentifier(id);
            GroupInfo group = (GroupInfo)Account.GetInfo(binarySid, m_repo.Session);
            // Surrounding whitespace is removed before saving. For example, "  Sales " is stored
            // as "Sales", and that trimmed name is what the method returns.
            group.Name = name.Trim();
            group.Save();
            // The refresh is forced so that lookups served from the account cache see the new name
            // immediately.
            ObnevioAccountCache.UpdateCache(m_repo, forceUpdateCache: true);
            return group.Name;
        }
        /// <summary>
        /// Creates a group from a WebLFGroup whose Members holds SID strings, and returns the SID
        /// value the group gets once it is saved.
        /// </summary>
        public override string AddAccount(WebTrustee Info)
        {
            var webInfo = Info as WebLFGroup;
            // The session is set so that Save can persist the new group. A null description is
            // stored as an empty string.
            GroupInfo group = new GroupInfo
            {
                Name = webInfo.Name,
                Description = webInfo.Description ?? "",
                ReadonlyAccess = webInfo.ReadOnlyAccess,
                Session = (RepositoryAccess.Session)m_repo.Session
            };
            foreach (string memberSid in webInfo.Members)
            {
                var binarySid = new SecurityIdentifier(memberSid);
                AccountReference membe = m_repo.GetAccountReference(binarySid);
                // A SID that resolves to a repository user or group becomes a native member; any
                // other kind of SID is linked as a Windows account.
                if (membe.TrusteeType == RepositoryAccess.TrusteeType.User ||
                    membe.TrusteeType == RepositoryAccess.TrusteeType.Group)
                {
                    group.AddMember(membe);
                }
                else
                {
                    group.LinkWindowsAccount(binarySid);
                }
            }
            group.Save();
            ObnevioAccountCache.UpdateCache(m_repo, forceUpdateCache: true);
            // The SID is read after Save, once the new group has been stored.
            return group.Sid.Value;
        }
        /// <summary>
        /// Deletes each group in turn, then refreshes the account cache once for the whole batch
        /// instead of once per group.
        /// </summary>
        public override void DeleteAccounts(string[] idList)
        {
            foreach (string id in idList)
            {
                Account.Delete(new LFSecurityIdentifier(id), m_repo.Session);
            }

            ObnevioAccountCache.UpdateCache(m_repo, forceUpdateCache: true);
        }
        /// <summary>
        /// Returns the group's current members, with native members and linked accounts merged into
        /// one sorted list. The available-member list is filled only when extractAvailable is true.
        /// A count of zero or less means no limit on the available list.
        /// </summary>
        public override GroupMembers GetGroupMembers(string id, string searchString, int count, bool extractAvailable = false)
        {
            GroupInfo group = (GroupInfo)Account.GetInfo(new SecurityIdentifier(id), m_repo.Session);

            var membersList = (from member in @group.Members
                               select new WebTypeTrustee()
                               {
                                   Name = member.AccountName,
                                   Sid = member.ToSecurityIdentifier().Value,
                                   Type = member.GetTrusteeType()
                               }).ToList();

            // Each linked SID is turned into an account reference so that it can report its
            // trustee type; its display name comes from GetRealName.
            var linkedAccountList = (from account in @group.LinkedAccounts.Select(s => m_repo.GetAccountReference(s))
                                     select new WebTypeTrustee()
                                     {
                                         Name = account.ToSecurityIdentifier().GetRealName(m_repo),
                                         Sid = account.ToSecurityIdentifier().Value,
                                         Type = account.GetTrusteeType()
                                     }).ToList();
            membersList.AddRange(linkedAccountList);
            // Sorts with the default comparison that WebTypeTrustee provides, so native and linked
            // entries end up mixed in one order.
            membersList.Sort();

            List<WebTypeTrustee> availableList = new List<WebTypeTrustee>();
            if (extractAvailable)
            {
                availableList = TrusteeGroupMemberHandler.GetAvailableMembers(m_repo);
                if (!string.IsNullOrEmpty(searchString))
                {
                    // The search is a case-insensitive substring match in the current culture; for
                    // example, "adm" matches "Admins" and "SysAdmin".
                    availableList = (from available in availableList
                                     where available.Name.IndexOf(searchString,
                                     StringComparison.CurrentCultureIgnoreCase) > -1
                                     select available).ToList();
                }
            }

            // Only the available list is cut, never the member list. For example, with count 50
            // and 120 matches, the first 50 are kept and Truncated is true.
            var truncated = count > 0 && availableList.Count > count;
            if (truncated)
            {
                availableList.RemoveRange(count, availableList.Count - count);
            }
            return new GroupMembers()
            {
                ID = id,
                AvailableList = availableList.ToArray(),
                MemberList = membersList.ToArray(),
                Truncated = truncated
            };
        }

        /// <summary>
        /// Same search and limit as the available part of GetGroupMembers, but with no member list.
        /// Here count is always applied: a count of zero removes every entry and sets Truncated
        /// when any entry matched.
        /// </summary>
        public override GroupMembers GetAvailableGroupMembers(string id, string searchString, int count)
        {
            var availableList = TrusteeGroupMemberHandler.GetAvailableMembers(m_repo);

            if (!string.IsNullOrEmpty(searchString))
            {
                availableList = (from available in availableList
                                 where available.Name.IndexOf(searchString,
                                 StringComparison.CurrentCultureIgnoreCase) > -1
                                 select available).ToList();
            }

            // For example, with count 20 and 35 matches, entries 20 through 34 are removed and
            // isTruncated is true.
            var isTruncated = availableList.Count > count;
            if (isTruncated)
            {
                availableList.RemoveRange(count, availableList.Count - count);
            }


            return new GroupMembers()
            {
                ID = id,
                AvailableList = availableList.ToArray(),
                Truncated = isTruncated,
            };
        }

        /// <summary>
        /// Makes the group's membership equal to memberList by comparing the two: it adds what is
        /// missing and removes what is no longer listed, for native members and linked accounts
        /// separately. Nothing is stored until the single Save at the end.
        /// </summary>
        public override GroupMembers SetGroupMembers(string id, WebTypeTrustee[] memberList, int count)
        {
            GroupInfo group = (GroupInfo)Account.GetInfo(new SecurityIdentifier(id), m_repo.Session);
            // Get all hte native members that are being set.
            var nativeMembersSid = (from member in memberList
                                    where member.Type == WebTrusteeType.ObnevioUser ||
                                    member.Type == WebTrusteeType.ObnevioGroup
                                    select member.Sid).ToList();
            // Get the hole list of native group members that are set. 
            var userSidList = (from user in @group.Members
                               select user.ToSecurityIdentifier().Value).ToList();
            // Move through the list of native members being set and checks if they are in userSidList. If they are not, the member gets added to the group.
            foreach (string sid in nativeMembersSid)
            {
                // Comparison is on SID strings, so an entry that is already a member is left alone
                // and not added twice.
                if (userSidList.Contains(sid) == false)
                {
                    group.AddMember(m_repo.GetAccountReference(new SecurityIdentifier(sid)));
                }
            }
            // Remove the native members that are no longer being set.
            foreach (string sid in userSidList)
            {
                if (nativeMembersSid.Contains(sid) == false)
                {
                    // Removal goes by account name, so the SID is first resolved to an account
                    // reference.
                    group.RemoveMember(m_repo.GetAccountReference(new SecurityIdentifier(sid)).AccountName);
                }
            }
            // Get all the linked members that are being set.
            var ldapMembersSid = (from member in memberList
                                  where member.Type != WebTrusteeType.ObnevioUser &&
                                  member.Type != WebTrusteeType.ObnevioGroup
                                  select member.Sid).ToList();
            // Get the hole list of group Linked Accounts that are set. 
            var ldapNamesList = (from account in @group.LinkedAccounts
                                 select account.ToString()).ToList();
            // Move through the list of linked members being set and checks if they are in ldapNamesList. If they are not, the account gets linked to the group.
            foreach (string ldapName in ldapMembersSid)
            {
                if (ldapNamesList.Contains(ldapName) == false)
                {
                    group.LinkWindowsAccount(new SecurityIdentifier(ldapName));
                }
            }
            // Move through the accounts linked accounts.
            foreach (string ldapName in ldapNamesList)
            {
                if (ldapMembersSid.Contains(ldapName) == false)
                {
                    group.UnlinkWindowsAccount(new SecurityIdentifier(ldapName));
                }
            }

            group.Save();

            // Returns the updated state with no search filter and with the available list
            // included, limited to count.
            return GetGroupMembers(id, "", count, true);
        }

        public override string BuildXMLString(string[] ids)
        {
            return _BuildLFGroupXMLString(ids);
        }

        /// <summary>
        /// Imports groups from XML. The tag definitions in the document are imported first, always
        /// with NotExistCreate. Each group element is then created, updated or skipped according to
        /// conflict. Its settings, members and linked accounts are replaced by those in the XML,
        /// and its tags, audit events and watermarks are read last.
        /// </summary>
        public override void AddXMLItems(string strXml, ConflictResolution conflict)
        {
            using (var server = m_repo.Server)
            {
                var xmlDoc = new XmlDocument();
                // The text is encoded as UTF-8 and the stream is rewound to the start, so that
                // Load reads the whole document.
                var stream = new MemoryStream(Encoding.UTF8.GetBytes(strXml));
                stream.Flush();
                stream.Position = 0;
                xmlDoc.Load(stream);

                XmlNamespaceManager xmlNameSpaceManager = new XmlNamespaceManager(xmlDoc.NameTable);
                // The prefix "ns" is bound to the repository namespace, and every XPath query
                // below depends on this binding to match elements.
                xmlNameSpaceManager.AddNamespace("ns", "http://obnevio.com/namespaces/cr/");

                XmlNodeList tagnodes = xmlDoc.DocumentElement.SelectNodes("child::ns:tags/ns:tag", xmlNameSpaceManager);
                AddTagsXmlItems(tagnodes, ConflictResolution.NotExistCreate);

                // Read groups
                var exists = false;
                var create = false;
                string attrVal = ""; // String value from XML doc
                // The "//" query finds group elements anywhere in the document, not only under a
                // particular parent.
                foreach (XmlElement groupNode in xmlDoc.DocumentElement.SelectNodes("//ns:group", xmlNameSpaceManager))
                {
                    // The flags are reset for each group so that the outcome for one group does
                    // not carry into the next.
                    exists = false;
                    create = false;
                    GroupInfo group = null;

                    // A group element with no name or an empty name is skipped entirely.
                    if ((attrVal = groupNode.GetAttribute("name")) != "")
                    {
                        try
                        {
                            // A lookup that fails with an exception is treated as the group not
                            // existing.
                            group = (GroupInfo)Obnevio.RepositoryAccess.Account.GetInfo(attrVal, m_repo.Session);
                            exists = true;
                        }
                        catch (Exception)
                        {
                        }


                        // Outcome by mode: AlwaysCreate always builds a new group; NotExistCreate
                        // and UpdateCreate create one only when none exists. UpdateCreate and
                        // Update change an existing group. Any other combination skips it, for
                        // example NotExistCreate when the group already exists, or Update when it
                        // does not.
                        if (exists == false && (ConflictResolution.NotExistCreate == conflict || ConflictResolution.UpdateCreate == conflict)
                            || ConflictResolution.AlwaysCreate == conflict)
                        {
                            group = new GroupInfo { Name = attrVal };
                            create = true;
                        }
                        else if ((ConflictResolution.UpdateCreate == conflict || ConflictResolution.Update == conflict) && group != null)
                        {
                            create = false;
                        }
                        else
                        {
                            continue;
                        }

                        // Set group description
                        if (groupNode.HasAttribute("description"))
                        {
                            group.Description = groupNode.GetAttribute("description");
                        }
                        // Set group read only
                        if ((attrVal = groupNode.GetAttribute("is_readonly")) != "")
                        {
                            // Only "1" sets read-only; any other non-empty value clears it. A
                            // missing attribute leaves the current setting unchanged.
                            group.ReadonlyAccess = string.Equals(attrVal, "1") ? true : false;
                        }


                        //Save updated information.
                        if (create)
                        {
                            // A new group is stored through Account.Create, and the object it
                            // returns replaces the local one, so that the SID read below belongs
                            // to the stored group.
                            group = (GroupInfo)Account.Create(group, true, m_repo.Session);
                        }
                        else
                        {
                            group.Save();
                        }

                        // Get the information of the saved group.
                        var groupInfo = Trustee.GetInfo(group.Sid, m_repo.Session);

                        // Read Featurerights XML
                        ParseFeaturerightsXml(groupNode, xmlNameSpaceManager, groupInfo);
                        // Read Privilege XML
                        ParsePrivilegesXml(groupNode, xmlNameSpaceManager, groupInfo);

                        // Read Attribute XML
                        ParseAttributeXml(groupNode, xmlNameSpaceManager, groupInfo);

                        // Add LL XML group members
                        group.ClearMembers();
                        // Add the existing users and groups named in the XML import as members.
                        if (groupNode.SelectNodes("child::ns:trustees/ns:trustee", xmlNameSpaceManager).Count > 0)
                        {
                            // All users and groups are loaded once per group element and then
                            // searched in memory for each trustee name.
                            var allTrustees = Account.EnumUsers(m_repo.Session).Union(Account.EnumGroups(m_repo.Session)).ToList();
                            IAccountInfo userTemp = null;

                            foreach (XmlElement _groupNode in groupNode.SelectNodes("child::ns:trustees/ns:trustee", xmlNameSpaceManager))
                            {
                                // The match is exact and case-sensitive, and the first account
                                // with that name wins; a name that matches nothing is skipped
                                // without an error.
                                userTemp = allTrustees.Find(w => { return w.Name == _groupNode.InnerText; });
                                if (userTemp != null)
                                {
                                    group.AddMember(new AccountReference(userTemp));
                                }
                            }
                        }
                        // Remove the currently linked accounts.
                        foreach (LFSecurityIdentifier ldapAcc in group.LinkedAccounts.ToList())
                        {
                            group.UnlinkWindowsAccount(ldapAcc);
                        }
                        if (groupNode.SelectNodes("child::ns:linkedaccounts/ns:account", xmlNameSpaceManager).Count > 0)
                        {
                            // Link the accounts named in the XML import.
                            AccountReference userSid = null;
                            foreach (XmlElement _userNode in groupNode.SelectNodes("child::ns:linkedaccounts/ns:account", xmlNameSpaceManager))
                            {
                                try
                                {
                                    // Each account name is resolved to a SID before linking. A
                                    // name that fails to resolve or link is skipped, and the other
                                    // accounts are still linked.
                                    userSid = m_repo.GetAccountReference(_userNode.InnerText);
                                    group.LinkWindowsAccount(userSid.ToSecurityIdentifier());
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }

                        // Saves the XML imported group
                        group.Save();

                        // Read Tag XML
                        ParseTagsXml(groupNode, xmlNameSpaceManager, groupInfo);
                        // Read Audit Event XML
                        ParseAuditXml(server, groupNode, xmlNameSpaceManager, groupInfo);
                        // Read Watermark XML
                        ParseWaterMarkXml(server, groupNode, xmlNameSpaceManager, groupInfo);
                    }
                }
            }
        }
        /// <summary>
        /// Builds the export document: a repository root holding a groupdefs element, and under it
        /// one group element per requested SID with its settings, rights, tags, audit events,
        /// members, linked accounts and watermarks.
        /// </summary>
        private string _BuildLFGroupXMLString(string[] ids)
        {
            using (var server = m_repo.Server)
            {
                var xmlDoc = new XmlDocument();
                XmlNode docNode = xmlDoc.CreateNode(XmlNodeType.XmlDeclaration, "", "");
                xmlDoc.AppendChild(docNode);

                // The file version of the running assembly is written into the app attribute of
                // both the root and groupdefs elements.
                string versionAssembly = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion;

                XmlElement rootNode = xmlDoc.CreateElement("repository");
                // This namespace URI is the same one that AddXMLItems binds to the prefix "ns"
                // when reading.
                rootNode.SetAttribute("xmlns", "http://obnevio.com/namespaces/cr/");
                rootNode.SetAttribute("version", "1.1");
                rootNode.SetAttribute("app", versionAssembly);
                xmlDoc.AppendChild(rootNode);

                XmlElement group_definesNode = xmlDoc.CreateElement("groupdefs");
                group_definesNode.SetAttribute("xmlns", "http://obnevio.com/namespaces/cr/");
                group_definesNode.SetAttribute("version", "1.1");
                group_definesNode.SetAttribute("app", versionAssembly);
                rootNode.AppendChild(group_definesNode);

                // The list and the root node are passed by reference to InsertTagsXml for every
                // group, so tag state gathered there carries over from one group to the next in
                // this loop.
                List<AssignedTag> securetagsList = new List<AssignedTag>();

                // Build the xml element basic on input ids.
                foreach (string id in ids)
                {
                    var binarySid = new SecurityIdentifier(id);

                    GroupInfo groupInfo = (GroupInfo)Account.GetInfo(binarySid, m_repo.Session);
                    TrusteeInfo trusteeInfo = Trustee.GetInfo(binarySid, m_repo.Session);


                    // Build group node and add group info
                    XmlElement groupNode = xmlDoc.CreateElement("group");
                    // Both the internal id and the SID are written, but import finds a group only
                    // by its name attribute.
                    groupNode.SetAttribute("id", groupInfo.Id.ToString());
                    groupNode.SetAttribute("sid", binarySid.Value);
                    groupNode.SetAttribute("name", groupInfo.Name);
                    groupNode.SetAttribute("description", groupInfo.Description);
                    groupNode.SetAttribute("is_readonly", groupInfo.ReadonlyAccess ? "1" : "0");

                    group_definesNode.AppendChild(groupNode);

                    // Build featurerights xml nodes
                    InsertFeaturerightsXml(xmlDoc, ref groupNode, trusteeInfo);
                    // Build privileges xml nodes
                    InsertPrivilegesXml(xmlDoc, ref groupNode, trusteeInfo);
                    // Build attribute xml nodes
                    InsertAttributeXml(xmlDoc, groupNode, m_repo, trusteeInfo);
                    // Build tags xml nodes
                    InsertTagsXml(xmlDoc, ref rootNode, ref groupNode, ref securetagsList, m_repo, trusteeInfo);
                    // Build Audit event xml nodes
                    InsertAuditXml(server, xmlDoc, ref groupNode, m_repo, trusteeInfo);

                    // Build member Trustee xml node.
                    if (groupInfo.Members.Count > 0)
                    {
                        XmlElement trusteesNaode = xmlDoc.CreateElement("trustees");
                        groupNode.AppendChild(trusteesNaode);
                        XmlElement trusteeNode;
                        foreach (AccountReference item in groupInfo.Members)
                        {
                            trusteeNode = xmlDoc.CreateElement("trustee");
                            trusteeNode.InnerText = item.AccountName;
                            trusteesNaode.AppendChild(trusteeNode);
                        }
                    }
                    // Build Linked Account Trustee xml node.
                    if (groupInfo.LinkedAccounts.Count > 0)
                    {
                        XmlElement trusteesNaode = xmlDoc.CreateElement("linkedaccounts");
                        groupNode.AppendChild(trusteesNaode);
                        XmlElement accountNode;
                        foreach (AccountReference item in groupInfo.LinkedAccounts.Select(s => m_repo.GetAccountReference(s)))
                        {
                            accountNode = xmlDoc.CreateElement("account");
                            accountNode.InnerText = item.AccountName;
                            trusteesNaode.AppendChild(accountNode);
                        }
                    }

                    // Build watermark xml node.
                    InsertWaterMarkXml(server, xmlDoc, groupNode, m_repo, trusteeInfo);
                }
                // Returns the whole document as text, including the XML declaration created at the
                // start.
                return xmlDoc.OuterXml;
            }
        }
    }
}
