using System.Collections.Generic;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Export;

namespace Obnevio.WebAccess.Common.Security
{
    /// <summary>
    /// What a security report (entry rights audit, user effective rights, access token) covers and
    /// how it is written, as SecurityReportService fills it in.
    /// </summary>
    public class SecurityReportOptions
    {
        public GenerateReportListingType m_listingType;
        /// <summary>The entries the report is about.</summary>
        public int[] m_ids;
        /// <summary>The trustees the report is about; the report jobs replace groups by their users.</summary>
        public List<GroupedTrusteeListItem> m_trustees;
        /// <summary>True to report the subfolders of the entries too.</summary>
        public bool m_includeSubfolders;
        public string m_listingRowFormatter;
        /// <summary>Formats a row of an HTML list report; takes the place of m_listingRowFormatter when set.</summary>
        public ReportListRowFormatter m_listingRowFormatFunc;
        public string m_tableCellFormatter;
        /// <summary>The entry rights shown as columns.</summary>
        public List<EntryRights> m_includedRights;
        /// <summary>The integration (discussions) rights shown as columns.</summary>
        public List<IntegrationAccessRight> m_integrationRights;
        /// <summary>The separator of a CSV report.</summary>
        public string m_sepChar = ",";
    }

    /// <summary>What ExportServiceManager hands to the entry rights audit report's worker thread.</summary>
    public class EntryRightsAuditReportArgs : ExportEntryArgs
    {
        public SecurityReportOptions ReportOptions;
    }

    /// <summary>What ExportServiceManager hands to the user effective rights report's worker thread.</summary>
    public class UserEffectiveRightsReportArgs : ExportEntryArgs
    {
        public SecurityReportOptions ReportOptions;
        public TrusteeListItem[] Trustees;
    }

    /// <summary>What ExportServiceManager hands to the access token report's worker thread; no trustees: the signed-in user.</summary>
    public class AccessTokenReportArgs : ExportEntryArgs
    {
        public SecurityReportOptions ReportOptions;
        public TrusteeListItem[] Trustees;
    }
}
