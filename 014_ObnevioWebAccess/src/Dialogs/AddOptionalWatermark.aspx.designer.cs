namespace Obnevio.WebAccess.Dialogs
{
    public partial class AddOptionalWatermark
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ErrorMessage;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl MainForm;
    }
}
