using System.Web.UI.Design;

namespace Obnevio.WebAccess.Controls.EDVControl
{
    /// <summary>
    /// How a page designer shows the embeddable viewer at design time: as the control renders.
    /// </summary>
    public class EmbeddableViewerDesigner : ControlDesigner
    {
    }
}
