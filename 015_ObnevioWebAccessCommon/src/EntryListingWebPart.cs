/*
 * Shows a SharePoint web part that lists a document repository's folders and entries, with a quick
 * bar, column picker, import, new-folder and scanning dialogs, and a clickable breadcrumb. The
 * constructor builds the child controls, and the property setters pass the repository name and
 * URLs on to them. OnInit writes style and script includes and logs the session into the
 * repository through GetDB. It sets ReposError when that fails, and OnLoad then skips all client
 * wiring. OnLoad attaches client handlers and a generated script block. That script calls back to
 * the server with JSON commands, which RaiseCallbackEvent handles, leaving the answer in
 * callbackResult for GetCallbackResult.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web;
using System.Web.SessionState;
using System.Web.Script.Serialization;
using System.Text;
using System.Drawing.Design;
using LFSO91Lib;
using System.Collections;
using Obnevio.WebAccess.Common.Controls;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Resources;
using System.Resources;
using System.Collections.Generic;
using Obnevio.WebAccess.Common.Util;
using System.Configuration;
using Microsoft.SharePoint.WebPartPages;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// As ICallbackEventHandler, the part receives the breadcrumb and new-folder requests that the
    /// generated script sends through the page's callback reference.
    /// </summary>
    public class EntryListingWebPart : System.Web.UI.WebControls.WebParts.WebPart, ICallbackEventHandler 
    {
        /// <summary>
        /// The child controls below are created once in the constructor and added to Controls in a
        /// fixed order; ShowError later hides and removes most of them.
        /// </summary>
        private EntryListingControl m_entryListingControl;
        private LiteralControl m_breadCrumb;
        private WebPartQuickBar m_quickBar;
        private ColumnPickerControl m_colPicker;
        private ImportDialog m_importDlg;
        private ScanningDialog m_scanDialog;
        private LiteralControl m_notConfiguredMsg;
        private NewFolderDialog m_newFolderDlg;
        /// <summary>
        /// Starts at 1 to match DefaultValue(1); GetStartingFolderID uses it only when the entry
        /// with this ID turns out to be a folder.
        /// </summary>
        private int m_startingFolderID = 1;
        /// <summary>
        /// Counts the parent steps from the starting folder up to the root entry with ID 1;
        /// GetStartingFolderID fills it in and GetScriptControl bakes it into the breadcrumb loop
        /// as its first index.
        /// </summary>
        private int m_startingDepth;
        /// <summary>
        /// Set when logging in during OnInit fails, so OnInit stops early and OnLoad emits no
        /// client script; the ObnevioServer and ObnevioRepository setters clear it.
        /// </summary>
        private bool m_reposError = false;
        private string m_webaccessUrl = "";
        private string m_lfserver = "";
        private string m_lfrepos = "";
        /// <summary>
        /// RaiseCallbackEvent writes this and GetCallbackResult reads it in the same callback
        /// request, so it carries one answer from the first call to the second.
        /// </summary>
        private string callbackResult;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="EntryListingWebPart"/> class.
        /// </summary>
        public EntryListingWebPart()
        {
            ConnectionManager.DatabaseCount = 10; // make sure we have connections for everybody              
            // OnLoad sizes the listing from these values: the listing gets Height minus 74 pixels,
            // so the default 350 gives 276.
            Height = (Unit)350;
            Width = (Unit)500;
            Style["overflow"] = "hidden";

            // Its text, the empty span with id myfolderpath, is set in OnLoad; the generated
            // SetupBreadCrumb script fills that span.
            m_breadCrumb = new LiteralControl();

            //intialize the config part first      
            Configuration.SetConfiguration(new WebPartConfiguration(this));

            // ControllerID must match the global myController variable that the generated
            // Initialize function assigns.
            m_quickBar = new WebPartQuickBar();            
            m_quickBar.ID = "quickbar";
            // Script loading is off on the children because OnInit writes the script includes for
            // the whole part itself.
            m_quickBar.AutoLoadJavascript = false;
            m_quickBar.ControllerID = "myController";

            // Its ClientID becomes a global script name, top.<ClientID>, which the generated
            // script uses to refresh, navigate and read the current folder.
            m_entryListingControl = new EntryListingControl();
            m_entryListingControl.ID = "_entryListingControl";
            m_entryListingControl.Visible = true;
            m_entryListingControl.AllowMultiSelect = false;
            m_entryListingControl.AutoLoadJavascript = false;

            // By default we set the an export mode of All for all parts. This way if a customer chooses to
            // export the part, all fo their personalization settings will be carried over to the target environment.
            ExportMode = WebPartExportMode.All;            
            
            m_colPicker = new ColumnPickerControl();
            m_colPicker.ID = "col_picker";
            // This names the RefreshListing function defined in the script that GetScriptControl
            // builds.
            m_colPicker.OnColumnChange = "RefreshListing";

            m_importDlg = new ImportDialog();
            m_importDlg.ID = "importDlg";
            // GetResourceURL never reads its Page argument; it resolves the path from the current
            // SharePoint web, so the call also works here in the constructor.
            m_importDlg.ImagePath = GetResourceURL(Page, "images/");

            m_newFolderDlg = new NewFolderDialog();
            m_newFolderDlg.ID = "newFolder";            

            m_scanDialog = new ScanningDialog();
            m_scanDialog.ID = "ScanDlg";

            // Stays hidden until OnPreRender finds the server or repository name missing.
            m_notConfiguredMsg = new LiteralControl();
            m_notConfiguredMsg.Visible = false;

            // The add order is the render order: breadcrumb, quick bar, listing, message, then the
            // dialogs. OnInit later inserts the script includes at index 0, ahead of all of these.
            Controls.Add(m_breadCrumb);
            Controls.Add(m_quickBar);
            Controls.Add(m_entryListingControl);
            Controls.Add(m_notConfiguredMsg);
            Controls.Add(m_colPicker);
            Controls.Add(m_importDlg);
            Controls.Add(m_newFolderDlg);
            Controls.Add(m_scanDialog);
        }

        /// <summary>
        /// Called from OnInit; fills the title, description and not-configured text from the
        /// localized string table.
        /// </summary>
        private void SetStrings()
        {
            Description = StringTable.GetString("WEBPART_PAGE_DESCRIPTION");
            Title = StringTable.GetString("WEBPART_PAGE_TITLE");
            m_notConfiguredMsg.Text = StringTable.GetString("WEBPART_NOT_CONFIGURED_MESSAGE");
        }

        /// <summary>
        /// Only the server and repository names are required; a part with no web access URL still
        /// lists entries, but double-clicking a document shows an alert instead of opening it.
        /// </summary>
        private bool IsConfigured
        {
            get
            {
                return (!String.IsNullOrEmpty(ObnevioServer) && !String.IsNullOrEmpty(ObnevioRepository));
            }
        }

        /// <summary>
        /// Gets or sets the starting folder ID.
        /// </summary>
        /// <value>The starting folder ID.</value>
        [WebPartStorage(Storage.Personal), DefaultValue(1), Personalizable(PersonalizationScope.User), WebBrowsable(true),
        Category("Obnevio"), WebPartDisplayName("STARTING_FOLDER_ID_FRIENDLY_NAME"), WebPartDescription("STARTING_FOLDER_ID_DESCRIPTION")]
        public int StartingFolderID
        {
            get { return m_startingFolderID; }
            set { m_startingFolderID = value; }
        }

        /// <summary>
        /// The display column listing valid custom columns for inheriting the display columns.
        /// </summary>
        /// <value>The value for UseMyColumns is always false.</value>
        [WebPartStorage(Storage.Shared), DefaultValue(false), Personalizable(PersonalizationScope.Shared), WebBrowsable(true),
        Category("Obnevio"), WebPartDisplayName("USE_MY_COLUMNS_FRIENDLY_NAME"), WebPartDescription("USE_MY_COLUMNS_DESCRIPTION")]
        public bool UseMyColumns
        {
            get
            {
                return false;
            }

            // The setter works as a command. Setting true reads the current user's column settings
            // for the folder the listing last requested, and stores them through DisplayColumns.
            // Setting false does nothing. It needs a live Page and session, because GetDB may log
            // in.
            set
            {
                if (value)
                {
                    LFDatabase db = GetDB();
                    int folderID = m_entryListingControl.LastRequestedFolder;
                    string columns = ColumnListing.ToString((new DisplayColumnListing().GetFolderColumnListing(
                        ConnectionManager.GetConnectionManager(Page.Session).GetUserSettings(db),
                        (LFFolder)((ILFDatabase)db).GetEntryByID(folderID))));

                    // A serialized listing that comes out empty is dropped by the DisplayColumns
                    // setter, so the previous columns stay.
                    DisplayColumns = columns;
                }
            }
        }

        /// <summary>
        /// True if the new folder option is enabled.
        /// </summary>
        [DefaultValue(true), Personalizable(PersonalizationScope.Shared), WebBrowsable(true),
        Category("Obnevio"), WebPartDisplayName("ALLOW_CREATION_FRIENDLY_NAME"), WebPartDescription("ALLOW_CREATION_DESCRIPTION")]
        public bool AllowCreation
        {
            // The value lives in the quick bar itself, so the part has no field of its own for it.
            get
            {
                return m_quickBar.AllowCreation;
            }
            set
            {
                m_quickBar.AllowCreation = value;
            }
        }

        /// <summary>
        /// Gets or sets the web access URL.
        /// </summary>
        /// <value>The web access URL.</value>
        [WebPartStorage(Storage.Shared), WebBrowsable(true), Personalizable(PersonalizationScope.Shared), DefaultValue(""),
        Category("Obnevio"), WebPartDisplayName("WEB_ACCESS_URL_FRIENDLY_NAME"), WebPartDescription("WEB_ACCESS_URL_DESCRIPTION")]
        public string WebAccessURL
        {
            get { return m_webaccessUrl; }
            set
            {
                string newVal = value;
                if (!String.IsNullOrEmpty(newVal))
                {
                    if (!newVal.StartsWith("http")) newVal = "http://" + newVal;
                    if (!newVal.EndsWith("/")) newVal += "/";
                }
                m_webaccessUrl = newVal;
                // TitleUrl takes the URL only while it is still empty, so a title link set
                // elsewhere is kept.
                if (String.IsNullOrEmpty(TitleUrl))
                    TitleUrl = newVal;

                // The scanning dialog receives the normalized form, with its trailing slash, not
                // the raw input.
                m_scanDialog.WebAccessPath = m_webaccessUrl;
            }
        }

        /// <summary>
        /// Gets or sets the name of the Obnevio server.
        /// </summary>
        /// <value>The name of the Obnevio server.</value>
        [WebPartStorage(Storage.Shared), WebBrowsable(true), Personalizable(PersonalizationScope.Shared), DefaultValue(""),
        Category("Obnevio"), WebPartDisplayName("OBNEVIO_SERVER_FRIENDLY_NAME"), WebPartDescription("OBNEVIO_SERVER_DESCRIPTION")]
        public string ObnevioServer
        {
            get { return m_lfserver; }
            set 
            {
                // Clearing ReposError after a new server name lets the next OnInit try to log in
                // again.
                m_lfserver = value;
                ReposError = false;
            }
        }

        /// <summary>
        /// Gets or sets the name of the Obnevio repository.
        /// </summary>
        /// <value>The name of the Obnevio repository.</value>
        [WebPartStorage(Storage.Shared), WebBrowsable(true), Personalizable(PersonalizationScope.Shared), DefaultValue(""),
        Category("Obnevio"), WebPartDisplayName("OBNEVIO_REPOSITORY_FRIENDLY_NAME"), WebPartDescription("OBNEVIO_REPOSITORY_DESCRIPTION")]
        public string ObnevioRepository
        {
            get { return m_lfrepos; }
            set
            {
                // The repository name is copied into every child that talks to the repository, so
                // they always match this property.
                ReposError = false;
                m_lfrepos = value;
                m_quickBar.RepositoryName = value;
                m_colPicker.RepositoryName = value;
                m_importDlg.RepositoryName = value;
                m_entryListingControl.RepositoryName = value;                
            }
        }


        /// <summary>
        /// With StartingFolderID at 1 this is the repository name. Otherwise it is that folder's
        /// name, fetched from the repository. If the lookup fails or the ID is not a folder, the
        /// repository name is kept. It also resets and recomputes m_startingDepth.
        /// </summary>
        string RootFolderName
        {
            get
            {
                string reposName = ObnevioRepository;
                if (StartingFolderID != 1)
                {
                    GetStartingFolderID(GetDB(), ref reposName);
                }
                return reposName;
            }
        }

        /// <summary>
        /// Gets or sets the display columns.
        /// </summary>
        /// <value>The display columns.</value>
        [WebPartStorage(Storage.Shared), DefaultValue(""), Personalizable(PersonalizationScope.Shared),
        Category("Obnevio"), WebPartDisplayName("DISPLAY_COLUMNS_FRIENDLY_NAMEE"), WebPartDescription("DISPLAY_COLUMNS_DESCRIPTION")]
        public string DisplayColumns
        {
            get 
            {
                // Only a WebPartDisplayColumnListing can be serialized here; any other listing
                // type, or none, persists as an empty string.
                WebPartDisplayColumnListing d = m_entryListingControl.DisplayColumnListing as WebPartDisplayColumnListing;
                if (d != null) return d.Serialize();
                return "";
            }

            set
            {
                // An empty value leaves the listing's current columns in place, not cleared.
                if (!String.IsNullOrEmpty(value))
                    m_entryListingControl.DisplayColumnListing = new WebPartDisplayColumnListing(value);
            }
        }

        #region WebPart overrides

        /// <summary>
        /// On user loggedin, start show the webpart's content.
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnInit(System.EventArgs e)
        {
            // The stylesheet controls are added before base.OnInit; the script literal inserted at
            // index 0 below still renders before them.
            AddStylesheetLink();
            SetStrings();            
            m_quickBar.ImagePath = GetResourceURL(Page, "images/");
            m_entryListingControl.IconPath = GetResourceURL(Page, "images/icons/");

             base.OnInit(e);

            // dojo.js must load before the dojo modules listed next, so it is written first and
            // the modules follow in array order.
            StringBuilder preReqJS = new StringBuilder();
            String[] files = new String[] { "dojo/number.js", "dojo/cldr/nls/gregorian.js", 
                        "dojo/data/util/filter.js", "dojo/data/util/simpleFetch.js", "dojox/validate.js",
                        "dojo/data/ItemFileReadStore.js", "dojo/data/ItemFileWriteStore.js" };

            preReqJS.AppendFormat("\r\n<script type='text/javascript' djConfig='parseOnLoad: true' src='{0}' fn='dojo'></script>",
                    GetResourceURL(Page, "source/dojo/dojo.js"));
            foreach (string file in files)
                preReqJS.AppendFormat("\r\n<script type='text/javascript' djConfig='parseOnLoad: true' src='{0}' fn='{1}'></script>",
                    GetResourceURL(Page, "source/" + file), file);
            // Puts the localized string table on top so the client scripts can share it across
            // frames.
            preReqJS.AppendFormat("\r\n<script type='text/javascript'>\r\ntop.stringCollection = {0}",
                    JavaScriptString.GetStringCollection());
            // A missing key comes back as the key itself, so the client shows the raw key rather
            // than undefined.
            preReqJS.Append("\r\ntop.GetString = function(key){return top.stringCollection[key] || key;};");
            preReqJS.Append("\r\n</script>");
            preReqJS.AppendFormat("\r\n<script type='text/javascript' src='{0}'></script>",
                    GetResourceURL(Page, "source/webpart.js"));
            preReqJS.AppendFormat("\r\n<script type='text/javascript' src='{0}'></script>",
                    GetResourceURL(Page, "source/ImportDocument.js"));

            preReqJS.AppendFormat("\r\n<script type='text/javascript' src='{0}'></script>",
                    GetResourceURL(Page, "source/ScriptTypes.js"));

            // Index 0 makes these script tags render before the stylesheet and every child control
            // that depends on them.
            Controls.AddAt(0, new LiteralControl(preReqJS.ToString()));

            // The stub is added even when the part is unconfigured or failed before; its DB is set
            // only after a successful login below.
            MetadataWebserviceStub wsStub = new MetadataWebserviceStub();
            Controls.Add(wsStub);

            // Without both names, or after an earlier login failure, the part skips the
            // repository; OnPreRender or ShowError then decides what shows.
            if (!IsConfigured || ReposError)
                return;

            Logger.LogMessage(Logger.LogLevel.Debug, "EntryListingWebPart login to repository: {0}", ObnevioRepository);
            LFDatabase db;
            try
            {
                db = GetDB();
                // GetStartingFolderID returns 1 whenever the configured ID is not a readable
                // folder.
                m_entryListingControl.StartingFolderID = GetStartingFolderID(db).ToString();
                m_quickBar.SetConnection(((ILFDatabase)db).CurrentConnection);
            }
            catch (Exception ex)
            {
                // ShowError removes the listing controls, and ReposError makes OnLoad skip its
                // script generation for this request.
                ShowError(ex);
                ReposError = true;
                return;
            }
            wsStub.DB = db;
        }

        public bool ReposError
        {
            get { return m_reposError; }
            set { m_reposError = value; }
        }

        /// <summary>
        /// Gets the session's ConnectionManager, looks the repository up by name and logs in only
        /// if the session is not yet logged in. Login passes no user name or password, a workflow
        /// license type and a new GUID string each time. Exceptions are not caught here; callers
        /// handle them.
        /// </summary>
        LFDatabase GetDB()
        {
            ConnectionManager manager = ConnectionManager.GetConnectionManager(Page.Session);
            Logger.LogMessage(Logger.LogLevel.Debug, "Got ConnectionManager from Session");
            Repository reposEx = manager.GetRepositoryByNameEx(this.ObnevioRepository, false);

            if (!ConnectionManager.IsLoggedIn(reposEx))
            {
                ConnectionManager.Login(reposEx, null, null, License_Type.Workflow, 0, Guid.NewGuid().ToString(), false, null, Page.Request);
                LFConnection conn = reposEx.Conn;
                Logger.LogMessage(Logger.LogLevel.Informational, "Login successful. Repository: {0} User name: {1}", reposEx.Name, conn.UserName);
            }
            return reposEx.DB;
        }

        /// <summary>
        /// Used when only the ID is needed; the folder name is thrown away.
        /// </summary>
        private int GetStartingFolderID(LFDatabase repo)
        {
            string folderName = null;
            return GetStartingFolderID(repo, ref folderName);
        }

        /// <summary>
        /// Returns m_startingFolderID when that entry is a folder, and sets folderName to its name;
        /// otherwise it returns 1 and leaves folderName as it was. For a folder two levels under
        /// the root, the walk up goes folder, parent, root, so m_startingDepth ends at 2.
        /// </summary>
        private int GetStartingFolderID(LFDatabase repo, ref string folderName)
        {
            int startingFolderID = 1;
            // Make sure that we set 
            // this back to 0, since GetStartingFolderID
            // can be called multiple times per page-load!
            // (OnLoad and GetScriptControl).
            m_startingDepth = 0;

            try
            {
                // A missing entry, or a failed cast or lookup, throws and lands in the empty
                // catch, which keeps the default of 1.
                ILFEntry entry = (ILFEntry)repo.GetEntryByID(m_startingFolderID);
                if (entry.EntryType == Entry_Type.FOLDER_ENTRY_TYPE)
                {
                    startingFolderID = m_startingFolderID;
                    folderName = entry.Name;

                    // Each step moves one parent up until the root entry with ID 1, counting the
                    // steps as the depth.
                    while (entry.ID != 1)
                    {
                        entry = (ILFEntry)entry.ParentFolder;
                        m_startingDepth++;
                    }
                }
            }
            catch (Exception) { }

            return startingFolderID;
        }

        /// <summary>
        /// Adds the main stylesheet link, imports the dijit theme and writes inline rules. Every
        /// image URL in them is resolved through GetResourceURL, so the images load from the part's
        /// resource folder.
        /// </summary>
        void AddStylesheetLink()
        {
            HtmlGenericControl stylesheet = new HtmlGenericControl("link");
            stylesheet.Attributes["href"] = GetResourceURL(Page, "WPStyles.css");
            stylesheet.Attributes["type"] = "text/css";
            stylesheet.Attributes["rel"] = "stylesheet";

            Controls.Add(stylesheet);

            Controls.Add(new LiteralControl("<style type=\"text/css\">\r\n" +
                     "        @import \"" + GetResourceURL(Page, "source/dijit/themes/dijit.css") + "\";\r\n" +
                     "    </style>"));
            Controls.Add(new LiteralControl("\r\n" +
                    "    <style type='text/css'>\r\n\r\n" +
                    "    .dijitTab {\r\n" +
                    "	    background-image: url(" + GetResourceURL(Page, "images/tabs/tabNormTop_tile.gif") + ");\r\n" +
                    "    }\r\n" +
                    "    .dijitTabChecked {\r\n" +
                    "	    background-image: url(" + GetResourceURL(Page, "images/tabs/tabSelTop_tile.gif") + ");\r\n" +
                    "    }\r\n" +

                    "\r\n" +
                    "    .Row .SubArrow {\r\n" +
                    "	    background-image:url(" + GetResourceURL(Page, "images/submenuarrow.gif") + ");\r\n" +
                    "    }\r\n" +
                    "    .DialogClose {\r\n" +
                    "	    background-image: url(" + GetResourceURL(Page, "images/dialogs/close.gif") + ");\r\n" +
                    "    }\r\n" +
                    "    .DialogClose:hover {\r\n" +
                    "	    background-image: url(" + GetResourceURL(Page, "images/dialogs/close-hover.gif") + ");\r\n" +
                    "    }\r\n" +
                    "    .DialogTop {\r\n" +
                    "	    background-image:url(" + GetResourceURL(Page, "images/dialogs/top.gif") + ");\r\n" +
                    "    }\r\n" +
                    "    .DialogTopLeft {\r\n" +
                    "	    background-image: url(" + GetResourceURL(Page, "images/dialogs/top_left.gif") + ");\r\n" +
                    "    }\r\n" +
                    "    .DialogTopRight {\r\n" +
                    "	    background-image: url(" + GetResourceURL(Page, "images/dialogs/top_right.gif") + ");\r\n" +
                    "    }\r\n" +
                    "    .DialogLeft {\r\n" +
                    "	    background-image: url(" + GetResourceURL(Page, "images/dialogs/left_border.gif") + ");\r\n" +
                    "    }\r\n" +
                    "    .DialogLeft DIV {\r\n" +
                    "	    background-image: url(" + GetResourceURL(Page, "images/dialogs/left.gif") + ");\r\n" +
                    "    }\r\n" +
                    "    .DialogRight {\r\n" +
                    "	    background-image: url(" + GetResourceURL(Page, "images/dialogs/right_border.gif") + ");\r\n" +
                    "    }\r\n" +
                    "    .DialogRight DIV {\r\n" +
                    "	    background-image: url(" + GetResourceURL(Page, "images/dialogs/right.gif") + ");\r\n" +
                    "    }\r\n" +
                    "    .DialogBottom {\r\n" +
                    "	    background-image:url(" + GetResourceURL(Page, "images/dialogs/bottom.gif") + ");\r\n" +
                    "    }\r\n" +
                    "    .DialogBottomLeft {\r\n" +
                    "	    background-image: url(" + GetResourceURL(Page, "images/dialogs/bottom_left.gif") + ");\r\n" +
                    "    }\r\n" +
                    "    .DialogBottomRight {\r\n" +
                    "	    background-image: url(" + GetResourceURL(Page, "images/dialogs/bottom_right.gif") + ");\r\n" +
                    "    }\r\n" +
                    "    .QuickBar {\r\n" +
                    "	    background-image: url(" + GetResourceURL(Page, "images/lighttile.gif") + ");\r\n" +
                    "    }\r\n" +
                    "    .dojoxGrid-sort-up {\r\n" +
                    "	    background: url(" + GetResourceURL(Page, "images/grids/grid_sort_desc.gif") + ") no-repeat scroll left center;\r\n" +
                    "    }\r\n" +
                    "    .dojoxGrid-sort-down {\r\n" +
                    "	    background: url(" + GetResourceURL(Page, "images/grids/grid_sort_asc.gif") + ") no-repeat scroll left center;\r\n" +
                    "    }\r\n" +
                "</style>"));
        }

        // be sure to hide the entry listing control if there is an error and we're not going to display it
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // An unconfigured part shows only the configuration message; the listing would have
            // nothing to connect to.
            if (!IsConfigured)
            {
                m_notConfiguredMsg.Visible = true;
                m_entryListingControl.Visible = false;
            }           

            // we have to change the image after the stylesheet in rendered. This is why it is here and not in OnLoad or OnInit
            TitleIconImageUrl = CatalogIconImageUrl = GetResourceURL(Page, "images/WAIcon.gif");
        }

        /// <summary>
        /// Appends the exception message, with the repository and server names, after the existing
        /// controls. It hides and removes the listing, breadcrumb, quick bar, column picker, import
        /// dialog and scanning dialog. The not-configured message and the new-folder dialog are not
        /// in the list, so they stay in Controls.
        /// </summary>
        private void ShowError(Exception e)
        {
            LiteralControl c = new LiteralControl();
            c.Text = String.Format("An error has occurred while rendering contents for repository '{1}' on '{2}': {0}", e.Message, ObnevioRepository, ObnevioServer);
            this.Controls.Add(c);

            Control[] controlsToHide = new Control[] { m_entryListingControl, m_breadCrumb, m_quickBar, m_colPicker, m_importDlg, m_scanDialog };
            foreach (Control hideMe in controlsToHide)
            {
                hideMe.Visible = false;
                this.Controls.Remove(hideMe);
            }
        }

        /// <summary>
        /// Defines getIconLookup for the client. The outer path argument is ignored; the returned
        /// function joins the resource base URL, a slash and the image name.
        /// </summary>
        private string GetWebResourceJS()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("\r\nvar getIconLookup = function(path)\r\n" +
                        "{\r\n    return function(image)\r\n    {\r\n        return '" + GetResourceURL(Page, "") + "/' + image;\r\n" +
                        "    }\r\n};");
            return sb.ToString();
        }


        /// <summary>
        /// {0} is the repository name and {1} the entry ID, filled in by the client's makeURL. If
        /// the app setting is missing, empty or unreadable, the built-in metadata-view format is
        /// used.
        /// </summary>
        private string DocViewUrlFormat
        {
            get
            {
                String url = null;
                try
                {
                    url = ConfigurationManager.AppSettings["DocViewUrlFormat"];
                }
                catch (Exception) { }

                if (String.IsNullOrEmpty(url)) url = "Index.aspx#db={0};id={1};view=metadata";
                return url;
            }
        }

        /// <summary>
        /// Same lookup as DocViewUrlFormat, with the browse view as the fallback; makeURL uses it
        /// for every type other than 'Document'.
        /// </summary>
        private string FolderViewUrlFormat
        {
            get
            {
                String url = null;
                try
                {
                    url = ConfigurationManager.AppSettings["FolderViewUrlFormat"];
                }
                catch (Exception) { }

                if (String.IsNullOrEmpty(url)) url = "Index.aspx#db={0};id={1};view=browse";
                return url;
            }
        }

        /// <summary>
        /// Renders the initialization script.
        /// </summary>
        void RenderInitializationScript()
        {
            // The Initialize_<ClientID> function it calls is defined in the script block that
            // OnLoad appends. Both keys include ClientID, so several of these parts on one page
            // register separate scripts.
            StringBuilder initsb = new StringBuilder();
            initsb.Append("dojo.addOnLoad(Initialize_" + this.ClientID + ");");
            ClientScriptManager csm = this.Page.ClientScript;

            csm.RegisterStartupScript(this.GetType(), this.ClientID + "Initialize", initsb.ToString(), true);
            csm.RegisterStartupScript(this.GetType(), this.ClientID + "_webresources", GetWebResourceJS(), true);
        }

        /// <summary>
        /// Puts a custom scheme in front of the web access URL; LaunchScanning's hidden iframe
        /// navigates there with the scanning service path and query.
        /// </summary>
        String ScanningURL
        {
            get
            {
                return "lfwa80://scanning/" + WebAccessURL;
            }
        }

        /// <summary>
        /// Builds one inline script with the server values written in: repository name, root folder
        /// name, starting folder ID, control client IDs, callback references and URL formats. When
        /// configured, it calls GetStartingFolderID again, which resets m_startingDepth before that
        /// value goes into SetupBreadCrumb. The breadcrumb first shows the path it is given, then
        /// replaces it with the server's ParentList answer. Earlier 'BC' callbacks are killed
        /// before each request, so only the newest folder change gets through.
        /// </summary>
        HtmlGenericControl GetScriptControl()
        {
            string controlRef = "top." + m_entryListingControl.ClientID;

            HtmlGenericControl scriptBlock = new HtmlGenericControl("script");
            scriptBlock.Attributes["language"] = "javascript";
            scriptBlock.InnerHtml =
            "\r\n\r\nvar ObnevioRepository = '" + ObnevioRepository + @"';
var RootFolderName = '" + HttpUtility.JavaScriptStringEncode(RootFolderName) + @"';
var StartingFolderID = " + (IsConfigured ? GetStartingFolderID(GetDB()).ToString() : "1") + @";
var myController = null;
function Initialize_" + this.ClientID + @"()
{
    myController = top.myAppController = new LF.WebPartController(ObnevioRepository, '" + controlRef + @"');
    top.myAppController._context.user = '" + HttpUtility.JavaScriptStringEncode(Context.User.Identity.Name) + @"';
    function f(){
        if (typeof(" + m_entryListingControl.ClientID + @") != 'undefined'){
            " + m_entryListingControl.ClientID + @".disableDnD = true;
            " + m_entryListingControl.ClientID + @".set_controller(myController);
        }
    }
    setTimeout(f, 100);
    top.myFolderTree = {IsRepositoryConnected: function(){return true;},
        IsNodeLoaded: function(){return true;}};
    top.mySecurityCtrl = new LF.SecurityCache();
}

function RefreshListing()
{
    " + m_entryListingControl.ClientID + @".refresh();
}

function ColumnButtonClick()
{
    function show(){" + m_colPicker.ClientID + @"_ShowDialog();}
    setTimeout(show, 10);
}

function ImportButtonClick()
{
    " + m_importDlg.ClientID + @"_ShowDialog();
}

function LaunchScanning()
{
    function SuccessCallback(dlgResult)
    {
        var iframe = document.getElementById('scanning_iframe');
        if (!iframe)
        {
            var iframe = document.createElement('iframe');
            iframe.id = 'scanning_iframe';
            iframe.height = iframe.width = 0;
            iframe.style.visibility = 'hidden';
            document.getElementById('" + this.ClientID + @"').appendChild(iframe);
        }

        var folderid = getCurrentFolderID();
        var params = makeScanParams(folderid, dlgResult);
        var src = '" + ScanningURL + @"App_Services/ScanningService.asmx?' + params;
        iframe.src = src;
        return false;
    }

    " + m_scanDialog.ClientID + @"_ShowDialog(SuccessCallback);
}

function getCurrentFolderID()
{
    return " + controlRef + @".get_entry();
}

function makeURL(repo, id, type)
{
    if (type == 'Document')
        return String.format('" + DocViewUrlFormat + @"', repo, id);
    return String.format('" + FolderViewUrlFormat + @"', repo, id);
}

function makeScanParams(folderid, dlgResult)
{
    var params = String.format('r={0}&{2}={1}&w=1&ci={3}', ObnevioRepository, folderid, dlgResult.mode, dlgResult.language);
    return params;
}

function GoToFolder(id)
{
    " + controlRef + @".set_entry(id, '" + ObnevioRepository + @"');
    return false;
}

function SetupBreadCrumb()
{
    var model = " + controlRef + @"._model;
    var alertedError = false;
    function htmlEncode(s)
    {
        return String(s).replace(/&/g, '&amp;').replace(/</g, '&lt;').replace(/>/g, '&gt;').replace(/""/g, '&quot;').replace(/'/g, '&#39;');
    }
    model.onFolderChange = function(path)
    {
        var pathEl = document.getElementById('myfolderpath');

        var tempHtml = '';
        var parts = (path == null ? '' : String(path)).split('\\');
        for (var i=" + m_startingDepth + @"; i<parts.length; ++i)
        {
            if (parts[i] == '') continue;
            if (i == parts.length - 1)
                tempHtml += '\\' + htmlEncode(parts[i]);
            else
                tempHtml += '\\<a>' + htmlEncode(parts[i]) + '</a>';
        }
        if (tempHtml == '')
            pathEl.innerHTML = htmlEncode(RootFolderName) + '\\';
        else
            pathEl.innerHTML = '<a>' + htmlEncode(RootFolderName) + '</a>' + tempHtml;

        function callbackReturn(result, context)
        {
            result = Sys.Serialization.JavaScriptSerializer.deserialize(result);
            function render()
            {
                var html = '<a href=""#"" onclick=""return GoToFolder(' + StartingFolderID + ');"">' + htmlEncode(RootFolderName) + '</a>';
                if (result.length == 0) html = htmlEncode(RootFolderName) + '\\';
                for (var i=0; i<result.length; ++i)
                {
                    var entry = result[i];
                    if (i == result.length - 1)
                        html += '\\' + htmlEncode(entry.name);
                    else
                        html += '\\<a href=""#"" onclick=""return GoToFolder(' + entry.id + ');"">' + htmlEncode(entry.name) + '</a>';
                }
                pathEl.innerHTML = html;
            }
            setTimeout(render, 10);
        }
        function callbackError(err)
        {
            if (err != 'Request cancelled')
            {
                if (!alertedError)
                    alert('An error occurred with the breadcrumb control: ' + err);
                alertedError = true;
            }
        }
        top.KillPendingCallbacks('BC');
        var params = {Command: 'ParentList', FolderID: getCurrentFolderID()};
        var args = Sys.Serialization.JavaScriptSerializer.serialize(params)
        var context = {callee: 'BC', time: new Date()};
        function callserver(){
            " + Page.ClientScript.GetCallbackEventReference(this, "args", "callbackReturn", "context", "callbackError", true) + @";
        }
        setTimeout(callserver, 10);
    };
}

LF.NewFolder = function()
{
    function callback(newName)
    {
        if (newName)
        {
            CreateNewFolder(newName);
        }
    }
    " + m_newFolderDlg.ClientID + @"_ShowDialog(callback);
}

function CreateNewFolder(newName)
{
    function callbackReturn(result, context)
    {
        result = Sys.Serialization.JavaScriptSerializer.deserialize(result);
        if (result)
        {
            alert('An error occurred: ' + result);
            return;
        }
        function refresh()
        {
            " + controlRef + @".refresh();
        }
        setTimeout(refresh, 10);
    }
    function callbackError(err)
    {
        if (err[err.length-1] == 's')
            err = err.substring(0, err.length-1);
        alert('An error occurred: ' + err);
    }
    top.KillPendingCallbacks('WP');
    var params = {Command: 'NewFolder', Name: newName, ParentID: getCurrentFolderID()};
    var args = Sys.Serialization.JavaScriptSerializer.serialize(params)
    var context = {callee: 'WP', time: new Date()};
    " + Page.ClientScript.GetCallbackEventReference(this, "args", "callbackReturn", "context", "callbackError", true) + @";
}

function OpenInWebAccess(context)
{
    var id = getCurrentFolderID();
    var type = 'Folder';
    if(context && context.getSelectedItems)
    {
        var selItems = context.getSelectedItems().items;
        if (selItems && selItems.length)
        {
            type = selItems[0].entryType;
            id = selItems[0].id;
        }
    }
    window.open('" + WebAccessURL + @"' + makeURL(ObnevioRepository, id, type));
}

function OpenEntryInWebAccess(entry)
{
    window.open('" + WebAccessURL + @"' + makeURL(ObnevioRepository, entry.id, entry.type));
}

top.SimpleMenu.ZIndex = 999;

";
            return scriptBlock;
        }

        /// <summary>
        /// The resource provider is set before the ReposError check, so the column picker has one
        /// even on a failed request. Everything after that check runs only when no repository error
        /// occurred in OnInit.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            Logger.LogMessage(Logger.LogLevel.Debug, "EntryListingWebPart in OnLoad");

            m_colPicker.ResourceProvider = new EmbeddedResourceProvider(Page);

            if (ReposError) return;

            RenderInitializationScript();

            string controlRef = "top." + m_entryListingControl.ClientID;
            StringBuilder elInitSB = new StringBuilder();
            // A folder double-click navigates the listing in place; the document handler chosen
            // below depends on WebAccessURL.
            elInitSB.Append(controlRef + ".onFolderDblClick = function(id, repo, e) { " + controlRef + ".set_entry(id);};");

            if (String.IsNullOrEmpty(WebAccessURL))
            {
                elInitSB.Append(controlRef + ".onDocumentDblClick = function(id, repo, e) { alert('In order to view documents, you must set the Web Access URL property on the web part.'); };");
            }
            else
            {                
                elInitSB.Append(controlRef + ".onDocumentDblClick = function(id, repo, e) { window.open('" + WebAccessURL + "' + makeURL(repo, id, 'Document'));};");
            }
            // SetupBreadCrumb runs from the listing's client initializer, because it hooks the
            // listing's _model, which exists only after the listing is initialized.
            elInitSB.Append("\n SetupBreadCrumb();");

            m_entryListingControl.ClientOnInitialize = elInitSB.ToString();

            // m_breadCrumb must be initialized after the EntryListingControl is initializaed.
            m_breadCrumb.Text = "<span style=\"vertical-align:25%\" id=\"myfolderpath\"></span><br>";
           
            base.OnLoad(e);

            m_entryListingControl.Height = Height;
            // The listing gets the part's height minus 74 pixels; a result of zero or less falls
            // back to 300. For example, 350 gives 276, while 60 gives -14, which becomes 300.
            Unit elHeight = new Unit(Height.Value - 50 - 24);
            if (elHeight.Value <= 0)
                elHeight = new Unit(300);
            m_entryListingControl.Height = elHeight;

            m_entryListingControl.Width = Width;
            m_quickBar.Width = Width;
            // The script block is added last, after the client IDs it writes in are fixed.
            Controls.Add(GetScriptControl());
        }
        #endregion
        #region ICallbackEventHandler Members

        /// <summary>
        /// Returns what the preceding RaiseCallbackEvent call stored for this request.
        /// </summary>
        public string GetCallbackResult()
        {
            return callbackResult;
        }

        /// <summary>
        /// Parses the JSON argument and dispatches on Command. ParentList returns a list of id/name
        /// pairs. NewFolder returns null on success or the exception message on failure, which the
        /// client's CreateNewFolder shows as an alert. A missing or unknown Command serializes as
        /// null. Exceptions from ParentList are not caught here, so they reach the client's error
        /// callback.
        /// </summary>
        public void RaiseCallbackEvent(string eventArgument)
        {
            // Reset first so nothing from an earlier callback is left if this one throws.
            callbackResult = "";
            System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();

            // The generated script always sends a serialized object, so the result is a dictionary
            // keyed by property name.
            IDictionary<string, object> jsonList = (IDictionary<string, object>)serializer.DeserializeObject(eventArgument);

            object returnVal = null;
            if (jsonList.ContainsKey("Command"))
            {
                string cmd = serializer.ConvertToType<string>(jsonList["Command"]);
                switch (cmd)
                {
                    case "ParentList":
                        returnVal = GetParentList(jsonList);
                        break;
                    case "NewFolder":
                        try
                        {
                            NewFolder(jsonList);
                        }
                        catch (Exception e)
                        {
                            returnVal = e.Message;
                        }
                        break;
                }
            }
            
            callbackResult = serializer.Serialize(returnVal);            
        }

        /// <summary>
        /// Returns the folders between the starting folder and the requested one, top first, with
        /// the starting folder left out. The client draws the starting folder separately under
        /// RootFolderName. With starting folder 5 and the chain 12, then 8, then 5, the loop
        /// collects 12 and 8 and stops at 5, and the reversed list is [8, 12]. Asking for the
        /// starting folder itself returns an empty list.
        /// </summary>
        private object GetParentList(IDictionary<string, object> jsonList)
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            int entryID = serializer.ConvertToType<int>(jsonList["FolderID"]);

            List<Dictionary<string, object>> breadCrumb = new List<Dictionary<string, object>>();
            if (entryID == StartingFolderID)
                return breadCrumb;

            LFDatabase repo = GetDB();
            // The walk stops at the root (ID 1) or at the starting folder, so a folder outside the
            // starting subtree lists every ancestor below the root.
            for (LFFolder entry = (LFFolder)repo.GetEntryByID(entryID);
                    entry != null && entry.ID != 1 && entry.ID != StartingFolderID; // 1 is the ID of the root folder in Obnevio
                    entry = entry.ParentFolder)
            {
                Dictionary<string, object> breadCrumbNode = new Dictionary<string, object>();
                breadCrumbNode["id"] = entry.ID;
                breadCrumbNode["name"] = entry.Name;
                breadCrumb.Add(breadCrumbNode);
            }

            // Entries are collected from the current folder upward; reversing them gives the
            // top-down order the breadcrumb renders left to right.
            breadCrumb.Reverse();

            return breadCrumb;
        }

        /// <summary>
        /// Reads the new name and parent ID from the JSON. A missing key or failed conversion
        /// throws into RaiseCallbackEvent's catch, whose message goes back to the client.
        /// </summary>
        private void NewFolder(IDictionary<string, object> jsonList)
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            string folderName = serializer.ConvertToType<string>(jsonList["Name"]);
            int parentFolderId = serializer.ConvertToType<int>(jsonList["ParentID"]);

            CreateFolder(Page.Session, parentFolderId, folderName);
        }

        /// <summary>
        /// Unlike GetDB, this looks the repository up by name without logging in, so it depends on
        /// the session already holding a connection. The new folder object is disposed in the
        /// finally block whether Create succeeds or throws.
        /// </summary>
        private void CreateFolder(HttpSessionState session, int parentID, string folderName)
        {
            ConnectionManager manager = ConnectionManager.GetConnectionManager(session);
            LFDatabase repo = manager.GetRepositoryByName(this.ObnevioRepository);
            LFFolder parent = (LFFolder)repo.GetEntryByID(parentID);
            LFFolder newFolder = new LFFolder();
            try
            {
                newFolder.Create(folderName, parent, true);
            }
            finally
            { newFolder.Dispose(); }
        }
        #endregion


        /// <summary>
        /// Joins the class resource path for this web part type in the current SharePoint web, a
        /// slash and the resource. The Page argument is not used, and an empty resource gives the
        /// base path with a trailing slash.
        /// </summary>
        private static string GetResourceURL(Page p, string resource)
        {
            return SPWebPartManager.GetClassResourcePath(Microsoft.SharePoint.SPContext.Current.Web, typeof(Obnevio.WebAccess.Common.EntryListingWebPart)) + '/' + resource;
        }
    }
}
