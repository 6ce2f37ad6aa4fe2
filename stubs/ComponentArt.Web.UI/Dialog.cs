// Stand-in for the ComponentArt web controls: a dialog, rendered as a hidden div with its content.
using System.Web.UI;

namespace ComponentArt.Web.UI
{
    [ParseChildren(false)]
    public partial class Dialog : Control
    {
        public string ClientObjectId
        {
            get { return ClientID; }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<div id=\"" + ClientID + "\" style=\"display:none\">");
            base.Render(writer);
            writer.Write("</div>");
        }
    }
}
