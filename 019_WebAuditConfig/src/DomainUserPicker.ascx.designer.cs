namespace WebAuditConfig
{
    public partial class DomainUserPicker
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl LblSearch;
        protected global::System.Web.UI.WebControls.TextBox TextBoxSearch;
        protected global::System.Web.UI.WebControls.Button BttnSearch;
        protected global::System.Web.UI.WebControls.CheckBox cbIncludeUsers;
        protected global::System.Web.UI.WebControls.CheckBox cbIncludeGroups;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl LblSearchDomain;
        protected global::System.Web.UI.WebControls.DropDownList DDSearchDomain;
        protected global::ComponentArt.Web.UI.CallBack userGridCallback;
        protected global::ComponentArt.Web.UI.Grid userGrid;
    }
}
