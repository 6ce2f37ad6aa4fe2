using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Text;
using System.Xml;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common.Management
{
    using Trustee = Obnevio.RepositoryAccess.Trustee;

    /// <summary>
    /// The repository's own users: listing, general information (description, sign-in, groups,
    /// tags, watermarks), creating with a password, renaming, deleting, and users as XML (the
    /// <c>userdefs/user</c> elements, beside the <c>groupdefs/group</c> ones of the group handler).
    /// </summary>
    internal class LFUserHandler : TrusteeHandlerBase
    {
        internal LFUserHandler(WARepository repConn)
            : base(repConn)
        {
        }

        public override WebTrustee[] GetList()
        {
            List<WebTrustee> objectList = new List<WebTrustee>();
            using (ObnevioObjectReader<IAccountInfo> users = Account.EnumUsers(m_repo.Session))
            {
                foreach (UserInfo user in users)
                {
                    TrusteeInfo trusteeInfo = Trustee.GetInfo(user.Sid, m_repo.Session);
                    objectList.Add(new WebLfUser
                    {
                        Name = user.Name,
                        ID = user.Sid.Value,
                        Type = WebTrusteeType.ObnevioUser,
                        Description = user.Description,
                        IsDisabled = user.IsDisabled,
                        ReadOnlyAccess = user.ReadonlyAccess,
                        Features = (WebFeatureRights)user.FeatureRights,
                        Privileges = (WebPrivileges)user.Privileges,
                        Groups = user.Groups,
                        LastLogin = ToWebDateTime(trusteeInfo.LastLogOn),
                        LastLogout = ToWebDateTime(trusteeInfo.LastLogOut),
                        CanUsePassword = true,
                        CanChangePassword = true
                    });
                }
            }
            return objectList.ToArray();
        }

        private WebDateTime ToWebDateTime(DateTime dateTime)
        {
            return new WebDateTime
            {
                LocaleFormatedTicks = dateTime.Equals(DateTime.MinValue) ? StringTable.GetString("NEVER") : dateTime.ToString(),
                Ticks = dateTime.Ticks
            };
        }

        public override WebTypeTrustee[] GetTypeList()
        {
            using (ObnevioObjectReader<IAccountInfo> users = Account.EnumUsers(m_repo.Session))
            {
                return users.Cast<AccountInfo>().Select(user => new WebTypeTrustee
                {
                    Name = user.Name,
                    Sid = user.Sid.Value,
                    Type = WebTrusteeType.ObnevioUser
                }).ToArray();
            }
        }

        public override WebTrustee GetGeneralInfo(string id)
        {
            SecurityIdentifier sid = new SecurityIdentifier(id);
            UserInfo user = (UserInfo)Account.GetInfo(sid, m_repo.Session);
            TrusteeInfo trusteeInfo = Trustee.GetInfo(sid, m_repo.Session);
            WebLfUser webInfo = new WebLfUser
            {
                Name = user.Name,
                ID = user.Sid.Value,
                Type = WebTrusteeType.ObnevioUser,
                Description = user.Description,
                IsDisabled = user.IsDisabled,
                ReadOnlyAccess = user.ReadonlyAccess,
                CanUsePassword = true,
                CanChangePassword = true,
                Features = (WebFeatureRights)user.FeatureRights,
                Privileges = (WebPrivileges)user.Privileges,
                LastLogin = ToWebDateTime(trusteeInfo.LastLogOn),
                LastLogout = ToWebDateTime(trusteeInfo.LastLogOut),
                AssignedGroups = user.Groups,
                Groups = MetadataManagementHelper.GetLFGroup(m_repo).GetList().Select(group => group.Name).ToArray(),
                InheritedGroups = TrusteeGroupMemberHandler.GetInheritedGroupList(id, m_repo).Select(group => group.Name).ToArray(),
                Tags = GetSecureTagsList(),
                AssignedTags = trusteeInfo.Tags.Select(tag => tag.TagName).ToArray(),
                AssignedWatermarks = m_repo.HasWatermarks ? trusteeInfo.GetWatermarks().ToArray() : new string[0]
            };
            return webInfo;
        }

        /// <summary>
        /// Writes the description, the disabled and read-only flags and, when one is given, a new
        /// password; then the groups, tags and watermarks. Returns the stored state.
        /// </summary>
        public override WebTrustee SetGeneralInfo(string id, WebTrustee info)
        {
            WebLfUser webInfo = (WebLfUser)info;
            UserInfo user = (UserInfo)Account.GetInfo(new SecurityIdentifier(id), m_repo.Session);
            if (webInfo.Description != null)
            {
                user.Description = webInfo.Description;
            }
            user.IsDisabled = webInfo.IsDisabled;
            user.ReadonlyAccess = webInfo.ReadOnlyAccess;
            if (!string.IsNullOrEmpty(webInfo.Password))
            {
                user.Password = webInfo.Password;
            }
            user.Save();
            if (webInfo.AssignedGroups != null)
            {
                SetTrusteeGroups(id, webInfo);
            }
            if (webInfo.AssignedTags != null)
            {
                SetAssignedTag(id, webInfo);
            }
            if (webInfo.AssignedWatermarks != null)
            {
                SetAssignedWatermark(id, webInfo);
            }
            return GetGeneralInfo(id);
        }

        public override string SetAccountName(string id, string name)
        {
            AccountInfo user = Account.GetInfo(new SecurityIdentifier(id), m_repo.Session);
            user.Name = name.Trim();
            user.Save();
            ObnevioAccountCache.UpdateCache(m_repo, forceUpdateCache: true);
            return user.Name;
        }

        /// <summary>
        /// Creates the user with its password and flags, then puts it in its assigned groups.
        /// Returns the new user's SID.
        /// </summary>
        public override string AddAccount(WebTrustee info)
        {
            WebLfUser webInfo = (WebLfUser)info;
            UserInfo user = new UserInfo
            {
                Name = (webInfo.Name ?? "").Trim(),
                Description = webInfo.Description ?? "",
                IsDisabled = webInfo.IsDisabled,
                ReadonlyAccess = webInfo.ReadOnlyAccess,
                Password = webInfo.Password ?? ""
            };
            AccountInfo created = Account.Create(user, true, m_repo.Session);
            string sid = created.Sid.Value;
            if (webInfo.AssignedGroups != null && webInfo.AssignedGroups.Length > 0)
            {
                SetTrusteeGroups(sid, webInfo);
            }
            ObnevioAccountCache.UpdateCache(m_repo, forceUpdateCache: true);
            return sid;
        }

        public override void DeleteAccounts(string[] idList)
        {
            foreach (string id in idList)
            {
                Account.Delete(new SecurityIdentifier(id), m_repo.Session);
            }
            ObnevioAccountCache.UpdateCache(m_repo, forceUpdateCache: true);
        }

        public override string BuildXMLString(string[] ids)
        {
            using (var server = m_repo.Server)
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.AppendChild(xmlDoc.CreateNode(XmlNodeType.XmlDeclaration, "", ""));
                string versionAssembly = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion;

                XmlElement rootNode = xmlDoc.CreateElement("repository");
                rootNode.SetAttribute("xmlns", "http://obnevio.com/namespaces/cr/");
                rootNode.SetAttribute("version", "1.1");
                rootNode.SetAttribute("app", versionAssembly);
                xmlDoc.AppendChild(rootNode);

                XmlElement userDefs = xmlDoc.CreateElement("userdefs");
                userDefs.SetAttribute("version", "1.1");
                userDefs.SetAttribute("app", versionAssembly);
                rootNode.AppendChild(userDefs);

                List<AssignedTag> secureTags = new List<AssignedTag>();
                foreach (string id in ids)
                {
                    SecurityIdentifier sid = new SecurityIdentifier(id);
                    UserInfo user = (UserInfo)Account.GetInfo(sid, m_repo.Session);
                    TrusteeInfo trusteeInfo = Trustee.GetInfo(sid, m_repo.Session);

                    XmlElement userNode = xmlDoc.CreateElement("user");
                    userNode.SetAttribute("id", user.Id.ToString());
                    userNode.SetAttribute("sid", sid.Value);
                    userNode.SetAttribute("name", user.Name);
                    userNode.SetAttribute("description", user.Description);
                    userNode.SetAttribute("is_readonly", user.ReadonlyAccess ? "1" : "0");
                    userNode.SetAttribute("is_disabled", user.IsDisabled ? "1" : "0");
                    userDefs.AppendChild(userNode);

                    InsertFeaturerightsXml(xmlDoc, ref userNode, trusteeInfo);
                    InsertPrivilegesXml(xmlDoc, ref userNode, trusteeInfo);
                    InsertAttributeXml(xmlDoc, userNode, m_repo, trusteeInfo);
                    InsertTagsXml(xmlDoc, ref rootNode, ref userNode, ref secureTags, m_repo, trusteeInfo);
                    InsertAuditXml(server, xmlDoc, ref userNode, m_repo, trusteeInfo);

                    if (user.Groups.Length > 0)
                    {
                        XmlElement groupsNode = xmlDoc.CreateElement("groups");
                        userNode.AppendChild(groupsNode);
                        foreach (string group in user.Groups)
                        {
                            XmlElement groupNode = xmlDoc.CreateElement("group");
                            groupNode.InnerText = group;
                            groupsNode.AppendChild(groupNode);
                        }
                    }
                    InsertWaterMarkXml(server, xmlDoc, userNode, m_repo, trusteeInfo);
                }
                return xmlDoc.OuterXml;
            }
        }

        /// <summary>
        /// Users are matched by name, as groups are. A new user gets no password (the
        /// administrator sets one); the groups named must exist already.
        /// </summary>
        public override void AddXMLItems(string strXml, ConflictResolution conflict)
        {
            using (var server = m_repo.Server)
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(new MemoryStream(Encoding.UTF8.GetBytes(strXml)));
                XmlNamespaceManager nsMgr = new XmlNamespaceManager(xmlDoc.NameTable);
                nsMgr.AddNamespace("ns", "http://obnevio.com/namespaces/cr/");

                AddTagsXmlItems(xmlDoc.DocumentElement.SelectNodes("child::ns:tags/ns:tag", nsMgr), ConflictResolution.NotExistCreate);

                foreach (XmlElement userNode in xmlDoc.DocumentElement.SelectNodes("//ns:user", nsMgr))
                {
                    string name = userNode.GetAttribute("name");
                    if (name.Length == 0)
                    {
                        continue;
                    }
                    UserInfo user = null;
                    try
                    {
                        user = Account.GetInfo(name, m_repo.Session) as UserInfo;
                    }
                    catch (ObjectNotFoundException)
                    {
                    }
                    bool create = user == null && conflict != ConflictResolution.Update;
                    if (create)
                    {
                        user = new UserInfo { Name = name };
                    }
                    else if (user == null || !(conflict == ConflictResolution.Update || conflict == ConflictResolution.UpdateCreate))
                    {
                        continue;
                    }
                    if (userNode.HasAttribute("description"))
                    {
                        user.Description = userNode.GetAttribute("description");
                    }
                    user.ReadonlyAccess = userNode.GetAttribute("is_readonly") == "1";
                    user.IsDisabled = userNode.GetAttribute("is_disabled") == "1";
                    if (create)
                    {
                        user = (UserInfo)Account.Create(user, true, m_repo.Session);
                    }
                    else
                    {
                        user.Save();
                    }

                    TrusteeInfo trusteeInfo = Trustee.GetInfo(user.Sid, m_repo.Session);
                    ParseFeaturerightsXml(userNode, nsMgr, trusteeInfo);
                    ParsePrivilegesXml(userNode, nsMgr, trusteeInfo);
                    ParseAttributeXml(userNode, nsMgr, trusteeInfo);

                    XmlNodeList groups = userNode.SelectNodes("child::ns:groups/ns:group", nsMgr);
                    if (groups.Count > 0)
                    {
                        WebLfUser groupsInfo = new WebLfUser { AssignedGroups = groups.Cast<XmlElement>().Select(g => g.InnerText).ToArray() };
                        HashSet<string> known = new HashSet<string>(MetadataManagementHelper.GetLFGroup(m_repo).GetList().Select(g => g.Name));
                        groupsInfo.AssignedGroups = groupsInfo.AssignedGroups.Where(known.Contains).ToArray();
                        SetTrusteeGroups(user.Sid.Value, groupsInfo);
                    }

                    ParseTagsXml(userNode, nsMgr, trusteeInfo);
                    ParseAuditXml(server, userNode, nsMgr, trusteeInfo);
                    ParseWaterMarkXml(server, userNode, nsMgr, trusteeInfo);
                }
            }
        }
    }
}
