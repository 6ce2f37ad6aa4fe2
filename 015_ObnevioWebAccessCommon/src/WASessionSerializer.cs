using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Web;
using Obnevio.WebAccess.WebStorage;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The Serializer class for the WebAccess Session object
    /// This class is used by the logout timer callback to serialize and log out the sessions
    /// that are either expired, or abandoned
    /// </summary>
    internal class WASessionSerializer : IWebStorageSessionEvents
    {
        /// <summary>
        /// Gets the serialized representation of the RepositoryConnections under the given session id
        /// </summary>
        /// <param name="sessionId">The session id under which the repo connection is located</param>
        /// <returns>The serialized represnetation of the repository connections.
        /// Return null if there is no repo connections associated with the session.
        /// </returns>
        public byte[] GetSerializedRepositoryConnections(string sessionId)
        {
            // Passes the session id straight through, so the null-when-no-connections result
            // described above comes from ConnectionManager unchanged.
            return ConnectionManager.GetSerializedSessions(sessionId);
        }

        /// <summary>
        /// Logout the expired session on the WebAccess Client
        /// </summary>
        /// <param name="sessionId">The sessionId of the expired session to be logged out on WebAccess Client</param>
        public void LogoutExpiredSession(string sessionId)
        {
            // Only the repository connections held for this session id are logged out here; the
            // per-session variable dictionary is cleared separately in SessionEnded.
            ConnectionManager.LogoutSession(sessionId);
        }

        /// <summary>
        /// Given an serialized data of one or many repository sessions, logout all the sessions on the repository server
        /// </summary>
        /// <param name="serializedSessionObjects">The serialized data that was obtained from the WebStorage object</param>
        /// <remarks>This method should not throw exception.</remarks>
        public void LogoutSerializedSessions(byte[] serializedSessionObjects)
        {
            // The interface contract says this must not throw, yet nothing here catches, so that
            // guarantee rests entirely on ConnectionManager.
            ConnectionManager.LogoutSerializedSessions(serializedSessionObjects);
        }

        /// <summary>
        /// Remove the local variable dictionary related to the session
        /// </summary>
        /// <param name="sessionId">The SessionId of the session that has ended</param>
        public void SessionEnded(string sessionId)
        {
            // Kept separate from the logout calls so the timer callback can log out connections
            // and drop session variables as distinct steps.
            WebAccessSession.SessionEnded(sessionId);
        }
        
        /// <summary>
        /// Obtains a list of currently abandoned session ids
        /// for the current application domain.
        /// </summary>
        /// <returns>A list of abandoned session ids.</returns>
        public List<string> PopAbandonedSessions()
        {
            // The name implies the returned ids are removed as they are read, so each abandoned
            // session is handed out once.
            return WebAccessSession.PopAbandonedSessions();
        }
    }
}
