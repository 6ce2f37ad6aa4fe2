using System.Collections.Generic;
using Obnevio.WebAccess.Common;

namespace Contracts.WebAccess
{
    /// <summary>
    /// File and briefcase imports, name conflicts and import previews.
    /// </summary>
    interface IImportService
    {
        ImportProgress CheckCompletionStatus(string repoName, string importToken);
        BriefcaseTemplateConfigureInfoList TemplateMatchRequested(string repoName, string token);
        string ImportBriefcase(string repoName, string token, string entryFolder, int volumeId, bool autoRename, int folderConflictCheck);
        void SetBriefcasePasswordAndResume(string repoName, string token, string password);
        string StartImport(ImportParameters parameters);
        string ResumePdfImport(string repoName, string token, string password);
        bool ResumeImportBriefcase(string repoName, string resumeToken, BriefcaseTemplateConfigureInfoList configureList);
        void CancelImport(string repoName, string token);
        NameConflictInfo CheckNameConflict(string repoName, string origName, int folderId, string folderPath);
        string GetNameSuggestionByFolID(string repoName, string origName, string autonameName, int folderId, string extension);
        string[] GetTemplateNames(string repoName);
        ImportPreviewInfo InitializePreview(string repoName, string fileToken);
        Dictionary<string, string> GetEmailPreview(string repoName, string fileToken, int maxLength);
        MetadataChanges GetEmailMetadataChanges(string repoName, string fileToken, int parentFolderId);
    }
}
