// Stand-in for the ComponentArt web controls: a client template may hold controls (the markup it stands for).
using System.Web.UI;

namespace ComponentArt.Web.UI
{
    public partial class ClientTemplate : Control
    {
    }
}
