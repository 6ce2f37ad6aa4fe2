// Stand-in for the audit service's remoting client: hands out the service's objects, which here run in the calling process on the store folder (partial: more objects in other files).
namespace AuditRemoting
{
    public static partial class Client
    {
        private static readonly AuditService s_service = new AuditService();

        public static IConfig GetConfiguration() { return s_service; }
        public static IReportConfig GetReportConfiguration() { return s_service; }
        public static IImportStatus GetImportStatus() { return s_service; }
        public static IActiveDirectory GetActiveDirectory() { return new Directories(); }
        public static IObnevioDirectory GetObnevioDirectory() { return new Directories(); }
        public static IReporting GetReportingObject() { return new Reporting(); }
    }
}
