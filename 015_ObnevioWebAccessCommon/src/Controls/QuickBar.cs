using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Security.Permissions;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Script.Serialization;
using System.Xml;
using System.Linq;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using LFSO = LFSO91Lib;

namespace Obnevio.WebAccess.Common.Controls
{
    /// <summary>
    /// Renders a container div and a script loader, then registers a startup script that builds the
    /// client-side QuickBar from an XML definition serialized to JSON.
    /// </summary>
    [AspNetHostingPermission(SecurityAction.Demand, Level = AspNetHostingPermissionLevel.Minimal),
    AspNetHostingPermission(SecurityAction.InheritanceDemand, Level = AspNetHostingPermissionLevel.Minimal),
    DefaultProperty("Text"),
    ToolboxData("<{0}:QuickBar runat=server></{0}:QuickBar>")]
    public class QuickBar : System.Web.UI.WebControls.WebControl, INamingContainer
    {
        private string m_imgCallback;

        protected Panel m_containerDiv;
        protected LiteralControl m_scriptLoader;
        protected string m_callbackFunc = null;
        protected string m_attributeName = null;

        [Category("Data"), Localizable(true), Bindable(true), DefaultValue(true)]
        public bool AutoLoadJavascript
        {
            get
            {
                // An unset ViewState entry means true, so the Dojo and wa90 scripts are emitted
                // unless a page turns this off.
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

        [Category("Data"), Localizable(true), Bindable(true), DefaultValue("js-src/")]
        public string JavascriptSource
        {
            get
            {
                // A null in ViewState falls back to "js-src/", which is used as a prefix, so a
                // non-empty value should end with a path separator.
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

        [Category("Behavior"), Localizable(true), Bindable(true), DefaultValue("")]
        public string ClientOnInitialize
        {
            get
            {
                String s = (String)ViewState["ClientOnInitialize"];
                if (s == null)
                    return "";
                return s;
            }
            set
            {
                ViewState["ClientOnInitialize"] = value;
            }
        }

        [Category("Behavior"), Localizable(true), Bindable(true), DefaultValue("")]
        public string DefinitionFile
        {
            get
            {
                String s = (String)ViewState["DefinitionFile"];
                if (s == null)
                    return "";
                return s;
            }
            set
            {
                ViewState["DefinitionFile"] = value;
            }
        }

        [Category("Behavior"), Localizable(true), Bindable(true), DefaultValue("")]
        public string DefinitionXPath
        {
            get
            {
                String s = (String)ViewState["DefinitionXPath"];
                if (s == null)
                    return "";
                return s;
            }
            set
            {
                ViewState["DefinitionXPath"] = value;
            }
        }

        [Category("Behavior"), Localizable(true), Bindable(true), DefaultValue("")]
        public string ControllerID
        {
            get
            {
                String s = (String)ViewState["ControllerID"];
                if (s == null)
                    return "";
                return s;
            }
            set
            {
                ViewState["ControllerID"] = value;
            }
        }

        [Category("Behavior"), Localizable(true), Bindable(true), DefaultValue("")]
        public string ImagePath
        {
            get
            {
                String s = (String)ViewState["ImagePath"];
                if (s == null)
                    return "";
                return s;
            }
            set
            {
                ViewState["ImagePath"] = value;
            }
        }

        /// <summary>
        /// Not kept in ViewState, so a value set here lasts only for the current request.
        /// </summary>
        public string ImageCallback
        {
            get
            {
                // With no callback set, this builds a JavaScript function that prefixes ImagePath,
                // e.g. ImagePath "img/" and "a.png" gives 'img/a.png'. ImagePath is inserted
                // without escaping, so a quote in it breaks the script.
                if (string.IsNullOrEmpty(m_imgCallback))
                    m_imgCallback = "function(img){ return '" + this.ImagePath + "' + img; }";
                return m_imgCallback;
            }
            set
            {
                m_imgCallback = value;
            }
        }

        [Category("Behavior"), Localizable(true), Bindable(true), DefaultValue("")]
        public string RepositoryName
        {
            get
            {
                String s = (String)ViewState["RepositoryName"];
                if (s == null)
                    return "";
                return s;
            }
            set
            {
                ViewState["RepositoryName"] = value;
            }
        }

        public QuickBar()
        {
            m_containerDiv = new Panel();
            m_containerDiv.ID = "container";
            m_containerDiv.CssClass = "CommandBar QuickBar";
            Controls.Add(m_containerDiv);

            m_scriptLoader = new LiteralControl();
            Controls.Add(m_scriptLoader);
        }

        /// <summary>
        /// The script defines Initialize_&lt;ClientID&gt; and queues it with dojo.addOnLoad, so the
        /// widget is built only after Dojo has loaded.
        /// </summary>
        public string GetInitializeScript()
        {
            LoadCallbackFunc();
            StringBuilder script = new StringBuilder();
            script.Append("function Initialize_" + this.ClientID + "() {");

            //create the callback func
            script.Append("var " + this.ClientID + "_callbackFunc = function(args, callbackReturn, context, callbackError) { " 
                + m_callbackFunc + " };");

            //create the client side menu object
            script.AppendFormat("waWindow.{0} = new QuickBar(dojo.byId('{1}'), dojo.fromJson({2}), {3}, {0}_callbackFunc, {4});"
                , this.ClientID, m_containerDiv.ClientID, new JavaScriptSerializer().Serialize(GetQuickBarDefinition()), ControllerID, ImageCallback);

            // ClientOnInitialize is appended verbatim as JavaScript inside the initializer, after
            // waWindow.<ClientID> has been created.
            if (this.ClientOnInitialize.Length > 0)
                script.Append(this.ClientOnInitialize);

            script.Append("}");
            script.Append("dojo.addOnLoad(Initialize_" + this.ClientID + ");");
            return script.ToString();
        }

        protected void LoadCallbackFunc()
        {
            // Set only when null, so a subclass can assign m_callbackFunc beforehand to replace
            // the default bridge.
            if (m_callbackFunc == null)
                m_callbackFunc = "QuickBar.prototype.callback_bridgeFunc.apply(this, arguments);";
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The loader tags are set before the startup script is registered, so the Dojo and
            // wa90 script tags render ahead of it.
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
            // The key includes ClientID, so several QuickBars on one page each register their own
            // initializer.
            cs.RegisterStartupScript(GetType(), this.ClientID + "Initialize", script, true);
        }

        protected override void RenderContents(HtmlTextWriter output)
        {
            Unit height = this.Height;
            Unit width = this.Width;

            // The control's size is copied onto the inner div at render time, so size changes made
            // late in the page lifecycle still take effect.
            m_containerDiv.Height = height;
            m_containerDiv.Width = width;

            foreach (Control c in this.Controls)
            {
                c.RenderControl(output);
            }
        }

        /// <summary>
        /// This is a virtual function that will build the client side quick bar structure based on the 
        /// quick bar definition file. It will also load all 'property' data that is specified in the definition file
        /// </summary>
        /// <returns></returns>
        protected virtual string GetQuickBarDefinition()
        {
            // First the class tries to load the definition from user settings and check if the definition is valid
            XmlDocument userXmlDefinition = null;
            Repository repository = null;
            // User settings are read only when a repository name is set and the user is logged in
            // to it. Otherwise repository stays null.
            if (!string.IsNullOrEmpty(this.RepositoryName))
            {
                WebAccessSession session = WebAccessSession.GetSessionObject();
                repository = session.ConnectionManager.GetRepositoryByNameEx(this.RepositoryName);
                if (ConnectionManager.IsLoggedIn(repository))
                {
                    UserSettings.UserSettings userSettings = session.ConnectionManager.GetUserSettings(repository);
                    userXmlDefinition = userSettings.GetXmlAttribute("WEBACCESS", "QuickBars");
                }
            }
            // If valid, the class will switch to use the user definition for all following process
            // If invalid, leave everything unchanged, the class will use the default definition for the following process
            XmlDocument definitionXml;
            // A user definition, if present, replaces the file completely. With neither one, the
            // result is an empty array "[]".
            if (userXmlDefinition == null)
            {
                if (string.IsNullOrEmpty(this.DefinitionFile))
                    return "[]";
                string definitionFile = this.DefinitionFile;
                definitionXml = new XmlDocument();
                definitionXml.Load(definitionFile);
            }
            else
            {
                definitionXml = userXmlDefinition;
            }

            BusinessProcessCache bpCache = null;
            // We will move through the nodes in the definition file and load each one as an item in the definition file
            // We change the nodes into a JS styule key/value structure to be deserialized into the client side equivalent of the quick bar definition
            // Example: { Action: 'action number', Title: 'Some Title', Icon: 'Some Icon' }
            XmlNodeList itemNodes = definitionXml.SelectNodes(DefinitionXPath + "/QuickBarItem");
            // Items for which ReadNode returns null are dropped, so a business process that cannot
            // be resolved leaves no gap in the bar.
            Dictionary<string, object>[] quickBarItems = (from node in itemNodes.Cast<XmlNode>()
                                                          let item = ReadNode(node, repository, ref bpCache)
                                                          where item != null
                                                          select item).ToArray();

            // Serialize JSON structure
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            // This string is serialized a second time in GetInitializeScript, and the client then
            // parses it with dojo.fromJson.
            return serializer.Serialize(quickBarItems);
        }

        /// <summary>
        /// Reads a single node in the quick bar definition. Will load all information needed to construct the client 
        /// side object from the definition, including text and icon path
        /// </summary>
        /// <param name="itemNode"></param>
        /// <returns></returns>
        public static Dictionary<string, object> ReadNode(XmlNode itemNode, Repository repo, ref BusinessProcessCache bpcache)
        {
            //create the dictionary that will hold the value of the quick bar item
            Dictionary<String, Object> itemDictionary = new Dictionary<String, Object>();

            // Check if user wants to show text
            XmlAttribute showTextAttr = itemNode.Attributes["ShowText"];
            // ShowText is added only when it matches "true" ignoring case. Any other value leaves
            // the key absent rather than false.
            if (showTextAttr != null && String.Equals(showTextAttr.InnerText, "true", StringComparison.InvariantCultureIgnoreCase))
            {
                itemDictionary.Add("ShowText", true);
            }

            // Get required information from the definition node
            String[] tags = { "Action", "Title", "Icon", "IconClass" };
            // Each child element is optional. The item gets only the keys whose elements exist,
            // with their inner text as values.
            foreach (String tag in tags)
            {
                XmlNode tagNode = itemNode.SelectSingleNode(tag);
                if (tagNode != null)
                {
                    itemDictionary.Add(tag, tagNode.InnerText);
                }
            }

            // Check if the action is for starting business process
            if (QuickBar.IsBpAction(itemDictionary))
            {
                // The cache is created once and shared through the ref parameter for the items
                // that follow. If repo is null, it stays null, and the item is dropped.
                if (repo != null && bpcache == null)
                {
                    bpcache = BusinessProcessCache.GetCache(HttpContext.Current.Application, repo.DB);
                }
                if (bpcache == null)
                    return null;

                // BP Title (name)
                int bpId = int.Parse(((String)itemDictionary["Action"]).Substring(6));
                String bpName;
                String bpIconClass;
                if (bpcache.GetInfo(bpId, out bpName, out bpIconClass))
                {
                    // The resource string uses a "${0}" placeholder, which is turned into "{0}"
                    // for string.Format. Any other braces in it would make Format throw.
                    string localizedBpLabel = string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("START_BP_NAME").Replace("${0}", "{0}"), bpName);
                    itemDictionary["Title"] = localizedBpLabel;
                    itemDictionary["IconClass"] = bpIconClass;

                    return itemDictionary;
                }

                // A business process that the cache does not know is dropped from the bar.
                return null;
            }

            return itemDictionary;
        }

        /// <summary>
        /// Check if the dictionary is a valid definition of Business Process action.
        /// </summary>
        /// <param name="dict">The dictionary</param>
        /// <returns></returns>
        private static bool IsBpAction(Dictionary<string, object> dict)
        {
            object actionValue;
            // Only an Action beginning "FAVBP_" (case-sensitive) counts as a business-process
            // item.
            return dict.TryGetValue("Action", out actionValue) && actionValue != null && ((String)actionValue).StartsWith("FAVBP_");
        }
    }
}
