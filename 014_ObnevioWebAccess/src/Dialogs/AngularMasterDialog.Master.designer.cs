namespace Obnevio.WebAccess.Dialogs
{
    public partial class AngularMasterDialog
    {
        protected global::System.Web.UI.WebControls.ContentPlaceHolder StylePlaceHolder;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl headerDiv;
        protected global::Obnevio.WebAccess.Common.UtilControls.Localizer TitleString;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder BodyHeaderPlaceHolder;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl bodyDiv;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder BodyPlaceHolder;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl footerDiv;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder FooterPlaceHolder;
        protected global::System.Web.UI.HtmlControls.HtmlButton helpButton;
    }
}
