// Stand-in for the ComponentArt web controls: a server-side cell template of a grid.
using System.Web.UI;

namespace ComponentArt.Web.UI
{
    public partial class GridServerTemplate : Control
    {
    }
}
