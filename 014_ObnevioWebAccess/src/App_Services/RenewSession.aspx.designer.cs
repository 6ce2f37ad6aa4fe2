namespace Obnevio.WebAccess.App_Services
{
    public partial class RenewSession
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
    }
}
