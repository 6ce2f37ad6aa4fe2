namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// IExternalLinks interface
    /// </summary>
    public interface IExternalLinks
    {
        /// <summary>
        /// Indicates whether Mobile External Link is Enabled.
        /// </summary>
        bool MobileEnabled { get; set; }

        /// <summary>
        /// Gets and Sets the Mobile Server URL.
        /// </summary>
        string MobileServer { set; get; }

        /// <summary>
        /// Indicates whether Audit Trail Link is Enabled.
        /// </summary>
        bool AuditEnabled { get; set; }

        ///<summary>
        /// Gets and Sets the Audit Trail Server.
        ///</summary>
        string AuditTrailServer { set; get; }

        /// <summary>
        /// Indicates whether Analytics Reporting is Enabled.
        /// </summary>
        bool AnalyticsReportingEnabled { get; set; }

        /// <summary>
        /// Gets and Sets the Analytics Server.
        /// </summary>
        string AnalyticsServer { set; get; }

        /// <summary>
        /// Gets and Sets the ACS Server.
        /// </summary>
        string ACSServer { set; get; }
    }
}
