/*
 * Builds a localized pager row (first, previous, current page input, end page, total, next, last)
 * as child controls. It then registers a startup script that passes their client IDs and the page
 * counts to a client-side SimplePagerControl object. SetupChildControls creates the children
 * during OnLoad, so TextBoxReadOnly, ImagePath, PagePrompt and both counts must be set before load
 * to affect the layout. OnLoad then builds the script from the children's ClientIDs, which is why
 * setup has to come before GetInitializeScript. RenderContents sizes the container and writes the
 * children.
 */
using System;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.ComponentModel;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common.Controls
{
    [DefaultProperty("Text"),
    ToolboxData("<{0}:SimplePagerControl runat=server></{0}:SimplePagerControl>")]
    public class SimplePagerControl : WebControl, INamingContainer
    {
        protected Panel m_containerDiv;
        protected LiteralControl m_scriptLoader;
        protected string m_callbackFunc;
        /// <summary>
        /// Holds either a TextBox or a Label depending on TextBoxReadOnly; it is null until
        /// SetupChildControls runs, so GetInitializeScript cannot be called before that.
        /// </summary>
        protected WebControl m_tbInput;
        /// <summary>
        /// These initial instances are replaced in SetupChildControls, and only the replacements
        /// are placed in the control tree.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlGenericControl m_pageBegin = new System.Web.UI.HtmlControls.HtmlGenericControl("a");
        protected System.Web.UI.HtmlControls.HtmlGenericControl m_pagePrevious = new System.Web.UI.HtmlControls.HtmlGenericControl("a");
        protected System.Web.UI.HtmlControls.HtmlGenericControl m_endPageSpan = new System.Web.UI.HtmlControls.HtmlGenericControl("span");
        protected System.Web.UI.HtmlControls.HtmlGenericControl m_pageNext = new System.Web.UI.HtmlControls.HtmlGenericControl("a");
        protected System.Web.UI.HtmlControls.HtmlGenericControl m_pageLast = new System.Web.UI.HtmlControls.HtmlGenericControl("a");

        [Localizable(true),
        Bindable(true),
        Category("Behavior"),
        DefaultValue("")]
        public int TotalPageCount
        {
            get
            {
                // An unset count reads as 0; a total of 0 is shown as the total and also caps the
                // end page at 0.
                if (ViewState["PageCount"] == null)
                    return 0;
                else
                return (int)ViewState["PageCount"];
            }
            set
            {
                ViewState["PageCount"] = value;
            }
        }

        [Localizable(true),
        Bindable(true),
        Category("Behavior"),
        DefaultValue("")]
        public int TablePageCount
        {
            get
            {
                if (ViewState["TablePageCount"] == null)
                    return 0;
                else
                    return (int)ViewState["TablePageCount"];
            }
            set
            {
                ViewState["TablePageCount"] = value;
            }
        }

        [Localizable(true),
        Bindable(true),
        Category("Behavior"),
        DefaultValue("")]
        public bool TextBoxReadOnly
        {
            get
            {
                if (ViewState["TextBoxReadOnly"] == null)
                    return false;
                else
                    return (bool)ViewState["TextBoxReadOnly"];
            }
            set
            {
                ViewState["TextBoxReadOnly"] = value;
            }
        }

        [Bindable(true),
        Category("Behavior"),
        DefaultValue(""),
        Localizable(true)]
        public string ImagePath
        {
            get
            {
                string s = (string)ViewState["ImagePath"];
                if (s != null)
                    return s;
                else
                    return string.Empty;
            }
            set
            {
                ViewState["ImagePath"] = value;
            }
        }

        /// <summary>
        /// Set to the localized PAGES string at construction; it can be overridden before OnLoad
        /// builds the children.
        /// </summary>
        public string PagePrompt { get; set; }
        public SimplePagerControl() : base()
        {
            this.PagePrompt = StringTable.GetString("PAGES");
        }

        /// <summary>
        /// Emits an Initialize_ function, deferred by dojo.addOnLoad. That function constructs the
        /// client pager from the single-quoted IDs of the container, the four anchors, the page
        /// input and the end-page span, followed by the two counts as unquoted numbers.
        /// </summary>
        public string GetInitializeScript()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("function Initialize_" + this.ClientID + "() {");
            sb.AppendFormat(string.Format("waWindow.{0} = new SimplePagerControl('{1}','{2}','{3}','{4}','{5}','{6}','{7}',{8},{9})",
                this.ClientID,
                m_containerDiv.ClientID,
                m_pageBegin.ClientID,
                m_pagePrevious.ClientID,
                m_pageNext.ClientID,
                m_pageLast.ClientID,
                m_tbInput.ClientID,
                m_endPageSpan.ClientID,
                this.TotalPageCount,
                this.TablePageCount));

            sb.Append("}");
            sb.Append("dojo.addOnLoad(Initialize_" + this.ClientID + ");");

            return sb.ToString();
        }

        protected override void RenderContents(HtmlTextWriter output)
        {
            if (this.Height != null)
                m_containerDiv.Height = this.Height;

            if (this.Width != null)
                m_containerDiv.Width = this.Width;

            foreach (Control c in this.Controls)
            {
                c.RenderControl(output);
            }
        }

        /// <summary>
        /// Builds the whole child tree from scratch; OnLoad calls it once per load.
        /// </summary>
        void SetupChildControls()
        {
            // True when the localized direction marker is rtl. In that case every left-pointing
            // arrow image is swapped with its right-pointing counterpart, so first and previous
            // point toward the start of the reading direction.
            bool debug = StringTable.GetString("_DIRECTION")=="rtl";
            
            m_containerDiv = new Panel();
            m_containerDiv.ID = "container";

            // One nowrap span holds every pager element, so the row does not wrap.
            System.Web.UI.HtmlControls.HtmlGenericControl span = new System.Web.UI.HtmlControls.HtmlGenericControl("SPAN");
            span.Style.Add(System.Web.UI.HtmlTextWriterStyle.WhiteSpace, "nowrap");
            m_containerDiv.Controls.Add(span);

            m_pageBegin = new System.Web.UI.HtmlControls.HtmlGenericControl("a");
            // The anchors carry no server-side handler; the client object receives their IDs
            // instead.
            m_pageBegin.Attributes["href"] = "#";
            span.Controls.Add(m_pageBegin);

            System.Web.UI.HtmlControls.HtmlGenericControl imageL2 = new System.Web.UI.HtmlControls.HtmlGenericControl("img");
            imageL2.Attributes["border"] = "0";
            imageL2.Attributes["src"] = String.Format("{0}{1}", ImagePath, debug ? "RightArrowLine.gif" : "LeftArrowLine.gif");
            imageL2.Attributes["title"] = StringTable.GetString("FIRST_PAGE");
            imageL2.Attributes["alt"] = StringTable.GetString("FIRST_PAGE");
            imageL2.Style.Add(System.Web.UI.HtmlTextWriterStyle.VerticalAlign, "middle");
            m_pageBegin.Controls.Add(imageL2);

            m_pagePrevious = new System.Web.UI.HtmlControls.HtmlGenericControl("a");
            m_pagePrevious.Attributes["href"] = "#";
            span.Controls.Add(m_pagePrevious);

            System.Web.UI.HtmlControls.HtmlGenericControl image_L = new System.Web.UI.HtmlControls.HtmlGenericControl("img");
            image_L.Attributes["border"] = "0";
            image_L.Attributes["src"] = String.Format("{0}{1}", ImagePath, debug ? "RightArrow.gif" : "LeftArrow.gif");
            image_L.Attributes["title"] = StringTable.GetString("PREVIOUS_PAGE");
            image_L.Attributes["alt"] = StringTable.GetString("PREVIOUS_PAGE");
            image_L.Style.Add(System.Web.UI.HtmlTextWriterStyle.VerticalAlign, "middle");
            m_pagePrevious.Controls.Add(image_L);

            LiteralControl pageBetween = new LiteralControl(this.PagePrompt + " ");
            span.Controls.Add(pageBetween);

            // Editable mode gets a 30px single-line TextBox and read-only mode gets a Label; both
            // start at page 1.
            if (!TextBoxReadOnly)
            {
                m_tbInput = new TextBox();
                m_tbInput.Width = Unit.Pixel(30);
                m_tbInput.Style["vertical-align"] = "middle";
                ((TextBox)m_tbInput).TextMode = TextBoxMode.SingleLine;
                ((TextBox)m_tbInput).Text = "1";
            }
            else
            {
                m_tbInput = new Label();
                ((Label)m_tbInput).Text = "1";
            }
            span.Controls.Add(m_tbInput);

            LiteralControl litagain = new LiteralControl(string.Format(" {0} ",StringTable.GetString("THROUGH_LOWERCASE")));
            span.Controls.Add(litagain);

            // The end of the visible range is the smaller count. With TotalPageCount 12 and
            // TablePageCount 5, the row reads 1, then the THROUGH_LOWERCASE text, 5, the
            // OF_LOWERCASE text, 12.
            string endPageText = Math.Min(this.TotalPageCount, this.TablePageCount).ToString();
            m_endPageSpan = new System.Web.UI.HtmlControls.HtmlGenericControl("span");
            m_endPageSpan.InnerHtml =endPageText;
            span.Controls.Add(m_endPageSpan);

            // The format puts the localized word (argument 1) before the total (argument 0).
            litagain = new LiteralControl(string.Format(" {1} {0}",this.TotalPageCount,StringTable.GetString("OF_LOWERCASE")));
            span.Controls.Add(litagain);

            m_pageNext = new System.Web.UI.HtmlControls.HtmlGenericControl("a");
            m_pageNext.Attributes["href"] = "#";
            span.Controls.Add(m_pageNext);

            System.Web.UI.HtmlControls.HtmlGenericControl image_R = new System.Web.UI.HtmlControls.HtmlGenericControl("img");
            image_R.Attributes["border"] = "0";
            image_R.Attributes["src"] = String.Format("{0}{1}", ImagePath, debug ? "LeftArrow.gif" : "RightArrow.gif");
            image_R.Attributes["title"] = StringTable.GetString("NEXT_PAGE");
            image_R.Attributes["alt"] = StringTable.GetString("NEXT_PAGE");
            image_R.Style.Add(System.Web.UI.HtmlTextWriterStyle.VerticalAlign, "middle");
            m_pageNext.Controls.Add(image_R);

            m_pageLast = new System.Web.UI.HtmlControls.HtmlGenericControl("a");
            m_pageLast.Attributes["href"] = "#";
            span.Controls.Add(m_pageLast);

            System.Web.UI.HtmlControls.HtmlGenericControl imageR2 = new System.Web.UI.HtmlControls.HtmlGenericControl("img");
            imageR2.Attributes["border"] = "0";
            imageR2.Attributes["src"] = String.Format("{0}{1}", ImagePath, debug ? "LeftArrowLine.gif" : "RightArrowLine.gif");
            imageR2.Attributes["title"] = StringTable.GetString("LAST_PAGE");
            imageR2.Attributes["alt"] = StringTable.GetString("LAST_PAGE");
            imageR2.Style.Add(System.Web.UI.HtmlTextWriterStyle.VerticalAlign, "middle");
            m_pageLast.Controls.Add(imageR2);

            m_scriptLoader = new LiteralControl();
            
            // Only the container is added to this control, and only after its whole subtree is
            // complete.
            this.Controls.Add(m_containerDiv);
        }

        protected override void OnLoad(EventArgs e)
        {
            // The children must exist before GetInitializeScript reads their ClientIDs below;
            // building them here means values set in markup are already applied.
            this.SetupChildControls();
            base.OnLoad(e);

            // A hidden pager registers no initializer, so no client object is created for it.
            if (this.Visible)
            {
                ClientScriptManager cs = Page.ClientScript;
                string initScript = GetInitializeScript();
                cs.RegisterStartupScript(this.GetType(), this.ClientID + "Initialize", initScript, true);
            }
        }


    }
}
