namespace Obnevio.WebAccess.WebStorage
{
    /// <summary>
    /// How session state is kept: in this process, or in DynamoDB (persistent, shared by several
    /// web servers).
    /// </summary>
    public enum WebStorageMode
    {
        InProc,
        DynamoDB
    }
}
