// Stand-in for the ComponentArt web controls: the client-side handlers of a dialog (kept, not run).
namespace ComponentArt.Web.UI
{
    public class DialogClientEvents
    {
        public ClientEvent OnShow { get; set; }
        public ClientEvent OnClose { get; set; }
    }
}
