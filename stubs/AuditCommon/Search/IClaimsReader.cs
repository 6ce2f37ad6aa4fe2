// Stand-in for the audit service's reader of a signed-in user's identity: is the user, or a group of the user, this trustee?
namespace AuditCommon.Search
{
    public interface IClaimsReader
    {
        bool IsInRole(ITrustee trustee);
    }
}
