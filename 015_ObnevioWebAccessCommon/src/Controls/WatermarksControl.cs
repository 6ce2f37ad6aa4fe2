/*
 * Shows a scrolling table of checkboxes for the watermarks that apply to one repository document,
 * and gives a client-side LF.WatermarksControlGrid the data it needs to manage them.
 * FillWatermarksTable loads group watermarks from the connection and tag watermarks from the
 * document. It also adds hidden rows for the tags of any preloaded documents, then serializes
 * per-document and per-tag data to JSON. OnLoad emits the script tags, fills the table, and then
 * registers the initializer built by GetInitializeScript from the state the fill leaves behind. If
 * there is nothing to show or the fill throws, MakeInvisible sets up a script that hides the
 * control. After a postback, SelectedTagWatermarks and SelectedGroupWatermarks read the checkbox
 * state.
 */
using System;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using System.Web.UI.HtmlControls;
using System.ComponentModel;
using System.Drawing.Design;
using System.Diagnostics.CodeAnalysis;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using LFSO91Lib;
using System.Web.Script.Serialization;

namespace Obnevio.WebAccess.Common.Controls
{
    /// <summary>
    /// Composite control; as an INamingContainer it prefixes each checkbox ID, such as 'tag_cb_7',
    /// with its own ClientID, so the IDs stay unique on the page.
    /// </summary>
    [ToolboxData("<{0}:WatermarksControl runat=server></{0}:WatermarksControl>")]
    [DefaultProperty("Text")]
    public class WatermarksControl : WebControl, INamingContainer
    {
        protected Panel m_containerDiv;
        protected LiteralControl m_scriptLoader;

        /// <summary>
        /// Filled by FillWatermarksTable in row order, then read by the Selected* properties and by
        /// the client ID arrays passed to the grid.
        /// </summary>
        private List<HtmlInputCheckBox> m_tagCheckBoxes;
        private List<HtmlInputCheckBox> m_groupCheckBoxes;

        /// <summary>
        /// The list of tags applied to the document.
        /// </summary>
        public ILFTagWatermarkListing tagListings;

        /// <summary>
        /// The list of groups applied to the document.
        /// </summary>
        public ILFGroupWatermarks groupWatermarks;

        /// <summary>
        /// The table that stores all group and tagwatermark
        /// </summary>
        private HtmlTable table;

        /// <summary>
        /// Name of the repository passed to ConnectionManager.GetRepositoryByNameEx; empty while
        /// unset.
        /// </summary>
        [Bindable(true)]
        [Localizable(true)]
        [Category("Appearance")]
        [DefaultValue("")]
        public string RepositoryName
        {
            get
            {
                string s = (string)this.ViewState["RepositoryName"];
                return s == null ? string.Empty : s;
            }
            set
            {
                this.ViewState["RepositoryName"] = value;
            }
        }
        
        /// <summary>
        /// Stored as a string but used as a number: FillWatermarksTable converts it with
        /// Convert.ToInt32, and GetInitializeScript inserts it unquoted into the script. An empty
        /// value makes the conversion throw, and the control then hides itself.
        /// </summary>
        [Localizable(true)]
        [Bindable(true)]
        [Category("Appearance")]
        [DefaultValue("")]
        public string EntryID
        {
            get
            {
                string s = (string)this.ViewState["EntryID"];
                return s == null ? string.Empty : s;
            }
            set
            {
                this.ViewState["EntryID"] = value;
            }
        }

        /// <summary>
        /// A comma separated string of entryID to retrive watermarks for. 
        /// Any duplicate EntryIDs will be ignore with the first appearance taking precedence.
        /// </summary>
        [Localizable(true)]
        [Bindable(true)]
        [Category("Appearance")]
        [DefaultValue("")]
        public string PreloadEntryIDs
        {
            // Split on commas with no trimming, so ' 42' does not match an EntryID of '42' in the
            // test that skips the main document. Any item Int32.Parse rejects, such as the empty
            // item after a trailing comma, throws and hides the control.
            get
            {
                string s = (string)this.ViewState["PreloadEntryIDs"];
                return s == null ? string.Empty : s;
            }
            set
            {
                this.ViewState["PreloadEntryIDs"] = value;
            }
        }

