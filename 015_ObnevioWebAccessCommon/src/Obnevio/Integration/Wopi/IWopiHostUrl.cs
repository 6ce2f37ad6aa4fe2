/*
 * Contract that builds view and edit URLs for a document; only the view URL takes a version.
 */
using System.Web;

namespace Obnevio.Integration.Wopi
{
    public interface IWopiHostUrl
    {
        string GetHostViewUrl(HttpContext context, string repositoryName, int docId, int version, string extension);
        string GetHostEditUrl(HttpContext context, string repositoryName, int docId, string extension);
    }
}
