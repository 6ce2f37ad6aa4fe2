using Obnevio.WebAccess.Common.Scanning;

namespace Contracts.WebAccess
{
    /// <summary>
    /// Page uploads from a scanning device.
    /// </summary>
    interface IMFUWebService
    {
        ScanningImportPageResult Upload(ScanningFileImportData file, string repoName, string fileName, string folderID);
    }
}
