using System.Collections.Generic;
using System.Linq;
using Obnevio.WebAccess.Common.UserSettings;

// <summary>
//     Xml definition of a search layout (used to store user settings per user).
// </summary>
namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// Class holding the columns that should be displayed in a search profile.
    /// </summary>
    public class XmlSearchLayout
    {
        /// <summary>
        /// Gets or sets the collection of columns.
        /// </summary>
        public List<XmlSingleColumnInfo> Columns;

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlSearchLayout"/> class.
        /// </summary>
        public XmlSearchLayout()
        {
            // An empty list, not null, so callers can add columns straight away.
            this.Columns = new List<XmlSingleColumnInfo>();
        }

        /// <summary>
        /// Creates the folder layout xml.
        /// </summary>
        /// <param name="oldFormat">The previous format string.</param>
        public XmlSearchLayout(string oldFormat)
        {
            // The legacy text is parsed by ColumnHelpers into the column list.
            this.Columns = ColumnHelpers.LegacyFormatToXmlSingleColumnList(oldFormat);
        }

        /// <summary>
        /// Creates the folder layout xml.
        /// </summary>
        /// <param name="columns">The list of columns.</param>
        public XmlSearchLayout(List<XmlSingleColumnInfo> columns = null)
        {
            // With no argument, Columns is null here; new XmlSearchLayout() with no arguments
            // still calls the parameterless constructor, which gives an empty list.
            this.Columns = columns;
        }

        /// <summary>
        /// Creates the folder layout xml.
        /// </summary>
        /// <param name="cols">The list of columns from an undeserialized layout.</param>
        public XmlSearchLayout(IEnumerable<Column> cols)
        {
            // Converted columns carry no sort priority or order.
            this.Columns = cols.Select(x => new XmlSingleColumnInfo(x)).ToList();
        }

        /// <summary>
        /// Creates a deep copy of the specified object.
        /// </summary>
        /// <param name="inObj">The object to copy.</param>
        public XmlSearchLayout(XmlSearchLayout inObj)
        {
            // inObj.Columns must not be null; each column is copied so the copy can be edited on
            // its own.
            this.Columns = inObj.Columns.Select(x => new XmlSingleColumnInfo(x)).ToList();
        }

        /// <summary>
        /// Determines whether the specified object is equal to this instance.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>Whether the specified object is equal to this instance.</returns>
        public bool Equals(XmlSearchLayout other)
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
