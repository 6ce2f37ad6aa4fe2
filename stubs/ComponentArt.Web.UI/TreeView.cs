// Stand-in for the ComponentArt web controls: a tree, rendered as nested lists of its nodes with their check boxes.
using System.Collections.Generic;
using System.Web;
using System.Web.UI;

namespace ComponentArt.Web.UI
{
    public class TreeView : Control
    {
        public TreeView()
        {
            Nodes = new List<TreeViewNode>();
            ClientTemplates = new List<ClientTemplate>();
            ClientEvents = new TreeViewClientEvents();
        }

        public TreeViewClientEvents ClientEvents { get; private set; }

        public List<TreeViewNode> Nodes { get; private set; }
        public List<ClientTemplate> ClientTemplates { get; private set; }
        public string LineImagesFolderUrl { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<div id=\"" + ClientID + "\" class=\"TreeView\">");
            RenderNodes(writer, Nodes);
            writer.Write("</div>");
        }

        private static void RenderNodes(HtmlTextWriter writer, List<TreeViewNode> nodes)
        {
            if (nodes.Count == 0) return;
            writer.Write("<ul>");
            foreach (TreeViewNode node in nodes)
            {
                writer.Write("<li id=\"" + HttpUtility.HtmlAttributeEncode(node.ID) + "\">");
                if (node.ShowCheckBox)
                    writer.Write("<input type=\"checkbox\"" + (node.Checked ? " checked=\"checked\"" : "") + " /> ");
                writer.Write(HttpUtility.HtmlEncode(node.Text));
                RenderNodes(writer, node.Nodes);
                writer.Write("</li>");
            }
            writer.Write("</ul>");
        }
    }
}
