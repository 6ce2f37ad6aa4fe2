/*
 * Answers folder-path autocompletion by keeping a cached tree of repository folder names, starting
 * at entry 1 as the root. GetFolderSuggestion normalizes the typed path and splits it into a
 * parent path and a partial last name. Under FolderSuggestionLock it finds or builds the parent's
 * node, lists that folder's subfolders once, and returns those whose names start with the partial
 * name. Paths found not to exist are recorded as bogus children, so repeated typing does not query
 * the repository again. The whole tree, bogus entries included, is discarded once it is more than
 * two minutes old.
 */
using Obnevio.RepositoryAccess;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Web.Util;

namespace Obnevio.WebAccess.Common
{
    public class FolderSuggestionManager
    {
        /// <summary>
        /// Paths are split on backslashes only.
        /// </summary>
        private static readonly char[] SPLITCHAR = new char[] { '\\' };

        /// <summary>
        /// One cached folder. Children come from two places: m_LookedUpChildren holds the complete
        /// subfolder list from a listing, and m_IndirectChildren holds folders resolved one at a
        /// time while walking a path. m_BogusChildren holds names known not to exist under this
        /// folder.
        /// </summary>
        private class FolderSuggestionNode
        {
            internal string m_Name;
            internal int m_Id;
            internal EntrySuggestion m_Suggestion;
            internal FolderSuggestionNode m_ParentNode;
            internal List<FolderSuggestionNode> m_LookedUpChildren;
            internal List<FolderSuggestionNode> m_IndirectChildren;
            internal ConcurrentBag<string> m_BogusChildren;
            /// <summary>
            /// Static, so the first GetChildren call builds one listing configuration that every
            /// node after it reuses.
            /// </summary>
            private static EntryListingSettings elSettings;

            public FolderSuggestionNode(FolderSuggestionNode Parent, int Id, string Name)
            {
                m_Id = Id;
                m_Name = Name;
                m_ParentNode = Parent;
            }

            /// <summary>
            /// Built recursively from the names up the tree, and the root contributes an empty
            /// string. For example, a node B under A under the root gives \A\B.
            /// </summary>
            public string GetFullPath()
            {
                string s = "";
                if (m_ParentNode != null)
                    s = m_ParentNode.GetFullPath() + @"\" + m_Name;
                return s;
            }

            public bool IsBogusChild(string entryName)
            {
                if (m_BogusChildren == null)
                    return false;
                // Names are compared without regard to case, matching FindChild.
                return m_BogusChildren.Contains(entryName, StringComparer.InvariantCultureIgnoreCase);
            }

            public void AddBogusChild(string entryName)
            {
                if (m_BogusChildren == null)
                    m_BogusChildren = new ConcurrentBag<string>();
                m_BogusChildren.Add(entryName);
            }

            public EntrySuggestion GetSuggestion()
            {
                // Built on first use and then reused, so every call for the same node returns the
                // same EntrySuggestion.
                if (m_Suggestion == null)
                    m_Suggestion =
                      new EntrySuggestion()
                      {
                          EntryId = m_Id,
                          FullPath = this.GetFullPath()
                      };
                return m_Suggestion;
            }

            /// <summary>
            /// Searches the listed children first and then the indirect ones, comparing without
            /// regard to case, and returns the first match. Returns null if neither list has the
            /// name.
            /// </summary>
            public FolderSuggestionNode FindChild(string name)
            {
                if (m_LookedUpChildren != null)
                {
                    for (int i = 0; i < m_LookedUpChildren.Count; i++)
                    {
                        if (String.Compare(m_LookedUpChildren[i].m_Name, name, true) == 0)
                            return m_LookedUpChildren[i];
                    }
                }
                if (m_IndirectChildren != null)
                {
                    for (int i = 0; i < m_IndirectChildren.Count; i++)
                    {
                        if (String.Compare(m_IndirectChildren[i].m_Name, name, true) == 0)
                            return m_IndirectChildren[i];
                    }
                }
                return null;
            }


