/*
 * Shows a paged audit report in a grid and exports the whole report as a zip of tab-separated text
 * files. Page_Load classifies the request as first load, refresh postback, download postback or
 * grid callback, then binds the grid. Binding fetches one page from the remote reporting object,
 * rebuilds the grid columns from the returned table, swaps in display-formatted values, and
 * restores the column order and widths kept in the page's shared parameters. The grid's sort and
 * paging events set the sort expression and page index, and BuildPagedTable reads them on the next
 * rebind. Script blocks publish name lookup tables for the client templates, and a small second
 * control writes the chosen page size into the same shared parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.Sql;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using System.Text.RegularExpressions;
using System.Text;
using AuditCommon;
using AuditRemoting;
using WebAuditReport;

namespace WebAuditReport.ReportCtrl
{
    /// <summary>
    /// Page_Load casts the host page to AuditPage, and most members then read page.param, so they
    /// assume that cast succeeded; a download also needs the host to be a ReportMain.
    /// </summary>
    public class ReportCtrl : System.Web.UI.UserControl
    {
        /// <summary>
        /// Set once in each Page_Load and read by onPageLoadGrid, OnNeedRebind and BuildPagedTable
        /// to decide whether column layout and selected columns are re-applied. UNKNOWN is the
        /// field's default and stays in place when no Page_Load branch matches, for example a
        /// postback whose command is neither Refresh nor Download.
        /// </summary>
        private enum GridLoadType
        {
            UNKNOWN = 0,
            INIT = 1,
            POSTBACK = 2,
            DOWNLOAD = 3,
            CALLBACK = 4,
        }

        /// <summary>
        /// Carries the "Refresh" or "Download" command from the client; Page_Load clears it after
        /// use so the next request only acts on a newly set command.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden PostBackEvent;
        protected ComponentArt.Web.UI.Grid ReportGrid;
        protected ComponentArt.Web.UI.ClientTemplate UserTemplate;
        protected ComponentArt.Web.UI.ClientTemplate TimeTemplateLocal;
        protected ComponentArt.Web.UI.ClientTemplate HeaderTemplate;
        protected ComponentArt.Web.UI.ClientTemplate HeaderTemplateDESC;
        protected ComponentArt.Web.UI.ClientTemplate HeaderTemplateASC;
        protected ComponentArt.Web.UI.ClientTemplate LoadingPanelClientTemplate;
        protected ComponentArt.Web.UI.GridServerTemplate EventTypeServerTemplate;
        protected ComponentArt.Web.UI.GridServerTemplate PagePartServerTemplate;
        protected ComponentArt.Web.UI.GridServerTemplate LeftToRightDataTemplate_appname;
        protected ComponentArt.Web.UI.GridServerTemplate LeftToRightDataTemplate_fixpath;
        protected ComponentArt.Web.UI.GridServerTemplate LeftToRightDataTemplate_rempath;
        protected ComponentArt.Web.UI.GridServerTemplate LeftToRightDataTemplate_name;
        protected ComponentArt.Web.UI.GridServerTemplate LeftToRightDataTemplate_dest_entry_name;
        protected ComponentArt.Web.UI.GridServerTemplate LeftToRightDataTemplate_target_name;
        protected ComponentArt.Web.UI.GridServerTemplate LeftToRightDataTemplate_parent_name;
        protected ComponentArt.Web.UI.GridServerTemplate SerializedFieldDataTemplate;
        protected ComponentArt.Web.UI.GridServerTemplate AnnotationTypeTemplate;
        protected ComponentArt.Web.UI.GridServerTemplate FieldTypeTemplate;
        protected ComponentArt.Web.UI.GridServerTemplate FieldTypeTemplate2;
        protected ComponentArt.Web.UI.GridServerTemplate EventSubTypeServerTemplate;

        /// <summary>
        /// Assigned at the start of Page_Load; null before then.
        /// </summary>
        private AuditPage page;
        /// <summary>
        /// Passed unchanged to every remote reporting call: count, page fetch and export.
        /// </summary>
        private string m_repositoryName;
        public string RepositoryName
        {
            get { return m_repositoryName; }
            set { m_repositoryName = value; }
        }

        private int m_pagerType;
        public int pagerType
        {
            get { return m_pagerType; }
            set { m_pagerType = value; }
        }
        public string PostBackEventClientID
        {
            get
            {
                return PostBackEvent.ClientID;
            }
        }

        /// <summary>
        /// Holds the value set from GetRecordCount during binding, so it is only meaningful after
        /// Page_Load.
        /// </summary>
        public int RecordCount
        {
            get
            {
                return ReportGrid.RecordCount;
            }
        }
        /// <summary>
        /// When true, the export adds an extra tab-separated column right after event_time, with a
        /// localized timezone heading and the display timezone string in each row.
        /// </summary>
        private bool m_displayTimeZoneCSV = true;
        /// <summary>
        /// Row threshold for each zip entry when the export is split; see the counting in
        /// export_to_CSV.
        /// </summary>
        private int m_SplitRowSize = 65000;
        public int SplitRowSize
        {
            get
            {
                return m_SplitRowSize;
            }
        }

        /// <summary>
        /// Uninitialized, so UNKNOWN until Page_Load classifies the request.
        /// </summary>
        private GridLoadType m_loadType;

        /// <summary>
        /// onPageLoadGrid runs after m_loadType is set in this method, so the grid is bound with
        /// the type of the current request.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            page = this.Page as AuditPage;
            // A first GET with no pending command is INIT; the hidden field is empty then.
            if (!IsPostBack && !ReportGrid.IsCallback && string.IsNullOrEmpty(PostBackEvent.Value))
            {
                m_loadType = GridLoadType.INIT;
            }
            else if (IsPostBack && !ReportGrid.IsCallback && PostBackEvent.Value.Equals("Refresh"))
            {
                m_loadType = GridLoadType.POSTBACK;
            }
            else if (IsPostBack && !ReportGrid.IsCallback && PostBackEvent.Value.Equals("Download"))
            {
                m_loadType = GridLoadType.DOWNLOAD;
            }
            else if (!IsPostBack && ReportGrid.IsCallback)
            {
                // A grid callback that is not a postback; paging and sorting done by callback take
                // this path.
                m_loadType = GridLoadType.CALLBACK;
            }
            // The bind runs before registerEvents attaches the grid handlers, so those handlers
            // only serve grid events raised later in this request.
            onPageLoadGrid();
            lString.alignGrid(ReportGrid);
            registerEvents();
            // A download still binds the grid first, then hands the export to the host page; this
            // cast needs that page to be a ReportMain.
            if (PostBackEvent.Value == "Download")
            {
                ((ReportMain)this.Page).DownloadCSV(null, null);
            }

            PostBackEvent.Value = "";
            RegisterJSTypes();

            // Examples: "IE7" gives Substring(2) = "7", so version 7 gets the Grid_ie7 class.
            // "IE6" keeps the existing CSS. A type whose suffix doesn't parse leaves version at 0
            // and takes the default branch.
            string browser = Request.Browser.Type;
            if (browser.StartsWith("Firefox"))
            {
                this.ReportGrid.CellSpacing = 1;
                this.ReportGrid.DataAreaCssClass = "GridContent";
            }
            else if (browser.StartsWith("IE"))
            {
                int version = 0;
                if (browser.Length > 2) Int32.TryParse(browser.Substring(2), out version);
                switch (version)
                {
                    case 6: break;
                    case 7: ReportGrid.CssClass = "Grid_ie7"; this.ReportGrid.DataAreaCssClass = "GridContent"; break;
                    default: this.ReportGrid.DataAreaCssClass = "GridContent"; break;
                }
            }
            else
                this.ReportGrid.DataAreaCssClass = "GridContent";
        }

        /// <summary>
        /// Gets the DataField of each visible level-0 column in collection order; onPageLoadGrid
        /// uses this list to seed an empty columnDisplayState.
        /// </summary>
        private String[] getGridVisibleColumns()
        {
            List<String> displayed = new List<String>();
            ComponentArt.Web.UI.GridColumnCollection cols = ReportGrid.Levels[0].Columns;
            foreach (ComponentArt.Web.UI.GridColumn col in cols)
            {
                if (col.Visible)
                    displayed.Add(col.DataField);
            }
            return displayed.ToArray();
        }
        private void registerEvents()
        {
            ReportGrid.PageIndexChanged += new ComponentArt.Web.UI.Grid.PageIndexChangedEventHandler(this.OnPageIndexChanged);
            ReportGrid.SortCommand += new ComponentArt.Web.UI.Grid.SortCommandEventHandler(this.OnSortCommand);
            ReportGrid.NeedRebind += new ComponentArt.Web.UI.Grid.NeedRebindEventHandler(this.OnNeedRebind);
            ReportGrid.NeedDataSource += new ComponentArt.Web.UI.Grid.NeedDataSourceEventHandler(this.OnNeedDataSource);
        }
        /// <summary>
        /// The order matters. PageSize is set first because BuildPagedTable passes
        /// ReportGrid.PageSize to the server. BuildPagedTable also rebuilds the columns, so hiding
        /// the rank column and setting RecordCount must follow DataBind. Column layout is only
        /// restored on INIT and POSTBACK, since callbacks restore it in OnNeedRebind.
        /// </summary>
        private void onPageLoadGrid()
        {
            ReportGrid.PageSize = page.param.PageSize;
            DataTable dt_Report = this.BuildPagedTable();
            ReportGrid.DataSource = dt_Report;
            ReportGrid.DataBind();
            HideCurRankCol();
            ReportGrid.RecordCount = GetRecordCount();
            LoadPager();
            if (m_loadType == GridLoadType.INIT || m_loadType == GridLoadType.POSTBACK)
            {
                // The first time, the saved state is seeded from whatever columns the grid shows;
                // later it drives visibility, widths and order.
                if (page.param.columnDisplayState.isEmpty())
                {
                    page.param.columnDisplayState.ShowColumns(getGridVisibleColumns());
                }
                else
                {
                    if (page.param.ShowHidden)
                    {
                        ComponentArt.Web.UI.GridColumnCollection cols = ReportGrid.Levels[0].Columns;
                        foreach (ComponentArt.Web.UI.GridColumn col in cols)
                            if (col.DataField != "cur_rank_")
                                col.Visible = true;
                        // Reset so that "show hidden" un-hides columns only once and not on every
                        // later refresh.
                        page.param.ShowHidden = false;
                    }
                    page.param.columnDisplayState.SetGridColumnWidths(ReportGrid.Levels[0].Columns);
                }
                // Applies the saved order to the freshly rebuilt columns, for both the seeded and
                // the restored state.
                ReportGrid.Levels[0].ColumnDisplayOrder = page.param.columnDisplayState.ToGridColumnDisplayOrder(ReportGrid.Levels[0].Columns); ;
            }
        }

        /// <summary>
        /// The rank column is returned with the data but is hidden after each bind.
        /// </summary>
        private void HideCurRankCol()
        {
            if (ReportGrid.Levels[0] != null && ReportGrid.Levels[0].Columns["Cur_Rank_"] != null)
            {
                ReportGrid.Levels[0].Columns["Cur_Rank_"].Visible = false;
            }
        }
        /// <summary>
        /// Kept in ViewState so the choice survives postbacks; without a stored value the pager
        /// shows its info.
        /// </summary>
        public PagerType Pagerstate
        {
            get
            {
                if(ViewState["reportCtrlHideFooter"] != null)
                    return (PagerType) ViewState["reportCtrlHideFooter"];
                else
                    return PagerType.SHOW_PAGER_INFO;
            }
            set
            {
                ViewState["reportCtrlHideFooter"]  = value;
            }
        }
        /// <summary>
        /// The template instance is not kept, so any effect comes from its constructor, which
        /// receives the grid, the state and the page.
        /// </summary>
        private void LoadPager()
        {
            GridPagerTemplate pager = new GridPagerTemplate(ReportGrid, "pagerTemplate", Pagerstate, this.Page);
        }

        /// <summary>
        /// Stored in ViewState with 0 when unset. BuildPagedTable passes it as the last GetReport
        /// argument, and setting it also hides the grid footer.
        /// </summary>
        public int NumRows
        {
            get { if (this.ViewState["NumRows"] != null) return (int)this.ViewState["NumRows"]; return 0; }
            set { this.ViewState["NumRows"] = value; ReportGrid.ShowFooter = false; }
        }
        public void OnPageIndexChanged(Object sender, ComponentArt.Web.UI.GridPageIndexChangedEventArgs args)
        {
            // Only the index is stored; BuildPagedTable converts it to a 1-based page on the next
            // data fetch.
            ReportGrid.CurrentPageIndex = args.NewIndex;
        }

        /// <summary>
        /// Expects "column DIRECTION". For example "event_time DESC" splits at the last space into
        /// "event_time" and "DESC", every heading resets to HeaderTemplate, and that column gets
        /// "HeaderTemplateDESC", one of the declared templates. An expression with no space makes
        /// iSpace -1, and Substring throws.
        /// </summary>
        public void OnSortCommand(Object sender, ComponentArt.Web.UI.GridSortCommandEventArgs args)
        {
            // BuildPagedTable reads this value and then clears it, so the sort applies only to the
            // next fetch.
            ReportGrid.Sort = args.SortExpression;
            string name = args.SortExpression;
            int iSpace = name.LastIndexOf(" ");
            string colname = name.Substring(0, iSpace), coldirection = name.Substring(iSpace + 1);
            foreach (ComponentArt.Web.UI.GridColumn col in ReportGrid.Levels[0].Columns)
            {
                col.HeadingCellClientTemplateId = "HeaderTemplate";
                if (col.DataField == colname) col.HeadingCellClientTemplateId = col.HeadingCellClientTemplateId + coldirection;
            }
        }

        public void OnNeedDataSource(object sender, EventArgs oArgs)
        {
            // Each data request fetches a fresh page from the server, which also rebuilds the grid
            // columns.
            ReportGrid.DataSource = this.BuildPagedTable();
        }

        /// <summary>
        /// Rebinds and re-hides the rank column after a callback or postback has changed the data
        /// source. On CALLBACK and POSTBACK it re-applies the saved order and widths to the rebuilt
        /// columns.
        /// </summary>
        public void OnNeedRebind(object sender, EventArgs oArgs)
        {
            ReportGrid.DataBind();
            HideCurRankCol();
            ControlCollection oItems = ReportGrid.Controls;
            ReportGrid.RecordCount = GetRecordCount();
            if (m_loadType == GridLoadType.CALLBACK || m_loadType == GridLoadType.POSTBACK)
            {
                ReportGrid.Levels[0].ColumnDisplayOrder = page.param.columnDisplayState.ToGridColumnDisplayOrder(ReportGrid.Levels[0].Columns);
                page.param.columnDisplayState.SetGridColumnWidths(ReportGrid.Levels[0].Columns);
            }
        }

        /// <summary>
        /// Returns 0 when there are no parameters; otherwise asks the server for the total count
        /// with the same parameters and repository as the page fetch.
        /// </summary>
        private int GetRecordCount()
        {
            if (page.param == null)
                return 0;
            return Client.GetReportingObject().GetRecordCount(page.param.getRemotableOverallReportParams(),m_repositoryName);
        }


        /// <summary>
        /// Returns null when the page has no parameters. The grid's Sort must split into exactly
        /// two space-separated parts, or the sort is ignored.
        /// </summary>
        private DataTable BuildPagedTable()
        {
            if (page.param == null)
                return null;
            //Get paged table from data source on sQueryBase
            String[] sortExprs = ReportGrid.Sort.Split(' ');
            ReportGrid.Sort = "";
            String SortExpr = "", SortDir = "";
            if (sortExprs.Length == 2)
            {
                SortExpr = sortExprs[0];
                SortDir = sortExprs[1];
            }
            // The server pages are 1-based: grid index 0 asks for page 1. An index past PageCount,
            // for example after the page size grows, resets to the first page and offset.
            int iPageIndex = ReportGrid.CurrentPageIndex + 1;
            if (ReportGrid.CurrentPageIndex >= ReportGrid.PageCount)
            {
                iPageIndex = 1;
                ReportGrid.CurrentPageIndex = 0;
                ReportGrid.RecordOffset = 0;
            }
            //### IMPORTANT when grid page callback, do not modify postbackSelectedCols
            //### PageCallback is robust than postback because all postback seletions only affect primary grid display
            //### So define 2 layers of postbackselected columns: one is for layer_0, another is for other layers(the whole grid, the colDisplayState)
            if (m_loadType != GridLoadType.CALLBACK)
                page.param.postbackSelectedCols = page.param.options.GetAllSelectedColumns(null);
            // Tracks two sort levels. Sorting the current primary column again only changes its
            // direction. Sorting a new column demotes the old primary; for example, primary
            // event_time ASC followed by a sort on user_name DESC gives primary user_name DESC and
            // secondary event_time ASC.
            if (!string.IsNullOrEmpty(SortExpr))
            {
                if ((SortExpr.Equals(page.param.PrimarySortColumn)))
                {
                    page.param.PrimarySortColumn = SortExpr;
                    page.param.PrimarySortDir = SortDir;
                }
                else if (!(SortExpr.Equals(page.param.PrimarySortColumn)))
                {
                    page.param.SecondarySortColumn = page.param.PrimarySortColumn;
                    page.param.SecondarySortDir = page.param.PrimarySortDir;
                    page.param.PrimarySortColumn = SortExpr;
                    page.param.PrimarySortDir = SortDir;
                }
            }

            // Fetches only the requested page, sized by PageSize; NumRows is passed through as the
            // final argument.
            DataTable dt_Report = Client.GetReportingObject().GetReport(page.param.getRemotableOverallReportParams(), m_repositoryName, iPageIndex, ReportGrid.PageSize, NumRows);
            // The columns are built before the filters run. InitGridColumns lowercases the column
            // names that ApplyFiltersForHTML looks up, and the grid columns bind to the original
            // names, which after filtering point at the formatted string columns instead of the
            // raw values.
            InitGridColumns(dt_Report);
            ApplyFiltersForHTML(dt_Report);
            return dt_Report;
            
        }

        //Make reference similar columns in a report temporary
        //To apply filter on specified column
        private string GetColTempName(string name)
        {
            return '#' + name;
        }
        //Undo reference similar columns in a report temporary
        //To apply filter on specified column which referenced by reference similar columns
        private string GetTargetColName(string name)
        {
            return name[0] != '#' ? name : name.Substring(1);
        }


        /// <summary>
        /// Replaces all level-0 columns with one per DataTable column and lowercases the table's
        /// column names in place. Known names get fixed server or client templates. DATETIME fields
        /// with a DATE filter get a per-column client template that formats the date. STRING fields
        /// with no filter or a PATH filter get an HTML-encoding template. Any other column uses the
        /// grid's default rendering.
        /// </summary>
        protected void InitGridColumns(DataTable dtReport)
        {
            ReportGrid.Levels[0].Columns.Clear();
            foreach (DataColumn col in dtReport.Columns)
            {
                col.ColumnName = col.ColumnName.ToLower();
                string colName = col.ColumnName;
                ComponentArt.Web.UI.GridColumn newcol = new ComponentArt.Web.UI.GridColumn();
                newcol.DataField = colName;

                if (colName == "event_type")
                {
                    newcol.DataCellServerTemplateId = "EventTypeServerTemplate";
                }
                else if (colName == "annot_type")
                {
                    newcol.DataCellServerTemplateId = "AnnotationTypeTemplate";
                }
                else if (colName == "event_time")
                {
                    newcol.DataCellClientTemplateId = "TimeTemplateLocal";
                }
                else if (colName == "auth_type")
                {
                    newcol.DataCellServerTemplateId = "EventSubTypeServerTemplate";
                }
                else if (colName == "prop_type")
                {
                    newcol.DataCellServerTemplateId = "FieldTypeTemplate";
                }
                else if (colName == "new_prop_type")
                {
                    newcol.DataCellServerTemplateId = "FieldTypeTemplate2";
                }
                else if (colName == "page_part")
                {
                    newcol.DataCellServerTemplateId = "PagePartServerTemplate";
                }
                else if (colName == "prop_data")
                {
                    newcol.DataCellServerTemplateId = "SerializedFieldDataTemplate";
                }
                else if (colName == "appname" ||
                         colName == "fixpath" ||
                         colName == "rempath" ||
                         colName == "name" ||
                         colName == "dest_entry_name" ||
                         colName == "target_name" ||
                         colName == "parent_name")
                {
                    newcol.DataCellServerTemplateId = "LeftToRightDataTemplate_" + colName;
                }
                else if (page.param.DataDescriptor.dfm.FindFromID(colName) != null &&
                         page.param.DataDescriptor.dfm.FindFromID(colName).type == AuditRemoting.DataFieldType.DATETIME &&
                         page.param.DataDescriptor.dfm.FindFromID(colName).DisplayFilter != null &&
                         page.param.DataDescriptor.dfm.FindFromID(colName).DisplayFilter.type == DisplayFilterType.DATE)
                {
                    ComponentArt.Web.UI.ClientTemplate template = new ComponentArt.Web.UI.ClientTemplate();
                    template.ID = colName + "_DateTemplate";
                    // The text between ## markers runs on the client: a null value stays null, and
                    // anything else is formatted with localeFormat('d').
                    template.Text = string.Format("## (DataItem.GetMember('{0}').get_value() == null)?null:DataItem.GetMember('{0}').get_value().localeFormat('d') ##", colName);
                    // The template ID comes from the column name, such as
                    // "event_date_DateTemplate", and the column references the template by that
                    // ID.
                    this.ReportGrid.ClientTemplates.Add(template);
                    newcol.DataCellClientTemplateId = template.ID;
                }
                else
                {
                    DataField df = page.param.DataDescriptor.dfm.FindFromID(colName);
                    if (df != null)
                    {
                        if(df.DisplayFilter == null || df.DisplayFilter.type == DisplayFilterType.PATH)
                        {
                            if(df.type == AuditRemoting.DataFieldType.STRING)
                            {
                                ComponentArt.Web.UI.ClientTemplate template = new ComponentArt.Web.UI.ClientTemplate();
                                template.ID = colName + "_HTMLEncodedTemplate";
                                // Encodes the cell text on the client, so string values render as
                                // text and not as markup.
                                template.Text = string.Format("## (DataItem.GetMember('{0}').get_value() == null)?null:HTMLEncode(DataItem.GetMember('{0}').get_text()) ##", colName);
                                this.ReportGrid.ClientTemplates.Add(template);
                                newcol.DataCellClientTemplateId = template.ID;
                            }
                        } 
                    }
                }
                newcol.HeadingCellClientTemplateId = "HeaderTemplate";

                ReportGrid.Levels[0].Columns.Add(newcol);
                DataField displayDataField = page.param.DataDescriptor.dfm.FindFromID(colName);
                if (displayDataField != null)
                {
                    // Uses the configured width when positive; otherwise 9 per heading character.
                    // For example, a 9-character heading "User Name" gives 81, and an unnamed
                    // field uses the column name's length.
                    newcol.Width = displayDataField.width > 0 ? displayDataField.width : 9 * (displayDataField.Name == null ? colName.Length : displayDataField.Name.Length);
                    newcol.HeadingText = displayDataField.Name == null ? colName : displayDataField.Name;
                }
                else
                {
                    newcol.Width = 9 * colName.Length;
                    newcol.HeadingText = colName;
                }
            }
        }

        /// <summary>
        /// Columns with a DisplayFilter (other than DATETIME) are renamed to "#name", and a new
        /// string column under the original name is appended and filled with FormatForReport of the
        /// raw value. DATETIME columns stay in place, and only those whose filter is UTC_TIME are
        /// converted to the display timezone.
        /// </summary>
        private void ApplyFiltersForHTML(DataTable dtReport)
        {
            //filter certain column values so that they are better expressed
            List<DataColumn> newColumns = new List<DataColumn>();
            List<string> DateColumns = new List<string>();
            foreach (DataColumn col in dtReport.Columns)
            {
                string colName = col.ColumnName;
                DataField df = page.param.DataDescriptor.dfm.FindFromID(colName);
                if (df != null)
                {
                    if (df.type == AuditRemoting.DataFieldType.DATETIME)
                    {
                        DateColumns.Add(colName);
                    }
                    else if(df.DisplayFilter != null)
                    {
                        col.ColumnName = GetColTempName(colName);
                        //add it to the end of the report
                        DataColumn newcol = new DataColumn(colName, typeof(String));
                        newColumns.Add(newcol);
                    }
                }
            }
            // The new columns are collected and added after the loop, because the column
            // collection can't change while it is being enumerated.
            dtReport.Columns.AddRange(newColumns.ToArray());

            //Apply Filters for new columns
            foreach (DataRow row in dtReport.Rows)
            {
                foreach (DataColumn col in newColumns)
                {
                    string colName = col.ColumnName;
                    DataField df = page.param.DataDescriptor.dfm.FindFromID(colName);
                    // df is looked up again by the original name, which now belongs to the
                    // appended column; the raw value is read from the "#" column.
                    row[col] = df.DisplayFilter.FormatForReport(page.param, row[GetColTempName(colName)]);
                }
                foreach (string colName in DateColumns)
                {
                    DataColumn col = dtReport.Columns[colName];
                    // Skips DBNull and other non-DateTime values, so empty times are left as they
                    // are.
                    if (row[col] is DateTime)
                    {
                        DisplayFilter df = page.param.DataDescriptor.dfm.FindFromID(colName).DisplayFilter;
                        if (df != null && df.type == DisplayFilterType.UTC_TIME)
                        {
                            DateTime dt = (DateTime)row[col];
                            row[col] = WebAuditReport.TimezoneConverter.TimeZoneHelper.ConvertUTCToDisplay(page.param.TimezoneSettings, dt);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// A name ending in ")" is reduced to the text inside the parentheses; for example
        /// "count(user_name)" gives "user_name", which is then used for localization and field
        /// lookup.
        /// </summary>
        private static String ExtractColName(string colName)
        {
            if (colName.EndsWith(")"))
            {
                Regex rRemove = new Regex(@".?\((.*)\)");
                Match m = rRemove.Match(colName);
                colName = m.Groups[1].Value;
            }
            return colName;
        }
        public bool Export(string filename, bool bSplit)
        {
            return export_to_CSV(filename,bSplit);
        }
        /// <summary>
        /// Exports the whole report from ExportToCSV, not only the current page. The zip is built
        /// in memory and then copied to the response. Fields are tab-separated and each is quoted,
        /// with embedded quotes doubled: a"b becomes "a""b". Returns false when there are no
        /// parameters or no data, before the response is touched.
        /// </summary>
        protected bool export_to_CSV(String filename, bool bSplit)
        {
            char sep = '\t';
            //unicode bytes for CSV
            byte[] unicode_CSV = { 0xFF, 0xFE };
            if (page.param == null)
                return false;
            DataTable dtReport = Client.GetReportingObject().ExportToCSV(page.param.getRemotableOverallReportParams(), m_repositoryName);
            if (dtReport == null)
            {
                return false;
            }
            try
            {
                Response.Clear();
                Response.AddHeader("Content-disposition",
                  "attachment; filename=" + filename+".zip");
                Response.ContentType = "application/zip";
                // UnicodeEncoding.GetBytes writes no preamble, so the unicode_CSV bytes are
                // written by hand at the start of each entry.
                Response.ContentEncoding = Encoding.Unicode;
                Response.Charset = "UTF-16";
                UnicodeEncoding uniEncode = new UnicodeEncoding();
                // Zip up all csv files into a single zip file.
                MemoryStream helpStream = new MemoryStream();
                ZipOutputStream s = new ZipOutputStream(helpStream);
                s.SetLevel(9); // 0 - store only to 9 - means best compression
                int iLine = 1;
                int iCount = 1;

                ZipEntry entry;
                // A split export numbers its entries with six digits, "report" becoming
                // "report000001.csv", then "report000002.csv".
                if (bSplit == false)
                {
                    entry = new ZipEntry(filename + ".csv");
                }
                else
                {
                    entry = new ZipEntry(string.Format("{0}{1}.{2}", filename, iCount.ToString("000000"), "csv"));
                }
                
                entry.DateTime = DateTime.Now;
                                             
                s.PutNextEntry(entry);

                s.Write(unicode_CSV, 0, unicode_CSV.Length);

                StringBuilder sb = new StringBuilder();
                int numColumns = dtReport.Columns.Count;
                //check if a column needs display filter
                bool[] needDisplayFilter = new bool[numColumns];
                // Builds the header row and, for each column, records once whether values need a
                // display filter, so the row loop doesn't look it up again for every row.
                for (int i = 0; i < numColumns; i++)
                {
                    String tempColName = ExtractColName(dtReport.Columns[i].ColumnName);
                    // The key is "column_property_<name>_name"; when no localized text comes back,
                    // the extracted column name is the heading.
                    String localizedColName = lString.localize("column_property_" + tempColName + "_name");
                    localizedColName = localizedColName != null ? localizedColName : tempColName;
                    if (i > 0)
                    {
                        sb.Append(sep);
                    }
                    sb.AppendFormat("\"{0}\"", localizedColName.Replace("\"", "\"\""));
                    //hack: but want to minimize code changes on this CSV function
                    if (m_displayTimeZoneCSV && dtReport.Columns[i].ColumnName.ToLower() == "event_time")
                    {
                        sb.Append(sep);
                        sb.Append(Resources.LocalizeStrings.EVENT_TIMEZONE);
                    }
                    DataField df = page.param.DataDescriptor.dfm.FindFromID(tempColName);
                    if (df != null && df.DisplayFilter != null)
                    {
                        needDisplayFilter[i] = true;
                    }
                    else
                    {
                        needDisplayFilter[i] = false;
                    }
                }
                sb.Append('\n');
                byte[] rowData = uniEncode.GetBytes(sb.ToString());
                s.Write(rowData, 0, rowData.Length);
                // Each row is encoded and written as soon as it is built, so the text of the whole
                // export is never held in a single string.
                foreach (DataRow row in dtReport.Rows)
                {
                    sb = new StringBuilder();

                    for (int i = 0; i < numColumns; i++)
                    {
                        string colName = dtReport.Columns[i].ColumnName.ToLower();
                        if (i > 0)
                        {
                            sb.Append(sep);
                        }
                        //if it is one of the default time columns - we need to convert it
                        if (colName == "event_time" && row[i] is DateTime)
                        {
                            sb.AppendFormat("\"{0}\"", WebAuditReport.TimezoneConverter.TimeZoneHelper.ConvertUTCToDisplay(page.param.TimezoneSettings, ((DateTime)row[i])).ToString().Replace("\"", "\"\""));
                            //hack: but want to minimize code changes on this CSV function
                            if (m_displayTimeZoneCSV)
                            {
                                sb.Append(sep);
                                
                                string tzString = WebAuditReport.TimezoneConverter.TimeZoneHelper.GetTZDisplayString(page.param.TimezoneSettings);
                                sb.AppendFormat("\"{0}\"", tzString.Replace("\"", "\"\""));
                            }
                        }
                        else if (needDisplayFilter[i] && row[i].ToString() != "")
                        {
                            DataField df = page.param.DataDescriptor.dfm.FindFromID(ExtractColName(dtReport.Columns[i].ColumnName));
                            sb.AppendFormat("\"{0}\"", df.DisplayFilter.FormatForCSV(page.param,row[i]).Replace("\"", "\"\""));
                        }
                        else if (colName == "auth_type")
                        {
                            // The row must have an event_type column. Both values must parse:
                            // event_type as an EventType name (case-sensitive) and auth_type as an
                            // Int32. A parse failure throws, is logged in the catch, and the
                            // export returns false.
                            string eventTypeString = row["event_type"].ToString();
                            string authTypeString = row["auth_type"].ToString();
                            if (String.IsNullOrEmpty(eventTypeString) || String.IsNullOrEmpty(authTypeString))
                            {
                                sb.AppendFormat("\"{0}\"", row[i].ToString().Replace("\"", "\"\""));
                            }
                            else
                            {
                                EventType et = (EventType)Enum.Parse(typeof(EventType), eventTypeString, false);
                                Int32 ast = Int32.Parse(authTypeString);
                                String displayEventSubType = WebAuditReport.EventSubTypeDisplay.GetAuditSubTypeDisplayString(ast, et);
                                sb.AppendFormat("\"{0}\"", displayEventSubType.Replace("\"", "\"\""));
                            }
                        }
                        else
                        {
                            sb.AppendFormat("\"{0}\"", row[i].ToString().Replace("\"", "\"\""));
                        }
                        
                    }
                    sb.Append('\n');
                    rowData = uniEncode.GetBytes(sb.ToString());
                    s.Write(rowData, 0, rowData.Length);
                    // iLine starts at 1 and goes up after each row, so an entry is closed when
                    // iLine reaches 65000. The first entry holds the header plus 64999 rows, and
                    // each later entry holds 64999 rows with no header. When the row count is an
                    // exact multiple, a final entry holding only the prefix bytes is left.
                    if (bSplit)
                    {
                        iLine++;
                        if (iLine >= m_SplitRowSize)
                        {
                            iLine = 1;
                            iCount++;
                            ZipEntry entryNew = new ZipEntry(string.Format("{0}{1}.{2}", filename, iCount.ToString("000000"), "csv"));
                            entryNew.DateTime = DateTime.Now;

                            s.PutNextEntry(entryNew);

                            s.Write(unicode_CSV, 0, unicode_CSV.Length);
                        }
                    }
                }
                // Finish completes the zip before the buffer is copied to the response; copying
                // earlier would send an incomplete archive.
                s.Finish();
                helpStream.WriteTo(Response.OutputStream);
                Response.Flush();
                s.Close();
            }
            catch (Exception ex)
            {
                WebAuditConfig.ErrorPage.Log(ex);
                Response.End();//-- halts execution 
                return false;
            }
            // Response.End sits outside the try because it stops the request by throwing; inside
            // the try, the catch would log it as an export error.
            Response.End();
            return true;
        }

        /// <summary>
        /// Publishes the lookup tables that the client templates use to show names for coded
        /// values. Each block is keyed by this control's type and a fixed key, so registering it
        /// again in the same request adds nothing.
        /// </summary>
        private void RegisterJSTypes()
        {
            this.RegisterJSEventTypeNames();
            this.RegisterJSAnnotationTypeNames();
            this.RegisterJSPagePartTypeNames();
            this.RegisterFieldTypeNames();
        }
        /// <summary>
        /// Emits a global array in Enum.GetValues order, which is ascending by value: position i
        /// holds the name of the i-th EventType value, or '' when the descriptor has no info for
        /// it.
        /// </summary>
        private void RegisterJSEventTypeNames()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<script language=\"javascript\">");
            string jsVariableName = "EventTypeName";
            sb.AppendFormat("{0} = [", jsVariableName);
            bool bFirst = true;
            foreach (EventType type in ((EventType[])Enum.GetValues(typeof(EventType))))
            {
                EventTypeInfo eti = page.param.DataDescriptor.em.FindEventType(type);
                String typeName = String.Empty;
                if (eti != null)
                {
                    typeName = StringUtil.JsEscape(eti.name);
                }
                if (!bFirst)
                {
                    sb.AppendFormat(",'{0}'", typeName);
                }
                else
                {
                    bFirst = false;
                    sb.AppendFormat("'{0}'", typeName);
                }
            }
            sb.Append("]");
            sb.Append("</script>");
            Type cstype = this.GetType();           
            this.Page.ClientScript.RegisterClientScriptBlock(cstype, "EventTypeNames", sb.ToString());
        }
        /// <summary>
        /// Emits an object that maps each integer annotation type to its display string.
        /// </summary>
        private void RegisterJSAnnotationTypeNames()
        {

            StringBuilder sb = new StringBuilder();
            sb.Append("<script language=\"javascript\">");
            sb.Append("var AnnotationTypeName = {");
            bool bFirst = true;
            foreach (Int32 type in AnnotationTypeUtil.AnnotationTypes)
            {
                if (!bFirst) { sb.Append(", "); } else { bFirst = false; }
                sb.AppendFormat("{0}: '{1}'", type, AnnotationTypeUtil.AnnotationTypeToString(type));
            }
            sb.Append("}");
            sb.Append("</script>");
            Type cstype = this.GetType();
            this.Page.ClientScript.RegisterClientScriptBlock(cstype, "AnnotationTypeName", sb.ToString());
        }
        /// <summary>
        /// Emits an object that maps each integer page-part value to its display string.
        /// </summary>
        private void RegisterJSPagePartTypeNames()
        {

            StringBuilder sb = new StringBuilder();
            sb.Append("<script language=\"javascript\">");
            sb.Append("var PagePartTypeName = {");
            bool bFirst = true;
            foreach (Int32 type in PagePartUtil.PageParts)
            {
                if (!bFirst) { sb.Append(", "); } else { bFirst = false; }
                sb.AppendFormat("{0}: '{1}'", type, PagePartUtil.PagePartToString(type));
            }
            sb.Append("}");
            sb.Append("</script>");
            Type cstype = this.GetType();
            this.Page.ClientScript.RegisterClientScriptBlock(cstype, "PagePartTypeName", sb.ToString());
        }
        /// <summary>
        /// Each PropType value is cast to Char, so its numeric value becomes a one-character string
        /// key that maps to the display name.
        /// </summary>
        private void RegisterFieldTypeNames()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<script language=\"javascript\">");
            string jsVariableName = "FieldTypeName";
            sb.AppendFormat("{0} = {{", jsVariableName);
            bool bFirst = true;
            foreach (FieldTypeUtil.PropType ty in FieldTypeUtil.PropType.GetValues(typeof(FieldTypeUtil.PropType)))
            {
                String type = ((Char)ty).ToString();
                String typeName = FieldTypeUtil.FieldTypeToString(ty);
                if (!bFirst) { sb.Append(", "); } else { bFirst = false; };
                sb.AppendFormat("'{0}': '{1}'", type, typeName);
            }
            sb.Append("}");
            sb.Append("</script>");
            Type cstype = this.GetType();
            this.Page.ClientScript.RegisterClientScriptBlock(cstype, "FieldTypeNames", sb.ToString());
        }

    }

    /// <summary>
    /// On first load, adds an "All" option with value "0" and selects the option matching the
    /// current page size. On postback, writes the selected value back to the shared PageSize that
    /// ReportCtrl gives the grid.
    /// </summary>
    public class ReportItemsPerPageCtrl : System.Web.UI.UserControl
    {
        protected DropDownList ItemsPerPage;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            AuditPage page = this.Page as AuditPage;
            if (!IsPostBack)
            {
                ItemsPerPage.Items.Add(new ListItem(Resources.LocalizeStrings.ALL, "0"));
                // A page size of 0 means all rows. "All" was just appended as the last item, so
                // Count - 1 selects it. Any other size must match an existing option value, or
                // setting SelectedValue throws.
                if (page.param.PageSize == 0)
                    ItemsPerPage.SelectedIndex = ItemsPerPage.Items.Count - 1;
                else
                    ItemsPerPage.SelectedValue = page.param.PageSize.ToString();
            }
            else
                page.param.PageSize = Int32.Parse(ItemsPerPage.SelectedValue);
        }

        protected void ItemsPerPage_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
    }
}
