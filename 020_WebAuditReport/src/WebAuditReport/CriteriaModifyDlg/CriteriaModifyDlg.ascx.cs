/*
 * User control that wraps a criteria dialog with OK and Cancel buttons and carries a client object
 * ID set by its host.
 */
using System;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace WebAuditReport.CriteriaModifyDlg
{
    public partial class CriteriaModifyDlg : System.Web.UI.UserControl
    {
        #region Protected Variables

        private string m_trusteeDialogClientObjectId;

        protected ComponentArt.Web.UI.Dialog CriteriaDlg;
        protected Literal Literal1;
        protected HtmlButton OKButton;
        protected HtmlButton CancelButton;

        #endregion

        #region Public Properties
        /// <summary>
        /// Plain read/write storage with no default, so the value is null until the host assigns
        /// it.
        /// </summary>
        public string TrusteeDialogClientObjectId
        {
            get
            {
                return m_trusteeDialogClientObjectId;
            }
            set
            {
                m_trusteeDialogClientObjectId = value;
            }
        }
        #endregion

        protected void Page_Load(object sender, System.EventArgs e)
        {
        }

    }
}
