// Stand-in for the ComponentArt web controls: a node of a tree.
using System.Collections.Generic;

namespace ComponentArt.Web.UI
{
    public class TreeViewNode
    {
        public TreeViewNode()
        {
            Nodes = new List<TreeViewNode>();
        }

        public List<TreeViewNode> Nodes { get; private set; }
        public string ID { get; set; }
        public string Text { get; set; }
        public string Value { get; set; }
        public string CssClass { get; set; }
        public string SelectedCssClass { get; set; }
        public bool ShowCheckBox { get; set; }
        public bool Checked { get; set; }
        public bool Expanded { get; set; }
    }
}