        /// <summary>
        /// Kept under the ViewState key 'SelfLoadJavascript'; defaults to true, in which case
        /// OnLoad writes the dojo and watermarks script tags.
        /// </summary>
        [Bindable(true)]
        [Category("Data")]
        [Localizable(true)]
        [DefaultValue(true)]
        public bool AutoLoadJavascript
        {
            get
            {
                if (this.ViewState["SelfLoadJavascript"] == null)
                {
                    return (true);
                }

                return ((bool)(this.ViewState["SelfLoadJavascript"]));
            }

            set
            {
                this.ViewState["SelfLoadJavascript"] = value;
            }
        }

        /// <summary>
        /// URL prefix for both script tags, trailing slash included; the default 'js-src/' yields
        /// 'js-src/dojo/dojo.js' and 'js-src/comp/watermarks.js'.
        /// </summary>
        [Localizable(true)]
        [Bindable(true)]
        [Category("Data")]
        [DefaultValue("js-src/")]
        public string JavascriptSource
        {
            get
            {
                string s = (string)this.ViewState["JavascriptSource"];
                return s == null ? "js-src/" : s;
            }
            set
            {
                this.ViewState["JavascriptSource"] = value;
            }
        }

        /// <summary>
        /// Raw script text placed inside Initialize_&lt;ClientID&gt; right after the grid is
        /// created, so it runs on dojo load and can use waWindow.&lt;ClientID&gt;. It must be a
        /// complete statement.
        /// </summary>
        [Localizable(true)]
        [Bindable(true)]
        [Category("Behavior")]
        [DefaultValue("")]
        public string ClientOnInitialize
        {
            get
            {
                string s = (string)this.ViewState["ClientOnInitialize"];
                return s == null ? "" : s;
            }
            set
            {
                this.ViewState["ClientOnInitialize"] = value;
            }
        }

        /// <summary>
        /// A list of tags IDs that were selected
        /// </summary>
        public List<int> SelectedTagWatermarks
        {
            // Reads the list that FillWatermarksTable fills during OnLoad, so it returns an empty
            // list before then. Each Value is the tag ID written with coordID.ToString().
            get
            {
                List<int> retVal = new List<int>();
                foreach (HtmlInputCheckBox tagCB in m_tagCheckBoxes)
                {
                    if (tagCB.Checked)
                    {
                        retVal.Add(Int32.Parse(tagCB.Value));
                    }
                }
                return retVal;
            }
        }

        /// <summary>
        /// A list of groups that were selected
        /// </summary>
        public List<string> SelectedGroupWatermarks
        {
            get
            {
                // Each Value is the group watermark text itself, as set when its row was built.
                List<string> retVal = new List<string>();
                foreach (HtmlInputCheckBox groupCB in m_groupCheckBoxes)
                {
                    // hackish - 
                    //   If only one group was applied to the document.  The group will be checked and disabled, therefore
                    // no callback will be performed.  So we'll assume that when only one group is present, that's it.
                    if (groupCB.Checked || m_groupCheckBoxes.Count == 1)
                    {
                        retVal.Add(groupCB.Value);
                    }
                }
                return retVal;
            }
        }

        /// <summary>
        /// Stays empty unless MakeInvisible runs; GetInitializeScript appends it, or returns it
        /// alone when no table exists.
        /// </summary>
        private string m_invisibleScript = string.Empty;
        /// <summary>
        /// m_docData and m_tagData start as the JavaScript literal null. They are replaced with
        /// JSON only when the main document has at least one watermark and the fill finishes.
        /// </summary>
        private string m_docData = "null";
        private string m_tagData = "null";

