/*
 * Declares internal business process calls within a repository: listing startable processes by
 * name or as objects, managing favorites, reading history, and starting a process on entries.
 * History is looked up by a long id, while process ids are ints.
 */
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;

namespace Contracts.WebAccess
{
    interface IBusinessProcessService
    {
        void AddFavoriteProcess(string repoName, int processId);
        bool ConfirmAskToStartBusinessProcess(string repoName, int processId);
        BpeInfo GetBpeHistory(string repoName, long bpeid);
        BpEntity[] GetBusinessProcessesByEntry(string repoName, int entryId);
        string[] GetNamesOfStartableProcesses(string repoName, bool includeRetiredFavorites);
        WABusinessProcess[] GetStartableProcesses(string repoName, bool includeRetiredFavorites);
        void RemoveFavoriteProcess(string repoName, int processId);
        string StartProcess(string repoName, int processId, int[] entryIds);
    }
}
