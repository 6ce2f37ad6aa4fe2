/*
 * Contract supplying a repository, plus an access token and its expiration for each repository
 * name.
 */
using System.Web;
using Obnevio.WebAccess.Common;

namespace Obnevio.Integration.Wopi
{
    public interface IWopiConnection
    {
        WARepository GetRepository();
        string GetAccessToken(string repositoryName);
        long GetAccessTokenExpiration(string repositoryName, string accessToken);
    }
}
