/*
 * Drives the server side of the repository wizard control. On each load it reads the remote
 * configuration and shows the first-time database panel only when no repositories exist. When
 * repositories do exist, it fills the database fields and shows either the SQL Server columns or
 * the Oracle columns. It then adds client templates for Grid1's folder rows and binds data to
 * Grid2, which gets a default last-30-days range, and Grid3, which gets the current user as an
 * allowed trustee. Browser callbacks reach Update, which sends the first parameter as a command
 * name to ProcessCommand for one of three verifications and returns any error message in a hidden
 * field.
 */
using System;
using System.Data;
using System.Security.Principal;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Script.Serialization;
using AuditCommon.Authentication;
using AuditRemoting;
using ComponentArt.Web.UI;
using AuditCommon;
using System.Reflection;

namespace WebAuditConfig
{
  public partial class RepositoryWizardUI : System.Web.UI.UserControl
  {
    /// <summary>
    /// Set only when at least one repository exists; true for every DBMS type except ORACLE.
    /// </summary>
    private bool isSQL;
    /// <summary>
    /// True when the remote configuration reports zero repositories, which marks this as the first
    /// repository being set up.
    /// </summary>
    private bool isFirst;
    /// <summary>
    /// Base URL of the trustee icon page; GetIconScript appends the trustee type and user flag to
    /// it as a query string.
    /// </summary>
    private string m_iconPath = "TrusteeIcon.aspx";

    protected void Page_Load(object sender, EventArgs e)
    {
      // get the current configuration. If it has no repositories, then we should not show the lower panel
      IConfig remoteConfig = Client.GetConfiguration();
      isFirst                      = (remoteConfig.GetRepositories().Length == 0);
      // An empty display value restores the panel's default display, so the database setup panel
      // shows only for the first repository.
      databaseConfigPanel.Style.Add("display", isFirst ? "" : "none");
      // Names a client-side function that the permission grid calls before a checkbox in a row
      // changes.
      Grid3.ClientEvents.ItemBeforeCheckChange = new ClientEvent("onItemBeforeCheckChange");
      // The user name is JSON-serialized so it becomes a valid quoted JavaScript literal, with its
      // quotes and backslashes escaped; for example, DOMAIN\name is emitted as "DOMAIN\\name".
      string currentUsername       = new JavaScriptSerializer().Serialize(Identity.GetUserName(Context));
      ScriptPlaceHolder.Text       = String.Format("<script language='javascript' type='text/javascript'>var userLoggedInAs = {0};</script>", currentUsername);
      // In one configured mode a fixed label is shown; otherwise the account name reported by the
      // remote service is shown.
      string winAuthLoggedInName   = AuditCommon.Settings.Configuration.Mode == AuditCommon.Settings.Mode.LFOEMAddOn ? "Obnevio System User" : Client.GetConfiguration().ServiceLoggedInName();
      WinAuthUserName.Text         = String.Format("<i>{0}<br/>{1}: <b>{2}</b></i>",
                                                   (string)GetGlobalResourceObject("Strings", "WINDOWS_AUTHENTICATION_CHECKED"),
                                                   (string)GetGlobalResourceObject("Strings", "CURRENTLY_LOGGED_IN_AS"),
                                                   winAuthLoggedInName);
      // The driver list is filled before the Oracle branch so that the stored driver can be
      // matched against the list items when it is selected below.
      PopulateOdbcDriverList();
      if (!isFirst)
      {
        ConnectionInfo conInfo = remoteConfig.GetConnectionInfo();
        DBMSType currDBMSType = remoteConfig.DbmsType;
        // SQLS and SQLE both count as SQL Server here; only ORACLE switches to the Oracle layout.
        isSQL = (currDBMSType != DBMSType.ORACLE);

        // SQL Server needs the audit database cells, and Oracle needs the user name and password
        // cells; each set is hidden while the other is shown.
        if (isSQL)
        {
          mssqlAuditDBHeader.Style.Add("display", "");
          mssqlAuditDB.Style.Add("display", "");
          oraclePasswordHeader.Style.Add("display", "none");
          oraclePasswordColumn.Style.Add("display", "none");
          oracleUserNameHeader.Style.Add("display", "none");
          oracleUserNameColumn.Style.Add("display", "none");
        }
        else
        {
          mssqlAuditDBHeader.Style.Add("display", "none");
          mssqlAuditDB.Style.Add("display", "none");
          oraclePasswordHeader.Style.Add("display", "");
          oraclePasswordColumn.Style.Add("display", "");
          oracleUserNameHeader.Style.Add("display", "");
          oracleUserNameColumn.Style.Add("display", "");
          ddlOracleODBCDriver.SelectedValue = remoteConfig.GetConnectionInfo().oracleODBCDriver;
        }

        // set the fields
        txtServerName.Text                  = conInfo.server;
        ddlAuthenticationType.SelectedValue = conInfo.authType;
        ddlDBType.SelectedValue             = conInfo.dbType.ToString();
        // This overrides the SelectedValue set just above by position, so the item order in
        // ddlDBType must stay SQLS, SQLE, ORACLE (indexes 0, 1 and 2).
        switch (currDBMSType)
        {
        case DBMSType.ORACLE   : ddlDBType.SelectedIndex = 2; break;
        case DBMSType.SQLS     : ddlDBType.SelectedIndex = 0; break;
        case DBMSType.SQLE     : ddlDBType.SelectedIndex = 1; break;
        default                : break;
        }
      }

      // Event handlers are not kept between requests, so Update is attached on every load to
      // receive callback requests.
      Callback1.Callback += new CallBack.CallbackEventHandler(Update);
      BuildClientTemplates();
      // Grid2 starts with one date-range row, built by AddDefaultDateRange.
      Grid2.DataSource   = AddDefaultDateRange();
      Grid2.DataBind();
      lString.alignGrid(Grid2);
      // Templates are added before the columns because the Trustee and Remove columns refer to the
      // IconTemplate and RemoveTemplate IDs.
      SetupPermissionClientTemplates();
      SetupPermissionGridColumns();
      // Grid3 starts with a single row that grants the current user access.
      Grid3.DataSource   = AddCurrentUser();
      Grid3.DataBind();
      lString.alignGrid(Grid3);
    }

