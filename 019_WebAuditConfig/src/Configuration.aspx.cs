/*
 * Configuration page that hosts the repository grid and its add-repository and add-folder
 * controls. It fills the master page's title, header, help text and help link from global string
 * resources. VisibleHosted is false, so in hosted mode the base page redirects to Import before
 * this page's load handler runs. After the child controls are created, the wizard text shows only
 * when the grid has no rows.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using WebAuditConfig.App_GlobalResources;
using System.Web.UI.Adapters;

namespace WebAuditConfig
{
    public class Configuration : ConfigPage
    {
        protected ScriptManager ScriptManager1;
        protected AuditSourceListCtrl RepositoryGrid;
        protected Button BttnAddRepo;
        protected Button BttnAddFolder;
        protected RepoPickCtrl RepoPickDlg;
        protected ServerFolderDialog FolderTreeDialog;

        protected override bool VisibleHosted
        {
            get { return false; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = (string)this.GetGlobalResourceObject("Strings", "ConfigPageTitle");
            ConfigMaster.Header = (string)this.GetGlobalResourceObject("Strings", "ConfigPageTitle");
            ConfigMaster.HelpText = (string)this.GetGlobalResourceObject("Strings", "HELP_TEXT_CONFIGURE");
            ConfigMaster.HelpTopicID = 2;
            ConfigMaster.WizardText = "";
            // HELP_LINK_FORMAT receives the directory string as {0} and the repositories topic as
            // {1}.
            ConfigMaster.HelpLink = string.Format(
                (string)this.GetGlobalResourceObject("Strings", "HELP_LINK_FORMAT"),
                (string)this.GetGlobalResourceObject("Strings", "HELP_LINK_DIRECTORY"),
                (string)this.GetGlobalResourceObject("Strings", "HELP_LINK_REPOSITORIES")
                );
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            ConfigMaster.WizardTextVisible = RepositoryGrid.GridRowCount == 0;
        }
    }
}
