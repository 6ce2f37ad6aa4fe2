using System.Web;

namespace Contracts.WebAccess
{
    /// <summary>
    /// Streams an entry's electronic file; the repository and entry come from the query string.
    /// </summary>
    interface IDownloadEdocHandler
    {
        bool IsReusable { get; }
        void ProcessRequest(HttpContext context);
    }
}
