/*
 * Page code-behind that exposes a LogList text box; its load handler does nothing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WebAuditReport
{
    public partial class Importer : AuditPage
    {
        protected TextBox LogList;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
