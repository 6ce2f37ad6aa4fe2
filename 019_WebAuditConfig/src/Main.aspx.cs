/*
 * Welcome page that summarises the current audit configuration. Page_Load builds the help text
 * from optional message keys in the query string and from whether any repositories or data sources
 * exist, then BuildBulletedList renders the overview. Each repository gets a heading line followed
 * by nested lists for server sign-in, audit database connection, date ranges and permissions, each
 * produced by its own helper. Helpers with nothing to show return null or an empty list, and
 * nothing is added for them. BuildFoldersList then lists the data source folders, and each section
 * title is hidden when its section is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using AuditRemoting;

namespace WebAuditConfig
{
    public class Main : ConfigPage
    {
        protected System.Web.UI.WebControls.Literal RepositoryOverviewTitle;
        protected System.Web.UI.WebControls.Panel overviewList;
        protected System.Web.UI.WebControls.Literal FoldersOverviewTitle;
        protected System.Web.UI.WebControls.Panel foldersList;

        protected override bool VisibleHosted
        {
            get
            {
                // This page is not hosted.
                return false;
            }
        }

        public void Page_Load(Object sender, EventArgs e)
        {
            this.Title = (string)GetGlobalResourceObject("Strings", "TITLE_MODE_SELECTION");
            ConfigMaster.Header = (string)GetGlobalResourceObject("Strings", "WELCOME_MESSAGE");
            IConfig config = Client.GetConfiguration();
            // The query string may carry several resource keys separated by semicolons;
            // message=A;B appends the texts of A and B, each followed by a space, before the
            // welcome text. A key with no resource adds only the space.
            if (Request.QueryString["message"] != null)
            {
                string message = Request.QueryString["message"];
                string[] messages = message.Split(';');
                foreach(string m in messages)
                {
                    string warning = (string)GetGlobalResourceObject("Strings", m) + " ";
                    ConfigMaster.HelpText += warning;
                }
            }
            // The setup counts as configured when at least one repository or one data source
            // exists.
            ConfigMaster.HelpText +=(string)GetGlobalResourceObject("Strings",
                config.GetRepositories().Length > 0 || config.GetDataSources().Length > 0 ? "HELP_TEXT_WELCOME_CONFIGURED" : "HELP_TEXT_WELCOME_NOT_CONFIGURED");
            ConfigMaster.HelpText += "<br/>" + (string)GetGlobalResourceObject("Strings", "HELP_TEXT_SETUP_ADDITIONAL");
            // HELP_LINK_FORMAT receives the HELP_LINK_DIRECTORY text as its first argument and the
            // HELP_LINK_WELCOME text as its second.
            ConfigMaster.HelpLink = string.Format((string)GetGlobalResourceObject("Strings", "HELP_LINK_FORMAT"),
                (string)GetGlobalResourceObject("Strings", "HELP_LINK_DIRECTORY"), (string)GetGlobalResourceObject("Strings", "HELP_LINK_WELCOME"));
            BuildBulletedList();
        }

        private void BuildBulletedList()
        {
            IConfig config = Client.GetConfiguration();

            ConfigInfo[] configInfos = config.GetRepositories();
            // Without repositories the title is hidden and no list is added, but the folder
            // section below is still built.
            if (configInfos.Length > 0)
            {
                HtmlGenericControl ul = new HtmlGenericControl("ul");
                foreach (ConfigInfo container in configInfos)
                {
                    ObnevioInfo obnevioInfo = container.LfInfo;
                    // The connection details are fetched again for each repository and passed to
                    // both list builders.
                    ConnectionInfo connInfo = config.GetConnectionInfo();

                    HtmlGenericControl li = new HtmlGenericControl("li");
                    Literal literal = new Literal();
                    // The heading shows the repository name, then the server name in parentheses
                    // if it is set, then the VIA_SSL text when UseSSL is true. Repository R on
                    // server S over SSL reads R (S) followed by that text.
                    literal.Text = "<img src='images/Repository.gif' /> " +
                                string.Format("{0} {1}", obnevioInfo.RepositoryName,
                                (obnevioInfo.ServerName == null || obnevioInfo.ServerName == String.Empty ?
                                "" :
                                string.Format("(" + lString.lrmOrRlm + "{0})" + lString.lrmOrRlm, obnevioInfo.ServerName)))
                                + (obnevioInfo.UseSSL ? " " + (string)GetGlobalResourceObject("Strings", "VIA_SSL") : "")
                        + "<br/>";
                    li.Controls.Add(literal);
                    li.Style.Add("list-style-type", "none");
                    ul.Controls.Add(li);

                    // The child lists are added as siblings after the heading item in the same
                    // outer list, so each repository forms one consecutive group.
                    ul.Controls.Add(BuildRepositoryOverviewList(obnevioInfo, connInfo));
                    foreach (HtmlGenericControl subList in BuildAuditDBList(obnevioInfo, connInfo))
                    {
                        ul.Controls.Add(subList);
                    }

                    HtmlGenericControl date_range_List = BuildDateRangesList(container);
                    if (date_range_List != null)
                    {
                        ul.Controls.Add(date_range_List);
                    }

                    // The configuration object must also implement IReportConfig; otherwise this
                    // cast throws InvalidCastException.
                    HtmlGenericControl permissionsList = BuildPermissionsList((IReportConfig)config, obnevioInfo);
                    if (permissionsList != null)
                    {
                        ul.Controls.Add(permissionsList);
                    }

                    // A line break separates one repository's group from the next.
                    literal = new Literal();
                    literal.Text = "<br/>";
                    ul.Controls.Add(literal);
                }

                this.overviewList.Controls.Add(ul);
                RepositoryOverviewTitle.Text = "<p><b>" + (string)GetGlobalResourceObject("Strings", "REPOSITORY_OVERVIEW") + "</b></p>";
            }
            else
            {
                RepositoryOverviewTitle.Visible = false;
            }

            BuildFoldersList(config);
        }

        private void BuildFoldersList(IConfig config)
        {
            DataSource[] dataSources = config.GetDataSources();
            
            // A null array and an empty array are treated alike: the folder title is hidden.
            if (dataSources != null && dataSources.Length > 0)
            {
                HtmlGenericControl ul = new HtmlGenericControl("ul");

                foreach (DataSource dataSource in dataSources)
                {
                    HtmlGenericControl li = new HtmlGenericControl("li");
                    string sourceName = dataSource.Path;
                    Literal literal = new Literal();
                    // Each data source becomes one item showing its Path after a folder icon.
                    literal.Text = "<img src='images/Folder.gif' /> " + sourceName + "<br/>";
                    li.Controls.Add(literal);
                    li.Style.Add("list-style-type", "none");
                    ul.Controls.Add(li);
                }

                this.foldersList.Controls.Add(ul);
                FoldersOverviewTitle.Text = "<p><b>" + (string)GetGlobalResourceObject("Strings", "FOLDERS_OVERVIEW") + "</b></p>";
            }
            else
            {
                FoldersOverviewTitle.Visible = false;
            }
        }

        private HtmlGenericControl BuildRepositoryOverviewList(ObnevioInfo obnevioInfo, ConnectionInfo connInfo)
        {
            HtmlGenericControl repositoryUl = new HtmlGenericControl("ul");

            HtmlGenericControl repositoryLi = new HtmlGenericControl("li");
            // Without a server name the item reports no server connection. Otherwise an empty user
            // name means Windows authentication, and a set user name is shown after the LOG_IN_AS
            // text.
            if (obnevioInfo.ServerName == null ||
                obnevioInfo.ServerName == String.Empty)
            {
                repositoryLi.InnerText = (string)GetGlobalResourceObject("Strings", "NO_SERVER_CONNECTION");
            }
            else
            {
                repositoryLi.InnerText = (obnevioInfo.UserName == null || obnevioInfo.UserName == String.Empty
                    ? (string)GetGlobalResourceObject("Strings", "USE_WINDOWS_AUTHENTICATION") : (string)GetGlobalResourceObject("Strings", "LOG_IN_AS") + ": " + obnevioInfo.UserName);
            }

            repositoryUl.Controls.Add(repositoryLi);

            return repositoryUl;
        }

        /// <summary>
        /// Returns at most one nested list, chosen by database type. ORACLE shows the server, the
        /// user of the first credential whose repository name matches, and the driver. SQLS shows
        /// the server, the authentication type, the user only for database authentication, and the
        /// audit database. SQLE shows only the audit database, and any other type gives an empty
        /// list, so the caller adds nothing.
        /// </summary>
        private List<HtmlGenericControl> BuildAuditDBList(ObnevioInfo obnevioInfo, ConnectionInfo connInfo)
        {
            List<HtmlGenericControl> DBsList = new List<HtmlGenericControl>();
            HtmlGenericControl dbUl, subLi;
            switch (connInfo.dbType)
            {
                case DBMSType.ORACLE:
                    dbUl = new HtmlGenericControl("ul");
                    subLi = new HtmlGenericControl("li");
                    subLi.InnerText = (string)GetGlobalResourceObject("Strings", "SERVER_NAME") + ": " + connInfo.server;
                    dbUl.Controls.Add(subLi);
                    foreach (sCredential credential in connInfo.credentials)
                    {
                        // The names are compared case-sensitively; when no credential matches, the
                        // user line is left out.
                        if (credential.repoName == obnevioInfo.RepositoryName)
                        {
                            subLi = new HtmlGenericControl("li");
                            subLi.InnerText = (string)GetGlobalResourceObject("Strings", "USERNAME") + ": " + credential.user;
                            dbUl.Controls.Add(subLi);
                            break;
                        }
                    }
                    subLi = new HtmlGenericControl("li");
                    subLi.InnerText = (string)GetGlobalResourceObject("Strings", "ORACLE_DRIVER") + ": " + connInfo.oracleODBCDriver;
                    dbUl.Controls.Add(subLi);
                    DBsList.Add(dbUl);
                    break;
                case DBMSType.SQLS:
                    dbUl = new HtmlGenericControl("ul");
                    subLi = new HtmlGenericControl("li");
                    subLi.InnerText = (string)GetGlobalResourceObject("Strings", "SERVER_NAME") + ": " + connInfo.server;
                    dbUl.Controls.Add(subLi);

                    subLi = new HtmlGenericControl("li");
                    // Only the exact value dbAuth is shown as database authentication; any other
                    // value is shown as Windows.
                    subLi.InnerText = (string)GetGlobalResourceObject("Strings", "AUTHENTICATION") + ": " + (connInfo.authType.Equals("dbAuth") ? (string)GetGlobalResourceObject("Strings", "DATABASE") : (string)GetGlobalResourceObject("Strings", "WINDOWS"));
                    dbUl.Controls.Add(subLi);

                    if (connInfo.authType.Equals("dbAuth"))
                    {
                        subLi = new HtmlGenericControl("li");
                        subLi.InnerText = (string)GetGlobalResourceObject("Strings", "USERNAME") + ": " + connInfo.user;
                        dbUl.Controls.Add(subLi);
                    }

                    subLi = new HtmlGenericControl("li");
                    subLi.InnerText = (string)GetGlobalResourceObject("Strings", "AUDIT_DATABASE") + ": " + obnevioInfo.AuditDBName;
                    dbUl.Controls.Add(subLi);
                    DBsList.Add(dbUl);
                    break;
                case DBMSType.SQLE:
                    dbUl = new HtmlGenericControl("ul");
                    subLi = new HtmlGenericControl("li");
                    subLi.InnerText = (string)GetGlobalResourceObject("Strings", "AUDIT_DATABASE") + ": " + obnevioInfo.AuditDBName;
                    dbUl.Controls.Add(subLi);
                    DBsList.Add(dbUl);
                    break;
            }

            return DBsList;
        }

        private HtmlGenericControl BuildDateRangesList(ConfigInfo configInfo)
        {
            // Returns null when there are no date ranges. Start and End must both have values,
            // since .Value is read on every range.
            DateRange[] dateRanges = configInfo.GetDateRanges();
            HtmlGenericControl dateRangesUl = null;
            if (dateRanges.Length > 0)
            {
                dateRangesUl = new HtmlGenericControl("ul");
                HtmlGenericControl dateRangeLi = new HtmlGenericControl("li");
                //
                // Note to translators: Include colon at end of string.
                //
                dateRangeLi.InnerText = (string)GetGlobalResourceObject("Strings", "DATE_RANGES") + ": ";

                // The first range is written without a separator and the loop from index 1
                // prefixes ", ", so all ranges read as one comma-separated line.
                if (dateRanges[0].IsAbsoluteType)
                {
                    dateRangeLi.InnerText += string.Format("{0} {1} {2}",
                        dateRanges[0].Start.Value.ToShortDateString(), (string)GetGlobalResourceObject("Strings", "TO"), dateRanges[0].End.Value.ToShortDateString());
                }
                else
                {
                    // A relative range is shown by its length in whole days: an End 7 days and 5
                    // hours after Start gives 7, because TimeSpan.Days drops the remainder.
                    TimeSpan difference = new TimeSpan();
                    difference = dateRanges[0].End.Value.Subtract(dateRanges[0].Start.Value);
                    dateRangeLi.InnerText += string.Format("{0} {1} {2}",
                        (string)GetGlobalResourceObject("Strings", "LAST"), difference.Days, (string)GetGlobalResourceObject("Strings", "DAYS"));
                }

                for (int i = 1; i < dateRanges.Length; i++)
                {
                    if (dateRanges[i].IsAbsoluteType)
                    {
                        dateRangeLi.InnerText += string.Format(", {0} {1} {2}",
                        dateRanges[i].Start.Value.ToShortDateString(), (string)GetGlobalResourceObject("Strings", "TO"), dateRanges[i].End.Value.ToShortDateString());
                    }
                    else
                    {
                        TimeSpan difference = new TimeSpan();
                        difference = dateRanges[i].End.Value.Subtract(dateRanges[i].Start.Value);
                        dateRangeLi.InnerText += string.Format(", {0} {1} {2}",
                        (string)GetGlobalResourceObject("Strings", "LAST"), difference.Days, (string)GetGlobalResourceObject("Strings", "DAYS"));
                    }
                }
                dateRangesUl.Controls.Add(dateRangeLi);
            }
            return dateRangesUl;
        }

        private HtmlGenericControl BuildPermissionsList(IReportConfig irConfig, ObnevioInfo obnevioInfo)
        {
            // Trustees are looked up by repository name, and null is returned when both lists are
            // empty.
            List<TrusteeInfo> allowedTrustees = irConfig.GetAllowedTrustees(obnevioInfo.RepositoryName);
            List<TrusteeInfo> deniedTrustees = irConfig.GetDeniedTrustees(obnevioInfo.RepositoryName);
            HtmlGenericControl permissionsUl = null;
            // The allowed and denied display names each form a nested list under the PERMISSIONS
            // item, joined with ", " in the order they were returned; a side with no trustees is
            // left out.
            if (allowedTrustees.Count > 0 || deniedTrustees.Count > 0)
            {
                permissionsUl = new HtmlGenericControl("ul");
                HtmlGenericControl pLi = new HtmlGenericControl("li");

                pLi.InnerText = (string)GetGlobalResourceObject("Strings", "PERMISSIONS");
                permissionsUl.Controls.Add(pLi);

                if (allowedTrustees.Count > 0)
                {
                    HtmlGenericControl allowedUl = new HtmlGenericControl("ul");
                    HtmlGenericControl allowedLi = new HtmlGenericControl("li");
                    //
                    // Note to translators: include trailing colon and space.
                    //
                    allowedLi.InnerText = GetGlobalResourceObject("Strings", "ALLOWED") + ": " + String.Join(", ", allowedTrustees.Select((user) => { return user.DisplayName; }).ToArray());

                    allowedUl.Controls.Add(allowedLi);
                    permissionsUl.Controls.Add(allowedUl);
                }

                if (deniedTrustees.Count > 0)
                {
                    HtmlGenericControl deniedUl = new HtmlGenericControl("ul");
                    HtmlGenericControl deniedLi = new HtmlGenericControl("li");
                    //
                    // Note to translators: include trailing colon and space.
                    //
                    deniedLi.InnerText = GetGlobalResourceObject("Strings", "DENIED") + ": " + String.Join(", ", deniedTrustees.Select((user) => { return user.DisplayName; }).ToArray());

                    deniedUl.Controls.Add(deniedLi);
                    permissionsUl.Controls.Add(deniedUl);
                }


            }
            return permissionsUl;
        }
    }
}
