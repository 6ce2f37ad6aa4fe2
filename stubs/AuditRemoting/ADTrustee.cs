// Stand-in for the audit service's member of a Windows group.
namespace AuditRemoting
{
    public class ADTrustee
    {
        public string DisplayName { get; set; }
    }
}
