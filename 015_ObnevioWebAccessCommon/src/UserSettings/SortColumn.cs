/*
 * Represents one column in a saved sort specification, written as an encoded column name followed
 * by "A" or "D" instead of a width. The three columns kinds are system, recycle bin and
 * user-defined. Each encodes through its own lookup table or as a quoted field name. SortColumn
 * objects are built by the constructors, copied from XML column info or parsed from a style name
 * string by TryParseNameString. ToString and GetColEncoding turn them back into text. The code
 * tables are private to this class and are shorter than Column's, so only the columns listed here
 * can be encoded as sort columns.
 */
namespace Obnevio.WebAccess.Common.UserSettings
{
    using System;
    using System.Linq;

    using Obnevio.WebAccess.Common.Util;
    using LFSO91Lib;

    // This class seems essentially identical to Column, but it's
    // occassinoally the case that the user only wants to specifiy "a,b,d,c" rather than something like
    // "a:T,b:A,d:D,c:A".  In this case we need to make sure we didn't store a width 
    // (stored as defaults in the property file) and a sort order, so create a new class.
    public class SortColumn
    {
        /// <summary>
        /// Type decides which of SystemType, RecycleBinType or FieldName the encoding reads. The
        /// other two keep whatever the constructor left in them.
        /// </summary>
        public ColType Type;
        public UserColType UserColType;
        public Column_Type SystemType;
        public Recycle_Bin_Column RecycleBinType;
        
        public string FieldName;

        /// <summary>
        /// False unless a constructor sets it, so a default-constructed SortColumn writes "D".
        /// </summary>
        public bool SortAscending;

        /// <summary>
        /// Convert this object to a string representation
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // For example, a system Column_Name sorted ascending becomes "I,A;", and a user field
            // Amount sorted descending becomes F"Amount",D; with the trailing semicolon separating
            // entries.
            return string.Format("{0},{1};", this.GetColEncoding(), this.SortAscending ? "A" : "D");
        }

        /// <summary>
        /// Returns the column encoding for this column 
        /// </summary>
        /// <returns></returns>
        public string GetColEncoding()
        {
            // System and recycle bin columns go through Encode, which throws ArgumentException for
            // a value missing from its table. User-defined columns need no table lookup.
            switch (this.Type)
            {
                case (ColType.System):
                    return string.Format("{0}", Encode(this.SystemType));
                case ColType.RecycleBin:
                    return string.Format("{0}", Encode(this.RecycleBinType));
                case ColType.UserDefined:
                    // The F" prefix and closing quote are the form that TryParseNameString
                    // recognises and strips back off.
                    return string.Format("F\"{0}\"", this.FieldName);
                default:
                    // Any Type outside the three handled kinds encodes as an empty string, so
                    // ToString would then produce just ",A;" or ",D;".
                    return string.Empty;
            }
        }

        /// <summary>
        /// Init all of the mapping between accepted String codes and metadata column enum values
        /// </summary>
        private class ColumnCode
        {
            public string Code;
            public Column_Type ColType;

            public ColumnCode(Column_Type type, string code)
            {
                this.Code = code;
                this.ColType = type;
            }
        }

        private class RBColumnCode
        {
            public string Code;
            public Recycle_Bin_Column ColType;

            public RBColumnCode(Recycle_Bin_Column type, string code)
            {
                this.Code = code;
                this.ColType = type;
            }
        }

