/*
 * Renders a paging bar for a signature-validation list and hands its element IDs and counts to a
 * client-side ValidateDigSigPager object. The bar holds first and previous arrows, a page-number
 * box, an "of N" page total, next and last arrows, and a summary of the document range. OnLoad
 * first builds the children with SetupChildControls. Then, only while the control is visible, it
 * registers the script from GetInitializeScript, which reads the children's ClientIDs and so
 * cannot run before they exist. The counts and the read-only flag live in ViewState and are read
 * during OnLoad, so callers must set them before it.
 */
using System;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Drawing.Design;
using System.ComponentModel;

namespace Obnevio.WebAccess.Common.Controls
{
    /// <summary>
    /// Composite WebControl; as an INamingContainer it prefixes each child's ClientID with its own,
    /// so several pagers on one page get distinct element IDs and distinct Initialize_ functions.
    /// </summary>
    [DefaultProperty("Text")]
    [ToolboxData("<{0}:ValidateSigsPagerControl runat=server></{0}:ValidateSigsPagerControl>")]
    public class ValidateSigsPagerControl : WebControl, INamingContainer
    {
        protected System.Web.UI.WebControls.Panel m_containerDiv;
        protected LiteralControl m_scriptLoader;
        /// <summary>
        /// Field initializers create these anchors and spans, but SetupChildControls replaces every
        /// one of them except m_trailingSpan, which keeps its initializer instance.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlGenericControl m_pageBegin = new System.Web.UI.HtmlControls.HtmlGenericControl("a");
        protected System.Web.UI.HtmlControls.HtmlGenericControl m_pagePrevious = new System.Web.UI.HtmlControls.HtmlGenericControl("a");
        protected System.Web.UI.HtmlControls.HtmlGenericControl m_endPageSpan = new System.Web.UI.HtmlControls.HtmlGenericControl("span");
        protected System.Web.UI.HtmlControls.HtmlGenericControl m_pageNext = new System.Web.UI.HtmlControls.HtmlGenericControl("a");
        protected System.Web.UI.HtmlControls.HtmlGenericControl m_pageLast = new System.Web.UI.HtmlControls.HtmlGenericControl("a");
        protected System.Web.UI.HtmlControls.HtmlGenericControl m_trailingSpan = new System.Web.UI.HtmlControls.HtmlGenericControl("span");
        protected string m_callbackFunc;
        /// <summary>
        /// Holds a TextBox when TextBoxReadOnly is false and a Label when it is true; it is typed
        /// as WebControl so that GetInitializeScript can read ClientID from either.
        /// </summary>
        protected WebControl m_tbInput;

        /// <summary>
        /// Used as the total number of documents rather than pages: SetupChildControls divides it
        /// by TablePageCount to get the page total and prints it as the final "of" figure in the
        /// summary. Reads as 0 while unset in ViewState.
        /// </summary>
        [
        Localizable(true),
        Category("Behavior"),
        Bindable(true),
        DefaultValue("")
        ]
        public int TotalPageCount
        {
            get
            {
                if (this.ViewState["PageCount"] == null)
                {
                    return 0;
                }
                return ((int)(this.ViewState["PageCount"]));
            }
            set
            {
                this.ViewState["PageCount"] = value;
            }
        }

        /// <summary>
        /// Documents per page: the divisor for the page total and the cap on the last document
        /// number of the first range in the summary. Reads as 0 while unset.
        /// </summary>
        [
        Bindable(true),
        Category("Behavior"),
        Localizable(true),
        DefaultValue("")
        ]
        public int TablePageCount
        {
            get
            {
                if (this.ViewState["TablePageCount"] == null)
                {
                    return 0;
                }
                return ((int)(this.ViewState["TablePageCount"]));
            }
            set
            {
                this.ViewState["TablePageCount"] = value;
            }
        }

        /// <summary>
        /// When true, the page number is shown in a Label; when false, in an editable TextBox.
        /// SetupChildControls reads it, so it must be set before OnLoad.
        /// </summary>
        [
        Localizable(true),
        Category("Behavior"),
        Bindable(true),
        DefaultValue("")
        ]
        public bool TextBoxReadOnly
        {
            get
            {
                if (this.ViewState["TextBoxReadOnly"] == null)
                {
                    return (false);
                }

                return ((bool)(this.ViewState["TextBoxReadOnly"]));
            }

            set
            {
                this.ViewState["TextBoxReadOnly"] = value;
            }
        }

        /// <summary>
        /// Joined directly in front of the arrow image file names, so it needs its own trailing
        /// slash; for example 'images/' gives 'images/LeftArrow.gif'.
        /// </summary>
        [
        Localizable(true),
        Bindable(true),
        Category("Behavior"),
        DefaultValue("")
        ]
        public string ImagePath
        {
            get
            {
                string s = (string)this.ViewState["ImagePath"];
                return s == null ? string.Empty : s;
            }
            set
            {
                this.ViewState["ImagePath"] = value;
            }
        }

