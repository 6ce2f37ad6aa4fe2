using Obnevio.WebAccess.Common.Security;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    public partial class ExportServiceManager
    {
        /// <summary>Starts the report of the rights the options' trustees have on each of its entries.</summary>
        public Token StartEntryRightsAuditReport(WARepository repo, string aspSessionId, SecurityReportOptions options)
        {
            var entry = new EntryRightsAuditReport(repo, Token.NewToken());
            var args = new EntryRightsAuditReportArgs { WARepository = repo, ReportOptions = options };
            return StartReport(entry, aspSessionId, () => entry.StartExportFunc(args));
        }

        /// <summary>Starts the report of the rights each trustee has on the options' folder (and its subfolders).</summary>
        public Token StartUserEffectiveRightsReport(WARepository repo, string aspSessionId, TrusteeListItem[] trustees, SecurityReportOptions options)
        {
            var entry = new UserEffectiveRightsReport(repo, Token.NewToken());
            var args = new UserEffectiveRightsReportArgs { WARepository = repo, ReportOptions = options, Trustees = trustees };
            return StartReport(entry, aspSessionId, () => entry.StartExportFunc(args));
        }

        /// <summary>Starts the report of the access token of each trustee (none: of the signed-in user).</summary>
        public Token StartAccessTokenReport(WARepository repo, string aspSessionId, TrusteeListItem[] trustees, SecurityReportOptions options)
        {
            var entry = new AccessTokenReport(repo, Token.NewToken());
            var args = new AccessTokenReportArgs { WARepository = repo, ReportOptions = options, Trustees = trustees };
            return StartReport(entry, aspSessionId, () => entry.StartExportFunc(args));
        }

        private Token StartReport(ExportEntry entry, string aspSessionId, System.Action run)
        {
            entry.Status.State = ExportState.NOT_STARTED;
            Save(entry);
            new ThreadPoolWrapper(unused => run(), entry.GetType().Name, entry.Token, aspSessionId).Start();
            return entry.Token;
        }
    }
}