        /// <summary>
        /// Each system type and each code appears once in this table, so a code written by Encode
        /// decodes back to the same type. Several one-letter codes here, such as "C", "I" and "P",
        /// also appear in s_RBCodes for different columns, so the caller must know which table a
        /// code belongs to.
        /// </summary>
        private static readonly ColumnCode[] s_Codes = new ColumnCode[]
        {
            new ColumnCode(Column_Type.Column_SortDate, "N"),
            new ColumnCode(Column_Type.Column_QualRand, "ES"),

            new ColumnCode(Column_Type.Column_Icon, "U"),
            new ColumnCode(Column_Type.Column_Name, "I"),
            new ColumnCode(Column_Type.Column_CreationTime, "Y"),
            new ColumnCode(Column_Type.Column_Path, "P"),
            new ColumnCode(Column_Type.Column_Remote, "O"),
            new ColumnCode(Column_Type.Column_PageCount, "D"),
            new ColumnCode(Column_Type.Column_Flags, "X"),
            new ColumnCode(Column_Type.Column_EntryType, "M"),
            new ColumnCode(Column_Type.Column_QualDegree, "Z"),
            new ColumnCode(Column_Type.Column_Creator, "C"),
            new ColumnCode(Column_Type.Column_LastModTime, "L"),
            new ColumnCode(Column_Type.Column_LastModifier, "B"),
            new ColumnCode(Column_Type.Column_Volume, "V"),
            new ColumnCode(Column_Type.Column_TemplateName, "T"),
            new ColumnCode(Column_Type.Column_DocSize, "S"),
            new ColumnCode(Column_Type.Column_Comment, "XW"),
            new ColumnCode(Column_Type.Column_MarkupComment, "R"),
            new ColumnCode(Column_Type.Column_HardDrive, "H"),
            new ColumnCode(Column_Type.Column_Locked, "K"),
            new ColumnCode(Column_Type.Column_LinkCount, "G"),
            new ColumnCode(Column_Type.Column_AutoNumber, "E"),
            new ColumnCode(Column_Type.Column_PersonalLink, "XF"),
            new ColumnCode(Column_Type.Column_ShortTermShortcut, "XS"),
            new ColumnCode(Column_Type.Column_ShortTermRelation, "XR"),
            new ColumnCode(Column_Type.Column_HardDriveSmall, "HS"),
            new ColumnCode(Column_Type.Column_DeleteSmall, "DS"),
            new ColumnCode(Column_Type.Column_Available, "AV"),
            new ColumnCode(Column_Type.Column_OverrideVector, "XV"),
            new ColumnCode(Column_Type.Column_LongTermOverride, "XL"),
            new ColumnCode(Column_Type.Column_AllocatedStorage, "XK"),
            new ColumnCode(Column_Type.Column_Processed, "RP"),
            new ColumnCode(Column_Type.Column_IsDocument, "RD"),
            new ColumnCode(Column_Type.Column_LapsRequest, "RL"),
            new ColumnCode(Column_Type.Column_TrusteeRole, "RR"),
            new ColumnCode(Column_Type.Column_Renditions, "RN"),
            new ColumnCode(Column_Type.Column_Version, "RV"),
            new ColumnCode(Column_Type.Column_CurrentCheckout, "RC"),
            new ColumnCode(Column_Type.Column_Flagged, "RF"),
            new ColumnCode(Column_Type.Column_Annotation, "RA"),
            new ColumnCode(Column_Type.Column_Color, "RS"),
            new ColumnCode(Column_Type.Column_VersionTracking, "RT"),
            new ColumnCode(Column_Type.Column_Magnetic, "RG"),
            new ColumnCode(Column_Type.Column_ExpandCollapseChildColTypes, "XC"),
        };

        /// <summary>
        /// Only ten recycle bin columns are listed. Encode throws for any other recycle bin column,
        /// such as Col_Volume.
        /// </summary>
        private static readonly RBColumnCode[] s_RBCodes = new RBColumnCode[]
        {
            new RBColumnCode(Recycle_Bin_Column.Col_Creator, "C"),
            new RBColumnCode(Recycle_Bin_Column.Col_CreationTime, "D"),
            new RBColumnCode(Recycle_Bin_Column.Col_DeletedBy, "W"),
            new RBColumnCode(Recycle_Bin_Column.Col_DeletionTime, "S"),
            new RBColumnCode(Recycle_Bin_Column.Col_Group, "G"),
            new RBColumnCode(Recycle_Bin_Column.Col_Icon, "I"),
            new RBColumnCode(Recycle_Bin_Column.Col_Name, "N"),
            new RBColumnCode(Recycle_Bin_Column.Col_OnDisk, "H"),
            new RBColumnCode(Recycle_Bin_Column.Col_Original_M, "Y"),
            new RBColumnCode(Recycle_Bin_Column.Col_Path, "P"),
        };

        /// <summary>
        /// Encode this object's actual type to a string
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        internal static string Encode(Column_Type type)
        {
            // A linear scan that returns the first entry whose type matches. The table is small,
            // so no dictionary is kept.
            foreach (ColumnCode cc in s_Codes)
            {
                if (cc.ColType == type)
                    return cc.Code;
            }

            // Unkown type?  Nobody should get from here...
            throw new ArgumentException();
        }

        internal static string Encode(Recycle_Bin_Column type)
        {
            foreach (RBColumnCode rc in s_RBCodes)
            {
                if (rc.ColType == type)
                    return rc.Code;
            }

            // Unkown type?  Nobody should get from here...
            throw new ArgumentException();
        }

        /// <summary>
        /// Decode an input string to our corresponding column type.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        internal static bool Decode(string s, out Column_Type ct)
        {
            foreach (ColumnCode cc in s_Codes)
            {
                if (cc.Code == s)
                {
                    ct = cc.ColType;
                    return true;
                }
            }

            // On a miss, the out value is only a placeholder because an out parameter must be
            // assigned. Callers must check the returned bool before using it.
            ct = Column_Type.Column_SortDate;
            return false;
        }

        internal static bool Decode(string s, out Recycle_Bin_Column ct)
        {
            foreach (RBColumnCode rc in s_RBCodes)
            {
                if (rc.Code == s)
                {
                    ct = rc.ColType;
                    return true;
                }
            }

            // Same placeholder rule as the system Decode: Col_Name here means nothing when false
            // is returned.
            ct = Recycle_Bin_Column.Col_Name;
            return false;
        }

