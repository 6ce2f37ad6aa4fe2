using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Obnevio.WebAccess
{
    public partial class BrowserUnsupported : System.Web.UI.Page
    {
    }
}
