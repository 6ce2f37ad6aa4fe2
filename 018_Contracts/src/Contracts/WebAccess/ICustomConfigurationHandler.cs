using System.Web;

namespace Contracts.WebAccess
{
    /// <summary>
    /// Serves a repository's custom action configuration as an XML download.
    /// </summary>
    interface ICustomConfigurationHandler
    {
        bool IsReusable { get; }
        void ProcessRequest(HttpContext context);
    }
}
