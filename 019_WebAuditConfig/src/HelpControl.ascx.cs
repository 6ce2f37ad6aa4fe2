using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using AuditCommon.Settings;

namespace WebAuditConfig
{
    public partial class HelpControl : System.Web.UI.UserControl
    {
        #region Members and Properties

        /// <summary>
        /// Help text defaults to empty, and the topic ID defaults to 1, until the hosting page sets
        /// them.
        /// </summary>
        private string m_helpText = "";
        /// <summary>
        /// Gets or sets the help text.
        /// </summary>
        /// <value>The help text.</value>
        public string HelpText
        {
            get
            {
                return m_helpText;
            }
            set
            {
                m_helpText = value;
            }
        }
        int m_helpId = 1;
        /// <summary>
        /// Gets or sets the ID of the help topic to display.
        /// </summary>
        /// <value>
        /// The ID of the help topic
        /// </value>
        public int HelpTopicID
        {
            get
            {
                return m_helpId;
            }
            set
            {
                m_helpId = value;
            }
        }

        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        private string GetHelpPath()
        {
            // The help script location comes from resources, so it can differ for each culture.
            return (String)GetGlobalResourceObject("Strings", "HELP_SCRIPT_PATH");
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();
        }
    }
}
