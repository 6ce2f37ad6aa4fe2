using System.Collections.Generic;

namespace Obnevio.WebAccess.WebStorage
{
    /// <summary>
    /// What the persistent web storage asks of the web app about its sessions (WASessionSerializer):
    /// their repository connections, their sign-out, their end and the sessions left abandoned.
    /// </summary>
    public interface IWebStorageSessionEvents
    {
        byte[] GetSerializedRepositoryConnections(string sessionId);
        void LogoutExpiredSession(string sessionId);
        void LogoutSerializedSessions(byte[] serializedSessionObjects);
        void SessionEnded(string sessionId);
        List<string> PopAbandonedSessions();
    }
}
