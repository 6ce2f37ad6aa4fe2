// Stand-in for the ComponentArt web controls: a strip of tabs, rendered as a div of links.
using System.Collections.Generic;
using System.Web.UI;

namespace ComponentArt.Web.UI
{
    [ParseChildren(false)]
    public partial class TabStrip : Control
    {
        public TabStrip()
        {
            ItemLooks = new List<ItemLook>();
        }

        public List<ItemLook> ItemLooks { get; private set; }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<div id=\"" + ClientID + "\" class=\"TabStrip\">");
            base.Render(writer);
            writer.Write("</div>");
        }
    }
}
