namespace Contracts.WebAccess
{
    /// <summary>
    /// Office Online (WOPI) URLs and access tokens.
    /// </summary>
    interface IOfficeWebAppsService
    {
        string GetWopiClientUrl(string repository, int docId, int version, string extension, string wopiAction, bool readOnly);
        string GetHostEditUrl(string repository, int docId, string extension);
        string GetWopiAccessToken(string repository, int docId, int version, long ttl);
    }
}
