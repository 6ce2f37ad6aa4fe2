/*
 * Label control that shows the display text for an annotation type code passed in as a string.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WebAuditReport.ReportCtrl
{
    public partial class AnnotationTypeDisplay : System.Web.UI.UserControl
    {
        private String m_annotationType = null;

        protected Label AnnotationName;

        public String AnnotationType
        {
            get { return m_annotationType; }
            set
            {
                m_annotationType = value;
                // Null or empty input clears the label. Otherwise the string must parse as an
                // integer: "2" shows AnnotationTypeToString(2), and non-numeric text makes
                // Convert.ToInt32 throw FormatException.
                if (string.IsNullOrEmpty(m_annotationType))
                {
                    AnnotationName.Text = "";
                }
                else
                {
                    AnnotationName.Text = AnnotationTypeUtil.AnnotationTypeToString(Convert.ToInt32(m_annotationType));
                }
            }
        }
    }
}
