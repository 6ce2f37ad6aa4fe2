namespace Contracts.WebAccess
{
    /// <summary>
    /// Transcript requests for media documents.
    /// </summary>
    interface ITranscriptionService
    {
        void RequestTranscript(string repoName, int entryId);
    }
}
