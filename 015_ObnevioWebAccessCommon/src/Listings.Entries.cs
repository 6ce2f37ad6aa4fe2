using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web.SessionState;
using LFSO91Lib;
using Obnevio.WebAccess.Common.Searches;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The listings of chosen entries and the pages of search results, on the older repository
    /// API: the rest of Listings.
    /// </summary>
    public partial class Listings
    {
        /// <summary>
        /// One row for each of the entries, holding the required columns (RequiredColumns, in
        /// that order, as their raw values); requiredColumnIndices tells where each one is.
        /// </summary>
        public static EntryListingDatum GetSingleEntryListing(LFSO91Lib.LFDatabase db, int[] ids)
        {
            RequiredColumnIndices indices = new RequiredColumnIndices();
            LFSO91Lib.LFSingleListingParams slParams = new LFSO91Lib.LFSingleListingParams();
            for (int c = 0; c < RequiredColumns.Length; c++)
            {
                slParams.AddStandardColumn(RequiredColumns[c]);
                FillInData(indices, RequiredColumns[c], c);
            }

            EntryListingDatum ret = new EntryListingDatum();
            ret.start = 1;
            ret.count = ids.Length;
            ret.total = ids.Length;
            ret.listingid = -100;
            ret.requiredColumnIndices = indices;
            ret.result = new string[ids.Length][];
            for (int i = 0; i < ids.Length; i++)
            {
                LFSO91Lib.LFSingleEntryListing listing = db.GetSingleEntryListingByID(ids[i], slParams);
                ret.result[i] = new string[RequiredColumns.Length];
                for (int c = 0; c < RequiredColumns.Length; c++)
                {
                    object datum = listing.get_DatumByColType(1, RequiredColumns[c]);
                    ret.result[i][c] = (datum == null || datum is DBNull) ? null : Convert.ToString(datum, CultureInfo.InvariantCulture);
                }
            }
            return ret;
        }

        /// <summary>
        /// A page of a search's results (_count rows from row _start), with the given columns
        /// (the user's search columns when null) and the required columns after them, sorted by
        /// _sortcolumns (by hit count when the search has hits and no sort is given). Texts are
        /// the listing's raw values when raw is set. The listing becomes the session's active
        /// search listing under _listingid, for the next/previous document commands.
        /// </summary>
        public static SearchListingDatum GetSearchListingEx(HttpSessionState session, string _dbname, string _searchhandle, int _count, int _start, int _listingid, List<SortColumn> _sortcolumns, List<Column> columns, bool raw, bool searchWithin)
        {
            WebAccessSession WASession = WebAccessSession.GetSessionObject(session);
            ConnectionManager cm = WASession.ConnectionManager;
            LFSO91Lib.LFDatabase db = cm.GetRepositoryByName(_dbname);
            LFSO91Lib.LFSearch search = WASession.SearchCache.GetSearch(_searchhandle);
            UserSettings.UserSettings userSettings = cm.GetUserSettings(db);
            bool hasHits = search.TotalHits > 0;

            List<Column> shown = columns ?? new SearchColumnListing().GetColumnListing(userSettings, WASession);
            shown.RemoveAll(col => col.Type != ColType.System && WASession.RetrieveTemplateField(db, col.FieldName) == null);

            LFSO91Lib.LFSearchListingParams slParam = new LFSO91Lib.LFSearchListingParams();
            slParam.OmitOldVersions = string.Equals(userSettings["[SEARCH]LatestVersionsSearch"], "Yes");
            string[] columnNames = new string[shown.Count];
            bool[] isNumeric = new bool[shown.Count];
            for (int c = 0; c < shown.Count; c++)
            {
                Column column = shown[c];
                if (column.Type == ColType.System)
                {
                    slParam.AddStandardColumn(column.SystemType);
                    columnNames[c] = StringTable.Localize(column.SystemType);
                }
                else
                {
                    slParam.AddTemplateFieldColumn(column.FieldName);
                    columnNames[c] = column.FieldName;
                }
                isNumeric[c] = column.IsNumeric(db);
            }
            RequiredColumnIndices indices = new RequiredColumnIndices();
            for (int r = 0; r < RequiredColumns.Length; r++)
            {
                slParam.AddStandardColumn(RequiredColumns[r]);
                FillInData(indices, RequiredColumns[r], shown.Count + r);
            }

            slParam.ClearSortColumns();
            if (_sortcolumns != null && _sortcolumns.Count > 0)
            {
                foreach (SortColumn sortColumn in _sortcolumns)
                {
                    Sort_Direction direction = sortColumn.SortAscending ? Sort_Direction.SD_ASCENDING : Sort_Direction.SD_DESCENDING;
                    if (sortColumn.Type == ColType.UserDefined)
                    {
                        slParam.AddTemplateFieldToSortBy(sortColumn.FieldName, direction);
                    }
                    else
                    {
                        slParam.AddColumnTypeToSortBy(sortColumn.SystemType, direction);
                    }
                }
            }
            else if (hasHits)
            {
                slParam.AddColumnTypeToSortBy(Column_Type.ET_VAR_DocCount, Sort_Direction.SD_DESCENDING);
            }

            LFSO91Lib.LFSearchResultListing listing = search.GetSearchResultListing(slParam, 0);
            int total = listing.RowCount;
            int start = Math.Max(_start, 1);
            int end = Math.Min(total, start + Math.Max(_count, 0) - 1);
            int countSize = Math.Max(end - start + 1, 0);

            SearchListingDatum ret = new SearchListingDatum();
            ret.start = start;
            ret.count = countSize;
            ret.total = total;
            ret.listingid = _listingid;
            ret.columnNames = columnNames;
            ret.isNumeric = isNumeric;
            ret.requiredColumnIndices = indices;
            ret.searchhandle = _searchhandle;
            ret.hitcount = search.TotalHits;
            ret.IsComplete = search.SearchStatus == Search_Status.LFSO_SEARCH_STATUS_DONE;
            ret.result = new string[countSize][];
            if (countSize > 0)
            {
                listing.PreloadData(start, countSize);
            }
            object[] colTypes = (object[])listing.ColumnTypes;
            int numCols = shown.Count + RequiredColumns.Length;
            for (int i = start; i <= end; i++)
            {
                string[] row = new string[numCols];
                for (int j = 1; j <= numCols; j++)
                {
                    object datum = listing.get_Datum(i, j);
                    string datumString = listing.get_DatumAsString(i, j);
                    if (raw || j > shown.Count)
                    {
                        row[j - 1] = (datum == null || datum is DBNull) ? null : Convert.ToString(datum, CultureInfo.InvariantCulture);
                    }
                    else if (colTypes[j] is int)
                    {
                        row[j - 1] = StringTable.ColumnToStringByDatum(datum, datumString, (Column_Type)colTypes[j]);
                    }
                    else
                    {
                        row[j - 1] = getFieldDatumString(db, colTypes[j].ToString(), datum, datumString);
                    }
                }
                ret.result[i - start] = row;
            }

            WASession.CurrentActiveSearchListingObject = new Util.ActiveSearchListingObject(listing, slParam, _listingid, numCols, 0, 0, 0,
                indices, search.TotalHits, _sortcolumns, false);
            return ret;
        }
    }
}
