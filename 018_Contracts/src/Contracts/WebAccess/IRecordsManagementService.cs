using System;
using System.Collections.Generic;

namespace Contracts.WebAccess
{
    /// <summary>
    /// Records management: locations, schedules, cycles, cutoff, event dates, freezes and dispositions.
    /// </summary>
    interface IRecordsManagementService
    {
        Dictionary<string, object> GetAllLocation(string repoName);
        List<RetentionScheduleInfo> GetAllRetentionSchedule(string repoName);
        List<CutoffInstructionInfo> GetAllCutoffInstructions(string repoName);
        Dictionary<string, object> GetAllCycles(string repoName);
        List<ReviewCycleInfo> GetAllCycles2(string repoName);
        RecordManagementDefinitions GetAllRecordManagementDefinitions(string repoName, int flags);
        List<RecordManagementData> GetRecordManagementData(string repoName, int[] entryIds);
        RecordPropertiesData GetRecordPropertiesData(string repoName, int entryId);
        Dictionary<string, object> CloseFolders(string repoName, int[] folderIds);
        Dictionary<string, object> ReopenFolders(string repoName, int[] folderIds);
        Dictionary<string, object> PerformCutoffMultiple(string repoName, int[] entryIds);
        Dictionary<string, object> PerformUncutoffMultiple(string repoName, int[] entryIds);
        void UpdateEventDates(string repoName, int[] entryIds, EventDateInfo[] changes);
        bool UnsetEventDate(string repoName, int folderId, int eventId);
        void UpdateAltEventDate(string repoName, int[] entryIds, EventDateInfo change);
        bool SetAltEventDate(string repoName, int entryId, DateTime newEventDate);
        bool UnsetAltEventDate(string repoName, int entryId);
        Dictionary<string, object> ConfirmFinalDisposition(string repoName, int entryId);
        Dictionary<string, object> ConfirmMultipleFinalDispositions(string repoName, string[] entryIds);
        Dictionary<string, object> FreezeRecords(string repoName, string[] entryIds, string freezeReason);
        void NewFreeze(string repoName, int[] entryIds, string freezeReason, DateTime? dueDate);
        void AddEntriesToFreeze(string repoName, int[] entryIds, string freezeIdString);
        void RemoveFreezesFromEntries(string repoName, int[] freezeIds, int[] entryIds);
        void DeleteFreezes(string repoName, int[] freezeIds);
        void SaveFreezeChanges(string repoName, int freezeId, string reason, string expectedEndDate, string expectedEndTime);
        List<FreezeStatusInfo> GetAllFreezes(string repoName);
        Dictionary<string, object> ReviewVitalRecords(string repoName, string[] entryIds, string reviewDate);
        bool FolderContainsPDF(string repoName, int folderId);
        object CutoffProjection(string repoName, string[] entryIds, DateTime? cutoffDate);
        object EventProjection(string repoName, string[] ids, DateTime?[] dates);
        string[] GetNextVitalRecordDate(string dateString, string repoName, string[] entryIds);
        void SaveRecordProperties(string repoName, int[] entryIds, Dictionary<string, object> dict);
        void TransferConfirm(string repoName, int[] entryIds, int index);
        bool SeriesHasSubseries(string repoName, int entryId);
    }
}
