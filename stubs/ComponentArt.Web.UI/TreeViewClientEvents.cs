// Stand-in for the ComponentArt web controls: the client-side handlers of a tree (kept, not run).
namespace ComponentArt.Web.UI
{
    public class TreeViewClientEvents
    {
        public ClientEvent NodeCheckChange { get; set; }
    }
}
