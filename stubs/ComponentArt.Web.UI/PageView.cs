// Stand-in for the ComponentArt web controls: a page of a multi-page, rendered as a plain div with its content.
using System.Web.UI;

namespace ComponentArt.Web.UI
{
    [ParseChildren(false)]
    public partial class PageView : Control
    {
        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<div id=\"" + ClientID + "\">");
            base.Render(writer);
            writer.Write("</div>");
        }
    }
}
