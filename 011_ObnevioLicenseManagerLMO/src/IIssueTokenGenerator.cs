namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// Issues a token for a WS-Trust request, from the license manager or from the Auth API.
    /// </summary>
    public interface IIssueTokenGenerator
    {
        string HttpIssueToken(Database database, string xmlRST, string sourceIP);

        string AuthAPIIssueToken(Database database, string xmlRST, string sourceIP);
    }
}
