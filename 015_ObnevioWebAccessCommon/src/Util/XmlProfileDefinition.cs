using System.Collections.Generic;
using System.Linq;
using Obnevio.WebAccess.Common.Util;

// Xml definition of a profile (used to store user settings per user).
namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// This class defines a search/retrieval layout, which allows admin to override the columns to be shown for a specific folder.
    /// </summary>
    public class XmlProfileDefinition
    {
        /// <summary>
        /// Gets or sets the name of the layout.
        /// </summary>
        public string Name;

        /// <summary>
        /// Gets or sets the columns to show in the profile.
        /// </summary>
        public List<XmlSingleColumnInfo> Columns;

        /// <summary>
        /// Creates an empty profile definition.
        /// </summary>
        public XmlProfileDefinition()
        {
            // Both fields start null, which the equality check treats as "not set".
            Name = null;
            Columns = null;
        }

        /// <summary>
        /// Creates the folder layout xml.
        /// </summary>
        /// <param name="name">Name of profile.</param>
        /// <param name="oldFormat">The previous format string.</param>
        public XmlProfileDefinition(string name, string oldFormat)
        {
            this.Name = name;
            // The name is stored as given, and only the column text is parsed.
            this.Columns = ColumnHelpers.LegacyFormatToXmlSingleColumnList(oldFormat);
        }

        /// <summary>
        /// Creates the profile definition.
        /// </summary>
        /// <param name="name">Name of profile.</param>
        /// <param name="columns">List of columns.</param>
        public XmlProfileDefinition(string name, List<XmlSingleColumnInfo> columns)
        {
            this.Name = name;
            // The list is stored by reference, not copied.
            this.Columns = columns;
        }

        /// <summary>
        /// Creates a deep copy of the specified object.
        /// </summary>
        /// <param name="inObj">The object to copy.</param>
        public XmlProfileDefinition(XmlProfileDefinition inObj)
        {
            // The name string is immutable, so sharing it is enough; Columns must not be null, or
            // Select throws.
            this.Name = inObj.Name;
            this.Columns = inObj.Columns.Select(x => new XmlSingleColumnInfo(x)).ToList();
        }

        /// <summary>
        /// Determines whether the specified object is equal to this instance.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>Whether the specified object is equal to this instance.</returns>
        public bool Equals(XmlProfileDefinition other)
        {
            // A null argument is never equal.
            if (other == null)
            {
                return false;
            }

            // If both are the same. Together this handles the case where both are null.
            return this.Name == other.Name &&

                  // Either both have not set the same collection or have the same sequence
                  ((this.Columns == other.Columns) || (this.Columns != null && other.Columns != null && this.Columns.SequenceEqual(other.Columns)));
        }

        /// <summary>
        /// Gets the columns corresponding to the sort order.
        /// </summary>
        public List<XmlSingleColumnInfo> ColumnsSortedByPriority
        {
            get
            {
                // Columns without a SortPriority are left out. OrderBy is stable, so equal
                // priorities keep their list order. For example, priorities {2, null, 1} give the
                // columns with 1 and then 2.
                return this.Columns
                    .Where(x => x.SortPriority.HasValue)
                    .OrderBy(x => x.SortPriority)
                    .ToList();
            }
        }

        /// <summary>
        /// Gets the columns corresponding to the sort order in legacy (semi-colon delimited) format.
        /// </summary>
        public string ColumnsSortedByPriorityLegacyFormat
        {
            get
            {
                // This uses the same filter and order as ColumnsSortedByPriority. A column whose
                // SortOrder is null adds an empty item, so the result may contain ";;". For
                // example, with Name sorted Ascending at 1 and the code X sorted Descending at 2,
                // the result is F"Name",Ascending;X,Descending.
                return string.Join(";",
                    this.Columns
                    .Where(x => x.SortPriority.HasValue)
                    .OrderBy(x => x.SortPriority)
                    .Select(x => x.ToLegacyMultiSortFormat())
                    .ToArray());
            }
        }
    }
}
