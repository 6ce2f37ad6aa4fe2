/*
 * Code-behind for a user control loaded as a dialog header; it adds no behavior.
 */
using System;
using System.Web.UI;

namespace Dlg_Templates.Vista_blue
{
    public class DlgHeader : UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
