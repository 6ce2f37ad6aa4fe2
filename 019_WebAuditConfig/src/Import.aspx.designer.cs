namespace WebAuditConfig
{
    public partial class Import
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::WebAuditConfig.AuditDataDisplayGrid DataDisplayGrid;
        protected global::WebAuditConfig.AddAuditDataDialog AddAuditDataDlg1;
    }
}
