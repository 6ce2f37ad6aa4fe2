/*
 * Records and drops subscription ids per folder. Adding also takes a repository name, while
 * removing does not.
 */
namespace Obnevio.WebAccess.Common
{
    public interface IFolderChangeSubscriptions
    {
        int AddSubscription(int subscriptionId, int folderId, string repositoryName);
        int RemoveSubscription(int subscriptionId, int folderId);
    }
}
