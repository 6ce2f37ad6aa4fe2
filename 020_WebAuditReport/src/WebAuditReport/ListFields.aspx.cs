/*
 * Fills a text box with one line per criterion set, giving the field id, a tab and the field type.
 * A marker line follows, then each event_property row's first column with its numeric EventType
 * value.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Text;
using System.Data;

namespace WebAuditReport
{
    public class ListFields : AuditPage
    {
        protected HtmlForm form1;
        protected TextBox TextBox1;

        protected void Page_Load(object sender, EventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            foreach (CriterionSet cset in this.param.criteria.csets)
            {
                sb.Append(cset.FieldID + "\t" + cset.FieldType + "\n");
            }

            // code to get event_property
            sb.Append("*** Event Data ***\n");
            foreach (DataRow dr in Global.ds.event_property)
            {
                EventType i;
                // Throws if a row's first column is not an EventType member name.
                i = (EventType)Enum.Parse(typeof(EventType), dr[0] as string);
                sb.Append(dr[0] + " " + ((int)i).ToString() + "\n");
            }

            TextBox1.Text = sb.ToString();
        }
    }
}
