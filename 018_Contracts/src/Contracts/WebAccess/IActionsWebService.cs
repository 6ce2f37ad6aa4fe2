/*
 * Declares internal entry actions on a repository: creating documents and folders, deleting or
 * migrating entries, and deleting or replacing electronic content. Deletion and migration are each
 * split in two. A starting call returns a string, and follow-up calls take a string token to read
 * progress or cancel; deletion also has a call that reads errors. Every call takes the repository
 * name first except GetMobileServerAddress, which takes no arguments.
 */
using Obnevio.WebAccess.Common;
using System.Collections.Generic;
using Obnevio.WebAccess.Common.Util;

namespace Contracts.WebAccess
{
    interface IActionsWebService
    {
        DeleteStatus CancelDelete(string repoName, string token);
        MigrateReturnInfo CancelMigrate(string repoName, string token);
        /// <summary>
        /// Besides name and location, takes a volume, metadata changes, a folder-creation flag, a
        /// classification level, an extension, and two open-ended dictionaries for settings and geo
        /// location options.
        /// </summary>
        NewDocumentResult CreateNewDocument(string repoName, string folderPath, string documentName, int volumeId, MetadataChanges metadata, bool bCreateFol, int classificationLevel, System.Collections.Generic.Dictionary<string, object> settingsObj, string extension, Dictionary<string, object> geoLocationOptions);
        Dictionary<string, object> CreateNewDocumentByPages(string repoName, string folderPath, string documentName, int volumeId, MetadataChanges metadata, bool bCreateFol, int srcDocumentId, string pageIds, string command, int classificationLevel, Dictionary<string, object> settingsObj, Dictionary<string, object> geoLocationOptions);
        NewFolderInfo CreateNewFolder(string repoName, string parentId, string newFolderName, string templateName);
        int DeleteAssociatedElec(string repoName, string entryIds, string comment, string[] labels);
        /// <summary>
        /// Same inputs as DeleteAssociatedElec, plus an audit reason id and an audit comment.
        /// </summary>
        int DeleteAssociatedElecEx(string repoName, string entryIds, string comment, string[] labels, int auditReasonId, string auditComment);
        string DeleteEntries(string repoName, int[] entryIds, bool purge);
        string[] GetDeleteErrors(string repoName, string token);
        DeleteStatus GetDeleteProgress(string repoName, string token);
        MigrateReturnInfo GetMigrateProgress(string repoName, string token);
        /// <summary>
        /// Entry ids arrive here as one string, unlike the int array that DeleteEntries takes.
        /// </summary>
        string MigrateEntries(string repoName, string entryIds, int volID);
        int ReplaceElect(string repoName, string strEntryId, string uploadManToken, string comment, string[] labels, int auditReasonID, string auditComment);
        IntegrationInfo GetMobileServerAddress();
        string GetNameSuggestionForChild(string repoName, int id, string name);
        List<Dictionary<string, object>> GetWriteableVolumesList(string repoName);
        List<string> GetAllExtensions(string repoName);
    }
}
