/*
 * Page that hosts the column selector, criteria selector and operand input controls, and turns on
 * server-side response caching during init.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace WebAuditReport
{
    public partial class CriteriaModify : AuditPage
    {
        protected HtmlForm form1;
        protected ScriptManager ScriptManager1;
        protected ColumnSelectorCtrl columnSelectorCtrl1;
        protected CriteriaSelectorCtrl criteriaSelectorCtrl1;
        protected CriteriaOperandInputCtrl criteriaOperandInputCtrl1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Page p = this.Page;
        }

        protected override void Page_Init(object sender, EventArgs e)
        {
            // The override replaces AuditPage's Page_Init, so the base handler is called first to
            // keep its setup.
            base.Page_Init(sender, e);
            // Enable caching to the server
            Response.Cache.SetCacheability(HttpCacheability.Server);
        }
    }
}
