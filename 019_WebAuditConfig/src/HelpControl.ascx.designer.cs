namespace WebAuditConfig
{
    public partial class HelpControl
    {
        protected global::System.Web.UI.WebControls.Literal ScriptPlaceHolder;
    }
}
