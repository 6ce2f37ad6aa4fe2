/*
 * Declares internal clipboard calls for a repository: setting a source and a target for a
 * ClipboardCommand, running commands from an untyped dictionary, polling or cancelling status,
 * resolving name conflicts, and reading or clearing contents.
 */
using Obnevio.WebAccess.Common;
using System.Collections.Generic;

namespace Contracts.WebAccess
{
    interface IClipboardService
    {
        ClipboardStatus CancelClipboardOperation(string repoName);
        bool ClearClipboard(string repoName);
        bool ExecuteClipboardCommand(string repoName, Dictionary<string, object> cmdParams);
        ClipBoardContentWrapper GetClipboard(string repoName);
        ClipboardStatus GetClipboardStatus(string repoName);
        void ResolveNameConflict(string repoName, string newName, bool AutoRename);
        bool SetClipboard(string repoName, ClipboardCommand command, object srcObj);
        SetClipboardTargetResponse SetClipboardTarget(string repoName, ClipboardCommand command, object tgtObj);
    }
}
