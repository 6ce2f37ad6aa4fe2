/*
 * Exposes recycle-bin operations as web methods. Each method finds the caller's repository by name
 * in the ASP.NET session, checks that it is connected, and passes the work to the shared
 * RecycleBinServiceManager instance. Purge and restore calls only start a job and return its token
 * as a string. The client sends that string back to GetProgress or Cancel, which parse it with
 * Token.Parse to reach the same job. Any failure goes through ErrorHandler.Standardize before it
 * leaves the handler.
 */
using System;
using System.Web;
using System.Web.SessionState;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Contracts.WebAccess;
using Obnevio.RepositoryAccess;
using Obnevio.DistributedProcessing.Common;
using Obnevio.Workflow.BusinessProcess;

namespace WebAccessServices.HttpHandlers
{
    /// <summary>
    /// Session state is requested read-only through IReadOnlySessionState, and every method works
    /// against the repository connection it finds in that session.
    /// </summary>
    public class RecycleBinService : BaseWAIHttpHandler, IReadOnlySessionState, IRequiresSessionState, IRecycleBinService
    {
        [WAWebMethod]
        public string PurgeEntries(string repoName, RecycleBinRow[] rows, bool purgeAll)
        {
            CallTracer _ct = CallTracer.GetCallTracer();
            _ct.TraceMethod(null);
            try
            {
                // The repository is resolved by name from this request's session, and
                // CheckConnected runs before any job is started.
                WARepository wr = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                wr.CheckConnected();
                // The token from the manager is turned into a string for the client. purgeAll is
                // passed on together with the rows, and the manager decides how the two combine.
                return RecycleBinServiceManager.Instance.StartPurgeEntries(wr, rows, purgeAll).ToString();
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        [WAWebMethod]
        public RecycleBinProgress GetProgress(string repoName, string token)
        {
            CallTracer _ct = CallTracer.GetCallTracer();
            _ct.TraceMethod(null);
            try
            {
                WARepository wr = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                wr.CheckConnected();
                // The string must be one returned earlier by PurgeEntries or by a restore method.
                // It is parsed back into a Token before the lookup.
                return RecycleBinServiceManager.Instance.GetProgress(Token.Parse(token), wr);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        [WAWebMethod]
        public RecycleBinProgress Cancel(string repoName, string token)
        {
            CallTracer _ct = CallTracer.GetCallTracer();
            _ct.TraceMethod(null);
            try
            {
                WARepository wr = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                wr.CheckConnected();
                // Cancel returns the same RecycleBinProgress shape as GetProgress, so the client can
                // render the final state from the reply.
                return RecycleBinServiceManager.Instance.Cancel(Token.Parse(token), wr);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        //returns a taskIDToken as a string
        [WAWebMethod]
        public string RestorePages(string repoName, RecycleBinRow[] rows, string howToHandle)
        {
            CallTracer _ct = CallTracer.GetCallTracer();
            _ct.TraceMethod(null);
            try
            {
                WARepository wr = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                wr.CheckConnected();
                // howToHandle is passed to the manager unchanged as a string, and this method does
                // not check its value.
                return RecycleBinServiceManager.Instance.StartRestorePages(wr, rows, howToHandle).ToString();
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        [WAWebMethod]
        public string RestoreEntriesByTargetId(string repoName, RecycleBinRow[] rows, int id)
        {
            CallTracer _ct = CallTracer.GetCallTracer();
            _ct.TraceMethod(null);
            try
            {
                WARepository wr = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                wr.CheckConnected();
                // The target folder id is turned into its path so this method can share the
                // full-path restore with RestoreEntriesByFullPath. The path is read inside the
                // using block, before the FolderInfo is disposed.
                using (FolderInfo folder = Folder.GetFolderInfo(id, wr.Session))
                {
                    return RecycleBinServiceManager.Instance.StartRestoreEntriesByFullPath(wr, rows, folder.Path).ToString();
                }
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        [WAWebMethod]
        public string RestoreEntriesByFullPath(string repoName, RecycleBinRow[] rows, string targetPath)
        {
            CallTracer _ct = CallTracer.GetCallTracer();
            _ct.TraceMethod(null);
            try
            {
                WARepository wr = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                wr.CheckConnected();
                return RecycleBinServiceManager.Instance.StartRestoreEntriesByFullPath(wr, rows, targetPath).ToString();
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

    }
}