    /// <summary>
    /// populate the datatable with the current user
    /// </summary>
    /// <returns>the dataset used for the grid</returns>
    private DataSet AddCurrentUser()
    {
      // The column names in table "Level1" must match the DataField values in
      // SetupPermissionGridColumns and the members read by the client templates and GetIconScript.
      DataSet ds         = new DataSet();
      DataTable dt       = new DataTable("Level1");
      DataColumn dcolumn = new DataColumn();

      // Type.GetType with the full type name gives the same type as typeof(string).
      dcolumn.DataType   = System.Type.GetType("System.String");
      dcolumn.ColumnName = "Trustee";
      dt.Columns.Add(dcolumn);

      dcolumn = new DataColumn();
      dcolumn.DataType = System.Type.GetType("System.String");
      dcolumn.ColumnName = "TrusteeSid";
      dt.Columns.Add(dcolumn);

      dcolumn = new DataColumn();
      dcolumn.DataType = System.Type.GetType("System.String");
      dcolumn.ColumnName = "DisplayName";
      dt.Columns.Add(dcolumn);

      dcolumn = new DataColumn();
      dcolumn.DataType = System.Type.GetType("System.Boolean");
      dcolumn.ColumnName = "IsDisabled";
      dt.Columns.Add(dcolumn);
      
      dcolumn = new DataColumn();
      dcolumn.DataType = System.Type.GetType("System.Boolean");
      dcolumn.ColumnName = "IsUser";
      dt.Columns.Add(dcolumn);

      dcolumn = new DataColumn();
      dcolumn.DataType = System.Type.GetType("System.Boolean");
      dcolumn.ColumnName = "Allow";
      dt.Columns.Add(dcolumn);
            
      dcolumn = new DataColumn();
      dcolumn.DataType = System.Type.GetType("System.Boolean");
      dcolumn.ColumnName = "Deny";
      dt.Columns.Add(dcolumn);

      dcolumn = new DataColumn();
      dcolumn.DataType = System.Type.GetType("System.Boolean");
      dcolumn.ColumnName = "Remove";
      dt.Columns.Add(dcolumn);

      dcolumn = new DataColumn();
      dcolumn.DataType = System.Type.GetType("System.String");
      dcolumn.ColumnName = "TrusteeType";
      dt.Columns.Add(dcolumn);

      string displayName;
      SecurityIdentifier sid;
      // Gets the user name with any domain prefix removed, plus the user's security identifier.
      GetCurrentUserInfo(out displayName, out sid);

      //fill the datatable
      DataRow row          = dt.NewRow();
      row["DisplayName"] = displayName;
      row["IsDisabled"]    = false;
      row["IsUser"]        = true;
      // The current user is added as allowed and not denied, so the new repository starts with the
      // signed-in user able to access it.
      row["Allow"]         = true;
      row["Deny"]          = false;
      row["Remove"]        = false;
      row["TrusteeType"]   = "TRUSTEE_DOMAIN";
      // Stored in string form, such as S-1-5-..., so the value can travel to the client in a
      // hidden column; sid must be non-null here because ToString is called on it.
      row["TrusteeSid"]    = sid.ToString();
      dt.Rows.Add(row);

      ds.Tables.Add(dt);

      return ds;
    }

