namespace Obnevio.WebAccess.WebStorage
{
    /// <summary>
    /// The DynamoDB tables of the persistent web storage (their names in the database carry the
    /// application's name: WebStorageUtil.GetRawTableName).
    /// </summary>
    public enum WebStorageTable
    {
        WebStorageSessions,
        ExpiredSessions,
        WebStorageObject,
        WebStorageDictionary,
        WebStorageSet,
    }
}
