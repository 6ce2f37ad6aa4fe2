namespace Contracts.WebAccess
{
    /// <summary>
    /// Information for the support site.
    /// </summary>
    interface ISupportSiteService
    {
        SupportInfo GetSupportInformation();
    }
}