            /// <summary>
            /// Runs the repository listing only the first time; after that it returns the cached
            /// list. A non-null m_LookedUpChildren is what IsBogusPath takes to mean the full child
            /// list is known.
            /// </summary>
            public List<FolderSuggestionNode> GetChildren(WARepository repo)
            {
                if (m_LookedUpChildren == null)
                {
                    var folderInfo = Folder.GetFolderInfo(m_Id, repo.Session);
                    if (elSettings == null)
                    {
                        elSettings = new EntryListingSettings();
                        elSettings.EntryFilter = EntryTypeFilter.FilterFolder;
                        elSettings.SortColumn = new ColumnSpecifier(SystemColumn.Name);
                        elSettings.AddColumn(new ColumnSpecifier(SystemColumn.Name));
                        elSettings.AddColumn(new ColumnSpecifier(SystemColumn.Id));
                        elSettings.AddColumn(new ColumnSpecifier(SystemColumn.EntryType));
                    }
                    using (FolderListing listing = folderInfo.OpenFolderListing(elSettings))
                    {
                        m_LookedUpChildren = new List<FolderSuggestionNode>(listing.RowCount);
                        // Listing rows are read with 1-based indexes, hence i + 1.
                        for (int i = 0; i < listing.RowCount; i++)
                        {
                            // Virtual folders are left out of the suggestion children.
                            if ((EntryType)listing.GetDatum(i + 1, SystemColumn.EntryType) != EntryType.VirtualFolder)
                            {
                                int Id = (int)listing.GetDatum(i + 1, SystemColumn.Id);
                                string Name = listing.GetDatumAsString(i + 1, SystemColumn.Name);
                                FolderSuggestionNode node = new FolderSuggestionNode(this, Id, Name);
                                m_LookedUpChildren.Add(node);
                            }
                        }
                    }
                }
                return m_LookedUpChildren;
            }

            /// <summary>
            /// Records a folder that was found by path rather than by listing its parent. It does
            /// not set m_LookedUpChildren, so a later GetChildren call on the parent still runs the
            /// full listing.
            /// </summary>
            public FolderSuggestionNode AddIndirectChild(int Id, string Name)
            {
                if (m_IndirectChildren == null)
                    m_IndirectChildren = new List<FolderSuggestionNode>();
                FolderSuggestionNode child = new FolderSuggestionNode(this, Id, Name);
                m_IndirectChildren.Add(child);
                return child;
            }
        }

        /// <summary>
        /// Lock this before changing
        /// </summary>
        FolderSuggestionNode RootFolderNode;
        internal object FolderSuggestionLock = new object();
        DateTime FolderTreeExpiration;

        /// <summary>
        /// Replaces the tree when none exists or when it is more than two minutes old. For example,
        /// a tree built at 10:00 is thrown away on the first call after 10:02, which also clears
        /// any bogus names recorded so far.
        /// </summary>
        void InitializeFolderTree()
        {
            if ((RootFolderNode == null) || (DateTime.Now > this.FolderTreeExpiration))
            {
                FolderTreeExpiration = DateTime.Now.AddMinutes(2.0);
                RootFolderNode = new FolderSuggestionNode(null, 1 /*root*/, "");
            }
        }

        /// <summary>
        /// Walks the cached tree only and never queries the repository. It returns null when a
        /// segment is marked bogus or is not cached, and returns the root for an empty path.
        /// </summary>
        FolderSuggestionNode FindFolderNode(WARepository repo, string path)
        {
            FolderSuggestionNode currentNode = RootFolderNode;
            string[] parts = path.Split(FolderSuggestionManager.SPLITCHAR, StringSplitOptions.RemoveEmptyEntries);
            foreach (string part in parts)
            {
                if (currentNode.IsBogusChild(part))
                    return null;
                currentNode = currentNode.FindChild(part);
                if (currentNode == null)
                    break;
            }
            return currentNode;
        }

        /// <summary>
        /// Walks folder.Path from the root. For each segment not already cached, it looks up the
        /// entry's ID through a single-entry listing and adds it as an indirect child, and returns
        /// the node for the last segment.
        /// </summary>
        FolderSuggestionNode AddFolderNode(WARepository repo, FolderInfo folder)
        {
            FolderSuggestionNode currentNode = RootFolderNode;
            string[] parts = folder.Path.Split(FolderSuggestionManager.SPLITCHAR, StringSplitOptions.RemoveEmptyEntries);
            foreach (string part in parts)
            {
                var childNode = currentNode.FindChild(part);
                if (childNode == null)
                {
                    EntryListingSettings elSettings = new EntryListingSettings();
                    elSettings.AddColumn(SystemColumn.Id);
                    int childId = (int)new SingleEntryListing(EntryPath.Merge(currentNode.GetFullPath(), part), elSettings, repo.Session).GetDatum(1, SystemColumn.Id);
                    childNode = currentNode.AddIndirectChild(childId, part);
                }
                currentNode = childNode;
            }
            return currentNode;
        }

