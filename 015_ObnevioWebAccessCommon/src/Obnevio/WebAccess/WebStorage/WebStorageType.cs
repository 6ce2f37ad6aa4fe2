namespace Obnevio.WebAccess.WebStorage
{
    /// <summary>
    /// Whose a web storage value is: one session's, the application's, or shared by all.
    /// </summary>
    public enum WebStorageType
    {
        Global = 0,
        Session = 1,
        Application,
        Shared,
        NonRepositorySpecific,
        StorageCenter,
        PerUser,
        Persistent,
        VirtualDirectory,
        AbsoluteExpiration,
    }
}
