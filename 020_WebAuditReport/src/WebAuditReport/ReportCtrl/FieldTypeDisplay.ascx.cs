/*
 * Label control that shows the name of a field type passed in as a one-character code string.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WebAuditReport.ReportCtrl
{
    public partial class FieldTypeDisplay : System.Web.UI.UserControl
    {
        private String m_fieldType = null;

        protected Label FieldName;

        public String FieldType
        {
            get { return m_fieldType; }
            set
            {
                // Null or empty input is ignored and keeps the previous value and text. Otherwise
                // only the first character is cast to PropType, so "ab" is read as 'a'.
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }
                m_fieldType = value;
                FieldName.Text = FieldTypeUtil.FieldTypeToString((FieldTypeUtil.PropType)(char)m_fieldType[0]);
            }
        }
    }
}
