using System;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.Util.ColumnDisplaySerialization;

// <summary>
//     Xml definition of a single column containing sort priority and header information.
// </summary>
namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// Information about a single column for displaying (index or system), pertaining to a folder layout or profile definition.
    /// </summary>
    public class XmlSingleColumnInfo : IEquatable<XmlSingleColumnInfo>
    {
        /// <summary>
        /// Gets or sets a value indicating whether this column is a field, a system column or a recycle bin column.
        /// </summary>
        public ColumnDisplayStateTypeEnum ColumnDisplayStateType;

        /// <summary>
        /// Gets or sets the field name if this column is a field.
        /// </summary>
        public string FieldName;

        /// <summary>
        /// Gets or sets the column code if this column is a system or recycle bin column.
        /// </summary>
        public string SystemColumnCode;

        /// <summary>
        /// Gets or sets the width of the column.
        /// </summary>
        public int Width;

        /// <summary>
        /// Gets or sets the sort priority of appearance in the sorting (starting at 1) if applicable.
        /// </summary>
        public int? SortPriority;

        /// <summary>
        /// Gets or sets the sort order (asc or desc) if applicable.
        /// </summary>
        public ColumnDisplaySortOrderEnum? SortOrder;

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlSingleColumnInfo"/> class.
        /// </summary>
        public XmlSingleColumnInfo()
        {
        }

        /// <summary>
        /// Creates the single column info.
        /// </summary>
        /// <param name="columnDisplayStateType">Type of the column display state.</param>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="systemColumnCode">The system column code.</param>
        /// <param name="width">Width of the column.</param>
        /// <param name="sortPriority">The sort priority, starting as 1 as the maximum with no duplicates.</param>
        /// <param name="sortOrder">The sorting order, ascending or descending.</param>
        public XmlSingleColumnInfo(ColumnDisplayStateTypeEnum columnDisplayStateType, string fieldName, string systemColumnCode, int width, int sortPriority = 0, ColumnDisplaySortOrderEnum sortOrder = ColumnDisplaySortOrderEnum.Unspecified)
        {
            // As in the InternalColumnState constructor, a SortPriority of 0 is mapped to null.
            this.ColumnDisplayStateType = columnDisplayStateType;
            this.FieldName = fieldName;
            this.SystemColumnCode = systemColumnCode;
            this.Width = width;
            // The default sortPriority of 0 means unsorted and is stored as null, which drops the
            // column from the priority lists.
            this.SortPriority = sortPriority != 0 ? (int?)sortPriority : null;
            // Unspecified is stored as a value rather than null, so ToLegacyMultiSortFormat still
            // writes it out.
            this.SortOrder = sortOrder;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlSingleColumnInfo"/> class.
        /// </summary>
        /// <param name="col">The column to convert.</param>
        public XmlSingleColumnInfo(Column col)
        {
            // Only one of SystemColumnCode and FieldName is set, depending on the column type; the
            // other stays null.
            switch (col.Type)
            {
                case ColType.System:
                    this.ColumnDisplayStateType = ColumnDisplayStateTypeEnum.System;
                    this.SystemColumnCode = Column.Encode(col.SystemType);
                    break;
                case ColType.RecycleBin:
                    this.ColumnDisplayStateType = ColumnDisplayStateTypeEnum.RecycleBin;
                    this.SystemColumnCode = Column.Encode(col.RecycleBinType);
                    break;
                case ColType.UserDefined:
                    this.ColumnDisplayStateType = ColumnDisplayStateTypeEnum.Field;
                    this.FieldName = col.FieldName;
                    break;
                default:
                    // An unknown column type leaves both the field name and the system code null.
                    this.ColumnDisplayStateType = ColumnDisplayStateTypeEnum.Unspecified;
                    break;
            }

            this.Width = col.Width;
            // Saved Column objects hold no sort data, so a converted column never takes part in
            // sorting.
            this.SortPriority = null;
            this.SortOrder = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlSingleColumnInfo"/> class.
        /// </summary>
        /// <param name="input">The storable column object.</param>
        public XmlSingleColumnInfo(InternalColumnState input)
        {
            this.ColumnDisplayStateType = input.ColumnDisplayStateType;
            this.FieldName = input.FieldName;
            this.SystemColumnCode = input.SystemColumnCode;
            this.Width = input.Width;
            // Unspecified becomes null here, so ToLegacyMultiSortFormat later gives an empty
            // string for it.
            this.SortOrder = input.SortOrder != ColumnDisplaySortOrderEnum.Unspecified ? (ColumnDisplaySortOrderEnum?)input.SortOrder : null;
            // A priority of 0 means unsorted and becomes null, which drops the column from the
            // priority lists.
            this.SortPriority = input.SortPriority != 0 ? (int?)input.SortPriority : null;
        }

        /// <summary>
        /// Creates a deep copy of the specified column.
        /// </summary>
        /// <param name="inObj">The column to copy.</param>
        public XmlSingleColumnInfo(XmlSingleColumnInfo inObj)
        {
            // All fields are values or immutable strings, so copying them field by field is a full
            // copy.
            this.ColumnDisplayStateType = inObj.ColumnDisplayStateType;
            this.FieldName = inObj.FieldName;
            this.SystemColumnCode = inObj.SystemColumnCode;
            this.Width = inObj.Width;
            this.SortPriority = inObj.SortPriority;
            this.SortOrder = inObj.SortOrder;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="other">The other object to compare.</param>
        /// <returns>Whether the specified object is equal to the current object.</returns>
        public bool Equals(XmlSingleColumnInfo other)
        {
            // A null argument is never equal.
            if (other == null)
            {
                return false;
            }

            // Every field counts, including Width, so two columns that differ only in width are
            // not equal.
            return this.ColumnDisplayStateType == other.ColumnDisplayStateType &&

                  // Not checking if this is a field because can be null for either (because row state)
                  string.Equals(this.FieldName, other.FieldName) &&
                    string.Equals(this.SystemColumnCode, other.SystemColumnCode) &&
                    this.Width == other.Width &&
                    this.SortPriority == other.SortPriority &&
                    this.SortOrder == other.SortOrder;
        }

        /// <summary>
        /// Gets the legacy format, match format of EFWS return value Folder.GetColumnDisplayLayout.
        /// </summary>
        /// <returns>The legacy format.</returns>
        public string ToLegacyFormat()
        {
            // Field columns are written as F followed by the quoted field name and the width;
            // other columns use the code and the width. For example, a field Title with width 120
            // gives F"Title",120, and code X with width 80 gives X,80.
            return this.ColumnDisplayStateType == ColumnDisplayStateTypeEnum.Field
                ? string.Format("F\"{0}\",{1}", this.FieldName, this.Width)
                : string.Format("{0},{1}", this.SystemColumnCode, this.Width);
        }

        /// <summary>
        /// Converts to string format compatible with folder.GetSortFields.
        /// </summary>
        /// <returns>The legacy format.</returns>
        public string ToLegacyMultiSortFormat()
        {
            // Without a SortOrder the column yields an empty string rather than being left out, so
            // callers that join the results get empty items.
            if (this.SortOrder.HasValue)
            {
                // The order is written as the enum member's name, not its number, so renaming
                // members changes the output.
                return this.ColumnDisplayStateType == ColumnDisplayStateTypeEnum.Field
                ? string.Format("F\"{0}\",{1}", this.FieldName, Enum.GetName(typeof(ColumnDisplaySortOrderEnum), this.SortOrder))
                : string.Format("{0},{1}", this.SystemColumnCode, Enum.GetName(typeof(ColumnDisplaySortOrderEnum), this.SortOrder));
            }
            else
            {
                return string.Empty; 
            }
        }
    }
}
