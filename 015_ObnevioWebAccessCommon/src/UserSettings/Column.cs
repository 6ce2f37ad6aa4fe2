/*
 * Usage notes:
 *
 * Fields can be of the following types:
 *	- System: known at compiletime
 *	- RecycleBin: known at compiletime
 *	- UserDefinedColumn: column whose name is stored in a string (can only be used to look up 
 *		template fields since we no longer have a dependency on metadata view)
 * */

namespace Obnevio.WebAccess.Common.UserSettings
{
    using System;

    using Obnevio.WebAccess.Common.Util;
    using LFSO91Lib;

    /// <summary>
    /// Describes one list column as stored in user settings. Type decides which of SystemType,
    /// RecycleBinType or FieldName carries the column's identity; the other two keep whatever they
    /// last held. Width is kept beside it and written after the comma in ToString.
    /// </summary>
    public class Column
    {
        public ColType Type;
        public UserColType UserColType;

        public Column_Type SystemType;
        public Recycle_Bin_Column RecycleBinType;

        public string FieldName;

        public int Width;

        public Column()
        { }

        /// <summary>
        /// A named field column is always a user-defined column and always starts as TypeString,
        /// whatever the field really holds. IsNumeric looks up the real field type later.
        /// </summary>
        public Column(string fieldName, int width)
        {
            this.Type = ColType.UserDefined;
            this.FieldName = fieldName;
            this.Width = width;
            this.UserColType = UserColType.TypeString;
        }

        public Column(Column_Type colType, int width)
        {
            this.Type = ColType.System;
            this.SystemType = colType;
            this.Width = width;
        }

        public Column(Recycle_Bin_Column recycCol, int width)
        {
            this.Type = ColType.RecycleBin;
            this.RecycleBinType = recycCol;
            this.Width = width;
        }

        /// <summary>
        /// Copies every identity field, not only the one Type selects, so the copy encodes and
        /// sorts exactly like the source.
        /// </summary>
        public Column(Column col)
        {
            this.Type = col.Type;
            this.SystemType = col.SystemType;
            this.FieldName = col.FieldName;
            this.Width = col.Width;
            this.RecycleBinType = col.RecycleBinType;
            this.UserColType = col.UserColType;
        }

        /// <summary>
        /// Builds a column from its XML form. If the system or recycle bin code is not in the
        /// tables, Type is left at its default and the matching enum field is not set. FieldName
        /// and Width are still copied in every case.
        /// </summary>
        public Column(XmlSingleColumnInfo xCol)
        {
            if (xCol.ColumnDisplayStateType == ColumnDisplayStateTypeEnum.Field)
            {
                this.Type = ColType.UserDefined;
                this.UserColType = UserColType.TypeString;
            }
            else if (xCol.ColumnDisplayStateType == ColumnDisplayStateTypeEnum.RecycleBin)
            {
                Recycle_Bin_Column rt;
                // A recycle bin code is looked up only in s_RBCodes. The same letter can mean a
                // different column in s_Codes: "N" is Col_Name here but Column_SortDate there.
                if (Decode(xCol.SystemColumnCode, out rt))
                {
                    this.Type = ColType.RecycleBin;
                    this.RecycleBinType = rt;
                }
            }
            else
            {
                Column_Type ct;
                if (Decode(xCol.SystemColumnCode, out ct))
                {
                    this.Type = ColType.System;
                    this.SystemType = ct;
                }
            }

            // Taken for every display state type, so a system column read from XML also keeps any
            // field name the XML carried.
            this.FieldName = xCol.FieldName;
            this.Width = xCol.Width;
        }

        /// <summary>
        /// Convert our column object to a string representation
        /// </summary>      
        /// <returns></returns>
        public override string ToString()
        {
            // Each column becomes "code,width;" so a list of columns joins into one string, for
            // example "I,200;F\"Amount\",80;".
            return string.Format("{0},{1};", this.GetColEncoding(), this.Width);
        }

