/*
 * Page for the data tab that sets the title, header and help for importing audit data. The grid
 * and add-data dialog it declares do the real work.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using AuditRemoting;

namespace WebAuditConfig
{
    public partial class Import : ConfigPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Title = (string)GetGlobalResourceObject("Strings", "TITLE_DATA_TAB");
            ConfigMaster.Header = (string)GetGlobalResourceObject("Strings", "ImportPageTitle");

            ConfigMaster.HelpText = (string)GetGlobalResourceObject("Strings", "HELP_TEXT_DATA");
            // Selects help topic 4 for this page.
            ConfigMaster.HelpTopicID = 4;
            // HELP_LINK_FORMAT takes the help directory as {0} and the date ranges page as {1}.
            ConfigMaster.HelpLink = string.Format((string)GetGlobalResourceObject("Strings", "HELP_LINK_FORMAT"),
                (string)GetGlobalResourceObject("Strings", "HELP_LINK_DIRECTORY"),
                (string)GetGlobalResourceObject("Strings", "HELP_LINK_DATE_RANGES"));
        }

        /// <summary>
        /// Returns true, unlike _Default, which returns false.
        /// </summary>
        protected override bool VisibleHosted
        {
            get
            {
                return true;
            }
        }
    }
}
