/*
 * Builds the client-side pager markup for ComponentArt grids, with left-to-right and right-to-left
 * variants. PagerImages.GetPagerImages picks an image set from lString.htmlDir. PagerTemplate and
 * GridPagerTemplate each build an HTML string, wrap it in a LiteralControl and register themselves
 * with the grid as a client template. Text between "##" markers is left in the HTML for the grid
 * to evaluate on the client, so the page numbers follow the grid's current state without a
 * postback. Both templates also turn off the grid's footer.
 */
using System;
using System.Text;
using System.Linq;
using ComponentArt.Web.UI;
using System.Web.UI;
using System.Web.UI.WebControls;
using Resources;

namespace WebAuditReport
{
    /// <summary>
    /// Determines the images for the pager control
    /// </summary>
    class PagerImages
    {
        // Do not instantiate any child classes directly.
        // Use the GetPagerImages function instead.
        protected PagerImages() {
        }

        /// <summary>
        /// Gets the pager images.
        /// This method should be used instead of instantiating directly
        /// as it returns RTL images for right-to-left layouts.
        /// </summary>
        /// <returns>The correct pager images object</returns>
        public static PagerImages GetPagerImages() {
            // The direction check ignores case, so "rtl" and "RTL" both select the mirrored image
            // set.
            if (lString.htmlDir.Equals("RTL",StringComparison.InvariantCultureIgnoreCase)) {
                return new RtlPagerImages();
            } else {
                return new PagerImages();
            }
        }

        /// <summary>
        /// The First page button
        /// </summary>
        public virtual string First {
            get { return "images/first.gif"; }
        }

        /// <summary>
        /// The Previous page button
        /// </summary>
        public virtual string Prev {
            get { return "images/prev.gif"; }
        }

        /// <summary>
        /// The Next page button
        /// </summary>
        public virtual string Next {
            get { return "images/next.gif"; }
        }

        /// <summary>
        /// The Last page button
        /// </summary>
        public virtual string Last {
            get { return "images/last.gif"; }
        }
    }

    /// <summary>
    /// Flips the pager icons horizontally.
    /// </summary>
    class RtlPagerImages : PagerImages {
        /// <summary>
        /// In RTL layouts each button shows the opposite arrow image: First returns
        /// "images/last.gif", Prev returns "images/next.gif", and so on. The arrows then point
        /// along the reading direction.
        /// </summary>
        public override string First {
            get {
                return base.Last;
            }
        }

        public override string Prev {
            get {
                return base.Next;
            }
        }

        public override string Next {
            get {
                return base.Prev;
            }
        }

        public override string Last {
            get {
                return base.First;
            }
        }
    }


