/*
 * On each load, registers three client script blocks built from the hosting AuditPage: binary flag
 * definitions, column names and descriptions, and the criterion types each column allows. Each
 * block is keyed by this control's type, so a page gets only the first instance's copy. The
 * generated variable names join the control's ClientID with a suffix, and COL_TO_CRIT_MAP is
 * pointed at the per-column criteria object.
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


namespace WebAuditReport.CriteriaListCtrl
{
    public partial class CriteriaListCtrl : System.Web.UI.UserControl
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            registerBinFlagDefs();
            registerJSColDesc();
            registerJSColumnCriteria();
        }

        private void registerJSColDesc()
        {
            AuditPage page = (AuditPage)Page;
            OverallReportParams parameters = page.param;
            StringBuilder sb = new StringBuilder();
            sb.Append("<script language=\"javascript\">");
            var serializer = new JavaScriptSerializer();
            string listFieldsScript = String.Format("{0} = {1};", "NOFILTER_COLS",
                                                                  serializer.Serialize(ColumnSelectorCtrl.hideColumns));
            sb.Append(listFieldsScript);

            string listFormDescName = String.Format("{0}_{1}", this.ClientID, "desc");
            // Builds the same shape as ColumnSelectorCtrl's description object, but by hand. The
            // first entry has no leading comma and each later entry starts with one, for example
            // "a" : { n : "A", d : "x" },"b" : { n : "B", d : "y" }.
            sb.AppendFormat("{0} = {{", listFormDescName);
            bool first = true;
            foreach (var eventtypeGroup in parameters.options)
            {
                foreach (var columnOption in eventtypeGroup.options)
                {
                    string FieldID = columnOption.FieldID;
                    // Names and descriptions go through StringUtil.JsEscape before being placed
                    // inside double quotes.
                    string FieldName = StringUtil.JsEscape(columnOption.FieldName);
                    string FieldDescription = StringUtil.JsEscape(columnOption.FieldDescription);
                    if (!first)
                    {
                        sb.AppendFormat(",\"{0}\" : {{ n : \"{1}\", d : \"{2}\" }}", FieldID, FieldName, FieldDescription);
                    }
                    else
                    {
                        first = false;
                        sb.AppendFormat("\"{0}\" : {{ n : \"{1}\", d : \"{2}\" }}", FieldID, FieldName, FieldDescription);
                    }
                }
            }
            sb.Append("}");
            sb.Append("</script>");
            Type cstype = this.GetType();
            // Uses the same "colDescriptions" key as ColumnSelectorCtrl, but registrations are
            // also keyed by type, so both blocks can appear on one page.
            Page.ClientScript.RegisterClientScriptBlock(cstype, "colDescriptions", sb.ToString());
        }

        private string getBinaryFlagScript()
        {
            StringBuilder strb = new StringBuilder();
            strb.Append("<script language=\"javascript\">");
            string listFormDescName = String.Format("{0}_{1}", this.ClientID, "listBinFlag");
            // BIN_FLAG_DEFS is assigned whatever script text FlagSelectionCtrl.getBinaryFlagJSObj
            // returns, inserted as is.
            strb.AppendFormat("{0} = {1}", "BIN_FLAG_DEFS", FlagSelectionCtrl.getBinaryFlagJSObj());
            strb.Append("</script>");
            return strb.ToString();
        }

        private void registerBinFlagDefs()
        {
            Type stype = this.GetType();
            string strbinflag = getBinaryFlagScript();
            Page.ClientScript.RegisterClientScriptBlock(stype, "listBinFlag", strbinflag);
        }

        private void registerJSColumnCriteria()
        {
            AuditPage page = (AuditPage)Page;
            OverallReportParams parameters = page.param;
            StringBuilder sb = new StringBuilder();
            sb.Append("<script language=\"javascript\">");
            string crit_mapping = String.Format("{0}_{1}", this.ClientID, "colCrit");
            // Maps each criteria set's FieldID to an array of its criterion type names, for
            // example "f1":['A','B'],"f2":[]. An empty set gives [].
            sb.AppendFormat("{0} = {{", crit_mapping);
            bool first = true;
            foreach (var cset in parameters.criteria.csets)
            {
                var FieldID = cset.FieldID;
                if (!first)
                {
                    sb.AppendFormat(",\"{0}\":", FieldID);
                }
                else
                {
                    first = false;
                    sb.AppendFormat("\"{0}\":", FieldID);
                }
                sb.Append("[");
                bool isFFlag = true;
                foreach (var crit in cset)
                {
                    // Format "G" gives the enum member name, or the number if the value has no
                    // name.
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

            // After the object literal closes, COL_TO_CRIT_MAP is set to the same object.
            sb.AppendFormat(";{0} = {1};", "COL_TO_CRIT_MAP", crit_mapping);


            sb.Append("</script>");

            Type cstype = this.GetType();
            // CriteriaSelectorCtrl uses the same key "colCritDesc" with a different type, so both
            // scripts are registered.
            Page.ClientScript.RegisterClientScriptBlock(cstype, "colCritDesc", sb.ToString());
        }
    }
}
