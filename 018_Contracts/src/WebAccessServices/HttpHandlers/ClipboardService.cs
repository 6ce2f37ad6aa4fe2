using System.Collections.Generic;
using System.Web.SessionState;
using Contracts.WebAccess;
using Obnevio.WebAccess.Common;

namespace WebAccessServices.HttpHandlers
{
    /// <summary>
    /// The clipboard of the session's repositories (move, copy, paste as shortcut): what is cut or
    /// copied, where it goes, then the paste run in the background and polled. The clipboard
    /// dialogs (ClipboardConfirm, ClipboardWaitPage) read what this sets.
    /// </summary>
    public class ClipboardService : BaseWAIHttpHandler, IReadOnlySessionState, IRequiresSessionState, IClipboardService
    {
        [WAWebMethod]
        public ClipboardStatus CancelClipboardOperation(string repoName)
        {
            return OnRepository(repoName, repo => WASession.ClipboardManager.CancelClipboardOperation(repoName));
        }

        [WAWebMethod]
        public bool ClearClipboard(string repoName)
        {
            return OnRepository(repoName, repo => { WASession.ClipboardManager.ClearClipboard(repoName); return true; });
        }

        /// <summary>Starts the paste of the clipboard onto its target; cmdParams may name the page ("tgtPage") pasted pages go before.</summary>
        [WAWebMethod]
        public bool ExecuteClipboardCommand(string repoName, Dictionary<string, object> cmdParams)
        {
            return OnRepository(repoName, repo => WASession.ClipboardManager.StartClipboardOperation(repoName, cmdParams, context.Session));
        }

        /// <summary>What is on the clipboard, or null when it is empty.</summary>
        [WAWebMethod]
        public ClipBoardContentWrapper GetClipboard(string repoName)
        {
            return OnRepository(repoName, repo =>
            {
                var clipboard = WASession.ClipboardManager.GetClipboard(repoName);
                return clipboard == null ? null : new ClipBoardContentWrapper(clipboard);
            });
        }

        [WAWebMethod]
        public ClipboardStatus GetClipboardStatus(string repoName)
        {
            return OnRepository(repoName, repo => WASession.ClipboardManager.GetClipboardStatus(repoName));
        }

        /// <summary>
        /// The clipboard's pastes give an entry whose name is taken in the target folder a free name
        /// themselves (ClipboardManager.GetAutoNameFlag), so no paste waits on a name clash and
        /// there is none to resolve.
        /// </summary>
        [WAWebMethod]
        public void ResolveNameConflict(string repoName, string newName, bool AutoRename)
        {
            OnRepository(repoName, repo => true);
        }

        [WAWebMethod]
        public bool SetClipboard(string repoName, ClipboardCommand command, object srcObj)
        {
            return OnRepository(repoName, repo => WASession.ClipboardManager.SetClipboard(repoName, command.ToString(), srcObj));
        }

        /// <summary>Sets where the clipboard goes; the answer tells whether the user asked to confirm it (ClipboardConfirm).</summary>
        [WAWebMethod]
        public SetClipboardTargetResponse SetClipboardTarget(string repoName, ClipboardCommand command, object tgtObj)
        {
            return OnRepository(repoName, repo => WASession.ClipboardManager.SetClipboardTarget(repoName, command.ToString(), tgtObj));
        }
    }
}
