using System.Collections.Generic;
using Obnevio.WebAccess.Common;

namespace Contracts.WebAccess
{
    /// <summary>
    /// Version control of documents.
    /// </summary>
    interface IVersioningService
    {
        bool DeleteVersion(string repoName, int documentId, int[] versionNums, string note, int auditReasonId, string auditComment);
        bool AddLabels(string repoName, int[] documentIds, string[] labels);
        bool PutUnderVersionControl(string repoName, int[] documentIds, string comment, string[] labels);
        VersionSignature[] GetVersionSignatures(string repoName, int documentId, int versionNum);
        bool PutUnderVersionControlAndCheckOut(string repoName, int documentId);
        bool RevertToVersion(string repoName, int documentId, int versionNum, bool overrideFieldLoss);
        int[] VersioningCheckIn(VersioningCheckInOutParameters args);
        int[] VersioningCheckOut(VersioningCheckInOutParameters args);
        string SetAutoVersionChildren(string repoName, int[] folderIds, bool autoVersion, bool applySubfolders, bool applyDocuments);
        object GetVersioningProgress(string repoName, string token);
        VersionInformation[] SingleVersionInfo(string repoName, int documentId, int[] verNums);
        VersionDiffReport VersioningDiff(string repoName, int documentId, int previousVersionNum, int currentVersionNum);
        Dictionary<string, object> EditDetails(string repoName, int documentId, int versionNum, bool labelChanged, string labelString, bool commentChanged, string commentString, bool forceChange);
    }
}
