using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Export;
using Obnevio.WebAccess.Common.Security;

namespace Contracts.WebAccess
{
    /// <summary>
    /// Entry rights, user rights and access token reports.
    /// </summary>
    interface ISecurityReportService
    {
        string RunEntryRightsAuditReport(string repoName, GenerateReportListingType listingType, int[] ids, string searchHandle, string subview, TrusteeListItem[] trustees, string[] columnCodes);
        string RunUserRightsReport(string repoName, GenerateReportListingType listingType, int[] ids, TrusteeListItem[] trustees, string[] columnCodes);
        WAAccessToken GetTrusteeAccessToken(string repoName, TrusteeListItem trustee);
        string RunAccessTokenReport(string repoName, GenerateReportListingType listingType, TrusteeListItem[] trustees);
    }
}
