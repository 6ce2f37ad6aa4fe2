using System.Collections.Generic;
using System.Linq;
using Obnevio.WebAccess.Common.UserSettings;

// <summary>
//     Xml definition of a folder layout for a specific folder (used to store user settings per folder).
// </summary>
namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// Class holding the columns that should be displayed for a specific folder.
    /// </summary>
    public class XmlUniqueFolderLayout
    {
        /// <summary>
        /// Gets or sets the folder id.
        /// </summary>
        public int FolderID;

        /// <summary>
        /// Gets or sets the collection of columns.
        /// </summary>
        public List<XmlSingleColumnInfo> Columns;

        /// <summary>
        /// Creates the folder layout xml.
        /// </summary>
        /// <param name="folderID">The folder ID.</param>
        /// <param name="columns">The list of columns to add.</param>
        public XmlUniqueFolderLayout(int folderID, List<XmlSingleColumnInfo> columns)
        {
            // The list is stored as given, not copied, so later changes by the caller show up in
            // this layout.
            this.FolderID = folderID;
            this.Columns = columns;
        }

        /// <summary>
        /// Creates the folder layout xml.
        /// </summary>
        /// <param name="folderID">The folder ID.</param>
        /// <param name="oldFormat">The previous format string.</param>
        public XmlUniqueFolderLayout(int folderID, string oldFormat)
        {
            // The folder id is set before the parse, so it is already assigned if the parse
            // throws.
            this.FolderID = folderID;
            this.Columns = ColumnHelpers.LegacyFormatToXmlSingleColumnList(oldFormat);
        }

        /// <summary>
        /// Creates the folder layout xml.
        /// </summary>
        /// <param name="folderID">The folder ID.</param>
        /// <param name="cols">The list of columns from a saved layout.</param>
        public XmlUniqueFolderLayout(int folderID, IEnumerable<Column> cols)
        {
            // Each saved column becomes a new entry with SortPriority and SortOrder null, so a
            // layout built this way carries no sorting.
            this.Columns = cols.Select(x => new XmlSingleColumnInfo(x)).ToList();
            this.FolderID = folderID;
        }

        /// <summary>
        /// Creates a deep copy of the specified object.
        /// </summary>
        /// <param name="inObj">The object to copy.</param>
        public XmlUniqueFolderLayout(XmlUniqueFolderLayout inObj)
        {
            // Only the columns are cloned one by one; inObj.Columns must not be null, or Select
            // throws ArgumentNullException.
            this.FolderID = inObj.FolderID;
            this.Columns = inObj.Columns.Select(x => new XmlSingleColumnInfo(x)).ToList();
        }

        /// <summary>
        /// Determines whether the specified object is equal to this instance.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>Whether the specified object is equal to this instance.</returns>
        public bool Equals(XmlUniqueFolderLayout other)
        {
            // A null argument is never equal, even when this layout has no columns.
            if (other == null)
            {
                return false;
            }

            // If both refer to the same location
            return this.FolderID == other.FolderID &&

                  // And either both have not set column info or the sets are the same
                  // Using Sequence equal ensures that the sorting is the same.
                  ((this.Columns == other.Columns) || (this.Columns != null && other.Columns != null && this.Columns.SequenceEqual(other.Columns)));
        } 
    }
}
