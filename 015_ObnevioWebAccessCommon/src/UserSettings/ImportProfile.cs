/*
 * Stores, lists, edits and removes import profiles; each profile is a named set of template,
 * volume, document name, path and filename-token settings, serialized as Key=Value lines. Personal
 * and everyone-wide profiles are kept as user-settings attributes under the profile name. Group
 * profiles live as Profile elements inside one XML document per group SID, read and written
 * through the shared GroupSettings instance. GetImportProfiles merges both sources, and the save,
 * edit and remove helpers dispatch on the profile's owner type and then call Update on the cached
 * WAUserSettings to persist. Edit is a remove followed by a save, and both edit and remove keep
 * the user's default-profile setting in step.
 */
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Xml;

namespace Obnevio.WebAccess.Common.UserSettings
{
    public class ImportProfile
    {
        /// <summary>
        /// Reader and writer for the per-group XML documents. It can be initialized ahead of the
        /// declarations below because those are const, so their values are fixed at compile time.
        /// </summary>
        private static readonly GroupSettings GroupSettings = new GroupSettings(GroupAttributeName, SidNodePath, SettingNodeName, null);

        /// <summary>
        /// Prefix of user attribute keys, which have the form "[ImportProfile]" followed by the
        /// profile name; DeserializeFromString relies on this length to cut the name out of a key.
        /// </summary>
        private const string AttributeName = "ImportProfile";
        private const string GroupAttributeName = "ImportProfileGroup";
        private const string SettingNodeName = "Profile";
        private const string SidNodePath = "/ImportProfiles";
        private const string NameProp = "Name";
        private const string TemplateIdProp = "TemplateID";
        private const string VolumeIdProp = "VolumeID";
        private const string DocumentNameProp = "DocName";
        private const string DocumentPathProp = "Path";
        private const string FilenameDelimiterProp = "Delim";
        private const string FilenameTokenProp = "Token";
        private const string ObjectOwnerTypeProp = "Type";
        private const string GroupSidProp = "GroupSid";

        /// <summary>
        /// User profiles come first, then group ones, and the combined list is sorted by name with
        /// culture-sensitive comparison. A personal profile and a group profile with the same name
        /// therefore both appear.
        /// </summary>
        public static List<ImportProfileItem> GetImportProfiles(WARepository repo, WAUserSettings userSettingsObj)
        {
            List<ImportProfileItem> importProfiles = new List<ImportProfileItem>();
            var userProfiles = RetriveUserImportProfiles(userSettingsObj);
            importProfiles.AddRange(userProfiles);
            var groupProfiles = RetriveGroupImportProfiles(repo, userSettingsObj);
            importProfiles.AddRange(groupProfiles);
            importProfiles.Sort((A, B) => A.name.CompareTo(B.name));
            return importProfiles;
        }

        /// <summary>
        /// Only GROUP takes the XML path. CURRENT_USER, EVERYONE and any other owner type take the
        /// attribute path, where types other than those two neither read nor write a value.
        /// </summary>
        public static void SaveImportProfileHelper(WARepository repo, WebAccessSession waSession, ImportProfileItem profile)
        {

            if (profile.type == ObjectOwnerType.GROUP)
            {
                SaveGroupImportProfile(repo, waSession, profile);
            }
            else
            {
                SaveImportProfile(repo, waSession, profile);
            }
        }