        public string PagePrompt
        {
            get;
            set;
        }

        public ValidateSigsPagerControl()
        {
            this.PagePrompt = Resources.StringTable.GetString("PAGE");
        }

        /// <summary>
        /// Builds a function Initialize_&lt;ClientID&gt; that stores a new ValidateDigSigPager on
        /// waWindow under the control's ClientID, plus a dojo.addOnLoad call that runs it once dojo
        /// has loaded. Element IDs are passed as quoted strings and the two counts as bare numbers.
        /// For example, with ClientID 'pager1' and counts 45 and 20 the script begins with the
        /// function Initialize_pager1, whose body passes 'pager1_container' first and ends its
        /// arguments with 45,20.
        /// </summary>
        public string GetInitializeScript()
        {
            StringBuilder sb = new StringBuilder();
            // initialize the dig sig pager control widget
            sb.Append("function Initialize_" + this.ClientID + "() {");
            sb.AppendFormat(String.Format("waWindow.{0} = new ValidateDigSigPager('{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}',{9},{10})",
                                               this.ClientID,
                                               this.m_containerDiv.ClientID,
                                               this.m_pageBegin.ClientID,
                                               this.m_pagePrevious.ClientID,
                                               this.m_pageNext.ClientID,
                                               this.m_pageLast.ClientID,
                                               this.m_tbInput.ClientID,
                                               this.m_endPageSpan.ClientID,
                                               this.m_trailingSpan.ClientID,
                                               TotalPageCount,
                                               TablePageCount));
            sb.Append("}");
            sb.Append("dojo.addOnLoad(" + "Initialize_" + this.ClientID + ");");
            return sb.ToString();
        }

        /// <summary>
        /// Copies Height and Width onto the inner container panel so the sizing applies to the div
        /// holding the bar, then renders each child directly.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter output)
        {
            if (Height != null)
                this.m_containerDiv.Height = Height;
            
            if (Width != null)
                this.m_containerDiv.Width = Width;
            
            foreach (Control c in this.Controls)
                c.RenderControl(output);
        }

