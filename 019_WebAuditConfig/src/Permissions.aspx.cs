/*
 * Page for configuring per-repository permissions. Page_Load sets the title and help text, fills a
 * repository drop-down from the report configuration, and enables Add/Remove only when
 * repositories exist. It then picks a user picker dialog depending on whether LFDS is enabled.
 * Finally it hooks a ComponentArt callback that rebuilds the permissions grid for the repository
 * named in the callback parameter and renders it back to the client.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using AuditRemoting;
using ComponentArt.Web.UI;
using System.Collections.Generic;

namespace WebAuditConfig
{
    public class Permissions : ConfigPage
    {
        protected override bool VisibleHosted
        {
            get { return false; }
        }

        protected System.Web.UI.Control pickerDialog;
        protected System.Web.UI.ScriptManager ScriptManager1;
        protected System.Web.UI.WebControls.DropDownList RepositoryList;
        protected System.Web.UI.WebControls.Button AddBttn;
        protected System.Web.UI.WebControls.Button RemoveBttn;
        protected System.Web.UI.HtmlControls.HtmlGenericControl ErrorText;
        protected ComponentArt.Web.UI.CallBack PermissionsCallback;
        protected PermissionsConfigCtrl permCtrl;
        protected System.Web.UI.HtmlControls.HtmlGenericControl pickerDialogContainer;

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = (string)GetGlobalResourceObject("Strings", "TITLE_CONFIGURE_SECURITY");
            ConfigMaster.Header = (string)GetGlobalResourceObject("Strings", "CONFIGURE_PERMISSIONS");
            ConfigMaster.HelpText = (string)GetGlobalResourceObject("Strings", "HELP_TEXT_PERMISSIONS");
            ConfigMaster.HelpTopicID = 5;
            ConfigMaster.HelpLink = String.Format((string)GetGlobalResourceObject("Strings", "HELP_LINK_FORMAT"), (string)GetGlobalResourceObject("Strings", "HELP_LINK_DIRECTORY"), (string)GetGlobalResourceObject("Strings", "HELP_LINK_PERMISSIONS"));

            IReportConfig reportConfig = Client.GetReportConfiguration();
            List<ConfigInfo> RepositoryInfoList = reportConfig.GetAllRepositories();

            foreach (ConfigInfo repoInfo in RepositoryInfoList)
            {
                // The repository name is both the shown text and the value, so the selected value
                // is the name itself.
                RepositoryList.Items.Add(new ListItem(repoInfo.LfInfo.RepositoryName, repoInfo.LfInfo.RepositoryName));
            }
            // Chained assignment: both buttons get Enabled = (at least one repository), and
            // ErrorText shows the opposite. With zero repositories the buttons are disabled and
            // the error text is visible.
            ErrorText.Visible = !(AddBttn.Enabled = RemoveBttn.Enabled = (RepositoryList.Items.Count > 0));

            // With LFDS enabled the LMUserPickerDlg picker is used; otherwise the domain user
            // picker is loaded instead.
            if (Client.GetConfiguration().GetLfdsSettings().IsEnabled)
            {
                pickerDialog = this.Page.LoadControl("LMUserPickerDlg.ascx");
            }
            else //switch to domain picker dialog.
            {
                pickerDialog = this.Page.LoadControl("DomainUserPickerDlg.ascx");
            }
            
            // The dynamically loaded dialog gets a fixed ID and is added again on every request,
            // so its ID and place in the control tree stay the same across postbacks.
            pickerDialog.ID = "pickerDialog";
            pickerDialogContainer.Controls.Add(pickerDialog);

             // RepoSource receives the rendered client-side id of the drop-down, not its server
             // ID.
             permCtrl.RepoSource = RepositoryList.ClientID;
             // The handler is attached in Page_Load, which also runs for callback requests, so it
             // is in place before the callback event is raised.
             PermissionsCallback.Callback += new ComponentArt.Web.UI.CallBack.CallbackEventHandler(PermissionsCallback_Callback);
        }
        /// <summary>
        /// The callback parameter is taken as the repository name; the grid is reloaded for it and
        /// its HTML is written to the callback output.
        /// </summary>
        private void PermissionsCallback_Callback(object sender, ComponentArt.Web.UI.CallBackEventArgs eventArgs)
        {
            permCtrl.LoadGrid(eventArgs.Parameter);
            permCtrl.RenderControl(eventArgs.Output);
        }
    }
}
