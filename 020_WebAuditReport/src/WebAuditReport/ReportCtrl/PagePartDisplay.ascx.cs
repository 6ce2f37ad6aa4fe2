/*
 * Label control that shows the display text for a page part code passed in as a string.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WebAuditReport.ReportCtrl
{
    public partial class PagePartDisplay : System.Web.UI.UserControl
    {
        private String m_pagePartType = null;

        protected Label PagePartName;

        public String PagePartType
        {
            get { return m_pagePartType; }
            set
            {
                m_pagePartType = value;
                // Null or empty input clears the label. Otherwise Convert.ToInt32 parses the
                // string, so "1" shows PagePartToString(1) and non-numeric text throws
                // FormatException.
                if (string.IsNullOrEmpty(m_pagePartType))
                {
                    PagePartName.Text = "";
                }
                else
                {
                    PagePartName.Text = PagePartUtil.PagePartToString(Convert.ToInt32(m_pagePartType));
                }

            }
        }
    }//end of class
}
