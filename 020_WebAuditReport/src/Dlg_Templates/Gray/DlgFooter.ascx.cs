/*
 * Code-behind for a user control loaded as a dialog footer; it adds no behavior.
 */
using System;
using System.Web.UI;

namespace Dlg_Templates.Gray
{
    public class DlgFooter : UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