    /// <summary>
    /// Base pager template for making pager controls
    /// </summary>
    public class PagerTemplate : ClientTemplate
    {
        /// <summary>
        /// Constructs a default client based pager template
        /// </summary>
        /// <param name="grid">grid to build the client for</param>
        /// <param name="id">unique id for this client template</param>
        /// <param name="showpager">if SHOW_PAGER_CONTROL then pager, if SHOW_PAGER_INFO then a summary</param>
        public PagerTemplate(Grid grid, string id, PagerType showpager)
        {
            var images=PagerImages.GetPagerImages();

            var sb = new StringBuilder();
            // The nowrap style keeps the pager on one line. The class attribute is written only
            // when the grid has a pager CSS class.
            sb.Append("<div style='white-space:nowrap;'");
            if (!grid.PagerTextCssClass.Equals(""))
                sb.AppendFormat(" class=\"{0}\"", grid.PagerTextCssClass);
            sb.Append(">");

            // Navigation controls appear only when there is more than one page. A single-page grid
            // with SHOW_PAGER_CONTROL gets an empty div.
            if (showpager == PagerType.SHOW_PAGER_CONTROL && grid.PageCount > 1)
            {
                sb.AppendFormat("<a href=\"#\" onclick=\"{0}.Page(0);return false;\"><img style=\"vertical-align: middle;\" border=0 src=\"{1}\" /></a> ", grid.ClientID, images.First);
                sb.AppendFormat("<a href=\"#\" onclick=\"{0}.PreviousPage();return false;\"><img style=\"vertical-align: middle;\" border=0 src=\"{1}\" /></a> ", grid.ClientID, images.Prev);
                sb.AppendFormat(" {0}&nbsp;",Resources.LocalizeStrings.PAGE);
                // The box shows a 1-based page number (CurrentPageIndex + 1) and passes the
                // 0-based index and the page count to the changePage script on blur.
                sb.Append("<input style=\"width:40\" maxlength=\"5\" id=\"rptctrl_pager_index\" type=\"textbox\" onblur=\"changePage(## Parent.CurrentPageIndex ##, ## Parent.PageCount ##);return false;\" value=\"##Parent.CurrentPageIndex + 1##\">");        
                sb.AppendFormat(" {0} <strong>## Parent.PageCount ##</strong>",Resources.LocalizeStrings.OF);
                sb.AppendFormat(" <a href=\"#\" onclick=\"{0}.NextPage();return false;\"><img style=\"vertical-align: middle;\" border=0 src=\"{1}\" /></a>", grid.ClientID, images.Next);
                // The last page index is fixed when the template is built. With 5 pages, the link
                // calls Page(4) even if the page count later changes on the client.
                sb.AppendFormat(" <a href=\"#\" onclick=\"{0}.Page(" + (grid.PageCount - 1) + ");return false;\"><img style=\"vertical-align: middle;\" border=0 src=\"{1}\" /></a>", grid.ClientID, images.Last);
            }
            else if (showpager == PagerType.SHOW_PAGER_INFO)
            {
                // The localized summary format gets the client expression for the record count as
                // its {0} argument.
                sb.AppendFormat(Resources.LocalizeStrings.PAGERTEMPLATE_CS_SUMMARY, "## Parent.RecordCount ##");
            }
            else
            {
                //NO_PAGER_INFO
            }
            grid.ShowFooter = false;
            sb.Append("</div>");

            Controls.Add(new LiteralControl(sb.ToString()));

            // Sets this template's ID and the grid's PreHeaderClientTemplateId to the same id,
            // which ties the grid to this template.
            this.ID = grid.PreHeaderClientTemplateId = id;
            grid.ClientTemplates.Add(this);
        }
    }

    /// <summary>
    /// Pager Template for iGrid
    /// </summary>
    public class GridPagerTemplate : ClientTemplate
    {
        private int m_currentStartIndex;

        /// <summary>
        /// Computed on each read from the same direction setting GetPagerImages uses.
        /// </summary>
        private bool IsRtl {
            get
            {
                return lString.htmlDir.Equals("RTL", StringComparison.InvariantCultureIgnoreCase);
            }
        }

        public int CurrentStartIndex
        {
            get
            {
                return m_currentStartIndex;
            }
            set
            {
                m_currentStartIndex = value;
            }
        }

        /// <summary>
        /// Builds an inline SVG that points to the named symbol in the audit_trail.svg sprite. A
        /// null class name becomes an empty string.
        /// </summary>
        private static string MakeSvg(string iconName, string className)
        {
            return string.Format("<svg class=\"AT-icon {0}\" xmlns=\"http://www.w3.org/2000/svg\"><use xlink:href=\"images/icons/audit_trail.svg#{1}\"/></svg>", className ?? "", iconName);
        }

        private string MakePreviousSvg()
        {
            // In RTL, "previous" uses the right-pointing chevron and the next-button class,
            // mirroring MakeNextSvg.
            return IsRtl ? MakeSvg("chevron-right", "AT-icon-next") : MakeSvg("chevron-left", "AT-icon-previous");
        }

        private string MakeNextSvg()
        {
            return IsRtl ? MakeSvg("chevron-left", "AT-icon-previous") : MakeSvg("chevron-right", "AT-icon-next");
        }

