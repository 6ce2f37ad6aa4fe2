/*
 * Provides stateless helpers that translate between the repository's SystemColumn values and a
 * separate numeric column-type enum, pick unique worksheet names of at most 31 characters, format
 * byte counts and progress percentages, replace characters not allowed in file names, and render
 * field values as text through a SessionLocale. The methods share no state and can be called in
 * any order. LFSOtoRAColumn is built on RAtoLFSOColumn, so a case added to the switch changes both
 * directions at once. GetFieldStrings applies GetFieldString to each element of an array.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Text;
using System.Linq;
using System.Web.Script.Serialization;
using System.Data;
using Obnevio.RepositoryAccess.Tokens;
using Obnevio.RepositoryAccess;
using Obnevio.DocumentServices;

namespace Obnevio.Client.ClientHelper
{
    public class Util
    {
        /// <summary>
        /// Numeric column-type codes whose values are fixed and not contiguous (for example 3 and
        /// 16 through 25 are absent), so each member must keep its explicit number. Unknown (0) is
        /// what RAtoLFSOColumn returns for a SystemColumn with no case.
        /// </summary>
        public enum LFSOColumnType
        {
            Unknown = 0,
            COLUMN_TYPE_ID = 1,
            COLUMN_TYPE_NAME = 2,
            COLUMN_TYPE_TEMPLATENAME = 4,
            COLUMN_TYPE_VOLUMENAME = 5,
            COLUMN_TYPE_LINKTO = 6,
            COLUMN_TYPE_FLAGS = 7,
            COLUMN_TYPE_CREATEDATE = 8,
            COLUMN_TYPE_LASTDATE = 9,
            COLUMN_TYPE_NUMPAGES = 10,
            COLUMN_TYPE_HIGHESTPAGE = 11,
            COLUMN_TYPE_MIMETYPE = 12,
            COLUMN_TYPE_EXTENSION = 13,
            COLUMN_TYPE_PERMISSIONS = 14,
            COLUMN_TYPE_LINKTYPE = 15,
            COLUMN_TYPE_VOLUMEID = 26,
            COLUMN_TYPE_TEMPLATEID = 27,
            COLUMN_TYPE_OCREDPAGES = 28,
            COLUMN_TYPE_VERSION = 31,
            COLUMN_TYPE_ISLATEST_VER = 32,
            COLUMN_TYPE_HASCHILDFOLDERS = 34,
            COLUMN_TYPE_PARENTID = 35,
            COLUMN_TYPE_PATH = 36,
            COLUMN_TYPE_HITCOUNT = 37,
            COLUMN_TYPE_DISPLAYNAME = 38,
            COLUMN_TYPE_ENTRYTYPE = 39,
            COLUMN_TYPE_ISINDEXED = 40,
            COLUMN_TYPE_PERMISSIONS_RAW = 41,
            COLUMN_TYPE_CREATOR_SID = 42,
            COLUMN_TYPE_LANGUAGE = 44,
            COLUMN_TYPE_DOCLINK = 48,
            COLUMN_TYPE_TAGS = 49,
            COLUMN_TYPE_UUID = 51,
            COLUMN_TYPE_ELEC_SIZE = 52,
            COLUMN_TYPE_CREATOR_NAME = 53,
            COLUMN_TYPE_PLOCK_OWNER_NAME = 54,
            COLUMN_TYPE_PLOCK_OWNER_SID = 55,
            COLUMN_TYPE_PLOCK_COMMENT = 56,
            COLUMN_TYPE_ISNOTINDEXABLE = 57,
            COLUMN_TYPE_COMMENT = 58,
            COLUMN_TYPE_LOCK_OWNER_NAME = 59,
            COLUMN_TYPE_LOCK_OWNER_SID = 60,
            COLUMN_TYPE_LOCK_TYPE = 61,
            COLUMN_TYPE_RECORDFOLDERID = 62,
            COLUMN_TYPE_SERIESCODE = 63,
            COLUMN_TYPE_CUTOFFCYCLE = 64,
            COLUMN_TYPE_REVIEWCYCLE = 65,
            COLUMN_TYPE_LOCATIONNAME = 66,
            COLUMN_TYPE_RETENTION_SCHEDULE = 67,
            COLUMN_TYPE_CUTOFF_CRITERION = 68,
            COLUMN_TYPE_EVENTDATE = 69,
            COLUMN_TYPE_CUTOFFDATE = 70,
            COLUMN_TYPE_CUTOFFELIG = 71,
            COLUMN_TYPE_LAST_REVIEWDATE = 72,
            COLUMN_TYPE_NEXT_REVIEWDATE = 73,
            COLUMN_TYPE_ISFROZEN = 74,
            COLUMN_TYPE_ISCLOSED = 75,
            COLUMN_TYPE_ISCUTOFF = 76,
            COLUMN_TYPE_ISVITAL = 77,
            COLUMN_TYPE_DISPTYPE = 78,
            COLUMN_TYPE_LOCATION = 79,
            COLUMN_TYPE_DISPACTION = 80,
            COLUMN_TYPE_OWNER_SID = 81,
            COLUMN_TYPE_OWNER_NAME = 82,
            COLUMN_TYPE_FILINGDATE = 83,
            COLUMN_TYPE_FINALDISPDATE = 84,
            COLUMN_TYPE_FILTEREXPR = 85,
            COLUMN_TYPE_INHERIT_FILTER = 86,
            COLUMN_TYPE_ETAG = 87,
            COLUMN_TYPE_MODIFIER_NAME = 88,
            COLUMN_TYPE_MODIFIER_SID = 89,
            COLUMN_TYPE_FEATURE_RIGHTS = 90,
            COLUMN_TYPE_FEATURE_RIGHTS_RAW = 91,
            COLUMN_TYPE_TOTAL_DOC_SIZE = 92,
            COLUMN_TYPE_RELEVANCE_RANKING = 93,
            COLUMN_TYPE_VERSIONED = 94,
            COLUMN_TYPE_CHECKED_OUT = 95,
            COLUMN_TYPE_CHECKED_OUT_BY_NAME = 96,
            COLUMN_TYPE_CHECKED_OUT_BY_SID = 97,
            COLUMN_TYPE_LATEST_REVISION = 98,
            COLUMN_TYPE_CLASSIFICATION_LEVEL = 99,
            COLUMN_TYPE_CLASSLVL_NAME = 100,
            COLUMN_TYPE_AUTOVER_CHILDREN = 101,
            COLUMN_TYPE_EDOC_LASTMODIFIED = 102,
            COLUMN_TYPE_DOC_SIG_COUNT = 103,
            COLUMN_TYPE_ISDISPOSITIONED = 104,
            COLUMN_TYPE_HAS_EDOC = 105,
            COLUMN_TYPE_HAS_TEXT = 106,
            COLUMN_TYPE_HAS_IMAGE = 107,
            COLUMN_TYPE_HAS_THMB = 108,
            COLUMN_TYPE_HAS_LOC = 109,
            COLUMN_TYPE_HAS_SIGNATURES = 110,
            COLUMN_TYPE_TEMPLATE_COLOR = 111,
            COLUMN_TYPE_CHECKED_OUT_BY_NAME2 = 112,
            COLUMN_TYPE_CHECKED_OUT_BY_SID2 = 113,
            COLUMN_TYPE_REVIEW_INTERVAL = 114,
            COLUMN_TYPE_REVIEW_INTERVAL_UNIT = 115,
            COLUMN_TYPE_RECYCLED_BY = 116,
            COLUMN_TYPE_RECYCLE_DATE = 117,
            COLUMN_TYPE_USER_AREA_ENTRY_MODIFIED = 118,
            COLUMN_TYPE_USER_AREA_ENTRY_COMMENT = 119,
            COLUMN_TYPE_USER_AREA_ENTRY_DATA = 120,
            COLUMN_TYPE_USER_AREA_ENTRY_POSITION = 121,
        }
        /// <summary>
        /// Maps one SystemColumn to its column-type code with a fixed switch, and any SystemColumn
        /// without a case falls to default and yields Unknown. Several codes, such as
        /// COLUMN_TYPE_ETAG, COLUMN_TYPE_LANGUAGE and the COLUMN_TYPE_HAS_* members other than
        /// COLUMN_TYPE_HAS_SIGNATURES, have no case here, so no SystemColumn maps to them.
        /// </summary>
        public static LFSOColumnType RAtoLFSOColumn(SystemColumn raColumn)
        {
            switch (raColumn)
            {
                case SystemColumn.Id: return LFSOColumnType.COLUMN_TYPE_ID;
                case SystemColumn.Name: return LFSOColumnType.COLUMN_TYPE_NAME;
                case SystemColumn.TemplateName: return LFSOColumnType.COLUMN_TYPE_TEMPLATENAME;
                case SystemColumn.VolumeName: return LFSOColumnType.COLUMN_TYPE_VOLUMENAME;
                case SystemColumn.LinkTo: return LFSOColumnType.COLUMN_TYPE_LINKTO;
                case SystemColumn.Flags: return LFSOColumnType.COLUMN_TYPE_FLAGS;
                case SystemColumn.CreationTime: return LFSOColumnType.COLUMN_TYPE_CREATEDATE;
                case SystemColumn.LastModificationTime: return LFSOColumnType.COLUMN_TYPE_LASTDATE;
                case SystemColumn.NumberOfPages: return LFSOColumnType.COLUMN_TYPE_NUMPAGES;
                case SystemColumn.HighestPageNum: return LFSOColumnType.COLUMN_TYPE_HIGHESTPAGE;
                case SystemColumn.MimeType: return LFSOColumnType.COLUMN_TYPE_MIMETYPE;
                case SystemColumn.Extension: return LFSOColumnType.COLUMN_TYPE_EXTENSION;
                case SystemColumn.Permissions: return LFSOColumnType.COLUMN_TYPE_PERMISSIONS;
                case SystemColumn.LinkType: return LFSOColumnType.COLUMN_TYPE_LINKTYPE;
                case SystemColumn.VolumeId: return LFSOColumnType.COLUMN_TYPE_VOLUMEID;
                case SystemColumn.TemplateId: return LFSOColumnType.COLUMN_TYPE_TEMPLATEID;
                case SystemColumn.NumberOfPagesOcred: return LFSOColumnType.COLUMN_TYPE_OCREDPAGES;
                case SystemColumn.VersionNumber: return LFSOColumnType.COLUMN_TYPE_VERSION;
                case SystemColumn.IsLatestVersion: return LFSOColumnType.COLUMN_TYPE_ISLATEST_VER;
                case SystemColumn.HasChildFolders: return LFSOColumnType.COLUMN_TYPE_HASCHILDFOLDERS;
                case SystemColumn.ParentId: return LFSOColumnType.COLUMN_TYPE_PARENTID;
                case SystemColumn.FullPath: return LFSOColumnType.COLUMN_TYPE_PATH;
                case SystemColumn.HitCount: return LFSOColumnType.COLUMN_TYPE_HITCOUNT;
                case SystemColumn.DisplayName: return LFSOColumnType.COLUMN_TYPE_DISPLAYNAME;
                case SystemColumn.EntryType: return LFSOColumnType.COLUMN_TYPE_ENTRYTYPE;
                case SystemColumn.IsIndexed: return LFSOColumnType.COLUMN_TYPE_ISINDEXED;
                case SystemColumn.CreatorSid: return LFSOColumnType.COLUMN_TYPE_CREATOR_SID;
                case SystemColumn.Url: return LFSOColumnType.COLUMN_TYPE_DOCLINK;
                case SystemColumn.Tags: return LFSOColumnType.COLUMN_TYPE_TAGS;
                case SystemColumn.Uuid: return LFSOColumnType.COLUMN_TYPE_UUID;
                case SystemColumn.ElectronicSize: return LFSOColumnType.COLUMN_TYPE_ELEC_SIZE;
                case SystemColumn.CreatorName: return LFSOColumnType.COLUMN_TYPE_CREATOR_NAME;
                case SystemColumn.PgLockOwnerName: return LFSOColumnType.COLUMN_TYPE_PLOCK_OWNER_NAME;
                case SystemColumn.PgLockOwnerSid: return LFSOColumnType.COLUMN_TYPE_PLOCK_OWNER_SID;
                case SystemColumn.PgLockComment: return LFSOColumnType.COLUMN_TYPE_PLOCK_COMMENT;
                case SystemColumn.IsNotIndexable: return LFSOColumnType.COLUMN_TYPE_ISNOTINDEXABLE;
                case SystemColumn.Comment: return LFSOColumnType.COLUMN_TYPE_COMMENT;
                case SystemColumn.LockOwnerName: return LFSOColumnType.COLUMN_TYPE_LOCK_OWNER_NAME;
                case SystemColumn.LockOwnerSid: return LFSOColumnType.COLUMN_TYPE_LOCK_OWNER_SID;
                case SystemColumn.LockType: return LFSOColumnType.COLUMN_TYPE_LOCK_TYPE;
                case SystemColumn.RecordContainerEntryId: return LFSOColumnType.COLUMN_TYPE_RECORDFOLDERID;
                case SystemColumn.SeriesCode: return LFSOColumnType.COLUMN_TYPE_SERIESCODE;
                case SystemColumn.CutoffCycle: return LFSOColumnType.COLUMN_TYPE_CUTOFFCYCLE;
                case SystemColumn.ReviewCycle: return LFSOColumnType.COLUMN_TYPE_REVIEWCYCLE;
                case SystemColumn.LocationName: return LFSOColumnType.COLUMN_TYPE_LOCATIONNAME;
                case SystemColumn.RetentionSchedule: return LFSOColumnType.COLUMN_TYPE_RETENTION_SCHEDULE;
                case SystemColumn.CutoffCriterion: return LFSOColumnType.COLUMN_TYPE_CUTOFF_CRITERION;
                case SystemColumn.EventTime: return LFSOColumnType.COLUMN_TYPE_EVENTDATE;
                case SystemColumn.CutoffTime: return LFSOColumnType.COLUMN_TYPE_CUTOFFDATE;
                case SystemColumn.CutoffElig: return LFSOColumnType.COLUMN_TYPE_CUTOFFELIG;
                case SystemColumn.LastReviewTime: return LFSOColumnType.COLUMN_TYPE_LAST_REVIEWDATE;
                case SystemColumn.NextReviewTime: return LFSOColumnType.COLUMN_TYPE_NEXT_REVIEWDATE;
                case SystemColumn.IsFrozen: return LFSOColumnType.COLUMN_TYPE_ISFROZEN;
                case SystemColumn.IsClosed: return LFSOColumnType.COLUMN_TYPE_ISCLOSED;
                case SystemColumn.IsCutoff: return LFSOColumnType.COLUMN_TYPE_ISCUTOFF;
                case SystemColumn.IsVital: return LFSOColumnType.COLUMN_TYPE_ISVITAL;
                case SystemColumn.DispositionType: return LFSOColumnType.COLUMN_TYPE_DISPTYPE;
                case SystemColumn.Location: return LFSOColumnType.COLUMN_TYPE_LOCATION;
                case SystemColumn.DispositionAction: return LFSOColumnType.COLUMN_TYPE_DISPACTION;
                case SystemColumn.OwnerSid: return LFSOColumnType.COLUMN_TYPE_OWNER_SID;
                case SystemColumn.OwnerName: return LFSOColumnType.COLUMN_TYPE_OWNER_NAME;
                case SystemColumn.FilingTime: return LFSOColumnType.COLUMN_TYPE_FILINGDATE;
                case SystemColumn.DispositionTime: return LFSOColumnType.COLUMN_TYPE_FINALDISPDATE;
                case SystemColumn.FilterExpression: return LFSOColumnType.COLUMN_TYPE_FILTEREXPR;
                case SystemColumn.InheritFilter: return LFSOColumnType.COLUMN_TYPE_INHERIT_FILTER;
                case SystemColumn.ModifierName: return LFSOColumnType.COLUMN_TYPE_MODIFIER_NAME;
                case SystemColumn.TotalDocumentSize: return LFSOColumnType.COLUMN_TYPE_TOTAL_DOC_SIZE;
                case SystemColumn.Versioned: return LFSOColumnType.COLUMN_TYPE_VERSIONED;
                case SystemColumn.CheckedOutByName: return LFSOColumnType.COLUMN_TYPE_CHECKED_OUT_BY_NAME;
                case SystemColumn.CheckedOutByName2: return LFSOColumnType.COLUMN_TYPE_CHECKED_OUT_BY_NAME2;
                case SystemColumn.IsLatestRevision: return LFSOColumnType.COLUMN_TYPE_LATEST_REVISION;
                case SystemColumn.DocumentSignatureCount: return LFSOColumnType.COLUMN_TYPE_DOC_SIG_COUNT;
                case SystemColumn.HasSignatures: return LFSOColumnType.COLUMN_TYPE_HAS_SIGNATURES;
                case SystemColumn.RelevanceRanking: return LFSOColumnType.COLUMN_TYPE_RELEVANCE_RANKING;
                case SystemColumn.AutoversionChildren: return LFSOColumnType.COLUMN_TYPE_AUTOVER_CHILDREN;
                case SystemColumn.ClassificationLevel: return LFSOColumnType.COLUMN_TYPE_CLASSIFICATION_LEVEL;
                default: return default(LFSOColumnType);
            }
        }
        /// <summary>
        /// Inverts RAtoLFSOColumn by a linear scan of the SystemColumn values in Enum.GetValues
        /// order (ascending by underlying value), returning the first whose mapping equals the
        /// given code. A code that no case produces, such as COLUMN_TYPE_ETAG, ends in
        /// default(SystemColumn). Passing Unknown returns the first SystemColumn that has no case
        /// in the switch, because that value also maps to Unknown.
        /// </summary>
        public static SystemColumn LFSOtoRAColumn(LFSOColumnType lfsoColumn)
        {
            foreach (SystemColumn raColumn in Enum.GetValues(typeof(SystemColumn)))
            {
                if (RAtoLFSOColumn(raColumn) == lfsoColumn)
                    return raColumn;
            }
            return default(SystemColumn); //if no mapping exists; return default
        }

        /// <summary>
        /// Returns a name of at most 31 characters that is not in worksheetNames. The set is only
        /// read, so the caller must add the returned name to it before asking for the next one.
        /// Membership follows the set's own comparer, so case sensitivity depends on how the caller
        /// built it.
        /// </summary>
        public static string GetWorksheetName(string baseName, HashSet<string> worksheetNames)
        {
            string candidateName = baseName;
            // A base name longer than 31 characters is cut to its first 31 before the first
            // lookup; a 40-character name becomes its first 31 characters if that is free.
            if (baseName.Length > 31)
                candidateName = baseName.Substring(0, 31);

            if (worksheetNames.Contains(candidateName))
            {
                //originally assigned candidate name was already taken. Try adding suffix until we find a free one.
                for (int suffix = 2; suffix < int.MaxValue; suffix++)
                {
                    string suffixStr = suffix.ToString();
                    // The suffix goes onto the full base name, not the truncated candidate, and
                    // numbering starts at 2 because the bare name counts as the first. When base
                    // plus suffix exceeds 31, the base is shortened to leave room: a 35-character
                    // base with suffix 2 gives its first 30 characters plus "2", while a taken
                    // "Sales" gives "Sales2", then "Sales3".
                    if (baseName.Length + suffixStr.Length > 31)
                    {
                        candidateName = baseName.Substring(0, (31 - suffixStr.Length)) + suffixStr;
                    }
                    else
                    {
                        candidateName = baseName + suffixStr;
                    }
                    if (!worksheetNames.Contains(candidateName))
                    {
                        break;
                    }
                }
            }
            return candidateName;
        }

        /// <summary>
        /// Divides by 1024 at most four times, once per unit step, so TB is the largest unit and
        /// bigger amounts show as more than 1024 TB. For example, 1536 with one fractional digit
        /// gives 1536/1024 = 1.5, so "1.5 KB", while 1023 stays "1023 b".
        /// </summary>
        public static string ConvertBytesToString(double bytes, int numOfFractionalDigits)
        {
            // Negative input returns an empty string rather than a negative size.
            if (bytes < 0)
                return "";
            string unit = "b";
            if (bytes >= 1024)
            {
                //convert to KB
                bytes = bytes / 1024;
                unit = "KB";
            }
            if (bytes >= 1024)
            {
                //convert to MB
                bytes = bytes / 1024;
                unit = "MB";
            }
            if (bytes >= 1024)
            {
                //convert to GB
                bytes = bytes / 1024;
                unit = "GB";
            }
            if (bytes >= 1024)
            {
                //convert to TB
                bytes = bytes / 1024;
                unit = "TB";
            }
            // Math.Round rounds midpoints to even by default, and ToString uses the current
            // culture, so the decimal separator varies by culture. A numOfFractionalDigits value
            // outside 0 to 15 makes Math.Round throw.
            return Math.Round(bytes, numOfFractionalDigits).ToString() + " " + unit;
        }

        /// <summary>
        /// Clamps completed items to the total and divides by at least 1, so a totalItems of 0
        /// gives 0 instead of dividing by zero, and 12 of 10 gives 100. The float product avoids
        /// int overflow, and the cast truncates: 3 of 8 is 37.5, returned as 37.
        /// </summary>
        public static int GetPercent(int itemsComplete, int totalItems)
        {
            return (int)((Math.Min(itemsComplete, totalItems) * 100.0f) / Math.Max(totalItems, 1));
        }

        /// <summary>
        /// Builds an alternation regex from each character Path.GetInvalidFileNameChars reports,
        /// each escaped with Regex.Escape, and replaces every match with an underscore, so "a/b"
        /// becomes "a_b". The pattern is rebuilt on each call, and a null input makes Regex.Replace
        /// throw.
        /// </summary>
        public static string RemoveIllegalFileNameChar(string input)
        {
            //assemble regular expression based on invalid file name chars
            StringBuilder sb = new StringBuilder();
            foreach (char invalidFileNameChar in Path.GetInvalidFileNameChars())
            {
                sb.Append(Regex.Escape(invalidFileNameChar.ToString()) + "|");
            }
            // Drops the trailing "|" so the pattern does not end in an empty alternative, which
            // would match at every position.
            sb.Remove(sb.Length - 1, 1);

            return Regex.Replace(input, sb.ToString(), "_");
        }

        /// <summary>
        /// Keeps the output the same length as the input: null elements stay null at their index,
        /// other elements go through GetFieldString, and a null array gives an empty array rather
        /// than null.
        /// </summary>
        public static string[] GetFieldStrings(FieldFormat format, string pattern, object[] value, SessionLocale locale)
        {
            if (value == null)
                return new string[0];
            return value.Select(val =>
            {
                if(val != null)
                {
                    return GetFieldString(format, pattern, val, locale);
                }
                return null;
            }).ToArray();
        }

        public static string GetFieldString(FieldFormat format, string pattern, object value, SessionLocale locale)
        {
            // A non-empty pattern wins over the format, so Date with pattern "yyyy" is formatted
            // by FormatCustom. Custom with an empty or null pattern also goes to FormatCustom.
            if (format == FieldFormat.Custom || !string.IsNullOrEmpty(pattern))
                return locale.FormatCustom(value, pattern);
            LocaleFormat localeFormat;
            // Each listed FieldFormat maps to the same-named LocaleFormat, and any other format,
            // including ones added later, falls to LocaleFormat.Default.
            switch (format)
            {
                case FieldFormat.Decimal:
                    localeFormat = LocaleFormat.Decimal;
                    break;
                case FieldFormat.Date:
                    localeFormat = LocaleFormat.Date;
                    break;
                case FieldFormat.ShortDate:
                    localeFormat = LocaleFormat.ShortDate;
                    break;
                case FieldFormat.Time:
                    localeFormat = LocaleFormat.Time;
                    break;
                case FieldFormat.ShortTime:
                    localeFormat = LocaleFormat.ShortTime;
                    break;
                case FieldFormat.Currency:
                    localeFormat = LocaleFormat.Currency;
                    break;
                default:
                    localeFormat = LocaleFormat.Default;
                    break;
            }
            return locale.Format(value, localeFormat);
        }
    }
}