    /// <summary>
    /// display the current logged in user.
    /// </summary>
    /// <param name="displayName">Will display correct information depending on how ASP.NET security is configured.</param>
    /// <param name="sid">The sid for the current user.</param>
    private void GetCurrentUserInfo(out string displayName, out SecurityIdentifier sid)
    {
      // Both values come from the same HttpContext, so the display name and the SID describe the
      // same user.
      displayName = Identity.GetUserName(HttpContext.Current);
      sid         = Identity.GetUserSid(HttpContext.Current);

      if (displayName != null)
      {
        int slashIndex;
        // Only the text after the first backslash is kept; for example, DOMAIN\name becomes name.
        // A name without a backslash, or a null name, stays as it is.
        if ((slashIndex = displayName.IndexOf('\\')) >= 0)
        {
          displayName = displayName.Substring(slashIndex + 1);
        }
      }
    }

    /// <summary>
    /// Add one default date range to the datatable
    /// </summary>
    /// <returns>The dataset used for the grid</returns>
    private DataSet AddDefaultDateRange()
    {
      DataSet ds         = new DataSet();
      DataTable dt       = new DataTable("Level1");
      DataColumn dcolumn = new DataColumn();

      // RangeType is kept as an integer so that the client display template can compare it
      // numerically with the integer value of ABSOLUTE.
      dcolumn.DataType   = System.Type.GetType("System.Int32");
      dcolumn.ColumnName = "RangeType";
      dt.Columns.Add(dcolumn);

      dcolumn            = new DataColumn();
      // DateStart and DateEnd get no DataType, so they default to string; they hold a day count
      // for by-age ranges and dates for absolute ranges.
      dcolumn.ColumnName = "DateStart";
      dt.Columns.Add(dcolumn);

      dcolumn            = new DataColumn();
      dcolumn.ColumnName = "DateEnd";
      dt.Columns.Add(dcolumn);

      //set the defualt date range to be the last 30 days to NOW
      DataRow row      = dt.NewRow();
      row["RangeType"] = Convert.ToInt32(RangeType.BYAGE);
      // With RangeType BYAGE, DateStart is read as a day count, so 30 is stored as "30", and the
      // display template renders it as "LAST 30 DAYS" using the localized words.
      row["DateStart"] = 30;
      row["DateEnd"]   = "NOW";
      dt.Rows.Add(row);

      ds.Tables.Add(dt);

      return ds;
    }

