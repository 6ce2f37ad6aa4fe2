// Stand-in for the ComponentArt web controls: a set of page views, rendered as a plain div with its content.
using System.Web.UI;

namespace ComponentArt.Web.UI
{
    [ParseChildren(false)]
    public partial class MultiPage : Control
    {
        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<div id=\"" + ClientID + "\">");
            base.Render(writer);
            writer.Write("</div>");
        }
    }
}