        /// <summary>
        /// Returns the column enocding of this column 
        /// </summary>
        /// <returns></returns>
        public string GetColEncoding()
        {
            switch (this.Type)
            {
                case (ColType.System):
                    // Encode throws ArgumentException when SystemType has no entry in s_Codes, so
                    // ToString throws for such a column too.
                    return string.Format("{0}", Encode(this.SystemType));
                case ColType.RecycleBin:
                    return string.Format("{0}", Encode(this.RecycleBinType));
                case ColType.UserDefined:
                    // A user field is written as F followed by the field name in double quotes.
                    // SortColumn.TryParseNameString recognises this form by its F" prefix.
                    return string.Format("F\"{0}\"", this.FieldName);
                default:
                    // A Type outside the three known kinds encodes as an empty string, so ToString
                    // gives ",width;".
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
        /// Maps system column types to their stored codes. Encode returns the first entry for a
        /// type and Decode returns the first entry for a code. Where a type appears twice, only the
        /// earlier entry is used to encode: Column_Comment encodes as "XW", yet both "XW" and "PN"
        /// decode to it. Changing an existing code changes how saved settings are read back.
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
            new ColumnCode(Column_Type.Column_Keyword, "Q"),
            new ColumnCode(Column_Type.Column_EntryNameExtra, "XE"),
            new ColumnCode(Column_Type.Column_Comment, "PN"),
            new ColumnCode(Column_Type.Column_Subscribed, "PS"),
            new ColumnCode(Column_Type.Column_UnpopUntilChanged, "UU"),
            new ColumnCode(Column_Type.Column_LockTime, "LT"),
            new ColumnCode(Column_Type.Column_HyperlinkProperty, "HP"),
            new ColumnCode(Column_Type.Column_LaPrunableAge, "PI"),
            new ColumnCode(Column_Type.Column_ExpandCollapseChildColTypes, "XC"),
        };

        /// <summary>
        /// Recycle bin codes, matched in the same first-match way. Each column has its own code,
        /// so every code decodes back to the column that wrote it. This table has more entries than the one in SortColumn, so
        /// some recycle bin columns encode here but not there.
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
            new RBColumnCode(Recycle_Bin_Column.Col_PathIcon, "PI"),
            new RBColumnCode(Recycle_Bin_Column.Col_PurgedTime, "Z"),
            new RBColumnCode(Recycle_Bin_Column.Col_Remote, "M"),
            new RBColumnCode(Recycle_Bin_Column.Col_Restored, "X"),
            new RBColumnCode(Recycle_Bin_Column.Col_RestoredTime, "T"),
            new RBColumnCode(Recycle_Bin_Column.Col_RestoreStatus, "PC"),
            new RBColumnCode(Recycle_Bin_Column.Col_Volume, "V"),
        };

        /// <summary>
        /// Encode this object's actual type to a string
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        internal static string Encode(Column_Type type)
        {
            // Linear search over a small fixed table. The first matching type wins.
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
            // The comparison is ordinal and case-sensitive: "xw" does not match "XW". A null s
            // matches nothing and returns false.
            foreach (ColumnCode cc in s_Codes)
            {
                if (cc.Code == s)
                {
                    ct = cc.ColType;
                    return true;
                }
            }

            // The out value must be assigned even on failure. Callers must go by the return value,
            // because Column_SortDate is also a real decoded result.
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

            // Placeholder only on failure. Col_Name is also what "N" decodes to, so check the
            // return value.
            ct = Recycle_Bin_Column.Col_Name;
            return false;
        }

        /// <summary>
        /// Returns true if the column this object represents is numeric when sorted
        /// if IsNumeric(lfdb) = true then do a numeric sort vs alpha sort
        /// for a system column, hardcoded
        /// for a RecycleBinType column, hardcoded
        /// for a user type column , a template
        /// if the column is not found return false
        /// </summary>
        /// <param name="lfdb"></param>
        /// <returns></returns>
        public bool IsNumeric(LFDatabase lfdb)
        {
            // Numeric here means the list sorts by value rather than by text. For system and
            // recycle bin columns the answer is fixed in code and does not look at lfdb.
            if (this.Type == ColType.System)
            {
                switch (this.SystemType)
                {
                    case Column_Type.Column_Name:
                    case Column_Type.Column_Id:
                    case Column_Type.Column_Path:
                    case Column_Type.Column_ElecDocSize:
                    case Column_Type.Column_ImageSize:
                    case Column_Type.Column_LaPrunableAge:
                    case Column_Type.Column_Icon:
                    case Column_Type.Column_QualDegree:
                    case Column_Type.Column_TextSize:
                    case Column_Type.Column_ShortTermShortcut:
                    case Column_Type.Column_ShortTermRelation:
                    case Column_Type.Column_LongTermOverride:
                    case Column_Type.Column_DeleteSmall:
                        return true;
                }
            }
            else if (this.Type == ColType.RecycleBin)
            {
                switch (this.RecycleBinType)
                {
                    case Recycle_Bin_Column.Col_Icon:
                    case Recycle_Bin_Column.Col_RestoreStatus:
                    case Recycle_Bin_Column.Col_PurgedTime:
                    case Recycle_Bin_Column.Col_Path:
                    case Recycle_Bin_Column.Col_PathIcon:
                    case Recycle_Bin_Column.Col_Volume:
                        return true;
                }
            }
            else if (this.Type == ColType.UserDefined)
            {
                try
                {
                    // For a user field, the session's IsFieldNumeric is tried first. If it throws,
                    // the template field is fetched by name from lfdb and its type is checked
                    // instead.
                    WebAccessSession session = WebAccessSession.GetSessionObject();
                    LFTemplateField tmplField = null;
                    try
                    {
                        return session.IsFieldNumeric(lfdb, this.FieldName);
                    }
                    catch (Exception)
                    {
                        // not in lazyloaded tfc
                        tmplField = lfdb.GetTemplateFieldByName(this.FieldName);
                    }

                    // Only integer, real and timespan fields sort as numbers. Every other field
                    // type falls through and returns false.
                    switch (tmplField.Type)
                    {
                        case Field_Type.FieldType_Int:
                        case Field_Type.FieldType_Real:
                        case Field_Type.FieldType_Timespan:
                            return true;
                    }
                }
                catch (Exception)
                {
                    // ignore anything not found
                    return false;
                }
            }

            return false;
        }
    }
}
