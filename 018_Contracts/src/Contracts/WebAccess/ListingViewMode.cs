namespace Contracts.WebAccess
{
    /// <summary>
    /// How a folder listing is shown; stored per folder by name.
    /// </summary>
    public enum ListingViewMode
    {
        List,
        Grid
    }
}