    private void BuildClientTemplates()
    {
      ClientTemplate level1EditTemplate      = new ClientTemplate();
      level1EditTemplate.ID                  = "Level1EditTemplate";
      // The ## markers wrap an expression that the grid evaluates in the browser for each row;
      // here it supplies the row's client id to deleteRow.
      level1EditTemplate.Text                = "<a href=\"#\" onclick=\"deleteRow('## DataItem.ClientId ##');return false;\"> " +
        (string)GetGlobalResourceObject("Strings", "Remove") + "</a>";
      Grid1.ClientTemplates.Add(level1EditTemplate);

      ClientTemplate level1DisplayTemplate   = new ClientTemplate();
      level1DisplayTemplate.ID               = "Level1DisplayTemplate";
      // Builds a JavaScript String.format call: a folder icon, then the path, then the upper-cased
      // server name in parentheses, inside a span whose dir attribute comes from lString.htmlDir.
      string highLevelTemplate               = "String.format(\"{0} {2} (<span dir={3}>{1}</span>)\",'<img src=\"images/Folder.gif\" />'," +
                                                              "DataItem.GetMember('ServerName').get_value().toUpperCase()," +
                                                              "DataItem.GetMember('Path').get_value(),\"" + lString.htmlDir + "\")";
      // The whole format call is wrapped in one ## expression so the grid prints its result as the
      // cell content.
      string template                        = String.Format("## ({0}) ##", highLevelTemplate);
      level1DisplayTemplate.Text             = template;
      Grid1.ClientTemplates.Add(level1DisplayTemplate);


      //Here are the date range datagrid templates

      ClientTemplate dateRangeEditTemplate      = new ClientTemplate();
      // This reuses the ID given to Grid1's template; the ID still works because each grid keeps
      // its own ClientTemplates collection.
      dateRangeEditTemplate.ID                  = "Level1EditTemplate";
      dateRangeEditTemplate.Text                = "<a href=\"#\" onclick=\"deleteDateRangeRow('## DataItem.ClientId ##');return false;\"> " +
        (string)GetGlobalResourceObject("Strings", "Remove") + "</a>";
      Grid2.ClientTemplates.Add(dateRangeEditTemplate);


      ClientTemplate dateRangedDisplayTemplate  = new ClientTemplate();
      dateRangedDisplayTemplate.ID              = "Level1DisplayTemplate";
      string templateByAge                      = "DataItem.GetMember('RangeType').get_value() == {0}";
      // Gives a client-side test that is true when the row's RangeType equals the integer value of
      // ABSOLUTE.
      string levelString                        = String.Format(templateByAge, Convert.ToInt32(RangeType.ABSOLUTE).ToString());
      // Absolute ranges show both dates in the browser's short date format, joined by a literal
      // "to".
      string absoluteTime                       = "String.format(\"{0} to {1}\", DataItem.GetMember('DateStart').get_value().localeFormat('d')," +
                                                                  "DataItem.GetMember('DateEnd').get_value().localeFormat('d'))";
      string relativeTime                       = "String.format(\"" + (string)GetGlobalResourceObject("Strings", "LAST") +
                                                                  " {0} " + (string)GetGlobalResourceObject("Strings", "DAYS") +
                                                                  "\", DataItem.GetMember('DateStart').get_value())";
      // A client-side ternary: absolute rows show their dates, and every other range type shows
      // the relative "last N days" text made from DateStart.
      string displayrange                       = String.Format(" ## {0} ? {1} : {2} ##", levelString, absoluteTime, relativeTime);
      dateRangedDisplayTemplate.Text            = displayrange;

      Grid2.ClientTemplates.Add(dateRangedDisplayTemplate);
    }

    /// <summary>
    /// Build the client side templates to display icons
    /// </summary>
    private void SetupPermissionClientTemplates()
    {
      ClientTemplate iconTemplate = new ClientTemplate();
      iconTemplate.ID             = "IconTemplate";
      // The img src is produced by the GetIconScript expression, followed by the Trustee value as
      // text. For the default row it requests
      // TrusteeIcon.aspx?trusteeType=TRUSTEE_DOMAIN&IsUser=true.
      iconTemplate.Text           = String.Format("<img src=\" ## {0} ## \"> ## DataItem.getMember(\"Trustee\").get_value() ##", GetIconScript());
      Grid3.ClientTemplates.Add(iconTemplate);

      iconTemplate                = new ClientTemplate();
      iconTemplate.ID             = "RemoveTemplate";
      // Removal happens in the browser through deletePermissionRow, which receives the row's
      // client id.
      iconTemplate.Text           = "<a href=\"#\" onclick=\"deletePermissionRow('## DataItem.ClientId ##');return false;\"> " +
        (string)GetGlobalResourceObject("Strings", "Remove") + "</a>";
      Grid3.ClientTemplates.Add(iconTemplate);
    }

