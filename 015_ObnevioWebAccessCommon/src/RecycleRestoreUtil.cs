/*
 * Defines serializable records for recycle-bin progress, recycle-bin rows and recently restored
 * items. RecycleBinListingRowObject wraps a recycle-bin row so it can be restored or purged.
 * RecentRestoreHelper keeps a per-user list of recent restores as XML in user settings. The
 * wrapper parses a row's object type and file id once, in its constructor, into a listing row. Its
 * properties then read from either the raw row or that listing row, and restore and purge calls
 * are passed to the listing row. AddRecentRestores reads the stored list through
 * GetRecentRestores, merges in new items, trims the list to ten and writes it back.
 * GetRecentRestores re-resolves every stored path against the repository.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using Obnevio.DocumentServices;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Resources;
using Obnevio.WebAccess.WebStorage;

namespace Obnevio.WebAccess.Common
{
    [Serializable]
    public class RecycleBinProgress
    {
        public int percent;

        public RecycleState state;

        public int errorCode;

        public string errorMessage = "";

        public List<int> folders;

        public List<int> entries;
    }

    [Serializable]
    public class RecycleBinRow
    {
        public int Id;

        public string FileId;

        public string ObjectType;

        public string DeletedDateTime;

        public string PageNumber;

        public string ParentPath;

        public string Name;

        public string Type;
    }

    public class RecycleBinListingRowObject
    {
        private RecycleBinListingRow m_listingRow;
        private RecycleBinRow m_row;
        private WARepository m_repo;
        public RecycleBinListingRowObject(WARepository repo, RecycleBinRow Row)
        {
            m_row = Row;
            m_repo = repo;
            // Enum.Parse is case-sensitive and throws when ObjectType is not a name or numeric
            // value of RecycleBinObjectType, so construction fails for such rows.
            RecycleBinObjectType temp = (RecycleBinObjectType)(Enum.Parse(typeof(RecycleBinObjectType), m_row.ObjectType));
            long docid = 0;
            // An empty or non-numeric FileId becomes document id 0 before the listing row is
            // constructed.
            if (!Int64.TryParse(m_row.FileId, out docid))
                docid = 0;
            m_listingRow = RecycleBinListingRow.ConstructRow(m_row.Id, docid, temp, m_repo.Session);

        }

        public int EntryId
        {
            get { return m_listingRow.EntryId; }
        }

        public string ParentPath
        {
            get { return m_row.ParentPath; }
        }

        public string Name
        {
            get { return m_row.Name; }
        }

        public RecycleBinObjectType ObjectType
        {
            get { return m_listingRow.ObjectType; }
        }

        public int PageNumber
        {
            get
            {
                int pagenum = 0;
                // Zero, negative or unparsable values all give 0; for example "12" gives 12, while
                // "-3" and "" give 0.
                if (!Int32.TryParse(m_row.PageNumber, out pagenum) || pagenum <= 0)
                    pagenum = 0;
                return pagenum;
            }
        }

        public EntryType EntryType
        {
            get
            {
                // For entry rows, the Type text is compared against localized strings from the
                // string table, so matching depends on the active resources. Record folders count
                // as Folder. Any unmatched text falls back to a repository lookup by entry id.
                if (this.ObjectType == RecycleBinObjectType.Entry)
                {
                    if (m_row.Type == StringTable.GetString("ENTRY_TYPE_DOCUMENT"))
                        return EntryType.Document;
                    else if (m_row.Type == StringTable.GetString("ENTRY_TYPE_FOLDER") || m_row.Type == StringTable.GetString("RECORD_FOLDER"))
                        return EntryType.Folder;
                    else if (m_row.Type == StringTable.GetString("RECORD_SERIES"))
                        return EntryType.RecordSeries;
                    else if (m_row.Type == StringTable.GetString("ENTRY_TYPE_SHORTCUT"))
                        return EntryType.Shortcut;
                    else
                        return Entry.GetEntryInfo(m_listingRow.EntryId, m_repo.Session).EntryType;
                }
                else
                {
                    // Every non-entry object type reports Document.
                    return EntryType.Document;
                }
            }
        }
        public LongOperation RestorePageAsync(string path, PageRestoreOption option)
        {
            return m_listingRow.RestorePageAsync(path, option);
        }
        /// <summary>
        /// Same as the two-argument overload, but passes the location through to the listing row.
        /// </summary>
        public LongOperation RestorePageAsync(string path, PageRestoreOption option, long location)
        {
            return m_listingRow.RestorePageAsync(path, option, location);
        }
        public LongOperation RestoreAsync(string path)
        {
            return m_listingRow.RestoreAsync(path);
        }
        public bool Purge()
        {
            return m_listingRow.Purge();
        }
    }

    [Serializable()]
    public class RecentRestore
    {
        public string FullPath { get; set; }

        public int EntryId { get; set; }

        public string PageRange { get; set; }

        public EntryType EntryType { get; set; }

        public bool IsRecord { get; set; }

        public string Extension { get; set; }
    }

    public class RecentRestoreHelper
    {
        private const int MAX_ITEMS = 10;

        /// <summary>
        /// Two items count as the same when their paths match ignoring case and both have, or both
        /// lack, a page range. The range values are not compared, so "1-3" and "5" on one path
        /// collide.
        /// </summary>
        private static bool Compare(RecentRestore a, RecentRestore b)
        {
            return String.Equals(a.FullPath, b.FullPath, StringComparison.OrdinalIgnoreCase) && (String.IsNullOrEmpty(a.PageRange) == String.IsNullOrEmpty(b.PageRange));
        }

        public static void AddRecentRestores(WARepository repo, IEnumerable<RecentRestore> restores)
        {
            List<RecentRestore> recentRestores = RecentRestoreHelper.GetRecentRestores(repo);
            foreach (RecentRestore restore in restores)
            {
                // Removing matches before appending moves a re-restored item to the end of the
                // list, which is the newest position.
                recentRestores.RemoveAll(i => Compare(i, restore));
            }
            recentRestores.AddRange(restores);
            // The oldest items sit at the front; with 13 items, the first 3 are removed.
            if (recentRestores.Count > MAX_ITEMS)
                recentRestores.RemoveRange(0, recentRestores.Count - MAX_ITEMS);
            // store the recent items
            XmlDocument sourceDoc = new XmlDocument();
            // With no resolver, no external resources are fetched while the XML is loaded.
            sourceDoc.XmlResolver = null;
            // Only path and page-range are written; EntryId, type, record flag and extension are
            // recomputed from the repository when the list is read back.
            sourceDoc.LoadXml("<?xml version='1.0' encoding='Unicode'?><RecentRestores></RecentRestores>");
            XPathNavigator navigator = sourceDoc.CreateNavigator();
            navigator.MoveToChild("RecentRestores", "");
            foreach (RecentRestore recentRestore in recentRestores)
            {
                // CreateNode makes a detached Restore element; AppendChild below adds it under the
                // RecentRestores root.
                XPathNavigator restoreNav = sourceDoc.CreateNode(XmlNodeType.Element, "Restore", "").CreateNavigator();
                restoreNav.CreateAttribute(null, "path", null, recentRestore.FullPath);
                if (!String.IsNullOrEmpty(recentRestore.PageRange))
                    restoreNav.CreateAttribute(null, "page-range", null, recentRestore.PageRange);
                navigator.AppendChild(restoreNav);
            }

            // The settings are fetched, the XML is set under RecentItems/RecentRestores, and then
            // Update persists it.
            WAUserSettings userSettings = repo.SettingsCache.GetUserSettings(repo, true);
            userSettings.SetXmlAttribute("RecentItems", "RecentRestores", sourceDoc.OuterXml);
            userSettings.Update();
        }

        public static List<RecentRestore> GetRecentRestores(WARepository repo)
        {
            // A null result, meaning nothing is stored, leaves the list empty.
            XmlDocument optionsDoc = repo.SettingsCache.GetUserSettings(repo, true).GetXmlAttribute("RecentItems", "RecentRestores");
            List<RecentRestore> recentRestores = new List<RecentRestore>();
            if (optionsDoc != null)
            {
                XPathNavigator m_navConfig = optionsDoc.CreateNavigator();
                XPathNodeIterator nav = m_navConfig.Select("/RecentRestores");
                // A document without a RecentRestores root yields an empty list.
                if (!nav.MoveNext())
                    return recentRestores;
                nav = m_navConfig.Select("/RecentRestores/Restore");

                while (nav.MoveNext())
                {
                    XPathNavigator node = nav.Current;
                    string entryName = node.GetAttribute("path", "");
                    if (String.IsNullOrEmpty(entryName))
                        continue;
                    // A path without a leading backslash is taken to start with the repository
                    // name or display name, in that order, and that prefix is stripped. For
                    // example, with name "Repo", "Repo\A\b" becomes "\A\b". If neither prefix
                    // matches, the item is skipped.
                    if (entryName[0] != '\\')
                    {
                        // for backwards compatibility, strip the repository name
                        if (entryName.StartsWith(repo.Name, StringComparison.OrdinalIgnoreCase))
                            entryName = entryName.Substring(repo.Name.Length);
                        else if (entryName.StartsWith(repo.DisplayName, StringComparison.OrdinalIgnoreCase))
                            entryName = entryName.Substring(repo.DisplayName.Length);
                        else
                            continue;
                    }
                    try
                    {
                        RecentRestore toAdd;
                        // A path that can no longer be found throws, and the catch below drops
                        // that item.
                        EntryInfo entryInfo = Entry.GetEntryInfo(entryName, repo.Session);
                        switch (entryInfo.EntryType)
                        {
                            case EntryType.Document:
                                // Only documents keep a page range; GetAttribute returns an empty
                                // string when the attribute is absent.
                                toAdd = new RecentRestore
                                {
                                    EntryId = entryInfo.Id,
                                    FullPath = entryInfo.Path,
                                    PageRange = node.GetAttribute("page-range", ""),
                                    EntryType = entryInfo.EntryType,
                                    IsRecord = false,
                                    Extension = ((DocumentInfo)entryInfo).Extension
                                };
                                break;
                            case EntryType.Folder:
                                // The Folder case marks record folders with IsRecord; record
                                // series and documents are always stored with IsRecord false.
                                toAdd = new RecentRestore
                                {
                                    EntryId = entryInfo.Id,
                                    FullPath = entryInfo.Path,
                                    PageRange = String.Empty,
                                    EntryType = entryInfo.EntryType,
                                    IsRecord = entryInfo.EntryType == EntryType.Folder ? ((FolderInfo)entryInfo).IsRecordFolder : false,
                                    Extension = String.Empty
                                };
                                break;
                            case EntryType.RecordSeries:
                                toAdd = new RecentRestore
                                {
                                    EntryId = entryInfo.Id,
                                    FullPath = entryInfo.Path,
                                    PageRange = String.Empty,
                                    EntryType = entryInfo.EntryType,
                                    IsRecord = false,
                                    Extension = String.Empty
                                };
                                break;
                            default:
                                // This continue applies to the while loop, so shortcuts and any
                                // other entry types are left out of the list.
                                continue;
                        }   
                        // A later duplicate in the stored XML replaces an earlier one and moves to
                        // the end.
                        recentRestores.RemoveAll(i => Compare(i, toAdd));
                        recentRestores.Add(toAdd);
                    }
                    catch (Exception e)
                    {
                        // search failed, so this entry no longer exists (deleted or moved?)
                        // ignore it in the list
                        Logger.LogInformationalException(e);
                    }
                }
            }
            // Trims from the front, keeping the last ten resolved items.
            if (recentRestores.Count > MAX_ITEMS)
                recentRestores.RemoveRange(0, recentRestores.Count - MAX_ITEMS);
            return recentRestores;
        }
    }
}
