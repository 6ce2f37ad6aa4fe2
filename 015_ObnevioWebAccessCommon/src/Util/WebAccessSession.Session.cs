using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.SessionState;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// What the web app keeps for one browser session (one ASP.NET session): its repository
    /// connections. It lives in the ASP.NET session state, and a process-wide table finds it by
    /// session id when the session ends.
    /// </summary>
    public partial class WebAccessSession
    {
        private const string SessionStateKey = "WebAccessSession";

        private static readonly ConcurrentDictionary<string, WebAccessSession> s_sessions =
            new ConcurrentDictionary<string, WebAccessSession>(StringComparer.Ordinal);

        private readonly ConnectionManager m_connectionManager;

        private WebAccessSession(string sessionId)
        {
            SessionID = sessionId;
            m_connectionManager = new ConnectionManager(this);
        }

        public string SessionID { get; private set; }

        public ConnectionManager ConnectionManager
        {
            get { return m_connectionManager; }
        }

        /// <summary>The web app session of the current request.</summary>
        public static WebAccessSession GetSessionObject()
        {
            HttpContext context = HttpContext.Current;
            if (context == null || context.Session == null)
            {
                throw new InvalidOperationException("There is no session state in this request.");
            }
            return GetSessionObject(context.Session);
        }

        /// <summary>The web app session kept in a session state, made on first use.</summary>
        public static WebAccessSession GetSessionObject(HttpSessionState session)
        {
            if (session == null)
            {
                return GetSessionObject();
            }
            lock (session.SyncRoot)
            {
                WebAccessSession waSession = session[SessionStateKey] as WebAccessSession;
                if (waSession == null)
                {
                    waSession = s_sessions.GetOrAdd(session.SessionID, id => new WebAccessSession(id));
                    session[SessionStateKey] = waSession;
                }
                return waSession;
            }
        }

        /// <summary>Signs out of one repository (or of all when repositoryName is null) in a session.</summary>
        public static void LogoutSession(string sessionId, string repositoryName)
        {
            WebAccessSession waSession;
            if (s_sessions.TryGetValue(sessionId, out waSession))
            {
                if (repositoryName == null)
                {
                    waSession.ConnectionManager.Disconnect();
                }
                else
                {
                    waSession.ConnectionManager.Disconnect(repositoryName);
                }
            }
        }

        /// <summary>The session ended (timed out or abandoned): its connections are closed and it is forgotten.</summary>
        public static void SessionEnded(string sessionId)
        {
            WebAccessSession waSession;
            if (s_sessions.TryRemove(sessionId, out waSession))
            {
                waSession.ConnectionManager.Disconnect();
            }
        }
    }
}
