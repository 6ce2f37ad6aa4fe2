namespace Contracts.WebAccess
{
    /// <summary>
    /// Listing limits of the session.
    /// </summary>
    interface IListingsServiceW
    {
        bool FTC_SetMaxFolder(int maxFolderSize);
    }
}
