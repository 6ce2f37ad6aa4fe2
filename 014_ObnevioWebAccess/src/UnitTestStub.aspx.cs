/*
 * Declares a plain page with one form, holding no logic of its own.
 */
using Obnevio.RepositoryAccess;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Obnevio.WebAccess
{
    public class UnitTestStubPage : Page
    {
        protected HtmlForm form1;
    }
}