        /// <summary>
        /// Constructor for client template for iGrid
        /// </summary>
        /// <param name="grid">grid to build the client for</param>
        /// <param name="id">unique id for this client template</param>
        public GridPagerTemplate(Grid grid, string id, PagerType showpager, System.Web.UI.Page page)
        {
            // If the grid already holds a template with this id, the constructor stops early. The
            // grid then keeps a single template for the id, and this instance stays unregistered
            // and empty.
            if (grid.ClientTemplates.OfType<ClientTemplate>().Any(template => template.ID == id)) {
                //this template has been created before
                return;
            }

            var images = PagerImages.GetPagerImages();

            string pagerText;

            // The dir attribute copies the current page direction so the mixed text and buttons
            // lay out correctly in RTL.
            pagerText = "<span dir=\"" + lString.htmlDir + "\" style='white-space:nowrap;'";
            if (!grid.PagerTextCssClass.Equals(""))
                pagerText = pagerText + " class=\"" + grid.PagerTextCssClass + "\"";
            pagerText += ">";

            if (showpager == PagerType.SHOW_PAGER_CONTROL)
            {   
                var sb1 = string.Format("<button onclick=\"{0}.Page(0);return false;\" class=\"btn\">" + Resources.LocalizeStrings.PAGER_BTN_FIRST_DESC + "</button> <button onclick=\"{0}.PreviousPage();return false;\" class=\"btn\" title=\"" + Resources.LocalizeStrings.PAGER_BTN_PREVIOUS_DESC + "\">" + MakePreviousSvg() + "</button> ", grid.ClientID, images.First, images.Prev);

                // The pager shows a record range, not page numbers. For example, with page index
                // 2, page size 50 and 120 records, it reads "101 through 120 of 120", because
                // Math.min caps the upper bound at the record count. The input is disabled when
                // the grid has no pages.
                var sb2 = " " + Resources.LocalizeStrings.EVENTS + " &nbsp;<input style=\"width:40\" " + (grid.PageCount == 0 ? " DISABLED " : "") +"id=\"rptctrl_pager_index\" type=\"text\" onfocus=\"pager_index_keyup_init();\" onblur=\"changePage(## Parent.PageSize ##, ## Parent.RecordCount ##);return false;\" value=\"##Parent.CurrentPageIndex * Parent.PageSize + 1##\"> " + Resources.LocalizeStrings.THROUGH + " ## Math.min((Parent.CurrentPageIndex+1) * Parent.PageSize, Parent.RecordCount)## " + Resources.LocalizeStrings.OF + " <strong>## Parent.RecordCount ##</strong>";

                // Unlike PagerTemplate, the last page index here is evaluated on the client from
                // Parent.PageCount.
                var sb3 = string.Format(" <button onclick=\"{0}.NextPage();return false;\" class=\"btn\" title=\"" + Resources.LocalizeStrings.PAGER_BTN_NEXT_DESC + "\">" + MakeNextSvg() + "</button> <button onclick=\"{0}.Page( ## Parent.PageCount - 1 ## );return false;\" class=\"btn\">" + Resources.LocalizeStrings.PAGER_BTN_LAST_DESC + "</button>", grid.ClientID, images.Next, images.Last);

                pagerText = pagerText + sb1 + sb2 + sb3;


            }
            else if (showpager == PagerType.SHOW_PAGER_INFO)
            {
                pagerText = pagerText + string.Format(Resources.LocalizeStrings.PAGERTEMPLATE_CS_SUMMARY, "## Parent.RecordCount ##");
            }
            else
            {
                //NO_PAGER_INFO
            }

            pagerText += "</span>";
            grid.ShowFooter = false;

            Controls.Add(new LiteralControl(pagerText));

            // This template is registered as the grid's post-footer template, so it renders below
            // the rows, not above them.
            this.ID = grid.PostFooterClientTemplateId = id;
            grid.ClientTemplates.Add(this);
        }
    }
}
