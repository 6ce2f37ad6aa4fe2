namespace Obnevio.WebAccess.WebStorage
{
    /// <summary>
    /// The levels of the web storage's messages (StorageEvents).
    /// </summary>
    public enum LogLevel
    {
        Debug,
        Informational,
        Important,
        Critical
    }
}
