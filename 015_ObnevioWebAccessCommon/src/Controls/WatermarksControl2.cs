/*
 * Renders a web control with a heading and a drop-down of group watermarks inside a panel, plus
 * optional script tags for the client library. OnLoad calls PopulateWatermarksDropDown, which
 * opens the bound entry, fills the drop-down and builds object literals describing the entry, any
 * preloaded entries and their tag watermarks. It then calls GetInitializeScript, which uses those
 * literals, so the population step must come first. The generated startup script builds a client
 * object once dojo has loaded. When there is no repository or entry, at most one group watermark,
 * or an exception, a client script hides the control instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using LFSO91Lib;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common.Controls
{
    /// <summary>Implements a watermarks control widget</summary>
    [ToolboxData("<{0}:WatermarksControl2 runat=server></{0}:WatermarksControl2>")]
    [DefaultProperty("Text")]
    public class WatermarksControl2 : WebControl, INamingContainer
    {
        #region ui elements

        /// <summary>
        /// Holds the heading and the drop-down, and takes the control's Height and Width when the
        /// control is shown.
        /// </summary>
        protected Panel m_containerDiv;
        protected DropDownList m_groupWatermarkDropDown;
        /// <summary>
        /// Added after the panel, so the script tags render after the visible markup.
        /// </summary>
        protected LiteralControl m_scriptLoader;

        #endregion

        #region state params

        /// <summary>The name of the repository the view is being bound to</summary>
        [DefaultValueAttribute("")]
        [LocalizableAttribute(true), BindableAttribute(true),                
        CategoryAttribute("Appearance")]
        public string RepositoryName
        {
            get
            {
                // Kept in ViewState so it survives postbacks; unset gives String.Empty rather than
                // null, which the emptiness check in PopulateWatermarksDropDown relies on.
                String s = (String)ViewState["RepositoryName"];
                if (s != null)
                {
                    return s;
                }
                else
                {
                    return String.Empty;
                }
            }
            set
            {
                ViewState["RepositoryName"] = value;
            }
        }

        /// <summary>the id of the entry being bound</summary>
        [DefaultValueAttribute("")]
        [CategoryAttribute("Appearance")]
        [LocalizableAttribute(true),
        BindableAttribute(true)]
        public string EntryID
        {
            get
            {
                String s = (String)ViewState["EntryID"];
                if (s != null)
                {
                    return s;
                }
                else
                {
                    return String.Empty;
                }
            }
            set
            {
                ViewState["EntryID"] = value;
            }
        }

        /// <summary>Preload watermarks on other entries. Contains comma separated list of entry id numbers</summary>
        [DefaultValueAttribute("")]
        [LocalizableAttribute(true), BindableAttribute(true),
         CategoryAttribute("Appearance")]
        public string PreloadEntryIDs
        {
            get
            {
                String s = (String)ViewState["PreloadEntryIDs"];
                if (s != null)
                {
                    return s;
                }
                else
                {
                    return String.Empty;
                }
            }
            set
            {
                ViewState["PreloadEntryIDs"] = value;
            }
        }

        /// <summary>This sets whether or not to load javascript globally from the header</summary>
        [DefaultValue(true)]
        [LocalizableAttribute(true), BindableAttribute(true),                
        CategoryAttribute("Data")]
        public bool AutoLoadJavascript
        {
            get
            {
                // The ViewState key differs from the property name; a missing key means true.
                if (ViewState["SelfLoadJavascript"] == null)
                   return true;
                return (bool)ViewState["SelfLoadJavascript"];
            }
            set { ViewState["SelfLoadJavascript"] = value; }
        }

        /// <summary>this is used to specify the versioning param for the src href in the template</summary>
        [DefaultValue("js-src/")]
        [LocalizableAttribute(true), BindableAttribute(true),                
        CategoryAttribute("Data")]
        public string JavascriptSource
        {
            get
            {
                String s = (String)ViewState["JavascriptSource"];
                if (s != null)
                {
                    return s;
                }
                else
                {
                    // Used as the prefix for both the dojo/ and comp/ script paths in OnLoad, so a
                    // custom value needs its trailing slash.
                    return "js-src/";
                }
            }
            set
            {
                ViewState["JavascriptSource"] = value;
            }
        }

        /// <summary>This is custom script that is called AFTER initialize() is called</summary>
        [DefaultValueAttribute("")]
        [LocalizableAttribute(true), BindableAttribute(true),                
        CategoryAttribute("Behavior")]
        public string ClientOnInitialize
        {
            get
            {
                String s = (String)ViewState["ClientOnInitialize"];
                if (s != null)
                {
                    return s;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                // Appended verbatim inside the generated Initialize_ function, after the client
                // object is constructed.
                ViewState["ClientOnInitialize"] = value;
            }
        }


        #endregion
        public List<int> SelectedTagWatermarks
        {
            get 
            {
                // When nothing is stored, a new unstored list is returned, so adding to it does
                // not persist; assign the whole list through the setter instead.
                List<int> selected = (List<int>)ViewState["SelectedTagWatermarks"];
                if (selected != null)
                    return selected;
                return new List<int>();
            }
            set
            {
                ViewState["SelectedTagWatermarks"] = value;
            }
        }

        public List<string> SelectedGroupWatermarks
        {
            get
            {
                // Always holds exactly one value: the drop-down's selected value, or "" when there
                // is no drop-down.
                List<string> selected = new List<string>();
                string selectedVal = (m_groupWatermarkDropDown == null) ? "" : m_groupWatermarkDropDown.SelectedValue;
                selected.Add(selectedVal);
                return selected;
            }
        }

        /// <summary>
        /// Stays empty unless MakeInvisible runs; GetInitializeScript appends it outside the
        /// Initialize_ function.
        /// </summary>
        private string m_invisibleScript = String.Empty;
        /// <summary>
        /// Starts as the script literal null, so the constructor call stays valid when population
        /// returns early or throws before these fields are set.
        /// </summary>
        private string m_docData = "null";
        private string m_tagData = "null";
        /// <summary>
        /// If a caller assigns these public fields before OnLoad, PopulateWatermarksDropDown uses
        /// them instead of querying the connection or the document.
        /// </summary>
        public ILFTagWatermarkListing tagListings;
        public ILFGroupWatermarks groupWatermarks;
        /// <summary>initializes a new instance</summary>
        public WatermarksControl2()
        {
            // RenderContents renders children in collection order, so the panel comes before the
            // script loader.
            m_containerDiv = new Panel();
            m_containerDiv.ID = "container";
            Controls.Add(m_containerDiv);
            m_scriptLoader = new LiteralControl();
            Controls.Add(m_scriptLoader);

            m_groupWatermarkDropDown = new DropDownList();
            m_groupWatermarkDropDown.Width = Unit.Pixel(200);

            LiteralControl heading = new LiteralControl("<h4 style=\"margin-bottom:5px;\">" + StringTable.GetString("SELECT_A_WATERMARK_PROMPT") + "</h4>");
            m_containerDiv.Controls.Add(heading);
            m_containerDiv.Controls.Add(m_groupWatermarkDropDown);
        }



        /// <summary>creates the initialize script based on expected client id and version num</summary>
        public string GetInitializeScript()
        {
            StringBuilder builder =  new StringBuilder();           

            // Naming the function after ClientID gives several instances on one page separate
            // functions.
            builder.Append("function Initialize_" + this.ClientID + "() {");
               
            // For ClientID "wm1" and EntryID "42" this emits waWindow.wm1 = new
            // LF.WatermarksControl2('wm1_ctrl', '<drop-down client id>', 42 , {doc_42: ...},
            // {tag_7: ...}); EntryID is inserted without quotes, as a number literal.
            builder.AppendFormat("waWindow.{0} = new LF.WatermarksControl2('{0}_ctrl', '{1}', {2} , {3}, {4});",
                        this.ClientID,
                        m_groupWatermarkDropDown.ClientID,
                        EntryID,
                        m_docData,
                        m_tagData);
            if (ClientOnInitialize.Length > 0)
            {
                builder.Append(this.ClientOnInitialize);
            }
            builder.Append("}");

            // Runs Initialize_ only once dojo is ready, so dojo must be on the page, either from
            // AutoLoadJavascript or from elsewhere.
            builder.Append("dojo.addOnLoad(Initialize_" + this.ClientID + ");");
          

            // Runs as soon as the startup script runs, not deferred to dojo's onload.
            if (!String.IsNullOrEmpty(m_invisibleScript))
            {
                builder.Append(m_invisibleScript);
            }

            return builder.ToString();
        }



        protected override void OnLoad(EventArgs e)
        {
            // Appended to comp/watermarks2, giving watermarks2.js.
            string minPath = ".js";
            string dojoPath = "dojo.js";

            base.OnLoad(e);
            //load the script on demand
            if (AutoLoadJavascript)
            {
                StringBuilder scriptBuilder = new StringBuilder();
                // With the default source this yields js-src/dojo/dojo.js and
                // js-src/comp/watermarks2.js.
                scriptBuilder.AppendFormat("<script type='text/javascript' src='{0}dojo/{1}' djConfig='parseOnLoad: true'></script>", JavascriptSource, dojoPath);
                scriptBuilder.AppendFormat("<script type='text/javascript' src='{0}comp/watermarks2{1}'></script>",JavascriptSource, minPath);
                m_scriptLoader.Text = scriptBuilder.ToString();
            }
            else
            {
                m_scriptLoader.Text = "";
            }

            // Must precede GetInitializeScript: it sets m_docData, m_tagData and possibly
            // m_invisibleScript, and usually tagListings.
            PopulateWatermarksDropDown();

            List<int> selected = new List<int>();
            // tagListings stays null if population returned early or threw before querying tags,
            // leaving an empty selection; rows are 1-based.
            if (tagListings != null)
            {
                for (int x = 1; x <= tagListings.RowCount; x++)
                {
                    selected.Add((int)tagListings.get_DatumByColType(x, Tag_Column.TagCol_ID));
                }
            }
            SelectedTagWatermarks = selected;
          
          
            ClientScriptManager csm = Page.ClientScript;
            string script = GetInitializeScript();

            // The key combines the control type with ClientID, so registering again with the same
            // key adds nothing; true wraps the script in script tags.
            csm.RegisterStartupScript(this.GetType(), this.ClientID + "Initialize",
                                         script, true);
        }

        protected override void RenderContents(HtmlTextWriter output)
        {
            // Each child renders directly, inside the outer tag WebControl writes with ClientID as
            // its id; MakeInvisible targets that id.
            foreach (Control control in Controls)
            {
                control.RenderControl(output);
            }

        }

        private void PopulateWatermarksDropDown()
        {
            try
            {
                ConnectionManager connMgr = ConnectionManager.GetConnectionManager(Page.Session);
                Repository repos = connMgr.GetRepositoryByNameEx(RepositoryName);
                // The EntryID getter never returns null, so IsNullOrEmpty decides this case.
                if (repos == null || EntryID == null || String.IsNullOrEmpty(EntryID))
                {
                    //there is either no accessible repository to be displayed, or no entry to be displayed
                    //in either case it is not appropriate to query watermarks on this entry, so the watermark
                    //control should be made invisible
                    MakeInvisible();
                    return;
                }

                // Convert.ToInt32 throws on non-numeric EntryID; the catch below then hides the
                // control.
                ILFDocument thisDoc = (ILFDocument)WebAccessSession.GetSessionObject().OpenEntries.OpenEntry(RepositoryName, Convert.ToInt32(EntryID), OpenOption.UseCached, ShortcutOption.FollowShortcut);
                LFConnection conn = repos.Conn;
                // Queries only when no value was supplied beforehand.
                if(groupWatermarks == null)
                    groupWatermarks = conn.GetEffectiveWatermarks();
                if (tagListings == null)
                    tagListings = thisDoc.GetTagWatermarks();

                // Items are added only to an empty list, for example when they were not restored
                // from view state, so repeated loads do not add them twice.
                if (m_groupWatermarkDropDown.Items.Count == 0)
                {
                    // The collection is 1-based; each name serves as both text and value.
                    for (int i = 1; i <= groupWatermarks.Count; i++)
                    {
                        string Watermark = groupWatermarks[i];
                        m_groupWatermarkDropDown.Items.Add(new ListItem(Watermark, Watermark));
                    }
                }

                // With 0 or 1 group watermarks the control is hidden; otherwise any explicit
                // Height or Width is copied to the panel.
                if (groupWatermarks.Count <= 1)
                {
                    //there is only 1 watermark, which is essentially blank
                    //do not show the control
                    MakeInvisible();
                }
                else
                {
                    if (Height != Unit.Empty)
                        m_containerDiv.Height = Height;
                    if (Width != Unit.Empty)
                        m_containerDiv.Width = Width;
                }

                // Records tag IDs already emitted, so a tag shared with preloaded entries appears
                // once in the tag map.
                List<int> addedTagWatermarks = new List<int>();

                List<String> documents = new List<String>();
                List<String> tags = new List<string>();
                if (tagListings.RowCount > 0)
                {
                    // One slot per row; row - 1 converts the 1-based row to the array index.
                    String[] tagIds = new String[tagListings.RowCount];
                    List<String> tagWatermarkIds = new List<string>();
                    for (int row = 1; row <= tagListings.RowCount; row++)
                    {
                        // Each tag of the current entry is emitted with required true and listed
                        // in selectedTagWatermark.
                        bool required = true;
                        string name = (string)tagListings.get_DatumByColType(row, Tag_Column.TagCol_Name);
                        int id = (int)tagListings.get_DatumByColType(row, Tag_Column.TagCol_ID);
                        addedTagWatermarks.Add(id);
                        tagIds[row-1] = id.ToString(CultureInfo.CurrentCulture);

                        if (required == true)
                        {
                            tagWatermarkIds.Add(id.ToString(CultureInfo.InvariantCulture));
                        }

                        // For id 7 and name Conf this yields tag_7: { text: "Conf", required: true
                        // , id : 7 }; JavaScriptStringEncode escapes quotes in the name so it
                        // stays inside the string literal.
                        tags.Add(string.Format(@"tag_{0}: {{ text: ""{1}"", required: {2} , id : {0} }}", id, HttpUtility.JavaScriptStringEncode(name), (required) ? "true" : "false"));
                    }
                    // For example doc_42: { tagIds: [7,9], name: "Report", selectedTagWatermark:
                    // [7,9] }.
                    documents.Add(string.Format(@"doc_{0}: {{ tagIds: [{1}], name: ""{2}"", selectedTagWatermark: [{3}] }}", thisDoc.ID, string.Join(",", tagIds), HttpUtility.JavaScriptStringEncode(thisDoc.Name), string.Join(",", tagWatermarkIds.ToArray())));
                }
                else
                {
                    // An entry without tag watermarks is described by its name only.
                    documents.Add(string.Format(@"doc_{0}: {{ name: ""{1}"" }}", thisDoc.ID, HttpUtility.JavaScriptStringEncode(thisDoc.Name)));
                }

                if (!String.IsNullOrEmpty(PreloadEntryIDs))
                {
                    // An empty or non-numeric part makes int.Parse throw, and the catch hides the
                    // whole control.
                    string[] preloadIds = PreloadEntryIDs.Split(",".ToCharArray()); 
                    for (int i = 0; i < preloadIds.Length; i++)
                    {
                        // Compares text, so the bound entry is skipped only when its ID is written
                        // exactly as in EntryID.
                        if (preloadIds[i] != EntryID)
                        {
                            ILFDocument preloadEntry = (ILFDocument)WebAccessSession.GetSessionObject().OpenEntries.OpenEntry(RepositoryName, int.Parse(preloadIds[i]), OpenOption.UseCached, ShortcutOption.FollowShortcut);

                            ILFTagWatermarkListing preloadTags = preloadEntry.GetTagWatermarks();
                            if (preloadTags.RowCount > 0)
                            {
                                String[] tagIds = new String[preloadTags.RowCount];
                                List<String> tagWatermarkIds = new List<string>();
                                for (int row = 1; row <= preloadTags.RowCount; row++)
                                {
                                    int id = (int)preloadTags.get_DatumByColType(row, Tag_Column.TagCol_ID);
                                    // Only unseen tags go into the tag map and selection, but
                                    // every row's ID still goes into this document's tagIds.
                                    if (!addedTagWatermarks.Contains(id))
                                    {
                                        // For preloaded entries, required comes from the listing's
                                        // required column rather than a fixed value.
                                        bool required = (bool)preloadTags.get_DatumByColType(row, Tag_Column.TagCol_WatermarkRequired);
                                        string name = (string)preloadTags.get_DatumByColType(row, Tag_Column.TagCol_Name);

                                        if (required == true)
                                        {
                                            tagWatermarkIds.Add(id.ToString(CultureInfo.InvariantCulture));
                                        }
                                        addedTagWatermarks.Add(id);
                                        tags.Add(string.Format(@" 
                                    tag_{0}: {{
                                        text: ""{1}"", 
                                        required: {2} ,
                                        id : {0}
                                    }}", id, HttpUtility.JavaScriptStringEncode(name), (required) ? "true" : "false"));
                                    }
                                    tagIds[row - 1] = id.ToString(CultureInfo.CurrentCulture);
                                }
                                documents.Add(string.Format(@"doc_{0}: {{ 
                                                tagIds: [{1}], 
                                                name: ""{2}"",
                                                selectedTagWatermark: [{3}]
                                            }}", preloadEntry.ID, string.Join(",", tagIds), HttpUtility.JavaScriptStringEncode(preloadEntry.Name), string.Join(",", tagWatermarkIds.ToArray())));
                            }
                            else
                            {
                                documents.Add(string.Format(@"doc_{0}: {{ name: ""{1}"" }}", preloadEntry.ID, HttpUtility.JavaScriptStringEncode(preloadEntry.Name)));
                            }

                        }
                    }
                }

                // For example {doc_42: {...},doc_43: {...}}; the bound entry always contributes
                // one item, while the tag map becomes "{}" when no entry has tags.
                m_docData = "{" + string.Join(",", documents.ToArray()) + "}";

                m_tagData = "{" + string.Join(",", tags.ToArray()) + "}";


            }
            catch (Exception ex)
            {
                // m_docData and m_tagData are assigned only at the end of the try, so after an
                // exception they keep their earlier values.
                ErrorHandler.Standardize(ex);
                MakeInvisible();
            }

        }

        private void MakeInvisible()
        {
            // Checks that the element exists before hiding it, so the script does not fail when
            // the control's markup is absent.
            m_invisibleScript = String.Format("if (dojo.byId('{0}')) dojo.byId('{0}').style.display = 'none';", this.ClientID);
        }
    }
}
