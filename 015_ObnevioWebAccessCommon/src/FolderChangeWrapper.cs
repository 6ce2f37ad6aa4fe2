/*
 * Adapts IFolderChange onto an IFolderChangeService. Each call runs on a thread-pool thread and
 * passes the folder id with the folder's session, sent as Base64 text of its BinaryFormatter
 * serialization. Callers return before the service is contacted, and any failure, including a null
 * folder, is only logged. DummyFolderChangeNotifier accepts the same calls and ignores them.
 */
using Obnevio.WebAccess.Common.Util;
using Obnevio.RepositoryAccess;
using System;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// FolderChangeWrapper manages interactions with a backend service <see cref="IFolderChangeService"/>.
    /// </summary>
    public class FolderChangeWrapper : IFolderChange
    {
        private IFolderChangeService impl;

        public FolderChangeWrapper(IFolderChangeService impl)
        {
            this.impl = impl;
        }

        /// <summary>
        /// Folder and session are read inside the delegate, so errors from reading them surface on
        /// the worker thread and are logged there.
        /// </summary>
        public void SubscribeToFolderChanges(string sessionId, FolderInfo folder)
        {
            ThreadPoolWrapper t = new ThreadPoolWrapper(delegate (object unused)
            {
                try
                {
                    impl.SubscribeToFolderChanges(sessionId, FolderChangeWrapper.Serialize(folder.Session), folder.Id);
                }
                catch (Exception ex)
                {
                    Logger.LogImportantException(ex);
                }
            }, "SubscribeToFolderChanges", null, sessionId);
            t.Start();
        }

        public void UnsubscribeToFolderChanges(string sessionId, FolderInfo folder)
        {
            ThreadPoolWrapper t = new ThreadPoolWrapper(delegate (object unused)
            {
                try
                {
                    impl.UnsubscribeToFolderChanges(sessionId, FolderChangeWrapper.Serialize(folder.Session), folder.Id);
                }
                catch (Exception ex)
                {
                    Logger.LogImportantException(ex);
                }
            }, "UnsubscribeToFolderChanges", null, sessionId);
            t.Start();
        }

        /// <summary>
        /// Serializes the whole session object graph to bytes in memory, then encodes them as
        /// Base64 so they can travel as a string.
        /// </summary>
        private static string Serialize(ISession sess)
        {
            using (var memStream = new System.IO.MemoryStream())
            {
                var binaryFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                binaryFormatter.Serialize(memStream, sess);
                return Convert.ToBase64String(memStream.ToArray());
            }
        }
    }

    /// <summary>
    /// An implementation of <see cref="IFolderChange" /> that does nothing; for use on instances that don't
    /// support external notification receivers.
    /// </summary>
    [Serializable]
    public class DummyFolderChangeNotifier : IFolderChange
    {
        public void SubscribeToFolderChanges(string sessionId, FolderInfo folder)
        {
            return;
        }

        public void UnsubscribeToFolderChanges(string sessionId, FolderInfo folder)
        {
            return;
        }
    }
}
