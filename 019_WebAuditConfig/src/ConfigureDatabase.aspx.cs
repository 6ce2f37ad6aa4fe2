/*
 * Code-behind for a page that edits the audit database connection: database type, server,
 * authentication, Oracle ODBC driver and per-repository settings. On every request
 * CreateChildControls builds two dynamic tables: mssqlConfigTable with one audit-database
 * drop-down per repository, and tblConfigTable with one user and password row per repository. It
 * fills the static fields from GetConnectionInfo only on the first load. On a valid post,
 * btnUpdate_Click calls UpdateDBConfig, which finds those dynamic controls again by the IDs they
 * were built with, so the ID schemes in building and reading must stay in step. Password boxes
 * registered through AddPasswordControl get a dummy value from GetPasswordJavascript, and a box
 * still holding that value sends null credentials on update.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using AuditRemoting;
using System.Collections.Generic;
using AuditCommon;


namespace WebAuditConfig
{
    public class ConfigureDatabase : ConfigPage
    {
        protected ScriptManager ScriptManager1;
        protected HtmlTableRow ErrorRow;
        protected Label ErrorMessage;
        protected DropDownList ddlDBType;
        protected DropDownList ddlOracleODBCDriver;
        protected TextBox txtServerName;
        protected DropDownList ddlAuthenticationType;
        protected TextBox txtUserName;
        protected TextBox txtPassword;
        protected Table tblConfigTable;
        protected Table mssqlConfigTable;
        protected Button btnUpdate;
        protected Literal ScriptPlaceHolder;

        protected override bool VisibleHosted
        {
            get
            {
                // true ~ visible when in ECM options tree
                return false;
            }
        }

        /// <summary>
        /// Saves only when the validators pass and ValidateInput finds a server name; otherwise
        /// nothing is saved and no message is set here.
        /// </summary>
        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            if (Page.IsValid && ValidateInput())
            {
                UpdateDBConfig();
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            ErrorRow.Visible = false;
           IConfig config = AuditRemoting.Client.GetConfiguration();

            Title = (string)GetGlobalResourceObject("Strings", "CONFIGUREDATABASE_HEADER");
            ConfigMaster.Header = (string)GetGlobalResourceObject("Strings", "CONFIGUREDATABASE_HEADER");
            ConfigMaster.HelpText = (string)GetGlobalResourceObject("Strings", "HELP_TEXT_DATABASE");
            ConfigMaster.HelpTopicID = 3;
            // The help link fills HELP_LINK_FORMAT with the directory and page resource strings.
            ConfigMaster.HelpLink = string.Format((string)GetGlobalResourceObject("Strings", "HELP_LINK_FORMAT"),
                (string)GetGlobalResourceObject("Strings", "HELP_LINK_DIRECTORY"),
                (string)GetGlobalResourceObject("Strings", "HELP_LINK_DATABASE"));
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // Writes the stored server and type into script variables; the server is
            // JavaScript-encoded because it goes inside single quotes, while the type is one of
            // GetDBString's fixed strings.
            ConnectionInfo info = Client.GetConfiguration().GetConnectionInfo();
            this.ScriptPlaceHolder.Text = "<script type='text/javascript'>"
            + string.Format("var selectedServer = '{0}';", HttpUtility.JavaScriptStringEncode(info.server))
            + string.Format("var selectedType = '{0}';", GetDBString(info.dbType))
            + "</script>";
        }


        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            ConfigMaster.ErrorMessage = "";

        }

        /// <summary>
        /// Rebuilds the dynamic tables on every request, so their controls exist when posted values
        /// and the update handler look them up.
        /// </summary>
        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            IConfig config = Client.GetConfiguration();
            ConnectionInfo ci = config.GetConnectionInfo();

            try
            {
                // Starts from every SQL database the reporting object lists and removes each one
                // already assigned to a repository, leaving the free ones as choices; Remove drops
                // only the first occurrence and ignores names not in the list.
                List<string> emptyList = Client.GetReportingObject().GetAllSQLDataBase();

                ConfigInfo[] list = config.GetRepositories();
                
                for (int i = 0; i < list.Length; i++) 
                {
                    emptyList.Remove(list[i].LfInfo.AuditDBName);
                }

                for (int i = 0; i < list.Length; i++)
                {
                    TableRow newRow = new TableRow();
                    TableCell nameCell = new TableCell();
                    TableCell auditCell = new TableCell();

                    DropDownList dropDown = new DropDownList();
                    dropDown.ID="mssqlList"+i;

                    nameCell.Text = list[i].LfInfo.RepositoryName;

                    // The first item is the repository's current audit database, or the default
                    // name from GetDefaultAuditDatabaseName when none is set, so that name is
                    // selected unless the user changes it.
                    if (list[i].LfInfo.AuditDBName == null || list[i].LfInfo.AuditDBName == String.Empty)
                    {
                        string nextAvail = Client.GetConfiguration().GetDefaultAuditDatabaseName(list[i].LfInfo.RepositoryName);
                        dropDown.Items.Add(new ListItem(nextAvail));
                        dropDown.Items[0].Value = nextAvail;
                    }
                    else
                    {
                        dropDown.Items.Add(new ListItem(list[i].LfInfo.AuditDBName));
                    }
                   
                    for (int j = 0; j < emptyList.Count; j++)
                    {
                        // ListItem equality compares both Text and Value, and a ListItem built
                        // from text alone uses the text as its Value, so this skips a database
                        // already shown as the first item.
                        if (!dropDown.Items.Contains(new ListItem(emptyList[j])))
                        {
                            dropDown.Items.Add(new ListItem(emptyList[j]));
                            dropDown.Items[dropDown.Items.Count - 1].Value = emptyList[j];
                        }

                    }
                    dropDown.Width = Unit.Pixel(300);
                    auditCell.Controls.Add(dropDown);

                    newRow.Cells.Add(nameCell);
                    newRow.Cells.Add(auditCell);
                    // UpdateAuditDBConfiguration finds this row by the same "name_server" ID, then
                    // expects the drop-down as the first control of the second cell.
                    newRow.ID = list[i].LfInfo.RepositoryName + "_" + list[i].LfInfo.ServerName;

                    mssqlConfigTable.Rows.Add(newRow);
                }
            }
            catch (System.Data.Odbc.OdbcException ex)
            {
                // An ODBC failure goes to the master page's error text and the Windows event log,
                // and sets connectionError so the audit-database drop-downs are not saved on this
                // request.
                ConfigMaster.ErrorMessage = GetGlobalResourceObject("Strings", "AUDIT_DATABASE_CONNECTION_FAILED") + "<br/>"
                    + GetGlobalResourceObject("Strings", "ADDITIONAL_INFO_EV");
                System.Diagnostics.EventLog.WriteEntry("Obnevio Audit Trail Configuration",
                    ex.Message, System.Diagnostics.EventLogEntryType.Error);
                connectionError = true;
            }
            catch (Exception ex)
            {
                // Any other failure is shown in the page's own error row and also logged and
                // flagged.
                ErrorMessage.Text = ex.Message;
                ErrorRow.Visible = true;
                System.Diagnostics.EventLog.WriteEntry("Obnevio Audit Trail Configuration",
                   ex.Message, System.Diagnostics.EventLogEntryType.Error);
                connectionError = true;
            }
            finally
            {
                // The finally block runs even if building the table failed; the static fields are
                // filled only on the first load, so posted values are not overwritten.
                if (!IsPostBack)
                {
                    this.ddlDBType.SelectedValue = GetDBString(ci.dbType);
                    this.txtServerName.Text = ci.server;
                    this.ddlAuthenticationType.SelectedValue = ci.authType;
                }

                // The driver list is filled only while it is empty, so entries are not added
                // twice.
                if (ddlOracleODBCDriver.Items.Count == 0)
                    PopulateOdbcDriverList();

                // A stored driver missing from the list leaves the selection as it is and adds
                // INCORRECT_ORACLE_DRIVER_ERROR, joined with <br/> to any message already present.
                if (ci.oracleODBCDriver != null && !ci.oracleODBCDriver.Equals(""))
                {
                    // Check to see if oracle driver name is in list
                    if (ddlOracleODBCDriver.Items.Contains(new ListItem(ci.oracleODBCDriver)))
                    {
                        // select correct oracle ODBC driver
                        ddlOracleODBCDriver.SelectedValue = ci.oracleODBCDriver;
                    }
                    else
                    {
                        // Add error message
                        if (ErrorMessage.Text == null || ErrorMessage.Text == String.Empty)
                            ErrorMessage.Text = (string)GetGlobalResourceObject("Strings", "INCORRECT_ORACLE_DRIVER_ERROR");
                        else
                            ErrorMessage.Text += "<br/>" + (string)GetGlobalResourceObject("Strings", "INCORRECT_ORACLE_DRIVER_ERROR");

                        ErrorRow.Visible = true;
                    }
                }

                ConfigInfo[] repos = config.GetRepositories();
                // i numbers the rows in GetRepositories order; UpdateDBConfig reads lblRepo_i,
                // txtUser_i and txtPassword_i in the same order, so the list order must match
                // between building and update.
                int i = 0;
                foreach (ConfigInfo info in repos)
                {
                    ObnevioInfo obnevioInfo = info.LfInfo;

                    String username = "";
                    String repoName = obnevioInfo.RepositoryName;
                    
                    for (int j = 0; j < ci.credentials.Count; j++)
                    {
                        // Credentials are matched to the repository case-insensitively; on a
                        // postback the user box is built empty rather than with the stored name.
                        if (ci.credentials[j].repoName.ToLower() == repoName.ToLower())
                        {
                            username = "";

                            // Instead of displaying it, once we've done a postback,
                            //  we'll display just an empty box.
                            if (IsPostBack)
                                break;

                            username = ci.credentials[j].user;
                            break;
                        }
                    }

					tblConfigTable.Rows.AddAt(tblConfigTable.Rows.Count, MakeRow(repoName, 
						username, i, (ci.dbType == DBMSType.ORACLE)));

                    i++;
                }


                // With dbAuth the login boxes are enabled and the password is registered for the
                // dummy value; on the first load the user name comes from credentials[0], so at
                // least one credentials entry must exist.
                if (ddlAuthenticationType.SelectedValue.Equals("dbAuth"))
                {
                    txtUserName.Enabled = true;
                    txtPassword.Enabled = true;
                    
                    AddPasswordControl(txtPassword);

                    if (!IsPostBack)
                    {
                        txtUserName.Text = ci.credentials[0].user;
                    }
                }
            }
        }

        private void PopulateOdbcDriverList()
        {
            bool driverFound = false;
            // Adds one item per installed driver from OracleDrivers, with the name as both text
            // and value; if there are none, a single NO_ORACLE_DRIVERS item with an empty value is
            // added.
            foreach (string driver in new OracleDrivers())
            {
                ListItem tmpListItem = new ListItem(driver, driver);
                ddlOracleODBCDriver.Items.Add(tmpListItem);
                driverFound = true;
            }

            if (!driverFound)
            {
                ListItem defaultItem = new ListItem((string)GetGlobalResourceObject("Strings", "NO_ORACLE_DRIVERS"), "");
                ddlOracleODBCDriver.Items.Add(defaultItem);
            }
        }
                
        /// <summary>
        /// Builds a row of name label, user box and password box, with IDs suffixed by index so
        /// UpdateDBConfig can find them; the password box gets the dummy value only for Oracle rows
        /// that already have a user name.
        /// </summary>
        private TableRow MakeRow(string repoName, string username, int index, bool isOracle)
        {
            TableRow row = new TableRow();
            
            TableCell nameCell = new TableCell();
            Label repoLabel = new Label();
            repoLabel.ID = "lblRepo_" + index.ToString();
            repoLabel.Text = repoName;
            nameCell.Controls.Add(repoLabel);
            row.Cells.Add(nameCell);

            TableCell userCell = new TableCell();
            TextBox userText = new TextBox();
            userText.ID = "txtUser_" + index.ToString();
            userText.Text = username;
            userCell.Controls.Add(userText);
            row.Cells.Add(userCell);

            TableCell pwdCell = new TableCell();
            TextBox pwdText = new TextBox();
            pwdText.TextMode = TextBoxMode.Password;
            pwdText.ID = "txtPassword_" + index.ToString();
            pwdCell.Controls.Add(pwdText);
            row.Cells.Add(pwdCell);

            // when configuring custom userNames, this password is required
            if (isOracle && !String.IsNullOrEmpty(username))
            {
                AddPasswordControl(pwdText);
            }

            return row;
        }


        private string GetDBString(DBMSType dbType)
        {
            // These strings match the values of ddlDBType and the checks in UpdateDBConfig; SQLE
            // and any other type both map to "SQL-E".
            switch (dbType)
            {
                case DBMSType.ORACLE:
                    return "ORACLE";
                case DBMSType.SQLS:
                    return "SQL-S";
                case DBMSType.SQLE:
                default:
                    return "SQL-E";
        }
        }

        private void UpdateAuditDBConfiguration()
        {
            // Skipped after a connection error in CreateChildControls; otherwise each repository
            // gets its drop-down's selected value as its audit database name, with every other
            // setting passed back unchanged.
            if (!connectionError)
            {
                ConfigInfo[] repos = AuditRemoting.Client.GetConfiguration().GetRepositories();
                foreach (ConfigInfo info in repos)
                {
                    ObnevioInfo obnevioInfo = info.LfInfo;
                    TableRow row = (TableRow)mssqlConfigTable.FindControl(obnevioInfo.RepositoryName + "_" + obnevioInfo.ServerName); 
                    TableCell cell = (TableCell)row.Controls[1];

                    DropDownList dropDown = (DropDownList)cell.Controls[0];

                    Client.GetConfiguration().ChangeRepository(obnevioInfo.RepositoryName, obnevioInfo.ServerName,
                       obnevioInfo.UserName, obnevioInfo.Password, obnevioInfo.Guid, dropDown.SelectedValue, obnevioInfo.UseSSL, obnevioInfo.IsAuditLogSource);
                }
            }
        }

        private void UpdateDBConfig()
        {
            try
            {

                IConfig config = Client.GetConfiguration();

                String dbType = ddlDBType.SelectedValue;
                String server = txtServerName.Text;

                // SQL-E always uses winAuth, whatever the authentication drop-down shows; "SQLALL"
                // is passed where the Oracle branch passes each repository's name.
                if (dbType.Equals("SQL-E"))
                {
                    // A password box still holding the dummy value sends null user and password
                    // instead of the typed values.
                    if (txtPassword.Text == DummyPassword)
                    {
                        config.ChangeConnectionInfo(dbType, server, "winAuth", "SQLALL", null, null, "");
                    }
                    else
                    {
                        config.ChangeConnectionInfo(dbType, server, "winAuth", "SQLALL", txtUserName.Text,                                                                                     txtPassword.Text, "");
                    }
                    UpdateAuditDBConfiguration();
                }
                else if (dbType.Equals("SQL-S"))
                {
                    string authType = (ddlAuthenticationType.SelectedValue);

                    if (txtPassword.Text == DummyPassword)
                    {
                        config.ChangeConnectionInfo(dbType, server, authType, "SQLALL", null, null, "");
                    }
                    else
                    {
                        config.ChangeConnectionInfo(dbType, server, authType, "SQLALL", txtUserName.Text,                                                                                       txtPassword.Text, "");
                    }
                    UpdateAuditDBConfiguration();
                }
                else if (dbType.Equals("ORACLE"))
                {
                    // Oracle sends one ChangeConnectionInfo per repository with dbAuth and that
                    // row's login, finding the row's controls under ContentPlaceHolder1 by index;
                    // this branch does not save the audit-database drop-downs.
                    ConfigInfo[] repos = config.GetRepositories();
                    int i = 0;
                    ContentPlaceHolder cph = (ContentPlaceHolder)Master.FindControl("ContentPlaceHolder1");
                    foreach (ConfigInfo info in repos)
                    {
                        Label repoNameLabel = (Label)cph.FindControl("lblRepo_" + i);
                        TextBox username = (TextBox)cph.FindControl("txtUser_" + i);
                        TextBox password = (TextBox)cph.FindControl("txtPassword_" + i);

                        if (password.Text == DummyPassword)
                        {
                            config.ChangeConnectionInfo(dbType, server, "dbAuth", repoNameLabel.Text, null, null,
                                ddlOracleODBCDriver.SelectedValue);
                        }
                        else
                        {
                            config.ChangeConnectionInfo(dbType, server, "dbAuth", 
                                repoNameLabel.Text, username.Text, password.Text, ddlOracleODBCDriver.SelectedValue);
                        }
                        
                        i++;
                    }
                }

                // On success any earlier error row is hidden; on an exception its message is shown
                // instead.
                ErrorRow.Visible = false;
            }
            catch (Exception ex)
            {
                ErrorMessage.Text = ex.Message;
                ErrorRow.Visible = true;
            }
            
        }

        private bool ValidateInput()
        {
            // The only check is that the server name is not empty.
            if (txtServerName.Text.Equals(""))
            {
                return false;
            }

            return true;
        }

        #region Datasource selector

        // keep track of the controls that will need a dummy password
        // (for ones that are enabled but have no actual password)
        private void AddPasswordControl(System.Web.UI.Control c)
        {
            m_passwordControls.Add(c);
        }

        protected string GetPasswordJavascript()
        {
            // Emits one script assignment per registered control, addressing it by ClientID and
            // setting its value to DummyPassword.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (System.Web.UI.Control c in m_passwordControls)
            {
                // replace their contents with a dummy password
                sb.AppendFormat("document.getElementById('{0}').value = '{1}';\r\n",
                    c.ClientID, DummyPassword);
            }

            return sb.ToString();
        }
        #endregion

        /// <summary>
        /// Set by CreateChildControls when listing or building fails, and read by
        /// UpdateAuditDBConfiguration later in the same request.
        /// </summary>
        private bool connectionError = false;
        /// <summary>
        /// The shared dummy value lets UpdateDBConfig tell an untouched password box from one the
        /// user typed into.
        /// </summary>
        private string DummyPassword = SharedConstant.DUMMY_PASSWORD;

        // Track some PlaceHolders
        private System.Collections.Generic.List<System.Web.UI.Control> m_passwordControls = new System.Collections.Generic.List<System.Web.UI.Control>();
    }
}