        /// <summary>
        /// The container and script literal are created here, so they are children before any
        /// lifecycle event. The container is added first, so the emitted script tags render after
        /// the table.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.GC.Collect")]
        public WatermarksControl()
        {
            this.m_containerDiv = new System.Web.UI.WebControls.Panel();
            this.m_containerDiv.ID = "container";
            this.m_containerDiv.CssClass = "WatermarksGridClass";

            this.m_containerDiv.Style.Add("overflow", "hidden");
            this.m_containerDiv.Style.Add("overflow-y", "scroll");

            this.m_containerDiv.BackColor = System.Drawing.Color.White;

            this.Controls.Add(this.m_containerDiv);

            m_scriptLoader = new LiteralControl();

            this.Controls.Add(m_scriptLoader);

            this.m_tagCheckBoxes = new List<HtmlInputCheckBox>();
            this.m_groupCheckBoxes = new List<HtmlInputCheckBox>();
        }

        /// <summary>
        /// Builds a function Initialize_&lt;ClientID&gt; that stores a new LF.WatermarksControlGrid
        /// on waWindow and is queued with dojo.addOnLoad. Any hide script follows it. With no
        /// table, which happens when the fill threw before creating one, only the hide script is
        /// returned.
        /// </summary>
        public string GetInitializeScript()
        {
            if (this.table == null)
            {
                return m_invisibleScript;
            }
            StringBuilder sb = new StringBuilder();
            sb.Append("function Initialize_" + this.ClientID + "() {");
            // Arguments in order: the grid ID '<ClientID>_grid', the group checkbox ID array, the
            // tag checkbox ID array, the quoted table ClientID, the bare EntryID, and the two JSON
            // objects. For example, ClientID 'wm' with one group box gives a group array of
            // ["wm_group_cb_1"].
            sb.AppendFormat("waWindow.{0} = new LF.WatermarksControlGrid('{0}_grid', {1}, {2}, '{3}', {4}, {5}, {6});",
                this.ClientID,
                GetGroupCheckboxesClientIdArray(),
                GetTagCheckboxesClientIdArray(),
                this.table.ClientID,
                this.EntryID,
                this.m_docData,
                this.m_tagData);
            if (ClientOnInitialize.Length > 0)
            {
                sb.Append(ClientOnInitialize);
            }
            sb.Append("}");
            sb.Append("dojo.addOnLoad(" + "Initialize_" + this.ClientID + ");");

            // Placed outside the function, so the hide runs when the startup script executes
            // rather than on dojo load. It can appear together with the grid constructor when an
            // exception occurred after the table was created.
            if (!string.IsNullOrEmpty(m_invisibleScript))
            {
                sb.Append(m_invisibleScript);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Unlike the pager, this calls base.OnLoad before building anything. The script tags go
        /// into m_scriptLoader, and an empty string is written when AutoLoadJavascript is false so
        /// that nothing renders.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            string script = ".js";
            string dojoScriptSrc = "dojo.js";
            base.OnLoad(e);

            // load the script tags           
            if (AutoLoadJavascript)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("<script type='text/javascript' src='{0}dojo/{1}' djConfig='parseOnLoad: true'></script>", JavascriptSource, dojoScriptSrc);
                sb.AppendFormat("<script type='text/javascript' src='{0}comp/watermarks{1}'></script>", JavascriptSource, script);
                m_scriptLoader.Text = sb.ToString();
            }
            else
            {
                m_scriptLoader.Text = "";
            }

            // Fill in the dataGrid

            FillWatermarksTable();

            // generate initialize script
            ClientScriptManager csManager = this.Page.ClientScript;
            // Generated after FillWatermarksTable because it reads the table, the checkbox lists,
            // the JSON strings and the hide script that the fill leaves. It is registered even
            // when the control has hidden itself, so the hide script still reaches the page.
            string startupScript = this.GetInitializeScript();

            csManager.RegisterStartupScript(
                this.GetType(),
                this.ClientID + "Initialize",
                startupScript,
                true);
	    }

