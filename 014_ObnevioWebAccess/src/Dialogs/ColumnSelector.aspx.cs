/*
 * Builds the data for a column-picker dialog and hands it to the master page. OnLoad first reads
 * the listing kind and flags from the query string. GetColumnList then groups the columns that can
 * be chosen for that listing: system columns, records management columns, template fields, or
 * access-right categories. FillSelectedColumns loads the saved layout and the default layout, and
 * options for list export are added last. Field definitions are fetched at most once per page
 * instance and kept in m_allFields, which GetFieldList and GetDisplayName share.
 */
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using WebAccessServices.HttpHandlers;
using Contracts.WebAccess;

namespace Obnevio.WebAccess.Dialogs
{
    public partial class ColumnSelector : AngularDialog
    {
        /// <summary>	
        /// A category that a column belongs to. 
        /// Used to organize the available columns such that the most commonly used columns are in a separate category.	
        /// </summary>
        private sealed class Group
        {
            /// <summary>
            /// Raw name that saved column data refers to. For template groups this is the template
            /// name, while displayName holds the shown text.
            /// </summary>
            public string Name { get; set; }
            public string displayName { get; set; }
            public Column[] fields { get; set; }
        }
        /// <summary>
        /// Information about the currently selected columns.
        /// </summary>
        private sealed class DialogData
        {
            public string systemColumnGroupName;
            public int reportOption;
            public bool includeSubfolders;
            public bool showIncludeSubfolders;
            /// <summary>
            /// Starts as an empty array so Recycle and EffectiveRights listings, which never call
            /// GetFieldList, still carry an empty field list rather than null.
            /// </summary>
            public Column[] allFields = { };
            public List<Group> groups = new List<Group>();
            public List<Column> selectedFields = new List<Column>();
            /// <summary>
            /// Both lists start empty and stay empty when no layout is found, as in the
            /// EffectiveRights listing.
            /// </summary>
            public List<Column> defaultSelectedFields = new List<Column>();
        }
        /// <summary>
        /// Code, Width and FieldId are inherited from SelectedColumn. Name is the raw name that
        /// saved layouts use, and displayName is the shown text.
        /// </summary>
        private sealed class Column : SelectedColumn
        {
            public string Name { get; set; }
            public string displayName { get; set; }
            public bool IsAggregatable { get; set; }
        }
        /// <summary>
        /// Each value is chosen by the lower-cased "view" query value in OnLoad.
        /// </summary>
        public enum Listing
        {
            Browse = 0,
            Recycle = 1,
            Search = 2,
            Starred = 3,
            CheckedOut= 4,
            Recent= 5,
            Records = 6,
            EffectiveRights = 7,
        }
        /// <summary>
        /// An unrecognised "view" value leaves this at its default of 0, which is Browse.
        /// </summary>
        private Listing m_mode;
        /// <summary>
        /// Only changed when view is "records". It picks the saved layout name in
        /// FillSelectedColumns.
        /// </summary>
        private Listings.RecordsSubview m_recordsSubview = Listings.RecordsSubview.Empty;
        /// <summary>
        /// Changes the title key, makes the default columns equal the current ones, and turns on
        /// the report and subfolder options.
        /// </summary>
        private bool m_forListExport;
        /// <summary>
        /// whether to not show include subfolders check box, true if export selected items in list
        /// export in a folder, or if it's an additional listing resource
        /// </summary>
        private bool m_hideIncludeSubfolders;
        /// <summary>
        /// Null until GetAllFields first runs, then reused for the rest of the request.
        /// </summary>
        private List<FieldDefinition> m_allFields;
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // The base load runs before the query string is read. GetColumnList must follow
                // the mode parsing, because it branches on m_mode.
                base.OnLoad(e);
                // If "view" is absent, ToLower is called on null and throws. The catch below logs
                // the exception and rethrows it.
                string mode = Request.QueryString["view"].ToLower();
                if (mode == "browse")
                    m_mode = Listing.Browse;
                else if (mode == "search")
                    m_mode = Listing.Search;
                else if (mode == "recycle")
                    m_mode = Listing.Recycle;
                else if (mode == "starred")
                    m_mode = Listing.Starred;
                else if (mode == "checkedout")
                    m_mode = Listing.CheckedOut;
                else if (mode == "recent")
                    m_mode = Listing.Recent;
                else if (mode == "records") 
                {
                    m_mode = Listing.Records;
                    // Only the records listing has subviews. The parsed value is turned back into
                    // a layout name in FillSelectedColumns.
                    m_recordsSubview = Listings.ParseRecordsSubview(Request.QueryString["subview"]);
                }
                else if (mode == "effectiverights")
                    m_mode = Listing.EffectiveRights;
                // An absent or unreadable value counts as false here and on the next line.
                m_forListExport = StringUtil.GetBooleanValue(Request.QueryString["forExport"], false);
                m_hideIncludeSubfolders = StringUtil.GetBooleanValue(Request.QueryString["hic"], false);
                GetColumnList();

