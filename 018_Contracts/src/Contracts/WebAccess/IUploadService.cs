using System;
using WebAccessServices.HttpHandlers;
using static WebAccessServices.HttpHandlers.UploadService;

namespace Contracts.WebAccess
{
    /// <summary>
    /// Uploaded files: removal, keep-alive, cloud uploads and external imports.
    /// </summary>
    interface IUploadService
    {
        void RemoveUploadedFile(string token);
        void RemoveUploadedFiles(string[] tokens);
        MultipartUploadInfo BeginCloudUpload(string filename, String mimeType, long fileSize, long lastModifiedTime);
        String GetCloudUploadUrl(String fileToken, String uploadId, int partNumber);
        void EndCloudUpload(String fileToken, String uploadId, String[] partEtags);
        CloudTargetResponse GetCloudUploadTarget(String filename, String mimeType, long fileSize, long lastModifiedTime);
        void PingUploadedFiles(string[] tokens);
        ExternalImportInitInfo BeginExternalImport(String repoName, int folderId, String importType);
        ExternalImportCompletionInfo GetExternalImportInfo(String repoName, String importToken);
        Obnevio.WebAccess.Common.Upload.UploadedFileInfo UploadScannedImage(String repoName, String multiPageGroupID, int multiPageGroupRank, String filename, String mimeType, String pageData);
    }
}