        /// <summary>
        /// Renders the container and then the script literal, the order in which the constructor
        /// added them.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter output)
        {

            foreach (Control c in this.Controls)
                c.RenderControl(output);
        }

        /// <summary>
        /// Populate the watermarks table, if either the tagListings or groupWatermatks variables are not already defined, then we'll get them.
        /// </summary>
        private void FillWatermarksTable()
        {
            // Every step up to serialization sits inside this try, so a bad EntryID, a bad preload
            // ID or a failed lookup all end in the catch below.
            try
            {
                // only need to retrieve these guys only when it hasn't been pre-computed
                ConnectionManager connMgr = ConnectionManager.GetConnectionManager(Page.Session);
                Repository repository = connMgr.GetRepositoryByNameEx(this.RepositoryName);
                LFDatabase db = repository.DB;
                // Convert.ToInt32 turns an empty EntryID into a FormatException, which the catch
                // handles by hiding the control.
                LFDocument doc = (LFDocument)db.GetEntryByID(Convert.ToInt32(this.EntryID));

                LFConnection conn = repository.Conn;

                // groupWatermarks and tagListings are public fields that a caller may fill before
                // OnLoad to skip these lookups. The group list comes from the connection, not from
                // the document.
                if (this.groupWatermarks == null)
                {
                    groupWatermarks = conn.GetEffectiveWatermarks();
                }
                if (this.tagListings == null)
                {
                    tagListings = doc.GetTagWatermarks();
                }

                HtmlTable summaryTable = new HtmlTable();
                summaryTable.Attributes["class"] = "dojoxGrid-content dojoxGrid";
                summaryTable.Style["position"] = "relative";
                summaryTable.Width = "100%";
                summaryTable.CellSpacing = 0;
                // table is assigned before any row is added. If a later step throws,
                // GetInitializeScript still emits the grid constructor with whatever was built,
                // followed by the hide script.
                this.table = summaryTable;

                m_containerDiv.Controls.Add(summaryTable);

                // Rows, preloading and JSON happen only when the main document has at least one
                // group or tag watermark. Otherwise the control only hides itself, leaving the
                // JSON at null and ignoring PreloadEntryIDs.
                if ((this.groupWatermarks.Count > 0) || (this.tagListings.RowCount > 0))
                {
                    // Sizing is applied only on this path; a hidden control keeps the container's
                    // default size.
                    if (Height != null)
                        this.m_containerDiv.Height = Height;

                    if (Width != null)
                        this.m_containerDiv.Width = Width;

                    HtmlTableRow headerRow = new HtmlTableRow();
                    headerRow.Attributes["class"] = "dojoxGrid-header";
                    headerRow.Style["position"] = "relative";

                    HtmlTableCell headerCell = new HtmlTableCell();
                    headerCell.Width = "80px";
                    headerCell.Align = "center";
                    headerCell.Style["text-align"] = "center";
                    headerCell.InnerText = StringTable.GetString("SELECTED");
                    headerCell.Attributes["class"] = "dojoxGrid-cell";
                    headerRow.Cells.Add(headerCell);

                    headerCell = new HtmlTableCell();
                    headerCell.Width = "200px";
                    headerCell.InnerText = StringTable.GetString("WATERMARK");
                    headerCell.Attributes["class"] = "dojoxGrid-cell";
                    headerRow.Cells.Add(headerCell);

                    summaryTable.Rows.Add(headerRow);

                    // One striping flag is shared by group, tag and preloaded rows, so the
                    // alternation continues across sections. The first data row gets
                    // 'dojoxGrid-row', the second 'dojoxGrid-row-odd', and so on.
                    bool alternateRow = true;
                    // First, populate the existing group watermarks
                    for (int i = 1; i <= this.groupWatermarks.Count; i++)
                    {
                        // The index runs from 1 to Count inclusive, as this collection is 1-based.
                        // Checkbox IDs follow that position: group_cb_1, group_cb_2, and so on.
                        string groupWatermark = this.groupWatermarks[i];

                        HtmlTableRow row = new HtmlTableRow();
                        row.Attributes["class"] = alternateRow ? "dojoxGrid-row" : "dojoxGrid-row-odd";

                        HtmlTableCell selectedCell = new HtmlTableCell();
                        selectedCell.Width = "80px";
                        selectedCell.Align = "center";
                        selectedCell.Attributes["class"] = "dojoxGrid-cell";
                        selectedCell.Style["text-align"] = "center";
                        HtmlInputCheckBox selectedCheckbox = new HtmlInputCheckBox();
                        selectedCheckbox.Value = groupWatermark;
                        selectedCheckbox.ID = String.Format("group_cb_{0}", i);
                        m_groupCheckBoxes.Add(selectedCheckbox);

                        selectedCell.Controls.Add(selectedCheckbox);
                        row.Cells.Add(selectedCell);

                        HtmlTableCell watermarkCell = new HtmlTableCell();
                        watermarkCell.Width = "200px";
                        watermarkCell.InnerText = groupWatermark;
                        watermarkCell.Attributes["class"] = "dojoxGrid-cell";
                        row.Cells.Add(watermarkCell);

                        summaryTable.Rows.Add(row);
                        alternateRow = !alternateRow;
                    }

                    // loadedTagWatermarkIDs records the tags that already have a row, so a tag
                    // shared by preloaded documents gets exactly one checkbox. entryData is keyed
                    // 'doc_<id>' and tagData 'tag_<id>'.
                    List<int> loadedTagWatermarkIDs = new List<int>();
                    Dictionary<string, DocName> entryData = new Dictionary<string, DocName>();
                    Dictionary<string, Tag> tagData = new Dictionary<string, Tag>();

                    if (tagListings.RowCount > 0)
                    {
                        int[] tagIDs = new int[tagListings.RowCount];
                        List<int> initialSelection = new List<int>();
                        for (int i = 1; i <= tagListings.RowCount; i++)
                        {
                            // locked is fixed to true, so every tag watermark of the main document
                            // is rendered checked and disabled, added to initialSelection, and
                            // marked required in tagData.
                            bool locked = true;

                            string text = (string)tagListings.get_DatumByColType(i, Tag_Column.TW_COL_TEXT);
                            // The tag ID serves as both the checkbox Value and the ID suffix; for
                            // example, ID 7 gives Value '7' and ID 'tag_cb_7'.
                            int coordID = (int)tagListings.get_DatumByColType(i, Tag_Column.TW_COL_ID);

                            HtmlTableRow row = new HtmlTableRow();
                            row.Attributes["class"] = alternateRow ? "dojoxGrid-row" : "dojoxGrid-row-odd";

                            HtmlTableCell selectedCell = new HtmlTableCell();
                            selectedCell.Width = "80px";
                            selectedCell.Align = "center";
                            selectedCell.Attributes["class"] = "dojoxGrid-cell";
                            selectedCell.Style["text-align"] = "center";

                            HtmlInputCheckBox selectedCheckbox = new HtmlInputCheckBox();
                            selectedCheckbox.Value = coordID.ToString();
                            selectedCheckbox.ID = String.Format("tag_cb_{0}", coordID);

                            loadedTagWatermarkIDs.Add(coordID);
                            selectedCheckbox.Disabled = locked;
                            selectedCheckbox.Checked = locked;

                            m_tagCheckBoxes.Add(selectedCheckbox);

                            selectedCell.Controls.Add(selectedCheckbox);
                            row.Cells.Add(selectedCell);

                            HtmlTableCell watermarkCell = new HtmlTableCell();
                            watermarkCell.Width = "200px";
                            watermarkCell.InnerText = text;
                            watermarkCell.Attributes["class"] = "dojoxGrid-cell";
                            row.Cells.Add(watermarkCell);

                            summaryTable.Rows.Add(row);
                            alternateRow = !alternateRow;

                            // Listing rows are 1-based while tagIDs is 0-based, hence i - 1.
                            tagIDs[i -1] = coordID;
                            if (locked)
                            {
                                initialSelection.Add(coordID);
                            }
                            tagData["tag_" + coordID] = (new Tag() { text = text, required = locked});
                        }
                        // A document with tags is serialized as Doc, carrying its name, tagIds and
                        // selectedTagWatermark. A document without tags is serialized as a DocName
                        // with only its name.
                        entryData["doc_" + doc.ID] = (new Doc() { name = doc.Name, tagIds = tagIDs, selectedTagWatermark = initialSelection.ToArray() });
                    }
                    else
                    {
                        entryData["doc_" + doc.ID] = (new DocName() { name = doc.Name });
                    }

                    #region Preload
                    // If there are other document that need to be preloaded, preload it.
                    if (!string.IsNullOrEmpty(this.PreloadEntryIDs))
                    {
                        string[] preloadEntryIDs = this.PreloadEntryIDs.Split(",".ToCharArray());

                        for (int docIndex = 0; docIndex < preloadEntryIDs.Length; docIndex++)
                        {
                            // Skips the main document by exact string comparison, since its rows
                            // were built above.
                            if (preloadEntryIDs[docIndex] != this.EntryID)
                            {
                                LFDocument docItem = (LFDocument)db.GetEntryByID(Int32.Parse(preloadEntryIDs[docIndex]));
                                ILFTagWatermarkListing tagWatermarkListing = docItem.GetTagWatermarks();

                                if (tagWatermarkListing.RowCount > 0)
                                {
                                    int[] tagIDs = new int[tagWatermarkListing.RowCount];
                                    List<int> initialSelection = new List<int>();
                                    for (int tagWatermarkIndex = 1; tagWatermarkIndex <= tagWatermarkListing.RowCount; tagWatermarkIndex++)
                                    {
                                        int coordID = (int)tagWatermarkListing.get_DatumByColType(tagWatermarkIndex, Tag_Column.TW_COL_ID);
                                        // A tag that already has a row is not rendered again, but
                                        // its ID is still written to this document's tagIds below.
                                        // The client therefore sees every document that uses a
                                        // shared checkbox.
                                        if (!loadedTagWatermarkIDs.Contains(coordID))
                                        {
                                            // Here a tag is required only when its group column is
                                            // -1. Required tags start checked and disabled; the
                                            // others start unchecked and can be selected.
                                            bool required = ((int)tagWatermarkListing.get_DatumByColType(tagWatermarkIndex, Tag_Column.TW_COL_GROUP) == -1);
                                            string text = (string)tagWatermarkListing.get_DatumByColType(tagWatermarkIndex, Tag_Column.TW_COL_TEXT);

                                            HtmlTableRow row = new HtmlTableRow();
                                            row.Attributes["class"] = alternateRow ? "dojoxGrid-row" : "dojoxGrid-row-odd";
                                            // Preloaded rows are rendered hidden, so at first only
                                            // the main document's rows are visible.
                                            row.Style[HtmlTextWriterStyle.Display] = "none";

                                            HtmlTableCell selectedCell = new HtmlTableCell();
                                            selectedCell.Width = "80px";
                                            selectedCell.Align = "center";
                                            selectedCell.Attributes["class"] = "dojoxGrid-cell";
                                            selectedCell.Style["text-align"] = "center";

                                            HtmlInputCheckBox selectedCheckbox = new HtmlInputCheckBox();
                                            selectedCheckbox.Value = coordID.ToString();
                                            selectedCheckbox.ID = String.Format("tag_cb_{0}", coordID);

                                            selectedCheckbox.Disabled = required;
                                            selectedCheckbox.Checked = required;

                                            m_tagCheckBoxes.Add(selectedCheckbox);

                                            selectedCell.Controls.Add(selectedCheckbox);
                                            row.Cells.Add(selectedCell);

                                            HtmlTableCell watermarkCell = new HtmlTableCell();
                                            watermarkCell.Width = "200px";
                                            watermarkCell.InnerText = text;
                                            watermarkCell.Attributes["class"] = "dojoxGrid-cell";
                                            row.Cells.Add(watermarkCell);

                                            summaryTable.Rows.Add(row);
                                            alternateRow = !alternateRow;

                                            if (required)
                                            {
                                                initialSelection.Add(coordID);
                                            }
                                            loadedTagWatermarkIDs.Add(coordID);
                                            tagData["tag_" + coordID] = (new Tag() { text = text, required = required});
                                        }
                                        tagIDs[tagWatermarkIndex - 1] = coordID;
                                    }
                                    // If an ID appears twice in the preload list, the later pass
                                    // keeps the entry the first pass wrote, so duplicates
                                    // add no rows.
                                    if (!entryData.ContainsKey("doc_" + docItem.ID))
                                    {
                                        entryData["doc_" + docItem.ID] = (new Doc() { name = docItem.Name, tagIds = tagIDs, selectedTagWatermark = initialSelection.ToArray() });
                                    }
                                }
                                else
                                {
                                    entryData["doc_" + docItem.ID] = (new DocName() { name = docItem.Name });
                                }
                            }
                        }
                    }

                    // For example, document 42 named 'A' with a required tag 7 'Draft' gives
                    // tagData {"tag_7":{"text":"Draft","required":true}}, and entryData 'doc_42'
                    // carries name 'A' with tagIds [7].
                    JavaScriptSerializer oSerializer = new JavaScriptSerializer();
                    this.m_docData = oSerializer.Serialize(entryData);
                    this.m_tagData = oSerializer.Serialize(tagData);
                    #endregion Preload
                }
                else
                {
                    MakeInvisible();
                }
            }
            catch (Exception e)
            {
                ErrorHandler.Standardize(e);
                MakeInvisible();
            }
        }

