/*
 * Serves WOPI file requests for the base handler by supplying the file id and contents flag parsed
 * from the request path, a logger, and a WopiUtil tied to the session's connection.
 * ValidateAccessToken shares a connection for the access token in the current session. GetWopiUtil
 * looks the repository up through that same session, and PostRequest abandons the session.
 */
using System.Web.SessionState;
using Obnevio.Integration.Wopi;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common.Wopi
{
    public class WopiHandler : WopiFilesHttpHandlerBase, System.Web.IHttpHandler, IReadOnlySessionState, IRequiresSessionState
    {
        string m_fileId = string.Empty;

        /// <summary>
        /// False, so ASP.NET does not reuse an instance, which keeps the cached file id tied to one
        /// request.
        /// </summary>
        public override bool IsReusable
        { get { return false; } }

        public override string FileId
        {
            get
            {
                // Parsed once and cached: it is the part after "/wopi/files/" with a trailing
                // "/contents" removed, so "/x/wopi/files/abc/contents" gives "abc".
                if (string.IsNullOrEmpty(m_fileId))
                {
                    string defaultPath = "/wopi/files/";
                    string absolutePath = System.Web.HttpContext.Current.Request.Url.AbsolutePath;
                    m_fileId = absolutePath.Substring(absolutePath.IndexOf(defaultPath) + defaultPath.Length);
                    if (m_fileId.EndsWith("/contents"))
                    {
                        m_fileId = m_fileId.Substring(0, m_fileId.Length - "/contents".Length);
                    }
                }
                return m_fileId;
            }
        }

        public override bool HasContents
        {
            get
            {
                string absolutePath = System.Web.HttpContext.Current.Request.Url.AbsolutePath;
                return absolutePath.EndsWith("/contents");
            }
        }

        public override IWopiLogger Logger
        {
            get
            {
                return WopiLogger.Instance;
            }
        }

        public override WopiUtilBase GetWopiUtil(string repository, string accessToken)
        {
            System.Web.SessionState.HttpSessionState session = System.Web.HttpContext.Current.Session;
            ConnectionManager connectionManager = ConnectionManager.GetConnectionManager(session);
            WARepository waRepository = ConnectionManager.GetRepositoryHelper(session, repository);
            WopiUtil wopiUtil = new WopiUtil(connectionManager, waRepository);
            return wopiUtil;
        }

        /// <summary>
        /// Ends the whole session, not just this request.
        /// </summary>
        public override void PostRequest(string repository, string accessToken)
        {
            // unshare the connection
            System.Web.HttpContext.Current.Session.Abandon();
        }

        public override bool ValidateAccessToken(string repository, string accessToken)
        {
            {
                System.Web.HttpContext context = System.Web.HttpContext.Current;
                System.Web.HttpRequest request = context.Request;
                System.Web.HttpResponse response = context.Response;
                System.Web.SessionState.HttpSessionState session = context.Session;

                // The token is accepted only when this session's connection manager agrees to
                // share a connection for it.
                return ConnectionManager.GetConnectionManager(session).ShareConnection(repository, null, accessToken, null, false);
            }
        }
    }
}
