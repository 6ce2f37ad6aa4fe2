/*
 * Declares internal job lookups without a repository name: document names by job id, and all OCR
 * job data.
 */
using Obnevio.WebAccess.Common;

namespace Contracts.WebAccess
{
    interface IDCCIntegrationService
    {
        string[] GetDocumentNamesByJobID(int jobID);
        OcrJobData[] GetOcrJobInfo();
    }
}
