/*
 * Maps repository column identifiers to short string codes and back, so column choices can be
 * saved as compact text, and compares saved column and sort choices with live ones. ColumnDefs
 * holds two fixed tables, one for SystemColumn values and one for RecycleBinColumn values, and the
 * Encode and Decode overloads in ColumnHelper scan them linearly. ColumnsEqual uses Decode to
 * match a saved column entry against a ColumnSpecifier, and HasAllColumns applies that check
 * across a whole listing. The two SortColumnsMatch overloads compare ordered sort lists; the
 * single-column overload wraps its arguments into a one-item list.
 */
using System;
using System.Collections.Generic;

using Obnevio.WebAccess.Common.Util;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common.UserSettings
{
    /// <summary>
    /// One row of the system-column table: the saved code, an optional second code that Decode also
    /// accepts, and the column both stand for. Encode only ever produces Code, so a value saved
    /// under AltCode is read back and then written out again under Code.
    /// </summary>
    public class ColumnCode
    {
        public string Code;
        public string AltCode;
        public SystemColumn ColType;

        public ColumnCode(SystemColumn type, string code, string altCode = null)
        {
            this.Code = code;
            this.AltCode = altCode;
            this.ColType = type;
        }
    }

    /// <summary>
    /// Same pairing for recycle-bin columns, without an alternate code. Its codes live in a
    /// separate table, so the same text (for example "N" or "HP") can mean different columns in the
    /// two tables.
    /// </summary>
    public class RBColumnCode
    {
        public string Code;
        public RecycleBinColumn ColType;

        public RBColumnCode(RecycleBinColumn type, string code)
        {
            this.Code = code;
            this.ColType = type;
        }
    }

    /// <summary>
    /// Holds both lookup tables. Order matters where a lookup could match more than one row: Encode
    /// returns the first row with the column, and Decode returns the first row whose Code or
    /// AltCode equals the text.
    /// </summary>
    public class ColumnDefs
    {
        /// <summary>
        /// Each column has a code of its own ("N" is the name). Codes must stay stable, since they
        /// are stored in saved settings.
        /// </summary>
        public static readonly ColumnCode[] Codes = new ColumnCode[]
        {
            new ColumnCode((SystemColumn)38, "ES"),
            new ColumnCode((SystemColumn)2, "N"),
            new ColumnCode((SystemColumn)37, "U"),
            new ColumnCode((SystemColumn)1, "I"),
            new ColumnCode((SystemColumn)39, "Y"),
            new ColumnCode((SystemColumn)10, "P"),
            new ColumnCode((SystemColumn)28, "O"),
            new ColumnCode((SystemColumn)40, "D"),
            new ColumnCode((SystemColumn)13, "X"),
            new ColumnCode((SystemColumn)12, "M"),
            new ColumnCode((SystemColumn)52, "Z"),
            new ColumnCode((SystemColumn)102, "XE"),
            new ColumnCode((SystemColumn)8, "C"),
            new ColumnCode((SystemColumn)9, "L"),
            new ColumnCode((SystemColumn)53, "B"),
            new ColumnCode((SystemColumn)5, "V"),
            new ColumnCode((SystemColumn)4, "T"),
            new ColumnCode((SystemColumn)27, "TI"),
            new ColumnCode((SystemColumn)14, "S"),
            new ColumnCode((SystemColumn)54, "XW", "XK"),
            new ColumnCode((SystemColumn)82, "R"),
            new ColumnCode((SystemColumn)36, "H"),
            new ColumnCode((SystemColumn)48, "K"),
            new ColumnCode((SystemColumn)49, "G"),
            new ColumnCode((SystemColumn)31, "E"),
            new ColumnCode((SystemColumn)88, "XF"),
            new ColumnCode((SystemColumn)92, "XS"),
            new ColumnCode((SystemColumn)93, "XR"),
            new ColumnCode((SystemColumn)110, "HS"),
            new ColumnCode((SystemColumn)103, "DS"),
            new ColumnCode((SystemColumn)101, "AV"),
            new ColumnCode((SystemColumn)94, "XV"),
            new ColumnCode((SystemColumn)98, "XL"),
            new ColumnCode((SystemColumn)65, "RP"),
            new ColumnCode((SystemColumn)78, "RD"),
            new ColumnCode((SystemColumn)66, "RL"),
            new ColumnCode((SystemColumn)72, "RR"),
            new ColumnCode((SystemColumn)73, "RN"),
            new ColumnCode((SystemColumn)77, "RV"),
            new ColumnCode((SystemColumn)76, "RC"),
            new ColumnCode((SystemColumn)74, "RF"),
            new ColumnCode((SystemColumn)80, "RA"),
            new ColumnCode((SystemColumn)67, "RS"),
            new ColumnCode((SystemColumn)68, "RT"),
            new ColumnCode((SystemColumn)83, "RG"),
            new ColumnCode((SystemColumn)62, "RI"),
            new ColumnCode((SystemColumn)71, "RB"),
            new ColumnCode((SystemColumn)70, "RE"),
            new ColumnCode((SystemColumn)84, "RH"),
            new ColumnCode((SystemColumn)6, "Q"),
            new ColumnCode((SystemColumn)55, "PS"),
            new ColumnCode((SystemColumn)51, "UU"),
            new ColumnCode((SystemColumn)15, "LT"),
            new ColumnCode((SystemColumn)11, "HP"),
            new ColumnCode((SystemColumn)35, "PI"),
            new ColumnCode((SystemColumn)100, "XC"),
            new ColumnCode((SystemColumn)123, "GT"),
            new ColumnCode(SystemColumn.RsIsEligibleForCutoff, "CE"),
            new ColumnCode(SystemColumn.RsCutoffAfter, "CA"),
            new ColumnCode(SystemColumn.RsIsVital, "VI"),
            new ColumnCode(SystemColumn.StBlDispositionCategoryName, "DC"),
            new ColumnCode(SystemColumn.StDispositionDue, "DU")
        };
        /// <summary>
        /// Recycle-bin codes, read only through the RecycleBinColumn overloads of Encode and
        /// Decode; like Codes, these strings are saved, and a duplicate would be shadowed by the
        /// earlier row.
        /// </summary>
        public static readonly RBColumnCode[] RBCodes = new RBColumnCode[]
        {
            new RBColumnCode((RecycleBinColumn)5, "C"),
            new RBColumnCode((RecycleBinColumn)6, "D"),
            new RBColumnCode((RecycleBinColumn)8, "PN"),
            new RBColumnCode((RecycleBinColumn)2, "I"),
            new RBColumnCode((RecycleBinColumn)1, "N"),
            new RBColumnCode((RecycleBinColumn)0, "H"),
            new RBColumnCode((RecycleBinColumn)4, "Y"),
            new RBColumnCode((RecycleBinColumn)14, "HP"),
            new RBColumnCode((RecycleBinColumn)15, "PI"),
            new RBColumnCode((RecycleBinColumn)12, "P"),
            new RBColumnCode((RecycleBinColumn)13, "Z")
        };
    }

    public class ColumnHelper
    {
        /// <summary>
        /// Linear scan of Codes that returns the primary code of the first matching row, never
        /// AltCode. A column with no row throws ArgumentException instead of returning null, so
        /// every column that can be saved needs an entry.
        /// </summary>
        public static string Encode(SystemColumn type)
        {
            foreach (ColumnCode c in ColumnDefs.Codes)
            {
                if (c.ColType == type) return c.Code;
            }

            throw new System.ArgumentException();
        }

        /// <summary>
        /// Same scan over RBCodes; any recycle-bin column missing from that table throws
        /// ArgumentException.
        /// </summary>
        public static string Encode(RecycleBinColumn type)
        {
            foreach (RBColumnCode c in ColumnDefs.RBCodes)
            {
                if (c.ColType == type) return c.Code;
            }

            throw new System.ArgumentException();
        }

        /// <summary>
        /// Matches the text against both Code and AltCode with ordinal, case-sensitive equality, so
        /// "XK" and "XW" yield the same column while "xw" yields nothing.
        /// </summary>
        public static bool Decode(string s, out SystemColumn ct)
        {
            foreach (ColumnCode c in ColumnDefs.Codes)
            {
                if (c.Code == s || c.AltCode == s)
                {
                    ct = c.ColType;
                    return true;
                }
            }

            // On a miss the out value is set to the column of the first table row, so the caller
            // always gets a defined value; callers must check the return value, not the out value.
            ct = (SystemColumn)38;
            return false;
        }

        /// <summary>
        /// Recycle-bin counterpart; it checks Code only, because RBColumnCode has no alternate.
        /// </summary>
        public static bool Decode(string s, out RecycleBinColumn ct)
        {
            foreach (RBColumnCode c in ColumnDefs.RBCodes)
            {
                if (c.Code == s)
                {
                    ct = c.ColType;
                    return true;
                }
            }

            // The miss fallback is the column of the "N" row, returned together with false.
            ct = (RecycleBinColumn)1;
            return false;
        }

        /// <summary>
        /// A saved entry and a live column match only when both are system columns and the saved
        /// code decodes to the same SystemColumn, or when both are field columns whose names agree
        /// ignoring case under the current culture. Mixed kinds, or a system code Decode does not
        /// know, yield false.
        /// </summary>
        public static bool ColumnsEqual(NewXmlColumnInstance xmlColumn, ColumnSpecifier raColumn)
        {
            if (raColumn.IsSystemColumn && xmlColumn.m_nColumnType == NewXmlColumnType.System)
            {
                SystemColumn col;
                if (Decode(xmlColumn.m_strColCode, out col))
                {
                    return col == raColumn.ColumnType;
                }
            }
            else if (raColumn.IsFieldColumn && xmlColumn.m_nColumnType == NewXmlColumnType.Field)
            {
                return raColumn.FieldName.Equals(xmlColumn.m_strColCode, StringComparison.CurrentCultureIgnoreCase);
            }

            return false;
        }

        /// <summary>
        /// Checks whether the given listing settings contain the requested columns or not.
        /// </summary>
        /// <param name="listingSettings">
        /// The EntryListingBaseSettings object.
        /// </param>
        /// 
        /// <param name="requestedColumns">
        /// The list NewXmlColumnInstance
        /// </param>
        /// <returns>
        /// True, if every requested column is present. Else, false.
        /// </returns>
        public static bool HasAllColumns(EntryListingBaseSettings listingSettings, List<NewXmlColumnInstance> requestedColumns)
        {
            // Every requested column must appear somewhere in listingSettings.Columns; order and
            // extra listing columns do not matter. An empty request list returns true even when
            // listingSettings is null, while any request against a null listing returns false.
            foreach (NewXmlColumnInstance xmlCol in requestedColumns)
            {
                bool found = false;
                if (listingSettings != null)
                {
                    foreach (ColumnSpecifier currentCol in listingSettings.Columns)
                    {
                        if (ColumnsEqual(xmlCol, currentCol))
                            found = true;
                    }
                }
                if (!found)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks whether the given sort columns consist of exactly the provided colName and sortAscending.
        /// </summary>
        /// <param name="sorts1">
        /// The list of SortColumn2.
        /// </param>
        /// 
        /// <param name="colName">
        /// The requested column name
        /// </param>
        /// 
        /// <param name="sortAscending">
        /// The requested column sortAscending boolean value
        /// </param>
        /// 
        /// <returns>
        /// True, if the list holds only the provided colName and sortAscending. Else, false.
        /// </returns>
        public static bool SortColumnsMatch(List<SortColumn2> sorts1, string colName, bool sortAscending)
        {
            // Example: a sorts1 holding one entry ("name", true) matches colName "NAME" with true,
            // but a two-entry sorts1 never matches, because the count is compared as well.
            var sorts2 = new List<SortColumn2>()
            {
                new SortColumn2(colName, sortAscending)
            };
            return SortColumnsMatch(sorts1, sorts2);
        }

        /// <summary>
        /// Checks whether the two lists of sort columns match item by item, comparing column names without regard to case.
        /// </summary>
        /// <param name="sorts1">
        /// The first list of SortColumn2.
        /// </param>
        /// 
        /// <param name="sorts2">
        /// The second list of SortColumn2.
        /// </param>
        /// 
        /// <returns>
        /// True, if both lists hold the same column names and sort directions in the same order. Else, false.
        /// </returns>
        public static bool SortColumnsMatch(List<SortColumn2> sorts1, List<SortColumn2> sorts2)
        {
            // A null list counts as empty, so null and an empty list match each other.
            int sortsCount1 = sorts1 == null ? 0 : sorts1.Count;
            int sortsCount2 = sorts2 == null ? 0 : sorts2.Count;

            if (sortsCount1 != sortsCount2)
                return false;

            // Lists are compared position by position, so the same columns in another order do not
            // match. Names use invariant-culture case-insensitive equality, and directions must be
            // equal.
            for (int i = 0; i < sortsCount1; i++)
            {
                var colName1 = sorts1[i].colName;
                var colName2 = sorts2[i].colName;
                if (!colName1.Equals(colName2, StringComparison.InvariantCultureIgnoreCase))
                    return false;
                if (sorts1[i].sortAscending != sorts2[i].sortAscending)
                    return false;
            }

            return true;
        }
    }
}