        /// <summary>
        /// Builds the child tree: a Panel with ID 'container' holding one nowrap span, so the whole
        /// bar stays on one line. The span's children are added in display order. Every visible
        /// string comes from the localized string table.
        /// </summary>
        private void SetupChildControls()
        {
            // In right-to-left layouts the arrow images are swapped, so "first" shows the
            // right-pointing line arrow and "last" shows the left-pointing one.
            Boolean isRTL = Resources.StringTable.GetString("_DIRECTION") == "rtl";

            m_containerDiv = new System.Web.UI.WebControls.Panel();
            m_containerDiv.ID = "container";

            HtmlGenericControl containerSpan = new HtmlGenericControl("SPAN");
            containerSpan.Style.Add(HtmlTextWriterStyle.WhiteSpace, "nowrap");
            m_containerDiv.Controls.Add(containerSpan);

            // goto page begining control
            m_pageBegin = new HtmlGenericControl("a");
            m_pageBegin.Attributes["href"] = "#";
            containerSpan.Controls.Add(m_pageBegin);

            HtmlGenericControl pageBeginImg = new HtmlGenericControl("img");
            pageBeginImg.Attributes["border"] = "0";
            pageBeginImg.Attributes["src"] = String.Format("{0}{1}", ImagePath, isRTL ? "RightArrowLine.gif" : "LeftArrowLine.gif");
            pageBeginImg.Attributes["title"] = Resources.StringTable.GetString("FIRST_PAGE");
            pageBeginImg.Attributes["alt"] = Resources.StringTable.GetString("FIRST_PAGE");
            pageBeginImg.Style.Add(HtmlTextWriterStyle.VerticalAlign, "middle");
            m_pageBegin.Controls.Add(pageBeginImg);

            // goto previous page control
            m_pagePrevious = new HtmlGenericControl("a");
            m_pagePrevious.Attributes["href"] = "#";
            containerSpan.Controls.Add(m_pagePrevious);

            HtmlGenericControl prevPageImg = new HtmlGenericControl("img");
            prevPageImg.Attributes["border"] = "0";
            prevPageImg.Attributes["src"] = String.Format("{0}{1}", ImagePath, isRTL ? "RightArrow.gif" : "LeftArrow.gif");
            prevPageImg.Attributes["title"] = Resources.StringTable.GetString("PREVIOUS_PAGE");
            prevPageImg.Attributes["alt"] = Resources.StringTable.GetString("PREVIOUS_PAGE");
            prevPageImg.Style.Add(HtmlTextWriterStyle.VerticalAlign, "middle");
            m_pagePrevious.Controls.Add(prevPageImg);

            LiteralControl lc = new LiteralControl(Resources.StringTable.GetString("PAGE") + " ");
            containerSpan.Controls.Add(lc);

            // page number text box
            if (!this.TextBoxReadOnly)
            {
                // The box starts at page 1 when there is at least one document and at 0 when
                // TotalPageCount is not positive; the Label branch below applies the same rule.
                this.m_tbInput = new TextBox();
                this.m_tbInput.Width = Unit.Pixel(30);
                this.m_tbInput.Style["vertical-align"] = "middle";
                ((TextBox)this.m_tbInput).TextMode = TextBoxMode.SingleLine;
                ((TextBox)this.m_tbInput).Text = this.TotalPageCount > 0 ? "1" : "0";
            }
            else
            {
                this.m_tbInput = new Label();
                ((Label)this.m_tbInput).Text = this.TotalPageCount > 0 ? "1" : "0";
            }
            containerSpan.Controls.Add(this.m_tbInput);

            lc = new LiteralControl(" " + String.Format("{0} ",
                Resources.StringTable.GetString("OF_LOWERCASE")));
            containerSpan.Controls.Add(lc);

            // total page number text box
            string totalPageCountStr;
            // The page total is the document total divided by documents per page, rounded up. For
            // example, 45 documents at 20 per page gives Ceiling(2.25) = 3, while 40 gives exactly
            // 2. The division is done in double so the fraction survives until Ceiling.
            double PageCountPerDocCount = Math.Ceiling((double)TotalPageCount / (double)TablePageCount);
            totalPageCountStr = PageCountPerDocCount.ToString();
            this.m_endPageSpan = new HtmlGenericControl("span");
            this.m_endPageSpan.InnerHtml = totalPageCountStr;
            containerSpan.Controls.Add(this.m_endPageSpan);

            lc = new LiteralControl("");
            containerSpan.Controls.Add(lc);

            // goto next page control
            m_pageNext = new HtmlGenericControl("a");
            m_pageNext.Attributes["href"] = "#";
            containerSpan.Controls.Add(m_pageNext);

            HtmlGenericControl nextPageImg = new HtmlGenericControl("img");
            nextPageImg.Attributes["border"] = "0";
            nextPageImg.Attributes["src"] = String.Format("{0}{1}", ImagePath, isRTL ? "LeftArrow.gif" : "RightArrow.gif");
            nextPageImg.Attributes["title"] = Resources.StringTable.GetString("NEXT_PAGE");
            nextPageImg.Attributes["alt"] = Resources.StringTable.GetString("NEXT_PAGE");
            nextPageImg.Style.Add(HtmlTextWriterStyle.VerticalAlign, "middle");
            m_pageNext.Controls.Add(nextPageImg);

            // goto last page control
            m_pageLast = new HtmlGenericControl("a");
            m_pageLast.Attributes["href"] = "#";
            containerSpan.Controls.Add(m_pageLast);

            HtmlGenericControl nextPageLast = new HtmlGenericControl("img");
            nextPageLast.Attributes["border"] = "0";
            nextPageLast.Attributes["src"] = String.Format("{0}{1}", ImagePath, isRTL ? "LeftArrowLine.gif" : "RightArrowLine.gif");
            nextPageLast.Attributes["title"] = Resources.StringTable.GetString("LAST_PAGE");
            nextPageLast.Attributes["alt"] = Resources.StringTable.GetString("LAST_PAGE");
            nextPageLast.Style.Add(HtmlTextWriterStyle.VerticalAlign, "middle");
            m_pageLast.Controls.Add(nextPageLast);

            m_trailingSpan.Style[HtmlTextWriterStyle.MarginLeft] = "5px";
            // The summary describes the first page. With 45 documents and 20 per page it shows 1 -
            // 20 of 45. With 12 documents, Math.Min caps the end at 12. With 0 documents it shows
            // 0 - 0 of 0.
            m_trailingSpan.InnerHtml = String.Format("{0} {1} {2} {3} {4} {5}", Resources.StringTable.GetString("DOCUMENTS"), this.TotalPageCount > 0 ? "1" : "0", "-", Math.Min(this.TotalPageCount,this.TablePageCount), Resources.StringTable.GetString("OF_LOWERCASE"), this.TotalPageCount);
            containerSpan.Controls.Add(m_trailingSpan);

            m_scriptLoader = new LiteralControl();

            // The container is attached last, which places the whole subtree under this naming
            // container and gives the children their prefixed ClientIDs.
            this.Controls.Add(m_containerDiv);
        }
        
        /// <summary>
        /// SetupChildControls must come first, because GetInitializeScript dereferences
        /// m_containerDiv and the other child fields. The script key ClientID + "Initialize" is
        /// unique per instance, so each pager registers its own script. The final true makes
        /// ASP.NET wrap the script in script tags.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            this.SetupChildControls();

            base.OnLoad(e);

            if (this.Visible)
            {
                ClientScriptManager csManager = this.Page.ClientScript;
                string startupScript = this.GetInitializeScript();

                csManager.RegisterStartupScript(
                    this.GetType(),
                    this.ClientID + "Initialize",
                    startupScript,
                    true);
            }
        }
    }
}
