using Obnevio.RepositoryAccess;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Represents the listing to be used for the audit model. This includes the total count for the listing as well as the report title/subtitle information needed to create a report.
    /// </summary>
    public class EntryRightsAuditDatum : ListingDatum
    {
        
        /// <summary>
        /// The title of the Audit Report.
        /// </summary>
        public string reportTitle;

        /// <summary>
        /// The subtitle of the Audit Report, which will for now just be a restatement of selected filter options.
        /// </summary>
        public string reportSubtitle;
    }

    public class ListingColumn
    {
        public string name;
        public string displayName;
        public int fieldId;
        public int width;

        public bool isNumericColumn;
        public bool systemCol;
        public int fieldType;
        public string realName;
    }

    // This class is similar to 'ListingColumn' but contains information for how the column should
    // be printed
    public class ListingDatumToPrint
    {
        public string strVal;

        // Contains the raw value of this column
        public object rawVal;
    }

    [Serializable]
    public class SortColumn2
    {
        public string colName;
        public bool sortAscending;

        public SortColumn2(string _colName, bool _sortAscending)
        {
            colName = _colName;
            sortAscending = _sortAscending;
        }
    }

    public abstract class ListingDatum2
    {
        /// <summary>
        /// the progressive index of the first row in listing
        /// </summary>
        public int start;

        /// <summary>
        /// the count of rows in result
        /// </summary>
        public int count;

        /// <summary>
        /// total count of rows in listing
        /// </summary>
        public int total;

        /// <summary>
        /// id of the listing
        /// </summary>
        public int listingid;

        /// <summary>
        /// Contains the column name and readable titles
        /// </summary>
        public ListingColumn[] columns;

        /// <summary>
        /// Contains fields and entry entries
        /// </summary>
        public Dictionary<string, string>[] result;

        /// <summary>
        /// Contains rights (EntryRights) for the entries in result
        /// </summary>
        // NOTE: JS processing of the listing depends on permissions being an array 
        // If you change to ArrayList, you'll need to modify javascript !
        public string[] permissions;

        public Dictionary<string, Dictionary<string, string>> multiValueFieldSuffixData;

        public SortColumn2[] sortColumns = null;

        public string viewMode;
    }

    public class EntryListingDatum2 : ListingDatum2
    {
        /// <summary>
        /// the parent entry id or -1 if it's unknown
        /// </summary>
        public int parentid;

        /// <summary>
        /// the folder entry id, this is equal to the 'parentid' in the 'DataContext'
        /// </summary>
        public int id;

        public string fullpath;

        public bool isRecyclebinItem;

        /// <summary>
        /// the rights on the current folder
        /// </summary>
        public int curfolderpermissions;
    }

    public class SearchListingDatum2 : ListingDatum2
    {
        /// <summary>
        /// the id number of the original permanent search object.  Not in a Obnevio cabinet
        /// </summary>
        public string searchhandle;

        /// <summary>
        /// if this is true, and if the search columns include the symbol field and/or ftrank field,
        /// then each row in the search results has a symbol field and/or ftrank field in the goodywriter context
        /// if this is false, we remove the 'context hit' from the u2 query
        /// Generally we always return to the client but the client hides it then this is true.  We especially do not
        /// send the context hit when the search is already complete.  But scrolling triggers us to do another u2 query, this time
        /// sending the hits
        /// </summary>
        public bool ShowContextHits;

        /// <summary>
        /// the number of total hits in the search
        /// </summary>
        public int hitcount;

        /// <summary>
        /// true if the search is in the finished state
        /// </summary>
        public bool IsComplete;

        public bool HasMoreFTSResults;

        public string Command;

        public bool isRecyclebinItem;

        public bool isRankedSearchResultListing;

        public bool isSearchResultListing;
    }

    /// <summary>
    /// Class that has information about the previous and next document so we can control
    /// them as well as see info about them
    /// </summary>
    [Serializable]
    public class PrevNextDoc
    {
        /// <summary>
        /// Is the EntryId of the next document
        /// </summary>
        public int nextID;

        /// <summary>
        /// Is the Row Number of the Next Document
        /// </summary>
        public int nextRowNumber;

        /// <summary>
        /// The EntryName of the Next Document
        /// </summary>
        public string nextEntryName;

        /// <summary>
        /// True if the next Document has an image, false otherwise
        /// </summary>
        public bool nextEntryHasImage;

        /// <summary>
        /// How many pages that Document has...if not an image then this is 0
        /// </summary>
        public int nextEntryPageCount;

        /// <summary>
        /// What type of extension the entry is.  "" for a folder
        /// </summary>
        public string nextEntryExtension;

        /// <summary>
        /// Is the EntryId of the previous document
        /// </summary>
        public int prevID;

        /// <summary>
        ///  Is the RowNumber of the previous Document
        /// </summary>
        public int prevRowNumber;

        /// <summary>
        /// is the EntryName of the previous Document
        /// </summary>
        public string prevEntryName;

        /// <summary>
        /// true of the Previous entry has an image, false otherwise
        /// </summary>
        public bool prevEntryHasImage;

        /// <summary>
        /// How many pages this previous document has if it's an image
        /// </summary>
        public int prevEntryPageCount;

        /// <summary>
        /// What type of extension the entry is.  "" for a folder
        /// </summary>
        public string prevEntryExtension;

        /// <summary>
        /// the listing id (in case of a search it's the search handle)
        /// </summary>
        public int activeListingId;

        /// <summary>
        /// the folderid (-1 for a search)
        /// </summary>
        public int activeFolderId;
    }

    public class WAFieldInfo : IEquatable<WAFieldInfo>
    {
        public bool AllowWrite;
        public bool AllowWriteOnNew;
        public string Currency;
        public FieldType FieldType;
        public FieldFormat Format;
        public string FormatPattern;
        public int Id;
        public bool IsMultiValue;
        public string Name;
        public object Value;
        public int GroupId;
        public int[] RowNumbers;

        internal static WAFieldInfo GetFieldInfo(bool allowWrite, bool allowWriteOnNew, string currency, FieldType fieldType, FieldFormat format, string formatPattern, int id, bool isMultiValue, string name, object value, int groupId, int[] rowNumbers)
        {
            if (rowNumbers != null && rowNumbers.Where(r => r > 0).Distinct().Count() != rowNumbers.Length)
            {
                rowNumbers = Enumerable.Repeat(0, rowNumbers.Length).ToArray();
            }
            return new WAFieldInfo
            {
                AllowWrite = allowWrite,
                AllowWriteOnNew = allowWriteOnNew,
                Currency = currency,
                FieldType = fieldType,
                Format = format,
                FormatPattern = formatPattern,
                Id = id,
                IsMultiValue = isMultiValue,
                Name = name,
                Value = value,
                GroupId = groupId,
                RowNumbers = rowNumbers
            };
        }

        public static WAFieldInfo GetFieldInfo(WARepository repo, FieldValueCollection fieldData, FieldInfo field)
        {
            FieldDefinition fieldDef = repo.FieldCache.GetFieldDefinition(repo, field.Id);
            return GetFieldInfo(fieldDef.canModify, fieldDef.canModifyOnNew, field.Currency, field.FieldType, field.Format, field.FormatPattern, field.Id, field.IsMultiValue, field.Name, fieldData[field.Name], fieldData.GetFieldGroupId(field.Name), fieldData.GetFieldRowNumbers(field.Name).ToArray());
        }

        public static WAFieldInfo GetFieldInfo(WARepository repo, PropVal propVal, FieldDefinition fieldDef)
        {
            return GetFieldInfo(fieldDef.canModify, fieldDef.canModifyOnNew, fieldDef.currencyFormat, (FieldType)fieldDef.type, fieldDef.format, fieldDef.pattern, propVal.ID, fieldDef.multiValue, propVal.Name, propVal.FieldType == LFSO91Lib.Field_Type.BLOB ? propVal.Value[0] : (fieldDef.multiValue ? propVal.Value : propVal.Value[0]), 0, null);
        }

        public static WAFieldInfo GetFieldInfo(WARepository repo, string name, int id, object value, FieldType type, int groupId, List<int> rowNumbers)
        {
            FieldDefinition fieldDef = repo.FieldCache.GetFieldDefinition(repo, id);
            if (value != null && type == FieldType.TimeOfDay)
            {
                object[] valueArray;
                if (value is object[])
                {
                    valueArray = (object[])value;
                }
                else
                {
                    valueArray = new object[] { value };
                }
                valueArray = valueArray.Select(v => { try { return (v != null && v.GetType() == typeof(DateTime)) ? (object)Obnevio.RepositoryAccess.Common.TimeOfDay.FromDateTime((DateTime)v) : v; } catch { return v; } }).ToArray();
                value = fieldDef.multiValue ? valueArray : valueArray[0];
            }
            return GetFieldInfo(fieldDef.canModify, fieldDef.canModifyOnNew, fieldDef.currencyFormat, (FieldType)fieldDef.type, fieldDef.format, fieldDef.pattern, id, fieldDef.multiValue, name, value, groupId, rowNumbers == null ? null : rowNumbers.ToArray());
        }

        private static object CloneFieldValue(object val)
        {
            if (val == null)
            {
                return val;
            }
            if (val is object[])
            {
                return ((object[])val).Select(v => CloneFieldValue(v)).ToArray();
            }
            if (val is DateTime)
            {
                return ((DateTime)val).AddTicks(0);
            }
            if (val is Obnevio.RepositoryAccess.Common.TimeOfDay)
            {
                return ((Obnevio.RepositoryAccess.Common.TimeOfDay)val).AddTicks(0);
            }
            return val;
        }

        public WAFieldInfo Clone()
        {
            return new WAFieldInfo()
            {
                AllowWrite = this.AllowWrite,
                AllowWriteOnNew = this.AllowWriteOnNew,
                Currency = this.Currency,
                FieldType = this.FieldType,
                Format = this.Format,
                FormatPattern = this.FormatPattern,
                Id = this.Id,
                IsMultiValue = this.IsMultiValue,
                Name = this.Name,
                Value = CloneFieldValue(this.Value),
                GroupId = this.GroupId,
                RowNumbers = this.RowNumbers == null ? null : this.RowNumbers.ToList().ToArray()
            };
        }

        private static bool SameFieldValue(object left, object right)
        {
            if ((left == null) ^ (right == null))
            {
                return false;
            }
            if (left == null)
            {
                return true;
            }
            if (left.GetType() != right.GetType())
            {
                return false;
            }
            Type type = left.GetType();
            if (type.Equals(typeof(object[])))
            {
                object[] leftArry = (object[])left, rightArry = (object[])right;
                if (leftArry.Length != rightArry.Length)
                {
                    return false;
                }
                return leftArry.Where((val, idx) => SameFieldValue(val, rightArry[idx])).Count() == rightArry.Length;
            }
            else if (type.Equals(typeof(DateTime)))
            {
                return ((DateTime)left).Equals((DateTime)right);
            }
            else if (type.Equals(typeof(Obnevio.RepositoryAccess.Common.TimeOfDay)))
            {
                return ((Obnevio.RepositoryAccess.Common.TimeOfDay)left).Equals((Obnevio.RepositoryAccess.Common.TimeOfDay)right);
            }
            else
            {
                return left.Equals(right);
            }
        }

        public bool Equals(WAFieldInfo other)
        {
            return other != null && this.FieldType == other.FieldType &&
                this.Id == other.Id &&
                this.Name == other.Name &&
                WAFieldInfo.SameFieldValue(this.Value, other.Value);
        }
    }

    [Serializable]
    public class WAFieldGroupFieldInfo
    {
        public int rowNumber;
        public int index;
    }

    /// <summary>
    /// Class used to keep track of multi-valued field groups and field values in an entry
    /// </summary>
    internal class WAFieldGroups
    {
        private Dictionary<int, Dictionary<int, Dictionary<string, WAFieldInfo>>> m_groups;

        /// <summary>
        /// Mapping of entryIds to a mapping of group ids to a mapping of row numbers to a mapping of fieldIds to WAFieldGroupFieldInfo
        /// </summary>
        private Dictionary<int, Dictionary<int, Dictionary<int, Dictionary<int, WAFieldGroupFieldInfo>>>> m_rowNumbersMap;

        /// <summary>
        /// Mapping of group IDs to a bool indicating if the the group did not have all of the fields used from other entries when the group was constructed
        /// </summary>
        private Dictionary<int, bool> m_partialMatched;

        private int m_entryId;

        private WAFieldGroups()
        {
            m_groups = new Dictionary<int, Dictionary<int, Dictionary<string, WAFieldInfo>>>();
            m_rowNumbersMap = new Dictionary<int, Dictionary<int, Dictionary<int, Dictionary<int, WAFieldGroupFieldInfo>>>>();
            m_partialMatched = new Dictionary<int, bool>();
        }
        public WAFieldGroups(int entryId)
            : this()
        {
            m_entryId = entryId;
            m_rowNumbersMap[entryId] = new Dictionary<int, Dictionary<int, Dictionary<int, WAFieldGroupFieldInfo>>>();
            m_partialMatched = new Dictionary<int, bool>();
        }

        public Dictionary<int, Dictionary<int, Dictionary<int, Dictionary<int, WAFieldGroupFieldInfo>>>> RowsMap
        {
            get
            {
                return m_rowNumbersMap;
            }
        }

        public Dictionary<int, bool> PartiallyMatched
        {
            get
            {
                return m_partialMatched;
            }
        }

        /// <summary>
        /// Adds a field value belonging to a group to the group
        /// NOTE: Will create a new group if the same field was added to the same entry multiple times
        /// </summary>
        /// <param name="fieldInfo"></param>
        public void AddFieldGroupValue(WAFieldInfo fieldInfo)
        {
            if (!fieldInfo.IsMultiValue || fieldInfo.GroupId <= 0 || fieldInfo.RowNumbers == null || fieldInfo.Value == null)
            {
                return;
            }

            int gId = fieldInfo.GroupId;
            string fieldName = fieldInfo.Name;

            Dictionary<int, Dictionary<int, Dictionary<int, WAFieldGroupFieldInfo>>> myGroupIdMapping = m_rowNumbersMap.ContainsKey(m_entryId) ? m_rowNumbersMap[m_entryId] : null;

            if (!m_groups.ContainsKey(gId))
            {
                m_groups[gId] = new Dictionary<int, Dictionary<string, WAFieldInfo>>();
                if (myGroupIdMapping != null)
                {
                    myGroupIdMapping[gId] = new Dictionary<int, Dictionary<int, WAFieldGroupFieldInfo>>();
                }
            }

            object[] fieldInfoValueList = fieldInfo.Value is object[] ? (object[])fieldInfo.Value : new object[] { fieldInfo.Value };

            for (int i = 0; i < fieldInfo.RowNumbers.Length; i++)
            {
                int rowNumber = fieldInfo.RowNumbers[i];
                rowNumber = rowNumber <= 0 ? 1 : rowNumber;

                while (m_groups[gId].ContainsKey(rowNumber) && m_groups[gId][rowNumber].ContainsKey(fieldName))
                {
                    rowNumber++;
                }

                if (!m_groups[gId].ContainsKey(rowNumber))
                {
                    m_groups[gId][rowNumber] = new Dictionary<string, WAFieldInfo>();
                }
                m_groups[gId][rowNumber][fieldName] = WAFieldInfo.GetFieldInfo(fieldInfo.AllowWrite, fieldInfo.AllowWriteOnNew, fieldInfo.Currency, fieldInfo.FieldType, fieldInfo.Format, fieldInfo.FormatPattern, fieldInfo.Id, false, fieldInfo.Name, fieldInfoValueList[i], 0, null);

                if (myGroupIdMapping != null)
                {
                    if (!myGroupIdMapping[gId].ContainsKey(rowNumber))
                    {
                        myGroupIdMapping[gId][rowNumber] = new Dictionary<int, WAFieldGroupFieldInfo>();
                    }
                    myGroupIdMapping[gId][rowNumber][fieldInfo.Id] = new WAFieldGroupFieldInfo()
                    {
                        index = i,
                        rowNumber = rowNumber
                    };
                }
            }
        }

        /// <summary>
        /// Given 2 groups merge the groups. 
        /// Return a new WAFieldGroups object containing the merged groups.
        /// </summary>
        /// <param name="other">Other group object</param>
        /// <returns></returns>
        public WAFieldGroups Merge(WAFieldGroups other)
        {
            WAFieldGroups ret = null;
            if (other != null)
            {
                ret = new WAFieldGroups();
                if (other.m_entryId <= 0)
                {
                    throw new InvalidOperationException();
                }
                Dictionary<int, Dictionary<int, Dictionary<string, WAFieldInfo>>> left = m_groups;
                Dictionary<int, Dictionary<int, Dictionary<string, WAFieldInfo>>> right = other.m_groups;

                foreach (var lkvp in left)
                {
                    if (right.ContainsKey(lkvp.Key))
                    {
                        Dictionary<int, Dictionary<string, WAFieldInfo>> leftGroups = lkvp.Value;
                        Dictionary<int, Dictionary<string, WAFieldInfo>> rightGroups = new Dictionary<int, Dictionary<string, WAFieldInfo>>(right[lkvp.Key]);

                        foreach (var lrow in leftGroups.OrderBy(p => p.Key))
                        {
                            int matchedRightGroupIdx = -1;
                            foreach (var rrow in rightGroups)
                            {
                                Dictionary<String, WAFieldInfo> leftTable = lrow.Value;
                                Dictionary<String, WAFieldInfo> rightTable = rrow.Value;

                                if (leftTable.Count == rightTable.Count && leftTable.All(p => rightTable.ContainsKey(p.Key) && p.Value.Equals(rightTable[p.Key])))
                                {
                                    matchedRightGroupIdx = rrow.Key;
                                    break;
                                }
                            }

                            if (matchedRightGroupIdx > 0)
                            {
                                int newGidIdx = ret.m_groups.ContainsKey(lkvp.Key) ? ret.m_groups[lkvp.Key].Count + 1 : 1;
                                foreach (WAFieldInfo field in lrow.Value.Values)
                                {
                                    WAFieldInfo newInfo = field.Clone();
                                    newInfo.IsMultiValue = true;
                                    newInfo.Value = new object[] { newInfo.Value };
                                    newInfo.RowNumbers = new int[] { newGidIdx };
                                    newInfo.GroupId = lkvp.Key;
                                    ret.AddFieldGroupValue(newInfo);
                                }

                                // re-map the new group
                                foreach (var rowMapRows in m_rowNumbersMap)
                                {
                                    if (!ret.m_rowNumbersMap.ContainsKey(rowMapRows.Key))
                                    {
                                        ret.m_rowNumbersMap[rowMapRows.Key] = new Dictionary<int, Dictionary<int, Dictionary<int, WAFieldGroupFieldInfo>>>();
                                    }
                                    if (!ret.m_rowNumbersMap[rowMapRows.Key].ContainsKey(lkvp.Key))
                                    {
                                        ret.m_rowNumbersMap[rowMapRows.Key][lkvp.Key] = new Dictionary<int, Dictionary<int, WAFieldGroupFieldInfo>>();
                                    }

                                    ret.m_rowNumbersMap[rowMapRows.Key][lkvp.Key][newGidIdx] = rowMapRows.Value[lkvp.Key][lrow.Key];
                                }
                                // add the right group to the mapping
                                if (!ret.m_rowNumbersMap.ContainsKey(other.m_entryId))
                                {
                                    ret.m_rowNumbersMap[other.m_entryId] = new Dictionary<int, Dictionary<int, Dictionary<int, WAFieldGroupFieldInfo>>>();
                                }
                                if (!ret.m_rowNumbersMap[other.m_entryId].ContainsKey(lkvp.Key))
                                {
                                    ret.m_rowNumbersMap[other.m_entryId][lkvp.Key] = new Dictionary<int, Dictionary<int, WAFieldGroupFieldInfo>>();
                                }

                                ret.m_rowNumbersMap[other.m_entryId][lkvp.Key][newGidIdx] = other.m_rowNumbersMap[other.m_entryId][lkvp.Key][matchedRightGroupIdx];

                                rightGroups.Remove(matchedRightGroupIdx);
                            }
                        }

                        if (m_partialMatched.ContainsKey(lkvp.Key) && m_partialMatched[lkvp.Key] || other.m_partialMatched.ContainsKey(lkvp.Key) && other.m_partialMatched[lkvp.Key])
                        {
                            ret.m_partialMatched[lkvp.Key] = true;
                        }
                        else
                        {
                            var numMatched = ret.m_groups.ContainsKey(lkvp.Key) ? ret.m_groups[lkvp.Key].Count : 0;
                            ret.m_partialMatched[lkvp.Key] = numMatched != left[lkvp.Key].Count || numMatched != right[lkvp.Key].Count;
                        }
                    }
                }
            }
            return ret;
        }

        public WAFieldInfo GetFieldInfo(int groupId, string name)
        {
            WAFieldInfo ret = null;
            if (m_groups.ContainsKey(groupId))
            {
                List<object> retValue = new List<object>();
                List<int> retRows = new List<int>();
                foreach (var rkvp in m_groups[groupId])
                {
                    if (rkvp.Value.ContainsKey(name))
                    {
                        WAFieldInfo field = rkvp.Value[name];
                        if (ret == null)
                        {
                            ret = field.Clone();
                        }
                        retRows.Add(rkvp.Key);
                        retValue.Add(field.Value);
                    }
                }
                if (ret != null)
                {
                    ret.IsMultiValue = true;
                    ret.GroupId = groupId;
                    ret.RowNumbers = retRows.ToArray();
                    ret.Value = retValue.ToArray();
                }
            }
            return ret;
        }
    }
}
