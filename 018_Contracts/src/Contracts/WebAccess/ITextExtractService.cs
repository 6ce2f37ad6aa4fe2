using System.Collections.Generic;
using Obnevio.WebAccess.Common;

namespace Contracts.WebAccess
{
    /// <summary>
    /// Text extraction and OCR jobs.
    /// </summary>
    interface ITextExtractService
    {
        ExtractProgress CheckCompletionStatus(string repoName, string token);
        Dictionary<string, object> GenerateText(string repoName, int documentId);
        void CancelTextExtract(string repoName, string token);
        string Restart(string repoName, string importId, string password);
        void StartOcrJob(string entryIds, string repoName);
        void StartOcrJobForPagesWithoutText(string entryIds, string repoName);
        void StartOcrForSpecifiedPages(string entryIds, string pageRanges, string repoName);
        bool[] CheckImageForEachEntry(int[] entryIds, string repoName);
    }
}
