/*
 * Declares a connected page that exposes one literal for script data.
 */
using System.Web.UI.WebControls;
using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess.Helper
{
    public class ConnData : ConnectedPage
    {
        protected Literal myScriptData;
    }
}
