// Stand-in for the audit service's report permissions interface: who may see a repository's audit reports.
using System.Collections.Generic;

namespace AuditRemoting
{
    public interface IReportConfig
    {
        List<ConfigInfo> GetAllRepositories();
        List<TrusteeInfo> GetAllowedTrustees(string repository);
        List<TrusteeInfo> GetDeniedTrustees(string repository);
        bool AddTrustee(string repository, TrusteeInfo trustee);
        bool RemoveTrustee(string repository, TrusteeInfo trustee);
        bool AllowTrustee(string repository, TrusteeInfo trustee);
        bool DenyTrustee(string repository, TrusteeInfo trustee);
    }
}