        /// <summary>
        /// Never overwrites: any non-empty stored value under the same name and owner type raises
        /// the localized PROFILE_NAME_ALREADY_EXISTS error, and only a missing or empty value lets
        /// the serialized profile be written.
        /// </summary>
        private static void SaveImportProfile(WARepository repo, WebAccessSession waSession, ImportProfileItem profile)
        {
            string keyname = profile.name;
            WAUserSettings userSettingsObj = repo.SettingsCache.GetUserSettings(repo, true);
            string existingValue = ReadProfileString(repo, userSettingsObj, profile.name, profile.type);

            if (string.IsNullOrEmpty(existingValue))
            {
                existingValue = SerializeToString(profile);
                WriteProfileString(repo, userSettingsObj, keyname, existingValue, profile.type);
            }
            else
            {
                throw new Exception(StringTable.GetString("PROFILE_NAME_ALREADY_EXISTS"));
            }
        }
        private static void SaveGroupImportProfile(WARepository repo, WebAccessSession waSession, ImportProfileItem profile)
        {
            string xmlStr;
            XmlNode profileNode;
            WAUserSettings userSettingsObj;
            userSettingsObj = repo.SettingsCache.GetUserSettings(repo, true);
            // Distinct makes each group SID run once even if it is listed twice. Each group is
            // read, changed, written and updated inside the loop, so if a later group already has
            // the name and the method throws, earlier groups keep the new profile.
            foreach (string importProfileGroupSid in (profile.importProfileGroupSids).Distinct())
            {
                xmlStr = GroupSettings.ReadFromGroupAttribute(repo, userSettingsObj, importProfileGroupSid);
                if (string.IsNullOrEmpty(xmlStr))
                {
                    // A group with no stored document starts from an empty ImportProfiles root, so
                    // the SelectSingleNode below finds a root.
                    xmlStr = "<?xml version=\"1.0\" encoding=\"utf-8\"?><ImportProfiles></ImportProfiles>";
                }

                var xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(xmlStr);

                XmlNode profilesNode = xmlDoc.SelectSingleNode(SidNodePath);

                // Stamps the owning SID on the root at every save; RetriveGroupImportProfiles maps
                // documents to groups by this attribute.
                SetAttribute(xmlDoc, profilesNode, GroupSidProp, importProfileGroupSid);
                // The name lookup ignores case, so "Scans" and "scans" collide.
                profileNode = RetrieveProfileFromGroup(xmlDoc, profile.name);

                if (profileNode == null)
                {
                    profileNode = AddNode(xmlDoc, profilesNode, SettingNodeName);
                }
                else
                {
                    throw new Exception(StringTable.GetString("PROFILE_NAME_ALREADY_EXISTS"));
                }

                // The result is a Profile element with a Name attribute and the Key=Value text as
                // its content. Lookups match the attribute, while the text also carries a Name=
                // line when the name is non-empty.
                SetAttribute(xmlDoc, profileNode, NameProp, profile.name);
                profileNode.InnerText = SerializeToString(profile);
                GroupSettings.WriteToGroupAttribute(repo, userSettingsObj, importProfileGroupSid, xmlDoc);
                userSettingsObj.Update();
            }
        }

