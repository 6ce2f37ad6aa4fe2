/*
 * Builds paged, string-based listings of folders, recycle bins, search results, document pages and
 * sticky-note history for the web layer, and finds the next and previous document around a row.
 * Most listing methods follow the same path. They resolve the repository from the session's
 * connection manager and build listing parameters from the user's column settings and a requested
 * sort. They then fetch a library listing, clamp the requested row window against its row count,
 * and copy each cell into a string array inside a result datum. Navigation methods compare the
 * caller's listing id with the session's active listing, reuse it on a match, and otherwise
 * rebuild a listing through the shared sort helpers. Template field types are cached in the
 * session and read under its cache lock.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Collections;
using LFSO91Lib;
using System.Collections.Specialized;
using Obnevio.WebAccess.Common.Security;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Searches;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using System.Resources;
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Entry, folder, recycle bin and search listings.
    /// </summary>
    public partial class Listings
    {
        /// <value>The column types that are required to extract data for an entry listing.</value>
        private static LFSO91Lib.Column_Type[] RequiredColumns =
            new LFSO91Lib.Column_Type[]
            {
            Column_Type.ET_EID,
            Column_Type.ET_PermissionsRaw,
            Column_Type.ET_Flags,
            Column_Type.ET_Volume,
            Column_Type.ET_Template,
            Column_Type.ET_Wideness,
            Column_Type.ET_State,
            Column_Type.ET_VAR_CheckoutView,
            Column_Type.ET_EType,
            Column_Type.ET_LinkTo,
            Column_Type.ET_Type,
            Column_Type.ET_Size,
            Column_Type.ET_RevPages,
            Column_Type.ET_RFID,
            Column_Type.ET_MimeType,
            Column_Type.ET_DateClosed,
            Column_Type.ET_DispDate,
            Column_Type.ET_IsDisp,
            Column_Type.ET_FeatureRights,
            Column_Type.ET_VerCtlCheckOut,
            Column_Type.ET_VersionCtl,
            Column_Type.ET_Color,
            Column_Type.ET_AutoVersionDocs,
            Column_Type.ET_FullPath,
            Column_Type.ET_VAR_UniData,
            Column_Type.ET_CheckedOutSID,
            Column_Type.ET_ParentEID
            };


        /// <value>The column types that are required to extract data for a
        /// recycle bin listing.</value>
        private static Recycle_Bin_Column[] RequiredRecycleColumns =
            new Recycle_Bin_Column[]
            {
            Recycle_Bin_Column.RBC_Name,
            Recycle_Bin_Column.RBC_OrigType,
            Recycle_Bin_Column.RBC_DocID,
            Recycle_Bin_Column.RBC_RecycleGuid,
            Recycle_Bin_Column.RBC_SID,
            Recycle_Bin_Column.RBC_MimeType,
            Recycle_Bin_Column.RBC_DocExt,
            Recycle_Bin_Column.RBC_OrigPath,
            Recycle_Bin_Column.RBC_DocType,
            Recycle_Bin_Column.RBC_PageNum
            };

        /// <summary>
        /// Sentinel id for the repository-wide recycle bin. It is the default id of the short
        /// recycle bin overload, is compared with _id to pick the bin, is written to ret.id for
        /// unscoped bins, and becomes the id string of the synthetic recycle bin node in folder
        /// listings.
        /// </summary>
        public const int RECYCLEBINID = -1;
        /// <summary>
        /// Id string of the extra "load more folders" row that GetFolderListing appends when a
        /// folder has more subfolders than maxFolders allows. That row's flags field carries the
        /// parent folder id rather than entry flags.
        /// </summary>
        public const string EXPANDPLACEHOLDERID = "-3";

        /// <summary>
        /// Get a listing based on the standard columns.
        /// </summary>
        /// <param name="_dbname">ID of database to search upon.</param>
        /// <param name="_count">Number of rows to retrieve</param>
        /// <param name="_start">Start offset</param>
        /// <param name="sortColumnName">Column to be sorted. Use NULL to use your current sort setting.</param>
        /// <param name="sortIsAsc">True to sort ascending, false to sort descending.</param>
        /// <returns>listing.</returns>
        public static EntryListingDatum GetRecyclebinEntryListing(HttpSessionState session, string _dbname, int _count, int _start, int _listingid, string sortColumnName, bool sortIsAsc)
        {

            // Passing RECYCLEBINID as the id makes this overload list the repository-wide recycle
            // bin rather than the deleted children of one parent entry.
            return GetRecyclebinEntryListing(session, _dbname, _count, _start, _listingid, sortColumnName, sortIsAsc, RECYCLEBINID);

        }

        /// <summary>
        /// Get a listing based on the standard columns.
        /// </summary>
        /// <param name="_dbname">ID of database to search upon.</param>
        /// <param name="_count">Number of rows to retrieve</param>
        /// <param name="_start">Start offset</param>
        /// <param name="sortColumnName">Column to be sorted. Use NULL to use your current sort setting.</param>
        /// <param name="sortIsAsc">True to sort ascending, false to sort descending.</param>
        /// <returns>listing.</returns>
        public static EntryListingDatum GetRecyclebinEntryListing(HttpSessionState session, string _dbname, int _count, int _start, int _listingid, string sortColumnName, bool sortIsAsc, int _id)
        {
            // Each result row is laid out with the name at index 0, the user's display columns
            // from index 1, and the remaining required recycle bin columns after them.
            // requiredIndices records where the required columns landed so the client can find
            // them by position.
            WebAccessSession WASession = WebAccessSession.GetSessionObject();
            RequiredColumnIndices requiredIndices = null;
            //Prepare the structure to hold data.
            string[] columnNames = null;
            bool[] isNumeric = null;
            string[] columnEncs = null;
            int[] widths = null;
            // Prepping up to 100 rows of results for display.
            int count = _count;
            // A zero or negative count falls back to 100 rows, so callers cannot ask for an empty
            // page here.
            if (count <= 0)
                count = 100;
            // Calculate result index advance for paging.
            int start = _start;
            // Library listing rows are 1-based and the fill loop reads start through end
            // inclusive, so a start below 1 is moved to 1.
            if (start <= 0)
                start = 1;

            // This is tested before the &nbsp; replacement below. Blank or whitespace-only input
            // counts as "not specified", and the sort is then taken from the stored layout.
            bool sortColSpecified = !String.IsNullOrWhiteSpace(sortColumnName);
            //There are instances where " " characters are represented by &nbsp, we need to handle this to successfully re-implement sorting.
            sortColumnName = (String.IsNullOrEmpty(sortColumnName) ? sortColumnName : sortColumnName.Replace("&nbsp;", " "));
            // The indices stay at their defaults when the window is empty, because they are only
            // filled inside the row loop.
            requiredIndices = new RequiredColumnIndices();
            LFSO91Lib.ILFRecycleBinListing listing;
            ConnectionManager cm = ConnectionManager.GetConnectionManager(session);
            // Works on a clone of the session's repository connection. Its Database serves every
            // listing call below, and its feature rights decide whether the DocID column is shown.
            LFSO91Lib.LFConnection application = cm.GetRepositoryByNameEx(_dbname).Clone().Conn;
            LFSO91Lib.LFDatabase db = application.Database;
            List<Column> RBCols = new RecycleBinColumnListing().GetColumnListing(cm.GetUserSettings(db), WASession);

            // Shallow copy of the full column list taken before the DocID and leading name columns
            // are removed from RBCols. A settings save below therefore writes back the user's
            // complete column set, not the trimmed display list.
            List<Column> allRbCols = RBCols.Select(x => x).ToList();
            XmlRecycleBinLayout AttributeRecycleBinLayout = WASession.ColumnDisplay.GetRecycleBin();
            // Reads the stored layout's sort as a localized column name and direction, or null
            // when no layout column has a sort priority.
            Tuple<string, bool> sortColAttribute = GetRBSortColumnFromAttribute(AttributeRecycleBinLayout);
            // The stored layout supplies both name and direction only when the caller named no
            // column. An explicit column keeps the caller's sortIsAsc even if the layout says
            // otherwise.
            if (!sortColSpecified && sortColAttribute != null)
            {
                sortColumnName = sortColAttribute.Item1;
                sortIsAsc = sortColAttribute.Item2;
            }

            // Remove the document ID column if the full path feature right is not granted
            if (!application.get_HasFeatureRight(Feature_Right.FEAT_RIGHT_FULLPATH))
            {
                // FindIndex removes only the first DocID column. A second DocID column, if
                // present, would stay.
                int index = RBCols.FindIndex(col => col.RecycleBinType == Recycle_Bin_Column.RBC_DocID);
                if (index != -1)
                {
                    RBCols.RemoveAt(index);
                }
            }

            // Check Sort Column
            Column curSortColumn = null;
            bool curSortIsAsc = true;

            // Only a run of name columns at the very front is stripped, because the name is always
            // emitted at row index 0 from RequiredRecycleColumns. A name column placed later in
            // the list survives as a user column.
            while (RBCols.Count > 0 && RBCols[0].RecycleBinType == Recycle_Bin_Column.RBC_Name)
                RBCols.RemoveAt(0);

            // Set up column names and types 
            columnNames = new string[RBCols.Count];
            isNumeric = new bool[RBCols.Count];
            widths = new int[RBCols.Count];
            columnEncs = new string[RBCols.Count];

            // cIndex is 1-based, so every array below is written at cIndex - 1 and ends up in the
            // same order as RBCols.
            int cIndex = 1;
            // The library sort defaults to RBC_Name and changes only when a column matches
            // sortColumnName. encodedSortColName stays empty until such a match.
            Recycle_Bin_Column desiredSortColRBC = Recycle_Bin_Column.RBC_Name;
            String encodedSortColName = "";
            foreach (Column curCol in RBCols)
            {
                columnNames[cIndex - 1] = StringTable.Localize(curCol.RecycleBinType);
                String curColEnc = curCol.GetColEncoding();
                // A column matches when either its encoding or its localized header equals the
                // requested name. The loop does not break, so when several columns match, the last
                // one decides the sort.
                if (curColEnc == sortColumnName || columnNames[cIndex - 1] == sortColumnName)
                {
                    encodedSortColName = curCol.GetColEncoding();
                    desiredSortColRBC = curCol.RecycleBinType;
                    // When the sort came from the stored layout, curSortColumn stays null. The
                    // reply then reports the encoding captured here, and no settings are written.
                    if (sortColSpecified)
                    {
                        // We should just sort based on this column, overriding the UserSetttings.
                        curSortColumn = curCol;
                        curSortIsAsc = sortIsAsc;
                    }
                }
                isNumeric[cIndex - 1] = (curCol.IsNumeric(db));
                widths[cIndex - 1] = curCol.Width;
                columnEncs[cIndex - 1] = curCol.GetColEncoding();
                cIndex++;
            }

            // Update the settings if necessary
            if (sortColSpecified)
            {
                // Settings are rewritten only when there is no stored sort, or when the explicit
                // request differs from it in column or direction. Re-requesting the stored sort
                // changes nothing.
                if (sortColAttribute == null || sortColumnName != sortColAttribute.Item1 || sortIsAsc != sortColAttribute.Item2)
                {
                    // No display column matched the request. This happens when the name is
                    // requested, since name columns were stripped from RBCols, or when the name
                    // matches nothing at all. A name column of width 200 is then synthesized as
                    // the sort column.
                    if (curSortColumn == null)
                    {
                        curSortColumn = new Column()
                        {
                            Width = 200,
                            Type = ColType.RecycleBin,
                            RecycleBinType = Recycle_Bin_Column.RBC_Name
                        };
                        curSortIsAsc = sortIsAsc;

                        // The synthesized column is put at the front of the saved list only when
                        // allRbCols already contains a name column. Otherwise it is used just as
                        // the sort argument of SetColumnListing.
                        Column nameCol = allRbCols.FirstOrDefault(x => x.RecycleBinType == Recycle_Bin_Column.RBC_Name);
                        if (nameCol != null)
                        {
                            allRbCols.Insert(0, curSortColumn);
                        }
                    }
                    RecycleBinColumnListing curColListing = new RecycleBinColumnListing();
                    // Persists the full column list together with the chosen sort column and
                    // direction into the user settings and the session.
                    curColListing.SetColumnListing(WASession, cm.GetUserSettings(db), allRbCols, curSortColumn, curSortIsAsc);
                }
            }


            // Get result listing

            LFSO91Lib.ILFRecycleBin rb = null;
            // _id selects the bin. RECYCLEBINID gives the whole recycle bin and 0 gives entries
            // deleted from parent 1. Any other id names an entry whose deleted children are
            // listed, with a shortcut first resolved to the entry it references.
            if (_id == RECYCLEBINID)
            {
                rb = db.GetRecycleBin(false);
            }
            else if (_id == 0)
            {
                rb = db.GetRecycleBinByParentID(1, false);
            }
            else
            {
                ILFEntry childEntry = (LFSO91Lib.ILFEntry)(db.GetEntryByID(_id));
                if (childEntry.EntryType == LFSO91Lib.Entry_Type.ET_SHORTCUT)
                {
                    ILFEntry referencedEntry = (LFSO91Lib.ILFEntry)((LFSO91Lib.ILFShortcut)childEntry).EntryReferenced;
                    rb = db.GetRecycleBinByParentID(referencedEntry.ID, false);
                }
                else
                {
                    rb = (LFSO91Lib.ILFRecycleBin)(db.GetRecycleBinByParentID(_id, false));
                }
            }

            // The library listing is sorted by desiredSortColRBC in the direction of sortIsAsc,
            // which may have come from the stored layout. The listing is also stored on the
            // session as its active recycle bin listing, so later calls can reach it.
            listing = (LFSO91Lib.ILFRecycleBinListing)rb.GetListing(100, desiredSortColRBC, ((sortIsAsc) ? Sort_Direction.SD_ASCENDING : Sort_Direction.SD_DESCENDING));
            WASession.ActiveRecycleBinListing = (LFSO91Lib.LFRecycleBinListing)listing;
            int listingRowCount = listing.RowCount;

            // The window is clamped to the listing. For example, start 51 and count 25 over 60
            // rows gives end 75, clamped to 60, so count_size becomes 10 and rows 51 to 60 are
            // returned.
            int count_size = count;
            int end = count_size + start - 1;
            if (end > listingRowCount)
            {
                end = listingRowCount;
                // When start is past the last row, count_size goes to zero or below. The row-fill
                // block is then skipped, and a negative value is raised to zero so the array
                // allocation on the next lines gets a valid size.
                count_size = end - start + 1;
                if (count_size < 0)
                    count_size = 0;
            }
            // Setup Resulting return data
            EntryListingDatum ret = new EntryListingDatum();
            // ret.count is the clamped window size, while ret.total is the full row count. The
            // client can page using both.
            ret.start = start;
            ret.count = count_size;
            ret.total = listingRowCount;
            ret.listingid = 0;
            ret.result = new string[count_size][];
            ret.columnNames = columnNames;
            ret.isNumeric = isNumeric;
            ret.columnWidths = widths;
            ret.columnEncs = columnEncs;
            // Parent id 1 and this path are fixed for every recycle bin listing, whatever _id was.
            ret.parentid = 1;
            ret.fullpath = "\\Recycle Bin";

            // We need to create a fake sortColumn so the resultset knows which column was sorted on.
            if (desiredSortColRBC == Recycle_Bin_Column.RBC_Name) {
                // When the name ends up as the library sort, the reported encoding is fixed to
                // "N", replacing anything captured in the column loop.
                encodedSortColName = "N";
            }

            // A column chosen in this call, either an explicit match or the synthesized name
            // column, wins and reports curSortIsAsc. Otherwise the reply carries the captured
            // encoding and sortIsAsc, which may be the stored layout's direction.
            ret.sortColumns = curSortColumn == null ? new string[] { encodedSortColName } : new string[] { curSortColumn.GetColEncoding() };
            ret.sortIsAsc = curSortColumn == null ? new bool[] { sortIsAsc } : new bool[] { curSortIsAsc };
            // Ids 0 and RECYCLEBINID both report RECYCLEBINID. Any other parent id is negated, so
            // a bin scoped to entry 57 reports -57.
            ret.id = _id == 0 || _id == RECYCLEBINID ? RECYCLEBINID : _id * -1;
            if (count_size > 0)
            {
                // Loads the whole window in one call before the per-cell reads below.
                listing.PreloadData(start, count_size);
                // Example: with 3 display columns each row has 3 + 10 = 13 cells. Index 0 holds
                // the name, 1 to 3 the display columns, and 4 to 12 the other nine required
                // columns.
                int numCols = RBCols.Count + RequiredRecycleColumns.Length;
                for (int index = start; index <= end; index++)
                {
                    ret.result[index - start] = new string[numCols];

                    // The row's document type is read once per row and passed to every cell
                    // conversion, so each value is formatted for the kind of item that was
                    // deleted.
                    Recycle_Bin_Type rbType = (Recycle_Bin_Type)listing.get_DatumByColType(index, Recycle_Bin_Column.RBC_DocType);

                    // Fill the info requested by the user
                    int i;
                    for (i = 0; i < (RBCols.Count); i++)
                    {
                        object datum = listing.get_DatumByColType(index, RBCols[i].RecycleBinType);
                        String datumString = StringTable.ColumnToString(datum, RBCols[i].RecycleBinType, rbType);
                        // Dates bypass the localized conversion and use DateTime.ToString with the
                        // server's current culture. Every other value uses the string from
                        // ColumnToString.
                        if (datum.GetType() == typeof(DateTime))
                        {
                            ret.result[index - start][i + 1] = ((DateTime)datum).ToString();
                        }
                        else
                        {
                            ret.result[index - start][i + 1] = datumString;
                        }
                    }

                    // fill the info required for features
                    foreach (Recycle_Bin_Column type in RequiredRecycleColumns)
                    {
                        // Trace with 3 display columns: i is 3 after the loop. RBC_Name takes
                        // index 0 and leaves i alone. RBC_OrigType takes 4 and moves i to 4,
                        // RBC_DocID takes 5, and so on up to RBC_PageNum at 12. The order of
                        // RequiredRecycleColumns therefore fixes these positions.
                        int datumIndex = i + 1;
                        if (type == Recycle_Bin_Column.RBC_Name)
                        {
                            datumIndex = 0;
                        }
                        else
                        {
                            i++;
                        }
                        object data = listing.get_DatumByColType(index, type);
                        // The indices are recomputed for every row with identical values. One
                        // shared RequiredColumnIndices describes all rows.
                        FillInRecycleData(requiredIndices, type, datumIndex);

                        // Required columns hold the raw value's ToString, not a localized display
                        // string, so the client gets ids and guids unformatted.
                        ret.result[index - start][datumIndex] = data.ToString();
                    }
                }
            }
            ret.requiredColumnIndices = requiredIndices;
            ret.isRecyclebinItem = true;
            return ret;
        }

        /// <summary>
        /// Picks the layout column with the smallest SortPriority. For example, priorities 3, none
        /// and 1 select the third column. Returns its localized recycle bin name, matching what the
        /// listing compares headers against, and true when SortOrder is A. Returns null when no
        /// column has a priority. A column with a priority must also have a SortOrder, because its
        /// Value is read.
        /// </summary>
        private static Tuple<string, bool> GetRBSortColumnFromAttribute(XmlRecycleBinLayout rbLayout)
        {
            String col;
            bool sortIsAsc;

            int? lowestSortPriority = null;
            XmlSingleColumnInfo lowestSortPriorityCol = null;
            foreach (XmlSingleColumnInfo column in rbLayout.Columns)
            {
                if (column.SortPriority != null)
                {
                    // Only a strictly smaller priority replaces the current pick, so on ties the
                    // earliest column wins.
                    if (lowestSortPriority == null || (lowestSortPriority != null && column.SortPriority < lowestSortPriority.Value))
                    {
                        lowestSortPriority = column.SortPriority;
                        lowestSortPriorityCol = column;
                    }
                }
            }

            if (lowestSortPriorityCol != null)
            {
                col = StringTable.Localize(new Column(lowestSortPriorityCol).RecycleBinType);
                sortIsAsc = lowestSortPriorityCol.SortOrder.Value == ColumnDisplaySortOrderEnum.A;
                return new Tuple<string, bool>(col, sortIsAsc);
            }

            return null;
        }

        /// <summary>
        /// Investigate the use of the other overload that takes a rowHint.
        /// </summary>
        /// <param name="listingId">The listing id, must be the active listingid</param>
        /// <param name="entryName">The entryname or an initial substring thereof</param>
        /// <param name="repository">The repository.</param>
        /// <returns></returns>
        public static int GetListingRowNumberByName(int listingId, string entryName, string repository)
        {
            // Starts the name search at row 1.
            return GetListingRowNumberByName(listingId, entryName, repository, 1);
        }

        /// <summary>
        /// Get the row umber of the entry with the specified name on the specified listing, or initial substring.
        /// </summary>
        /// <param name="listingId">The listing id, must be the active listingid</param>
        /// <param name="entryName">The entryname or an initial substring thereof</param>
        /// <param name="repository">The repository.</param>
        /// <param name="rowHint">Zero-based integer that is the row number to start at.  Must be high if sorted reverse.</param>
        /// <returns></returns>
        public static int GetListingRowNumberByName(int listingId, string entryName, string repository, int rowHint)
        {
            WebAccessSession WASession = WebAccessSession.GetSessionObject();
            WASession.ConnectionManager.GetRepositoryByName(repository);
            ActiveListingObject activeListingObject = WASession.CurrentActiveListingObject;

            // Ids at or below zero are mapped to -1 on the caller's side and 0 on the active side,
            // so they can never match. For example, listingId 0 against ActiveListingID 0 compares
            // -1 with 0, and the call throws NotSupportedException.
            int curlistingId = (listingId > 0) ? listingId : -1;
            int alistingID = (activeListingObject.ActiveListingID > 0) ? activeListingObject.ActiveListingID : 0;

            if (curlistingId == alistingID)
            {
                LFSO91Lib.LFEntryListing activeListing = activeListingObject.ActiveListing;
                int rownumber = 0;
                // Looks the name up, then trims one trailing character, and repeats while the
                // lookup returns 0. For example, if "Invoice7" finds nothing, "Invoice" is tried
                // next, then "Invoic". The result is the first row matched by the longest matching
                // prefix, or 0 when even one character matches nothing. An empty entryName returns
                // 0 without any lookup.
                while (rownumber == 0 && entryName.Length >= 1)
                {
                    rownumber = activeListing.GetRowNumberForName(entryName, rowHint);
                    entryName = entryName.Substring(0, entryName.Length - 1);
                }

                if (activeListing != null)
                {
                    try
                    {
                        activeListing.Dispose();
                    }
                    catch (System.Exception) { }
                }

                return rownumber;
            }
            else
            {
                throw new NotSupportedException(StringTable.GetString("ONLY_SUPPORTED_ON_THE_ACTIVE_LISTING_EXCEPTION"));
            }
        }

        /// <summary>
        /// Same prefix-trimming lookup as GetListingRowNumberByName, but against the session's
        /// active search result listing and its id. It throws NotSupportedException under the same
        /// id rules.
        /// </summary>
        public static int GetSearchListingRowNumberByName(int listingId, string entryName, string repository, int rowHint)
        {
            WebAccessSession WASession = WebAccessSession.GetSessionObject();
            WASession.ConnectionManager.GetRepositoryByName(repository);
            Util.ActiveSearchListingObject CurrentActiveSearchListingObject = WASession.CurrentActiveSearchListingObject;

            int curlistingId = (listingId > 0) ? listingId : -1;
            int alistingID = (CurrentActiveSearchListingObject.ActiveSearchListingID > 0) ? CurrentActiveSearchListingObject.ActiveSearchListingID : 0;

            if (curlistingId == alistingID)
            {
                LFSO91Lib.LFSearchResultListing activeSearchListing = CurrentActiveSearchListingObject.ActiveSearchListing;
                int rownumber = 0;
                // The loop treats 0 from GetRowNumberForName as a miss. The trim happens after the
                // lookup, so each shortened name is used on the next pass only.
                while (rownumber == 0 && entryName.Length >= 1)
                {
                    rownumber = activeSearchListing.GetRowNumberForName(entryName, rowHint);
                    entryName = entryName.Substring(0, entryName.Length - 1);
                }

                if (activeSearchListing != null)
                {
                    try
                    {
                        activeSearchListing.Dispose();
                    }
                    catch (System.Exception) { }
                }

                return rownumber;
            }
            else
            {
                throw new NotSupportedException(StringTable.GetString("ONLY_SUPPORTED_ON_THE_ACTIVE_LISTING_EXCEPTION"));
            }
        }


        /// <summary>
        /// Get the ID of the next and previous documents in the listing (or generate one based on the parameters).
        /// </summary>
        /// <param name="listingId">Id of the listing that requests the next/previous.</param>
        /// <param name="curRowNumber">Row number of the specified entry.</param>
        /// <param name="repository">Repository of the specified entry.</param>
        /// <param name="folderId">ID of the folder where the entry resides.</param>
        /// <param name="curDocId">Document ID we want to retrieve the nextprev for.</param>
        /// <param name="sortColumnName">The column to be sorted.</param>
        /// <param name="sortIsAsc">True if ascending, otherwise, false.</param>
        /// <returns>dictionary of result.</returns>
        public static Dictionary<string, object> GetNextPreviousDocument(int listingId, int curRowNumber, string repository, int folderId, int curDocId, string sortColumnName, bool sortIsAsc)
        {
            WebAccessSession WASession = WebAccessSession.GetSessionObject();
            LFSO91Lib.LFDatabase db = WASession.ConnectionManager.GetRepositoryByName(repository);
            ActiveListingObject activeListingObject = WASession.CurrentActiveListingObject;

            // On a matching id, curRowNumber is taken as a row of the active listing. Otherwise a
            // listing is rebuilt from folderId and the sort, the current row is found from the
            // document's name, and curRowNumber is not used.
            int curlistingId = (listingId > 0) ? listingId : -1;
            int alistingID = (activeListingObject.ActiveListingID > 0) ? activeListingObject.ActiveListingID : 0;

            Dictionary<string, object> returnInfo;
            if (curlistingId == alistingID)
            {
                // Passing db lets the scan resolve rows that are neither plain documents nor
                // containers by opening their entries.
                returnInfo = GetPreviousNextDocFromListing(curRowNumber, activeListingObject.ActiveListing, db);
            }
            else
            {
                // Get listing from parameters may be SLOW!
                returnInfo = GetPreviousNextDocFromParams(repository, folderId, curDocId, sortColumnName, sortIsAsc);
            }

            return returnInfo;
        }

        /// <summary>
        /// Get the ID of the next and previous documents in the listing (or generate one based on the parameters).
        /// </summary>
        /// <param name="searchListingId">Id of the listing that requests the next/previous.</param>
        /// <param name="curSearchRowIndex">Row number of the specified entry.</param>
        /// <param name="searchHandle">SearchHandle.</param>
        /// <param name="repository">Repository of the specified entry.</param>
        /// <param name="curDocId">Document ID we want to retrieve the nextprev for.</param>
        /// <param name="sortColumnName">The column to be sorted.</param>
        /// <param name="sortIsAsc">True if ascending, otherwise, false.</param>
        /// <returns>dictionary of result.</returns>
        public static Dictionary<string, object> GetNextPreviousDocumentSearch(int searchListingId, int curSearchRowIndex, string searchHandle, string repository, int curDocId, string sortColumnName, bool sortIsAsc)
        {
            WebAccessSession WASession = WebAccessSession.GetSessionObject();
            LFSO91Lib.LFDatabase db = WASession.ConnectionManager.GetRepositoryByName(repository);
            Util.ActiveSearchListingObject CurrentActiveSearchListingObject = WASession.CurrentActiveSearchListingObject;

            // The same id normalization as the folder variant, compared against the session's
            // active search listing instead.
            int curlistingId = (searchListingId > 0) ? searchListingId : -1;
            int alistingID = (CurrentActiveSearchListingObject.ActiveSearchListingID > 0) ? CurrentActiveSearchListingObject.ActiveSearchListingID : 0;

            Dictionary<string, object> returnInfo;
            if (curlistingId == alistingID)
            {
                returnInfo = GetPreviousNextDocFromListing(curSearchRowIndex, CurrentActiveSearchListingObject.ActiveSearchListing, db);
            }
            else
            {
                // We are navigating using search handle.
                // Get listing from parameters may be SLOW!
                returnInfo = GetPreviousNextDocFromSearchParams(searchHandle, curSearchRowIndex, repository, curDocId, sortColumnName, sortIsAsc);
            }

            return returnInfo;
        }

        public static Dictionary<string, object> GetNextPreviousDocument(int listingId, int curRowNumber, string repository, int folderId, int curDocId, string[] sortColumnNames, bool[] sortIsAscs)
        {
            WebAccessSession WASession = WebAccessSession.GetSessionObject();
            LFSO91Lib.LFDatabase db = WASession.ConnectionManager.GetRepositoryByName(repository);
            ActiveListingObject activeListingObject = WASession.CurrentActiveListingObject;

            // Multi-column variant. The mismatch path builds a sort with one key per name, in
            // array order.
            int curlistingId = (listingId > 0) ? listingId : -1;
            int alistingID = (activeListingObject.ActiveListingID > 0) ? activeListingObject.ActiveListingID : 0;

            Dictionary<string, object> returnInfo;
            if (curlistingId == alistingID)
            {
                returnInfo = GetPreviousNextDocFromListing(curRowNumber, activeListingObject.ActiveListing, db);
            }
            else
            {
                // Get listing from parameters may be SLOW!
                returnInfo = GetPreviousNextDocFromParams(repository, folderId, curDocId, sortColumnNames, sortIsAscs);
            }

            return returnInfo;
        }

        public static Dictionary<string, object> GetNextPreviousDocumentSearch(int searchListingId, int curSearchRowIndex,
            string searchHandle, string repository, int curDocId, string[] sortColumnNames, bool[] sortIsAscs)
        {
            WebAccessSession WASession = WebAccessSession.GetSessionObject();
            LFSO91Lib.LFDatabase db = WASession.ConnectionManager.GetRepositoryByName(repository);
            Util.ActiveSearchListingObject CurrentActiveSearchListingObject = WASession.CurrentActiveSearchListingObject;

            // Multi-column search variant. sortColumnNames and sortIsAscs are paired by index when
            // the listing is rebuilt.
            int curlistingId = (searchListingId > 0) ? searchListingId : -1;
            int alistingID = (CurrentActiveSearchListingObject.ActiveSearchListingID > 0) ? CurrentActiveSearchListingObject.ActiveSearchListingID : 0;

            Dictionary<string, object> returnInfo;
            if (curlistingId == alistingID)
            {
                returnInfo = GetPreviousNextDocFromListing(curSearchRowIndex, CurrentActiveSearchListingObject.ActiveSearchListing, db);
            }
            else
            {
                // We are navigating using search handle.
                // Get listing from parameters may be SLOW!
                returnInfo = GetPreviousNextDocFromSearchParams(searchHandle, curSearchRowIndex, repository, curDocId, sortColumnNames, sortIsAscs);
            }

            return returnInfo;
        }

        private static Dictionary<string, object> GetPreviousNextDocFromListing(int curRowNumber, LFSO91Lib.ILFObjectListing activeListing, LFSO91Lib.ILFDatabase db)
        {
            // The six keys start as 0 or empty, so a direction with no document reports id 0, row
            // 0 and an empty name.
            Dictionary<string, object> returnInfo = new Dictionary<string, object>();

            // defaults
            returnInfo.Add("nextID", 0);
            returnInfo.Add("nextRowNumber", 0);
            returnInfo.Add("nextEntryName", "");
            returnInfo.Add("prevID", 0);
            returnInfo.Add("prevRowNumber", 0);
            returnInfo.Add("prevEntryName", "");

            // Search forwards from the row following curRowNumber for the first available document.
            var nextCandidateRow = curRowNumber + 1;
            // Rows are 1-based. The forward scan runs from curRowNumber + 1 up to RowCount and
            // stops at the first row that counts as a document.
            while (nextCandidateRow <= activeListing.RowCount)
            {
                var entryType = activeListing.get_DatumByColTypeAsString(nextCandidateRow, LFSO91Lib.Column_Type.ET_EType);
                // A row counts as a document when its type text is "Document" or "Electronic
                // Document", or when its ET_Flags value has the 16 bit set.
                var linkType = ((int)activeListing.get_DatumByColType(nextCandidateRow, LFSO91Lib.Column_Type.ET_Flags) & 16) > 0;
                if (entryType == "Document" ||
                    entryType == "Electronic Document" ||
                    linkType)
                {
                    // The stored id is the row's own EID, so a shortcut row reports the shortcut's
                    // id even when its target was checked.
                    returnInfo["nextID"] = activeListing.get_DatumByColType(nextCandidateRow, LFSO91Lib.Column_Type.ET_EID);
                    returnInfo["nextRowNumber"] = nextCandidateRow;
                    returnInfo["nextEntryName"] = activeListing.get_DatumByColTypeAsString(nextCandidateRow, LFSO91Lib.Column_Type.ET_Name);
                    break;
                }
                // Container rows are skipped without any repository call, which keeps the scan
                // cheap across runs of folders.
                if (entryType == "Folder" ||
                    entryType == "Record Folder" ||
                    entryType == "Record Series")
                {
                    // Just keep moving if we find a container
                    nextCandidateRow += 1;
                }
                else
                {
                    // Any other row type costs a repository fetch: the entry is opened by id and a
                    // shortcut is followed to its target. The row is taken only if that target is
                    // a document. With a null db such rows are skipped.
                    if (db != null)
                    {
                        // Need to get all shortcut info.
                        var entryID = (int)activeListing.get_DatumByColType(nextCandidateRow, LFSO91Lib.Column_Type.ET_EID);
                        LFSO91Lib.ILFEntry entryObj = (LFSO91Lib.ILFEntry)db.GetEntryByID(entryID);
                        if (entryObj != null && entryObj.EntryType == Entry_Type.ET_SHORTCUT)
                        {
                            entryObj = (LFSO91Lib.ILFEntry)((LFSO91Lib.ILFShortcut)entryObj).EntryReferenced;
                        }
                        if (entryObj != null && entryObj.EntryType == Entry_Type.ET_DOCUMENT)
                        {
                            returnInfo["nextID"] = activeListing.get_DatumByColType(nextCandidateRow, LFSO91Lib.Column_Type.ET_EID);
                            returnInfo["nextRowNumber"] = nextCandidateRow;
                            returnInfo["nextEntryName"] = activeListing.get_DatumByColTypeAsString(nextCandidateRow, LFSO91Lib.Column_Type.ET_Name);
                            break;
                        }
                    }
                    nextCandidateRow += 1;
                }
            }

            // Search backwards from the row before curRowNumber for the first available document.
            var prevCandidateRow = curRowNumber - 1;
            // The backward scan mirrors the forward one, from curRowNumber - 1 down to row 1,
            // using the same document, container and shortcut rules.
            while (prevCandidateRow >= 1)
            {
                var entryType = activeListing.get_DatumByColTypeAsString(prevCandidateRow, LFSO91Lib.Column_Type.ET_EType);
                var linkType = ((int)activeListing.get_DatumByColType(prevCandidateRow, LFSO91Lib.Column_Type.ET_Flags) & 16) > 0;

                if (entryType == "Document" || entryType == "Electronic Document" || linkType)
                {
                    returnInfo["prevID"] = activeListing.get_DatumByColType(prevCandidateRow, LFSO91Lib.Column_Type.ET_EID);
                    returnInfo["prevRowNumber"] = prevCandidateRow;
                    returnInfo["prevEntryName"] = activeListing.get_DatumByColTypeAsString(prevCandidateRow, LFSO91Lib.Column_Type.ET_Name);
                    break;
                }
                if (entryType == "Folder" ||
                    entryType == "Record Folder" ||
                    entryType == "Record Series")
                {
                    // Just keep moving if we find a container
                    prevCandidateRow -= 1;
                }
                else
                {
                    if (db != null)
                    {
                        // Need to get all shortcut info.
                        var entryID = (int)activeListing.get_DatumByColType(prevCandidateRow, LFSO91Lib.Column_Type.ET_EID);
                        LFSO91Lib.ILFEntry entryObj = (LFSO91Lib.ILFEntry)db.GetEntryByID(entryID);
                        if (entryObj != null && entryObj.EntryType == Entry_Type.ET_SHORTCUT)
                        {
                            entryObj = (LFSO91Lib.ILFEntry)((LFSO91Lib.ILFShortcut)entryObj).EntryReferenced;
                        }
                        if (entryObj != null && entryObj.EntryType == Entry_Type.ET_DOCUMENT)
                        {
                            returnInfo["prevID"] = activeListing.get_DatumByColType(prevCandidateRow, LFSO91Lib.Column_Type.ET_EID);
                            returnInfo["prevRowNumber"] = prevCandidateRow;
                            returnInfo["prevEntryName"] = activeListing.get_DatumByColTypeAsString(prevCandidateRow, LFSO91Lib.Column_Type.ET_Name);
                            break;
                        }
                    }
                    prevCandidateRow -= 1;
                }
            }

            return returnInfo;
        }

        /// <summary>
        /// Get the ID of the next and previous documents in the specfied listing.
        /// </summary>
        /// <param name="repository">Repository of the specified entry.</param>
        /// <param name="folderId">ID of the folder where the entry resides.</param>
        /// <param name="curDocId">Document ID we want to retrieve the nextprev for.</param>
        /// <param name="sortColumnName">The column to be sorted.</param>
        /// <param name="sortIsAsc">True if ascending, otherwise, false.</param>
        /// <returns>dictionary of result.</returns>
        private static Dictionary<string, object> GetPreviousNextDocFromParams(string repository, int folderId, int curDocId, string sortColumnName, bool sortIsAsc)
        {
            WebAccessSession WASession = WebAccessSession.GetSessionObject();
            LFSO91Lib.LFDatabase db = WASession.ConnectionManager.GetRepositoryByName(repository);

            Sort_Direction sortDir = (sortIsAsc ? Sort_Direction.SD_ASCENDING : Sort_Direction.SD_DESCENDING);

            // Rebuilding the listing needs the folder itself. folderId must name a folder for this
            // cast to succeed.
            LFSO91Lib.LFFolder folder = (LFSO91Lib.LFFolder)db.GetEntryByID(folderId);

            LFSO91Lib.LFEntryListingParams slParam = new LFSO91Lib.LFEntryListingParams();
            slParam.AddStandardColumn(Column_Type.ET_Name);
            slParam.AddStandardColumn(Column_Type.ET_EID);
            slParam.AddStandardColumn(Column_Type.ET_Flags);
            slParam.AddStandardColumn(Column_Type.ET_EType);
            // The rebuilt listing keeps only document-type entries plus shortcuts and the four
            // columns the scan reads, so its row numbers differ from those of the caller's display
            // listing.
            slParam.TocTypeFilter = Entry_Filter.ENTRY_DOC_TYPE;
            slParam.IncludeShortcuts = true;

            setListingColumnSort(slParam, sortColumnName, sortDir);

            int sourceRowNumber = 1;
            LFSO91Lib.LFEntryListing listing = folder.GetEntryListing(slParam, 100);
            // The current document is opened with shortcuts followed. Its name is then searched
            // from row 1, so when several rows share that name, the first one GetRowNumberForName
            // returns becomes the starting row.
            LFSO91Lib.ILFEntry sourceEntry = WebAccessSession.GetSessionObject().OpenEntries.OpenEntry(repository, curDocId, OpenOption.UseCached, ShortcutOption.FollowShortcut);

            sourceRowNumber = listing.GetRowNumberForName(sourceEntry.Name, 1);

            return GetPreviousNextDocFromListing(sourceRowNumber, listing, db);
        }

        /// <summary>
        /// Get the ID of the next and previous documents in the specfied listing.
        /// </summary>
        /// <param name="searchHandle">SearchHandle.</param>
        /// <param name="curSearchRow">Row number of the specified entry.</param>
        /// <param name="repository">Repository of the specified entry.</param>
        /// <param name="curDocId">Document ID we want to retrieve the nextprev for.</param>
        /// <param name="sortColumnName">The column to be sorted.</param>
        /// <param name="sortIsAsc">True if ascending, otherwise, false.</param>
        /// <returns>dictionary of result.</returns>
        private static Dictionary<string, object> GetPreviousNextDocFromSearchParams(string searchHandle, int curSearchRow, string repository, int curDocId, string sortColumnName, bool sortIsAsc)
        {
            WebAccessSession WASession = WebAccessSession.GetSessionObject();
            LFSO91Lib.LFDatabase db = WASession.ConnectionManager.GetRepositoryByName(repository);
            LFSO91Lib.LFSearch search = WASession.SearchCache.GetSearch(searchHandle);

            Sort_Direction sortDir = (sortIsAsc ? Sort_Direction.SD_ASCENDING : Sort_Direction.SD_DESCENDING);
            WASession.SearchCache.GetSearchInfo(searchHandle);

            int totalHits = search.TotalHits;

            // A search with no hits returns an empty dictionary, so callers get none of the six
            // keys rather than the zero defaults.
            if (totalHits == 0)
            {
                return new Dictionary<string, object>();
            }

            LFSO91Lib.LFSearchListingParams slParam = new LFSO91Lib.LFSearchListingParams();
            slParam.AddStandardColumn(Column_Type.ET_Name);
            slParam.AddStandardColumn(Column_Type.ET_EID);
            slParam.AddStandardColumn(Column_Type.ET_Flags);
            slParam.AddStandardColumn(Column_Type.ET_EType);

            setListingColumnSort(slParam, sortColumnName, sortDir);

            int sourceRowNumber = 1;
            LFSO91Lib.LFSearchResultListing listing = search.GetSearchResultListing(slParam, 100);
            // The caller's row index is used directly as the row of the relisted results, so it is
            // only meaningful when the same sort is requested.
            sourceRowNumber = curSearchRow;
            
            return GetPreviousNextDocFromListing(sourceRowNumber, listing, db);
        }

        private static Dictionary<string, object> GetPreviousNextDocFromParams(string repository, int folderId, int curDocId, string[] sortColumnNames, bool[] sortIsAscs)
        {
            WebAccessSession WASession = WebAccessSession.GetSessionObject();
            LFSO91Lib.LFDatabase db = WASession.ConnectionManager.GetRepositoryByName(repository);

            // Each flag maps to one direction, so sortDirs has exactly the length of sortIsAscs
            // and must line up with sortColumnNames by index.
            Sort_Direction[] sortDirs = sortIsAscs.Select(x => (x ? Sort_Direction.SD_ASCENDING : Sort_Direction.SD_DESCENDING)).ToArray();

            LFSO91Lib.LFFolder folder = (LFSO91Lib.LFFolder)db.GetEntryByID(folderId);

            LFSO91Lib.LFEntryListingParams slParam = new LFSO91Lib.LFEntryListingParams();
            slParam.AddStandardColumn(Column_Type.ET_Name);
            slParam.AddStandardColumn(Column_Type.ET_EID);
            slParam.AddStandardColumn(Column_Type.ET_Flags);
            slParam.AddStandardColumn(Column_Type.ET_EType);
            slParam.TocTypeFilter = Entry_Filter.ENTRY_DOC_TYPE;
            slParam.IncludeShortcuts = true;

            setListingColumnSort(slParam, sortColumnNames, sortDirs);

            int sourceRowNumber = 1;
            LFSO91Lib.LFEntryListing listing = folder.GetEntryListing(slParam, 100);
            LFSO91Lib.ILFEntry sourceEntry = WebAccessSession.GetSessionObject().OpenEntries.OpenEntry(repository, curDocId, OpenOption.UseCached, ShortcutOption.FollowShortcut);

            sourceRowNumber = listing.GetRowNumberForName(sourceEntry.Name, 1);

            return GetPreviousNextDocFromListing(sourceRowNumber, listing, db);
        }

        private static Dictionary<string, object> GetPreviousNextDocFromSearchParams(string searchHandle, int curSearchRow,
            string repository, int curDocId, string[] sortColumnNames, bool[] sortIsAscs)
        {
            WebAccessSession WASession = WebAccessSession.GetSessionObject();
            LFSO91Lib.LFDatabase db = WASession.ConnectionManager.GetRepositoryByName(repository);
            LFSO91Lib.LFSearch search = WASession.SearchCache.GetSearch(searchHandle);

            // Same per-key direction mapping as the folder variant, applied to the search listing.
            Sort_Direction[] sortDirs = sortIsAscs.Select(x => (x ? Sort_Direction.SD_ASCENDING : Sort_Direction.SD_DESCENDING)).ToArray();
            WASession.SearchCache.GetSearchInfo(searchHandle);

            int totalHits = search.TotalHits;

            if (totalHits == 0)
            {
                return new System.Collections.Generic.Dictionary<string, object>();
            }

            LFSO91Lib.LFSearchListingParams slParam = new LFSO91Lib.LFSearchListingParams();
            slParam.AddStandardColumn(Column_Type.ET_Name);
            slParam.AddStandardColumn(Column_Type.ET_EID);
            slParam.AddStandardColumn(Column_Type.ET_Flags);
            slParam.AddStandardColumn(Column_Type.ET_EType);

            setListingColumnSort(slParam, sortColumnNames, sortDirs);

            int sourceRowNumber = 1;
            LFSO91Lib.LFSearchResultListing listing = search.GetSearchResultListing(slParam, 100);
            sourceRowNumber = curSearchRow;

            return GetPreviousNextDocFromListing(sourceRowNumber, listing, db);
        }

        /// <summary>
        /// Resolves one header name to a single sort in three tries. First comes the localized name
        /// header, compared ignoring case. Next comes each standard column type whose localized
        /// name equals the header exactly. Last, the header is treated as a template field name.
        /// Every hit clears earlier sort columns, so the listing ends up sorted by this column
        /// alone.
        /// </summary>
        private static void setListingColumnSort(LFSO91Lib.ILFListingParams slparams, string sortColumnName, Sort_Direction sortDir)
        {
            bool columnWasSet = false;

            //There are instances where " " characters are represented by &nbsp, we need to handle this to successfully re-implement sorting.
            sortColumnName = (String.IsNullOrEmpty(sortColumnName) ? sortColumnName : sortColumnName.Replace("&nbsp;", " "));

            // A null sortColumnName throws at this point. The &nbsp; replacement above lets null
            // through unchanged.
            if (sortColumnName.Equals(StringTable.GetString("COLUMN_TYPE_NAME"), StringComparison.OrdinalIgnoreCase))
            {
                columnWasSet = true;
                slparams.ClearSortColumns();
                slparams.AddColumnTypeToSortBy(Column_Type.ET_Name, sortDir);
            }

            if (!columnWasSet)
            {
                // Walks every Column_Type value, and the first one whose localized name equals the
                // header wins. This comparison is case-sensitive, unlike the name check above. A
                // matched type is also added as a listing column.
                foreach (Column_Type colType in Enum.GetValues(typeof(Column_Type)))
                {
                    if (StringTable.Localize(colType).Equals(sortColumnName))
                    {
                        slparams.AddStandardColumn(colType);
                        slparams.ClearSortColumns();
                        slparams.AddColumnTypeToSortBy(colType, sortDir);

                        columnWasSet = true;
                        break;
                    }
                }
            }

            if (!columnWasSet)
            {
                // A header that matches nothing is taken as a template field name and added as
                // both a column and a sort key, with no check that such a field exists.
                slparams.AddTemplateFieldColumn(sortColumnName);
                slparams.ClearSortColumns();
                slparams.AddTemplateFieldToSortBy(sortColumnName, sortDir);
            }
        }

        /// <summary>
        /// Clears the sort once, then appends one key per name in array order, so the first pair is
        /// the primary key. For example, two names with directions true and false sort ascending by
        /// the first column, then descending by the second. Each name uses the same three-step
        /// resolution as the single-column overload, without the per-hit clearing. sortDirs must be
        /// at least as long as sortColumnNames.
        /// </summary>
        private static void setListingColumnSort(LFSO91Lib.ILFListingParams slparams, string[] sortColumnNames, Sort_Direction[] sortDirs)
        {
            slparams.ClearSortColumns();
            for (int i = 0; i < sortColumnNames.Length; i++)
            {
                var sortColumnName = sortColumnNames[i];
                var sortDir = sortDirs[i];
                bool columnWasSet = false;

                //There are instances where " " characters are represented by &nbsp, we need to handle this to successfully re-implement sorting.
                sortColumnName = (String.IsNullOrEmpty(sortColumnName) ? sortColumnName : sortColumnName.Replace("&nbsp;", " "));

                if (sortColumnName.Equals(StringTable.GetString("COLUMN_TYPE_NAME"), StringComparison.OrdinalIgnoreCase))
                {
                    columnWasSet = true;
                    slparams.AddColumnTypeToSortBy(Column_Type.ET_Name, sortDir);
                }

                if (!columnWasSet)
                {
                    foreach (Column_Type colType in Enum.GetValues(typeof(Column_Type)))
                    {
                        if (StringTable.Localize(colType).Equals(sortColumnName))
                        {
                            slparams.AddStandardColumn(colType);
                            slparams.AddColumnTypeToSortBy(colType, sortDir);

                            columnWasSet = true;
                            break;
                        }
                    }
                }

                if (!columnWasSet)
                {
                    slparams.AddTemplateFieldColumn(sortColumnName);
                    slparams.AddTemplateFieldToSortBy(sortColumnName, sortDir);
                }
            }
        }

        /// <summary>
        /// Checks whether a column of a given type can be valid for an entry of its type.
        /// </summary>
        /// <param name="entryType">Type of the entry.</param>
        /// <param name="columnType">Type of the column.</param>
        /// <returns>True if the column of that type cannot be parsed for the entry.</returns>
        private static bool IsDisallowedEntryColumnCombo(Entry_Type entryType, Column_Type columnType) {
            // True for ET_AutoVersionDocs on a document, and for ET_VersionCtl on anything other
            // than a document. The print listings leave such cells empty, so a folder row shows no
            // ET_VersionCtl text and a document row no ET_AutoVersionDocs text.
            return (columnType == Column_Type.ET_AutoVersionDocs && entryType == Entry_Type.ET_DOCUMENT) ||
                (columnType == Column_Type.ET_VersionCtl && entryType != Entry_Type.ET_DOCUMENT);
        }

        /// <summary>
        /// Get a listing specified by a list of ids.
        /// </summary>
        /// <param name="session">Session state.</param>
        /// <param name="_dbname">Database name.</param>
        /// <param name="ids">array of ids to retrieve the listing of.</param>
        /// <returns>listing.</returns>
        public static EntryListingDatum GetSingleEntryListing(HttpSessionState session, string _dbname, int[] ids)
        {
            // Resolves the repository by name through the session's connection manager and hands
            // it to the database overload of GetSingleEntryListing.
            WebAccessSession WASession = WebAccessSession.GetSessionObject();
            LFSO91Lib.LFDatabase db = WASession.ConnectionManager.GetRepositoryByName(_dbname);
            return GetSingleEntryListing(db, ids);
        }

        /**
         * Singly evaluates if a listing row has an image page to panelshare.
         */

        private static bool GetHasImagePages(LFSO91Lib.LFSearchResultListing listing, LFSO91Lib.LFDatabase db, int i)
        {
            return true;

        }

        private static bool GetHasImagePages(LFSO91Lib.LFEntryListing listing, LFSO91Lib.LFDatabase db, int i)
        {

            return true;

        }


        /// <summary>
        /// Get a listing based on the specified search handle. This call can be combined with GetSearchStatus.
        /// </summary>
        /// <param name="session">Session state.</param>
        /// <param name="_dbname">Database name.</param>
        /// <param name="_searchhandle">handle to maintain a cached search result object on the server.</param>
        /// <param name="_count">Number of rows to retrieve</param>
        /// <param name="_start">Start offset</param>
        /// <param name="_listingid">The id to use for nextprev references.</param>
        /// <param name="_sortcolumns">The columns that dictate the sort order of the listing.</param>
        /// <returns>The retrieved listing.</returns>
        public static SearchListingDatum GetSearchListing(HttpSessionState session, string _dbname, string _searchhandle, int _count, int _start, int _listingid, List<SortColumn> _sortcolumns, List<Column> columns, bool searchWithin)
        {
            // Forwards every argument to GetSearchListingEx, adding a constant false ahead of
            // searchWithin.
            return GetSearchListingEx(session, _dbname, _searchhandle, _count, _start, _listingid, _sortcolumns, columns, false, searchWithin);
        }

        /// <summary>
        /// Removes 2nd last column (hit count or relevance) if we are using a hit count/relevance as our sort order to allow custom columns to be displayed.
        /// </summary>
        /// <param name="columns">The column collection</param>
        private static void RemoveLastHitColumn(List<Column> columns)
        {
            // Acts only when exactly two columns carry the encoding "U". The later of the two is
            // removed, so one remains. With one, three or more such columns the list is left
            // unchanged.
            List<Column> hitColumns = columns.FindAll(x => x.GetColEncoding() == "U");

            if (hitColumns.Count == 2)
            {
                int index = columns.LastIndexOf(hitColumns[1]);
                columns.RemoveAt(index);
            }
        }

        /// <summary>
        /// Removes 2nd last column(hit count or relevance)if using relevance as our sort order to allow custom columns to be displayed.
        /// </summary>
        /// <param name="columns">The column collection</param>
        private static void RemoveLastRelevanceColumn(List<Column> columns)
        {
            // Same rule for columns encoded "XR": exactly two such columns lose the later one, and
            // any other count leaves the list unchanged.
            List<Column> relevanceColumns = columns.FindAll(x => x.GetColEncoding() == "XR");

            if (relevanceColumns.Count == 2)
            {
                int index = columns.LastIndexOf(relevanceColumns[1]);
                columns.RemoveAt(index);
            }
        }

        /// <summary>
        /// Returns a StringCollection with all field names used in the quotes.
        /// </summary>
        /// <param name="search"></param>
        /// <returns></returns>
        private static System.Collections.Specialized.StringCollection ExtractFieldNames(LFSO91Lib.LFSearch search)
        {
            // Scans the search command for quoted or curly-braced segments. Inside each segment
            // that contains both '[' and ':', it collects the bracketed names after the first
            // colon. For example, the segment "x:[Amount]=5" yields "amount".
            string command = search.Command;
            System.Collections.Specialized.StringCollection returnCol = new System.Collections.Specialized.StringCollection();

            // Each pass consumes the command through the end of one segment. When no further
            // segment can be found or closed, command is set to empty and the loop ends.
            while (command.Length > 0)
            {
                int startIndex = 0;
                int endIndex = -1;

                int quoteIndex = command.IndexOf('"');
                int curlyIndex = command.IndexOf('{');

                // && binds tighter than ||, so this reads as: a quote appears before any curly
                // brace, or only quotes appear. The else branch is the mirror case for curly
                // braces. With neither, endIndex stays -1.
                if (quoteIndex >= 0 && curlyIndex >= 0 && quoteIndex < curlyIndex || quoteIndex >= 0 && curlyIndex < 0)
                {
                    startIndex = quoteIndex;
                    endIndex = LFSearchQueryHelper.QuotedStringEndIndex(command, startIndex);
                }
                else if (quoteIndex >= 0 && curlyIndex >= 0 && curlyIndex < quoteIndex || curlyIndex >= 0 && quoteIndex < 0)
                {
                    startIndex = curlyIndex;
                    endIndex = LFSearchQueryHelper.CurlyBracesStringEndIndex(command, startIndex);
                }




                // A negative end, or one at or past the command length, stops the whole scan
                // instead of skipping the segment.
                if (startIndex >= 0 && endIndex >= 0 && endIndex < command.Length)
                {
                    // Drops the opening and closing delimiters. In the example, "x:[Amount]=5" is
                    // kept.
                    string parameter = command.Substring(startIndex + 1, endIndex - startIndex - 1);

                    int openBracket = parameter.IndexOf("[");
                    int colonIndex = parameter.IndexOf(":");

                    // A segment lacking either '[' or ':' contributes nothing, but scanning
                    // continues after it.
                    if (openBracket >= 0 && colonIndex >= 0)
                    {
                        //This is a param
                        parameter = parameter.Substring(colonIndex + 1);
                        bool error = false;

                        // Splitting "[Amount]=5" on '[' gives "" and "Amount]=5". Piece 0 is the
                        // text before the first bracket, so the loop starts at 1.
                        string[] components = parameter.Split(new char[] { '[' });
                        int len = components.Length;

                        for (int i = 1; i < len; i++)
                        {
                            string curComponent = components[i];
                            // A piece ending in a backslash is joined with the following piece,
                            // and the joined text is checked again before its closing bracket is
                            // sought.
                            while (curComponent.EndsWith("\\"))
                            {
                                //need to create a new component and append it to this one...
                                i++;
                                curComponent += components[i];
                                if (i == len)
                                {
                                    error = true;
                                    break;
                                }
                            }

                            bool foundClosingBrace = false;
                            // Looks for the first ']' not preceded by a backslash, and the name is
                            // the text before it. In "Amount]=5" the bracket is at 6, giving
                            // "Amount". A piece with no usable bracket, or a bracket at position
                            // 0, sets error.
                            int closingBrkt = curComponent.IndexOf(']');
                            while (!foundClosingBrace && !error)
                            {
                                if (closingBrkt <= 0)
                                {
                                    error = true;
                                    break;
                                }
                                if (curComponent[closingBrkt - 1] == '\\')
                                {
                                    closingBrkt = curComponent.IndexOf(']', closingBrkt + 1);
                                }
                                else
                                {
                                    foundClosingBrace = true;
                                    curComponent = curComponent.Substring(0, closingBrkt);
                                }
                            }

                            // An error abandons the remaining pieces of this segment only. The
                            // scan still moves on to the next segment.
                            if (error)
                                break;

                            curComponent.Replace("\\[", "[");
                            curComponent.Replace("\\]", "]");
                            curComponent.Replace("\\\\", "\\");
                            // Names are lowercased before the duplicate check, so "Amount" and
                            // "AMOUNT" are stored once, in lowercase.
                            curComponent = curComponent.ToLower();

                            if (!returnCol.Contains(curComponent))
                                returnCol.Add(curComponent);
                        }
                    }

                    // Continues after the closing delimiter, so text inside a processed segment is
                    // never scanned again.
                    command = command.Substring(endIndex + 1);
                }
                else
                {
                    command = "";
                }
            }

            return returnCol;

        }

        private static LFSO91Lib.Field_Type getFieldTypeByName(LFSO91Lib.LFDatabase db, string fieldName)
        {
            // Returns a field's type from the session's cache, asking the repository through
            // RetrieveTemplateField only on the first request for that name. Later calls are
            // dictionary reads.
            WebAccessSession WASession = WebAccessSession.GetSessionObject();

            //I need to get the fieldtype of this guy.
            IDictionary<string, LFSO91Lib.Field_Type> ftypes = null;
            // The session's cache lock is held, and then the dictionary instance itself, for both
            // the lookup and the insertion of a new type.
            lock (WASession.CachedFieldTypesLock)
            {
                ftypes = WASession.GetCachedFieldTypes();

                lock (ftypes)
                {
                    if (!ftypes.ContainsKey(fieldName))
                    {
                        LFSO91Lib.LFTemplateField tField = (LFSO91Lib.LFTemplateField)WASession.RetrieveTemplateField(db, fieldName);
                        ftypes[fieldName] = tField.Type;
                    }

                    LFSO91Lib.Field_Type ftype = ftypes[fieldName];

                    return ftype;
                }
            }
        }

        private static string getFieldDatumString(LFSO91Lib.LFDatabase db, string fieldName, object datum, string datumstring)
        {
            // Formats one template field cell for the print listings according to the field's
            // cached type, falling back to an empty string.
            WebAccessSession WASession = WebAccessSession.GetSessionObject();

            //I need to get the fieldtype of this guy.
            IDictionary<string, LFSO91Lib.Field_Type> ftypes = null;
            string retVal = string.Empty;

            lock (WASession.CachedFieldTypesLock)
            {
                ftypes = WASession.GetCachedFieldTypes();

                try
                {
                    // An unknown field name returns empty without being cached, so it is looked up
                    // again on the next cell.
                    if (!ftypes.ContainsKey(fieldName))
                    {
                        LFSO91Lib.LFTemplateField tField = (LFSO91Lib.LFTemplateField)db.GetTemplateFieldByName(fieldName);
                        if (tField == null)
                        {
                            return string.Empty;
                        }
                        ftypes[fieldName] = tField.Type;
                    }
                    LFSO91Lib.Field_Type ftype = ftypes[fieldName];

                    // Date and time types use the listing's string only when the datum really is a
                    // DateTime, and are otherwise empty. Break and blob fields are always empty,
                    // doubles return the listing's localized text, and every other type uses
                    // datum.ToString().
                    switch (ftype)
                    {
                        case LFSO91Lib.Field_Type.FT_DATE:
                        case LFSO91Lib.Field_Type.FT_TIME:
                        case LFSO91Lib.Field_Type.FT_DATETIME:
                            if (datum is DateTime)
                            {
                                retVal = datumstring;
                            }
                            break;
                        case LFSO91Lib.Field_Type.FT_BREAK:
                        case LFSO91Lib.Field_Type.FT_BLOB:
                            retVal = string.Empty;
                            break;
                        // Numbers use the localized string from the listing.
                        case LFSO91Lib.Field_Type.FT_DOUBLE:
                            return datumstring;
                        default:
                            retVal = datum.ToString();
                            break;
                    }
                }
                catch (Exception e)
                {
                    // Errors are only written to debug output. The cell then gets whatever retVal
                    // held, normally empty.
                    System.Diagnostics.Debug.WriteLine(e.ToString());
                }
            }

            return retVal;
        }

        /// <summary>
        /// Maps a query column to a nullable value by field type. Alpha, list and unrecognized
        /// types give strings, and date and time types give DateTime?. Double fields give double?
        /// from the Decimal property, long ints long? from Int8, and integers int?. Blobs always
        /// give null. A null column boxes to a plain null.
        /// </summary>
        private static object GetFieldValueObjectByType(LFSO91Lib.LFQueryColumn valCol, LFSO91Lib.Field_Type ft)
        {
            switch (ft)
            {
                case Field_Type.FT_ALPHA:
                    return valCol.IsNull ? null : valCol.String;
                case Field_Type.FT_DATE:
                case Field_Type.FT_DATETIME:
                case Field_Type.FT_TIME:
                    return valCol.IsNull ? (DateTime?)null : valCol.Date;
                case Field_Type.FT_DOUBLE:
                    return valCol.IsNull ? (double?)null : valCol.Decimal;
                case Field_Type.FT_LONGINT:
                    return valCol.IsNull ? (long?)null : valCol.Int8;
                case Field_Type.FT_INTEGER:
                    return valCol.IsNull ? (int?)null : valCol.Int;
                case Field_Type.FT_LIST:
                    return valCol.IsNull ? null : valCol.String;
                case Field_Type.FT_BLOB:
                    return null;
                default:
                    return valCol.IsNull ? null : valCol.String;
            }
        }

        public static string GetFieldDataFromEntryObject(LFSO91Lib.ILFHasTemplate hasTemplate, string fieldName)
        {
            // Joins the values with "; " and then collapses "; ;" to ";". Values {"a", "", "b"}
            // first give "a; ; b" and then "a; b". A null array from the helper makes Join throw,
            // which the print listings catch and answer with getFieldDatumString.
            return string.Join("; ", GetFieldDataArrayFromEntryObject(hasTemplate, fieldName)).Replace("; ;", ";");
        }

        public static string[] GetFieldDataArrayFromEntryObject(LFSO91Lib.ILFHasTemplate hasTemplate, string fieldName)
        {
            try
            {
                LFSO91Lib.ILFFieldData fieldData = hasTemplate.FieldData;
                LFSO91Lib.LFTemplateField tField = (LFSO91Lib.LFTemplateField)hasTemplate.Database.GetTemplateFieldByName(fieldName);

                object[] fObjs;
                // Multi-valued fields return an object array from get_Field. A single value is
                // wrapped in a one-element array so both cases share the loop below.
                if (tField.MultiValued)
                {
                    fObjs = (object[])fieldData.get_Field(fieldName);
                }
                else
                {
                    fObjs = new object[1];
                    fObjs[0] = fieldData.get_Field(fieldName);
                }

                string[] strings;
                switch (tField.Type)
                {
                    // Datetime strings are handled separately to localize them.
                    case LFSO91Lib.Field_Type.FT_DATE:
                    case LFSO91Lib.Field_Type.FT_TIME:
                    case LFSO91Lib.Field_Type.FT_DATETIME:
                        // Date and time fields are formatted by DateTimeUtil straight from the
                        // field data, so fObjs is not used for them.
                        strings = DateTimeUtil.GetFieldStrings(tField, fieldData);
                        break;
                    default:
                        strings = new string[fObjs.Length];
                        for (int i = 0; i < fObjs.Length; i++)
                        {
                            // Null values become empty strings, so the array length always equals
                            // the number of values.
                            strings[i] = fObjs[i] == null ? "" : fObjs[i].ToString();
                        }
                        break;
                }
                return strings;
            }
            catch (System.Exception) { }
            // Any exception while reading the field or its definition returns null instead of
            // propagating.
            return null;
        }

        /// <summary>
        /// To be used for Ajax listing refresh
        /// </summary>
        /// <param name="session">Session state.</param>
        /// <param name="_dbname">Database name.</param>
        /// <param name="_id">id of folder to retrieve from.</param>
        /// <param name="_count">How many rows to retrieve.</param>
        /// <param name="_start">Start offset.</param>
        /// <returns>The retrieved listing.</returns>
        public static FolderListingDatum GetFolderListing(System.Web.SessionState.HttpSessionState session, string _dbname, int _id, int _count, int _start, int maxFolders)
        {
            // Lists only the subfolders of folder _id, with shortcuts excluded, for the folder
            // tree. Under the root it can add a recycle bin node, and when maxFolders cuts the
            // list short it adds a "load more" node.
            bool fakeExpansionNode = false;
            FolderListingDatum folderListingDatumResult = new FolderListingDatum();
            ConnectionManager cm = ConnectionManager.GetConnectionManager(session);
            // Uses a cloned connection's database, and the listing made from it is disposed in the
            // finally block below.
            LFSO91Lib.LFDatabase db = cm.GetRepositoryByNameEx(_dbname).Clone().DB;
            // UserSettings
            UserSettings.UserSettings userSettings = cm.GetUserSettings(db);

            // Get a reference to the specified folder.
            LFSO91Lib.LFFolder folder = (LFSO91Lib.LFFolder)db.GetEntryByID(_id);

            // Indicate that we are connected.
            folderListingDatumResult.connected = true;

            // A negative count becomes 100 rows, but 0 is kept and later means every row. The
            // recycle bin listing differs here, since it turns 0 into 100.
            int count = _count;
            if (count < 0)
                count = 100;
            // Calculate result index advance for paging.
            int start = _start;
            if (start <= 0)
                start = 1;

            LFSO91Lib.LFEntryListingParams slParams = new LFSO91Lib.LFEntryListingParams();

            // Filter only on folders
            slParams.TocTypeFilter = LFSO91Lib.Entry_Filter.ENTRY_FOLDER_TYPE;
            // Grouping by entry type follows the user's setting, so the folder order matches their
            // other listings.
            slParams.IncludeShortcuts = false;
            slParams.GroupByEType = userSettings.GroupListingsByEntryType;

            List<Column_Type> columnsToReturn = new List<Column_Type>{
                Column_Type.ET_Name,
                Column_Type.ET_EID,
                Column_Type.ET_Permissions,
                Column_Type.ET_Flags,
                Column_Type.ET_RFID,
                Column_Type.ET_DispDate,
                Column_Type.ET_FeatureRights,
                Column_Type.ET_Color,
                Column_Type.ET_AutoVersionDocs,
                Column_Type.ET_ParentEID
            };

            foreach (LFSO91Lib.Column_Type col in columnsToReturn)
            {
                slParams.AddStandardColumn(col);
            }

            // maxFolders is clamped at 0 for the library call. The same value later caps how many
            // rows are returned.
            LFSO91Lib.LFEntryListing listing = folder.GetEntryListing(slParams, Math.Max(maxFolders, 0));

            try
            {
                bool recycleBinNeeded = false;

                // Only the root folder, id 1, can get the recycle bin node. It appears when the
                // repository uses a recycle bin, or otherwise when the bin currently holds any
                // rows.
                if (_id == 1) // Root Folder
                {
                    LFSO91Lib.LFDatabaseOptions dbOptions = db.DatabaseOptions;
                    recycleBinNeeded = dbOptions.UseRecycleBin;
                    if (!recycleBinNeeded)
                    {
                        // Use RB anyway if there is anything in it
                        LFSO91Lib.ILFRecycleBin rb = db.GetRecycleBin(false);
                        // This listing is used only for its RowCount, to tell whether the bin is
                        // empty.
                        LFSO91Lib.ILFRecycleBinListing RBListing = rb.GetListing(0, LFSO91Lib.Recycle_Bin_Column.RBC_Name, LFSO91Lib.Sort_Direction.SD_ASCENDING);
                        if (RBListing.RowCount > 0)
                            recycleBinNeeded = true;
                    }
                }


                // The recycle bin node counts as one extra row at the end. With 5 subfolders it
                // becomes row 6.
                int listingRowCount = listing.RowCount;
                if (recycleBinNeeded)
                    listingRowCount += 1;

                // Count 0 takes every row. For example, start 1 with 5 subfolders plus the bin
                // gives count_size 6 and end 6.
                int count_size = ((count == 0) ? listingRowCount : count);
                int end = count_size + start - 1;
                if (end > listingRowCount)
                {
                    end = listingRowCount;
                    count_size = end - start + 1;
                }

                // A maxFolders of 0 means no cap. With maxFolders 3 and the six rows above,
                // count_size 6 exceeds 3, so the expansion node is enabled and count_size becomes
                // 3.
                if (maxFolders != 0)
                {
                    if (count_size > maxFolders)
                    {
                        fakeExpansionNode = true;
                        count_size = maxFolders;
                    }
                    // end is capped to maxFolders rows after _start, so in the example end =
                    // min(6, 0 + 3) = 3. The recycle bin node at row 6 is then not returned.
                    end = Math.Min(end, _start - 1 + maxFolders);

                }


                // Setup Resulting return data
                folderListingDatumResult.count = listing.RowCount;
                // The reply's count is the library row count without the bin node. The array holds
                // end - _start + 1 rows plus one for the expansion node, which is 3 + 1 = 4 in the
                // example.
                folderListingDatumResult.result = new FolderDatum[end + (fakeExpansionNode ? 1 : 0) - (_start - 1)];
                folderListingDatumResult.path = folder.FullPath;
                folderListingDatumResult.dbname = _dbname;


                if (count_size > 0)
                {
                    // Preloading is skipped for a listing of one row or none.
                    if (listing.RowCount > 1)
                        listing.PreloadData(start, count_size);

                    // Cells are read by position, so ColumnTypes gives each position's column type
                    // for the switch below.
                    object[] ColumnTypes = (object[])(listing.ColumnTypes);
                    int colTypesLen = ColumnTypes.Length;

                    for (int index = start; index <= end; index++)
                    {
                        // When the bin is present its row index never exists in the library
                        // listing. That row is therefore filled from constants, with RECYCLEBINID
                        // as its id, and is not read.
                        FolderDatum row = new FolderDatum();
                        //OK if we are the recycle bin node, we need to set it differently.
                        if (recycleBinNeeded && index == listingRowCount)
                        {
                            row.name = StringTable.GetString("RECYCLE_BIN");
                            row.id = RECYCLEBINID.ToString();
                            row.permission = "0";
                            row.flags = 0;
                            row.rfid = 0;
                            row.featureRights = 0;
                            row.parentId = "";
                        }
                        else
                        {
                            // Permissions and feature rights are read by column type before the
                            // positional loop, because the switch below has no cases for them.
                            row.permission = SecurityUtil.CreatePermissionBitMask((LFSO91Lib.LFEffectiveRights)listing.get_DatumByColType(index, Column_Type.ET_Permissions));
                            row.featureRights = (int)listing.get_DatumByColType(index, Column_Type.ET_FeatureRights);

                            for (int icolidx = 0; icolidx < colTypesLen; icolidx++)
                            {
                                Column_Type srccoltype = (Column_Type)ColumnTypes[icolidx];
                                Object datum = listing.get_Datum(index, icolidx);
                                string datumString = StringTable.ColumnToString(datum, srccoltype);

                                switch (srccoltype)
                                {
                                    case Column_Type.ET_Name:
                                        row.name = datumString;
                                        break;
                                    case Column_Type.ET_EID:
                                        row.id = datumString;
                                        break;
                                    case Column_Type.ET_Flags:
                                        row.flags = (int)datum;
                                        break;
                                    case Column_Type.ET_RFID:
                                        // A DBNull RFID becomes 0, so every row carries a numeric
                                        // value.
                                        row.rfid = (datum == DBNull.Value ? 0 : (int)datum);
                                        break;
                                    case Column_Type.ET_DispDate:
                                        // A folder counts as disposed whenever its disposition
                                        // date text is non-empty.
                                        row.disposed = !string.IsNullOrEmpty(datumString);
                                        break;
                                    case Column_Type.ET_Color:
                                        // A null or DBNull color becomes 0.
                                        row.entryColor = (datum == null || datum == DBNull.Value ? 0 : (int)datum);
                                        break;
                                    case Column_Type.ET_AutoVersionDocs:
                                        row.autoVerDocs = (bool)datum;
                                        break;
                                    case Column_Type.ET_ParentEID:
                                        row.parentId = datumString;
                                        break;
                                }
                            }
                        }

                        folderListingDatumResult.result[index - start] = row;
                    }

                    if (fakeExpansionNode)
                    {
                        // The expansion row's flags carry the parent folder id _id rather than
                        // entry flags, and its id is EXPANDPLACEHOLDERID.
                        FolderDatum row = new FolderDatum();
                        row.name = StringTable.GetString("FOLDER_TREE_LOAD_MORE_FOLDERS");
                        row.id = EXPANDPLACEHOLDERID;
                        row.permission = "0";
                        row.flags = _id;
                        row.rfid = 0;
                        row.entryColor = 0;
                        // Placed right after the last real row. In the example that is index 3 of
                        // the four-slot array.
                        folderListingDatumResult.result[end - start + 1] = row;
                    }

                }
                return folderListingDatumResult;
            }
            finally
            {
                // The listing is disposed even when filling the rows throws.
                listing.Dispose();
            }
        }

        /// <summary>
        /// Records in indices where each required recycle bin column landed in the row arrays. The
        /// caller passes 0 for RBC_Name. Types without a case leave indices unchanged.
        /// </summary>
        private static void FillInRecycleData(RequiredColumnIndices indices, Recycle_Bin_Column type, int index)
        {
            switch (type)
            {
                case Recycle_Bin_Column.RBC_Name:
                    indices.nameIndex = index;
                    break;
                case Recycle_Bin_Column.RBC_DocID:
                    indices.idIndex = index;
                    break;
                case Recycle_Bin_Column.RBC_RecycleGuid:
                    indices.recycleguid = index;
                    break;
                case Recycle_Bin_Column.RBC_SID:
                    indices.recyclesid = index;
                    break;
                case Recycle_Bin_Column.RBC_MimeType:
                    indices.mimetype = index;
                    break;
                case Recycle_Bin_Column.RBC_DocExt:
                    indices.extIndex = index;
                    break;
                case Recycle_Bin_Column.RBC_OrigType:
                    indices.typeIndex = index;
                    break;
                case Recycle_Bin_Column.RBC_OrigPath:
                    indices.pathIndex = index;
                    break;
                case Recycle_Bin_Column.RBC_DocType:
                    indices.doctype = index;
                    break;
                case Recycle_Bin_Column.RBC_PageNum:
                    indices.pagenum = index;
                    break;
            }
        }

        /// <summary>
        /// Entry-listing counterpart that maps each required column type to its
        /// RequiredColumnIndices slot. Some slots hold columns under other names, for example
        /// ET_Wideness goes to extIndex and ET_MimeType to vitalIndex. Unlisted types such as
        /// ET_Name leave indices unchanged.
        /// </summary>
        private static void FillInData(RequiredColumnIndices indices, Column_Type type, int index)
        {
            switch (type)
            {
                case Column_Type.ET_EID:
                    indices.idIndex = index;
                    break;
                case Column_Type.ET_Flags:
                    indices.flagIndex = index;
                    break;
                case Column_Type.ET_Volume:
                    indices.volIndex = index;
                    break;
                case Column_Type.ET_Template:
                    indices.templateIndex = index;
                    break;
                case Column_Type.ET_Wideness:
                    indices.extIndex = index;
                    break;
                case Column_Type.ET_State:
                    indices.plockOwnerIndex = index;
                    break;
                case Column_Type.ET_VAR_CheckoutView:
                    indices.lockOwnerIndex = index;
                    break;
                case Column_Type.ET_LinkTo:
                    indices.linkToIndex = index;
                    break;
                case Column_Type.ET_Type:
                    indices.linkTypeIndex = index;
                    break;
                case Column_Type.ET_EType:
                    indices.typeIndex = index;
                    break;
                case Column_Type.ET_Size:
                    indices.elecSizeIndex = index;
                    break;
                case Column_Type.ET_RevPages:
                    indices.numPagesIndex = index;
                    break;
                case Column_Type.ET_HitCount:
                    indices.hitCountIndex = index;
                    break;
                case Column_Type.ET_MimeType:
                    indices.vitalIndex = index;
                    break;
                case Column_Type.ET_DateClosed:
                    indices.closedIndex = index;
                    break;
                case Column_Type.ET_RFID:
                    indices.rfidIndex = index;
                    break;
                case Column_Type.ET_DispDate:
                    indices.dispDateIndex = index;
                    break;
                case Column_Type.ET_IsDisp:
                    indices.isDispIndex = index;
                    break;
                case Column_Type.ET_FeatureRights:
                    indices.featureRightsIndex = index;
                    break;
                case Column_Type.ET_VersionCtl:
                    indices.versionControlIndex = index;
                    break;
                case Column_Type.ET_VerCtlCheckOut:
                    indices.versionControlCheckoutIndex = index;
                    break;
                case Column_Type.ET_PermissionsRaw:
                    indices.permissionsRawIndex = index;
                    break;
                case Column_Type.ET_FullPath:
                    indices.pathIndex = index;
                    break;
                case Column_Type.ET_VAR_UniData:
                    indices.linkGroupIndex = index;
                    break;
                case Column_Type.ET_CheckedOutSID:
                    indices.checkedOutSIDIndex = index;
                    break;
                case Column_Type.ET_ParentEID:
                    indices.parentIdIndex = index;
                    break;
                case Column_Type.ET_SignatureCount:
                    indices.signatureCountIndex = index;
                    break;
                case Column_Type.ET_Color:
                    indices.entryColorIndex = index;
                    break;
                case Column_Type.ET_AutoVersionDocs:
                    indices.autoVerDocsIndex = index;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Grants the rights that apply to the entry a shortcut refers to.
        /// </summary>
        /// <param name="rowData">Listing data as a two-dimensional array.</param>
        /// <param name="rightsMask">The rights mask to update.</param>
        /// <param name="index">Row index in the listing data.</param>
        /// <param name="indices">Indices of the required columns.</param>
        private static void ApplyReferencedEntryRights(object rowData, ref int rightsMask, int index, RequiredColumnIndices indices)
        {
            List<Access_Right> rights = null;
            object[,] data = (object[,])rowData;
            // rowData is indexed as [column, row], and the linked type is read from column
            // linkTypeIndex + 1 of the given row.
            object linkedType = data[indices.linkTypeIndex + 1, index];
            if (Convert.IsDBNull(linkedType))
                return;

            // A DBNull linked type returns before this point. Any type other than document, folder
            // or record series also leaves the mask unchanged.
            Entry_Type entryType = (Entry_Type)linkedType;
            if (entryType == Entry_Type.ET_DOCUMENT)
            {
                rights = new List<Access_Right> { Access_Right.ACCESS_WRITE_CONTENT, Access_Right.ACCESS_READ_CONTENT };
            }
            else if (entryType == Entry_Type.ET_FOLDER || entryType == Entry_Type.ET_RECORD_SERIES)
            {
                rights = new List<Access_Right> { Access_Right.ACCESS_CREATE_DOCUMENT, Access_Right.ACCESS_CREATE_FOLDER };
            }
            else
            {
                return;
            }

            // Each listed right is cleared and then set, so every one of those bits ends up set
            // whatever it held before. Bits outside the list are untouched.
            foreach (Access_Right right in rights)
            {
                rightsMask = rightsMask & ~(int)right;
                rightsMask = rightsMask | (int)right;
            }
        }

        /// <summary>
        /// Change an entry's name.
        /// </summary>
        /// <param name="session">Session state.</param>
        /// <param name="dbName">Database name.</param>
        /// <param name="entryID">Entry ID to change the name of.</param>
        /// <param name="newName">New name to be applied.</param>
        /// <returns>The new entry name.</returns>
        public static string ChangeEntryName(HttpSessionState session, string dbName, int entryID, string newName)
        {
            ConnectionManager cm = ConnectionManager.GetConnectionManager(session);
            LFSO91Lib.LFDatabase db = cm.GetRepositoryByNameEx(dbName).Clone().DB;
            LFSO91Lib.ILFEntry entry = (LFSO91Lib.ILFEntry)db.GetEntryByID(entryID);
            // Renames through a cloned connection. After Update, the method returns entry.Name as
            // read back rather than newName.
            entry.Name = newName;
            entry.Update();
            return entry.Name;
        }

        /// <summary>
        /// Get a list of page info for a document using the specified start and end page(inclusive).
        /// </summary>
        /// <param name="session">Session state.</param>
        /// <param name="dbname">Database name.</param>
        /// <param name="documentId">Document to retrieve the page info of.</param>
        /// <param name="start">Starting page to retrieve info of.</param>
        /// <param name="end">End page to retrieve info of (inclusive).</param>
        /// <returns>The listing to return.</returns>
        public static PageInfoListingDatum GetPageInfoListing(HttpSessionState session, string dbname, int documentId, int start, int end)
        {
            ConnectionManager cm = ConnectionManager.GetConnectionManager(session);
            LFSO91Lib.LFDatabase db = cm.GetRepositoryByName(dbname);
            LFSO91Lib.LFDocument doc = (LFSO91Lib.LFDocument)db.GetEntryByID(documentId);
            LFSO91Lib.LFDocumentPages pages = doc.Pages;

            PageInfoListingDatum ret = new PageInfoListingDatum();
            List<PageInfoDatum> pagesList = new List<PageInfoDatum>();
            if (pages.Count != 0)
            {
                // Pages are addressed 1-based, start through end inclusive, so start 2 and end 4
                // yield three entries in page order.
                for (int i = start; i <= end; i++)
                {
                    LFSO91Lib.LFPage page = pages[i];
                    LFSO91Lib.LFPagePartLoadParams loadParams = new LFSO91Lib.LFPagePartLoadParams();
                    loadParams.AddPagePart(LFSO91Lib.Page_Part.PG_IMAGE);
                    loadParams.AddPagePart(LFSO91Lib.Page_Part.PG_TEXT);
                    // Image and text parts are loaded before their file paths and sizes are read.
                    page.LoadPageParts(loadParams);

                    PageInfoDatum pageInfo = new PageInfoDatum();

                    pageInfo.pageID = page.PageNum;
                    pageInfo.imagePath = page.Image.FileInfo.Path;
                    pageInfo.imageSize = page.ImageSize;
                    pageInfo.textPath = page.Text.FileInfo.Path;
                    pageInfo.textSize = page.TextSize;

                    pagesList.Add(pageInfo);
                }
                // A document with no pages returns an empty datum with StartPage, EndPage and
                // Results unset.
                ret.StartPage = start;
                ret.EndPage = end;
                ret.Results = pagesList.ToArray();
            }
            return ret;
        }

        /// <summary>
        /// Get a list of page info for all pages of a document.
        /// </summary>
        /// <param name="session">Session state.</param>
        /// <param name="dbname">Database name.</param>
        /// <param name="id">Document to retrieve the page info of.</param>
        /// <returns>The listing to return.</returns>
        public static PageInfoListingDatum GetPageInfoListing(HttpSessionState session, string dbname, int id)
        {
            ConnectionManager cm = ConnectionManager.GetConnectionManager(session);
            LFSO91Lib.LFDatabase db = cm.GetRepositoryByName(dbname);
            LFSO91Lib.LFDocument doc = (LFSO91Lib.LFDocument)db.GetEntryByID(id);
            LFSO91Lib.LFDocumentPages pages = doc.Pages;

            // A document with pages is delegated with range 1 to Count. A document without pages
            // gets an empty datum.
            if (pages.Count >= 1)
            {
                return GetPageInfoListing(session, dbname, id, 1, pages.Count);
            }
            return new PageInfoListingDatum();
        }

        /// <summary>
        /// Get the sticky note history.
        /// </summary>
        /// <param name="session">Session state.</param>
        /// <param name="dbname">Database name.</param>
        /// <param name="DocId">Document to get the sticky note history of.</param>
        /// <param name="PageId">Page to get the sticky note history of.</param>
        /// <param name="SNoteId">Sticky note to get the history of.</param>
        /// <returns>Sticky note history.</returns>
        public static SNHistoryListingDatum GetSNHistoryListing(HttpSessionState session, string dbname, int DocId, int PageId, int SNoteId)
        {
            ConnectionManager cm = ConnectionManager.GetConnectionManager(session);
            LFSO91Lib.LFDatabase db = cm.GetRepositoryByName(dbname);
            LFSO91Lib.LFDocument doc = (LFSO91Lib.LFDocument)db.GetEntryByID(DocId);
            LFSO91Lib.LFDocumentPages pages = doc.Pages;
            LFSO91Lib.LFPage page = pages[PageId];
            LFSO91Lib.ILFStickyNote sn = (LFSO91Lib.ILFStickyNote)(page.GetAnnotationByID(SNoteId));
            SNHistoryListingDatum ret = new SNHistoryListingDatum();
            // Revisions gives the count, and a count of zero leaves result unset.
            ret.resultLength = sn.Revisions;
            if (ret.resultLength != 0)
            {
                ret.result = new StickyNoteHistoryDatum[ret.resultLength];
                LFSO91Lib.ILFCollection history = sn.RevisionHistory;
                // The revision history is read 1-based and copied into a 0-based array, so
                // revision 1 lands at result[0].
                for (int i = 1; i <= ret.resultLength; i++)
                {
                    StickyNoteHistoryDatum record = new StickyNoteHistoryDatum();
                    LFSO91Lib.ILFStickyNoteRevision historyRecord = (LFSO91Lib.ILFStickyNoteRevision)history[i];
                    record.user = historyRecord.UserName;
                    record.date = historyRecord.Timestamp.ToString();
                    record.text = historyRecord.Text;
                    ret.result[i - 1] = record;
                }
            }
            return ret;
        }

        /// <summary>
        /// Get a listing based on the standard columns. User settings will affect returned columns.
        /// </summary>
        /// <param name="session">Session state.</param>
        /// <param name="_dbname">Database name.</param>
        /// <param name="_id">ID of entry to get the listing of.</param>
        /// <param name="sortColumnName">Name of the column to perform the sorting on.</param>
        /// <param name="sortIsAsc">True if sorting in ascending order, false if descending.</param>
        /// <returns>The listing.</returns>
        public static EntryListingDatum GetEntryListingToPrint(HttpSessionState session, string _dbname, int _id, string sortColumnName, bool sortIsAsc, DisplayColumnListing dispColList)
        {
            // Builds a one-shot listing of every row of folder _id for printing. It covers all
            // entry types, uses columns from dispColList and the user settings, has no paging, and
            // converts cells to display strings. Column 0 of the library listing is not copied, so
            // each row holds one cell fewer than the listing's requested columns.
            WebAccessSession WASession = WebAccessSession.GetSessionObject();
            LFSO91Lib.LFEntryListing listing;
            string[] columnNames = null;
            bool[] isNumeric = null;
            int start = 1;
            string path = "";
            Sort_Direction sortDir = (sortIsAsc ? Sort_Direction.SD_ASCENDING : Sort_Direction.SD_DESCENDING);

            LFSO91Lib.LFDatabase db = WASession.ConnectionManager.GetRepositoryByName(_dbname);
            // UserSettings
            UserSettings.UserSettings userSettings = WASession.ConnectionManager.GetUserSettings(db);
            // Old versions are omitted only when the setting is exactly "Yes". Any other value,
            // including another casing, keeps them.
            bool showLatestVersions = string.Equals(userSettings["[SETTINGS]LatestVersionsOnly"], "Yes");

            // fakeIDs
            int curFolderDisplayed = _id;

            // Get a reference to the specified folder.
            LFSO91Lib.LFFolder folder = (LFSO91Lib.LFFolder)db.GetEntryByID(_id);

            LFSO91Lib.LFFolder tempParent;
            // The parent's id becomes ret.parentid. When reading ParentFolder throws, the folder's
            // own id is kept.
            try
            {
                tempParent = folder.ParentFolder;
                curFolderDisplayed = tempParent.ID;
            }
            catch (Exception) { }

            path = folder.FullPath;
            //There are instances where " " characters are represented by &nbsp, we need to handle this to successfully re-implement sorting.
            sortColumnName = (String.IsNullOrEmpty(sortColumnName) ? "" : sortColumnName.Replace("&nbsp;", " "));

            LFSO91Lib.LFEntryListingParams slParam = new LFSO91Lib.LFEntryListingParams();
            slParam.OmitOldVersions = showLatestVersions;

            // User columns whose template field does not exist in this repository are dropped
            // next, so the arrays below are sized to the remaining columns.
            List<Column> userCols = dispColList.GetFolderColumnListing(userSettings, folder);

            // Get rid of user columns which aren't supported in this repository.
            userCols.RemoveAll(folCol => folCol.Type != ColType.System && WASession.RetrieveTemplateField(db, folCol.FieldName) == null);

            // Set up column names and types 
            columnNames = new string[userCols.Count];
            isNumeric = new bool[userCols.Count];

            int cIndex = 1;
            bool foundDateCreatedCol = false;
            bool foundTypeCol = false;

            // The header "name", in any case, sorts by ET_Name. A later column match below
            // replaces it, because each match clears earlier sorts.
            if (sortColumnName.Equals("name", StringComparison.OrdinalIgnoreCase))
            {
                slParam.ClearSortColumns();
                slParam.AddColumnTypeToSortBy(Column_Type.ET_Name, sortDir);
            }

            foreach (Column curCol in userCols)
            {
                if (curCol.Type == ColType.System)
                {
                    slParam.AddStandardColumn(curCol.SystemType);

                    // The name column's header text comes from the localized ET_VolumeName string
                    // rather than ET_Name.
                    if (curCol.SystemType == Column_Type.ET_Name)
                    {
                        columnNames[cIndex - 1] = StringTable.Localize(Column_Type.ET_VolumeName);
                    }
                    else
                    {
                        // foundDateCreatedCol records whether ET_Type was requested, and
                        // foundTypeCol whether ET_EType was. Once a flag is true, later columns
                        // cannot reset it.
                        columnNames[cIndex - 1] = StringTable.Localize(curCol.SystemType);

                        // Workaround to set this so it doesn't get set below.
                        if (!foundDateCreatedCol)
                            foundDateCreatedCol = curCol.SystemType == Column_Type.ET_Type;
                        if (!foundTypeCol)
                            foundTypeCol = curCol.SystemType == Column_Type.ET_EType;
                    }

                    // Standard columns match the sort header by exact localized name. Template
                    // fields below match by exact field name.
                    if (sortColumnName != "" && StringTable.Localize(curCol.SystemType).Equals(sortColumnName))
                    {
                        slParam.ClearSortColumns();
                        slParam.AddColumnTypeToSortBy(curCol.SystemType, sortDir);
                    }
                }
                else
                {
                    slParam.AddTemplateFieldColumn(curCol.FieldName);
                    columnNames[cIndex - 1] = curCol.FieldName;
                    if (sortColumnName != "" && curCol.FieldName.Equals(sortColumnName))
                    {
                        slParam.ClearSortColumns();
                        slParam.AddTemplateFieldToSortBy(sortColumnName, sortDir);
                    }
                }
                isNumeric[cIndex - 1] = curCol.IsNumeric(db);

                cIndex++;
            }

            // All entry types are listed, so documents, folders and shortcuts all appear in the
            // printout.
            slParam.TocTypeFilter = LFSO91Lib.Entry_Filter.ENTRY_ALL_TYPE;

            // numCols is taken before the extra ET_Type and ET_EType columns are added. Those
            // extras are read for shortcut handling but never copied into the result.
            object[] extColTypes = (object[])(slParam.ColumnTypes);
            int numCols = extColTypes.Length;

            //HACK: We always want to have the entry type columns in the query.
            if (!foundDateCreatedCol)
                slParam.AddStandardColumn(LFSO91Lib.Column_Type.ET_Type);
            if (!foundTypeCol)
                slParam.AddStandardColumn(LFSO91Lib.Column_Type.ET_EType);


            // Get listing
            listing = folder.GetEntryListing(slParam, 0);

            // Start is 1 and count_size equals the row count, so the clamp never lowers it. An
            // empty folder gives end 0 and count_size 0.
            int listingRowCount = listing.RowCount;
            int count_size = listingRowCount;
            int end = count_size + start - 1;
            if (end > listingRowCount)
            {
                end = listingRowCount;
                count_size = end - start + 1;
            }

            if (count_size < 0)
                count_size = 0;

            // Setup Resulting return data
            EntryListingDatum ret = new EntryListingDatum();
            ret.start = start;
            ret.count = count_size;
            ret.total = listingRowCount;
            ret.listingid = -100;
            ret.result = new string[count_size][];
            ret.requiredColumnIndices = null;
            ret.columnNames = columnNames;
            ret.isNumeric = isNumeric;
            ret.parentid = curFolderDisplayed;
            ret.fullpath = path;
            ret.isRecyclebinItem = false;

            if (count_size > 0)
            {
                listing.PreloadData(start, count_size);

                object[] colTypes = (object[])listing.ColumnTypes;
                // Read once per listing. It decides below whether permission text is shortened.
                bool recMngmt = ((LFSO91Lib.ILFServer)db.Server).HasFeature("Records Management");

                // Fill in information
                for (int i = start; i <= end; i++)
                {
                    // Rows hold numCols - 1 cells because cell j of the listing is stored at j -
                    // 1, starting from j = 1.
                    ret.result[i - start] = new string[numCols - 1]; // We take out the entry type at the end.
                    // For a shortcut, the ET_Type value is used as the entry type, so the
                    // disallowed-combination check applies to the shortcut's target type.
                    Entry_Type en = (Entry_Type)listing.get_DatumByColType(i, Column_Type.ET_EType);
                    if (en == LFSO91Lib.Entry_Type.ET_SHORTCUT)
                    {
                        en = (LFSO91Lib.Entry_Type)listing.get_DatumByColType(i, Column_Type.ET_Type);
                    }
                    for (int j = 1; j < numCols; j++)
                    {
                        string datumString = string.Empty;
                        try
                        {

                            Object datum = listing.get_Datum(i, j);
                            string datumStringByDatum = listing.get_DatumAsString(i, j);
                            // Only Int32 column types are built-in columns. Any other column type
                            // is treated as a template field name through its ToString().
                            if (colTypes[j].GetType() == typeof(Int32))
                            {
                                //The Int32 case is reserved for LF built in column types and timezones
                                Column_Type colType = (LFSO91Lib.Column_Type)colTypes[j];
                                if (!IsDisallowedEntryColumnCombo(en, colType))
                                {
                                    datumString = StringTable.ColumnToStringByDatum(datum, datumStringByDatum, (Column_Type)colTypes[j]);
                                    if (colType == Column_Type.ET_Permissions && !recMngmt)
                                    {
                                        // Without the Records Management feature, permission text
                                        // keeps only its first 48 characters. Shorter text makes
                                        // Substring throw, and after the catch below the untrimmed
                                        // text is kept.
                                        datumString = datumString.Substring(0, 48);
                                    }
                                }
                            }
                            else
                            {
                                // Template fields
                                if (listing.get_ValueCountByTemplateField(i, colTypes[j].ToString()) > 1)
                                {
                                    // Multivalued field, or multiple fields with the same name.
                                    try
                                    {
                                        // More than one value for the field in this row triggers a
                                        // fetch of the whole entry, so all values can be joined.
                                        // If that fails, the single listing datum is formatted
                                        // instead.
                                        LFSO91Lib.ILFHasTemplate hasTemplateEntry = (LFSO91Lib.ILFHasTemplate)
                                            db.GetEntryByID((int)listing.get_DatumByColType(i, Column_Type.ET_EID));
                                        datumString = GetFieldDataFromEntryObject(hasTemplateEntry, colTypes[j].ToString());
                                    }
                                    catch (Exception)
                                    {
                                        // Created a new datum object because the get_DatumByTemplateField call somehow effects
                                        // the query object.
                                        datumString = getFieldDatumString(db, colTypes[j].ToString(), datum, datumStringByDatum);
                                    }
                                }
                                else
                                {
                                    // A single value is formatted from the listing datum by the
                                    // field's cached type.
                                    datumString = getFieldDatumString(db, colTypes[j].ToString(), datum, datumStringByDatum);
                                }
                            }
                        }
                        catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex.ToString()); }

                        // A failure while reading a cell is only logged. The cell keeps whatever
                        // was formatted before the failure, normally empty, and the row still gets
                        // every cell.
                        ret.result[i - start][j - 1] = datumString;
                    }
                }
            }
            // Disposal errors are swallowed, so the built result is returned even if cleanup
            // fails.
            if (listing != null) 
            {
                try 
                {
                    listing.Dispose();
                }
                catch (System.Exception) { }
            }
            return ret;
        }

        /// <summary>
        /// Get a recyclebin listing based on the standard columns.
        /// </summary>
        /// <param name="session">Session state.</param>
        /// <param name="_dbname">Database name.</param>
        /// <param name="sortColumnName">Column to be sorted. Use NULL to use your current sort setting.</param>
        /// <param name="sortIsAsc">True to sort ascending, false to sort descending.</param>
        /// <returns>listing.</returns>
        public static EntryListingDatum GetRecyclebinEntryListingToPrint(HttpSessionState session, string _dbname, string sortColumnName, bool sortIsAsc)
        {
            string[] columnNames = null;
            bool[] isNumeric = null;
            int start = 1;

            //Prepare the structure to hold data.
            LFSO91Lib.ILFRecycleBinListing listing;

            // The whole repository recycle bin is printed, always sorted by name ascending. Every
            // user column, including a name column, fills cells 0 onward in column order.
            ConnectionManager cm = ConnectionManager.GetConnectionManager(session);
            LFSO91Lib.LFDatabase db = cm.GetRepositoryByName(_dbname);

            // Get this thing
            List<Column> RBCols = new RecycleBinColumnListing().GetColumnListing(cm.GetUserSettings(db), WebAccessSession.GetSessionObject(session));

            // Set up column names and types 
            columnNames = new string[RBCols.Count];
            isNumeric = new bool[RBCols.Count];

            int cIndex = 1;
            foreach (Column curCol in RBCols)
            {
                columnNames[cIndex - 1] = StringTable.Localize(curCol.RecycleBinType);
                isNumeric[cIndex - 1] = (curCol.IsNumeric(db));
                cIndex++;
            }

            // Get result listing
            LFSO91Lib.ILFRecycleBin rb = db.GetRecycleBin(false);
            // The library listing is requested with 100 and RBC_Name ascending, regardless of what
            // the caller asked for.
            listing = (LFSO91Lib.ILFRecycleBinListing)rb.GetListing(100, Recycle_Bin_Column.RBC_Name, Sort_Direction.SD_ASCENDING);
            int listingRowCount = listing.RowCount;

            // All rows are taken from row 1, and an empty bin gives count_size 0 and no rows.
            int count_size = listingRowCount;
            int end = count_size + start - 1;
            if (end > listingRowCount)
            {
                end = listingRowCount;
                count_size = end - start + 1;
            }

            if (count_size < 0)
                count_size = 0;

            // Setup Resulting return data
            EntryListingDatum ret = new EntryListingDatum();
            ret.start = start;
            ret.count = count_size;
            ret.total = listingRowCount;
            ret.listingid = -100;
            ret.result = new string[count_size][];
            ret.columnNames = columnNames;
            ret.isNumeric = isNumeric;
            ret.parentid = 0;
            ret.fullpath = "";

            if (count_size > 0)
            {
                listing.PreloadData(start, count_size);
                int numCols = RBCols.Count;
                for (int index = start; index <= end; index++)
                {
                    // Each row's document type is passed to every cell conversion in that row.
                    Recycle_Bin_Type RBIType = (Recycle_Bin_Type)listing.get_DatumByColType(index, Recycle_Bin_Column.RBC_DocType);
                    ret.result[index - start] = new string[numCols];

                    // Fill the info requested by the user
                    for (int i = 0; i < RBCols.Count; i++)
                    {
                        object datum = listing.get_DatumByColType(index, RBCols[i].RecycleBinType);
                        String datumString = StringTable.ColumnToString(datum, RBCols[i].RecycleBinType, RBIType);

                        ret.result[index - start][i] = datumString;
                    }
                }
            }
            // Print listings carry no required columns or indices, only the user's display
            // columns.
            ret.requiredColumnIndices = null;
            ret.isRecyclebinItem = true;
            return ret;
        }

        /// <summary>
        /// Get a listing specified by a search handle. This call can be combined with GetSearchStatus.
        /// </summary>
        /// <param name="session">Session state</param>
        /// <param name="_dbname">Database name.</param>
        /// <param name="_searchhandle">Search handle of the cached object to get the column info of.</param>
        /// <param name="_sortcolumnName">Name of the column to perform the sorting on.</param>
        /// <param name="_sortIsAsc">True if sorting in ascending order, false if descending.</param>
        /// <param name="_listingid">The id to use for nextprev references.</param>
        /// <returns>listing.</returns>
        public static SearchListingDatum GetSearchListingToPrint(HttpSessionState session, string _dbname, string _searchhandle, string _sortcolumnName, bool _sortIsAsc, int _listingid)
        {
            // Prints every row of the cached search behind _searchhandle using the user's search
            // columns. The list is adjusted for hits, the name column and the searched fields
            // before the library listing is built.
            WebAccessSession WASession = WebAccessSession.GetSessionObject();
            ConnectionManager cm = ConnectionManager.GetConnectionManager(session);
            LFSO91Lib.LFDatabase db = cm.GetRepositoryByName(_dbname);
            LFSO91Lib.LFSearchResultListing sListing;
            Sort_Direction sortDir = (_sortIsAsc ? Sort_Direction.SD_ASCENDING : Sort_Direction.SD_DESCENDING);

            string[] columnNames = null;
            bool[] isNumeric = null;
            int start = 1;

            LFSO91Lib.LFSearch search = WASession.SearchCache.GetSearch(_searchhandle);
            SearchInfo info = WASession.SearchCache.GetSearchInfo(_searchhandle);
            // Whether the search has hits decides both the count and hit columns and the default
            // sort below.
            bool hasHits = search.TotalHits > 0;

            LFSO91Lib.LFSearchListingParams slParam = new LFSO91Lib.LFSearchListingParams();
            SearchColumnListing sColList = new SearchColumnListing();
            // UserSettings
            UserSettings.UserSettings userSettings = cm.GetUserSettings(search.Database);
            // Latest versions only are listed when the search setting is exactly "Yes".
            bool showLatestVersions = string.Equals(userSettings["[SEARCH]LatestVersionsSearch"], "Yes");

            List<Column> Columns = sColList.GetColumnListing(userSettings, WASession);

            // Ensure that we have a Hit count column and relevance column at this point.
            if (hasHits)
            {
                // With hits, ET_VAR_DocCount is kept at position 0 and ET_HitCount at position 1,
                // each inserted with width 50 when missing.
                if (Columns.Count < 1 || Columns[0].SystemType != Column_Type.ET_VAR_DocCount)
                    Columns.Insert(0, new Column(Column_Type.ET_VAR_DocCount, 50));

                if (!(Columns.Count >= 2 && Columns[1].SystemType == Column_Type.ET_HitCount))
                    Columns.Insert(1, new Column(Column_Type.ET_HitCount, 50));
            }
            else
            {
                // Without hits, any leading run of count or hit columns is removed, so the name
                // insertion below can go first.
                while (Columns.Count > 0 && (Columns[0].SystemType == Column_Type.ET_VAR_DocCount || Columns[0].SystemType == Column_Type.ET_HitCount))
                    Columns.RemoveAt(0);
            }

            // Ensure that we have the column used to sort the listing
            if (Columns.Count == 0 || Columns.Count > 0 &&
                Columns[0].SystemType != Column_Type.ET_Name)
            {
                // ET_Name is put first unless it already is. A user list [Size] with hits becomes
                // [DocCount, HitCount, Size], then [Name, DocCount, HitCount, Size].
                Columns.Insert(0, new Column(Column_Type.ET_Name, 50));
            }

            // Insert columns for fields
            foreach (string fieldName in info.SearchedFields)
            {
                // Each searched field is appended with width 50 unless a user-defined column
                // already has that exact name.
                bool exists = false;
                foreach (Column column in Columns)
                {
                    if (column.Type == ColType.UserDefined && column.FieldName == fieldName)
                    {
                        exists = true;
                        break;
                    }
                }
                if (!exists)
                    Columns.Add(new Column(fieldName, 50));
            }
            // Remove cols which aren't supported in this repository.
            Columns.RemoveAll(col => col.Type != ColType.System && WASession.RetrieveTemplateField(db, col.FieldName) == null);

            // Set up columns
            columnNames = new string[Columns.Count];
            // Both arrays are sized after columns with missing template fields were dropped, so
            // their positions match Columns.
            isNumeric = new bool[Columns.Count];
            {
                int curIndex = 1;
                bool foundDateCreatedCol = false;
                bool foundTypeCol = false;

                foreach (Column column in Columns)
                {
                    if (column.Type == ColType.System)
                    {
                        slParam.AddStandardColumn(column.SystemType);

                        // The name column's header comes from the localized ET_VolumeName text, as
                        // in the folder printout.
                        if (column.SystemType == LFSO91Lib.Column_Type.ET_Name)
                        {
                            columnNames[curIndex - 1] = StringTable.Localize(Column_Type.ET_VolumeName);
                        }
                        else
                        {
                            columnNames[curIndex - 1] = StringTable.Localize(column.SystemType);

                            // Workaround to make sure this col is not ignored ahead.
                            if (!foundDateCreatedCol)
                                foundDateCreatedCol = column.SystemType == Column_Type.ET_Type;
                            if (!foundTypeCol)
                                foundTypeCol = column.SystemType == Column_Type.ET_EType;
                        }
                    }
                    else
                    {
                        slParam.AddTemplateFieldColumn(column.FieldName);

                        columnNames[curIndex - 1] = column.FieldName;
                    }
                    isNumeric[curIndex - 1] = column.IsNumeric(db);
                    curIndex++;

                }
                //HACK: Ensure that search results are sorted by the hit column by default.
                if (hasHits)
                {
                    // With hits, results default to ET_VAR_DocCount descending. An explicit sort
                    // header below replaces this.
                    slParam.ClearSortColumns();
                    slParam.AddColumnTypeToSortBy(Column_Type.ET_VAR_DocCount, Sort_Direction.SD_DESCENDING);
                }

                if (!string.IsNullOrEmpty(_sortcolumnName))
                {
                    // The header "name", in any case, sorts by ET_Name. Otherwise every matching
                    // column clears and sets the sort, so the last match in Columns wins.
                    if (_sortcolumnName.Equals("name", StringComparison.OrdinalIgnoreCase))
                    {
                        slParam.ClearSortColumns();
                        slParam.AddColumnTypeToSortBy(Column_Type.ET_Name, sortDir);
                    }
                    else
                    {
                        foreach (Column column in Columns)
                        {
                            if (column.Type == ColType.System)
                            {
                                if (StringTable.Localize(column.SystemType).Equals(_sortcolumnName))
                                {
                                    slParam.ClearSortColumns();
                                    slParam.AddColumnTypeToSortBy(column.SystemType, sortDir);
                                }
                            }
                            else
                            {
                                if (column.FieldName.Equals(_sortcolumnName))
                                {
                                    slParam.ClearSortColumns();
                                    slParam.AddTemplateFieldToSortBy(_sortcolumnName, sortDir);
                                }
                            }
                        }
                    }
                }

                // Applied after the columns and sort are set, just before the listing is built.
                slParam.OmitOldVersions = showLatestVersions;

                // Get listing
                object[] extColTypes = (object[])(slParam.ColumnTypes);
                // numCols is taken before ET_Type and ET_EType are added, so those extras are used
                // only for the shortcut check and not printed.
                int numCols = extColTypes.Length;

                //HACK: We always want to have the entry type columns in the query.
                if (!foundDateCreatedCol)
                    slParam.AddStandardColumn(LFSO91Lib.Column_Type.ET_Type);
                if (!foundTypeCol)
                    slParam.AddStandardColumn(LFSO91Lib.Column_Type.ET_EType);


                // Every row of the cached search is requested, so the printout is not paged.
                sListing = search.GetSearchResultListing(slParam, 0);

                int sListingRowCount = sListing.RowCount;
                // Start is 1 and count_size equals the row count, so the clamp never lowers it. An
                // empty result gives count_size 0.
                int count_size = sListingRowCount;
                int end = count_size + start - 1;
                if (end > sListingRowCount)
                {
                    end = sListingRowCount;
                    count_size = end - start + 1;
                }

                if (count_size < 0)
                    count_size = 0;

                // Setup Resulting return data
                SearchListingDatum ret = new SearchListingDatum();
                ret.start = start;
                ret.count = count_size;
                ret.total = sListingRowCount;
                ret.listingid = -100;
                ret.result = new string[count_size][];
                ret.requiredColumnIndices = null;
                ret.columnNames = columnNames;
                ret.isNumeric = isNumeric;
                ret.searchhandle = _searchhandle;

                if (count_size > 0)
                {
                    sListing.PreloadData(start, count_size);

                    object[] ColumnTypes = (object[])(sListing.ColumnTypes);
                    // Same feature check as the folder printout, deciding whether permission text
                    // is shortened.
                    bool AVM = ((LFSO91Lib.ILFServer)db.Server).HasFeature("Records Management");

                    // Fill in information
                    for (int i = start; i <= end; i++)
                    {
                        ret.result[i - start] = new string[numCols];
                        // A shortcut's ET_Type value replaces its entry type for the
                        // disallowed-combination check.
                        Entry_Type en = (Entry_Type)sListing.get_DatumByColType(i, Column_Type.ET_EType);
                        if (en == Entry_Type.ET_SHORTCUT)
                        {
                            en = (Entry_Type)sListing.get_DatumByColType(i, Column_Type.ET_Type);
                        }
                        for (int j = 1; j < numCols; j++)
                        {
                            string datumString = string.Empty;
                            try
                            {

                                Object datum = sListing.get_Datum(i, j);
                                string datumStringByDatum = sListing.get_DatumAsString(i, j);
                                // Only Int32 column types are built-in columns. Anything else is
                                // handled as a template field by name.
                                if (ColumnTypes[j].GetType() == typeof(Int32))
                                {
                                    //The Int32 case is reserved for LF built in column types and timezones
                                    Column_Type colType = (LFSO91Lib.Column_Type)ColumnTypes[j];
                                    if (!IsDisallowedEntryColumnCombo(en, colType)) {
                                        datumString = StringTable.ColumnToStringByDatum(datum, datumStringByDatum, (Column_Type)ColumnTypes[j]);
                                        if (colType == LFSO91Lib.Column_Type.ET_Permissions && !AVM)
                                        {
                                            // Without the feature, permission text keeps its first
                                            // 48 characters, and shorter text stays untrimmed
                                            // after the exception is caught.
                                            datumString = datumString.Substring(0, 48);
                                        }
                                    }
                                }
                                else
                                {
                                    // Template fields
                                    if (sListing.get_ValueCountByTemplateField(i, ColumnTypes[j].ToString()) > 1)
                                    {
                                        // Multivalued field, or multiple fields with the same name.
                                        try
                                        {
                                            // Several values in this row trigger a fetch of the
                                            // whole entry so they can be joined with "; ". A
                                            // failure falls back to formatting the listing datum.
                                            LFSO91Lib.ILFHasTemplate hasTemplateEntry = (LFSO91Lib.ILFHasTemplate)
                                                        db.GetEntryByID((int)sListing.get_DatumByColType(i, Column_Type.ET_EID));
                                            datumString = GetFieldDataFromEntryObject(hasTemplateEntry, ColumnTypes[j].ToString());
                                        }
                                        catch (Exception)
                                        {
                                            // Created a new datum object because the get_DatumByTemplateField call somehow effects
                                            // the query object.
                                            datumString = getFieldDatumString(db, ColumnTypes[j].ToString(), datum, datumStringByDatum);
                                        }
                                    }
                                    else
                                    {
                                        datumString = getFieldDatumString(db, ColumnTypes[j].ToString(), datum, datumStringByDatum);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                System.Diagnostics.Debug.WriteLine(ex.ToString());
                            }

                            // Listing cell j is stored at j - 1, so the library's first column
                            // never reaches the printout.
                            ret.result[i - start][j - 1] = datumString;
                        }
                    }
                }

                // Disposal errors are ignored, so the completed result is still returned.
                if (sListing != null)
                {
                    try
                    {
                        sListing.Dispose();
                    }
                    catch (System.Exception) { }
                }

                return ret;
            }
        }
    }
}
