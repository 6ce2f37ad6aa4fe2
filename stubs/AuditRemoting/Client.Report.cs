// Stand-in for the audit service's remoting client: the objects of the report site.
namespace AuditRemoting
{
    public static partial class Client
    {
        public static ChartControlObject GetChartControlObject() { return new ChartControlObject(); }
        public static TrusteePickerCtrlObject GetTrusteePickerCtrlObject() { return new TrusteePickerCtrlObject(); }
        public static LoadPriority GetLoadPriority() { return new LoadPriority(); }
        public static PrintableReportObject GetPrintableReportObject() { return new PrintableReportObject(); }
    }
}
