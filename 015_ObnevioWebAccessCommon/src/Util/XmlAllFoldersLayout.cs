using System.Collections.Generic;
using System.Linq;
using Obnevio.WebAccess.Common.UserSettings;

// <summary>
//     Xml definition of a layout for all folders (used to store user settings per user).
// </summary>
namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// Class holding the columns that should be displayed for all folders.
    /// </summary>
    public class XmlAllFoldersLayout
    {
        /// <summary>
        /// Gets or sets the collection of columns.
        /// </summary>
        public List<XmlSingleColumnInfo> Columns;

        /// <summary>
        /// Creates the folder layout xml.
        /// </summary>
        /// <param name="columns">The list of columns.</param>
        public XmlAllFoldersLayout(List<XmlSingleColumnInfo> columns)
        {
            // The caller's list is kept by reference; edits to it afterwards change this layout
            // too.
            this.Columns = columns;
        }

        /// <summary>
        /// Creates the folder layout xml.
        /// </summary>
        /// <param name="legacyFormat">The previous format string.</param>
        public XmlAllFoldersLayout(string legacyFormat)
        {
            // All parsing of the semicolon-style legacy string is left to ColumnHelpers.
            this.Columns = ColumnHelpers.LegacyFormatToXmlSingleColumnList(legacyFormat);
        }

        /// <summary>
        /// Creates the folder layout xml.
        /// </summary>
        /// <param name="cols">The list of columns.</param>
        public XmlAllFoldersLayout(IEnumerable<Column> cols)
        {
            // Columns converted from saved layouts get null SortPriority and SortOrder, so this
            // layout holds widths and visibility only.
            this.Columns = cols.Select(x => new XmlSingleColumnInfo(x)).ToList();
        }

        /// <summary>
        /// Creates a deep copy of the specified object.
        /// </summary>
        /// <param name="inObj">The object to copy.</param>
        public XmlAllFoldersLayout(XmlAllFoldersLayout inObj)
        {
            // This needs a non-null inObj.Columns; each column is copied, so the two layouts share
            // no column objects.
            this.Columns = inObj.Columns.Select(x => new XmlSingleColumnInfo(x)).ToList();
        }

        /// <summary>
        /// Determines whether the specified object is equal to this instance.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>Whether the specified object is equal to this instance.</returns>
        public bool Equals(XmlRecycleBinLayout other)
        {
            // A null argument never counts as equal.
            if (other == null)
            {
                return false;
            }

            // Both have not set column info or the sets are the same
            return (this.Columns == other.Columns) || (this.Columns != null && other.Columns != null && this.Columns.SequenceEqual(other.Columns));
        }

        /// <summary>
        /// Determines whether the specified object is equal to this instance.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>Whether the specified object is equal to this instance.</returns>
        public bool Equals(XmlAllFoldersLayout other)
        {
            // A null argument never counts as equal.
            if (other == null)
            {
                return false;
            }

            // Both have not set column info or the sets are the same
            return (this.Columns == other.Columns) || (this.Columns != null && other.Columns != null && this.Columns.SequenceEqual(other.Columns));
        }
    }
}
