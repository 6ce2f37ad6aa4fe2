using System.Collections.Generic;
using System.Linq;
using Obnevio.WebAccess.Common.UserSettings;

// <summary>
//     Xml definition of a recycle bin layout (used to store user settings per user).
// </summary>
namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// Class holding the columns that should be displayed in the Recycle Bin.
    /// </summary>
    public class XmlRecycleBinLayout
    {
        /// <summary>
        /// Gets or sets the collection of columns.
        /// </summary>
        public List<XmlSingleColumnInfo> Columns;

        /// <summary>
        /// Creates the folder layout xml.
        /// </summary>
        /// <param name="columns">The list of columns to add.</param>
        public XmlRecycleBinLayout(List<XmlSingleColumnInfo> columns)
        {
            // The list is kept by reference rather than copied, so the caller and this layout
            // share it.
            this.Columns = columns;
        }

        /// <summary>
        /// Creates the folder layout xml.
        /// </summary>
        /// <param name="cols">The list of columns from a saved layout.</param>
        public XmlRecycleBinLayout(IEnumerable<Column> cols)
        {
            // Columns built from saved layouts carry no sort data: SortPriority and SortOrder stay
            // null.
            this.Columns = cols.Select(x => new XmlSingleColumnInfo(x)).ToList();
        }

        /// <summary>
        /// Creates a recycle bin layout.
        /// </summary>
        /// <param name="legacyFormat">The previous format string.</param>
        public XmlRecycleBinLayout(string legacyFormat)
        {
            // Parsing of the legacy text is left to ColumnHelpers; an empty layout gives whatever
            // list that helper returns.
            this.Columns = ColumnHelpers.LegacyFormatToXmlSingleColumnList(legacyFormat);
        }

        /// <summary>
        /// Creates a deep copy of the specified object.
        /// </summary>
        /// <param name="inObj">The object to copy.</param>
        public XmlRecycleBinLayout(XmlRecycleBinLayout inObj)
        {
            // This throws ArgumentNullException if inObj.Columns is null; otherwise every column
            // is cloned.
            this.Columns = inObj.Columns.Select(x => new XmlSingleColumnInfo(x)).ToList();
        }

        /// <summary>
        /// Determines whether the specified object is equal to this instance.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>Whether the specified object is equal to this instance.</returns>
        public bool Equals(XmlRecycleBinLayout other)
        {
            // A null argument is never equal, even when this layout has no columns.
            if (other == null)
            {
                return false;
            }

            // Both have not set column info or the sets are the same
            return (this.Columns == other.Columns) || (this.Columns != null && other.Columns != null && this.Columns.SequenceEqual(other.Columns));
        }
    }
}
