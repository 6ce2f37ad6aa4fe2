// ==============================================================================
//
// ColumnPickerControl.cs
//
// Represents the column picker control that allows a user to change the columns 
//  shown in the repository panel. 
//
// ==============================================================================
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Script.Services;
using System.Web.Script.Serialization;

using ComponentArt.Web.UI;

using LFSO91Lib;

using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Resources;


namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Builds a dialog for choosing and ordering the columns of one column group, and saves that
    /// choice through a client callback. On the server, CreateChildControls registers a script
    /// block of JavaScript globals: the columns offered per list, the selected columns read from
    /// the user's settings, the ColType enum and the hidden column types. The dropdown item values
    /// are the names of those list globals. CreateDialogControls lays out the controls that
    /// CreateMembers builds, so ResourceProvider must be set first. OnPreRender adds the ColPicker
    /// script, which edits SELECTED_COLUMNS in the browser; on OK for the browse group it sends the
    /// list back to RaiseCallbackEvent, which stores it through the group's ColumnListing.
    /// </summary>
    [System.Runtime.CompilerServices.CompilerGlobalScope]
    public class ColumnPickerControl : DialogControl, System.Web.UI.ICallbackEventHandler
    {

        #region Public Types

        // Defines which list of columns this column picker is viewing
        public enum ColumnGroup
        {
            /// <summary>
            /// Each value decides which lists RegisterJS emits, which items PopulateDropDownList
            /// adds and which ColumnListing subclass GetCurrentColumnList returns.
            /// </summary>
            BROWSE,
            RECYCLE_BIN,
            SEARCH
        }

        /// <summary>
        /// An entry of the client-side column lists. JavaScriptSerializer turns its two public
        /// fields into the ColumnInfo and LocalizedText properties that the client script reads.
        /// </summary>
        [Serializable()]public class ColTypeDefinition
        {
            public Column ColumnInfo;
            public string LocalizedText;
            /// <summary>
            /// Chooses the display text by column type. System and recycle-bin columns go through
            /// StringTable.Localize of their enum value, user-defined columns show their field
            /// name, and any other type gets an empty string.
            /// </summary>
            public ColTypeDefinition(Column columnInfo)
            {
                this.ColumnInfo = columnInfo;
                switch (ColumnInfo.Type)
                {
                    case ColType.System:
                        LocalizedText = StringTable.Localize(ColumnInfo.SystemType);
                        break;
                    case ColType.RecycleBin:
                        LocalizedText = StringTable.Localize(ColumnInfo.RecycleBinType);
                        break;
                    case ColType.UserDefined:
                        LocalizedText = ColumnInfo.FieldName;
                        break;
                    default:
                        LocalizedText = "";
                        break;
                }
            }
            /// <summary>
            /// A heading entry with no column. The client script shows it as "-- text --" with
            /// class ColumnSelectDummy. Moving it to the selected list adds the column entries that
            /// follow it, up to the next heading, instead of the heading itself.
            /// </summary>
            public ColTypeDefinition(string localizedText)
            {
                this.ColumnInfo = null;
                this.LocalizedText = localizedText;
            }

        }
        #endregion

        #region Private Members
        /// <summary>
        /// Passed unchanged to GetRepositoryByName by the script generators and the callback; only
        /// SubmitButton_ServerClick HTML-decodes it first.
        /// </summary>
        private string m_repositoryName; 
        /// <summary>
        /// Set to BROWSE in CreateChildControls, then read by RegisterJS, PopulateDropDownList,
        /// GetCurrentColumnList and the generated OKClick function.
        /// </summary>
        private ColumnPickerControl.ColumnGroup m_curColumnGroup;


        // Child Control declarations
        private Control AvailableHeading;
        /// <summary>
        /// Its item values are the names of the JavaScript list globals, so the client fills
        /// AvailableColumns from window[value].
        /// </summary>
        private System.Web.UI.WebControls.DropDownList ColumnTypes;
        private HtmlGenericControl ErrorMessage;
        /// <summary>
        /// Server code never adds items to this list; the client script fills it from the list
        /// globals each time the dropdown changes.
        /// </summary>
        private System.Web.UI.WebControls.ListBox AvailableColumns;

        private Control BttnRight;
        private Control SelectedColumnsHeading;
        private Control SelectedColumns;

        private Control BttnUp;
        private Control BttnDown;
        private Control BttnRemove;
        /// <summary>
        /// Rendered hidden; its ServerClick handler reports repository lookup errors in
        /// ErrorMessage.
        /// </summary>
        private HtmlButton SubmitButton;

        // Resource Provider used to generate URL's to images.
        private IResourceProvider m_resourceProv;

        #endregion

        #region Properties

        protected override bool ShowHelp
        {
            get
            {
                // Returning false tells the base dialog not to offer help for this dialog.
                return false;
            }
        }

        // The name of the repository we want to use
        public string RepositoryName
        {
            get
            {
                return m_repositoryName;
            }
            set
            {
                m_repositoryName = value;
            }
        }

        // Which column group is being viewed and defined
        public ColumnPickerControl.ColumnGroup CurColumnGroup
        {
            get
            {
                return m_curColumnGroup;
            }
            set
            {
                m_curColumnGroup = value;
            }
        }

        // A localized ColumnTypeString that can be used in HTML
        public string LocalizedColumnTypeString
        {
            get
            {
                // The keys match the enum member names. A value outside the three members yields
                // an empty string.
                switch (CurColumnGroup)
                {
                    case ColumnPickerControl.ColumnGroup.BROWSE:
                        return StringTable.GetString("BROWSE"); 
                    case ColumnPickerControl.ColumnGroup.RECYCLE_BIN:
                        return StringTable.GetString("RECYCLE_BIN");
                    case ColumnPickerControl.ColumnGroup.SEARCH:
                        return StringTable.GetString("SEARCH"); 
                    default:
                        return "";
                }
            }
        }

        #endregion

        #region Client-side javascript

        /// <summary>
        /// The name of a client function. The success handler of UpdateFolderColumns closes the
        /// dialog and then calls it as a bare call, so it must name a function that exists on the
        /// page.
        /// </summary>
        private string m_colChange = "nop";
        /// <summary>
        /// RaiseCallbackEvent always resets this to empty, so the client success handler receives
        /// an empty result.
        /// </summary>
        private string callbackResult = "";

        #endregion

        #region Constructor

        public ColumnPickerControl()
        {

            // Set dialog handler properties
            OKFunc = "OKClick";
            CancelFunc = "OnCancel";
            CloseFunc = "OnCancel";
            Title = StringTable.GetString("CONFIGURE_COLUMNS");
            Width = Unit.Pixel(525);
        }

        #endregion

        /// <summary>
        /// Initial load point.  Initializes child objects and javascript.
        /// </summary>
        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            // RegisterJS and PopulateDropDownList both branch on the group, so this assignment
            // decides what they emit; any value set on the property earlier is replaced here.
            CurColumnGroup = ColumnGroup.BROWSE;
            this.RegisterJS();
            // Uses ColumnTypes, which only CreateMembers creates, so CreateDialogControls must
            // already have run at this point.
            PopulateDropDownList();
        }

        /// <summary>
        ///  Writes all client-side script to the page 
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // The client script is added only now, after CreateChildControls, so it embeds the
            // child controls' client IDs and the current OnColumnChange and CurColumnGroup values.
            // In that script OKClick sends the columns only when the group is BROWSE; for any
            // other group OK returns without saving.
            WriteScript();
        }

        #region Client-side script methods

        /// <summary>
        /// Client-side method to call after the columns have been changed
        /// </summary>
        public string OnColumnChange
        {
            get
            {
                return m_colChange;
            }
            set
            {
                m_colChange = value;
            }
        }

        /// <summary>
        /// Registers JSON to be written client-side as a variable
        /// </summary>
        private void RegisterJS()
        {
            StringBuilder browserStr = new StringBuilder();
            browserStr.Append("<script language=\"javascript\">");

            // The group decides which list globals exist. BROWSE emits STANDARD_COLUMNS,
            // FIELDS_COLUMNS and TEMPLATE_FIELDS_COLUMNS, RECYCLE_BIN emits RECYCLEBIN_COLUMNS,
            // and SEARCH emits none.
            switch (CurColumnGroup)
            {
                case ColumnGroup.BROWSE:
                    browserStr.Append(generateJS_StandardColumns()); 
                    browserStr.Append(generateJS_ByFields());
                    browserStr.Append(generateJS_ByTemplateFields());
                    break;
                case ColumnGroup.RECYCLE_BIN:
                    browserStr.Append(generateJS_RecycleBinColumns());
                    break;
                case ColumnGroup.SEARCH:
                default:
                    break;
            }            

            // These three globals are emitted for every group because PopulateList, Initialize,
            // GetCurrentColumns and ColEquals read them unconditionally.
            browserStr.Append(generateJS_SelectedColumns());
            browserStr.Append(generateJS_ColTypeEnum());
            browserStr.Append(generateJS_HiddenCols());
            browserStr.Append("</script>");

            Type csType = this.GetType();
            // ClientScriptManager keeps one block per type and key pair, so a second registration
            // under "columns" for this type on the same page is ignored.
            Page.ClientScript.RegisterClientScriptBlock(csType, "columns", browserStr.ToString());
        }

        /// <summary>
        /// Populates the DropDownList available at this time from the column type group property
        /// </summary>
        private void PopulateDropDownList()
        {
            // The item values must match the global names that RegisterJS emits for the same
            // group. The first item is selected by default, so the browse dialog opens on the
            // standard columns. SEARCH adds no items.
            switch (CurColumnGroup)
            {
                case ColumnGroup.BROWSE:
                    ColumnTypes.Items.Clear();
                    ColumnTypes.Items.Add(new ListItem(StringTable.GetString("STANDARD"), "STANDARD_COLUMNS")); 
                    ColumnTypes.Items.Add(new ListItem(StringTable.GetString("TEMPLATE"), "TEMPLATE_FIELDS_COLUMNS")); 
                    ColumnTypes.Items.Add(new ListItem(StringTable.GetString("FIELDS"), "FIELDS_COLUMNS")); 
                    break;
                case ColumnGroup.RECYCLE_BIN:
                    ColumnTypes.Items.Clear();
                    ColumnTypes.Items.Add(new ListItem(StringTable.GetString("RECYCLE_BIN"), "RECYCLEBIN_COLUMNS"));
                    break;
                case ColumnGroup.SEARCH:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// OK Button callback
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void SubmitButton_ServerClick(object sender, System.EventArgs e)
        {
            try
            {
                // Cleared first so that the display rule below hides the box unless this lookup
                // fails.
                ErrorMessage.InnerText = "";
                ConnectionManager conManager = ConnectionManager.GetConnectionManager(Session);
                // Opens the repository only to check that it can be reached. The result is
                // discarded, and any exception becomes the message shown.
                conManager.GetRepositoryByName(Server.HtmlDecode(RepositoryName),false);
            }
            catch (Exception ex)
            {
                ErrorMessage.InnerText = ex.Message;                
                ValueToSet = "false";
            }

            // Empty text hides the error div; non-empty text clears the inline display value so
            // that the div shows.
            ErrorMessage.Style["display"] = (ErrorMessage.InnerText.Length > 0) ? "" : "none";
            UpdateInitializeScript();
        }

        #endregion

        #region Server-Side generation of Javascript variables

        // Dictionary of supported columns -- used for properly of hidden columns
        static private Column_Type[] m_supportedColumns = {(Column_Type)37, (Column_Type)13, (Column_Type)1, 
                                                           (Column_Type)39, (Column_Type)12, (Column_Type)10, 
                                                           (Column_Type)28, (Column_Type)40, 
                                                           (Column_Type)8, (Column_Type)9, (Column_Type)53,
                                                           (Column_Type)5, (Column_Type)4, (Column_Type)14,
                                                           (Column_Type)54, (Column_Type)48, (Column_Type)49, 
                                                           (Column_Type)31, (Column_Type)52, (Column_Type)82};
        /// <summary>
        /// ArrayList copy used for membership tests. Contains compares boxed enums by type and
        /// value, so an entry matches the enum member with the same number.
        /// </summary>
        static private ArrayList m_supportedColumnsMap = new ArrayList(m_supportedColumns);

        // Dictionary of supported Recycle Bin columns -- used for properly of hidden columns
        static private Column_Type[] m_supportedRecycleBinColumns = { (Column_Type)38, (Column_Type)1, (Column_Type)39, (Column_Type)8, (Column_Type)9, (Column_Type)36, (Column_Type)54};
        /// <summary>
        /// The same membership test, applied to the recycle bin list.
        /// </summary>
        static private ArrayList m_supportedRecycleBinColumnsMap = new ArrayList(m_supportedRecycleBinColumns);

        // Control to define any columns from the standard browse columns that should not be shown.
        // This should only occur if this column is not supported by a page control.
        static private Column_Type[] m_hiddenColumns = { };
        /// <summary>
        /// Both hidden lists are empty. generateJS_HiddenCols therefore emits empty arrays, and the
        /// client script neither skips nor stashes any column.
        /// </summary>
        static private Recycle_Bin_Column[] m_rbHiddenColumns = { };


        // Generates Javascript to represent the standard columns available for the columns type dropdownlist
        protected string generateJS_StandardColumns()
        {
            List<ColTypeDefinition> retVal = new List<ColTypeDefinition>();
            // Walks the enum names rather than the supported array. The output therefore follows
            // Enum.GetNames order, which is by value, not the array's order, and an enum value
            // with two names would appear twice.
            foreach (string colEnum in Enum.GetNames(typeof(Column_Type)))
            {
                Column_Type curColType = (Column_Type)Enum.Parse(typeof(Column_Type), colEnum);

                // Defines whether this column has not been defined
                if (!m_supportedColumnsMap.Contains(curColType)) continue;

                Column curCol = new Column(curColType, 50);
                retVal.Add(new ColTypeDefinition(curCol));
            }
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            // Produces a statement such as STANDARD_COLUMNS =
            // [{"ColumnInfo":{...},"LocalizedText":"..."}]; with no var, so the browser treats it
            // as a page global.
            string retStr = string.Format("{0} = {1};", "STANDARD_COLUMNS", serializer.Serialize(retVal));
            return retStr;
        }

        // Generates Javascript to represent the recycle bin columns available for the columns type dropdownlist
        protected string generateJS_RecycleBinColumns()
        {
            List<ColTypeDefinition> retVal = new List<ColTypeDefinition>();

            // Uses the same enum walk and Column constructor as the standard list, but filters
            // with the recycle bin map.
            foreach (string colEnum in Enum.GetNames(typeof(Column_Type)))
            {
                Column_Type curColType = (Column_Type)Enum.Parse(typeof(Column_Type), colEnum);

                // Defines whether this column has not been defined
                if (!m_supportedRecycleBinColumnsMap.Contains(curColType)) continue;

                Column curCol = new Column(curColType, 50);
                retVal.Add(new ColTypeDefinition(curCol));
            }
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            string retStr = string.Format("{0} = {1};", "RECYCLEBIN_COLUMNS", serializer.Serialize(retVal));
            return retStr;
        }

        // Generates Javscript to represent the available Template columns available for the columns type dropdownlist
        protected string generateJS_ByFields()
        {
            string valueToSet;
            try
            {
                // Any failure in this block, including the repository lookup, falls to the catch
                // and emits an empty list, so the client still finds the global.
                LFSO91Lib.LFDatabase docPro = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(RepositoryName);
                LFSO91Lib.ILFCollection templateFieldList = docPro.GetAllTemplateFields();

                List<ColTypeDefinition> fieldColumnTypes = new List<ColTypeDefinition>();
                foreach (LFSO91Lib.LFTemplateField curFld in templateFieldList)
                {
                    // The HTML-encoded name, not the raw one, is what the Column receives as its
                    // field name.
                    string fieldName = Server.HtmlEncode(curFld.Name);
                    Column fieldCol = new Column(fieldName, 50);
                    fieldColumnTypes.Add(new ColTypeDefinition(fieldCol));
                }

                JavaScriptSerializer serializer = new JavaScriptSerializer();
				string fieldsColumns = string.Format("{0} = {1};", "FIELDS_COLUMNS", serializer.Serialize(fieldColumnTypes));

                    valueToSet = fieldsColumns;
            }
            catch (Exception)
            {

                valueToSet = "FIELDS_COLUMNS = [];";
            }
            return valueToSet;
        }

        // Generates Javscript to represent the available Template Fields columns available for the columns type dropdownlist
        protected string generateJS_ByTemplateFields()
        {
            string valueToSet;
            try
            {
                // Emits each template as a heading entry followed by its fields. For example,
                // templates A with fields x, y and B with z give [A, x, y, B, z]. The client's
                // MoveRight relies on this order to expand a heading into the fields after it.
                LFSO91Lib.LFDatabase docPro = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(RepositoryName);
                LFSO91Lib.ILFCollection templateList = docPro.GetAllTemplates();

                List<ColTypeDefinition> templateColumnTypes = new List<ColTypeDefinition>();
                foreach (LFSO91Lib.LFTemplate curTemp in templateList)
                {
                    string templateName = Server.HtmlEncode(curTemp.Name);
                    templateColumnTypes.Add(new ColTypeDefinition(templateName));

                    // The template indexes its fields from 1 through Count inclusive.
                    for (int i = 1; i <= curTemp.Count; i++)
                    {
                        LFSO91Lib.LFTemplateField curFld = (LFSO91Lib.LFTemplateField)curTemp[i];
                        string fieldName = Server.HtmlEncode(curFld.Name);
                        Column curCol = new Column(fieldName, 50);
                        templateColumnTypes.Add(new ColTypeDefinition(curCol));
                    }
               
                }

                JavaScriptSerializer serializer = new JavaScriptSerializer();
				string templateFieldsColumns = string.Format("{0} = {1};", "TEMPLATE_FIELDS_COLUMNS", serializer.Serialize(templateColumnTypes));

                valueToSet = templateFieldsColumns;
            }
            catch (Exception)
            {
                valueToSet = "TEMPLATE_FIELDS_COLUMNS = [];";
            }
            return valueToSet;
        }

        // Generates JSON object for returning a list of the currently selected columns
        protected string generateJS_SelectedColumns()
        {
            string valueToSet;
            try
            {
                // Reads the saved column choice for the current group from the user's settings for
                // this repository, together with the session object. Any failure yields
                // SELECTED_COLUMNS = [];
                LFSO91Lib.LFDatabase docPro = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(RepositoryName);
                // A group outside the three members gives null here; the next call then throws,
                // which also ends in the empty list.
                ColumnListing browseCols = GetCurrentColumnList();
                List<Column> curCols = browseCols.GetColumnListing(ConnectionManager.GetConnectionManager(Session).GetUserSettings(docPro), WebAccessSession.GetSessionObject(Session));

                List<ColTypeDefinition> curColsTypes = new List<ColTypeDefinition>();
                foreach (Column curCol in curCols)
                {
                    curColsTypes.Add(new ColTypeDefinition(curCol));
                }

				JavaScriptSerializer serializer = new JavaScriptSerializer();
				string selectedColumns = string.Format("{0} = {1};", "SELECTED_COLUMNS", serializer.Serialize(curColsTypes));

				valueToSet = selectedColumns; 
			
			}
            catch (Exception)
            {
                valueToSet = "SELECTED_COLUMNS = [];";
            }
            return valueToSet;
        }

        // Generates the ColType enumeration as a javascript object mapping names to their numeric values
        protected string generateJS_ColTypeEnum()
        {

            // Gives the client the numeric values of ColType, because JavaScriptSerializer writes
            // each column's Type as a number. ColEquals treats two entries as equal when their
            // types match and their SystemType, FieldName or RecycleBinType match, so MoveRight
            // skips a column that is already selected.
            String[] colTypes = Enum.GetNames(typeof(ColType));

            List<string> returnVals = new List<string>();
            foreach (string colTypeStr in colTypes)
            {
                ColType colType = (ColType)Enum.Parse(typeof(ColType), colTypeStr);
                // ToString("d") writes the decimal value, so each pair reads Name:number and the
                // whole statement becomes ColType = {Name:number,...};
                returnVals.Add(string.Format("{0}:{1}", colTypeStr, colType.ToString("d")));
            }

            string[] returnValArr = returnVals.ToArray();
			string output = string.Format("{0} = {1};", "ColType", "{" + string.Join(",", returnValArr) + "}");
			return output;
        }

        protected string generateJS_HiddenCols()
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            // With the current empty arrays this returns HIDDEN_COLUMN_TYPES =
            // [];HIDDEN_RBCOLUMN_TYPES = []; as one string with no separator.
            string output = string.Format("{0} = {1};", "HIDDEN_COLUMN_TYPES", serializer.Serialize(m_hiddenColumns));
            string output2 = string.Format("{0} = {1};", "HIDDEN_RBCOLUMN_TYPES", serializer.Serialize(m_rbHiddenColumns));
            return output + output2;
        }
        #endregion

        // Returns the column listing based on the current column group selected
        protected ColumnListing GetCurrentColumnList()
        {
            ColumnListing browseCols = null;
            // A new listing object is created on each call; a group outside the three members
            // leaves it null.
            switch (CurColumnGroup)
            {
                case ColumnGroup.BROWSE:
                    browseCols = new DisplayColumnListing();
                    break;
                case ColumnGroup.RECYCLE_BIN:
                    browseCols = new RecycleBinColumnListing();
                    break;
                case ColumnGroup.SEARCH:
                    browseCols = new SearchColumnListing();
                    break;
            }

            return browseCols;
        }

        #region support for Client-side callbacks

        public string GetCallbackResult()
        {
            // ASP.NET calls this after RaiseCallbackEvent on the same request and passes the
            // string to the client success handler.
            return callbackResult;
        }
        // Parses the event string that was sent to us
        // Eventstring is JSON object:  {Command : X, Columns : Y}
        public void RaiseCallbackEvent(string eventArgument)
        {
            // Reset before parsing, so the result is empty whatever the command.
            callbackResult = "";
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            // The client sends {Command, Columns}. DeserializeObject returns a string-keyed
            // dictionary for a JSON object, and this cast fails for any other JSON shape.
            IDictionary<string, object> eventValues = (IDictionary<string, object>)serializer.DeserializeObject(eventArgument);
            if (eventValues.ContainsKey("Command"))
            {
                string command = serializer.ConvertToType<string>(eventValues["Command"]);

                // Only this command is handled; any other command, or a missing Command key,
                // changes nothing. An exception thrown below is reported to the client's onFailed
                // handler.
                if (command == "UpdateFolderColumns")
                {
                    // Requires a Columns key. ConvertToType maps each JSON object onto a Column by
                    // property name, which is the shape GetCurrentColumns builds from the
                    // ColumnInfo values.
                    List<Column> columns = serializer.ConvertToType<List<Column>>(eventValues["Columns"]);
                    LFDatabase docPro = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(RepositoryName);
                    ColumnListing browseCols = GetCurrentColumnList();
                    // Saves through the listing for the current group, with the same session and
                    // user settings that GetColumnListing reads.
                    browseCols.SetColumnListing(WebAccessSession.GetSessionObject(Session), ConnectionManager.GetConnectionManager(Session).GetUserSettings(docPro), columns);

                }
            }
        }
        #endregion

        /// <summary>
        /// Resource provider which is used to generate URL's to images.
        /// </summary>
        public IResourceProvider ResourceProvider
        {
            get
            {
                return m_resourceProv;
            }
            set
            {
                m_resourceProv = value;
            }
        }

        // Creates the control members
        private void CreateMembers()
        {
            // Each control is parsed from markup by CreateServerControl, with its visible text
            // taken from StringTable.
            AvailableHeading = CreateServerControl("<asp:Label ID=\"AvailableHeading\" runat=\"server\" Text=\"" + StringTable.GetString("AVAILABLE_COLUMNS") + "\" />");

            AvailableColumns = (System.Web.UI.WebControls.ListBox)CreateServerControl("<asp:ListBox ID=\"AvailableColumns\" runat=\"server\" Width=\"200px\" Height=\"300px\" SelectionMode=\"Multiple\">");

            ErrorMessage = (HtmlGenericControl) CreateServerControl("<div id=\"ErrorMessage\" style=\"color:Red; margin-top: 1em;\" runat=\"server\">");
            ColumnTypes = (System.Web.UI.WebControls.DropDownList)CreateServerControl("<asp:DropDownList ID=\"ColumnTypes\" runat=\"server\"  Width=\"200px\" EnableViewState=\"true\">");

            // m_resourceProv must be set through ResourceProvider before this runs, since every
            // image button asks it for its arrow image URL.
            BttnRight = CreateServerControl("<lf:ImageButton ID=\"BttnRight\" runat=\"server\" Width=\"20px\" Height=\"22px\" AlternateText=\"" + StringTable.GetString("ADD") + "\" ImageUrl=\"" + m_resourceProv.GetResourceURL("images/arrows/column/RightArrow.gif") + "\" />");
            SelectedColumnsHeading = CreateServerControl("<asp:Label ID=\"SelectedColumnsHeading\" runat=\"server\" Text=\"" + StringTable.GetString("CURRENT_COLUMNS") + "\" />");
            SelectedColumns = CreateServerControl("<asp:ListBox ID=\"SelectedColumns\" runat=\"server\" Width=\"200px\" Height=\"320px\" EnableViewState=\"true\">");

            BttnUp = CreateServerControl("<lf:ImageButton ID=\"BttnUp\" runat=\"server\" Width=\"20px\" Height=\"22px\" AlternateText=\"" + StringTable.GetString("UP") + "\" ImageUrl=\"" + m_resourceProv.GetResourceURL("images/arrows/column/UpArrow.gif") + "\" />");
            BttnDown = CreateServerControl("<lf:ImageButton ID=\"BttnDown\" runat=\"server\" Width=\"20px\" Height=\"22px\" AlternateText=\"" + StringTable.GetString("DOWN")+ "\" ImageUrl=\"" + m_resourceProv.GetResourceURL("images/arrows/column/DownArrow.gif") + "\" />");
            BttnRemove = CreateServerControl("<lf:ImageButton ID=\"BttnRemove\" runat=\"server\" ImageUrl=\"" + m_resourceProv.GetResourceURL("images/arrows/column/LeftArrow.gif") + "\" AlternateText=\"" + StringTable.GetString("REMOVE") + "\" />");
            
            SubmitButton = (HtmlButton)CreateServerControl("<button type=\"button\" id=\"SubmitButton\" runat=\"server\" style=\"display:none;\"></button>");
            // Wires the hidden button to SubmitButton_ServerClick.
            SubmitButton.ServerClick += SubmitButton_ServerClick;
        }

        // Creates the dialog body
        protected override void CreateDialogControls(Control Container)
        {
            // Builds the child controls first, because the layout below adds them to Container.
            CreateMembers();

            AppendHtml(Container, "<div style='margin: 10px;'><br/>");

            Container.Controls.Add(ErrorMessage);
            // Four cells in one row: the available heading, group dropdown and list; the add and
            // remove buttons; the selected heading and list; and the up and down buttons.
            AppendHtml(Container, @"<table style='margin-top: 1em;'>
                <tr>
                    <td>");
            Container.Controls.Add(AvailableHeading); BR(Container);
            Container.Controls.Add(ColumnTypes); BR(Container);
            Container.Controls.Add(AvailableColumns);
            AppendHtml(Container, "</td><td>");
            Container.Controls.Add(BttnRight); BR(Container);
            Container.Controls.Add(BttnRemove);
            AppendHtml(Container, "</td><td>");
            Container.Controls.Add(SelectedColumnsHeading); BR(Container);
            Container.Controls.Add(SelectedColumns);
            AppendHtml(Container, "</td><td>");
            Container.Controls.Add(BttnUp); BR(Container);
            Container.Controls.Add(BttnDown);

            AppendHtml(Container, @"</td>
                </tr>
            </table>
        </div>");
            // Added to this control rather than to Container, so it sits outside the dialog body.
            this.Controls.Add(SubmitButton);
            AppendHtml(Container, InitializeScript);
        }


        // Writes all the client side script
        private void WriteScript()
        {

            // Defines OKClick and OnCancel, creates a ColPicker global named after ClientID and
            // runs its Initialize immediately. Initialize pulls hidden columns out of
            // SELECTED_COLUMNS and records their indexes in HIDDEN_ITEMS; GetCurrentColumns puts
            // them back, so [a, h, b] with h hidden shows [a, b] and returns [a, h, b]. Option
            // values read "ListName,index", which lets MoveRight find the model entry through
            // window[name][index]. MoveRight inserts in reverse at one point, which keeps the
            // original order: adding [x, y] at index 2 places x at 2 and y at 3.
            this.Controls.Add(new LiteralControl(@"
    <script type=""text/javascript"">

        function OKClick()
        {
            var colGroup = '" + CurColumnGroup + @"';
            var repoName = '" + RepositoryName + @"';
            var cols = " + this.ClientID + @".GetCurrentColumns();
            
            if(colGroup.toLowerCase() == 'browse') {
                " + this.ClientID + @".UpdateFolderColumns(cols);
            }
            return false;
        }

        function OnCancel()
        {
            " + CADialog.ClientObjectId + @".close();
        }

        var " + this.ClientID + @" = new ColPicker();

function ColPicker()
{
    var thisobj = this;
    this.UpdateFolderColumns = function(cols)
    {
        function onSuccess(result, context)
        {
            function func()
            {
                " + CADialog.ClientObjectId + @".close();
                " + m_colChange + @"();
            }
            setTimeout(func, 10);
        }

        function onFailed(err)
        {
            if (err != '" + StringTable.GetString("REQUEST_CANCELLED") + @"Request cancelled')
                alert('" + StringTable.GetString("AN_ERROR_OCCURED_PROMPT") + @" ' + err);
        }

        top.KillPendingCallbacks('ColPicker');
        var params = {Command: 'UpdateFolderColumns', Columns: cols};
        var args = Sys.Serialization.JavaScriptSerializer.serialize(params);
        var context = {callee: 'ColPicker', time: new Date()};
        function callserver(){
            " + this.Page.ClientScript.GetCallbackEventReference(this, "args", "onSuccess", "context", "onFailed", true) + @";
        }
        setTimeout(callserver, 10);
    };

    this.GetCurrentColumns = function() {
        var retVal = []
        for(var i = 0;i < SELECTED_COLUMNS.length;i++) {
            retVal.push(SELECTED_COLUMNS[i].ColumnInfo);
        }
        
        for(var i = 0;i < HIDDEN_ITEMS.length;i++) {
            Array.insert(retVal,HIDDEN_ITEMS[i].Index,HIDDEN_ITEMS[i].Value);
        }
        return retVal;
    };
    
    
    this.PopulateList = function(listEl,modelListArrayName) {
        var modelListArray = window[modelListArrayName];
        for(var i = 0;i < modelListArray.length;i++) {
        
            // Skip this entry if it is on the hidden list
            if(modelListArray[i].ColumnInfo && 
               ( (modelListArray[i].ColumnInfo.Type == ColType.System     && Array.contains(HIDDEN_COLUMN_TYPES,modelListArray[i].ColumnInfo.SystemType)) ||
                 (modelListArray[i].ColumnInfo.Type == ColType.RecycleBin && Array.contains(HIDDEN_RBCOLUMN_TYPES,modelListArray[i].ColumnInfo.RecycleBinType)) ) ) {
                continue;
            }
        
            var elOptNew = document.createElement('option');
            
            if(!modelListArray[i].ColumnInfo) {
                elOptNew.text = String.format('-- {0} --',modelListArray[i].LocalizedText);
                elOptNew.className = 'ColumnSelectDummy';
            } else {
                elOptNew.text = modelListArray[i].LocalizedText;
                elOptNew.className = '';
            }
            elOptNew.value = String.format('{0},{1}',modelListArrayName,i);
            try {
                listEl.add(elOptNew, null); // standards compliant; doesn't work in IE
            }
            catch(ex) {
                listEl.add(elOptNew); // IE only
            }            
        }
    };

    this.ClearAvailableList = function() {
        var availListEl = $get('" + AvailableColumns.ClientID + @"');
        availListEl.length = 0;
//            while (availListEl.length > 0)
//            {
//                availListEl.remove(availListEl.length - 1);
//            }
    };
    
    this.PopulateAvailableList = function() {
        var dropdownEl = $get('" + ColumnTypes.ClientID + @"');
        var columnList = window[dropdownEl.value];
        var availListEl = $get('" + AvailableColumns.ClientID + @"');
        thisobj.PopulateList(availListEl,dropdownEl.value);
    };

    this.RefreshAvailableList = function() {
        thisobj.ClearAvailableList();
        thisobj.PopulateAvailableList();
    };

    this.MoveUp = function(sender,args) {

        sender.preventDefault();
        sender.stopPropagation();

        var selectedColumn = $get('" + SelectedColumns.ClientID + @"');
        var selectedIndex = selectedColumn.selectedIndex;

        // Validate command
        if(selectedIndex == -1 || selectedIndex == 0 ) {
            return false;
        }
        
        // Update the model
        var temp = SELECTED_COLUMNS[selectedIndex];
        SELECTED_COLUMNS[selectedIndex] = SELECTED_COLUMNS[selectedIndex - 1];
        SELECTED_COLUMNS[selectedIndex - 1] = temp;
        
        // Update the view
        thisobj.RefreshCurrentColumns();
        selectedColumn.selectedIndex = selectedIndex - 1;            

        return false;
    };

    this.MoveDown = function(sender,args) {
    
        sender.preventDefault();
        sender.stopPropagation();
        
        var selectedColumn = $get('" + SelectedColumns.ClientID + @"');
        var selectedIndex = selectedColumn.selectedIndex;

        // Validate command
        if(selectedIndex == -1 || selectedIndex == selectedColumn.length-1 ) {
            return false;
        }
        
        // Update the model
        var temp = SELECTED_COLUMNS[selectedIndex];
        SELECTED_COLUMNS[selectedIndex] = SELECTED_COLUMNS[selectedIndex + 1];
        SELECTED_COLUMNS[selectedIndex + 1] = temp;
        
        // Update the view
        thisobj.RefreshCurrentColumns();
        selectedColumn.selectedIndex = selectedIndex + 1;
                    
        // Update the Stored Items
        return false;
    };

    this.RemoveColumn = function(sender,args) {
    
        sender.preventDefault();
        sender.stopPropagation();

        var selectedColumn = $get('" + SelectedColumns.ClientID + @"');
        var selectedIndex = selectedColumn.selectedIndex;
        
        // Validate command
        if(selectedIndex == -1) {
            return false;
        }
        
        // Update the model
        SELECTED_COLUMNS.splice(selectedIndex,1);
        
        // Update the view
        thisobj.RefreshCurrentColumns();
        if(selectedIndex < selectedColumn.length) {
            selectedColumn.selectedIndex = selectedIndex;
        }            
                    
        return false;
    };

    this.MoveRight = function(sender,args) {
        sender.preventDefault();
        sender.stopPropagation();

        var availListEl = $get('" + AvailableColumns.ClientID + @"');
        var selectedColumn = $get('" + SelectedColumns.ClientID + @"');
        var insertPoint = selectedColumn.selectedIndex == -1 ? selectedColumn.length : selectedColumn.selectedIndex + 1;
        var addColumnList = [];
        
        // Get the Selected Objects here
        for(var i = 0;i < availListEl.options.length;i++) {
            if(availListEl.options[i].selected) {
                var params = availListEl.options[i].value.split(',');
                var value = window[params[0]][params[1]];
                if (!value.ColumnInfo) // it's a template
                {
                    for (var j=Number(params[1]) + 1; j < window[params[0]].length; ++j)
                    {
                        value = window[params[0]][j];
                        if (!value.ColumnInfo)
                            break;
                        addColumnList.push(value);
                    }
                }
                else
                    addColumnList.push(value);
            }
        }
        
        // Remove duplicates (ones already in the selected list)
        for(var i = addColumnList.length-1;i >= 0 ;i--) {
            for(var j = 0;j < SELECTED_COLUMNS.length;j++) {
                if(!addColumnList[i].ColumnInfo || ColEquals(addColumnList[i],SELECTED_COLUMNS[j])) {
                    addColumnList.splice(i,1);
                    break;
                }
            }
        }

        // Insert into the SELECTED_COLUMNS list            
        for(var i = addColumnList.length-1;i >= 0 ;i--) {
            Array.insert(SELECTED_COLUMNS,insertPoint,addColumnList[i]);
        }          
        
        // Update the view
        thisobj.RefreshCurrentColumns();
        if(insertPoint < selectedColumn.length) {
            selectedColumn.selectedIndex = insertPoint;
        }                       
        return false;
    };

    this.RefreshCurrentColumns = function() {
        var selectedListEl = $get('" + SelectedColumns.ClientID + @"');
        selectedListEl.length = 0;
        thisobj.PopulateList(selectedListEl,'SELECTED_COLUMNS');
    };
    
    this.Initialize = function() {
        var dropdownEl = $get('" + ColumnTypes.ClientID + @"');
        var bttnUpEl = $get('" + BttnUp.ClientID + @"');
        var bttnDownEl = $get('" + BttnDown.ClientID + @"');
        var bttnRightEl = $get('" + BttnRight.ClientID + @"');
        var bttnRemoveEl = $get('" + BttnRemove.ClientID + @"');

        // Remove and store Hidden Columns
        var selColList = SELECTED_COLUMNS;
        HIDDEN_ITEMS = [];
        for(var i = 0;i < selColList.length;i++) {
            if(selColList[i].ColumnInfo && 
               ( (selColList[i].ColumnInfo.Type == ColType.System     && Array.contains(HIDDEN_COLUMN_TYPES,selColList[i].ColumnInfo.SystemType)) ||
                 (selColList[i].ColumnInfo.Type == ColType.RecycleBin && Array.contains(HIDDEN_RBCOLUMN_TYPES,selColList[i].ColumnInfo.RecycleBinType)) ) ) {

               var valArr = selColList.splice(i,1);
               HIDDEN_ITEMS.push({ Index : i, Value : valArr[0].ColumnInfo});
            }
        }

        thisobj.RefreshAvailableList();
        thisobj.RefreshCurrentColumns();

        $addHandler(dropdownEl,'change',thisobj.RefreshAvailableList);
        $addHandler(bttnUpEl,'click',thisobj.MoveUp);
        $addHandler(bttnDownEl,'click',thisobj.MoveDown);
        $addHandler(bttnRightEl,'click',thisobj.MoveRight);
        $addHandler(bttnRemoveEl,'click',thisobj.RemoveColumn);

        if(document.all) {
            $addHandler(bttnUpEl,'dblclick',thisobj.MoveUp);
            $addHandler(bttnDownEl,'dblclick',thisobj.MoveDown);
        }

    }
    };
    " + ClientID + @".Initialize();

    function ColEquals (l,r) {
        if(l === r) {
            return true;
        }
        
        // If ColumnInfo is defined for both l and r
        if(l.ColumnInfo && r.ColumnInfo) {
            // Check if ColType's are equal
            if(l.ColumnInfo.Type != r.ColumnInfo.Type) {
                return false;
            }
            // ColType's are equal
            var curColType = l.ColumnInfo.Type
            switch(curColType) {
                case ColType.System:
                    return(l.ColumnInfo.SystemType == r.ColumnInfo.SystemType);
                case ColType.UserDefined:
                    return(l.ColumnInfo.FieldName == r.ColumnInfo.FieldName);
                case ColType.RecycleBin:
                    return(l.ColumnInfo.RecycleBinType == r.ColumnInfo.RecycleBinType);
                case ColType.COLUMN_TYPE_ENTRYTYPE_INV:
                    return(false);                    
                default:
                    return(false);                    
            }
        }
        return false;
    }
</script>"));
        }

    }
}
