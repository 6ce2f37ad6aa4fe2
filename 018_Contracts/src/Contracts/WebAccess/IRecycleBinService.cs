using Obnevio.WebAccess.Common;

namespace Contracts.WebAccess
{
    /// <summary>
    /// Purging and restoring recycle bin entries.
    /// </summary>
    interface IRecycleBinService
    {
        string PurgeEntries(string repoName, RecycleBinRow[] rows, bool purgeAll);
        RecycleBinProgress GetProgress(string repoName, string token);
        RecycleBinProgress Cancel(string repoName, string token);
        string RestorePages(string repoName, RecycleBinRow[] rows, string howToHandle);
        string RestoreEntriesByTargetId(string repoName, RecycleBinRow[] rows, int id);
        string RestoreEntriesByFullPath(string repoName, RecycleBinRow[] rows, string targetPath);
    }
}
