// Stand-in for the ComponentArt web controls: the content part of a dialog.
using System.Web.UI;

namespace ComponentArt.Web.UI
{
    public class DialogContent : Control
    {
    }
}
