/*
 * Shows the version history of one repository entry in a browser-side LF.VersioningGrid. During
 * OnLoad the control can write script tags for dojo and the grid component, and then builds an
 * initialization function. Inside that function, CreateGridLayout turns localized headers and
 * column widths into a JavaScript layout literal kept in m_gridLayout, and LoadVerioningData
 * serializes the entry's version rows to JSON; both are embedded in the script. The function is
 * registered with dojo.addOnLoad so it runs once dojo is ready. OpenSearchLink, also defined here,
 * writes a search-description link element when it is enabled.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Script.Serialization;
using Obnevio.WebAccess.Resources;
using Obnevio.WebAccess.Common;
using LFSO91Lib;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common.Controls
{
    /// <summary>
    /// Summary description for VersioningGrid.
    /// </summary>
	[ DefaultProperty( "Text" ),
	ToolboxData( "<{0}:VersioningGrid runat=server></{0}:VersioningGrid>" )]
	public class VersioningGrid : WebControl, INamingContainer
	{
        #region public string RepositoryName {get;set;}

        /// <summary>
        /// The repository name is used to look up the connection from the session, both for the
        /// feature check in CreateGridLayout and for loading the versions.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue("")]
        [Localizable(true)]
        [Bindable(true)]
        public string RepositoryName
        {
            get
            {
                string value = (string)ViewState["RepositoryName"];
                if (value != null)
                    return value;
                else
                    return string.Empty;
            }

            set
            {
                ViewState["RepositoryName"] = value;
            }
        }
		#endregion

        #region public string EntryID {get;set;}

        /// <summary>
        /// Entry ID
        /// </summary>
        [Bindable(true)]
        [DefaultValue("")]
        [Category("Appearance")]
        [Localizable(true)]
        public string EntryID
        {
            // Kept as a string. LoadVerioningData treats an empty value or "-1" as having no
            // entry, and otherwise parses it as an integer.
            get
            {
                string value = (string)ViewState["EntryID"];
                if (value != null)
                    return value;
                else
                    return string.Empty;
            }

            set
            {
                ViewState["EntryID"] = value;
            }
        }
        #endregion

        #region public bool AutoLoadJavascript = true;

        /// <summary>
        /// Load required javascript as soon as possible.
        /// Default = true
        /// </summary>
        [Category("Data")]
        [Bindable(true)]
		[DefaultValue(true)]
        [Localizable(true)]
        public bool AutoLoadJavascript
        {
            // An unset ViewState slot counts as true, so script tags are written unless the page
            // turns them off.
            get
            {
                if (null == ViewState["SelfLoadJavascript"])
                    return true;
                else
                    return (bool)ViewState["SelfLoadJavascript"];
            }

            set
            {
                ViewState["SelfLoadJavascript"] = value;
            }
        }
		#endregion

        #region public string JavascriptSource {get;set;}

        /// <summary>
        /// Control javascript source folder
        /// "js-src" when not set
        /// </summary>
        [Category("Data")]
        [Localizable(true)]
        [DefaultValue("js-src")]
        [Bindable(true)]
        public string JavascriptSource
        {
            // Null falls back to "js-src". An explicitly set empty string is returned as it is,
            // which gives script paths that begin directly with dojo/ and comp/.
            get
            {
                string value = (string)ViewState["JavascriptSource"];
                if (value != null)
                    return value;
                else
                    return "js-src";
            }
            set
            {
                ViewState["JavascriptSource"] = value;
            }
        }
        #endregion

        #region public string ClientOnInitialize {get;set;}
        /// <summary>
        /// Javascript to execute after all control initialization is done.
        /// It is appended to the body of the generated initialization function.
        /// </summary>
        [Bindable(true)]
        [DefaultValue("")]
        [Category("Behavior")]
        [Localizable(true)]
        public string ClientOnInitialize
        {
            get
            {
                // Empty by default, in which case nothing extra is appended to the initialization
                // function.
                string value = (string)ViewState["ClientOnInitialize"];
                if (value != null)
                    return value;
                else
                    return "";
            }

            set
            {
                ViewState["ClientOnInitialize"] = value;
            }
		}
		#endregion

		/// <summary>
		/// Container for the grid DOM nodes
		/// </summary>
		protected Panel m_containerDiv;

		/// <summary>
		/// Control class initialization script
		/// </summary>
		protected LiteralControl m_scriptLoader;

		/// <summary>
		/// Generates a string representing version grid layout.
		/// </summary>
		private string m_gridLayout = null;
        
		/// <summary>
		/// Initializes grid layout
		/// </summary>
		private void CreateGridLayout()
		{ 
			// The repository is fetched only to ask whether its server has the digital signature
			// feature, which decides whether the signatures column is added.
			LFDatabase repo = WebAccessSession.GetSessionObject(Page.Session).ConnectionManager.GetRepositoryByName(RepositoryName);
			// Column widths come from the string table as text, so they can be localized. Any
			// value that does not parse as an integer falls back to the default below.
			string versionColWidth = Obnevio.WebAccess.Resources.StringTable.GetString("_VER_HIST_NUMBER_COL_WIDTH");
			string createdByColWidth = Obnevio.WebAccess.Resources.StringTable.GetString("_VER_HIST_CREATED_BY_COL_WIDTH");
			string createDateTimeColWidth = Obnevio.WebAccess.Resources.StringTable.GetString("_VER_HIST_CREATE_TIME_COL_WIDTH");
			string changesColWidth = Obnevio.WebAccess.Resources.StringTable.GetString("_VER_HIST_CHANGES_COL_WIDTH");
			string commentsColWidth = Obnevio.WebAccess.Resources.StringTable.GetString("_VER_HIST_COMMENT_COL_WIDTH");
			string labelsColWidth = Obnevio.WebAccess.Resources.StringTable.GetString("_VER_HIST_LABELS_COL_WIDTH");
			string signaturesColWidth = Obnevio.WebAccess.Resources.StringTable.GetString("_VER_HIST_SIGNATURES_COL_WIDTH");
			int versionWidth;
			int createdByWidth;
			int createDateTimeWidth;
			int changesWidth;
			int commentsWidth;
			int labelsWidth;
			int signaturesWidth;
			
			// For example, a table value of "80" gives an 80px version column, while "" or "80px"
			// fails TryParse and gives 72.
			if (!int.TryParse(versionColWidth, out versionWidth))
			{
				versionWidth = 72; // default
			}

			if (!int.TryParse(createdByColWidth, out createdByWidth))
			{
				createdByWidth = 92; // default
			}

			if (!int.TryParse(createDateTimeColWidth, out createDateTimeWidth))
			{
				createDateTimeWidth = 123; // default
			}

			if (!int.TryParse(changesColWidth, out changesWidth))
			{
				changesWidth = 123; // default
			}

			if (!int.TryParse(commentsColWidth, out commentsWidth))
			{
				commentsWidth = 150; // default        
			}

			if (!int.TryParse(labelsColWidth, out labelsWidth))
			{
				labelsWidth = 70; // default
			}

			if (!int.TryParse(signaturesColWidth, out signaturesWidth))
			{
				signaturesWidth = 123; // default
			}

			string declarationTemplate = "{{ name: \"{0}\", field: {1} , width:\"{2}px\", styles: \"{3}\"," 
											+ string.Format("formatter: waWindow.{0}.formatCellData", ClientID) + "}},";
			// The same template with a different formatter function, so only the signatures column
			// is drawn by formatSignatureData.
			string declarationSignatureTemplate = declarationTemplate.Replace("formatCellData", "formatSignatureData");

			// escape double quotes from localized resrouce strings
			string versionHeader      = StringTable.GetString("VERSION").Replace("\"", "\\\"");
			//prevent the grid from line breaking on a space
			string createdByHeader    = StringTable.GetString("CREATED_BY").Replace("\"", "\\\"").Replace(' ', '\u00A0');
			string createDateTimeHeader = StringTable.GetString("CREATED_DATE_TIME").Replace("\"", "\\\"").Replace(' ', '\u00A0');
			string changesHeader      = StringTable.GetString("CHANGES").Replace("\"", "\\\"");
			string commentsHeader     = StringTable.GetString("COMMENTS").Replace("\"", "\\\"");
			string labelsHeader       = StringTable.GetString("LABELS").Replace("\"", "\\\"");
			string signaturesHeader   = StringTable.GetString("SIGNATURES").Replace("\"", "\\\"");

			// append each built-in col
			StringBuilder grid = new StringBuilder("[{ cells: [[");
			// The field value is an index into each data row from LoadVerioningData. The field
			// number, not the column's position in this list, picks the value shown.
			grid.AppendFormat(declarationTemplate, versionHeader, 0, versionWidth, "text-align: center;");
			grid.AppendFormat(declarationTemplate, createdByHeader, 1, createdByWidth, string.Empty);
			grid.AppendFormat(declarationTemplate, createDateTimeHeader, 2, createDateTimeWidth, string.Empty);
			grid.AppendFormat(declarationTemplate, commentsHeader, 4, changesWidth, string.Empty);
			grid.AppendFormat(declarationTemplate, labelsHeader, 3, commentsWidth, string.Empty);
			grid.AppendFormat(declarationTemplate, changesHeader, 6, labelsWidth, string.Empty);
			// The feature name must match the server's string exactly. Without the feature the
			// layout has six columns, and row index 5 is never shown.
			if (repo.Server.HasFeature("Digital Signature"))
			{
				grid.AppendFormat(declarationSignatureTemplate, signaturesHeader, 5, signaturesWidth, string.Empty);
			}

			// Closes the single cell row and the single view, giving [{ cells: [[ ... ]]}].
			grid.Append("]]}]");

			m_gridLayout = grid.ToString();
		}

        /// <summary>
        /// Public constructor
        /// </summary>
        public VersioningGrid()
        {
            // container div
            m_containerDiv = new Panel();
            // A fixed ID. Because this control is a naming container, the div's client ID is
            // prefixed with the grid's own ClientID, so several grids on one page do not collide.
            m_containerDiv.ID = "container";
            Controls.Add(m_containerDiv);

            // script loader
            m_scriptLoader = new LiteralControl();
            Controls.Add(m_scriptLoader);
        }

        /// <summary>
        /// Emmit inital javascript for control initialization
        /// Control object is saved to global variable to be accessible by all componnents.
        /// </summary>
        public string GetInitializeScript()
		{
			// The layout is built here so it matches the current request's strings and server
			// features. This needs Page.Session, so the method works only once the control is on a
			// page.
			CreateGridLayout();
			StringBuilder script = new StringBuilder();

			// Create script instance
			script.Append("function Initialize_" + ClientID + "() {");
			// The object is created and stored on waWindow before initialize runs, because the
			// layout's formatter entries refer to waWindow.<ClientID> and are evaluated as part of
			// that call.
			script.AppendFormat("waWindow.{0} = new LF.VersioningGrid();",ClientID);
			// The arguments are the grid DOM ID "<ClientID>_grid", the container node, the layout
			// literal, two zeros, a column-type map that marks column 0 as int and column 2 as
			// datetime, and the help URL for the versions page.
			script.AppendFormat("waWindow.{0}.initialize('{0}_grid', dojo.byId('{1}'), {2}, 0, 0, {3},'{4}');", ClientID, m_containerDiv.ClientID, m_gridLayout, "{ colType_0: 'int', colType_2: 'datetime' }", Configuration.GetHelpUrl("#Versions.htm"));
			// Row data goes in as a JSON array literal, or "[]" when there is no entry to show.
			script.AppendFormat("waWindow.{0}.loadData({1});", ClientID, LoadVerioningData());
            //user supplied code, see ClientOnInitialize
            if (ClientOnInitialize.Length > 0)
            {
                script.Append(ClientOnInitialize);
            }
            script.Append("}");

            // Register script for initialization
            script.Append("dojo.addOnLoad(Initialize_" + ClientID + ");");

            return script.ToString();

        }

        protected override void OnLoad(EventArgs e)
        {
			const string COMP_EXT = ".js";
			const string DOJO_SCRIPT = "dojo.js";

            // The base OnLoad runs first, and the script tags and startup script are then rebuilt
            // from the current property values.
            base.OnLoad(e);

            // Load required javascript as soon as possible
            if (AutoLoadJavascript)
            {
                StringBuilder scriptSrcToLoad = new StringBuilder();
				string scriptFolder = JavascriptSource;
				// A non-empty folder gains a trailing slash: "js-src" becomes "js-src/", "js-src/"
				// stays as it is, and an empty folder stays empty.
				if (scriptFolder.Length > 0 && !scriptFolder.EndsWith("/"))
					scriptFolder += "/";
				scriptSrcToLoad.AppendFormat("<script type='text/javascript' src='{0}dojo/{1}' djConfig='parseOnLoad: true'></script>", scriptFolder, DOJO_SCRIPT);

				
				// Loads comp/VersioningGrid.js from the same folder as dojo, after dojo.js,
				// because the component is written after the dojo tag.
				scriptSrcToLoad.AppendFormat("<script type='text/javascript' src='{0}comp/VersioningGrid{1}'></script>", scriptFolder, COMP_EXT);
				

                // The literal sits after the container div in Controls, so these tags render after
                // the div.
                m_scriptLoader.Text = scriptSrcToLoad.ToString();
            }
            else
            {
                m_scriptLoader.Text = "";
            }

            // Add startup script to initialize the grid control
            ClientScriptManager scriptManager = this.Page.ClientScript;
            // The repository is queried on every load, postbacks included, because the layout and
            // the data are rebuilt each time.
            string clientScript = GetInitializeScript();
            // The key is ClientID plus "Initialize"; registering the same key again in one request
            // is ignored.
            scriptManager.RegisterStartupScript(this.GetType(), this.ClientID + "Initialize", clientScript, true);

        }

        // This control doesn't follow the API model that other controls follow
        // Children controls are the Panel and LiteralControl and need to be rendered
		protected override void RenderContents(HtmlTextWriter output)
		{
			// Both children are rendered: the container div first, then the script tags.
			foreach (Control c in Controls)
				c.RenderControl(output);
		}

        private string LoadVerioningData()
        {
            // With no repository, no entry, or an entry ID of "-1", the method returns an empty
            // JSON array without touching the repository.
            if (string.IsNullOrEmpty(this.RepositoryName) || string.IsNullOrEmpty(this.EntryID) || this.EntryID == "-1")
            {
                return "[]";
            }

            ConnectionManager connectionManager = Obnevio.WebAccess.Common.ConnectionManager.GetConnectionManager(Page.Session);
            LFDatabase             db                   = connectionManager.GetRepositoryByName(RepositoryName);
            // int.Parse throws on a non-numeric ID, and the cast throws when the entry is not a
            // document.
            LFDocument             le                   = (LFDocument)db.GetEntryByID(int.Parse(EntryID));
		
			VersioningManager.GetVersionHistories(le);

			// The wrapper is built with the current page's Server and Session, and with
			// DateTime.MinValue as its first argument.
			VersioningWrapper vWrapper = new VersioningWrapper(DateTime.MinValue, Page.Server, Page.Session);
			vWrapper.SummarizeVersionControlData(le, le.PLockData);

			// Each inner array is one grid row, read through the field indexes declared in
			// CreateGridLayout.
			string[][] vers = vWrapper.VersioningData;

			JavaScriptSerializer serializer = new JavaScriptSerializer();
			// Serializes the jagged array to nested JSON arrays; for example, two rows of two
			// strings become [["a","b"],["c","d"]].
			return serializer.Serialize(vers);
		}
	}

	/// <summary>
	/// Renders a link to the OpenSearch file when enabled.
	/// </summary>
	public class OpenSearchLink : Control
	{
		public OpenSearchLink ()
		{
			// The link is rendered by default; a page must set Enable to false to suppress it.
			Enable = true;
		}

		/// <summary>
		/// The repository name to use within the OpenSearch file.
		/// </summary>
		public string Repository { get; set; }

		/// <summary>
		/// Turns on or off whether or not the link should be rendered.
		/// </summary>
		public bool Enable { get; set; }

		protected override void Render (HtmlTextWriter writer)
		{
			// When disabled, the control writes nothing at all.
			if (Enable != true)
			{
				return;
			}

			// WriteBeginTag writes "<link" without closing it, so the attributes follow directly
			// and the final write closes the element itself.
			writer.WriteBeginTag("link");
			writer.WriteAttribute("rel", "search");
			writer.WriteAttribute("type", "application/opensearchdescription+xml");
			// Builds the href from the current request URL and the repository name; the final true
			// makes the writer HTML-encode the attribute value.
			writer.WriteAttribute("href",
				string.Format("OpenSearch.aspx?path={0}&db={1}", Context.Request.Url, this.Repository),
				true);
			// The title is the repository name after a fixed prefix, and it is also HTML-encoded.
			writer.WriteAttribute("title", "Obnevio: " + this.Repository, true);
			writer.Write(" />");
		}
	}
}
