/*
 * Keeps the repository's custom Web Access tabs in an XML document with a CustomTabs root holding
 * CustomTab elements, read and written through the shared tabSource. Every method that changes
 * tabs follows the same order: check the caller's admin role, read the whole document, edit it in
 * memory through XPath navigators, write the whole document back, then return a fresh list from
 * GetCustomTabs, which reads it again. The nested CustomTabNode maps one CustomTab element's
 * attributes and child elements to typed properties, so the public methods work with names such as
 * Paths or EntryTypes. Folder paths are stored as entry IDs when they resolve and as raw text when
 * they do not, and GetCustomTabs turns both back into paths.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Authentication;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using System.Xml;
using System.Xml.XPath;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Helper methods for Web Access custom tabs.
    /// </summary>
    public class WACustomTabs
    {
        /// <summary>
        /// Set once by the static constructor and shared by every method. Each call asks it for a
        /// new copy of the document instead of keeping one between calls.
        /// </summary>
        private static ICustomTabsSource tabSource;

        static WACustomTabs()
        {
            tabSource = new CustomTabsSource();
        }

        /// <summary>
        /// Retrieves the list of WA tabs in this repository.
        /// </summary>
        /// <param name="repo">repo</param>
        /// <returns>returns a list of WACustomTab objects</returns>
        public static WACustomTab[] GetCustomTabs(WARepository repo)
        {
            // Builds one WACustomTab for each CustomTab element, in document order. A tab whose
            // node throws while being read, for example because its Guid attribute is missing or
            // malformed, is dropped without affecting the others. If reading the document itself
            // fails, the exception goes to ErrorHandler.Standardize and, if that call returns, the
            // tabs gathered so far are returned.
            List<WACustomTab> tabList = new List<WACustomTab>();
            try
            {
                XmlDocument tabsFile = tabSource.ReadCustomTabsFile(repo);
                XPathNodeIterator nodes = tabsFile.CreateNavigator().Select("/CustomTabs/CustomTab");
                while (nodes.MoveNext())
                {
                    try
                    {
                        CustomTabNode tabNode = new CustomTabNode(nodes.Current);

                        List<WACustomTabFolderPath> paths = new List<WACustomTabFolderPath>();
                        // hasPaths separates a tab with no path elements at all, which gets Paths
                        // null, from one whose TabPaths or TabEntryIds element exists but yields
                        // nothing, which gets an empty array. For example, a tab holding only
                        // TabEntryIds whose single ID no longer resolves ends up with an empty
                        // Paths array.
                        bool hasPaths = false;
                        if (tabNode.Paths != null)
                        {
                            hasPaths = true;
                            // Paths stored as text are the ones that did not resolve to an entry
                            // when the tab was saved. They come first in the list, before the
                            // paths rebuilt from IDs.
                            paths.AddRange(tabNode.Paths);
                        }
                        if (tabNode.EntryIds != null)
                        {
                            hasPaths = true;
                            // Only the parent path and name columns are requested, which is all
                            // that is needed to rebuild each entry's full path.
                            EntryListingSettings settings = new EntryListingSettings();
                            settings.AddColumn(SystemColumn.PathName);
                            settings.AddColumn(SystemColumn.Name);

                            foreach (WACustomTabEntryId entryId in tabNode.EntryIds)
                            {
                                // Each stored ID is looked up with the caller's session. An ID
                                // that cannot be listed, such as one for a deleted entry, throws
                                // and is skipped by the catch below, so the tab loses that path
                                // without any error.
                                try
                                {
                                    // get the path from the ID
                                    SingleEntryListing listing = new SingleEntryListing(entryId.EntryId, settings, repo.Session);
                                    listing.GetDatumAsString(1, SystemColumn.PathName);
                                    listing.GetDatumAsString(1, SystemColumn.Name);
                                    string path = null;
                                    if (entryId.EntryId == 1) // the repository root folder's path is "\"
                                    {
                                        path = @"\";
                                    }
                                    else
                                    {
                                        // For any other entry, EntryPath.Make joins the parent's
                                        // path with the entry's own name to form the full path.
                                        path = EntryPath.Make(listing.GetDatumAsString(1, SystemColumn.PathName), listing.GetDatumAsString(1, SystemColumn.Name));
                                    }
                                    WACustomTabFolderPath pathObj = new WACustomTabFolderPath
                                    {
                                        Path = path,
                                        IncludeSubfolders = entryId.IncludeSubfolders
                                    };
                                    paths.Add(pathObj);
                                }
                                catch
                                {
                                    // not a valid entry Id
                                }
                            }
                        }

                        // EntryTypes always yields an array here, because the node falls back to
                        // three default types when the attribute is absent. Location is passed on
                        // as its integer value.
                        tabList.Add(new WACustomTab
                        {
                            Name = tabNode.Name,
                            Url = tabNode.Url,
                            Guid = tabNode.Guid.ToString(),
                            Location = (int)tabNode.Location,
                            Paths = hasPaths ? paths.ToArray() : null,
                            EntryTypes = tabNode.EntryTypes.Select(t => (int)t).ToArray(),
                            LimitToTemplates = tabNode.LimitToTemplates,
                            TemplateIDs = tabNode.TemplateIDs,
                            LimitToTrustees = tabNode.LimitToTrustees,
                            TrusteeIDs = tabNode.TrusteeIDs
                        });
                    }
                    catch
                    {
                        // just skip this tab, it's invalid
                    }
                }
            }
            catch (System.Exception ex)
            {
                ErrorHandler.Standardize(ex);
            }
            return tabList.ToArray();
        }

        /// <summary>
        /// Guards every method that writes the tabs file. Reading through GetCustomTabs has no such
        /// check. The exception text comes from the localized string table.
        /// </summary>
        private static void IsAdminRoleCheck(WARepository repo)
        {
            if (repo.AdminRole == false)
            {
                throw new InvalidCredentialException(StringTable.GetString("ACCESS_IS_DENIED"));
            }
        }

        /// <summary>
        /// Retrieves a specific WA tab in this repository.
        /// </summary>
        /// <param name="repo">repo</param>
        /// <param name="guid">guid of the tab</param>
        /// <returns>returns a WACustomTab object</returns>
        public static WACustomTab GetCustomTab(WARepository repo, string guid)
        {
            // Compares against the text from Guid.ToString, which is lowercase and hyphenated, so
            // the guid argument must be in that same form to match. Returns null when nothing
            // matches. The whole list is read and rebuilt on each call.
            return GetCustomTabs(repo).Where(t => t.Guid == guid).FirstOrDefault();
        }

        /// <summary>
        /// Returns a serialized array of custom tabs based on a given location
        /// </summary>
        /// <param name="repo">repo</param>
        /// <param name="locationFlag">Location filter used to filter return values</param>
        /// <returns>string</returns>
        public static string GetCustomTabsJson(WARepository repo, CustomTabLocation locationFlag)
        {
            JavaScriptSerializer ser = new JavaScriptSerializer();
            // A locationFlag of 0 returns every tab. Any other value is treated as bit flags and
            // keeps the tabs that share at least one bit with it. For example, flag 1 keeps a tab
            // whose Location is 3, since 1 & 3 = 1, but drops one whose Location is 2, since 1 & 2
            // = 0.
            return ser.Serialize(((int)locationFlag == 0
                ? GetCustomTabs(repo)
                : GetCustomTabs(repo).Where(t => (((int)locationFlag) & (int)t.Location) > 0)));
        }

        /// <summary>
        /// Add a new custom tab into the repository.
        /// </summary>
        /// <param name="repo">repo</param>
        /// <param name="customTab">the custom tab to save</param>
        /// <returns>returns the new list of custom tabs</returns>
        public static WACustomTab[] AddCustomTab(WARepository repo, WACustomTab customTab)
        {
            // Name and Url are checked before the role check, so a malformed request fails with
            // ArgumentException even for a caller who is not an admin.
            if (customTab == null || string.IsNullOrEmpty(customTab.Name) || string.IsNullOrEmpty(customTab.Url))
            {
                // invalid attempt
                throw new System.ArgumentException();
            }
            IsAdminRoleCheck(repo);
            XmlDocument tabsFile = tabSource.ReadCustomTabsFile(repo);
            XPathNavigator cl = tabsFile.CreateNavigator();
            XPathNavigator cl2 = cl.Clone();
            XPathNodeIterator nodes = cl.Select("/CustomTabs");
            // The document must have a CustomTabs root. The new empty CustomTab element becomes
            // its first child, so new tabs appear at the top of the list.
            nodes.MoveNext();
            nodes.Current.PrependChildElement(null, "CustomTab", null, null);
            nodes = cl.Select("/CustomTabs/CustomTab[1]"); // we just inserted 
            nodes.MoveNext();
            System.Guid guid;
            // cl2 is a clone over the same document, so the search also sees the element just
            // inserted, which has no Guid attribute yet and never matches. A new Guid is drawn
            // until no existing tab carries it.
            do
            {
                // do a guid exist check
                guid = System.Guid.NewGuid();
            } while (cl2.Select(string.Format("/CustomTabs/CustomTab[@Guid=\"{0}\"]", guid.ToString())).Count > 0);
            // All attributes and children are set on the in-memory document first. If a setter
            // throws, such as the Url setter rejecting a scheme, the exception escapes before
            // WriteCustomTabsFile, and the stored file keeps its old content.
            CreateCustomTabNode(repo.Session, customTab, nodes.Current, guid);
            tabSource.WriteCustomTabsFile(repo, tabsFile);
            return GetCustomTabs(repo);
        }

        /// <summary>
        /// Fills one CustomTab element from the client's tab. Both add and edit use it, so every
        /// property is written over whatever the node already held. Each client path is looked up
        /// once: a path that resolves is stored as an entry ID with its subfolder flag, and one
        /// that does not is kept as raw text under TabPaths. When customTab.Paths is null, both
        /// lists stay null and the setters remove any TabPaths and TabEntryIds children.
        /// </summary>
        private static void CreateCustomTabNode(ISession session, WACustomTab customTab, XPathNavigator node, System.Guid guid)
        {
            List<WACustomTabFolderPath> invalidPaths = null;
            List<WACustomTabEntryId> validEntryIds = null;
            if (customTab.Paths != null)
            {
                invalidPaths = new List<WACustomTabFolderPath>();
                validEntryIds = new List<WACustomTabEntryId>();
                foreach (WACustomTabFolderPath entryPath in customTab.Paths)
                {
                    try
                    {
                        using (EntryInfo info = Entry.GetEntryInfo(entryPath.Path, session))
                        {
                            WACustomTabEntryId id = new WACustomTabEntryId
                            {
                                EntryId = info.Id,
                                IncludeSubfolders = entryPath.IncludeSubfolders
                            };
                            validEntryIds.Add(id);
                        }
                    }
                    catch (System.Exception)
                    {
                        // not a valid entry
                        invalidPaths.Add(entryPath);
                    }
                }
            }
            // Before EntryTypes is stored, any integer that is not a defined EntryType value is
            // dropped.
            CustomTabNode tabNode = new CustomTabNode(node)
            {
                Name = customTab.Name,
                Url = customTab.Url,
                Guid = guid,
                Location = (CustomTabLocation)customTab.Location,
                Paths = invalidPaths == null ? null : invalidPaths.ToArray(),
                EntryIds = validEntryIds == null ? null : validEntryIds.ToArray(),
                EntryTypes = customTab.EntryTypes == null ? null : customTab.EntryTypes.Where(t => System.Enum.IsDefined(typeof(EntryType), t)).Select(t => (EntryType)t).ToArray(),
                LimitToTemplates = customTab.LimitToTemplates,
                LimitToTrustees = customTab.LimitToTrustees,
            };
            // Template and trustee IDs are written only when their limit flag is set. Otherwise
            // those attributes keep whatever value the node already had.
            if (customTab.LimitToTemplates)
            {
                tabNode.TemplateIDs = customTab.TemplateIDs;
            }
            if (customTab.LimitToTrustees)
            {
                tabNode.TrusteeIDs = customTab.TrusteeIDs;
            }
        }

        /// <summary>
        /// Edit a existing custom tab in the repository.
        /// </summary>
        /// <param name="repo">repo</param>
        /// <param name="customTab">the custom tab to save</param>
        /// <returns>returns the new list of custom tabs</returns>
        public static WACustomTab[] EditCustomTab(WARepository repo, WACustomTab customTab)
        {
            // Guid is also required here because it selects the element to overwrite.
            if (customTab == null || string.IsNullOrEmpty(customTab.Name) || string.IsNullOrEmpty(customTab.Url) || string.IsNullOrEmpty(customTab.Guid))
            {
                // invalid attempt
                throw new System.ArgumentException();
            }
            IsAdminRoleCheck(repo);
            string guid = customTab.Guid; // save the old one off
            // Parsing happens before the file is read, so a guid that is not in a valid Guid
            // format throws here, and nothing is read or written.
            System.Guid tabGuid = new System.Guid(guid);
            XmlDocument tabsFile = tabSource.ReadCustomTabsFile(repo);
            XPathNodeIterator nodes = tabsFile.CreateNavigator().Select(string.Format("/CustomTabs/CustomTab[@Guid=\"{0}\"]", guid));
            // If no tab has this Guid, the edit is refused instead of writing onto whatever node
            // the navigator is on.
            if (!nodes.MoveNext())
            {
                throw new System.ArgumentException();
            }
            // The existing element's attributes are overwritten in place, so the tab keeps its
            // position in the list and its Guid.
            CreateCustomTabNode(repo.Session, customTab, nodes.Current, tabGuid);
            tabSource.WriteCustomTabsFile(repo, tabsFile);
            return GetCustomTabs(repo);
        }

        /// <summary>
        /// Remove custom tabs from the repository.
        /// </summary>
        /// <param name="repo">repo</param>
        /// <param name="guids">An array of Guids that identifies the custom tabs to remove</param>
        /// <returns>returns the new list of custom tabs</returns>
        public static WACustomTab[] RemoveCustomTabs(WARepository repo, string[] guids)
        {
            // The admin check and the read happen even when guids is null or empty. In that case
            // nothing is written and the current list is returned.
            IsAdminRoleCheck(repo);
            XmlDocument tabsFile = tabSource.ReadCustomTabsFile(repo);
            if (guids != null && guids.Length > 0)
            {
                XPathNavigator nav1 = tabsFile.CreateNavigator();
                foreach (string guid in guids)
                {
                    System.Guid parsedGuid;
                    // Strings that do not parse as a Guid are skipped and never placed into the
                    // XPath query.
                    if (!System.Guid.TryParse(guid, out parsedGuid))
                    {
                        continue;
                    }
                    // A new clone is taken for each guid so every search starts from the document
                    // root. Every matching element is deleted, not just the first.
                    XPathNodeIterator nodes = nav1.Clone().Select(string.Format("/CustomTabs/CustomTab[@Guid=\"{0}\"]", guid));
                    while (nodes.MoveNext())
                    {
                        nodes.Current.DeleteSelf();
                    }
                }
                // The file is written once, after all deletions, even when no guid matched
                // anything.
                tabSource.WriteCustomTabsFile(repo, tabsFile);
            }
            return GetCustomTabs(repo);
        }

        /// <summary>
        /// Moves the custom tab from its old location to a new location
        /// </summary>
        /// <param name="repo">repo</param>
        /// <param name="guid">guid of the custom tab</param>
        /// <param name="newLocation">Index of the location to insert the custom tab</param>
        /// <returns>returns the new list of custom tabs</returns>
        public static WACustomTab[] ReorderCustomTab(WARepository repo, string guid, int newLocation)
        {
            // newLocation is a 1-based position counted after the moved tab has been taken out. 0
            // puts it first, n puts it right after the tab now at position n, and a value past the
            // end, or a negative one, puts it last. For example, with tabs A, B, C, D, moving A
            // with newLocation 2 first leaves B, C, D, then inserts A after C, giving B, C, A, D.
            IsAdminRoleCheck(repo);
            XmlDocument tabsFile = tabSource.ReadCustomTabsFile(repo);
            System.Guid parsedGuid;
            if (!string.IsNullOrEmpty(guid) && System.Guid.TryParse(guid, out parsedGuid))
            {
                XPathNavigator mainWebAccess = tabsFile.CreateNavigator();
                XPathNodeIterator nodes = mainWebAccess.Select(string.Format("/CustomTabs/CustomTab[@Guid=\"{0}\"]", guid));
                if (nodes.MoveNext())
                {
                    // The clone is taken before DeleteSelf so the removed element can still be
                    // reached as the source for the insert below.
                    XPathNavigator removedTab = nodes.Current.Clone();
                    nodes.Current.DeleteSelf();
                    if (newLocation == 0) // put it at the top
                    {
                        // The navigator starts at the document root and must be moved onto
                        // CustomTabs before the tab can become its first child.
                        mainWebAccess.MoveToChild("CustomTabs", "");
                        mainWebAccess.PrependChild(removedTab);
                    }
                    else
                    {
                        nodes = mainWebAccess.Select(string.Format("/CustomTabs/CustomTab[{0}]", newLocation));
                        if (nodes.MoveNext())
                        {
                            nodes.Current.InsertAfter(removedTab);
                        }
                        else // put it at the end
                        {
                            // mainWebAccess is still at the document root here, so it moves to
                            // CustomTabs before the append.
                            mainWebAccess.MoveToChild("CustomTabs", "");
                            mainWebAccess.AppendChild(removedTab);
                        }
                    }
                }
                // The file is written whenever the guid parses, even if no tab with it was found
                // and nothing moved.
                tabSource.WriteCustomTabsFile(repo, tabsFile);
            }
            return GetCustomTabs(repo);
        }

        /// <summary>
        /// Wraps the navigator for one CustomTab element. Each property reads from or writes to
        /// that element directly, so setting a property changes the in-memory document at once.
        /// </summary>
        private class CustomTabNode : TabNodeBase
        {
            public CustomTabNode(XPathNavigator node) : base(node)
            {
            }

            public string Name
            {
                get
                {
                    return GetAttribute("Name");
                }
                set
                {
                    SetAttribute("Name", value);
                }
            }

            public string Url
            {
                get
                {
                    return GetAttribute("Url");
                }
                set
                {
                    Regex urlRegex = new Regex(@"^[A-Za-z][A-Za-z\d.+-]*:\/*[^\/]+");
                    Match uriSchemeMatch = urlRegex.Match(value);
                    if (uriSchemeMatch.Success)
                    {
                        System.Uri uri = new System.Uri(uriSchemeMatch.Groups[0].Value, System.UriKind.Absolute);
                        switch (uri.Scheme.ToLower())
                        {
                            case "http":
                            case "https":
                                break;
                            default:
                                throw new System.UriFormatException();
                        }
                    }
                    SetAttribute("Url", value);
                }
            }

            public System.Guid Guid
            {
                get
                {
                    // Throws when the attribute is missing or is not a valid Guid. GetCustomTabs
                    // relies on this to drop such tabs.
                    return new System.Guid(GetAttribute("Guid"));
                }
                set
                {
                    SetAttribute("Guid", value.ToString());
                }
            }

            public CustomTabLocation Location
            {
                get
                {
                    int locationInt;
                    // A missing or non-numeric Location attribute falls back to 3.
                    if (!int.TryParse(GetAttribute("Location"), out locationInt))
                    {
                        locationInt = 3;
                    }
                    return (CustomTabLocation)locationInt;
                }
                set
                {
                    SetAttribute("Location", ((int)value).ToString());
                }
            }

            public WACustomTabFolderPath[] Paths
            {
                get
                {
                    // Works on a clone so m_node stays on the CustomTab element for the other
                    // properties. A missing TabPaths child gives null, while an empty one gives an
                    // empty array. Each TabPath's text is the path, and its Subfolders attribute
                    // defaults to false.
                    XPathNavigator paths = m_node.Clone();
                    if (paths.MoveToChild("TabPaths", ""))
                    {
                        List<WACustomTabFolderPath> results = new List<WACustomTabFolderPath>();
                        if (paths.MoveToChild("TabPath", ""))
                        {
                            do
                            {
                                WACustomTabFolderPath path = new WACustomTabFolderPath();
                                path.Path = paths.Value;
                                path.IncludeSubfolders = StringUtil.GetBooleanValue(paths.GetAttribute("Subfolders", ""), false);
                                results.Add(path);
                            } while (paths.MoveToNext("TabPath", ""));
                        }
                        return results.ToArray();
                    }
                    return null;
                }
                set
                {
                    XPathNavigator paths = m_node.Clone();
                    // Null removes the TabPaths child altogether, so the getter reports null
                    // again.
                    if (value == null)
                    {
                        if (paths.MoveToChild("TabPaths", ""))
                        {
                            paths.DeleteSelf();
                        }
                        return;
                    }
                    else
                    {
                        if (!paths.MoveToChild("TabPaths", ""))
                        {
                            paths.AppendChild("<TabPaths />");
                            paths.MoveToChild("TabPaths", "");
                        }
                        else
                        {
                            // An existing TabPaths element is replaced by an empty one, which
                            // drops every old TabPath before the new ones are appended.
                            paths.ReplaceSelf("<TabPaths />");
                        }
                        foreach (WACustomTabFolderPath path in value)
                        {
                            // An XmlWriter writes each element, so the path is escaped as XML
                            // text. IncludeSubfolders is written as True or False.
                            using (XmlWriter writer = paths.AppendChild())
                            {
                                writer.WriteStartElement("TabPath");
                                writer.WriteAttributeString("Subfolders", path.IncludeSubfolders.ToString());
                                writer.WriteString(path.Path);
                                writer.WriteEndElement();
                            }
                        }
                    }
                }
            }

            public WACustomTabEntryId[] EntryIds
            {
                get
                {
                    // Same shape as Paths: a missing TabEntryIds child gives null and an empty one
                    // gives an empty array. A TabEntryId whose text is not an integer is skipped,
                    // so "12" is kept while "abc" is dropped.
                    XPathNavigator fileIds = m_node.Clone();
                    if (fileIds.MoveToChild("TabEntryIds", ""))
                    {
                        List<WACustomTabEntryId> results = new List<WACustomTabEntryId>();
                        if (fileIds.MoveToChild("TabEntryId", ""))
                        {
                            do
                            {
                                int entryId;
                                if (int.TryParse(fileIds.Value, out entryId))
                                {
                                    WACustomTabEntryId id = new WACustomTabEntryId();
                                    id.EntryId = entryId;
                                    id.IncludeSubfolders = StringUtil.GetBooleanValue(fileIds.GetAttribute("Subfolders", ""), false);
                                    results.Add(id);
                                }
                            } while (fileIds.MoveToNext("TabEntryId", ""));
                        }
                        return results.ToArray();
                    }
                    return null;
                }
                set
                {
                    XPathNavigator fileIds = m_node.Clone();
                    if (value == null)
                    {
                        if (fileIds.MoveToChild("TabEntryIds", ""))
                        {
                            fileIds.DeleteSelf();
                        }
                        return;
                    }
                    else
                    {
                        if (!fileIds.MoveToChild("TabEntryIds", ""))
                        {
                            fileIds.AppendChild("<TabEntryIds />");
                            fileIds.MoveToChild("TabEntryIds", "");
                        }
                        else
                        {
                            fileIds.ReplaceSelf("<TabEntryIds />");
                        }
                        foreach (WACustomTabEntryId id in value)
                        {
                            // Built as a formatted string because the values are a bool and an
                            // int, whose text contains no characters that need XML escaping.
                            fileIds.AppendChild(string.Format("<TabEntryId Subfolders=\"{0}\">{1}</TabEntryId>", id.IncludeSubfolders.ToString(), id.EntryId));
                        }
                    }
                }
            }

            public EntryType[] EntryTypes
            {
                get
                {
                    XPathNavigator node = m_node.Clone();
                    // There are three cases. An absent attribute gives the default of Folder,
                    // Document and Shortcut, and an empty one gives no types. Otherwise each
                    // comma-separated part is kept only if it is an integer defined in EntryType.
                    if (node.MoveToAttribute("Types", ""))
                    {
                        string types = GetAttribute("Types");
                        if (string.IsNullOrEmpty(types))
                        {
                            return new EntryType[0]; // none selected, don't return the default
                        }
                        return types.Split(',').Where(s =>
                            {
                                int value = 0;
                                return int.TryParse(s, out value) && System.Enum.IsDefined(typeof(EntryType), value);
                            })
                            .Select(s => (EntryType)System.Enum.Parse(typeof(EntryType), s))
                            .ToArray();
                    }
                    return new EntryType[] { EntryType.Folder, EntryType.Document, EntryType.Shortcut }; // the default is all 3 type
                }
                set
                {
                    // A null value writes an empty attribute, which reads back as no types rather
                    // than the default three.
                    SetAttribute("Types", value == null ? string.Empty : string.Join(",", value.Select(t => (int)t)));
                }
            }

            public bool LimitToTemplates
            {
                get
                {
                    bool limitToTemplates;
                    // A missing or unparsable value reads as false. The setter writes True or
                    // False, which bool.TryParse accepts.
                    if (!bool.TryParse(GetAttribute("LimitToTemplates"), out limitToTemplates))
                    {
                        limitToTemplates = false;
                    }
                    return limitToTemplates;
                }
                set
                {
                    SetAttribute("LimitToTemplates", value.ToString());
                }
            }

            public int[] TemplateIDs
            {
                get
                {
                    XPathNavigator node = m_node.Clone();
                    if (node.MoveToAttribute("TemplateIDs", ""))
                    {
                        string templateIDs = GetAttribute("TemplateIDs");
                        if (string.IsNullOrEmpty(templateIDs))
                        {
                            return new int[0]; // none selected, don't return the default
                        }
                        // Non-integer parts are dropped, so "4,x,7" reads as 4 and 7. A missing
                        // attribute and an empty one both give an empty array.
                        return templateIDs.Split(',').Where(s =>
                        {
                            int value = 0;
                            return int.TryParse(s, out value);
                        })
                        .Select(s => int.Parse(s))
                        .ToArray();
                    }
                    return new int[0];
                }
                set
                {
                    // Null is stored as an empty attribute, which reads back as an empty array.
                    SetAttribute("TemplateIDs", value == null ? string.Empty : string.Join(",", value.Select(t => t)));
                }
            }

            public bool LimitToTrustees
            {
                get
                {
                    bool limitToTrustees;
                    // Parsed the same way as LimitToTemplates: anything that is not a valid bool
                    // string reads as false.
                    if (!bool.TryParse(GetAttribute("LimitToTrustees"), out limitToTrustees))
                    {
                        limitToTrustees = false;
                    }
                    return limitToTrustees;
                }
                set
                {
                    SetAttribute("LimitToTrustees", value.ToString());
                }
            }

            public string[] TrusteeIDs
            {
                get
                {
                    XPathNavigator node = m_node.Clone();
                    if (node.MoveToAttribute("TrusteeIDs", ""))
                    {
                        string trusteeIDs = GetAttribute("TrusteeIDs");
                        if (string.IsNullOrEmpty(trusteeIDs))
                        {
                            return new string[0]; // none selected, don't return the default
                        }
                        // Parts are returned without filtering, so "a,,b" gives three items, the
                        // middle one empty.
                        return trusteeIDs.Split(',');
                    }
                    return new string[0];
                }
                set
                {
                    // Null is stored as an empty attribute, which the getter returns as an empty
                    // array.
                    SetAttribute("TrusteeIDs", value == null ? string.Empty : string.Join(",", value));
                }
            }
        }
    }
}
