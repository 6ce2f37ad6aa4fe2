namespace Obnevio.WebAccess.Common.Management
{
    /// <summary>
    /// Options that change how management lists trustees.
    /// </summary>
    [System.Serializable]
    public class ManagementPerformanceOptions
    {
        // Whether Management should list User/Group with performance constraints imposed
        public bool LimitedUserListing;
    }
}