    /// <summary>
    /// Build and add the datagrid columns for the permission datagrid 
    /// </summary>
    private void SetupPermissionGridColumns()
    {
      // Level 0 must already exist on Grid3. Clearing it replaces any columns declared in markup
      // with the list below.
      GridLevel level1       = Grid3.Levels[0];
      level1.Columns.Clear();

      GridColumn col         = new GridColumn();
      col.DataField          = "Trustee";
      col.HeadingText        = lString.localize("TRUSTEE");
      col.Visible            = true;
      col.DataCellClientTemplateId = "IconTemplate";
      level1.Columns.Add(col);

      col                    = new GridColumn();
      col.DataField          = "DisplayName";
      col.HeadingText        = lString.localize("DISPLAY_NAME"); ;
      col.Visible            = true;
      level1.Columns.Add(col);

      // The hidden columns still carry IsDisabled, IsUser, TrusteeSid and TrusteeType to the
      // client; the icon script reads TrusteeType and IsUser from them.
      col                    = new GridColumn();
      col.DataField          = "IsDisabled";
      col.HeadingText        = "";
      col.Visible            = false;
      level1.Columns.Add(col);

      col                    = new GridColumn();
      col.DataField          = "IsUser";
      col.HeadingText        = "";
      col.Visible            = false;
      level1.Columns.Add(col);

      col                    = new GridColumn();
      col.DataField          = "TrusteeSid";
      col.HeadingText        = "";
      col.Visible            = false;
      level1.Columns.Add(col);

      col                    = new GridColumn();
      col.DataField          = "Allow";
      col.HeadingText        = lString.localize("ALLOW");
      col.Visible            = true;
      // Allow and Deny are shown as checkboxes bound to the boolean columns of the same names.
      col.ColumnType         = GridColumnType.CheckBox;
      level1.Columns.Add(col);

      col                    = new GridColumn();
      col.DataField          = "Deny";
      col.HeadingText        = lString.localize("DENY");
      col.Visible            = true;
      col.ColumnType         = GridColumnType.CheckBox;
      level1.Columns.Add(col);

      col                    = new GridColumn();
      col.DataField          = "TrusteeType";
      col.HeadingText        = "";
      col.Visible            = false;
      level1.Columns.Add(col);

      col                    = new GridColumn();
      col.DataField          = "Remove";
      col.HeadingText        = lString.localize("REMOVE");
      col.Visible            = true;
      col.DataCellClientTemplateId = "RemoveTemplate";
      level1.Columns.Add(col);
    }
    /// <summary>
    /// Build the string that will display the proper icon for the current trustee type
    /// </summary>
    /// <returns>A java script string that gets the correct icon.</returns>
    private string GetIconScript()
    {
      // Returns JavaScript source, not a URL. The grid joins the pieces per row, adding the row's
      // TrusteeType and IsUser values to m_iconPath as query parameters.
      return string.Format("'{0}?' + 'trusteeType=' + (DataItem.getMember('TrusteeType').get_value()) + '&IsUser=' + (DataItem.getMember('IsUser').get_value())", m_iconPath);
    }

    /// <summary>
    /// fills the dropdown list with installed oracle ODBC drivers
    /// </summary>
    private void PopulateOdbcDriverList()
    {
      // The flag records whether the enumeration produced at least one driver, because the
      // enumeration is not counted up front.
      bool driverListFilled = false;
      foreach (string driverName in new OracleDrivers())
      {
        ListItem l = new ListItem(driverName, driverName);
        ddlOracleODBCDriver.Items.Add(l);
        driverListFilled = true;
      }

      //there were no ODBC drivers installed
      if (!driverListFilled)
      {
        // When no driver is found, one placeholder item with an empty value is added, so the list
        // is never empty.
        ListItem l = new ListItem((string)GetGlobalResourceObject("Strings", "NO_ORACLE_DRIVERS"), "");
        ddlOracleODBCDriver.Items.Add(l);
      }
    }

    #region Server side call back code

