// Stand-in for System.DirectoryServices.AccountManagement (absent from Mono): the domain, reached as the directory stand-in server.
using System.Collections.Generic;
using System.Configuration;
using System.Net;
using System.Web.Script.Serialization;

namespace System.DirectoryServices.AccountManagement
{
    /// <summary>
    /// The domain's directory is the stand-in server stubs/DirectoryServer; its address is the
    /// environment variable OBNEVIO_DIRECTORY_SERVER, else the appSettings key ObnevioDirectoryServer
    /// (for example http://127.0.0.1:3890/). Without one there is no domain to reach.
    /// </summary>
    public class PrincipalContext : IDisposable
    {
        readonly string m_server;

        /// <summary>The domain of that name; the directory stand-in server serves one domain, whatever its name.</summary>
        public PrincipalContext(ContextType contextType, string name)
            : this(contextType)
        {
        }

        public PrincipalContext(ContextType contextType)
        {
            if (contextType != ContextType.Domain)
                throw new NotSupportedException("Only the domain context is available");
            m_server = Environment.GetEnvironmentVariable("OBNEVIO_DIRECTORY_SERVER");
            if (string.IsNullOrEmpty(m_server))
                m_server = ConfigurationManager.AppSettings["ObnevioDirectoryServer"];
            if (string.IsNullOrEmpty(m_server))
                throw new InvalidOperationException("The server could not be contacted.");
        }

        /// <summary>Asks the directory for a JSON answer; null when it has no such object.</summary>
        internal object Query(string path)
        {
            using (var client = new WebClient())
            {
                try
                {
                    string json = client.DownloadString(m_server.TrimEnd('/') + path);
                    return new JavaScriptSerializer().DeserializeObject(json);
                }
                catch (WebException ex)
                {
                    var response = ex.Response as HttpWebResponse;
                    if (response != null && response.StatusCode == HttpStatusCode.NotFound)
                        return null;
                    throw new InvalidOperationException("The server could not be contacted.", ex);
                }
            }
        }

        public void Dispose()
        {
        }
    }
}
