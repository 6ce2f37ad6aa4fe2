/*
 * Declares internal calls that set and manage listing column layouts, either per folder and
 * subview or for search results. Named column profiles are passed by name together with an
 * ObjectOwnerType and an array of group SIDs in every save, set, rename and delete call.
 */
using Obnevio.WebAccess.Common;
using System.Collections.Generic;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;

namespace Contracts.WebAccess
{
    interface IColumnListingService
    {
        void UpdateFolderDisplay(string repoName, int folderId, string subview, SelectedColumn[] columns);
        void UpdateSearchDisplay(string repoName, SelectedColumn[] columns);
        void SetColumnProfile(string repoName, int folderID, string subview, string columnProfileName, ObjectOwnerType type, string[] groupSids);
        void SetSearchColumnProfile(string repoName, string columnProfileName, ObjectOwnerType type, string[] groupSids);
        /// <summary>
        /// id defaults to an empty string. C# default values are compiled into each caller, so
        /// changing this default takes effect only when callers are recompiled.
        /// </summary>
        void SaveColumnProfile(string repoName, string columnProfileName, SelectedColumn[] columns, ObjectOwnerType type, string[] groupSids, string id = "");
        /// <summary>
        /// The new name comes last, after the owner type and group SIDs.
        /// </summary>
        void RenameColumnProfile(string repoName, string oldProfileName, ObjectOwnerType type, string[] groupSids, string newProfileName);
        void DeleteColumnProfile(string repoName, string columnProfileName, ObjectOwnerType type, string[] groupSids);
        List<ProfileNameInfo> GetAvailableColumnProfileNames(string repoName, bool includeAll);
    }
}
