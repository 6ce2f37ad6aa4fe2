// Stand-in for the repository's older COM API (LFSO91Lib): the value of a listing column (Column_Type or template field) for an entry, read from the store.
using System;
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Store;

namespace LFSO91Lib
{
    internal static class LFColumns
    {
        /// <summary>Which store column a Column_Type constant names, found from the words of its name.</summary>
        static readonly KeyValuePair<string, SystemColumn>[] s_words =
        {
            Pair("PARENT", SystemColumn.ParentId), Pair("TEMPLATEID", SystemColumn.TemplateId), Pair("TEMPLATE", SystemColumn.TemplateName),
            Pair("HITCOUNT", SystemColumn.HitCount), Pair("PERMISSION", SystemColumn.Permissions), Pair("PATH", SystemColumn.FullPath),
            Pair("DISPLAYNAME", SystemColumn.DisplayName), Pair("CREATORNAME", SystemColumn.CreatorName), Pair("CREATOR", SystemColumn.CreatorName),
            Pair("OWNERNAME", SystemColumn.OwnerName), Pair("OWNERSID", SystemColumn.OwnerSid), Pair("MODIFIERNAME", SystemColumn.ModifierName),
            Pair("LASTMODIFIER", SystemColumn.ModifierName), Pair("LOCKOWNERNAME", SystemColumn.LockOwnerName), Pair("CHECKEDOUT", SystemColumn.CheckedOutByName),
            Pair("CREAT", SystemColumn.CreationTime), Pair("MODIF", SystemColumn.LastModificationTime), Pair("LASTMOD", SystemColumn.LastModificationTime),
            Pair("MODTIME", SystemColumn.LastModificationTime), Pair("NUMPAGES", SystemColumn.PageCount), Pair("PAGECOUNT", SystemColumn.PageCount),
            Pair("HIGHESTPAGE", SystemColumn.HighestPageNum), Pair("OCRED", SystemColumn.NumberOfPagesOcred), Pair("ENTRYTYPE", SystemColumn.EntryType),
            Pair("ETYPE", SystemColumn.EntryType), Pair("VOLUME", SystemColumn.VolumeName), Pair("FLAGS", SystemColumn.Flags), Pair("COMMENT", SystemColumn.Comment),
            Pair("MIMETYPE", SystemColumn.MimeType), Pair("EXTENSION", SystemColumn.Extension), Pair("ELECSIZE", SystemColumn.ElectronicSize),
            Pair("ELECDOCSIZE", SystemColumn.ElectronicSize), Pair("DOCSIZE", SystemColumn.TotalDocumentSize), Pair("UUID", SystemColumn.Uuid),
            Pair("VERSION", SystemColumn.VersionNumber), Pair("HASCHILDFOLDERS", SystemColumn.HasChildFolders), Pair("TAGS", SystemColumn.Tags),
            Pair("ISINDEXED", SystemColumn.IsIndexed), Pair("COLOR", SystemColumn.TemplateColor), Pair("NAME", SystemColumn.Name),
            Pair("EID", SystemColumn.Id), Pair("ID", SystemColumn.Id),
        };

        static KeyValuePair<string, SystemColumn> Pair(string word, SystemColumn column)
        {
            return new KeyValuePair<string, SystemColumn>(word, column);
        }

        public static SystemColumn? StoreColumn(Column_Type column)
        {
            string name = column.ToString().ToUpperInvariant().Replace("_", "");
            foreach (var word in s_words)
                if (word.Key == "ID" ? name.EndsWith("ID") : name.Contains(word.Key))
                    return word.Value;
            return null;
        }

        /// <summary>The value of the column for the entry: a Column_Type's value, or a template field's value (null when none).</summary>
        public static object Value(StoreData data, Session session, EntryRecord entry, object column, Dictionary<int, int> hitCounts)
        {
            var field = column as string;
            if (field != null)
            {
                List<object> values;
                return entry.Fields.TryGetValue(field, out values) ? (values.Count == 1 ? values[0] : values.ToArray()) : null;
            }
            SystemColumn? storeColumn = StoreColumn((Column_Type)column);
            if (storeColumn == null)
                return null;
            switch (storeColumn.Value)
            {
                case SystemColumn.HitCount:
                    int hits;
                    return hitCounts != null && hitCounts.TryGetValue(entry.Id, out hits) ? hits : 0;
                case SystemColumn.Permissions:
                    return (Access_Right)Obnevio.RepositoryAccess.Store.Security.EffectiveRights(data, entry, session.GetSids(data));
                case SystemColumn.EntryType:
                    return (Entry_Type)(int)entry.Type;
                case SystemColumn.CreationTime:
                case SystemColumn.LastModificationTime:
                    return ((DateTime)ColumnValues.Get(data, null, entry, storeColumn.Value)).ToLocalTime();
                default:
                    object value = ColumnValues.Get(data, null, entry, storeColumn.Value);
                    return value is DBNull ? null : value;
            }
        }

        /// <summary>The entries in the order the listing's sort keys give (by name when there are none).</summary>
        public static List<int> Sort(StoreData data, Session session, IEnumerable<EntryRecord> rows, LFEntryListingParams settings, Dictionary<int, int> hitCounts)
        {
            List<EntryRecord> list = rows.ToList();
            var keys = settings != null && settings.SortBy.Count > 0 ? settings.SortBy
                : new List<KeyValuePair<object, Sort_Direction>> { new KeyValuePair<object, Sort_Direction>("\0name", Sort_Direction.SD_ASCENDING) };
            IOrderedEnumerable<EntryRecord> ordered = null;
            foreach (var key in keys)
            {
                Func<EntryRecord, object> get = e => key.Key as string == "\0name" ? e.Name : Value(data, session, e, key.Key, hitCounts);
                var comparer = Comparer<object>.Create(CompareValues);
                bool descending = key.Value == Sort_Direction.SD_DESCENDING;
                ordered = ordered == null
                    ? (descending ? list.OrderByDescending(get, comparer) : list.OrderBy(get, comparer))
                    : (descending ? ordered.ThenByDescending(get, comparer) : ordered.ThenBy(get, comparer));
            }
            if (settings != null && settings.GroupByEType)
                return ordered.OrderBy(e => e.Type == Obnevio.RepositoryAccess.EntryType.Folder || e.Type == Obnevio.RepositoryAccess.EntryType.RecordSeries ? 0 : 1).Select(e => e.Id).ToList();
            return ordered.Select(e => e.Id).ToList();
        }

        static int CompareValues(object a, object b)
        {
            if (a == null || b == null)
                return a == null ? (b == null ? 0 : -1) : 1;
            if (a is string || b is string)
                return string.Compare(Convert.ToString(a), Convert.ToString(b), StringComparison.OrdinalIgnoreCase);
            var ca = a as IComparable;
            return ca != null && a.GetType() == b.GetType() ? ca.CompareTo(b) : string.Compare(a.ToString(), b.ToString(), StringComparison.Ordinal);
        }
    }
}
