namespace WebAuditConfig
{
    public partial class DomainUserPickerDlg
    {
        protected global::ComponentArt.Web.UI.Dialog Dialog1;
        protected global::System.Web.UI.WebControls.Literal Literal1;
        protected global::WebAuditConfig.DomainUserPicker userPicker;
        protected global::System.Web.UI.HtmlControls.HtmlButton SelectButton2;
        protected global::System.Web.UI.HtmlControls.HtmlButton CancelButton2;
    }
}
