using System;
using Obnevio.WebAccess.Common.UserSettings;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// Merges the current user's saved column layouts over the shared ones for all users. Reads
    /// fall back to built-in defaults, and writes affect only the current user.
    /// </summary>
    public class XmlEffectiveColumnDisplayCollection : IXmlColumnDisplayCollection
    {
        private XmlAllColumnDisplays CurrentUserCollection;
        private XmlAllColumnDisplays EveryoneUserCollection;

        /// <summary>
        /// Both collections are required; the lookups dereference them without null checks.
        /// </summary>
        public XmlEffectiveColumnDisplayCollection(XmlAllColumnDisplays currentUserColumnDisplay, XmlAllColumnDisplays everyoneColumnDisplay)
        {
            if (currentUserColumnDisplay == null)
                throw new ArgumentNullException("currentUserColumnDisplay");
            if (everyoneColumnDisplay == null)
                throw new ArgumentNullException("everyoneColumnDisplay");
            this.CurrentUserCollection = currentUserColumnDisplay;
            this.EveryoneUserCollection = everyoneColumnDisplay;
        }

        /// <summary>
        /// Returns the XmlUniqueFolderLayout specified by passed lfFolder.
        /// If no XmlUniqueFolderLayout have the same ID as the passed lfFolder.ID, it will
        /// return the XmlUniqueFolderLayout with the same ID as the lfFolder's parents' ID
        /// until the top most folder.
        /// </summary>
        /// <param name="fol">Folder used to find the XmlUniqueFolderLayout</param>
        public XmlUniqueFolderLayout GetEffectiveLayoutByLFFolder(LFSO91Lib.LFFolder fol)
        {
            if (fol == null)
                return null;

            XmlUniqueFolderLayout uniqueFolder;

            try
            {
                // Walks from the given folder up through ParentFolder. It stops at the first
                // folder with a stored layout, or at the root.
                while (true)
                {
                    uniqueFolder = this.GetFolderByLFFolder(fol);
                    if (uniqueFolder != null)
                    {
                        // At this point fol may be an ancestor of the folder passed in, so the
                        // returned layout carries the ID of the folder where a match was found,
                        // not necessarily the starting one.
                        uniqueFolder = new XmlUniqueFolderLayout(fol.ID, uniqueFolder.Columns);
                        break;
                    }
                    if (fol.ID == 1) // the root folder always has ID equals 1
                    {
                        XmlAllFoldersLayout all = this.GetAllFolders();
                        if (all == null)
                            continue; // should never occur
                        // The root with no per-folder layout takes the general folder-browsing
                        // layout, which itself falls back to user, shared, then built-in defaults.
                        // That ends the walk at the root.
                        uniqueFolder = new XmlUniqueFolderLayout(fol.ID, all.Columns);
                        break;
                    }
                    fol = fol.ParentFolder;
                }
            }
            catch (Exception)
            {
                // A null result tells the caller to use its own defaults. Any failure while
                // walking parent folders is treated the same as finding nothing.
                uniqueFolder = null; // if we encounter any error, just ignore it because we already have defaults to go back
            }
            return uniqueFolder;
        }

        /// <summary>
        /// Get XmlUniqueFolderLayout layout that has the corresponding folder metadata
        /// </summary>
        /// <param name="fol">Folder</param>
        public XmlUniqueFolderLayout GetFolderByLFFolder(LFSO91Lib.LFFolder fol)
        {
            // A current-user layout takes precedence over the shared one. A new instance is
            // returned, so callers changing it do not touch the stored collections.
            XmlUniqueFolderLayout layout = this.CurrentUserCollection.GetFolderByLFFolder(fol) ?? this.EveryoneUserCollection.GetFolderByLFFolder(fol);
            if (layout == null)
                 return null;
            else
                return new XmlUniqueFolderLayout(layout);
        }

        /// <summary>
        /// Get XmlUniqueFolderLayout for the given folder ID
        /// </summary>
        /// <param name="id">Folder ID</param>
        public XmlUniqueFolderLayout GetFolderById(int id)
        {
            // Unlike GetFolderByLFFolder, this never returns null. When neither collection has the
            // ID, the built-in default list for that folder ID is used.
            XmlUniqueFolderLayout layout = this.CurrentUserCollection.GetFolderById(id) ?? this.EveryoneUserCollection.GetFolderById(id);
            if (layout == null)
            {
                FolderDisplayColumnListing folderList = new FolderDisplayColumnListing(id);
                return (new XmlUniqueFolderLayout(id, folderList.GetDefaultList()));
            }
            else
                return new XmlUniqueFolderLayout(layout);
        }

        /// <summary>
        /// Set the layout of one folder (that has the same ID as the input XmlUniqueFolderLayout.ID) to the
        /// input XmlUniqueFolderLayout in the collection
        /// </summary>
        /// <param name="value">The XmlUniqueFolderLayout to replace with</param>
        public bool SetFolder(XmlUniqueFolderLayout value)
        {
            // Writes go only to the current user's collection. The shared layout is never changed
            // through this class.
            return CurrentUserCollection.SetFolder(value);
        }

        /// <summary>
        /// Remove a XmlUniqueFolderLayout with the folder ID
        /// </summary>
        /// <param name="id">Folder ID</param>
        public bool RemoveFolderById(int id)
        {
            // Only the current user's entry is removed. A shared layout for the same ID, if any,
            // becomes the effective one again.
            return CurrentUserCollection.RemoveFolderById(id);
        }

        /// <summary>
        /// Get the column layout for browsing a folders
        /// </summary>
        public XmlAllFoldersLayout GetAllFolders()
        {
            // Same precedence as for single folders: current user, then shared, then built-in
            // defaults. The result is always a new object and never null.
            XmlAllFoldersLayout allFolders = this.CurrentUserCollection.AllFolders ?? this.EveryoneUserCollection.AllFolders;
            if (allFolders == null)
            {
                DisplayColumnListing curAllDocFolders = new DisplayColumnListing();
                return new XmlAllFoldersLayout(curAllDocFolders.GetDefaultList());
            }
            else
                return new XmlAllFoldersLayout(allFolders);
        }

        /// <summary>
        /// Set the XmlAllFoldersLayout to the passed in XmlAllFoldersLayout.
        /// </summary>
        /// <param name="inVal">XmlAllFoldersLayout to replace with</param>
        public void SetAllFolders(XmlAllFoldersLayout inVal)
        {
            // Setting null clears the user's own layout, so GetAllFolders falls back to the shared
            // layout or the defaults. SetRecycleBin and SetSearch behave the same way.
            CurrentUserCollection.AllFolders = inVal;
        }

        /// <summary>
        /// Get the column layout for a recyclebin
        /// </summary>
        public XmlRecycleBinLayout GetRecycleBin()
        {
            XmlRecycleBinLayout recycleBin = this.CurrentUserCollection.RecycleBin ?? this.EveryoneUserCollection.RecycleBin;
            if (recycleBin == null)
            {
                RecycleBinColumnListing rbList = new RecycleBinColumnListing();
                return new XmlRecycleBinLayout(rbList.GetDefaultList());
            }
            else
                return new XmlRecycleBinLayout(recycleBin);
        }

        /// <summary>
        /// Set the XmlRecycleBinLayout to the passed in XmlRecycleBinLayout,
        /// </summary>
        /// <param name="inVal">XmlRecycleBinLayout to replace with</param>
        public void SetRecycleBin(XmlRecycleBinLayout inVal)
        {
            this.CurrentUserCollection.RecycleBin = inVal;
        }

        /// <summary>
        /// Get the column layout for searching
        /// </summary>
        public XmlSearchLayout GetSearch()
        {
            XmlSearchLayout search = this.CurrentUserCollection.Search ?? this.EveryoneUserCollection.Search;
            if (search == null)
            {
                SearchColumnListing sList = new SearchColumnListing();
                return new XmlSearchLayout(sList.GetDefaultList());
            }
            else
                return new XmlSearchLayout(search);
        }

        /// <summary>
        /// Set the XmlSearchLayout to the passed in XmlSearchLayout,
        /// </summary>
        /// <param name="inVal">XmlSearchLayout to replace with</param>
        public void SetSearch(XmlSearchLayout inVal)
        {
            this.CurrentUserCollection.Search = inVal;
        }

        public string ToUserAttributeString()
        {
            // Only the current user's settings are serialized, since the shared layouts are never
            // modified here.
            return this.CurrentUserCollection.ToUserAttributeString();
        }
    }
}
