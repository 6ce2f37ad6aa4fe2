/*
 * Renders a sized container panel and a script loader, then registers a startup script that builds
 * a client-side LF.FolderTree in that panel. The tree is seeded with the repositories known to the
 * session's ConnectionManager. Settings live in ViewState and fall back to fixed defaults when
 * never set. During OnPreRender the loader literal gets the dojo and wa90.js tags if
 * AutoLoadJavascript is on. GetInitializeScript then assembles the startup function from the
 * callback bridge and the escaped JSON built by GetRepositoryListString. RenderContents copies the
 * control's size onto the panel and writes the children.
 */
using ComponentArt.Web.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security.Permissions;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.SessionState;
using Obnevio.WebAccess.Common;
using System.Web.Caching;
using System.Web.Script.Serialization;
using LFSO = LFSO91Lib;

namespace Obnevio.WebAccess.Common.Controls
{
    [AspNetHostingPermission(SecurityAction.Demand, Level = AspNetHostingPermissionLevel.Minimal),
    AspNetHostingPermission(SecurityAction.InheritanceDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    [DefaultProperty("Text"),
    ToolboxData("<{0}:FolderTreeControl runat=server></{0}:FolderTreeControl>")]
    public class FolderTreeControl :  System.Web.UI.WebControls.WebControl, INamingContainer
    {
        /// <summary>
        /// Client-side target for the tree; its ClientID is passed to dojo.byId in the startup
        /// script.
        /// </summary>
        protected Panel m_containerDiv;
        /// <summary>
        /// Receives the script tags that load dojo and wa90.js, or empty text when
        /// AutoLoadJavascript is off.
        /// </summary>
        protected LiteralControl m_scriptLoader;
        /// <summary>
        /// Body of the client callback function; it is null until LoadCallbackFunc fills it.
        /// </summary>
        protected string m_callbackFunc = null;

        /// <summary>
        /// Reads back "1" when nothing is stored, including after null is assigned, since the
        /// getter then finds null.
        /// </summary>
        [Category("Appearance"), Localizable(true), Bindable(true), DefaultValue("1")]
        public string StartingFolderID
        {
            get
            {
                string s = (string)ViewState["StartingFolderID"];
                if (s == null)
                    return "1";
                return s;
            }
            set
            {
                ViewState["StartingFolderID"] = value;
            }
        }

        [Category("Appearance"), Localizable(true), Bindable(true), DefaultValue("")]
        public string RepositoryName
        {
            get
            {
                string s = (string)ViewState["RepositoryName"];
                if (s == null)
                    return string.Empty;
                return s;
            }
            set
            {
                ViewState["RepositoryName"] = value;
            }
        }

        /// <summary>
        /// Kept under the ViewState key SelfLoadJavascript, not the property name, and reads true
        /// until it is set.
        /// </summary>
        [Category("Data"), Localizable(true), Bindable(true), DefaultValue(true)]
        public bool AutoLoadJavascript
        {
            get
            {
                if (ViewState["SelfLoadJavascript"] == null)
                    return true;
                else
                    return (bool)ViewState["SelfLoadJavascript"];
            }

            set
            {
                ViewState["SelfLoadJavascript"] = value;
            }
        }

        /// <summary>
        /// Used as a raw prefix, so it needs a trailing slash: "scripts/" yields
        /// scripts/dojo/dojo.js, but "scripts" yields scriptsdojo/dojo.js.
        /// </summary>
        [Category("Data"), Localizable(true), Bindable(true), DefaultValue("js-src/")]
        public string JavascriptSource
        {
            get
            {
                String s = (String)ViewState["JavascriptSource"];
                if (s == null)
                    return "js-src/";
                return s;
            }
            set
            {
                ViewState["JavascriptSource"] = value;
            }
        }

        /// <summary>
        /// Raw script text placed inside the generated Initialize function after the tree is
        /// initialized; an empty value adds nothing.
        /// </summary>
        [Category("Behavior"), Localizable(true), Bindable(true), DefaultValue("")]
        public string ClientOnInitialize
        {
            get
            {
                String s = (string)ViewState["ClientOnInitialize"];
                if (s == null)
                    return "";
                return s;
            }
            set
            {
                ViewState["ClientOnInitialize"] = value;
            }
        }

        /// <summary>
        /// Falls back to 200 when ViewState has no entry.
        /// </summary>
        [Category("Behavior"), Localizable(true), Bindable(true), DefaultValue(200)]
        public int MaxFolders
        {
            get
            {
                if (ViewState["MaxFolders"] == null)
                    return 200;
                return (int)ViewState["MaxFolders"];
            }
            set
            {
                ViewState["MaxFolders"] = value;
            }
        }

        /// <summary>
        /// The children are made here so their IDs are fixed early. The panel is added first, so
        /// the loader's script tags render after the container.
        /// </summary>
        public FolderTreeControl()
        {
            m_containerDiv = new Panel();
            m_containerDiv.ID = "container";
            Controls.Add(m_containerDiv);

            m_scriptLoader = new LiteralControl();
            Controls.Add(m_scriptLoader);
        }

        /// <summary>
        /// With ClientID Tree1 the result is function Initialize_Tree1() {...} followed by
        /// dojo.addOnLoad(Initialize_Tree1);. The tree is therefore built only after dojo reports
        /// the page loaded.
        /// </summary>
        public string GetInitializeScript()
        {
            // Must run first so m_callbackFunc is set before it is spliced into the function text.
            LoadCallbackFunc();
            StringBuilder script = new StringBuilder();
            script.Append("function Initialize_" + this.ClientID + "() {");

            //create the callback func
            script.Append("var " + this.ClientID + "_callbackFunc = function(args, callbackReturn, context, callbackError) { "
                + m_callbackFunc + " };");

            //create the folder tree object
            script.AppendFormat("waWindow.{0} = new LF.FolderTree(dojo.byId('{1}'), {0}_callbackFunc);"
                , this.ClientID, m_containerDiv.ClientID);

            //append the response code
            script.Append("var " + this.ClientID + "_repositoryList = dojo.fromJson(\"" + GetRepositoryListString() + "\");");

            //initialize the folder tree with the repository list
            script.AppendFormat("{0}.initialize({0}_repositoryList);", this.ClientID);

            if (this.ClientOnInitialize.Length > 0)
            {
                script.Append(this.ClientOnInitialize);
            }
            script.Append("}");
            script.Append("dojo.addOnLoad(Initialize_" + this.ClientID + ");");
            return script.ToString();
        }

        /// <summary>
        /// Builds the escaped JSON list of repositories shown as roots of the folder tree
        /// </summary>
        /// <returns></returns>
        private String GetRepositoryListString()
        {
            // Needs the page's session state; the list reflects the repositories and logins held
            // there for this request.
            ConnectionManager session = ConnectionManager.GetConnectionManager(Page.Session);
            ICollection<Repository> repositories = session.GetRepositoriesEx();
            //convert generic collection to array list with correct key values
            ArrayList list = new ArrayList();
            int i = 0;

            foreach (Repository repos in repositories)
            {
                bool isLoggedIn = ConnectionManager.IsLoggedIn(repos);
   
                // A repository is listed if it is logged in, or in every case when the session
                // allows multiple repositories; otherwise repositories without a login are left
                // out.
                if (isLoggedIn || session.AllowMultipleRepositories)
                {
                    String name = repos.Name;
                    int id = 1; //All connections are roots
                    RepositoryDatum repo = new RepositoryDatum();
                    repo.name = name;
                    repo.type = "root";
                    repo.connected = isLoggedIn;
                    // Every entry is a root whose id is 1 plus its name, so repository Main gets
                    // the id 1:Main.
                    repo.id = id + ":" + name;
                    // Only a logged-in repository has a connection to read the user name from; the
                    // others send an empty string.
                    if (isLoggedIn)
                        repo.username = repos.Conn.UserName;
                    else
                        repo.username = "";
                    list.Add(repo);
                    i++;
                }
            }
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            // Backslashes must be doubled before quotes are escaped, or the backslashes added for
            // the quotes would be doubled as well. For example, the JSON {"name":"A"} leaves as
            // {\"name\":\"A\"}, which the script string literal turns back into the original JSON.
            return serializer.Serialize(list.ToArray(typeof(RepositoryDatum))).Replace("\\", "\\\\").Replace("\"", "\\\"");
        }

        /// <summary>
        /// The public fields are serialized by name into the JSON objects the client tree receives.
        /// tunnelid is not assigned here, so it goes out as 0.
        /// </summary>
        protected class RepositoryDatum
        {
            public string id;
            public string name;
            public string type;
            public bool connected;
            public string username;
            public int tunnelid;
        }

        /// <summary>
        /// Sets the bridge call only once per instance and keeps any value a subclass has already
        /// put in the protected field.
        /// </summary>
        protected void LoadCallbackFunc()
        {
            if (m_callbackFunc == null)
            {
                ClientScriptManager cs = this.Page.ClientScript;
                m_callbackFunc = "LF.FolderTree.prototype.callback_bridgeFunc.apply(this,arguments);";
            }
        }

        /// <summary>
        /// Runs late in the lifecycle, so property changes made during load and postback events
        /// show in both the loader and the script.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // With this off, the page must load dojo and wa90.js itself, since the startup script
            // calls dojo.addOnLoad and LF.FolderTree.
            if (AutoLoadJavascript)
            {
                StringBuilder loadscript = new StringBuilder();
                loadscript.AppendFormat("<script type='text/javascript' src='{0}dojo/dojo.js' djConfig='parseOnLoad: true'></script>"
                                        , JavascriptSource);
                loadscript.AppendFormat("<script type='text/javascript' src='{0}comp/wa90.js'></script>", JavascriptSource);
                
                m_scriptLoader.Text = loadscript.ToString();
            }
            else
                m_scriptLoader.Text = "";

            //Register Startup script
            ClientScriptManager cs = this.Page.ClientScript;
            string script = GetInitializeScript();
            // Keyed by control type and ClientID, so repeated registration for the same control is
            // written once; true makes ClientScriptManager add the script tags.
            cs.RegisterStartupScript(this.GetType(), this.ClientID + "Initialize", script, true);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        /// <summary>
        /// The size is copied at render time, so the latest Height and Width apply to the panel as
        /// well as to the outer element.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter output)
        {
            Unit height = this.Height;
            Unit width = this.Width;

            m_containerDiv.Height = height;
            m_containerDiv.Width = width;

            foreach (Control c in this.Controls)
            {
                c.RenderControl(output);
            }
        }
    }
}