    ///////////////////////////////////////////////////////////////////
    // event handler for call backs
    private void Update(object sender, CallBackEventArgs args)
    {
      // A callback with no parameters is ignored, and nothing is written to the output.
      if (args.Parameters.Length > 0)
      {
        string request = args.Parameters[0];
        try
        {
          // The first parameter is the command name; the parameters after it are read by position
          // in ProcessCommand.
          ProcessCommand(args, request);
        }
        catch (Exception e)
        {
          // Any failure, including a missing parameter or a bad boolean string, is sent back as a
          // hidden field named audSrcHiddenField that holds the exception message, and then it is
          // logged; a success writes nothing.
          HiddenField h = new HiddenField();
          h.ID = "audSrcHiddenField";
          h.Value = e.Message;
          h.RenderControl(args.Output);
          ErrorPage.Log(e);
        }
      }
    }

    /// <summary>
    /// Each command reads a fixed set of parameters by position, starting at index 1, so the client
    /// must send them in exactly this order.
    /// </summary>
    private void ProcessCommand(CallBackEventArgs args, string type)
    {
      switch (type)
      {
      case "verifyRepositoryAuthentication":
      {
        string server      = args.Parameters[1];
        string repoName    = args.Parameters[2];
        string username    = args.Parameters[3];
        string password    = args.Parameters[4];
        string winAuth     = args.Parameters[5];
        // Convert.ToBoolean accepts "true" or "false" in any letter case; any other string throws
        // FormatException, which Update reports.
        bool winauthval    = Convert.ToBoolean(args.Parameters[6]);
        bool isFirstRepo   = Convert.ToBoolean(args.Parameters[7]);

        // When winAuth is "true", blank credentials are sent in place of the user name and
        // password the client supplied.
        if (Convert.ToBoolean(winAuth))
        {
          Client.GetConfiguration().isRepositoryInfoValid(server, repoName, "", "", winauthval);
        }
        else
        {
          Client.GetConfiguration().isRepositoryInfoValid(server, repoName, username, password, winauthval);
        }

        break;
      }
      case "verifyDBAuth":
      {
        string serverName        = args.Parameters[1];
        string user              = args.Parameters[2];
        string pass              = args.Parameters[3];
        string dbname            = args.Parameters[4];
        string authType          = args.Parameters[5];
        string winauth           = args.Parameters[6];
        string orclOdbcDriver    = args.Parameters[7];
        bool alreadyConfigured   = Convert.ToBoolean(args.Parameters[8]);
        string repoName          = args.Parameters[9];

        // The cast throws InvalidCastException if the configuration object does not implement
        // IRemotableConfig.
        IRemotableConfig config = (IRemotableConfig) Client.GetConfiguration(); // we want to use IRemotableConfig
        
        // The permission check comes first. A refusal throws the localized AUDIT_DB_ALREADY_EXISTS
        // message, formatted with repoName, and the connection is never verified.
        if (!(config.IsAuditDatabaseAllowed(dbname, repoName, user, serverName, pass, authType, winauth, alreadyConfigured)))
          throw new Exception(string.Format((string)GetGlobalResourceObject("Strings", "AUDIT_DB_ALREADY_EXISTS"), repoName));
        config.VerifyConnectionInfo(serverName, user, pass, dbname, authType, winauth, orclOdbcDriver, alreadyConfigured); 
        
        break;
      }
      case "verifyDBServerConnection":
      {
        string serverName = args.Parameters[1];
        string user       = args.Parameters[2];
        string pass       = args.Parameters[3];
        // The client sends dbType at index 4 and authType at index 6; the call below passes them
        // in the order authType, then dbType.
        string dbType     = args.Parameters[4];
        string odbcDriver = args.Parameters[5];
        string authType   = args.Parameters[6];

        Client.GetConfiguration().VerifyDatabaseServerConnectionInfo(serverName, user, pass, authType, dbType, odbcDriver);
        break;
      }
      // An unknown command does nothing, so Update writes no output for it.
      default:
        break;
      }
    }
    #endregion

    /// <summary>
    /// Returns the string as a quoted JavaScript literal with its special characters escaped; being
    /// protected static, it can be called from the control's markup, which compiles to a subclass
    /// of this class.
    /// </summary>
    protected static String Serialize(String s)
    {
      return new JavaScriptSerializer().Serialize(s);
    }
  }
}
