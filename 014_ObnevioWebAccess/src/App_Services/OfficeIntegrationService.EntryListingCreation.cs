/*
 * Turns repository entry listings into lists of OPEntryListing records for three sources: the
 * children of a folder given by id, the contents of a user area given by name, or one entry given
 * by id. Each method builds an EntryListingSettings with a fixed set of system columns plus
 * whichever caller column codes ColumnCodes maps. It then reads each listing row into a record.
 * Entry type, repository flags, checkout user and versioning are folded into one OPEntryFlags bit
 * set, and template, classification and extension values are copied across. Columns is filled in
 * the same order as the caller's codes array. CreateSingle also accepts "F_"-prefixed codes as
 * field names and formats them through the repository's custom formatter cache.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Obnevio.RepositoryAccess;
using SortDirection = Obnevio.RepositoryAccess.SortDirection;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.App_Services
{
    /// <summary>
    /// Web Service Interface for WebAccess Office Activity
    /// </summary>
    public partial class OfficeIntegrationService : System.Web.Services.WebService
    {
        public partial class OPEntryListing
        {
            /// <summary>
            /// Create a list of entries in the specified folder
            /// </summary>
            /// <param name="repo">The repository access information</param>
            /// <param name="entryId">Unique entry Id of the folder</param>
            /// <param name="columns">Array of requested column names</param>
            /// <returns>A list of entries with the specified columns</returns>
            public static List<OPEntryListing> Create(WARepository repo, int entryId, string[] columns)
            {
                FolderInfo folder = null;
                // The entry found by id goes through EntryHelper.GetRealEntry and is then cast to
                // FolderInfo. If the result is some other non-null type, the cast throws
                // InvalidCastException and nothing is returned.
                folder = (FolderInfo)EntryHelper.GetRealEntry(Entry.GetEntryInfo(entryId, repo.Session));

                List<OPEntryListing> listings = new List<OPEntryListing>();

                // These columns are read for every row, whatever the caller asked for. They are
                // the same base set used by CreateUserArea and CreateSingle.
                EntryListingSettings se = new EntryListingSettings();
                se.AddColumn(SystemColumn.ENTRY_ID);
                se.AddColumn(SystemColumn.PATH_NAME);
                se.AddColumn(SystemColumn.ENTRY_NAME);
                se.AddColumn(SystemColumn.ENTRY_FLAGS);
                se.AddColumn(SystemColumn.RESULTING_ENTRY_TYPE);
                se.AddColumn(SystemColumn.ENTRY_TEMPLATE_ID);
                se.AddColumn(SystemColumn.ENTRY_TEMPLATE_NAME);
                se.AddColumn(SystemColumn.TEMPLATE_COLOR);
                se.AddColumn(SystemColumn.CLASSIFICATION_LEVEL);
                se.AddColumn(SystemColumn.VOLUME_NAME);
                se.AddColumn(SystemColumn.VERS_FILE_NAME);
                se.AddColumn(SystemColumn.VERSIONED);
                se.AddColumn(SystemColumn.ENTRY_CHECKOUT_USER);

                // columns
                foreach (string code in columns)
                {
                    // Codes that ColumnCodes does not map are not added to the listing. They still
                    // keep their slot in the output, where they are filled with
                    // OPColumnValue.Default.
                    if (ColumnCodes.ContainsKey(code))
                    {
                        se.AddColumn(ColumnCodes[code]);
                    }
                }

                // Rows come back sorted by entry name in ascending order, with all item types and
                // shortcuts included. The returned list keeps that order.
                se.SortColumn = new ColumnSpecifier(SystemColumn.ENTRY_NAME);
                se.SortDirection = SortDirection.SORT_ASC;
                se.EntryFilter = EntryTypeFilter.LIST_ALL_ITEMS;
                se.IncludeShortcuts = true;

                // The using block disposes the listing when the loop ends. The folder itself is
                // disposed separately further down.
                using (FolderListing fl = folder.OpenFolderListing(se, 300))
                {
                    // Listing rows are 1-based, so i runs from 1 up to RowCount inclusive. A
                    // folder with no rows gives an empty list.
                    for (int i = 1; i <= fl.RowCount; i++)
                    {
                        OPEntryListing listing = new OPEntryListing();

                        // The direct (int) cast only works when the datum is a boxed int.
                        listing.Id = (int)fl.GetDatum(i, SystemColumn.ENTRY_ID);

                        string path = (string)fl.GetDatumAsString(i, SystemColumn.PATH_NAME);
                        listing.DisplayName = (string)fl.GetDatumAsString(i, SystemColumn.ENTRY_NAME);
                        // The root path "\\" already ends in a separator, so only the name is
                        // appended there. For example, "\\" with "Reports" gives "\\Reports",
                        // while "\\Finance" with "Reports" gives "\\Finance\\Reports".
                        listing.Path = path == "\\" ? path + listing.DisplayName : path + "\\" + listing.DisplayName;

                        EntryType entryType = (EntryType)fl.GetDatum(i, SystemColumn.ENTRY_TYPE);
                        EntryType resultEntryType = entryType;
                        // The repository flag bits are checked one by one and translated into the
                        // matching OPEntryFlags bits.
                        Entry_Flag flags = (Entry_Flag)fl.GetDatum(i, SystemColumn.ENTRY_FLAGS);
                        OPEntryFlags opFlags = OPEntryFlags.None;

                        // find entry flags
                        if ((flags & Entry_Flag.ENTRY_FLAG_EDOC) != 0) opFlags |= OPEntryFlags.IsElectDocument;
                        if ((flags & Entry_Flag.ENTRY_FLAG_RECFOLDER) != 0) opFlags |= OPEntryFlags.IsRecordFolder;

                        // shortcuts have type ENTRY_TYPE_SHORTCUT so we must check its target type
                        if (entryType == EntryType.ENTRY_TYPE_SHORTCUT)
                        {
                            // For a shortcut, the folder, series and document bits come from
                            // RESULTING_ENTRY_TYPE rather than from the shortcut's own type.
                            opFlags |= OPEntryFlags.IsShortcut;
                            resultEntryType = (EntryType)fl.GetDatum(i, SystemColumn.RESULTING_ENTRY_TYPE);

                            // A series counts as a folder as well as a record series. A shortcut
                            // to a series therefore ends up with IsShortcut, IsFolder and
                            // IsRecordSeries all set.
                            if (resultEntryType == EntryType.ENTRY_TYPE_FOLDER || resultEntryType == EntryType.ENTRY_TYPE_SERIES)
                            {
                                opFlags |= OPEntryFlags.IsFolder;
                            }
                            if (resultEntryType == EntryType.ENTRY_TYPE_SERIES)
                            {
                                opFlags |= OPEntryFlags.IsRecordSeries;
                            }
                            if (resultEntryType == EntryType.ENTRY_TYPE_DOCUMENT)
                            {
                                opFlags |= OPEntryFlags.IsDocument;
                            }
                        }
                        else
                        {
                            // For entries that are not shortcuts, the same type-to-flag mapping is
                            // applied to the entry's own type.
                            if (entryType == EntryType.ENTRY_TYPE_FOLDER || entryType == EntryType.ENTRY_TYPE_SERIES) opFlags |= OPEntryFlags.IsFolder;
                            if (entryType == EntryType.ENTRY_TYPE_SERIES) opFlags |= OPEntryFlags.IsRecordSeries;
                            if (entryType == EntryType.ENTRY_TYPE_DOCUMENT) opFlags |= OPEntryFlags.IsDocument;
                        }

                        string checkOutUser = (string)fl.GetDatumAsString(i, SystemColumn.ENTRY_CHECKOUT_USER);
                        // Any non-empty checkout user name sets IsCheckedOut. A null or empty
                        // value leaves both checkout bits clear.
                        if (!string.IsNullOrEmpty(checkOutUser))
                        {
                            opFlags |= OPEntryFlags.IsCheckedOut;

                            // Test to see if current user is the checker-outer
                            if (repo.SessionAdapter.UserIdentity.Equals(checkOutUser))
                            {
                                // IsCheckedOutByMe is only ever set together with IsCheckedOut,
                                // and only when the session's UserIdentity equals the checkout
                                // user string.
                                opFlags |= OPEntryFlags.IsCheckedOutByMe;
                            }
                        }

                        object dVer = fl.GetDatum(i, SystemColumn.VERSIONED);
                        // Only a boxed bool with the value true sets IsVersioned. A null value or
                        // any other type leaves the bit clear.
                        if (dVer != null && dVer is bool && (bool)dVer)
                        {
                            opFlags |= OPEntryFlags.IsVersioned;
                        }

                        // When the datum is not a boxed int, ClassificationLevel keeps its default
                        // value. TemplateId below follows the same rule.
                        object classLevel = fl.GetDatum(i, SystemColumn.CLASSIFICATION_LEVEL);
                        if (classLevel != null && classLevel is int)
                            listing.ClassificationLevel = (int)classLevel;

                        // Extension is filled from the VERS_FILE_NAME text exactly as the listing
                        // returns it.
                        listing.Extension = (string)fl.GetDatumAsString(i, SystemColumn.VERS_FILE_NAME);
                        listing.Template = (string)fl.GetDatumAsString(i, SystemColumn.ENTRY_TEMPLATE_NAME);

                        object templateId = fl.GetDatum(i, SystemColumn.ENTRY_TEMPLATE_ID);
                        if (templateId != null && templateId is int)
                            listing.TemplateId = (int)templateId;

                        object tempColor = fl.GetDatum(i, SystemColumn.TEMPLATE_COLOR);
                        // The template colour is stored in ABGR form as produced by
                        // LfColor.ToAbgr. A missing colour, or a value of another type, leaves
                        // TemplateColor unset.
                        if (tempColor != null && tempColor is LfColor)
                            listing.TemplateColor = ((LfColor)tempColor).ToAbgr();

                        // The result array has the same length and order as columns. For example,
                        // codes {known, unknown} give [mapped value, Default], so callers can
                        // match values to codes by index.
                        OPColumnValue[] requestedCols = new OPColumnValue[columns.Length];
                        for (int col = 0; col < columns.Length; col++)
                        {
                            string code = columns[col];
                            if (ColumnCodes.ContainsKey(code))
                            {
                                // RawValue and StringValue are read from the same mapped column,
                                // so both describe one datum.
                                requestedCols[col] = new OPColumnValue
                                {
                                    Code = code,
                                    RawValue = fl.GetDatum(i, ColumnCodes[code]),
                                    StringValue = fl.GetDatumAsString(i, ColumnCodes[code])
                                };
                            }
                            else
                            {
                                requestedCols[col] = OPColumnValue.Default;
                            }
                        }
                        listing.Columns = requestedCols;

                        // Flags is assigned once, after every bit for the row has been collected.
                        listing.Flags = opFlags;

                        listings.Add(listing);
                    }
                }

                // The folder is disposed after the using block has already closed its listing.
                folder.Dispose();

                return listings;
            }

	        /// <summary>
	        /// Uses the same row mapping as Create, but the rows come from a user area looked up by
	        /// name instead of a folder looked up by id.
	        /// </summary>
	        public static List<OPEntryListing> CreateUserArea(WARepository repo, string userAreaName, string[] columns)
	        {
		        UserAreaInfo folder;
		        try
		        {
			        // Any exception from UserArea.GetInfo is caught and an empty list is returned.
			        // A failed lookup and an empty area therefore produce the same result.
			        folder = UserArea.GetInfo(userAreaName, repo.Session);
		        }
		        catch
		        {
			        return new List<OPEntryListing>();
		        }

		        var listings = new List<OPEntryListing>();

		        // This is the same fixed column set as in Create, so the row-reading code below
		        // can rely on the same columns.
		        var se = new EntryListingSettings();
		        se.AddColumn(SystemColumn.ENTRY_ID);
		        se.AddColumn(SystemColumn.PATH_NAME);
		        se.AddColumn(SystemColumn.ENTRY_NAME);
		        se.AddColumn(SystemColumn.ENTRY_FLAGS);
		        se.AddColumn(SystemColumn.RESULTING_ENTRY_TYPE);
		        se.AddColumn(SystemColumn.ENTRY_TEMPLATE_ID);
		        se.AddColumn(SystemColumn.ENTRY_TEMPLATE_NAME);
		        se.AddColumn(SystemColumn.TEMPLATE_COLOR);
		        se.AddColumn(SystemColumn.CLASSIFICATION_LEVEL);
		        se.AddColumn(SystemColumn.VOLUME_NAME);
		        se.AddColumn(SystemColumn.VERS_FILE_NAME);
		        se.AddColumn(SystemColumn.VERSIONED);
		        se.AddColumn(SystemColumn.ENTRY_CHECKOUT_USER);

		        // columns
		        foreach (var code in columns)
		        {
			        // As in Create, unmapped codes are left out of the listing and later become
			        // OPColumnValue.Default.
			        if (ColumnCodes.ContainsKey(code))
			        {
				        se.AddColumn(ColumnCodes[code]);
			        }
		        }

		        // Rows are sorted by entry name, ascending, with shortcuts included, matching the
		        // folder listing.
		        se.SortColumn = new ColumnSpecifier(SystemColumn.ENTRY_NAME);
		        se.SortDirection = SortDirection.SORT_ASC;
		        se.EntryFilter = EntryTypeFilter.LIST_ALL_ITEMS;
		        se.IncludeShortcuts = true;

		        // The listing is obtained from the user area instead of a folder and is disposed
		        // by the using block.
		        using (UserAreaEntryListing fl = folder.GetEntryListing(se, 300))
		        {
			        // Rows are 1-based here as well. An area with no rows leaves the list empty.
			        for (int i = 1; i <= fl.RowCount; i++)
			        {
				        OPEntryListing listing = new OPEntryListing();

				        listing.Id = (int)fl.GetDatum(i, SystemColumn.ENTRY_ID);

				        string path = (string)fl.GetDatumAsString(i, SystemColumn.PATH_NAME);
				        listing.DisplayName = (string)fl.GetDatumAsString(i, SystemColumn.ENTRY_NAME);
				        // The same root-path rule applies: no extra separator is added after "\\".
				        listing.Path = path == "\\" ? path + listing.DisplayName : path + "\\" + listing.DisplayName;

				        var entryType = (EntryType)fl.GetDatum(i, SystemColumn.ENTRY_TYPE);
				        var resultEntryType = entryType;
				        var flags = (Entry_Flag)fl.GetDatum(i, SystemColumn.ENTRY_FLAGS);
				        var opFlags = OPEntryFlags.None;

				        // find entry flags
				        if ((flags & Entry_Flag.ENTRY_FLAG_EDOC) != 0) opFlags |= OPEntryFlags.IsElectDocument;
				        if ((flags & Entry_Flag.ENTRY_FLAG_RECFOLDER) != 0) opFlags |= OPEntryFlags.IsRecordFolder;

				        // shortcuts have type ENTRY_TYPE_SHORTCUT so we must check its target type
				        if (entryType == EntryType.ENTRY_TYPE_SHORTCUT)
				        {
					        // Shortcut entries take their folder, series and document bits from
					        // the target type read below.
					        opFlags |= OPEntryFlags.IsShortcut;
					        resultEntryType = (EntryType)fl.GetDatum(i, SystemColumn.RESULTING_ENTRY_TYPE);

					        if (resultEntryType == EntryType.ENTRY_TYPE_FOLDER || resultEntryType == EntryType.ENTRY_TYPE_SERIES)
					        {
						        opFlags |= OPEntryFlags.IsFolder;
					        }
					        if (resultEntryType == EntryType.ENTRY_TYPE_SERIES)
					        {
						        opFlags |= OPEntryFlags.IsRecordSeries;
					        }
					        if (resultEntryType == EntryType.ENTRY_TYPE_DOCUMENT)
					        {
						        opFlags |= OPEntryFlags.IsDocument;
					        }
				        }
				        else
				        {
					        // Non-shortcut entries are classified by their own type. A series
					        // again counts as both a folder and a record series.
					        if (entryType == EntryType.ENTRY_TYPE_FOLDER || entryType == EntryType.ENTRY_TYPE_SERIES) opFlags |= OPEntryFlags.IsFolder;
					        if (entryType == EntryType.ENTRY_TYPE_SERIES) opFlags |= OPEntryFlags.IsRecordSeries;
					        if (entryType == EntryType.ENTRY_TYPE_DOCUMENT) opFlags |= OPEntryFlags.IsDocument;
				        }

				        var checkOutUser = (string)fl.GetDatumAsString(i, SystemColumn.ENTRY_CHECKOUT_USER);
				        // The checkout bits follow the same rules as in Create: IsCheckedOut for
				        // any non-empty user, and IsCheckedOutByMe on top of it when the user
				        // matches the session identity.
				        if (!string.IsNullOrEmpty(checkOutUser))
				        {
					        opFlags |= OPEntryFlags.IsCheckedOut;

					        // Test to see if current user is the checker-outer
					        if (repo.SessionAdapter.UserIdentity.Equals(checkOutUser))
					        {
						        opFlags |= OPEntryFlags.IsCheckedOutByMe;
					        }
				        }

				        var dVer = fl.GetDatum(i, SystemColumn.VERSIONED);
				        // IsVersioned is set only for a boxed true value.
				        if (dVer != null && dVer is bool && (bool)dVer)
				        {
					        opFlags |= OPEntryFlags.IsVersioned;
				        }

				        var classLevel = fl.GetDatum(i, SystemColumn.CLASSIFICATION_LEVEL);
				        // Classification level, template id and template colour are each copied
				        // only when the datum has the expected runtime type.
				        if (classLevel != null && classLevel is int)
					        listing.ClassificationLevel = (int)classLevel;

				        listing.Extension = (string)fl.GetDatumAsString(i, SystemColumn.VERS_FILE_NAME);
				        listing.Template = (string)fl.GetDatumAsString(i, SystemColumn.ENTRY_TEMPLATE_NAME);

				        object templateId = fl.GetDatum(i, SystemColumn.ENTRY_TEMPLATE_ID);
				        if (templateId != null && templateId is int)
					        listing.TemplateId = (int)templateId;

				        object tempColor = fl.GetDatum(i, SystemColumn.TEMPLATE_COLOR);
				        if (tempColor != null && tempColor is LfColor)
					        listing.TemplateColor = ((LfColor)tempColor).ToAbgr();

				        // The output array stays parallel to columns by index, with Default in the
				        // slots for unmapped codes.
				        var requestedCols = new OPColumnValue[columns.Length];
				        for (int col = 0; col < columns.Length; col++)
				        {
					        var code = columns[col];
					        if (ColumnCodes.ContainsKey(code))
					        {
						        requestedCols[col] = new OPColumnValue
						        {
							        Code = code,
							        RawValue = fl.GetDatum(i, ColumnCodes[code]),
							        StringValue = fl.GetDatumAsString(i, ColumnCodes[code])
						        };
					        }
					        else
					        {
						        requestedCols[col] = OPColumnValue.Default;
					        }
				        }
				        listing.Columns = requestedCols;

				        listing.Flags = opFlags;

				        listings.Add(listing);
			        }
		        }

		        // The returned list holds one record per row, in the listing's sort order.
		        return listings;
	        }

            /// <summary>
            /// Create a list of a single requested entry
            /// </summary>
            /// <param name="repo">The WARepository containing the requested entry</param>
            /// <param name="entryId">ID of the requested entry</param>
            /// <param name="columns">Requested columns to appear in the listing</param>
            /// <returns>A list of exactly one entry</returns>
            public static List<OPEntryListing> CreateSingle(WARepository repo, int entryId, string[] columns)
            {
                // Starts from the same fixed columns as the two list methods. Unlike them, it also
                // accepts field codes.
                EntryListingSettings se = new EntryListingSettings();
                se.AddColumn(SystemColumn.ENTRY_ID);
                se.AddColumn(SystemColumn.PATH_NAME);
                se.AddColumn(SystemColumn.ENTRY_NAME);
                se.AddColumn(SystemColumn.ENTRY_FLAGS);
                se.AddColumn(SystemColumn.RESULTING_ENTRY_TYPE);
                se.AddColumn(SystemColumn.ENTRY_TEMPLATE_ID);
                se.AddColumn(SystemColumn.ENTRY_TEMPLATE_NAME);
                se.AddColumn(SystemColumn.TEMPLATE_COLOR);
                se.AddColumn(SystemColumn.CLASSIFICATION_LEVEL);
                se.AddColumn(SystemColumn.VOLUME_NAME);
                se.AddColumn(SystemColumn.VERS_FILE_NAME);
                se.AddColumn(SystemColumn.VERSIONED);
                se.AddColumn(SystemColumn.ENTRY_CHECKOUT_USER);

                // add the requested columns
                foreach (string c in columns)
                {
                    if (ColumnCodes.ContainsKey(c))
                    {
                        se.AddColumn(ColumnCodes[c]);
                    }
                    else if (c.StartsWith("F_"))
                    {
                        // Codes that ColumnCodes does not map but that start with "F_" are added
                        // as field columns named by the rest of the code, so "F_Amount" adds
                        // "Amount". ColumnCodes is checked first, so a mapped code that happens to
                        // start with "F_" uses its mapping instead. Codes that fit neither case
                        // are not added.
                        se.AddColumn(c.Substring(2));
                    }
                }

                var listing = new OPEntryListing();
                // A single-entry listing has just one row, so every read below uses row index 1.
                using(SingleEntryListing sel = new SingleEntryListing(entryId, se, repo.Session))
                {
                    // The direct (int) cast requires the entry id datum to be a boxed int.
                    listing.Id = (int)sel.GetDatum(1, SystemColumn.ENTRY_ID);

                    listing.DisplayName = (string)sel.GetDatumAsString(1, SystemColumn.ENTRY_NAME);
                    string path = (String)sel.GetDatumAsString(1, SystemColumn.PATH_NAME);
                    // The path is built the same way as in the list methods, with no extra
                    // separator after the root "\\".
                    listing.Path = path == "\\" ? path + listing.DisplayName : path + "\\" + listing.DisplayName;

                    EntryType entryType = (EntryType)sel.GetDatum(1, SystemColumn.ENTRY_TYPE);
                    EntryType resultEntryType = entryType;
                    Entry_Flag flags = (Entry_Flag)sel.GetDatum(1, SystemColumn.ENTRY_FLAGS);
                    OPEntryFlags opFlags = OPEntryFlags.None;

                    if ((flags & Entry_Flag.ENTRY_FLAG_EDOC) != 0) opFlags |= OPEntryFlags.IsElectDocument;
                    if ((flags & Entry_Flag.ENTRY_FLAG_RECFOLDER) != 0) opFlags |= OPEntryFlags.IsRecordFolder;

                    // The shortcut and non-shortcut branches classify the entry exactly as Create
                    // does for each of its rows.
                    if (entryType == EntryType.ENTRY_TYPE_SHORTCUT)
                    {
                        opFlags |= OPEntryFlags.IsShortcut;
                        resultEntryType = (EntryType)sel.GetDatum(1, SystemColumn.RESULTING_ENTRY_TYPE);

                        if (resultEntryType == EntryType.ENTRY_TYPE_FOLDER || resultEntryType == EntryType.ENTRY_TYPE_SERIES)
                        {
                            opFlags |= OPEntryFlags.IsFolder;
                        }
                        if (resultEntryType == EntryType.ENTRY_TYPE_SERIES)
                        {
                            opFlags |= OPEntryFlags.IsRecordSeries;
                        }
                        if (resultEntryType == EntryType.ENTRY_TYPE_DOCUMENT)
                        {
                            opFlags |= OPEntryFlags.IsDocument;
                        }
                    }
                    else
                    {
                        if (entryType == EntryType.ENTRY_TYPE_FOLDER || entryType == EntryType.ENTRY_TYPE_SERIES) opFlags |= OPEntryFlags.IsFolder;
                        if (entryType == EntryType.ENTRY_TYPE_SERIES) opFlags |= OPEntryFlags.IsRecordSeries;
                        if (entryType == EntryType.ENTRY_TYPE_DOCUMENT) opFlags |= OPEntryFlags.IsDocument;
                    }

                    string checkOutUser = (string)sel.GetDatumAsString(1, SystemColumn.ENTRY_CHECKOUT_USER);
                    // An empty or null checkout user leaves both checkout bits clear.
                    if (!string.IsNullOrEmpty(checkOutUser))
                    {
                        opFlags |= OPEntryFlags.IsCheckedOut;

                        // Test to see if current user is the checked-out user
                        if (repo.SessionAdapter.UserIdentity.Equals(checkOutUser))
                        {
                            opFlags |= OPEntryFlags.IsCheckedOutByMe;
                        }
                    }

                    object dVer = sel.GetDatum(1, SystemColumn.VERSIONED);
                    // IsVersioned is set only when the datum is a boxed bool that is true.
                    if (dVer != null && dVer is bool && (bool)dVer)
                    {
                        opFlags |= OPEntryFlags.IsVersioned;
                    }

                    object classLevel = sel.GetDatum(1, SystemColumn.CLASSIFICATION_LEVEL);
                    if (classLevel != null && classLevel is int)
                        listing.ClassificationLevel = (int)classLevel;

                    listing.Extension = (string)sel.GetDatumAsString(1, SystemColumn.VERS_FILE_NAME);
                    // Of the three methods, only this one fills VolumeName.
                    listing.VolumeName = (string)sel.GetDatumAsString(1, SystemColumn.VOLUME_NAME);
                    listing.Template = (string)sel.GetDatumAsString(1, SystemColumn.ENTRY_TEMPLATE_NAME);

                    object templateId = sel.GetDatum(1, SystemColumn.ENTRY_TEMPLATE_ID);
                    if (templateId != null && templateId is int)
                        listing.TemplateId = (int)templateId;

                    object tempColor = sel.GetDatum(1, SystemColumn.TEMPLATE_COLOR);
                    if (tempColor != null && tempColor is LfColor)
                        listing.TemplateColor = ((LfColor)tempColor).ToAbgr();

                    // The result array is parallel to columns. Each index holds the mapped column,
                    // the field value, or Default.
                    OPColumnValue[] requestedCols = new OPColumnValue[columns.Length];
                    for (int col = 0; col < columns.Length; col++)
                    {
                        string code = columns[col];
                        if (ColumnCodes.ContainsKey(code))
                        {
                            requestedCols[col] = new OPColumnValue
                            {
                                Code = code,
                                RawValue = sel.GetDatum(1, ColumnCodes[code]),
                                StringValue = sel.GetDatumAsString(1, ColumnCodes[code])
                            };
                        }
                        else if (code.StartsWith("F_"))
                        {
                            // Strips the two-character "F_" prefix to get the same field name that
                            // was added to the settings above.
                            string fieldName = code.Substring(2);
                            requestedCols[col] = new OPColumnValue
                            {
                                Code = code,
                                RawValue = sel.GetDatum(1, fieldName),
                                StringValue = sel.GetDatumAsString(1, fieldName)
                            };

                            // When the cache has a formatter for the field, the formatted raw
                            // value replaces the listing's own string. When the cache returns
                            // null, the string read from the listing is kept.
                            CustomFieldFormatter formatter = repo.CustomFormatCache.GetCustomFieldFormatter(fieldName);
                            if (formatter != null)
                            {
                                requestedCols[col].StringValue = formatter.FormatValue(requestedCols[col].RawValue);
                            }
                        }
                        else
                        {
                            // Codes that are neither mapped nor "F_"-prefixed keep their slot with
                            // OPColumnValue.Default.
                            requestedCols[col] = OPColumnValue.Default;
                        }
                    }
                    listing.Columns = requestedCols;

                    listing.Flags = opFlags;
                }

                // The single record is wrapped in a list so callers get the same return type as
                // from Create and CreateUserArea.
                return new List<OPEntryListing> { listing };
            }
        }
    }
}
