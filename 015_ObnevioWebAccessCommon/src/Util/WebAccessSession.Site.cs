using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Web;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// The session's request verification token (sent to the browser in the XSRF-TOKEN cookie,
    /// expected back in the X-XSRF-TOKEN header of the JSON services), and the sessions that
    /// were left without ending.
    /// </summary>
    public partial class WebAccessSession
    {
        private const string XsrfCookieName = "XSRF-TOKEN";

        private static readonly ConcurrentDictionary<string, DateTime> s_sessionExpiry =
            new ConcurrentDictionary<string, DateTime>(StringComparer.Ordinal);

        /// <summary>The token the session's JSON service calls must carry; made when the first page is sent.</summary>
        public string RequestVerificationToken { get; private set; }

        /// <summary>
        /// Makes the session's token on first use and sends it to the browser in the XSRF-TOKEN
        /// cookie whenever the browser's cookie does not hold it. Each request also pushes the
        /// session's expiry on by its time-out.
        /// </summary>
        public void SetRequestVerificationToken(HttpRequest request, HttpResponse response)
        {
            if (string.IsNullOrEmpty(RequestVerificationToken))
            {
                byte[] bytes = new byte[24];
                using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                {
                    rng.GetBytes(bytes);
                }
                RequestVerificationToken = Convert.ToBase64String(bytes).Replace('+', '-').Replace('/', '_');
            }
            HttpCookie cookie = request.Cookies[XsrfCookieName];
            if (cookie == null || cookie.Value != RequestVerificationToken)
            {
                // The browser-side script reads the cookie to send the header, so it is not HttpOnly.
                response.Cookies.Set(HttpCookieFactory.GetCookie(request, XsrfCookieName, RequestVerificationToken, false));
            }
            s_sessionExpiry[SessionID] = DateTime.UtcNow.Add(WebServerUtil.ASPNetSessionTimeout);
        }

        /// <summary>The web app session of that id while it lives, else null.</summary>
        public static WebAccessSession GetExistingSessionObject(string sessionId)
        {
            WebAccessSession waSession;
            return sessionId != null && s_sessions.TryGetValue(sessionId, out waSession) ? waSession : null;
        }

        /// <summary>
        /// The ids of sessions whose time ran out without their end being seen (the browser went
        /// away in the middle of a request); each id is given once.
        /// </summary>
        public static List<string> PopAbandonedSessions()
        {
            DateTime now = DateTime.UtcNow;
            List<string> abandoned = new List<string>();
            foreach (KeyValuePair<string, DateTime> entry in s_sessionExpiry.ToList())
            {
                DateTime unused;
                if (entry.Value < now && s_sessionExpiry.TryRemove(entry.Key, out unused) && s_sessions.ContainsKey(entry.Key))
                {
                    abandoned.Add(entry.Key);
                }
            }
            return abandoned;
        }

        private static readonly ConcurrentDictionary<string, DateTime> s_lastActivity =
            new ConcurrentDictionary<string, DateTime>(StringComparer.Ordinal);

        /// <summary>Notes that the user did something in the session (any call but the keep-alive).</summary>
        public static void MarkSessionActivity(string sessionId)
        {
            s_lastActivity[sessionId] = DateTime.UtcNow;
        }

        /// <summary>The seconds since the user last did something in the session; 0 when nothing was noted.</summary>
        public static int GetSessionIdleTime(string sessionId)
        {
            DateTime last;
            return s_lastActivity.TryGetValue(sessionId, out last) ? (int)(DateTime.UtcNow - last).TotalSeconds : 0;
        }

        /// <summary>
        /// The session's last repository was signed out of: its long poll is told that the
        /// session is shut down (the browser stops polling).
        /// </summary>
        public static void AbandonSession(Obnevio.WebAccess.WebStorage.IStateServer webStorage, IWebStorageQueue<Web.Util.LongPollMessage> longPollQueue)
        {
            longPollQueue.SendMessage(new Web.Util.LongPollMessage { Key = Web.Util.LongPollMessageKey.SessionShutdownMessage, Message = webStorage.SessionID });
        }
    }
}
