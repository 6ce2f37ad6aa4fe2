// Stand-in for the audit service's trustee (user or group) allowed or denied the audit reports of a repository.
namespace AuditRemoting
{
    public class TrusteeInfo : AuditCommon.Search.ITrustee
    {
        public string DisplayName { get; set; }
        public string TrusteeSid { get; set; }
        public bool IsUser { get; set; }
    }
}
