namespace Obnevio.WebAccess.Dialogs
{
    public partial class About
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl accountID;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl userName;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl hostName;
    }
}
