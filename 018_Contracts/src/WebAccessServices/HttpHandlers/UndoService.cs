/*
 * Runs a repository's undo or redo command for the session and reports the outcome to the client.
 * Both methods share the same shape: after a connection check, UndoManager performs the command,
 * filling in a message and the list of affected folder IDs. Each method then reports whether any
 * undo events remain.
 */
using System;
using Contracts.WebAccess;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;

namespace WebAccessServices.HttpHandlers
{
    /// <summary>
    /// Summary description for UndoService
    /// </summary>
    public class UndoService : BaseWAIHttpHandler, IUndoService
    {
        #region Undo and redo



        [WAWebMethod]
        public UndoResult ExecuteUndoCommand(string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                // The folder list must exist before the call, because UndoManager adds affected
                // folder IDs to it instead of returning a new list.
                var result = new UndoResult() { folders = new System.Collections.Generic.List<int>()};
                WARepository repo = ConnectionManager.GetRepositoryHelper(this.context.Session, repoName);
                // Checks the repository connection before running any undo, so a disconnected
                // repository fails here with a standardized error.
                repo.CheckConnected();
                result.success = UndoManager.ExecuteUndoCommand(repo, ref result.message, result.folders);
                // Checked after the command runs, so the flag reflects the state the undo left
                // behind.
                result.isClipboardEmpty = !UndoManager.HasEvents(repo);
                return result;
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        [WAWebMethod]
        public UndoResult ExecuteRedoCommand(string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                var result = new UndoResult() { folders = new System.Collections.Generic.List<int>() };
                WARepository repo = ConnectionManager.GetRepositoryHelper(this.context.Session, repoName);
                repo.CheckConnected();
                result.success = UndoManager.ExecuteRedoCommand(repo, ref result.message, result.folders);
                // As with undo, the flag is evaluated after the redo has been applied.
                result.isClipboardEmpty = !UndoManager.HasEvents(repo);
                return result;
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }
        #endregion
    }
}
