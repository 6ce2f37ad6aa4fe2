/*
 * Label control that shows field data extracted from a serialized string, HTML-encoded.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WebAuditReport.ReportCtrl
{
    public partial class SerializedFieldDataDisplay : System.Web.UI.UserControl
    {
        private String m_serializedData = null;

        protected Label SerializedDataDisplay;

        public String SerializedData
        {
            get { return m_serializedData; }

            set
            {
                m_serializedData = value;

                if (string.IsNullOrEmpty(m_serializedData))
                {
                    SerializedDataDisplay.Text = "";
                }
                else
                {
                    // For non-empty input the page is cast to AuditPage, so this control must sit
                    // on an AuditPage.
                    AuditPage page = (AuditPage)this.Page;
                    var dataDescriptor = page.param.DataDescriptor.dfm.FindFromID("prop_data");
                }
                // The final label text is always the HTML-encoded result of
                // StringUtil.ExtractSerializedFieldData, and null or empty input is passed to it
                // as well.
                SerializedDataDisplay.Text = Server.HtmlEncode(StringUtil.ExtractSerializedFieldData(m_serializedData));
            }
        }


    }
}
