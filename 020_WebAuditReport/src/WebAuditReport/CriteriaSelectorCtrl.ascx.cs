/*
 * Registers two client script blocks on load: the localized description of every criterion type,
 * and the criterion types each column allows. Both are read from the hosting AuditPage's criteria
 * definitions and sets, and the variable names are prefixed with this control's ClientID. The
 * column-criteria block has the same shape as the one CriteriaListCtrl builds, and it also sets
 * COL_TO_CRIT_MAP.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using System.Web.Script.Serialization;

namespace WebAuditReport
{
    public partial class CriteriaSelectorCtrl : System.Web.UI.UserControl
    {
        protected ListBox _criteriaList;
        protected Label _criteriaDescription;

        protected override void OnLoad(EventArgs e)
        {
            // base.OnLoad raises the Load event first, so Load handlers run before the scripts are
            // registered.
            base.OnLoad(e);
            registerJSCriterionDesc();
            registerJSColumnCriteria();
        }

        private void registerJSCriterionDesc()
        {
            AuditPage page = (AuditPage)Page;
            OverallReportParams parameters = page.param;
            StringBuilder sb = new StringBuilder();
            sb.Append("<script language=\"javascript\">");
            string critDescName = String.Format("{0}_{1}", this.ClientID, "critTypes");
            // Maps each criterion type name to its localized name, for example "X":"Localized X".
            // A name missing from both resource sets makes localize return null, which
            // AppendFormat writes as an empty string.
            sb.AppendFormat("{0} = {{", critDescName);
            bool first = true;
            foreach (var crit in parameters.criteria.GetDefs())
            {
                var key = crit.type.ToString("G");
                var desc = lString.localize(crit.name);
                if (!first)
                {
                    sb.AppendFormat(",\"{0}\":\"{1}\"", key, desc);
                }
                else
                {
                    first = false;
                    sb.AppendFormat("\"{0}\":\"{1}\"", key, desc);
                }
            }
            sb.Append("}");
            sb.Append("</script>");

            Type cstype = this.GetType();
            Page.ClientScript.RegisterClientScriptBlock(cstype, "critTypesDesc", sb.ToString());
        }

        private void registerJSColumnCriteria()
        {
            AuditPage page = (AuditPage)Page;
            OverallReportParams parameters = page.param;
            StringBuilder sb = new StringBuilder();
            sb.Append("<script language=\"javascript\">");
            string crit_mapping = String.Format("{0}_{1}", this.ClientID, "colCrit");
            // Same per-column array shape as CriteriaListCtrl, for example "f1":['A','B'],"f2":[].
            // Both blocks assign COL_TO_CRIT_MAP, so whichever script runs last decides what it
            // refers to.
            sb.AppendFormat("{0} = {{", crit_mapping);
            bool first = true;
            foreach (var cset in parameters.criteria.csets)
            {
                var key = cset.FieldID;
                if (!first)
                {
                    sb.AppendFormat(",\"{0}\":", key);
                }
                else
                {
                    first = false;
                    sb.AppendFormat("\"{0}\":", key);
                }
                sb.Append("[");
                bool isFFlag = true;
                foreach (var crit in cset)
                {
                    var crittype = crit.CriterionType.ToString("G");
                    if (!isFFlag)
                    {
                        sb.Append(",");
                        sb.Append("'" + crittype + "'");
                    }
                    else
                    {
                        isFFlag = false;
                        sb.Append("'" + crittype + "'");
                    }
                }
                sb.Append("]");

            }
            sb.Append("}");

            sb.AppendFormat(";{0} = {1};", "COL_TO_CRIT_MAP", crit_mapping);


            sb.Append("</script>");

            Type cstype = this.GetType();
            // Registered under "colCritDesc" and this control's type.
            Page.ClientScript.RegisterClientScriptBlock(cstype, "colCritDesc", sb.ToString());
        }
    }
}
