using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using Web.Util.Security;

namespace Obnevio.WebAccess.App_Services
{
    // NOTE: If you change the class name "FolderNotification" here, you must also update the reference to "FolderNotification" in Web.config.
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class FolderNotification : IFolderChangeService
    {
        /// <summary>
        /// Implements subscriptions to folders from the client role when the user logs into LF Web Access on the client role.
        /// </summary>
        /// <param name="sessionId">The current logged in Obnevio WebAccess session id.</param>
        ///<param name="raSession">The RA session for the current Obnevio WebAccess session.</param>
        /// <param name="folderId">The entry id of the folder to subscribe to.</param>
        public void SubscribeToFolderChanges(String sessionId, String raSession, Int32 folderId)
        {
            CallTracer ct = CallTracer.GetCallTracer();
            ct.TraceMethod(null, "SubscribeToFolderChanges");
            // raSession must be base64 text of a serialized Session; otherwise
            // Convert.FromBase64String throws FormatException and no subscription is made.
            var session = Deserialize<Session>(raSession);
            // The cast throws InvalidCastException when folderId names an entry that is not a
            // folder, so nothing is subscribed.
            var folderToSubscribe = (FolderInfo)Entry.GetEntryInfo(folderId, session);
            new CloudFolderNotificationService().SubscribeToFolderChanges(sessionId, folderToSubscribe);
        }
        /// <summary>
        /// Implements unsubscription to folders from the client role when the user logs off LF Web Access on the client role.
        /// </summary>
        /// <param name="sessionId">The current logged in Obnevio Webaccess session id.</param>
        ///<param name="raSession">The RA session for the current Obnevio Webaccess session.</param>
        /// <param name="folderId">The entry id of the folder to unsubscribe to.</param>
        public void UnsubscribeToFolderChanges(String sessionId, String raSession, Int32 folderId)
        {
            var ct = CallTracer.GetCallTracer();
            ct.TraceMethod(null, "UnsubscribeToFolderChanges");
            var session = Deserialize<Session>(raSession);
            // The same lookup as when subscribing, so the notification service receives an
            // equivalent FolderInfo to remove.
            var folderToSubscribe = (FolderInfo)Entry.GetEntryInfo(folderId, session);
            new CloudFolderNotificationService().UnsubscribeToFolderChanges(sessionId, folderToSubscribe);
        }
        /// <summary>
        /// Deserializes a base64 string using a memory stream
        /// </summary>
        private static DataType Deserialize<DataType>(string str)
        {
            using (var ms = new MemoryStream(System.Convert.FromBase64String(str)))
            {
                var bf = new BinaryFormatter();
                // Concurrent first callers may each build and initialize a binder; Volatile.Write
                // publishes only a fully initialized one, and whichever write lands last is kept.
                if (deserializationBinder == null)
                {
                    var binder = new ValidSerializationBinder();
                    binder.Initialize();
                    System.Threading.Volatile.Write(ref deserializationBinder, binder);
                }
                // The binder must be set before Deserialize runs so that type resolution for this
                // stream goes through it.
                bf.Binder = deserializationBinder;
                return (DataType)bf.Deserialize(ms);
            }
        }
        /// <summary>
        /// We prevent deserialization to only valid assemblies in order to prevent attackers from exectuing malicious code on the server
        /// </summary>
        private static ValidSerializationBinder deserializationBinder;
    }
}
