namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// What the pages hand their scripts about the business intelligence (report) service: its
    /// address when the installation has one. An installation on premises has none, so nothing is
    /// set and the scripts offer no reports.
    /// </summary>
    public class BusinessIntelligenceInfo
    {
        public string serviceUrl;
    }
}
