/*
 * Declares how a session subscribes to, or unsubscribes from, change notices for one folder.
 */
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common
{
    public interface IFolderChange
    {
        void SubscribeToFolderChanges(string sessionId, FolderInfo folder);
        void UnsubscribeToFolderChanges(string sessionId, FolderInfo folder);
    }
}
