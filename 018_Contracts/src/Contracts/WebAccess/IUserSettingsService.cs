using System;
using System.Collections.Generic;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Searching;
using Obnevio.WebAccess.Common.UserSettings;

namespace Contracts.WebAccess
{
    /// <summary>
    /// The user's settings in a repository: layout, recent items, watermarks, profiles and toolsets.
    /// </summary>
    interface IUserSettingsService
    {
        bool RecordLayoutSetting(string repoName, string setting, string value);
        bool SetFolderListStyle(string repoName, string value);
        string GetAttributeValue(string repoName, string attributeName);
        string ResetUserAttribute(string repoName);
        void ResetConfirmationDialogs(string repoName);
        EntrySuggestion[] GetRecentDocuments(string repoName);
        EntrySuggestion[] GetRecentFolders(string repoName);
        RecentRestore[] GetRecentRestores(string repoName);
        RecentSearch[] GetRecentSearches(string repoName, int requested);
        WatermarkDefinition[] GetOptionalWatermarks(string repoName);
        void AddOptionalWatermark(string repoName, string stringDef);
        void EditOptionalWatermark(string repoName, string index, string stringDef);
        void DeleteOptionalWatermark(string repoName, string index);
        void SaveColumnLayout(string repoName, int entryId, string subview, ListingColumn[] columns);
        bool SaveUserSettings(string repoName, Dictionary<string, Object> obj);
        Dictionary<string, object> UnsetUserSettings(string repoName, string[] settingNames);
        string GetClientUserSettings(string repoName);
        string ResetUserSettings(string repoName);
        bool MarkAsDoNotAsk(string repoName, string confirmType, string userAttributeKey);
        string EnableSessionTracing(string repoName, int logLevel, string lastTraceId);
        bool ValidateAndSaveDocuSignEmail(string repoName, string email, string password);
        void SaveImportProfile(string repoName, ImportProfileItem profile);
        void EditImportProfile(string repoName, ImportProfileItem profile, ImportProfileItem newProfile);
        List<ImportProfileItem> GetImportProfiles(string repoName);
        void DeleteImportProfile(string repoName, string profileName, ObjectOwnerType type, string[] groupSids);
        ToolsetSettings SaveExposedToolsets(string repoName, Dictionary<string, Tool[]> exposedToolsets, Dictionary<string, Tool[]> everyoneExposedToolsets, List<string> disableRearrangeSets);
        ToolsetSettings GetDefaultToolsetSettings(string repoName, string toolsetName, bool everyoneGroup);
        ToolsetSettings GetToolsetSettings(string repoName);
        string SubmitDebugReport(string repoName, string category, string debugReportHtml);
        void ArcGISRegisterToken(string repoName, string arcGISUsername, string arcGISToken, long tokenExpires);
        void ArcGISSignOut(string repoName);
    }
}
