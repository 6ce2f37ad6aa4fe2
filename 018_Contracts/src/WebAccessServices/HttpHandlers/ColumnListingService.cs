/*
 * Stores a user's column layouts for folder and search listings, manages named column profiles
 * owned by the current user or by groups, and keeps a per-repository ordering of those profiles in
 * user-settings XML. Web methods resolve the repository from the session, turn incoming column
 * selections into column instances with NewConvert, and hand them to UpdateFolderDisplayHelper or
 * UpdateSearchDisplayHelper, which set them under a storage key and save. Profile methods read a
 * profile dictionary for one owner type and group, find an entry by name with
 * GetColumnProfileDataForMatchingName, change it and save the dictionary back; rename and delete
 * then also rewrite the order XML through SaveColumnOrderHelper. Every web method passes its
 * exceptions through ErrorHandler.Standardize.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Xml;
using Contracts.WebAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;

namespace WebAccessServices.HttpHandlers
{
    /// <summary>
    /// The session-state marker interfaces make ASP.NET attach the session to the request, which
    /// every web method reads through context.Session; IReadOnlySessionState gives read-only access
    /// to it.
    /// </summary>
    public class ColumnListingService : BaseWAIHttpHandler, IReadOnlySessionState, IRequiresSessionState, IColumnListingService
    {
        /// <summary>
        /// Parses each selected column in input order. A column whose parse throws is logged and
        /// dropped, so the result can be shorter than the input, and an empty array gives an empty
        /// list. isRecycleBin is passed through to ParseColumn unchanged.
        /// </summary>
        private static List<NewXmlColumnInstance> NewConvert(SelectedColumn[] inColumns, WARepository repo, Boolean isRecycleBin = false)
        {
            var outColumns = new List<NewXmlColumnInstance>();
            
            foreach (var inColumn in inColumns)
            {
                try
                {
                    // The try sits inside the loop so one unparseable or repeated code loses only
                    // that column and not the rest of the selection.
                    outColumns.Add(NewColumnDisplayManager.ParseColumn(repo, inColumn.Code, inColumn.Width, isRecycleBin));
                }
                catch (Exception e)
                {
                    // duplicate entries may exist. Eat those silently for now.
                    Logger.LogInformationalException(e);
                }
            }
            return outColumns;
        }

        /// <summary>
        /// Maps folderId to the key the layout is stored under. A folder id of 0 or more uses its
        /// own id or the shared "allfolders" key, depending on the user setting. The special
        /// negative ids -1, -4, -6, -5, -8 and -7 each have a fixed key. Any other id, such as -2
        /// or -3, matches no branch, so nothing is set or saved and the call returns without an
        /// error.
        /// </summary>
        private void UpdateFolderDisplayHelper(WARepository repo, int folderId, string subview, List<NewXmlColumnInstance> columns)
        {
            if (folderId >= 0) // non special folders
            {
                if (repo.SettingsCache.GetUserSettings(repo, true).ColumnsDifferentForEachFolder)
                {
                    // Invariant culture keeps the key in plain digits whatever the thread culture,
                    // so folder 42 is always stored as "42".
                    repo.NewColumnDisplayManager.SetColumns(folderId.ToString(CultureInfo.InvariantCulture), columns);
                }
                else
                {
                    repo.NewColumnDisplayManager.SetColumns("allfolders", columns);
                }
                // SaveColumnDisplay follows SetColumns in each branch; the set alone is not
                // followed by a save anywhere else in this class.
                repo.NewColumnDisplayManager.SaveColumnDisplay();
            }
            else if (folderId == -1) // recycle bin
            {
                repo.NewColumnDisplayManager.SetColumns("recyclebin", columns);
                repo.NewColumnDisplayManager.SaveColumnDisplay();
            }
            else if (folderId == -4) // recently viewed
            {
                repo.NewColumnDisplayManager.SetColumns("recent", columns);
                repo.NewColumnDisplayManager.SaveColumnDisplay();
            }
            else if (folderId == -6)
            {
                repo.NewColumnDisplayManager.SetColumns("starred", columns);
                repo.NewColumnDisplayManager.SaveColumnDisplay();
            }
            else if (folderId == -5) // documents in process
            {
                repo.NewColumnDisplayManager.SetColumns("docsinuse", columns);
                repo.NewColumnDisplayManager.SaveColumnDisplay();
            }
            else if (folderId == -8) // cases column
            {
                // A non-empty subview gets its own key, so subview "open" stores under
                // "cases_open", while a null or empty subview stores under "cases".
                repo.NewColumnDisplayManager.SetColumns("cases" + (!string.IsNullOrEmpty(subview) ? "_" + subview : ""), columns);
                repo.NewColumnDisplayManager.SaveColumnDisplay();
            }
            else if (folderId == -7 && Listings.ParseRecordsSubview(subview) != Listings.RecordsSubview.Attachments) // all records column
            {
                // The raw subview string is the key here. A subview that parses as Attachments
                // fails the condition above, so its layout is never stored.
                repo.NewColumnDisplayManager.SetColumns(subview, columns);
                repo.NewColumnDisplayManager.SaveColumnDisplay();
            }
        }

        /// <summary>
        /// All searches share the single "search" key, so saving here replaces the layout for every
        /// search listing.
        /// </summary>
        public void UpdateSearchDisplayHelper(WARepository repo, List<NewXmlColumnInstance> columns)
        {
            repo.NewColumnDisplayManager.SetColumns("search", columns);
            repo.NewColumnDisplayManager.SaveColumnDisplay();
        }

        [WAWebMethod]
        public void UpdateFolderDisplay(string repoName, int folderId, string subview, SelectedColumn[] columns)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                var repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                // A folderId of -1 also tells the parser it is working on the recycle bin, the
                // same id the helper maps to the "recyclebin" key.
                UpdateFolderDisplayHelper(repo, folderId, subview, NewConvert(columns, repo, folderId == -1));
            }
            catch (Exception ex)
            {
                // The standardized exception is what the caller receives in place of the original
                // one, and every web method below uses the same pattern.
                throw ErrorHandler.Standardize(ex);
            }
        }

        [WAWebMethod]
        public void UpdateSearchDisplay(string repoName, SelectedColumn[] columns)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                var repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                // Search columns are parsed with the recycle-bin flag left at its default of
                // false.
                UpdateSearchDisplayHelper(repo, NewConvert(columns, repo));
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Static, and it takes the session object directly rather than reading context, so it can
        /// be called without a handler instance. It collects the user's own profiles first, then
        /// the group profiles that ReadColumnProfileFromGroup returns for includeAll.
        /// ApplyColumnOrder then decides the final order.
        /// </summary>
        public static List<ProfileNameInfo> GetAvailableColumnProfileNamesHelper(WebAccessSession WASession, string repoName, bool includeAll)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(WASession, repoName);

                WAUserSettings userSettingsObj = repo.SettingsCache.GetUserSettings(repo, true);

                // Profiles are read through a fresh NewXmlColumnDisplayManager, while per-folder
                // layouts go through repo.NewColumnDisplayManager.
                NewXmlColumnDisplayManager displayManager = new NewXmlColumnDisplayManager();

                List<ProfileNameInfo> columnData = new List<ProfileNameInfo>();

                // User profiles
                foreach (ColumnProfileNameInfo nameinfo in displayManager.ReadColumnProfileNames(repo, ObjectOwnerType.CURRENT_USER, null))
                {
                    columnData.Add(new ProfileNameInfo(nameinfo.Name, ObjectOwnerType.CURRENT_USER, null, null, true, nameinfo.RawValue, nameinfo.Id));
                }

                // Group profiles
                foreach (ProfileNameInfo nameinfo in displayManager.ReadColumnProfileFromGroup(repo, userSettingsObj, includeAll))
                {
                    columnData.Add(nameinfo);
                }

                return ApplyColumnOrder(repo, userSettingsObj, columnData);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Builds the result in two parts. For each stored order item, in stored order, the first
        /// still-unplaced applicable profile that matches is moved into the result. The leftovers
        /// are sorted by name, and applicable ones come before inapplicable ones. Example: stored
        /// order [B, A] with profiles A, B, D and an inapplicable C gives B, A, D, C. The
        /// columnData list passed in is emptied of the moved entries.
        /// </summary>
        private static List<ProfileNameInfo> ApplyColumnOrder(WARepository repo, WAUserSettings userSettingsObj, List<ProfileNameInfo> columnData)
        {
            // Check to see if the group or normal users have column orders.
            XmlDocument xmlDoc = userSettingsObj.GetXmlAttribute("[WebAccess]ColumnOrder", true);

            // Only Column entries under this repository's RepositoryColumns node are read; a null
            // document gives an empty list, so everything falls through to the name sort.
            List<ColumnOrderItem> unrelatedOrderItems = RetrieveColumnOrderItems(repo.Name, xmlDoc);
            List<ProfileNameInfo> orderedOrders = new List<ProfileNameInfo>();

            // The repeated GUIDs are computed once over the full list, before any entries are
            // moved, so the GUID check sees every profile.
            List<string> duplicateGuids = GetRepeatedGuids(columnData);

            foreach (var orderItem in unrelatedOrderItems)
            {
                foreach (var profileNameInfo in columnData)
                {
                    // Inapplicable profiles never take a stored position; they can only land in
                    // the tail of the result.
                    if (profileNameInfo.applicable && ColumnOrderMatches(profileNameInfo, orderItem, duplicateGuids))
                    {
                        orderedOrders.Add(profileNameInfo);
                        // Removing from the list being enumerated is safe only because the break
                        // leaves the inner foreach at once; without it the next iteration would
                        // throw InvalidOperationException.
                        columnData.Remove(profileNameInfo);
                        break;
                    }
                }
            }

            if (columnData.Count > 0)
            {
                // string.CompareTo is a culture-sensitive comparison, so the tail follows the
                // current culture's collation of names.
                columnData.Sort(delegate(ProfileNameInfo A, ProfileNameInfo B)
                {
                    return A.name.CompareTo(B.name);
                });
            }

            //Sort news ortings by applicable value
            var orderedApplicableOrder = new List<ProfileNameInfo>();
            var orderedInApplicableOrder = new List<ProfileNameInfo>();

            // A single pass keeps the name order within each half, so applicable and inapplicable
            // profiles each stay alphabetical.
            foreach (var profileNameInfo in columnData)
            {
                if (profileNameInfo.applicable)
                {
                    orderedApplicableOrder.Add(profileNameInfo);
                }
                else
                {
                    orderedInApplicableOrder.Add(profileNameInfo);
                }
            }
            orderedOrders.AddRange(orderedApplicableOrder);
            orderedOrders.AddRange(orderedInApplicableOrder);
            return orderedOrders;
        }

        /// <summary>
        /// Checks to see if the columnOrder item matches the searchinfo item by checking 
        /// guids and the fallack name if the guids don't work
        /// </summary>
        /// <param name="profileNameInfo"></param>
        /// <param name="orderItem"></param>
        /// <param name="repeatedGuids"></param>
        /// <returns></returns>
        private static bool ColumnOrderMatches(ProfileNameInfo profileNameInfo, ColumnOrderItem orderItem, List<string> repeatedGuids)
        {
            // A GUID match counts only when both GUIDs are non-empty and this GUID is not shared
            // by several profiles; the comparison ignores case. Otherwise the check falls back to
            // name and owner type. For example, two profiles that both carry GUID g skip the GUID
            // test and are matched by name.
            string guidString = profileNameInfo.columnProfileGuid;

            // If the column names don't have duplicate/empty guids and they match, we've got a winner
            if (!repeatedGuids.Contains(guidString) &&
                !string.IsNullOrEmpty(guidString) && !string.IsNullOrEmpty(orderItem.ColumnProfileGuid)
                && string.Equals(guidString.ToLower(), orderItem.ColumnProfileGuid.ToLower()))
            {
                return true;
            }
            // This fallback also runs when both GUIDs are present but differ, so a stored item
            // whose name matches ignoring case and whose type is equal still claims the profile.
            if (string.Equals(profileNameInfo.name.ToLower(), orderItem.Name.ToLower())
                 && profileNameInfo.type == orderItem.Type)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Groups the GUID values exactly, case-sensitively, and returns each value seen more than
        /// once. Null is a valid group key, so [a, a, b, null, null] gives [a, null], and profiles
        /// without a GUID never pass the GUID test.
        /// </summary>
        private static List<string> GetRepeatedGuids(List<ProfileNameInfo> columnProfiles)
        {
            return columnProfiles
                .Select(columnProfile => columnProfile.columnProfileGuid)
                .ToList()
                .GroupBy(x => x)
                .Where(group => group.Count() > 1)
                .Select(group => group.Key)
                .ToList();
        }

        /// <summary>
        /// Returns a new empty list on every call.
        /// </summary>
        private static List<ProfileNameInfo> GetGroupColumnProfileNamesHelper()
        {
            return new List<ProfileNameInfo>();
        }

        [WAWebMethod]
        public List<ProfileNameInfo> GetAvailableColumnProfileNames(string repoName, bool includeAll)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                // The WebAccessSession is taken from the HTTP session before the static helper
                // runs, and the helper then resolves the repository from it.
                return GetAvailableColumnProfileNamesHelper(
                            WebAccessSession.GetSessionObject(context.Session),
                            repoName,
                            includeAll);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// First removes this repository's node from the stored order XML and writes that back with
        /// Update. It then loads the order text, makes sure this repository has a node, and appends
        /// one Column element per item in array order. Array order is the order ApplyColumnOrder
        /// later follows. It returns false at the first item without a name. Returns true once the
        /// whole document is saved.
        /// </summary>
        public static bool SaveColumnOrderHelper(WARepository repo, string repoName, ColumnOrderItem[] newColumnOrder)
        {
            WAUserSettings userSettingsObj = repo.SettingsCache.GetUserSettings(repo, true);

            // If an old order exists, remove it.
            XmlDocument xmlDoc = userSettingsObj.GetXmlAttribute("WebAccess", "ColumnOrder");
            // This repository's existing order is removed and written back before the new order
            // is built. This prevents entries from the earlier save from lingering.
            if (xmlDoc != null)
            {
                // The lookup ignores case and returns only the first matching node, so only that
                // node is removed.
                XmlNode oldNode = RetrieveColumnOrderNode(repoName, xmlDoc);
                // The node was selected under /ColumnOrder, so its parent is the root ColumnOrder
                // element.
                if (oldNode != null) oldNode.ParentNode.RemoveChild(oldNode);
                userSettingsObj.SetXmlAttribute("WebAccess", "ColumnOrder", xmlDoc.OuterXml);
                userSettingsObj.Update();
            }
            string defaultXmlDoc = userSettingsObj.GetUserAttribute("[WebAccess]ColumnOrder", true);
            if (string.IsNullOrEmpty(defaultXmlDoc))
            {
                defaultXmlDoc = "<?xml version=\"1.0\" encoding=\"utf-8\"?><ColumnOrder></ColumnOrder>";
            }
            // LoadXml throws on malformed stored text, and the callers' catch blocks pass that
            // through ErrorHandler.Standardize.
            xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(defaultXmlDoc);
            // If the loaded text still holds a node for this repository, the new Column elements
            // are appended after its existing children rather than into a fresh node.
            XmlNode repositoryColumnsNode = RetrieveColumnOrderNode(repoName, xmlDoc);
            if (repositoryColumnsNode == null)
            {
                // The document root has to be named ColumnOrder; otherwise parentNode is null and
                // AddNode throws.
                XmlNode parentNode = xmlDoc.SelectSingleNode("/ColumnOrder");
                repositoryColumnsNode = AddNode(xmlDoc, parentNode, "RepositoryColumns");
                // The repository name is stored as given, and later lookups compare it ignoring
                // case.
                AddAttribute(xmlDoc, repositoryColumnsNode, "Database", repoName);
            }

            // Create the new node
            foreach (var orderItem in newColumnOrder)
            {
                // With items [A, "", C], A is added in memory and false is returned at the second
                // item. Nothing built in this loop is saved, but the removal above has already
                // been written and Update called.
                if (string.IsNullOrEmpty(orderItem.Name))
                {
                    return false; // failure, cannot create an entry when it has no name.
                }

                var columnNode = AddNode(xmlDoc, repositoryColumnsNode, "Column");
                AddAttribute(xmlDoc, columnNode, "Name", orderItem.Name);
                // The "D" format writes the enum's underlying integer in decimal, which
                // RetrieveColumnOrderItems reads back through an integer parse and a cast.
                AddAttribute(xmlDoc, columnNode, "Type", orderItem.Type.ToString("D"));
                // When the GUID is null the attribute is left out, so it reads back as null.
                if (orderItem.ColumnProfileGuid != null)
                    AddAttribute(xmlDoc, columnNode, "ColumnProfileGuid", orderItem.ColumnProfileGuid.ToString());
            }


            // OuterXml includes the XML declaration, so the saved text loads again as a full
            // document.
            userSettingsObj.SetXmlAttribute("WebAccess", "ColumnOrder", xmlDoc.OuterXml);
            userSettingsObj.Update();

            return true;
        }

        /// <summary>
        /// Returns this repository's Column entries in document order. An entry missing either the
        /// Name or the Type attribute is skipped. The integer cast to ObjectOwnerType does not
        /// check that the number is a defined member.
        /// </summary>
        private static List<ColumnOrderItem> RetrieveColumnOrderItems(string repoName, XmlDocument xmlDoc)
        {
            var orderItems = new List<ColumnOrderItem>();
            XmlNode repoNode = RetrieveColumnOrderNode(repoName, xmlDoc);
            if (repoNode != null)
            {
                // A relative XPath selects only direct Column children of the repository node.
                XmlNodeList nodeList = repoNode.SelectNodes("Column");
                for (int i = 0; i < nodeList.Count; ++i)
                {
                    XmlNode node = nodeList[i];
                    XmlAttribute NameAttribute = node.Attributes["Name"];
                    XmlAttribute TypeAttribute = node.Attributes["Type"];
                    XmlAttribute GuidAttribute = node.Attributes["ColumnProfileGuid"];

                    if (NameAttribute != null && TypeAttribute != null)
                    {
                        string Name = NameAttribute.InnerText;
                        ObjectOwnerType Type = (ObjectOwnerType)StringUtil.GetIntValue(TypeAttribute.Value, 1);
                        string columnProfileGuid = GuidAttribute == null ? null : GuidAttribute.InnerText;

                        orderItems.Add(new ColumnOrderItem(Name, Type, columnProfileGuid));
                    }
                }
            }
            return orderItems;
        }

        /// <summary>
        /// A null document gives null. Otherwise it returns the first RepositoryColumns node whose
        /// Database attribute equals repoName after both are lowercased, so "Main" and "main" refer
        /// to the same node.
        /// </summary>
        private static XmlNode RetrieveColumnOrderNode(string repoName, XmlDocument xmlDoc)
        {
            if (xmlDoc != null)
            {
                XmlNodeList nodeList = xmlDoc.SelectNodes("/ColumnOrder/RepositoryColumns");
                for (int i = 0; i < nodeList.Count; ++i)
                {
                    XmlNode node = nodeList[i];
                    XmlAttribute DatabaseAttribute = node.Attributes["Database"];

                    if (DatabaseAttribute != null && DatabaseAttribute.InnerText.ToLower() == repoName.ToLower())
                    {
                        return node;
                    }
                }
            }
            return null;
        }

        private static XmlNode AddNode(XmlDocument xmldoc, XmlNode node, string name)
        {
            // An empty namespace URI creates the element with no namespace, so the un-prefixed
            // XPath queries above can find it.
            XmlNode childNode = xmldoc.CreateNode(XmlNodeType.Element, name, "");
            // AppendChild puts the child last, so the order of calls becomes the document order
            // that RetrieveColumnOrderItems returns.
            node.AppendChild(childNode);
            return childNode;
        }

        private static XmlAttribute AddAttribute(XmlDocument xmldoc, XmlNode node, string name, string value)
        {
            XmlAttribute newAttribute = xmldoc.CreateAttribute(name);
            newAttribute.Value = value;
            // XmlAttributeCollection.Append replaces an attribute of the same name; here each call
            // targets a new node, so none is replaced.
            node.Attributes.Append(newAttribute);

            return newAttribute;
        }

        [WAWebMethod]
        public bool SaveColumnOrder(string repoName, ColumnOrderItem[] columnOrders)
        {
            try
            {
                CallTracer.GetCallTracer().TraceMethod();
                var repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                // Passes on the helper's result: false when any item has an empty name.
                return SaveColumnOrderHelper(repo, repoName, columnOrders);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// A null groupSids is treated as one group with an empty SID. Groups are tried in order
        /// and the first one whose profiles hold the name supplies the columns, which are applied
        /// to the folder the same way UpdateFolderDisplay does. When no group has the name, an
        /// exception is thrown. When the profile is found but the folder id has no branch in the
        /// helper, nothing is saved.
        /// </summary>
        [WAWebMethod]
        public void SetColumnProfile(string repoName, int folderID, string subview, string columnProfileName, ObjectOwnerType type, string[] groupSids)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                NewXmlColumnDisplayManager displayManager = new NewXmlColumnDisplayManager();

                if (groupSids == null)
                {
                    groupSids = new string[] { "" };
                }

                var foundGroupProfile = false;
                List<NewXmlColumnInstance> columns = new List<NewXmlColumnInstance>();
                foreach (string group in groupSids)
                {
                    Dictionary<ColumnProfileNameInfo, List<NewXmlColumnInstance>> profiles = displayManager.ReadColumnProfiles(repo, type, group);
                    Tuple<bool, KeyValuePair<ColumnProfileNameInfo, List<NewXmlColumnInstance>>> result = GetColumnProfileDataForMatchingName(columnProfileName, profiles);
                    foundGroupProfile = result.Item1; // indicates if profile was found
                    // When nothing matches, the result holds a default pair whose Value is null,
                    // so columns becomes null; it is only used when a profile was found.
                    columns = result.Item2.Value;
                    if (foundGroupProfile)
                    {
                        break;
                    }
                }

                if (foundGroupProfile)
                {
                    UpdateFolderDisplayHelper(repo, folderID, subview, columns);
                }
                else
                {
                    throw new Exception("Column profile not found.");
                }
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }


        [WAWebMethod]
        public void SetSearchColumnProfile(string repoName, string columnProfileName, ObjectOwnerType type, string[] groupSids)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                NewXmlColumnDisplayManager displayManager = new NewXmlColumnDisplayManager();

                bool foundProfile = false;
                List<NewXmlColumnInstance> columns = new List<NewXmlColumnInstance>();
                if (groupSids == null)
                {
                    groupSids = new string[] { "" };
                }
                foreach (string group in groupSids)
                {
                    Dictionary<ColumnProfileNameInfo, List<NewXmlColumnInstance>> profiles = displayManager.ReadColumnProfiles(repo, type, group);
                    Tuple<bool, KeyValuePair<ColumnProfileNameInfo, List<NewXmlColumnInstance>>> result = GetColumnProfileDataForMatchingName(columnProfileName, profiles);
                    foundProfile = result.Item1;
                    columns = result.Item2.Value;
                    if (foundProfile)
                    {
                        break;
                    }
                }

                // Unlike SetColumnProfile, a miss falls back to every group identity of the
                // session and accepts any name that matches ignoring case, without preferring an
                // exact match.
                if (foundProfile == false)
                {
                    // Each identity is converted with ToString to get the group string that
                    // ReadColumnProfiles is given.
                    List<string> groupSidStrings = repo.SessionAdapter.GetGroupIdentities().Select(sid => sid.ToString()).ToList();
                    foreach (string group in groupSidStrings)
                    {
                        Dictionary<ColumnProfileNameInfo, List<NewXmlColumnInstance>> profiles = displayManager.ReadColumnProfiles(repo, type, group);
                        foreach (KeyValuePair<ColumnProfileNameInfo, List<NewXmlColumnInstance>> profile in profiles)
                        {
                            // case insensitive check on whether names match
                            if (profile.Key.Name.Equals(columnProfileName, StringComparison.InvariantCultureIgnoreCase))
                            {
                                columns = profile.Value;
                                foundProfile = true;
                                break;
                            }
                        }
                        if (foundProfile)
                        {
                            break;
                        }
                    }
                }

                if (foundProfile == true)
                {
                    UpdateSearchDisplayHelper(repo, columns);
                }
                else
                {
                    throw new Exception("Column profile not found.");
                }
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        [WAWebMethod]
        public void SaveColumnProfile(string repoName, string columnProfileName, SelectedColumn[] columns, ObjectOwnerType type, string[] groupSids, string id = "")
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                var repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                NewXmlColumnDisplayManager displayManager = new NewXmlColumnDisplayManager();

                // Set the groupSids to an empty array if undefined as would be the case for a user type
                if (groupSids == null || groupSids.Length == 0)
                {
                    groupSids = new string[1]; //default initialize as empty/nulls
                }

                // A null or empty groupSids becomes one null element, so ReadColumnProfiles is
                // given a null group, unlike the empty string the other methods use. Distinct
                // saves a repeated SID only once.
                foreach (string group in groupSids.Distinct())
                {
                    Dictionary<ColumnProfileNameInfo, List<NewXmlColumnInstance>> profiles = displayManager.ReadColumnProfiles(repo, type, group);
                    // NewConvert is called for each group, so every group's dictionary receives
                    // its own list instance.
                    List<NewXmlColumnInstance> columnList = NewConvert(columns, repo);
                    string newId;
                    if (string.IsNullOrEmpty(id))
                    {
                        // Without an id, a new GUID names the profile and no existing entry is
                        // removed first.
                        newId = Guid.NewGuid().ToString();
                    }
                    else
                    {
                        // This overrides an existing saved column profile
                        newId = id;
                        // With an id, the entry matched by name is removed, an exact match before
                        // a case-insensitive one. For example, saving "Wide" with id x drops an
                        // existing "wide" and stores "Wide" under id x; the old entry's own id is
                        // not compared.
                        Tuple<bool, KeyValuePair<ColumnProfileNameInfo, List<NewXmlColumnInstance>>> result = GetColumnProfileDataForMatchingName(columnProfileName, profiles);
                        bool exists = result.Item1;
                        KeyValuePair<ColumnProfileNameInfo, List<NewXmlColumnInstance>> nameInfo = result.Item2;
                        if (exists)
                        {
                            ColumnProfileNameInfo key = nameInfo.Key;
                            profiles.Remove(key);
                        }
                    }
                    var info = new ColumnProfileNameInfo
                    {
                        Name = columnProfileName,
                        Id = newId
                    };
                    // The indexer adds the entry or replaces one whose key counts as equal.
                    profiles[info] = columnList;
                    // The whole dictionary is written back for this owner type and group, once per
                    // group in the loop.
                    displayManager.SaveColumnProfilesXML(profiles, repo, type, group);
                }
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        [WAWebMethod]
        public void RenameColumnProfile(string repoName, string oldProfileName, ObjectOwnerType type, string[] groupSids,
            string newProfileName)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                var repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);

                if (groupSids == null)
                {
                    groupSids = new string[] {""};
                }
                // Each group is renamed and saved on its own pass. If a later group lacks the
                // profile, the exception comes after earlier groups were already saved with the
                // new name.
                foreach (string group in groupSids)
                {
                    NewXmlColumnDisplayManager displayManager = new NewXmlColumnDisplayManager();
                    Dictionary<ColumnProfileNameInfo, List<NewXmlColumnInstance>> profiles = displayManager.ReadColumnProfiles(repo, type, group);
                    Tuple<bool, KeyValuePair<ColumnProfileNameInfo, List<NewXmlColumnInstance>>> result = GetColumnProfileDataForMatchingName(oldProfileName, profiles);
                    var foundOldProfile = result.Item1;
                    var profileData = result.Item2;
                    if (foundOldProfile)
                    {
                        ColumnProfileNameInfo profileInfo = profileData.Key;
                        List<NewXmlColumnInstance> columnData = profileData.Value;

                        profiles.Remove(profileInfo);

                        var newName = new ColumnProfileNameInfo
                        {
                            Name = newProfileName,
                            Id = profileInfo.Id
                        };

                        profiles[newName] = columnData;

                        displayManager.SaveColumnProfilesXML(profiles, repo, type, group);

                        // The stored name is passed rather than oldProfileName, because the order
                        // list is matched with exact comparison while the lookup above may have
                        // matched ignoring case.
                        RenameColumnProfileInColumnOrder(repo, profileInfo.Name, newProfileName, profileInfo.Id);
                    }
                    else
                    {
                        throw new Exception("Column profile not found.");
                    }
                }
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Renames the first order entry whose name equals oldName exactly, ignoring its type, and
        /// sets that entry's GUID to id. The whole list is then rewritten through
        /// SaveColumnOrderHelper. When no entry matches, nothing is written, and the helper's
        /// boolean result is not checked.
        /// </summary>
        public void RenameColumnProfileInColumnOrder(WARepository repo, string oldName, string newName, string id)
        {
            WAUserSettings userSettingsObject = repo.SettingsCache.GetUserSettings(repo, true);
            XmlDocument userSettingsDocument =
                userSettingsObject.GetXmlAttribute("[WebAccess]ColumnOrder", true);

            List<ColumnOrderItem> columnOrderItems = RetrieveColumnOrderItems(repo.Name, userSettingsDocument);

            bool nameFound = false;
            //Replace the column
            for (int i = 0; i < columnOrderItems.Count; i++)
            {
                ColumnOrderItem orderItem = columnOrderItems[i];
                if (orderItem.Name == oldName)
                {
                    orderItem.Name = newName;
                    if (orderItem.ColumnProfileGuid != id)
                    {
                        orderItem.ColumnProfileGuid = id;
                    }
                    nameFound = true;
                    break;
                }
            }

            if (nameFound)
            {
                SaveColumnOrderHelper(repo, repo.Name, columnOrderItems.ToArray());
            }
        }

        [WAWebMethod]
        public void DeleteColumnProfile(string repoName, string columnProfileName, ObjectOwnerType type,
            string[] groupSids)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                var repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                if (groupSids == null)
                {
                    groupSids = new string[] {""};
                }
                // As in the rename, each group is saved on its own pass, so a missing profile in a
                // later group leaves earlier groups already deleted.
                foreach (string group in groupSids)
                {
                    NewXmlColumnDisplayManager displayManager = new NewXmlColumnDisplayManager();

                    Dictionary<ColumnProfileNameInfo, List<NewXmlColumnInstance>> profiles = displayManager.ReadColumnProfiles(repo, type, group);
                    Tuple<bool, KeyValuePair<ColumnProfileNameInfo, List<NewXmlColumnInstance>>> result = GetColumnProfileDataForMatchingName(columnProfileName, profiles);
                    bool foundOldProfile = result.Item1;
                    KeyValuePair<ColumnProfileNameInfo, List<NewXmlColumnInstance>> profileData = result.Item2;
                    if (foundOldProfile)
                    {
                        ColumnProfileNameInfo profileInfo = profileData.Key;

                        profiles.Remove(profileInfo);

                        displayManager.SaveColumnProfilesXML(profiles, repo, type, group);
                        
                        // The saved-search binding is removed by the requested name, while the
                        // order entry below is removed by the stored name; the two differ when the
                        // lookup matched ignoring case.
                        displayManager.RemoveSavedSearchBind(columnProfileName, repo);

                        DeleteColumnProfileFromColumnOrder(repo, profileInfo.Name);
                    }
                    else
                    {
                        throw new Exception("Column profile not found.");
                    }
                }
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Removes only the first order entry whose name equals the given name exactly, then
        /// rewrites the order through SaveColumnOrderHelper. When no entry matches, nothing is
        /// written.
        /// </summary>
        public void DeleteColumnProfileFromColumnOrder(WARepository repo, string deletedColumnProfileName)
        {
            WAUserSettings userSettingsObject = repo.SettingsCache.GetUserSettings(repo, true);
            XmlDocument userSettingsDocument = userSettingsObject.GetXmlAttribute("[WebAccess]ColumnOrder", true);

            List<ColumnOrderItem> columnOrderItems = RetrieveColumnOrderItems(repo.Name, userSettingsDocument);

            bool nameFound = false;

            // Indices in the copy line up with the original because at most one removal happens,
            // and the loop breaks right after it.
            List<ColumnOrderItem> copiedColumnOrderItems = new List<ColumnOrderItem>(columnOrderItems);
            //Replace the column
            for (int i = 0; i < copiedColumnOrderItems.Count; i++)
            {
                ColumnOrderItem orderItem = copiedColumnOrderItems[i];
                if (orderItem.Name == deletedColumnProfileName)
                {
                    columnOrderItems.RemoveAt(i);
                    nameFound = true;
                    break;
                }
            }

            if (nameFound)
            {
                SaveColumnOrderHelper(repo, repo.Name, columnOrderItems.ToArray());
            }
        }

        /// <summary>
        /// Exact, ordinal name matches come first, followed by names that match only when case is
        /// ignored, and the first of these is returned. For "WIDE" with entries "Wide" and "wide",
        /// the winner is whichever the dictionary enumerates first. With no match the result is a
        /// default pair whose key and value are null.
        /// </summary>
        public Tuple<bool,KeyValuePair<ColumnProfileNameInfo, List<NewXmlColumnInstance>>> GetColumnProfileDataForMatchingName(string oldProfileName,
            Dictionary<ColumnProfileNameInfo, List<NewXmlColumnInstance>> profiles)
        {
            var match = profiles.Where(profileInfo => (profileInfo.Key.Name == oldProfileName))
                            .Concat(profiles.Where(profileInfo => (profileInfo.Key.Name != oldProfileName && profileInfo.Key.Name.Equals(oldProfileName, StringComparison.InvariantCultureIgnoreCase))))
                            .FirstOrDefault();

            bool foundExactProfile;

            // A dictionary cannot hold a null key, so any real match differs from the default
            // pair. The flag is true for both exact and case-insensitive matches.
            if (match.Equals(new KeyValuePair<ColumnProfileNameInfo, List<NewXmlColumnInstance>>()))
            {
                foundExactProfile = false;
            }
            else
            {
                foundExactProfile = true;
            }

            return Tuple.Create(foundExactProfile, match);
        }
    }
}
