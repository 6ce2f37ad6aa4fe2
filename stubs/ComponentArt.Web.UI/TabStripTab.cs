// Stand-in for the ComponentArt web controls: one tab, rendered as a link.
using System.Web;
using System.Web.UI;

namespace ComponentArt.Web.UI
{
    public partial class TabStripTab : Control
    {
        public string Text { get; set; }
        public string NavigateUrl { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<a id=\"" + ClientID + "\" href=\"" + HttpUtility.HtmlAttributeEncode(ResolveUrl(NavigateUrl ?? "")) + "\">" + HttpUtility.HtmlEncode(Text) + "</a> ");
        }
    }
}