        /// <summary>
        /// Marks only the last segment, under its parent's node. For example, for \A\B\C with A and
        /// B cached, C is added to B's bogus set. If A or B is not cached, nothing is recorded.
        /// </summary>
        void AddBogusPath(string path)
        {
            FolderSuggestionNode currentNode = RootFolderNode;
            string[] parts = path.Split(FolderSuggestionManager.SPLITCHAR, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < parts.Length; i++)
            {
                var part = parts[i];
                if (currentNode.IsBogusChild(part))
                    return;
                if (i == (parts.Length - 1))
                {
                    currentNode.AddBogusChild(part);
                    return;
                }
                currentNode = currentNode.FindChild(part);
                if (currentNode == null)
                    break;
            }
        }

        /// <summary>
        /// Returns true if a segment is marked bogus, or if a segment is missing under a folder
        /// whose full child list was already loaded. A missing segment under a folder that has not
        /// been listed is treated as unknown, and the method returns false.
        /// </summary>
        bool IsBogusPath(string path)
        {
            FolderSuggestionNode currentNode = RootFolderNode;
            string[] parts = path.Split(FolderSuggestionManager.SPLITCHAR, StringSplitOptions.RemoveEmptyEntries);
            foreach (string part in parts)
            {
                if (currentNode.IsBogusChild(part))
                    return true;
                var childNode = currentNode.FindChild(part);
                if (childNode == null)
                {
                    if (currentNode.m_LookedUpChildren != null)
                        return true;
                    return false;
                }
                currentNode = childNode;
            }
            return false;
        }

        /// <summary>
        /// Returns null for a bogus or unresolvable parent path; otherwise it returns the matching
        /// child suggestions, which may be empty.
        /// </summary>
        public EntrySuggestion[] GetFolderSuggestion(WARepository repo, string searchPath)
        {
            // Whether the user ended with a backslash is read before the path is rewritten, and
            // this decides how the path is split into parent and partial name.
            bool hitSlash = searchPath.EndsWith("\\");
            // A leading repository name or display name is stripped. For example, with a
            // repository named Main, Main\Projects\Re becomes \Projects\Re.
            if (searchPath.StartsWith(repo.Name + @"\", StringComparison.InvariantCultureIgnoreCase))
                searchPath = searchPath.Substring(repo.Name.Length);
            else if (searchPath.StartsWith(repo.DisplayName + @"\", StringComparison.InvariantCultureIgnoreCase))
                searchPath = searchPath.Substring(repo.DisplayName.Length);
            if (String.IsNullOrEmpty(searchPath))
                searchPath = @"\";
            if (searchPath[0] != '\\')
                searchPath = searchPath.Insert(0, @"\");
            EntryPath entryPath = new EntryPath(EntryPath.Normalize(searchPath));
            string[] parts = entryPath.FullPath.Split(FolderSuggestionManager.SPLITCHAR, StringSplitOptions.RemoveEmptyEntries);
            string rest;
            string last;
            EntryPath.Split(entryPath.FullPath, out rest, out last);
            // With a trailing backslash, the whole path becomes the parent and the partial name is
            // empty, so every subfolder of that folder matches.
            if (hitSlash)
            {
                rest += @"\" + last;
                last = "";
            }
            using (new LockWrapper(this.FolderSuggestionLock))
            {
                InitializeFolderTree();
                if (this.IsBogusPath(rest))
                    return null;
                FolderSuggestionNode folderNode = FindFolderNode(repo, rest);
                if (folderNode == null)
                {
                    try
                    {
                        // Only reached when the cache cannot resolve the path. Any failure here,
                        // for example a folder that does not exist, records the path as bogus and
                        // returns null.
                        var folder = Folder.GetFolderInfo(rest, repo.Session);
                        folderNode = AddFolderNode(repo, folder);
                    }
                    catch (Exception)
                    {
                        AddBogusPath(rest);
                        return null;
                    }
                }
                List<FolderSuggestionNode> folderChildren = folderNode.GetChildren(repo);
                if (folderChildren != null)
                {
                    List<EntrySuggestion> suggestions = new List<EntrySuggestion>();
                    foreach (FolderSuggestionNode child in folderChildren)
                    {
                        if (child.m_Name.StartsWith(last, StringComparison.InvariantCultureIgnoreCase))
                            suggestions.Add(child.GetSuggestion());
                    }
                    // When a path ending in a backslash has no subfolders, the folder itself is
                    // returned as the only suggestion.
                    if ((suggestions.Count == 0) & hitSlash)
                        suggestions.Add(folderNode.GetSuggestion());
                    return suggestions.ToArray();
                }
            }
            return null;
        }
    }
}