        /// <summary>
        /// The new name is checked only when the name (ignoring case) or the owner type changes;
        /// renaming "Scans" to "SCANS" skips the check because the old entry is removed first.
        /// Removal must come before the save, or the save paths would find the old entry and throw.
        /// </summary>
        public static void EditImportProfileHelper(WARepository repo, WebAccessSession waSession, ImportProfileItem profile, ImportProfileItem newProfile)
        {
            WAUserSettings userSettingsObj = repo.SettingsCache.GetUserSettings(repo, true);
            // Read before removal, because RemoveImportProfileHelper may reset the default to the
            // hosted value and the original would be lost.
            var status = userSettingsObj.DefaultImportProfile;
            if ((!string.Equals(profile.name, newProfile.name, StringComparison.OrdinalIgnoreCase) || profile.type != newProfile.type)
                && ProfileNameTaken(repo, userSettingsObj, newProfile))
            {
                throw new Exception(StringTable.GetString("PROFILE_NAME_ALREADY_EXISTS"));
            }
            RemoveImportProfileHelper(repo, waSession, profile.name, profile.type, profile.importProfileGroupSids);
            SaveImportProfileHelper(repo, waSession, newProfile);
            if (!string.IsNullOrEmpty(status) && profile.importProfileGroupSids != null)
            {
                // The default is stored as the profile name, optionally followed by ";" and a
                // group SID, and only the first SID is compared. Example: status "Scans;SA", old
                // profile "Scans" with SIDs [SA, SB] and new name "Daily" give the new default
                // "Daily;SA;SB".
                var arr = status.Split(';');
                var defaultProfileName = arr[0];
                var sid = arr.Length > 1 ? arr[1] : null;
                foreach (var sidToRemove in profile.importProfileGroupSids)
                {
                    if (defaultProfileName == profile.name && sid == sidToRemove)
                    {
                        var newDefaultProfile = newProfile.name;
                        // The new default is built from the old profile's group SIDs, skipping
                        // empty ones, not from newProfile's.
                        foreach (var groupSid in profile.importProfileGroupSids)
                        {
                            if (!string.IsNullOrEmpty(groupSid))
                            {
                                newDefaultProfile += ";" + groupSid;
                            }
                        }

                        userSettingsObj.DefaultImportProfile = newDefaultProfile;
                        userSettingsObj.Update();

                    }
                }
            }
        }
        /// <summary>
        /// For groups, the name counts as taken if any listed group's document already has a
        /// Profile element with it, ignoring case; groups without a document count as free. Other
        /// owner types check for a non-empty stored string.
        /// </summary>
        private static bool ProfileNameTaken(WARepository repo, WAUserSettings userSettingsObj, ImportProfileItem profile)
        {
            if (profile.type == ObjectOwnerType.GROUP)
            {
                foreach (string groupSid in (profile.importProfileGroupSids).Distinct())
                {
                    string xmlStr = GroupSettings.ReadFromGroupAttribute(repo, userSettingsObj, groupSid);
                    if (!string.IsNullOrEmpty(xmlStr))
                    {
                        var xmlDoc = new XmlDocument();
                        xmlDoc.LoadXml(xmlStr);
                        if (RetrieveProfileFromGroup(xmlDoc, profile.name) != null)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            return !string.IsNullOrEmpty(ReadProfileString(repo, userSettingsObj, profile.name, profile.type));
        }

        /// <summary>
        /// Removes the profile first, then clears the default if it named this profile. That needs
        /// an exact, case-sensitive name match and a default SID equal to one of groupSids. When
        /// groupSids is null the default is left alone.
        /// </summary>
        public static void RemoveImportProfileHelper(WARepository repo, WebAccessSession waSession, string profileName, ObjectOwnerType type, string[] groupSids)
        {
            if (type == ObjectOwnerType.GROUP)
            {
                RemoveGroupImportProfile(repo, waSession, profileName, type, groupSids);
            }
            else
            {
                RemoveImportProfile(repo, waSession, profileName, type);
            }

            // erase the default once profile is removed
            WAUserSettings userSettingsObj = repo.SettingsCache.GetUserSettings(repo, true);
            var status = userSettingsObj.DefaultImportProfile;
            if (!string.IsNullOrEmpty(status) && groupSids != null)
            {
                var arr = status.Split(';');
                var defaultProfileName = arr[0];
                var sid = arr.Length > 1 ? arr[1] : null;
                foreach (var sidToRemove in groupSids)
                {
                    if (defaultProfileName == profileName && sid == sidToRemove)
                    {
                        // Falls back to the hosted default instead of leaving the setting empty.
                        HostedDefaults defaults = HostedDefaults.GetHostedDefaults();
                        userSettingsObj.DefaultImportProfile = defaults.DefaultImportProfile;
                        userSettingsObj.Update();
                    }
                }
            }
        }

        private static void RemoveImportProfile(WARepository repo, WebAccessSession waSession, string profileName, ObjectOwnerType type)
        {
            WAUserSettings userSettingsObj = repo.SettingsCache.GetUserSettings(repo, true);
            // Writing null content is how a personal or everyone-wide profile is deleted.
            WriteProfileString(repo, userSettingsObj, profileName, null, type);
        }
        private static void RemoveGroupImportProfile(WARepository repo, WebAccessSession waSession, string profileName, ObjectOwnerType type, string[] groupSids)
        {
            WAUserSettings userSettingsObj;
            XmlNode profileNode;
            XmlDocument xmlDoc;
            string groupProfileStr;

            userSettingsObj = repo.SettingsCache.GetUserSettings(repo, true);
            // Groups without a stored document, or without a Profile of that name, are skipped and
            // not rewritten; each changed group is written and updated on its own.
            foreach (string importProfileGroupSid in groupSids)
            {
                profileNode = null;
                xmlDoc = null;
                groupProfileStr = GroupSettings.ReadFromGroupAttribute(repo, userSettingsObj, importProfileGroupSid);
                if (!string.IsNullOrEmpty(groupProfileStr))
                {
                    xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(groupProfileStr);
                    profileNode = RetrieveProfileFromGroup(xmlDoc, profileName);
                }
                if (profileNode != null)
                {
                    profileNode.ParentNode.RemoveChild(profileNode);
                    GroupSettings.WriteToGroupAttribute(repo, userSettingsObj, importProfileGroupSid, xmlDoc);
                    userSettingsObj.Update();
                }
            }
        }

        /// <summary>
        /// Writes one Key=Value line per field in a fixed order, joined with CRLF. Name is added
        /// only when set, and each filename token gets its own Token line. Example: template 3,
        /// volume 1, name "Scans" and tokens [A, B], with empty strings elsewhere, give
        /// TemplateID=3, VolumeID=1, DocName=, Path=, Delim=, Name=Scans, Token=A, Token=B on
        /// separate lines.
        /// </summary>
        public static string SerializeToString(ImportProfileItem profile)
        {
            if (profile == null)
            {
                return null;
            }
            var lines = new List<KeyValuePair<string, string>>();
            lines.Add(new KeyValuePair<string, string>(TemplateIdProp, profile.templateId.ToString()));
            lines.Add(new KeyValuePair<string, string>(VolumeIdProp, profile.volumeId.ToString()));
            lines.Add(new KeyValuePair<string, string>(DocumentNameProp, profile.docName));
            lines.Add(new KeyValuePair<string, string>(DocumentPathProp, profile.docPath));
            lines.Add(new KeyValuePair<string, string>(FilenameDelimiterProp, profile.filenameDelimiter));

            if (!string.IsNullOrEmpty(profile.name))
            {
                lines.Add(new KeyValuePair<string, string>(NameProp, profile.name));
            }
            if (profile.filenameTokens.Count > 0)
            {
                foreach (string currentToken in profile.filenameTokens)
                {
                    lines.Add(new KeyValuePair<string, string>(FilenameTokenProp, currentToken));
                }
            }

            // At least five lines are always produced, so the result always contains the line
            // break that DeserializeFromString requires.
            return string.Join("\r\n", lines.Select(kvp => string.Format("{0}={1}", kvp.Key, kvp.Value)));
        }

        /// <summary>
        /// Rebuilds a profile from SerializeToString output. Text without any CR or LF is treated
        /// as not a profile and returns null instead of throwing.
        /// </summary>
        public static ImportProfileItem DeserializeFromString(string profileKey, string serialized)
        {
            if (string.IsNullOrEmpty(profileKey) || string.IsNullOrEmpty(serialized))
            {
                return null;
            }
            if (!serialized.Contains('\r') && !serialized.Contains('\n'))
            {
                return null;
            }

            // Splitting on CR and LF separately turns each CRLF into an extra empty entry, which
            // RemoveAll drops; text with LF only parses the same way.
            List<string> rawLines = serialized.Split('\r', '\n').ToList();
            rawLines.RemoveAll(item => string.IsNullOrEmpty(item));
            if (rawLines == null || rawLines.Count == 0)
            {
                return null;
            }

            ImportProfileItem result = new ImportProfileItem();
            // The key is "[" + AttributeName + "]" + name, so skipping AttributeName.Length + 2
            // characters leaves the name: "[ImportProfile]Scans" gives "Scans". The bare
            // "[ImportProfile]" used for group profiles gives an empty name that a Name= line
            // replaces. A shorter key makes Substring throw.
            result.name = profileKey.Substring(AttributeName.Length + 2);

            foreach (var currentLine in rawLines)
            {
                if (!string.IsNullOrEmpty(currentLine))
                {
                    // A line without '=' aborts the whole parse with an exception. Keys are
                    // trimmed and matched ignoring case, and unknown keys are ignored.
                    int equalsIdx = currentLine.IndexOf('=');
                    if (equalsIdx == -1)
                    {
                        throw new Exception("Could not parse serialized import profile");
                    }

                    string key = currentLine.Substring(0, equalsIdx).Trim();
                    // Only the first '=' splits the line, so values may themselves contain '='.
                    string valueWithoutTrim = currentLine.Substring(equalsIdx + 1);
                    string value = valueWithoutTrim.Trim();

                    if (key.Equals(TemplateIdProp, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // int.Parse throws on a non-numeric value, which fails the whole profile.
                        result.templateId = int.Parse(value);
                    }
                    else if (key.Equals(VolumeIdProp, StringComparison.InvariantCultureIgnoreCase))
                    {
                        result.volumeId = int.Parse(value);
                    }
                    else if (key.Equals(DocumentNameProp, StringComparison.InvariantCultureIgnoreCase))
                    {
                        result.docName = value;
                    }
                    else if (key.Equals(DocumentPathProp, StringComparison.InvariantCultureIgnoreCase))
                    {
                        result.docPath = value;
                    }
                    else if (key.Equals(FilenameDelimiterProp, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // The delimiter keeps its surrounding whitespace, so the line "Delim= "
                        // yields a single space instead of an empty delimiter.
                        result.filenameDelimiter = valueWithoutTrim;
                    }
                    else if (key.Equals(FilenameTokenProp, StringComparison.InvariantCultureIgnoreCase))
                    {
                        result.filenameTokens.Add(value);
                    }
                    else if (key.Equals(NameProp, StringComparison.InvariantCultureIgnoreCase))
                    {
                        result.name = value;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Each key that starts with the attribute prefix is parsed on its own. A profile that
        /// fails to parse is logged and skipped so the others still load, and every loaded user
        /// profile is marked applicable.
        /// </summary>
        private static List<ImportProfileItem> RetriveUserImportProfiles(WAUserSettings userSettingsObj)
        {
            List<ImportProfileItem> userProfiles = new List<ImportProfileItem>();
            foreach (string currentKey in userSettingsObj.GetKeysByPrefix(AttributeName, false))
            {
                try
                {
                    ImportProfileItem currentItem = DeserializeFromString(currentKey, userSettingsObj.GetUserAttribute(currentKey, false));
                    if (currentItem != null)
                    {
                        currentItem.type = ObjectOwnerType.CURRENT_USER;
                        currentItem.applicable = true;
                        userProfiles.Add(currentItem);

                    }
                }
                catch(Exception ex)
                {
                    Logger.LogImportantException(ex);
                }
            }
            return userProfiles;
        }

        /// <summary>
        /// Collects group profiles in four passes. It indexes every stored group document by its
        /// GroupSid attribute, then takes those of groups the session belongs to, plus Everyone, as
        /// applicable. Only for sessions with UserAndGroupSecurity does it add the remaining groups
        /// as not applicable, and finally it merges copies of the same profile found in several
        /// groups.
        /// </summary>
        private static List<ImportProfileItem> RetriveGroupImportProfiles(WARepository repo, WAUserSettings userSettingsObj)
        {
            var praseGroupName = new HashSet<string>();
            var groupSidstrToXmlDoc = new Dictionary<string, XmlDocument>();
            var userGroups = new List<ImportProfileItem> { };
            var xmlDoc = new XmlDocument();
            var idents = repo.SessionAdapter.GetGroupIdentities().ToList();
            idents.Add(new SecurityIdentifier("S-1-1-0")); // for everyone group
            foreach (KeyValuePair<string, string> kv in userSettingsObj.GetEveryoneAttributes(GroupAttributeName))
            {
                // xmlDoc is reused for loading, so each map entry stores a deep clone; without
                // CloneNode every value would be the same document holding the last loaded text. A
                // later document with the same SID replaces an earlier one.
                xmlDoc.LoadXml(kv.Value);
                XmlAttribute groupDirectorySidProp = xmlDoc.SelectSingleNode(SidNodePath).Attributes[GroupSidProp];
                var directorySidStr = groupDirectorySidProp == null ? "" : groupDirectorySidProp.Value;
                groupSidstrToXmlDoc[directorySidStr] = (XmlDocument)xmlDoc.CloneNode(true);
            }
            foreach (KeyValuePair<string, XmlDocument> kv in groupSidstrToXmlDoc)
            {
                var key = new SecurityIdentifier(kv.Key);
                // SecurityIdentifier compares by value, so Contains matches the SID no matter
                // which instance produced it.
                if (idents.Contains(key))
                {
                    var groupName = repo.GetAccountName(key);
                    xmlDoc = kv.Value;
                    // A SID whose account name resolves to null contributes no profiles but is
                    // still marked as handled.
                    if (xmlDoc != null && groupName != null)
                    {
                        userGroups.AddRange(RetrieveGroupImportProfileItems(xmlDoc, key.ToString(), groupName, true));
                    }
                    praseGroupName.Add(key.ToString());
                }
            }
            if (repo.SessionAdapter.HasAnyPrivileges(Privileges.UserAndGroupSecurity))
            {
                foreach (KeyValuePair<string, XmlDocument> kv in groupSidstrToXmlDoc)
                {
                    var key = new SecurityIdentifier(kv.Key);
                    // Skips groups already taken as applicable, so no group is listed twice.
                    if (!praseGroupName.Contains(key.ToString()))
                    {
                        try
                        {
                            // A repository error while resolving the account name is caught below,
                            // and the group is skipped.
                            var groupName = repo.GetAccountName(key);
                            xmlDoc = kv.Value;
                            if (xmlDoc != null && groupName != null)
                            {
                                userGroups.AddRange(RetrieveGroupImportProfileItems(xmlDoc, key.ToString(), groupName, false));
                            }
                        }
                        catch (ObnevioRepositoryException ex)
                        {
                            var message = ex.ErrorCode;
                        }
                    }
                }
            }

            var retProfiles = new List<ImportProfileItem>();

            // Two items merge only when their names are equal (case-sensitive) and their raw texts
            // are equal after whitespace is removed. The merged item unions the group SIDs and
            // names and is applicable if any source was. Example: an identical "Scans" in group A
            // (member) and group B (not a member) becomes one applicable item with SIDs [A, B].
            foreach (ImportProfileItem profile in userGroups)
            {
                bool matched = false;
                foreach (ImportProfileItem existingProfile in retProfiles)
                {
                    if (existingProfile.name == profile.name &&
                        String.Equals(StringUtil.RemoveWhitespace(existingProfile.rawValue), StringUtil.RemoveWhitespace(profile.rawValue)))
                    {
                        existingProfile.importProfileGroupSids = (existingProfile.importProfileGroupSids).Union(profile.importProfileGroupSids).ToArray();
                        existingProfile.importProfileGroupNames = (existingProfile.importProfileGroupNames).Union(profile.importProfileGroupNames).ToArray();
                        existingProfile.applicable = existingProfile.applicable || profile.applicable;
                        matched = true;
                    }
                }
                if (!matched)
                {
                    retProfiles.Add(profile);
                }
            }

            return retProfiles;
        }

        /// <summary>
        /// Each Profile element under the root becomes one GROUP item tied to this single SID and
        /// group name; rawValue keeps the unparsed text for the merge step. Parse errors are not
        /// caught here and pass to the caller.
        /// </summary>
        private static List<ImportProfileItem> RetrieveGroupImportProfileItems(XmlDocument xmlDoc, string importProfileGroupSid, string importProfileGroupName, bool applicable)
        {
            List<ImportProfileItem> retVal = new List<ImportProfileItem>();
            XmlNodeList profileNodeList = xmlDoc.SelectNodes(SidNodePath + "/" + SettingNodeName);
            foreach (XmlNode profileNode in profileNodeList)
            {
                ImportProfileItem currentItem = DeserializeFromString("[" + AttributeName + "]", profileNode.InnerText);
                if (currentItem != null)
                {
                    currentItem.type = ObjectOwnerType.GROUP;
                    currentItem.importProfileGroupSids = new string[] { importProfileGroupSid };
                    currentItem.importProfileGroupNames = new string[] { importProfileGroupName };
                    currentItem.applicable = applicable;
                    currentItem.rawValue = profileNode.InnerText;
                    retVal.Add(currentItem);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Both supported types read the key "[ImportProfile]" plus the name; GROUP and any other
        /// type return null, so callers treat them as absent.
        /// </summary>
        private static string ReadProfileString(WARepository repo, WAUserSettings userSettingsObj, string profileName, ObjectOwnerType type)
        {
            string retString = null;
            switch (type)
            {
                case ObjectOwnerType.CURRENT_USER:
                    retString = userSettingsObj.GetUserAttribute(string.Format("[{0}]{1}", AttributeName, profileName), true);
                    break;
                case ObjectOwnerType.EVERYONE:
                    retString = userSettingsObj.GetEveryoneAttribute(string.Format("[{0}]{1}", AttributeName, profileName));
                    break;
                default:
                    break;
            }

            return retString;
        }

        /// <summary>
        /// Update runs for every type, including types that write nothing. For CURRENT_USER the
        /// write passes the prefix and the name as separate arguments, while EVERYONE uses the
        /// combined bracketed key.
        /// </summary>
        private static void WriteProfileString(WARepository repo, WAUserSettings userSettingsObj, string profileName, string profileContent, ObjectOwnerType type)
        {
            switch (type)
            {
                case ObjectOwnerType.CURRENT_USER:
                    userSettingsObj.SetXmlAttribute(AttributeName, profileName, profileContent);
                    break;
                case ObjectOwnerType.EVERYONE:
                    userSettingsObj.SetEveryoneAttribute(string.Format("[{0}]{1}", AttributeName, profileName), profileContent);
                    break;
                default:
                    break;
            }

            userSettingsObj.Update();
        }

        private static void WriteProfileToGroup(WARepository repo, WAUserSettings userSettingsObj, string groupSid, string profileContent)
        {
            string existingValue = GroupSettings.ReadFromGroupAttribute(repo, userSettingsObj, groupSid);
            if (String.IsNullOrEmpty(existingValue))
            {
                GroupSettings.WriteToGroupAttribute(repo, userSettingsObj, groupSid, profileContent);
            }
            else
            {
                GroupSettings.WriteToGroupAttribute(repo, userSettingsObj, groupSid, profileContent);
            }
        }

        /// <summary>
        /// Returns the first Profile element whose Name attribute equals profileName once both are
        /// lower-cased with the current culture. Elements without a Name attribute are ignored, and
        /// a null document returns null.
        /// </summary>
        private static XmlNode RetrieveProfileFromGroup(XmlDocument xmlDoc, string profileName)
        {
            if (xmlDoc != null)
            {
                XmlNodeList nodeList = xmlDoc.SelectNodes(SidNodePath + "/" + SettingNodeName);
                for (int i = 0; i < nodeList.Count; i++)
                {
                    XmlNode importProfileNode = nodeList[i];
                    XmlAttribute nameOfProfile = importProfileNode.Attributes[NameProp];
                    if (nameOfProfile != null && nameOfProfile.InnerText.ToLower() == profileName.ToLower())
                    {
                        return importProfileNode;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Creates an element with no namespace and appends it as the last child of node.
        /// </summary>
        private static XmlNode AddNode(XmlDocument xmldoc, XmlNode node, string name)
        {
            XmlNode retNode = xmldoc.CreateNode(XmlNodeType.Element, name, "");
            node.AppendChild(retNode);
            return retNode;
        }

        /// <summary>
        /// XmlAttributeCollection.Append replaces an existing attribute of the same name, so
        /// calling this again on a node updates the value instead of adding a second attribute.
        /// </summary>
        private static void SetAttribute(XmlDocument doc, XmlNode node, string name, string value)
        {
            XmlAttribute newAttribute = doc.CreateAttribute(name);
            newAttribute.Value = value;
            node.Attributes.Append(newAttribute);
        }
    }
}
