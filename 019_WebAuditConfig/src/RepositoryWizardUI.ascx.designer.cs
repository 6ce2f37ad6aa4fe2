namespace WebAuditConfig
{
  public partial class RepositoryWizardUI
  {
    protected global::System.Web.UI.ScriptManagerProxy ScriptManagerProxy1;
    protected global::System.Web.UI.WebControls.Literal ScriptPlaceHolder;
    protected global::ComponentArt.Web.UI.CallBack Callback1;
    protected global::WebAuditConfig.ServerFolderDialog FolderTreeDialog;
    protected global::WebAuditConfig.AddAuditDataDialog AddAuditDataDlg1;
    protected global::WebAuditConfig.DomainUserPickerDlg pickerDialog;
    protected global::ComponentArt.Web.UI.MultiPage MultiPage1;
    protected global::ComponentArt.Web.UI.PageView PageView0;
    protected global::ComponentArt.Web.UI.PageView PageView1;
    protected global::System.Web.UI.WebControls.Literal Literal8;
    protected global::System.Web.UI.WebControls.Literal Literal2;
    protected global::System.Web.UI.WebControls.Literal Literal4;
    protected global::System.Web.UI.WebControls.Literal Literal1;
    protected global::ComponentArt.Web.UI.PageView PageView2;
    protected global::System.Web.UI.WebControls.Literal WinAuthUserName;
    protected global::System.Web.UI.WebControls.Literal Literal5;
    protected global::System.Web.UI.WebControls.Literal Literal6;
    protected global::ComponentArt.Web.UI.PageView PageView3;
    protected global::System.Web.UI.WebControls.Literal Literal7;
    protected global::ComponentArt.Web.UI.Grid Grid1;
    protected global::System.Web.UI.WebControls.Button BttnAddFolder;
    protected global::ComponentArt.Web.UI.PageView PageView4;
    protected global::System.Web.UI.WebControls.Panel databaseConfigPanel;
    protected global::System.Web.UI.WebControls.DropDownList ddlDBType;
    protected global::System.Web.UI.WebControls.DropDownList ddlOracleODBCDriver;
    protected global::System.Web.UI.WebControls.TextBox txtServerName;
    protected global::System.Web.UI.WebControls.DropDownList ddlAuthenticationType;
    protected global::System.Web.UI.WebControls.TextBox txtUserName;
    protected global::System.Web.UI.WebControls.TextBox txtPassword;
    protected global::System.Web.UI.WebControls.Table OrcaleFirstInfo;
    protected global::System.Web.UI.WebControls.TableCell oracleUserNameColumnFirst;
    protected global::System.Web.UI.WebControls.TableCell oraclePasswordColumnFirst;
    protected global::ComponentArt.Web.UI.PageView PageView5;
    protected global::System.Web.UI.WebControls.TableCell mssqlAuditDBHeader;
    protected global::System.Web.UI.WebControls.TableCell oracleUserNameHeader;
    protected global::System.Web.UI.WebControls.TableCell oraclePasswordHeader;
    protected global::System.Web.UI.WebControls.TableCell mssqlAuditDB;
    protected global::System.Web.UI.WebControls.TextBox newDBTextBox;
    protected global::System.Web.UI.WebControls.DropDownList auditDBList;
    protected global::System.Web.UI.WebControls.TableCell oracleUserNameColumn;
    protected global::System.Web.UI.WebControls.TableCell oraclePasswordColumn;
    protected global::ComponentArt.Web.UI.PageView PageView6;
    protected global::ComponentArt.Web.UI.Grid Grid2;
    protected global::System.Web.UI.WebControls.Button BttnAddDateRange;
    protected global::ComponentArt.Web.UI.PageView PageView7;
    protected global::ComponentArt.Web.UI.Grid Grid3;
    protected global::System.Web.UI.WebControls.Button BttnAddPermission;
    protected global::ComponentArt.Web.UI.PageView PageView8;
    protected global::System.Web.UI.WebControls.Literal VerifyConfiguration;
    protected global::System.Web.UI.WebControls.CheckBox chkPostBack;
  }
}