        public SortColumn()
        { }

        /// <summary>
        /// A user-defined sort column always gets UserColType.TypeString. No field type is looked
        /// up here.
        /// </summary>
        public SortColumn(string fieldName, bool sortAscending)
        {
            this.Type = ColType.UserDefined;
            this.FieldName = fieldName;
            this.SortAscending = sortAscending;
            this.UserColType = UserColType.TypeString;
        }

        /// <summary>
        /// FieldName stays null for system columns because GetColEncoding never reads it for this
        /// Type.
        /// </summary>
        public SortColumn(Column_Type colType, bool sortAscending)
        {
            this.Type = ColType.System;
            this.SystemType = colType;
            this.SortAscending = sortAscending;
        }

        public SortColumn(Recycle_Bin_Column recycCol, bool sortAscending)
        {
            this.Type = ColType.RecycleBin;
            this.RecycleBinType = recycCol;
            this.SortAscending = sortAscending;
        }

        /// <summary>
        /// Copies all six fields, so the copy encodes and sorts exactly like the source.
        /// </summary>
        public SortColumn(SortColumn col)
        {
            this.Type = col.Type;
            this.SystemType = col.SystemType;
            this.FieldName = col.FieldName;
            this.SortAscending = col.SortAscending;
            this.RecycleBinType = col.RecycleBinType;
            this.UserColType = col.UserColType;
        }

        public SortColumn(XmlSingleColumnInfo xCol)
        {
            // Both checks run before any field is set, so missing sort data throws
            // ArgumentNullException rather than producing a half-built column. SortPriority is
            // checked here but not stored.
            if (!xCol.SortOrder.HasValue)
            {
                throw new ArgumentNullException("SortOrder");
            }

            if (!xCol.SortPriority.HasValue)
            {
                throw new ArgumentNullException("SortPriority");
            }


            // Only the Field display state is treated as user-defined. Every other state goes to
            // the system-code branch below.
            bool isUserDefined = (xCol.ColumnDisplayStateType == ColumnDisplayStateTypeEnum.Field);
            if (isUserDefined)
            {
                this.Type = ColType.UserDefined;
                this.FieldName = xCol.FieldName;
                this.UserColType = UserColType.TypeString;
            }
            else
            {
                Column_Type t;
                // This decodes with Column's code table rather than this class's own table.
                // Column's table also accepts codes such as "Q", "XE" and "PN". If the code is
                // unknown, Type and SystemType keep their defaults.
                if (Column.Decode(xCol.SystemColumnCode, out t))
                {
                    this.Type = ColType.System;
                    this.SystemType = t;
                }
            }

            // FieldName is taken from the XML whatever the column kind, so a system column built
            // here may also carry a field name.
            this.FieldName = xCol.FieldName;
            // Any sort order other than A, including D, yields a descending sort.
            this.SortAscending = xCol.SortOrder == ColumnDisplaySortOrderEnum.A;
        }

        /// <summary>
        /// Take a column name from a style specification and parse it to one of our SortColumn objects.
        /// This function will be used to build default sorts based on the current toolbar style; it does not
        /// handle reconstuction of sort column objects from property strings
        /// </summary>
        /// <param name="encodedName"></param>
        /// <param name="sortAscending"></param>
        /// <param name="isRecycle"></param>
        /// <returns>Whether or not the input string could be parsed to a column (it could be unknown!), but still OK</returns>
        public static bool TryParseNameString(string encodedName, bool sortAscending, bool isRecycle, out SortColumn ret)
        {
            // For a quoted field name the prefix and closing quote are removed. For example,
            // F"Amount" (length 9) gives Substring(2, 6), which is "Amount". The text is not
            // checked for a closing quote.
            if (encodedName.StartsWith("F\""))
            {
                ret = new SortColumn(encodedName.Substring(2, encodedName.Length - 3), sortAscending);
                return true;
            }
            else if (!isRecycle)
            {
                // Without the recycle flag, a code is looked up only in the system table. The same
                // letters could mean a different recycle bin column.
                Column_Type ct;
                if (Decode(encodedName, out ct))
                {
                    ret = new SortColumn(ct, sortAscending);
                    return true;
                }
            }
            else
            {
                // With the recycle flag, only the ten-entry recycle bin table is consulted, so
                // codes like "V" or "PI" fail here.
                Recycle_Bin_Column rt;
                if (isRecycle && Decode(encodedName, out rt))
                {
                    ret = new SortColumn(rt, sortAscending);
                    return true;
                }
            }

            // An unknown name is not an error. The caller gets false and a null column, and can
            // skip that entry.
            ret = null;
            return false;
        }
    }

}
