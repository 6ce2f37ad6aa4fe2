// Stand-in for the audit service's trustee as the claims readers match it (AuditRemoting.TrusteeInfo is one).
namespace AuditCommon.Search
{
    public interface ITrustee
    {
        string TrusteeSid { get; }
        bool IsUser { get; }
    }
}
