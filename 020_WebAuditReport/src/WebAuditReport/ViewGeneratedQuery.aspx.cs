/*
 * Page that shows, in a text area, the SQL command that the page's report parameters produce when
 * given an empty argument dictionary.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace WebAuditReport
{
    public partial class ViewGeneratedQuery : AuditPage
    {
        protected HtmlForm form1;
        protected HtmlTextArea SQLQueryInput;

        protected void Page_Load(object sender, EventArgs e)
        {
            Dictionary<string, object> argvs = new Dictionary<string, object>();
            
            SQLQueryInput.Value = param.GetSqlCommand(argvs);
        }
    }
}
