using LFSO91Lib;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// A single layout store that covers per-folder, all-folders, recycle bin and search column
    /// layouts.
    /// </summary>
    public interface IXmlColumnDisplayCollection
    {
        // Returns the effective columns to use by the given LFFolder.
        // Based on the given LFFolder's parent, it retrieves that parent's
        // columns settings, and then checks to see whether the folder has
        // any unique columns settings. This method is only called from
        // within a visual studio project that verifies that fol is a valid
        // LFFolder object. This code assumes fol is going to be valid, and
        // can, in some versions of the code, crash if it is not.
        XmlUniqueFolderLayout GetEffectiveLayoutByLFFolder(LFFolder fol);

        /// <summary>
        /// Get the XmlUniqueFolderLayout object corresponding to the passed LFFolder.
        /// </summary>
        /// <param name="fol">The LFFolder object to fetch the XmlUniqueFolderLayout for.</param>
        /// <returns></returns>
        XmlUniqueFolderLayout GetFolderByLFFolder(LFFolder fol);

        /// <summary>
        /// Get the XmlUniqueFolderLayout object corresponding to the passed Id.
        /// </summary>
        /// <param name="id">The id for the folder to fetch the XmlUniqueFolderLayout for.</param>
        /// <returns></returns>
        XmlUniqueFolderLayout GetFolderById(int id);

        /// <summary>
        /// Merges the value in the passed XmlUniqueFolderLayout into the main XmlColumnDisplayCollection.
        /// </summary>
        /// <param name="value">a single folder</param>
        /// <returns>if successful or not</returns>
        bool SetFolder(XmlUniqueFolderLayout value);

        /// <summary>
        /// Removes the XmlUniqueFolderLayout object for the given Id from the XmlColumnDisplayCollection.
        /// </summary>
        /// <param name="id">The Id corresponding to the object to remove.</param>
        /// <returns>if successful or not.</returns>
        bool RemoveFolderById(int id);

        /// <summary>
        /// The layout that applies to every folder without its own settings, returned as a whole
        /// object.
        /// </summary>
        XmlAllFoldersLayout GetAllFolders();

        /// <summary>
        /// Replaces the all-folders layout as a whole.
        /// </summary>
        void SetAllFolders(XmlAllFoldersLayout inVal);

        /// <summary>
        /// The recycle bin column layout is kept apart from the folder layouts.
        /// </summary>
        XmlRecycleBinLayout GetRecycleBin();

        void SetRecycleBin(XmlRecycleBinLayout inVal);

        /// <summary>
        /// The search result column layout is stored separately from the folder layouts.
        /// </summary>
        XmlSearchLayout GetSearch();

        void SetSearch(XmlSearchLayout inVal);

        /// <summary>
        /// Serializes the whole collection into a single string; the name suggests it is meant for
        /// storage as a user attribute.
        /// </summary>
        string ToUserAttributeString();
    }
}