                // An explicit "tk" title key wins. Otherwise the title depends on whether the
                // dialog is for list export.
                string titleKey = Request.QueryString["tk"];
                if (String.IsNullOrEmpty(titleKey))
                    Master.TitleKey = m_forListExport ? "CMD_METADATA_REPORT" : "COLUMN_PICKER_TITLE";
                else
                    Master.TitleKey = titleKey;
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                // A bare throw keeps the original stack trace after logging.
                throw;
            }
        }
        /// <summary>
        /// The name of the repository.
        /// </summary>
        protected string RepositoryName
        {
            // Request's indexer also searches form fields, cookies and server variables, not only
            // the query string.
            get { return Request["r"]; }
        }
        private List<FieldDefinition> GetAllFields(WARepository repo)
        {
            // A null check rather than a flag, so a null result from the helper would be fetched
            // again on the next call.
            if (m_allFields == null)
                m_allFields = MetadataService.GetAllFieldsHelper(repo);
            return m_allFields;
        }
        /// <summary>
        /// For each column group type (group of templates, system fields, records management fields etc), 
        /// create a group and its fields, and organize the resulting columns into a single data structure.
        /// Then serialize it to JSON.
        /// </summary>
        private void GetColumnList()
        {
            var repo = ConnectionManager.GetRepositoryHelper(Session, RepositoryName);
            var dialogData = new DialogData();
            // Every listing except Recycle and EffectiveRights gets, in this order, the system
            // group, the records management group if the repository has it, and then one group per
            // template.
            if (m_mode == Listing.Browse || m_mode == Listing.Search || m_mode == Listing.Starred || m_mode == Listing.CheckedOut || m_mode == Listing.Recent || m_mode == Listing.Records)
            {
                dialogData.groups.Add(new Group()
                {
                    Name = StringTable.GetString("SYSTEM_COLUMN_GROUP_NAME"),
                    displayName = StringTable.GetString("SYSTEM_COLUMN_GROUP_NAME"),
                    fields = GetAvailableFolderListingColumns(repo)
                });

                // Folder listing columns always leave out the records management codes. Without
                // RM, those columns therefore appear in no group.
                if (repo.HasRM)
                {
                    dialogData.groups.Add(new Group()
                    {
                        Name = StringTable.GetString("RECORDS_MANAGEMENT_COLUMN_GROUP_NAME"),
                        displayName = StringTable.GetString("RECORDS_MANAGEMENT_COLUMN_GROUP_NAME"),
                        fields = GetAvailableRecordsManagementColumns()
                    });
                }
                GetFieldList(repo, dialogData);
            }
            else if (m_mode == Listing.Recycle)
            {
                dialogData.groups.Add(new Group()
                {
                    Name = StringTable.GetString("SYSTEM_COLUMN_GROUP_NAME"),
                    displayName = StringTable.GetString("SYSTEM_COLUMN_GROUP_NAME"),
                    fields = GetAvailableRecycleListingColumns()
                });
            }
            else if (m_mode == Listing.EffectiveRights)
            {
                // One group per category enum value, in enum order.
                foreach (AccessRightsHelpers.AccessRightCategory category in Enum.GetValues(typeof(AccessRightsHelpers.AccessRightCategory)))
                {
                    var group = new Group()
                    {
                        Name = AccessRightsHelpers.GetEntryAccessRightCategoryDisplayName(category),
                        displayName = AccessRightsHelpers.GetEntryAccessRightCategoryDisplayName(category),
                        fields = GetEffectiveRightsColumns(repo.Server, category)
                    };
                    // Categories with no valid rights for this server are left out rather than
                    // shown empty.
                    if (group.fields.Count() > 0)
                        dialogData.groups.Add(group);
                }
            }
            // Runs after the groups are built but does not depend on them. The selected columns
            // come from saved layouts instead.
            FillSelectedColumns(repo, dialogData);
            // Sent along so the client can tell which group holds the system columns.
            dialogData.systemColumnGroupName = StringTable.GetString("SYSTEM_COLUMN_GROUP_NAME");

            if (m_forListExport)
            {
                var userSettings = repo.SettingsCache.GetUserSettings(repo, true);
                Common.Export.GenerateReportListingType listingType = userSettings.ReportListingType;
                // The dialog never starts on LinksOnly; that setting is shown as LinksAndPreview
                // instead.
                if (listingType == Common.Export.GenerateReportListingType.LinksOnly)
                    listingType = Common.Export.GenerateReportListingType.LinksAndPreview;

                dialogData.reportOption = (int)listingType;

                // When the caller hides the checkbox, subfolders are always included.
                if (m_hideIncludeSubfolders)
                {
                    dialogData.includeSubfolders = true;
                    dialogData.showIncludeSubfolders = false;
                }
                else
                {
                    // Any stored value other than "0" turns subfolders on.
                    dialogData.includeSubfolders = userSettings["[Options]ListExportIncludeSubfolders"] != "0";
                    // These listings are not folder-based, so the subfolder option is hidden even
                    // for export.
                    if (m_mode == Listing.Recycle || m_mode == Listing.CheckedOut || m_mode == Listing.Recent || m_mode == Listing.EffectiveRights)
                        dialogData.showIncludeSubfolders = false;
                    else
                        dialogData.showIncludeSubfolders = true;
                }
            }

            this.Master.DialogData = dialogData;
        }
        /// <summary>
        /// The Integration category draws on integration rights, and every other category on entry
        /// rights. In both cases the column code is the right's abbreviation and the name is its
        /// display name.
        /// </summary>
        private Column[] GetEffectiveRightsColumns(Server server, AccessRightsHelpers.AccessRightCategory category)
        {
            return category == AccessRightsHelpers.AccessRightCategory.Integration ?
                (from ar in AccessRightsHelpers.GetValidIntegrationAccessRights(server, category)
                select new Column
                {
                    Name = AccessRightsHelpers.GetIntegrationAccessRightDisplayName(ar),
                    displayName = AccessRightsHelpers.GetIntegrationAccessRightDisplayName(ar),
                    Code = AccessRightsHelpers.GetIntegrationAccessRightAbbreviation(ar)
                }).ToArray() :
                (from ar in AccessRightsHelpers.GetValidEntryAccessRights(server, category)
                select new Column
                {
                    Name = AccessRightsHelpers.GetEntryAccessRightDisplayName(ar),
                    displayName = AccessRightsHelpers.GetEntryAccessRightDisplayName(ar),
                    Code = AccessRightsHelpers.GetEntryAccessRightAbbreviation(ar)
                }).ToArray();
        }
        /// <summary>
        /// Builds the records management group: each ColumnDefs code whose type is in this list
        /// becomes a column, sorted by localized name.
        /// </summary>
        private Column[] GetAvailableRecordsManagementColumns()
        {
            List<SystemColumn> rmColumns = new List<SystemColumn>();
            rmColumns.Add(SystemColumn.RecordSeries);
            rmColumns.Add(SystemColumn.IsVital);
            rmColumns.Add(SystemColumn.Retention);
            rmColumns.Add(SystemColumn.HasSecuritySettings);
            rmColumns.Add(SystemColumn.IsUnderVersionControl);
            rmColumns.Add(SystemColumn.IsFrozen);
            rmColumns.Add(SystemColumn.HasRelationships);
            rmColumns.Add(SystemColumn.HasAudit);
            rmColumns.Add(SystemColumn.Volume);
            rmColumns.Add(SystemColumn.Location);
            rmColumns.Add(SystemColumn.DispositionCloseTime);
            rmColumns.Add(SystemColumn.CloseDocCount);
            rmColumns.Add(SystemColumn.CloseFldCount);
            rmColumns.Add(SystemColumn.ClosedBy);
            return ColumnDefs.Codes.Where(col => rmColumns.Contains(col.ColType)).Select((ColumnCode col) =>
            {
                return new Column() { Code = col.Code, Name = StringTable.Localize(col.ColType), displayName = StringTable.Localize(col.ColType), IsAggregatable = Aggregate.IsAggregatable(col.ColType) };
            }).OrderBy(col => col.Name).ToArray();
        }
        /// <summary>
        /// The system columns a folder listing may show: one per code of ColumnDefs (the first type
        /// of a shared code, as it decodes), less the records management columns, which have a group
        /// of their own.
        /// </summary>
        private Column[] GetAvailableFolderListingColumns(WARepository repo)
        {
            // The RM columns are built again here only to collect their codes for exclusion.
            var rmCodes = GetAvailableRecordsManagementColumns().Select(col => col.Code).ToList();
            // GroupBy keeps one entry per code. If two types share a code, only the first listed
            // type supplies the name and aggregate flag.
            return ColumnDefs.Codes.GroupBy(col => col.Code).Select(codes => codes.First())
                .Where(col => !rmCodes.Contains(col.Code))
                .Select(col => new Column() { Code = col.Code, Name = StringTable.Localize(col.ColType), displayName = StringTable.Localize(col.ColType), IsAggregatable = Aggregate.IsAggregatable(col.ColType) })
                .OrderBy(col => col.Name).ToArray();
        }
        /// <summary>
        /// Recycle bin columns come from RBCodes. IsAggregatable is not set, so it stays false.
        /// </summary>
        private Column[] GetAvailableRecycleListingColumns()
        {
            return ColumnDefs.RBCodes.Select((RBColumnCode col) =>
            {
                return new Column() { Code = col.Code, Name = StringTable.Localize(col.ColType), displayName = StringTable.Localize(col.ColType) };
            }).OrderBy(col => col.Name).ToArray();
        }
        /// <summary>
        /// Fills in the selected columns, 
        /// including getting each column's width, and marking it as disabled if it's unavailable
        /// </summary>
        /// <param name="repo"></param>
        /// <param name="dialogData"></param>
        private void FillSelectedColumns(WARepository repo, DialogData dialogData)
        {
            // Both lists stay null when neither a folder nor a listing name applies, as for
            // EffectiveRights, so DialogData keeps its empty lists.
            List<NewXmlColumnInstance> selectedColumns = null;
            List<NewXmlColumnInstance> defaultSelectedColumns = null;

            // The column layout for the current folder may be different
            // from the column layout for all other folders, so don't get the cached value
            string listingName = "";
            FolderInfo folderInfo = null;
            if (m_mode == Listing.Browse)
            {
                // When layouts are stored per folder, the folder's own layout is loaded. Otherwise
                // the shared "allfolders" layout is used.
                if (repo.SettingsCache.GetUserSettings(repo, true).ColumnsDifferentForEachFolder)
                {
                    int folderId;

                    // A missing or non-numeric folderId falls back to folder 1.
                    if (!int.TryParse(Request["folderId"], out folderId))
                        folderId = 1;

                    folderInfo = Folder.GetFolderInfo(folderId, repo.Session);
                }
                else
                    listingName = "allfolders";
            }
            else if (m_mode == Listing.Search)
                listingName = "search";
            else if (m_mode == Listing.Recycle)
                listingName = "recyclebin";
            else if (m_mode == Listing.Starred)
                listingName = "starred";
            else if (m_mode == Listing.CheckedOut)
                listingName = "docsinuse";
            else if (m_mode == Listing.Recent)
                listingName = "recent";
            else if (m_mode == Listing.Records)
                listingName = Listings.GetRecordsSubviewName(m_recordsSubview);
            
            if (folderInfo != null)
            {
                selectedColumns = repo.NewColumnDisplayManager.GetColumns(folderInfo);
                // Per-folder layouts fall back to the default definition for the empty listing
                // name.
                defaultSelectedColumns = NewColumnDisplayManager.GetDefaultLayoutDefinition("");
            }
            else if (!String.IsNullOrEmpty(listingName))
            {
                selectedColumns = repo.NewColumnDisplayManager.GetColumns(listingName);
                defaultSelectedColumns = NewColumnDisplayManager.GetDefaultLayoutDefinition(listingName);
            }

            if (selectedColumns != null)
            {
                // With Elastic Search enabled, CurrentLocationPath is dropped from the current
                // selection only. The default layout still keeps it.
                if (repo.ElasticSearchEnabled)
                {
                    selectedColumns = selectedColumns
                        .Where((NewXmlColumnInstance col) => NewColumnDisplayManager.GetSystemType(col) != SystemColumn.CurrentLocationPath).ToList();
                }

                // Each saved column keeps its order and width. Name is the raw code or field name,
                // and displayName is the localized text.
                dialogData.selectedFields = selectedColumns.Select((col) =>
                {
                    var selected = new Column()
                    {
                        Code = NewColumnDisplayManager.GetColEncoding(col),
                        Width = col.m_nWidth,
                        Name = GetDisplayName(repo, col, false),
                        displayName = GetDisplayName(repo, col, true),
                        IsAggregatable = IsAggregatable(repo, col),
                    };
                    return selected;
                }).ToList();
            }

            if (m_forListExport)
            {
                // For export, "reset to defaults" returns the current selection. Both properties
                // point to the same list.
                dialogData.defaultSelectedFields = dialogData.selectedFields;
            }
            else
            {
                if (defaultSelectedColumns != null)
                {
                    dialogData.defaultSelectedFields = defaultSelectedColumns.Select((col) =>
                    {
                        var selected = new Column()
                        {
                            Code = NewColumnDisplayManager.GetColEncoding(col),
                            Width = col.m_nWidth,
                            Name = GetDisplayName(repo, col, false),
                            displayName = GetDisplayName(repo, col, true),
                            IsAggregatable = IsAggregatable(repo, col),
                        };
                        return selected;
                    }).ToList();
                }
            }
        }
        /// <summary>
        /// Gets the field groups and fields, and saves any information necessary
        /// to serialize the result as JSON later
        /// </summary>
        /// <param name="repo"></param>
        /// <param name="dialogData"></param>
        private void GetFieldList(WARepository repo, DialogData dialogData)
        {
            // The cache is checked before reading fields, so the lists below reflect a current
            // cache.
            repo.RepositoryCacheManager.CheckCacheExpiration(repo, true);

            List<FieldDefinition> fields = GetAllFields(repo);
            // Only fields whose containingTemplateCount is zero or less are kept, sorted by raw
            // name. Each field's code is its encoded name.
            dialogData.allFields = fields
                .Where(field => (field.containingTemplateCount <= 0)) //Remove double dedication template fields
                .Select((FieldDefinition field) =>
                {
                    return new Column()
                    {
                        Name = field.name,
                        Code = NewColumnDisplayManager.EncodeFieldName(field.name), 
                        FieldId = field.id,
                        IsAggregatable = Aggregate.IsAggregatable((FieldType)field.type),
                        displayName = field.displayName
                    };
                }).OrderBy((col) => col.Name).ToArray();

            Dictionary<int, FieldDefinition> fieldDictionary = new Dictionary<int, FieldDefinition>();
            foreach(FieldDefinition field in fields)
            {
                // Add throws if two definitions share an id, which would fail the whole page load.
                fieldDictionary.Add(field.id, field);
            }

            // Templates are added in the order the helper returns them. Their fields are not
            // sorted.
            List<WATemplateInfo> templateInfos = MetadataService.GetTemplatesHelper(WASession, RepositoryName).ToList();
            dialogData.groups.AddRange(templateInfos.Select((template) =>
            {
                return new Group()
                {
                    Name = template.name, //Here we explicitly use the template name instead of the displayName, because the column data that comes back will refer to templates by their name
                    displayName = template.displayName,
                    fields = repo.FieldCache.RetrieveTemplate(repo, template.id).Fields
                    .Select(f =>
                    {
                        // A template field's shown name comes from the full field list by id. If
                        // the id is missing there, the raw field name is used.
                        return new Column() { Code = NewColumnDisplayManager.EncodeFieldName(f.Name), Name = f.Name, FieldId = f.Id, IsAggregatable = Aggregate.IsAggregatable(f.FieldType), displayName = (fieldDictionary.ContainsKey(f.Id) ? fieldDictionary[f.Id].displayName : f.Name) };
                    })
                    .ToArray()
                };
            }));
        }

        /// <summary>
        /// Gets the name for the column as shown in the column selector.
        /// </summary>
        /// <param name="col"></param>
        /// <param name="displayName"></param>
        /// <returns></returns>
        private string GetDisplayName(WARepository repo, NewXmlColumnInstance col, bool displayName)
        {
            // System and recycle bin codes are decoded to an enum and localized, the same whatever
            // displayName is. A code that fails to decode falls through to "<UNKNOWN>".
            if (col.m_nColumnType == NewXmlColumnType.RecycleBin)
            {
                RecycleBinColumn item;
                if (ColumnHelper.Decode(col.m_strColCode, out item))
                {
                    return StringTable.Localize(item);
                }
            }
            else if (col.m_nColumnType == NewXmlColumnType.System)
            {
                SystemColumn item;
                if (ColumnHelper.Decode(col.m_strColCode, out item))
                {
                    return StringTable.Localize(item);
                }
            }
            else if (col.m_nColumnType == NewXmlColumnType.Field)
            {
                string displayColName = null;

                // This is very inefficient; better to ask the server to get one field instead of fetching all fields again (we just need a name field mapping)
                if (displayName)
                {
                    // Scans every field definition for a name match. The last match wins, and no
                    // match returns null rather than "<UNKNOWN>"; e.g. code "Amount" with no field
                    // named "Amount" gives null.
                    foreach (FieldDefinition field in GetAllFields(repo))
                    {
                        if (field.name == col.m_strColCode)
                        {
                            displayColName = field.displayName;
                        }
                    }
                }
                else
                {
                    // When the raw name is wanted, the stored code is the field name itself.
                    displayColName = col.m_strColCode;
                }
                return displayColName;
            }
            return "<UNKNOWN>";
        }

        /// <summary>
        /// Returns whether or not the given column is a column that can be aggregated together to
        /// create a summary for groups of entries.
        /// </summary>
        /// <param name="col"></param>
        /// <returns></returns>
        private bool IsAggregatable(WARepository repo, NewXmlColumnInstance col)
        {
            // Chooses the aggregate rule by column kind. An undecodable code, an unknown field or
            // any other kind gives false.
            if (col.m_nColumnType == NewXmlColumnType.System)
            {
                SystemColumn item;
                if (ColumnHelper.Decode(col.m_strColCode, out item))
                {
                    return Aggregate.IsAggregatable(item);
                }
            }
            else if (col.m_nColumnType == NewXmlColumnType.RecycleBin)
            {
                RecycleBinColumn item;
                if (ColumnHelper.Decode(col.m_strColCode, out item))
                {
                    return Aggregate.IsAggregatable(item);
                }
            }
            else if (col.m_nColumnType == NewXmlColumnType.Field)
            {
                // Field columns are looked up by name in the field cache. A null result means the
                // field is unknown here.
                FieldInfo item = repo.FieldCache.RetrieveTemplateField(repo, col.m_strColCode);
                if (item != null)
                {
                    return Aggregate.IsAggregatable(item.FieldType);
                }
            }
            return false;
        }

        public AngularMasterDialog Master
        {
            get
            {
                // Throws InvalidCastException if the page's master is not an AngularMasterDialog.
                return (AngularMasterDialog)base.Master;
            }
        }
    }
}
