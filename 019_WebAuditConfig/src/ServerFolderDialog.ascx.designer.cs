namespace WebAuditConfig
{
  public partial class ServerFolderDialog
  {
    protected global::System.Web.UI.ScriptManagerProxy ScriptManagerProxy1;
    protected global::ComponentArt.Web.UI.Dialog Dialog1;
    protected global::System.Web.UI.WebControls.Literal Literal1;
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::WebAuditConfig.ServerFolderTree MyServerFolderTree;
    protected global::System.Web.UI.HtmlControls.HtmlButton SelectButton;
    protected global::System.Web.UI.HtmlControls.HtmlButton CancelButton;
  }
}
