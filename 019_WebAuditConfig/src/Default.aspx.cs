/*
 * Start page that, in AuditTrail mode, sends the user to RepositoryWizard.aspx when no
 * repositories and no data sources are configured, and to Main.aspx otherwise.
 */
using System;
using AuditCommon.Settings;
using AuditRemoting;

namespace WebAuditConfig
{
    public partial class _Default : ConfigPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // In any other mode no redirect happens and the page renders itself.
            if (AuditCommon.Settings.Configuration.Mode == Mode.AuditTrail)
            {
                // Configure repository
                if (Client.GetConfiguration().GetRepositories().Length == 0 && Client.GetConfiguration().GetDataSources().Length == 0)
                {
                    Response.Redirect("RepositoryWizard.aspx");
                }
                else
                {
                    Response.Redirect("Main.aspx");
                }
            }
        }

        /// <summary>
        /// Returns false here, whereas Import returns true.
        /// </summary>
        protected override bool VisibleHosted
        {
            get
            {
                return false;
            }
        }
    }
}
