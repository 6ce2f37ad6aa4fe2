/*
 * Master page that every content page goes through, laying out the navigation, help, header and
 * error areas and exposing them as properties. On each load it hides the run-report link when the
 * remoting configuration lists no repositories. It then shows or hides links according to whether
 * AuditCommon's configuration mode is Enterprise. Finally it lists every repository at or above 90
 * percent used, and any error while reading those figures is swallowed. Content pages set Header,
 * HelpText, HelpTopicID, HelpLink and ErrorMessage to fill the matching controls.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Reflection;
using AuditRemoting;
using AuditCommon.Settings;
using WebAuditReport;
using System.Collections.Generic;

namespace WebAuditConfig
{
    public class Site1 : System.Web.UI.MasterPage
    {
        protected Literal ScriptPlaceHolder;
        protected HtmlForm form1;
        protected Literal RepositorySizeLiteral;
        protected Literal RepositorySizeHelpButton;
        protected Literal ErrorMsg;
        protected NavControl Nav1;
        protected HtmlAnchor aboutLink;
        protected Literal AboutTxt;
        protected HtmlAnchor waLink;
        protected HtmlAnchor runReport;
        protected Literal Literal1;
        protected Literal HeaderControl;
        protected HelpControl HelpControl;
        protected HyperLink HelpHyperLink;
        protected ContentPlaceHolder ContentPlaceHolder1;
        protected WebAuditReport.About AboutDlg;

        /// <summary>
        /// Read once, when the class is first used, from the file version of the assembly that
        /// holds lString.
        /// </summary>
        public static string Version = System.Diagnostics.FileVersionInfo.GetVersionInfo(typeof(lString).Assembly.Location).FileVersion;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs before the mode check; a failure to reach the remoting configuration here is
            // not inside the later try block.
            updateRepositoriesStatus();

            HelpHyperLink.Attributes.Add("alt", "Help");
            HelpHyperLink.Attributes.Add("target", "_blank");

            if (AuditCommon.Settings.Configuration.Mode == Mode.Enterprise)
            {
                Nav1.Visible = false;
                aboutLink.Visible = false;
                // In Enterprise mode the repo query value is URL-encoded and then carried on to
                // the repository-list link as db and to the report link as repo.
                string repo = HttpUtility.UrlEncode(Request.QueryString["repo"]);
                waLink.HRef = waLink.HRef + "?db=" + repo;
                runReport.HRef = runReport.HRef + "?repo=" + repo;
                this.HelpControl.Visible = false;
                HelpHyperLink.Visible = false;
                RepositorySizeHelpButton.Visible = false;
            }
            else
            {
                // Hide the repolist link for WorkGroup mode
                waLink.Visible = false;
            }

            try
            {
                Dictionary<string, double> repositoriesFull = Client.GetConfiguration().PercentUsedList();
                RepositorySizeLiteral.Text = string.Empty;
                RepositorySizeHelpButton.Text = string.Empty;

                foreach (KeyValuePair<string, double> kvp in repositoriesFull)
                {
                    // A repository at 93.456 percent passes the check and is shown as "93.46"; one
                    // at 89.99 is left out.
                    if (kvp.Value >= 90.0)
                    {
                        // this database is nearing capacity
                        RepositorySizeLiteral.Text += string.Format((string)GetGlobalResourceObject("Strings", "DATABASE_USED") + "<br/>", kvp.Key, kvp.Value.ToString("0.00"));
                    }
                }

                // Text here means that at least one repository reached the threshold, so the
                // shared warning and the help link are added only once after the list.
                if (RepositorySizeLiteral.Text != string.Empty)
                {
                    RepositorySizeLiteral.Text += (string)GetGlobalResourceObject("Strings", "DATABASE_FULL_WARNING");
                    RepositorySizeHelpButton.Text = string.Format("<a href='{0}#{1}' target='_blank'><img border=0 src='images/help.png' /></a><br/>", (string)GetGlobalResourceObject("Strings", "HELP_LINK_DIRECTORY"), (string)GetGlobalResourceObject("Strings", "HELP_LINK_DATABASE_USAGE"));
                }

            }
            catch (Exception)
            {
                // Swallow this exception which occurs in the workgroup environment
            }
        }

        public string ErrorMessage
        {
            get
            {
                return ErrorMsg.Text;
            }
            set
            {
                ErrorMsg.Text = value;
            }
        }

        public bool HelpButtonVisible
        {
            set
            {
                HelpHyperLink.Visible = value;
            }
        }

        public string Header
        {
            get
            {
                return HeaderControl.Text;
            }
            set
            {
                HeaderControl.Text = value;
            }
        }

        public string HelpText
        {
            get
            {
                return HelpControl.HelpText;
            }
            set
            {
                HelpControl.HelpText = value;
            }
        }

        public int HelpTopicID
        {
            get
            {
                return HelpControl.HelpTopicID;
            }
            set
            {
                HelpControl.HelpTopicID = value;
            }
        }

        public string HelpLink
        {
            set
            {
                HelpHyperLink.NavigateUrl = value;
            }
        }

        public bool NavigatorVisible
        {
            get
            {
                return Nav1.Visible;
            }
            set
            {
                Nav1.Visible = value;
            }
        }

        /// <summary>
        /// The getter always returns "Wizard!", and the setter discards whatever it is given.
        /// </summary>
        public string WizardText
        {
            get
            {
                return "Wizard!"; // always display the value
            }
            set
            {
            }
        }

        public bool WizardTextVisible
        {
            get
            {
                return true; // always display the value
            }
            set
            {
            }
        }

        /// <summary>
        /// The report link stays in the page but is hidden with display:none when GetRepositories
        /// returns an empty array.
        /// </summary>
        public void updateRepositoriesStatus()
        {
            IConfig cfg = Client.GetConfiguration();
            runReport.Style.Add(HtmlTextWriterStyle.Display,
                cfg.GetRepositories().Length > 0 ? "" : "none");
        }

        public Control RunReportControl()
        {
            return runReport;
        }
    }
}
