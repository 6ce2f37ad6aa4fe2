namespace WebAuditConfig
{
    public partial class ErrorPage
    {
        protected global::System.Web.UI.WebControls.Literal ErrorMsg;
    }
}
