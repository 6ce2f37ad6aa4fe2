/*
 * Renders a sized container panel, optional script tags for dojo and wa90.js, and a startup script
 * that creates an LF.FolderThumbnailCtrl in that panel once dojo has loaded. On the client, the
 * script creates the object, runs ClientOnPreInitialize, then calls preinitialize, initialize and
 * allowMultiselect, and finally runs ClientOnInitialize. Most settings live in ViewState, but
 * ImageCallback and DisplayColumnListing are plain fields, so they last only for the current
 * request. OnLoad sets the script tags, and OnPreRender builds and registers the script, so
 * property changes made during Load handlers still reach the client.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace Obnevio.WebAccess.Common.Controls
{
    [DefaultProperty("Text"), ToolboxData("<{0}:FolderThumbnailControl runat=server></{0}:FolderThumbnailControl>")]
    public class FolderThumbnailControl : WebControl, INamingContainer
    {
        /// <summary>
        /// Caches the image URL callback; it is built from IconPath the first time it is read while
        /// empty.
        /// </summary>
        private string m_imgCallback = null;

        // UserSettings
        private UserSettings.DisplayColumnListing m_dcl = new UserSettings.DisplayColumnListing();

        /// <summary>
        /// Panel that the thumbnail control draws into; the script locates it by its ClientID.
        /// </summary>
        protected Panel m_containerDiv;
        protected LiteralControl m_scriptLoader;
        /// <summary>
        /// Client callback body; LoadCallbackFunc fills in the default only while this is null.
        /// </summary>
        protected string m_callbackFunc = null;

        #region Properties

        [Bindable(true), Category("Appearance"), DefaultValue("1"), Localizable(true)]
        public string StartingFolderID
        {
            get
            {
                string s = (string)ViewState["StartingFolderID"];
                // With no value stored, the starting folder is "1", which ToScriptValue writes as
                // the number 1.
                return s == null ? "1" : s;
            }
            set
            {
                ViewState["StartingFolderID"] = value;
            }
        }

        [Bindable(true),Category("Appearance"),DefaultValue(""), Localizable(true)]
        public string RepositoryName
        {
            get
            {
                string s = (string)ViewState["RepositoryName"];
                return s == null ? String.Empty : s;
            }
            set
            {
                ViewState["RepositoryName"] = value;
            }
        }

        [Bindable(true), Category("Behavior"), DefaultValue(true), Localizable(true)]
        public bool AllowMultiSelect
        {
            get
            {
                // Multi-select is on unless it has been turned off explicitly.
                return ViewState["AllowMultiSelect"] == null ? true : (bool)ViewState["AllowMultiSelect"];
            }
            set
            {
                ViewState["AllowMultiSelect"] = value;
            }
        }

        [Bindable(true),Category("Appearance"),DefaultValue(""), Localizable(true)]
        public string IconPath
        {
            get
            {
                string s = (string)ViewState["IconPath"];
                return s == null ? String.Empty : s;
            }
            set
            {
                ViewState["IconPath"] = value;
            }
        }

        /// <summary>
        /// Returns JavaScript source rather than a URL; it is inserted unquoted as a function
        /// expression in the preinitialize call.
        /// </summary>
        public string ImageCallback
        {
            get
            {
                if (string.IsNullOrEmpty(this.m_imgCallback))
                    this.m_imgCallback = "function(img){ return '" + HttpUtility.JavaScriptStringEncode(this.IconPath) + "' + img; }";
                return m_imgCallback;
            }
            set
            {
                this.m_imgCallback = value;
            }
        }

        
        [Bindable(true), Category("Data"), DefaultValue(true), Localizable(true)]
        public bool AutoLoadJavascript
        {
            get
            {
                // Shares the ViewState key SelfLoadJavascript used by ContextHitListingControl;
                // defaults to true.
                return ViewState["SelfLoadJavascript"] == null ? true : (bool)ViewState["SelfLoadJavascript"];
            }
            set
            {
                ViewState["SelfLoadJavascript"] = value;
            }
        }

        [Bindable(true), Category("Data"), DefaultValue("js-src/"), Localizable(true)]
        public string JavascriptSource
        {
            get
            {
                string s = (string)ViewState["JavascriptSource"];
                // Used as a raw prefix, so it needs its own trailing slash.
                return s == null ? "js-src/" : s;
            }
            set
            {
                ViewState["JavascriptSource"] = value;
            }
        }

        [Bindable(true), Category("Behavior"), DefaultValue(""), Localizable(true)]
        public string ClientOnInitialize
        {
            get
            {
                string s = (string)ViewState["ClientOnInitialize"];
                return s == null ? "" : s;
            }
            set
            {
                ViewState["ClientOnInitialize"] = value;
            }
        }

        [Bindable(true), Category("Behavior"), DefaultValue(""), Localizable(true)]
        public string ClientOnPreInitialize
        {
            // Raw script that runs after the client object is created but before preinitialize.
            get
            {
                string s = (string)ViewState["ClientOnPreInitialize"];
                return s == null ? "" : s;
            }
            set
            {
                ViewState["ClientOnPreInitialize"] = value;
            }
        }

        public UserSettings.DisplayColumnListing DisplayColumnListing
        {
            get
            {
                return this.m_dcl;
            }
            set
            {
                this.m_dcl = value;
            }
        }

        public int LastRequestedFolder
        {
            get
            {
                
                try
                {
                    int req = (int)this.Page.Session["LastReqFolder"];
                }
                catch (Exception)
                {
                }
                return 1;
            }
            set
            {
                // Stored in Session under "LastReqFolder", so it carries across requests in the
                // same session.
                this.Page.Session["LastReqFolder"] = value;

            }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Adds the panel before the script literal so that RenderContents writes them in that
        /// order.
        /// </summary>
        public FolderThumbnailControl()
        {
            this.m_containerDiv = new Panel();
            this.m_containerDiv.ID = "container";
            this.Controls.Add(m_containerDiv);

            this.m_scriptLoader = new LiteralControl();
            this.Controls.Add(m_scriptLoader);
        }
        #endregion

        /// <summary>
        /// Wraps all setup in Initialize_&lt;ClientID&gt; and queues it with dojo.addOnLoad, so
        /// nothing runs before dojo is available.
        /// </summary>
        public string GetInitializeScript()
        {
            LoadCallbackFunc();

            StringBuilder s = new StringBuilder();

            s.Append("function Initialize_" + this.ClientID + "() {");


            // The callback passes its own this and arguments on to the control prototype's bridge
            // function.
            s.Append("var " + this.ClientID + "_callbackFunc = function(args, callbackReturn, context, callbackError) { " + this.m_callbackFunc + " };");

            s.AppendFormat("waWindow.{0} = new LF.FolderThumbnailCtrl();",
                this.ClientID);


            // Runs ahead of preinitialize, so this script can adjust the new waWindow object
            // before it is set up.
            if (this.ClientOnPreInitialize != null && this.ClientOnPreInitialize != "")
                s.Append(ClientOnPreInitialize);

            // In order, the arguments are the ClientID as a string, the container element, the
            // ImageCallback function, the callback, and a literal false.
            s.AppendFormat("waWindow.{0}.preinitialize('{0}', dojo.byId('{1}'), {2}, {0}_callbackFunc, {3});",
                this.ClientID,
                this.m_containerDiv.ClientID,
                this.ImageCallback,
                "false");

            // The folder is written as a number when it parses as an integer and as a quoted
            // string otherwise, so "1" gives 1 and "abc" gives 'abc'.
            s.AppendFormat("waWindow.{0}.initialize({1}, '{2}');",
                this.ClientID,
                ToScriptValue(StartingFolderID),
                HttpUtility.JavaScriptStringEncode(RepositoryName));
             
            s.AppendFormat("waWindow.{0}.allowMultiselect({1});",
                this.ClientID,
                this.AllowMultiSelect ? "true" : "false");


            // Runs last, after multi-select has been set.
            if (this.ClientOnInitialize.Length > 0)
                s.Append(this.ClientOnInitialize);
                                
            s.Append("}");
            s.Append("dojo.addOnLoad(Initialize_" + this.ClientID + ");");

            return s.ToString();
        }

        protected void LoadCallbackFunc()
        {
            // The default bridge call is assigned only once per instance, and a value set earlier
            // is kept.
            if (m_callbackFunc == null)
            {
                Page p = this.Page;
                ClientScriptManager m = p.ClientScript;

                m_callbackFunc = "LF.FolderThumbnailCtrl.prototype.callback_bridgeFunc.apply(this,arguments);";
            }
        }

        /// <summary>
        /// Integer text becomes an invariant-culture number literal; anything else becomes an
        /// encoded single-quoted string, and "" becomes ''.
        /// </summary>
        private static string ToScriptValue(string value)
        {
            long n;
            if (long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
                return n.ToString(CultureInfo.InvariantCulture);
            return "'" + HttpUtility.JavaScriptStringEncode(value) + "'";
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad (e);

            // The two tags render inside the control, after the container panel.
            if (this.AutoLoadJavascript)
            {
                StringBuilder jsLoader = new StringBuilder();
                jsLoader.AppendFormat("<script type='text/javascript' src='{0}dojo/dojo.js' djConfig='parseOnLoad: true'></script>" , this.JavascriptSource);
                jsLoader.AppendFormat("<script type='text/javascript' src='{0}comp/wa90.js'></script>" , this.JavascriptSource);       
         
                m_scriptLoader.Text = jsLoader.ToString();
            }
            else
            {
                // With loading off, the page must supply dojo and wa90.js itself.
                m_scriptLoader.Text = "";
            }
        }

        /// <summary>
        /// Registering the script at this stage picks up any property values set during Load or in
        /// postback events.
        /// </summary>
        protected override void OnPreRender(System.EventArgs e)
        {
            base.OnPreRender(e);
            ClientScriptManager cs = this.Page.ClientScript;
            string js = GetInitializeScript();
            // The key combines type and ClientID, giving one registration per instance; true makes
            // the manager add the script tags.
            cs.RegisterStartupScript(this.GetType(), this.ClientID + "Initialize", js, true);
        }


		protected override void RenderContents(HtmlTextWriter output)
		{
			// Copies the control's size onto the inner panel, which the client control fills.
			if(this.Height != null) this.m_containerDiv.Height = this.Height;
			if(this.Width != null) this.m_containerDiv.Width = this.Width;

			// Renders each child in the order it was added: the panel first, then the script
			// literal.
			foreach(Control c in this.Controls)
			{				
				c.RenderControl(output);
			}
		}
	}
}
