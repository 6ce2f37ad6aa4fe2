namespace Obnevio.WebAccess.WebStorage
{
    /// <summary>
    /// Where a web storage value is kept.
    /// </summary>
    public enum WebStorageTech
    {
        Default = 0,
        Memory,
        ApplicationMemory,
        Local,
        State,
        FileSystem,
        Redis,
        Dynamo,
        Normal,
        Database,
        CollabDocServer,
        Metabase
    }
}
