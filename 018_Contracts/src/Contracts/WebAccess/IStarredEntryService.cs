namespace Contracts.WebAccess
{
    /// <summary>
    /// Starring entries and listing the starred ones.
    /// </summary>
    interface IStarredEntryService
    {
        void StarEntry(string repoName, int entryId);
        void UnstarEntry(string repoName, int entryId);
        void UnstarAll(string repoName, int[] entryIds);
        void StarAll(string repoName, int[] entryIds);
        int[] GetStarredEntryIds(string repoName);
    }
}
