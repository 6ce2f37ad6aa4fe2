using System;
using System.Collections.Generic;
using System.Globalization;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The pages of search results on the newer repository API (the searches of
    /// Searching.SearchListings): the rest of Listings.
    /// </summary>
    public partial class Listings
    {
        /// <summary>The id, name and type of each row follow the shown columns, as requiredColumnIndices tells.</summary>
        private static readonly SystemColumn[] s_searchRequiredColumns = { SystemColumn.Id, SystemColumn.Name, SystemColumn.EntryType };

        /// <summary>
        /// A page of a search's results (count rows from row start) with the given columns and the
        /// extra system columns, sorted by the column named sortColumn (a field name, or a system
        /// column's code), by relevance when none is given.
        /// </summary>
        public static SearchListingDatum GetSearchListing(WARepository repo, string searchHandle, int count, int start, int listingId,
            string sortColumn, bool sortAsc, List<NewXmlColumnInstance> columns, bool searchWithin, SystemColumn[] extraSysCols)
        {
            Search search = repo.SearchCache.GetSearch(searchHandle);
            SearchListingSettings settings = new SearchListingSettings();
            List<string> names = new List<string>();
            List<bool> numeric = new List<bool>();
            foreach (NewXmlColumnInstance column in columns ?? new List<NewXmlColumnInstance>())
            {
                SystemColumn systemColumn;
                if (column.m_nColumnType == NewXmlColumnType.System && ColumnHelper.Decode(column.m_strColCode, out systemColumn))
                {
                    settings.AddColumn(systemColumn);
                    names.Add(StringTable.Localize(systemColumn));
                    numeric.Add(false);
                }
                else if (column.m_nColumnType == NewXmlColumnType.Field)
                {
                    settings.AddColumn(column.m_strColCode);
                    names.Add(column.m_strColCode);
                    numeric.Add(repo.FieldCache.IsFieldNumeric(repo, column.m_strColCode));
                }
            }
            foreach (SystemColumn extra in extraSysCols ?? new SystemColumn[0])
            {
                settings.AddColumn(extra);
                names.Add(StringTable.Localize(extra));
                numeric.Add(false);
            }
            int shown = settings.Columns.Count;
            RequiredColumnIndices indices = new RequiredColumnIndices();
            foreach (SystemColumn required in s_searchRequiredColumns)
            {
                settings.AddColumn(required);
            }
            indices.idIndex = shown;
            indices.nameIndex = shown + 1;
            indices.typeIndex = shown + 2;

            if (!string.IsNullOrEmpty(sortColumn))
            {
                SystemColumn systemSort;
                ColumnSpecifier sortBy = ColumnHelper.Decode(sortColumn, out systemSort) ? new ColumnSpecifier(systemSort) : new ColumnSpecifier(sortColumn);
                settings.SetSortColumn(sortBy, sortAsc ? SortDirection.Ascending : SortDirection.Descending);
            }

            ISessionLocale locale = repo.SessionAdapter.GetSessionLocale();
            using (SearchResultListing listing = search.GetResultListing(settings))
            {
                int total = listing.RowCount;
                int first = Math.Max(start, 1);
                int last = Math.Min(total, first + Math.Max(count, 0) - 1);
                int rows = Math.Max(last - first + 1, 0);

                SearchListingDatum ret = new SearchListingDatum();
                ret.start = first;
                ret.count = rows;
                ret.total = total;
                ret.listingid = listingId;
                ret.columnNames = names.ToArray();
                ret.isNumeric = numeric.ToArray();
                ret.requiredColumnIndices = indices;
                ret.searchhandle = searchHandle;
                ret.hitcount = total;
                ret.IsComplete = search.Status != SearchStatus.Running;
                ret.result = new string[rows][];
                for (int i = first; i <= last; i++)
                {
                    string[] row = new string[settings.Columns.Count];
                    for (int c = 1; c <= settings.Columns.Count; c++)
                    {
                        ColumnSpecifier column = settings.Columns[c - 1];
                        object datum = listing.GetDatum(i, c);
                        if (c > shown)
                        {
                            row[c - 1] = datum == null ? null : Convert.ToString(datum, CultureInfo.InvariantCulture);
                        }
                        else if (column.IsSystemColumn)
                        {
                            row[c - 1] = StringTable.ColumnToStringByDatum(datum, listing.GetDatumAsString(i, c), column.ColumnType, locale);
                        }
                        else
                        {
                            row[c - 1] = listing.GetDatumAsString(i, c);
                        }
                    }
                    ret.result[i - first] = row;
                }
                return ret;
            }
        }
    }
}
