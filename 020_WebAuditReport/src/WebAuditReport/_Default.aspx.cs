/*
 * Start page for reports. It lists the repositories the current user may access, starts a new
 * report in the chosen one, and loads saved reports through a client callback. Page_Init sets
 * caching and shows the repository panel only on premise, and Page_Load refills the list on every
 * request. New Report resets the search parameters, checks the repository's migration state and
 * redirects. The callback also resets them, then loads a report file into param and returns the
 * report guid. Errors are sent to ErrorPage.aspx.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ComponentArt.Web.UI;
using AuditRemoting;
using AuditCommon;
using Resources;
using System.Diagnostics;
using System.Web.Script.Serialization;

namespace WebAuditReport
{
    public partial class _Default : AuditPage,ICallbackEventHandler
    {
        /// <summary>
        /// Read once from the file version of the assembly that defines Criterion.
        /// </summary>
        public static string Version = FileVersionInfo.GetVersionInfo(typeof(Criterion).Assembly.Location).FileVersion;

        /// <summary>
        /// PopulateList sets this to true once any repository is listed; it is only ever set to
        /// true.
        /// </summary>
        private bool m_RepositoriesAvail = false;
        public _Default()
        {
        }

        protected override void OnError(EventArgs e)
        {            
            // Server.Transfer moves the request to the error page on the server, with no client
            // redirect.
            Server.Transfer("ErrorPage.aspx");
        }

        protected override void Page_Init(object sender, EventArgs e)
        {
            base.Page_Init(sender, e);
            // HttpCacheability.Server allows caching at the server only, not by browsers or
            // proxies.
            Response.Cache.SetCacheability(HttpCacheability.Server);

            dataSourcePanel.Visible = AuditMode == AuditCommon.Settings.Mode.OnPremise;
        }

        protected void NewReport_Click(object sender, EventArgs e)
        {
            IConfig cfg = Client.GetConfiguration();
            // Resetting first means the new report starts from fresh criteria for the chosen
            // repository. A repository still migrating redirects to DBMigrating.aspx, and one
            // whose migration failed throws, which OnError turns into a transfer to the error
            // page.
            ResetSearchParams();
            this.param.SelAuditRepository = SourceList.SelectedValue;
            if (cfg.IsMigrating(SourceList.SelectedValue))
            {
                Response.Redirect("DBMigrating.aspx?repo=" + SourceList.SelectedValue);
                return;
            }
            else if(!cfg.IsMigratingSucceed(param.SelAuditRepository))
            {
                throw new Exception("There is an error when migrating repository: " + param.SelAuditRepository);
            }
            Response.Redirect("ReportMain.aspx?searchId=" + this.ReportGuid + "&repo=" + SourceList.SelectedValue);
        }

        protected void Page_Load(object sender, EventArgs e)
        {             
            // The stored repository is reselected only when the list has entries. Report editing
            // is allowed only when at least one repository is available.
            if (this.PopulateList())
            {
                if (param.SelAuditRepository.Length > 0)
                {
                    this.SourceList.SelectedValue = param.SelAuditRepository;
                }

                this.ReportList.CanEdit = true;
            }
            else
            {
                this.ReportList.CanEdit = false;

            }                        
        }  

        /// <summary>
        /// Loads into param for the current user. Returns false, with a localized message in
        /// ErrMessage, for a blank name, a report ReportManager says is missing, or any exception
        /// while loading.
        /// </summary>
        private bool LoadReport(string reportFile,bool shared)
        {
            if (reportFile.Length == 0)
            {
                this.ErrMessage.Text = "<p> * " + LocalizeStrings.MANAGE_REPORT_ASPX_CS_BLANK_REPORT_NAME + " </p>";
                return false;
            }
            try
            {
                if (!ReportManager.LoadReportFile(reportFile, this.param, AuditCommon.Authentication.Identity.GetUserName(this.Context)))
                {
                    this.ErrMessage.Text = String.Format("<p> * " + LocalizeStrings.MANAGE_REPORT_ASPX_CS_REPORT_NOT_EXIST + " </p>", reportFile);
                    return false;
                }
            }
            catch (Exception exc)
            {
                this.ErrMessage.Text = String.Format("<p> * " + LocalizeStrings.REPORT_LOAD_FAILED, reportFile, exc.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// With no accessible repository, hides the list, shows a no-permission message with the
        /// user name, disables New Report and returns false.
        /// </summary>
        protected bool PopulateList()
        {            
            String selection = this.SourceList.SelectedValue;
            this.SourceList.Items.Clear();
            String userName = AuditCommon.Authentication.Identity.GetUserName(this.Context);
            foreach (string repos in PermissionHelper.GetRepositoriesForCurrentUser(this.Context))
            {
                this.SourceList.Items.Add(new ListItem(repos));
                this.RepositoriesAvail = true;
            }
            if (this.SourceList.Items.Count == 0)
            {
                this.SourceList.Visible = false;
                this.NoPermissionTxt.Visible = true;
                this.NoPermissionTxt.Text = LocalizeStrings.NO_PERMISSION;
                this.Account.Text = LocalizeStrings.USER+": " + userName;
                this.NewReportButton.Enabled = false;
                return false;
            }
            else
            {
                // Restores the selection captured before Clear, since the items are rebuilt from
                // scratch on each call.
                this.SourceList.SelectedValue = selection;
                return true;
            }
            
        }
        protected Boolean RepositoriesAvail
        {
            get
            {
                return m_RepositoriesAvail;
            }
            set
            {
                m_RepositoriesAvail = value;
            }
        }

        /// <summary>
        /// Controls declared in the page markup, which ASP.NET binds to these protected fields by
        /// ID.
        /// </summary>
        protected HtmlGenericControl dataSourcePanel;
        protected Label AccessibleRepoLbl;
        protected DropDownList SourceList;
        protected Label NoPermissionTxt;
        protected Literal Account;
        protected Button NewReportButton;
        protected ReportListCtrl ReportList;
        protected Literal ErrMessage;
        protected HiddenField ReportName;
        protected HiddenField ReportShared;
        protected HiddenField ReportFile;
        protected HelpDlg HelpDlg;
        protected RenameDialog RenameDialog;
        protected DeleteDialog DeleteDialog;
        #region ICallbackEventHandler Members

        /// <summary>
        /// eventArgument is JSON with shared, reportPath and repoName keys. In trial mode the first
        /// accessible repository is used instead of repoName. On success the callback result is the
        /// report guid; otherwise it stays null.
        /// </summary>
        public void RaiseCallbackEvent(string eventArgument)
        {
            LoadResetSearchParams();
            var jss = new JavaScriptSerializer();

            var dict = jss.Deserialize<Dictionary<string, object>>(eventArgument);
            // A missing key, or a value of another type, throws here.
            var isShared = (bool)dict["shared"];
            var reportPath = (string)dict["reportPath"];

            if(AuditMode == AuditCommon.Settings.Mode.Trial)
            {
                // First() throws if the user has no accessible repository.
                param.SelAuditRepository = PermissionHelper.GetRepositoriesForCurrentUser(Context).First();
            }
            else
            {
                param.SelAuditRepository = (string)dict["repoName"];
            }

            if (LoadReport(reportPath, isShared))
            {
                this.ReportUI.TopPaneHidden = true;
                callbackResult = ReportGuid;
            }
        }
        /// <summary>
        /// Set only by RaiseCallbackEvent. ASP.NET calls GetCallbackResult afterwards to send the
        /// value back to the browser.
        /// </summary>
        private string callbackResult;
        public string GetCallbackResult()
        {
            return callbackResult;
        }

        #endregion

        
    }
}