        /// <summary>
        /// Builds a script that hides the element whose id equals this control's ClientID, and only
        /// if that element exists on the page.
        /// </summary>
        private void MakeInvisible()
        {
            this.m_invisibleScript = string.Format("if (dojo.byId('{0}')) dojo.byId('{0}').style.display = 'none';", this.ClientID);
        }

        /// <summary>
        /// Builds a JavaScript array literal of quoted ClientIDs. The trailing comma is trimmed,
        /// and a null or empty list gives []. For example, two tag boxes give
        /// ["wm_tag_cb_7","wm_tag_cb_9"].
        /// </summary>
        private string GetCheckboxesClientIdArray(List<HtmlInputCheckBox> checkBoxesList)
        {
            string retVal = "[";
 
            if (checkBoxesList != null)
            {
                for (int i = 0; i < checkBoxesList.Count; i++)
                {
                    retVal += String.Format("\"{0}\",", checkBoxesList[i].ClientID);
                }
            }

            return retVal.TrimEnd(",".ToCharArray()) + "]";
        }

        private string GetTagCheckboxesClientIdArray()
        {
            return GetCheckboxesClientIdArray(m_tagCheckBoxes);
        }

        private string GetGroupCheckboxesClientIdArray()
        {
            return GetCheckboxesClientIdArray(m_groupCheckBoxes);
        }

        /// <summary>
        /// Tag, DocName and Doc define the shapes handed to JavaScriptSerializer; their lowercase
        /// property names become the JSON keys unchanged.
        /// </summary>
        private class Tag
        {
            public string text { get; set; }
            public bool required { get; set; }
        }

        private class DocName
        {
            public string name { get; set; }
        }

        private class Doc : DocName
        {
            public int[] tagIds { get; set; }
            public int[] selectedTagWatermark { get; set; }
        }
    }
}
