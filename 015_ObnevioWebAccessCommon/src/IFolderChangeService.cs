using System.ServiceModel;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The web app's folder-change service, through which another web server takes a session's
    /// folder subscriptions (the session travels serialized, base64).
    /// </summary>
    [ServiceContract]
    public interface IFolderChangeService
    {
        [OperationContract]
        void SubscribeToFolderChanges(string sessionId, string raSession, int folderId);

        [OperationContract]
        void UnsubscribeToFolderChanges(string sessionId, string raSession, int folderId);
    }
}
