/*
 * Receives a file upload in chunks, one chunk per call. The first chunk has no token, so a new
 * upload is created and its token is returned. Each later chunk sends that token back and is
 * written to the same upload. When the client sends a chunk with MoreData false, the finished
 * upload's token is passed to AddToken along with the repository name, file name and folder ID.
 * Upload timers are extended before each write and again on completion.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Web.SessionState;

using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Metrics;
using Obnevio.WebAccess.Common.Scanning;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common;
using Contracts.WebAccess;

namespace WebAccessServices.HttpHandlers
{
    public partial class MFUWebService : BaseWAIHttpHandler, IReadOnlySessionState, IRequiresSessionState, IMFUWebService
    {

        /// <summary>
        /// Every chunk after the first must carry the token returned by the previous call.
        /// </summary>
        [WAWebMethod]
        public ScanningImportPageResult Upload(ScanningFileImportData file, string repoName, string fileName, string folderID)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "Upload", @"c:\agent\15338\s\Source\WebAccessServices\HttpHandlers\MFUWebService.cs", 158);
            try
            {
                // get the connection in case it is lost for long scans
                ConnectionManager.GetConnectionManager(context.Session).GetRepositoryByName(repoName, false);
                // Starts true, and only a chunk flagged MoreData clears it.
                bool fileComplete = true;
                ExtendImportTimers(file);
                if (string.IsNullOrEmpty(file.Token))
                {
                    // A null or empty token marks the first chunk, so a new upload is created
                    // under the session ID.
                    file.Token = UploadManager.CreateFile(context.Session.SessionID
                        , file.Data, fileName, string.Empty).ToString();
                }
                else
                {
                    // The token returned by WriteFile replaces the one the client sent, so the
                    // client must use the newest token.
                    file.Token = UploadManager.WriteFile(Token.Parse(file.Token), file.Data).ToString();
                }

                if (file.MoreData)
                {
                    fileComplete = false;
                }

                if (fileComplete)
                {
                    // The timer is extended once more before the completed upload's token is
                    // registered.
                    ExtendImportTimers(file);
                    AddToken(file.Token, repoName, fileName, folderID);
                }

                // Only the token is filled in, for the client to send with its next chunk or use
                // after the last one.
                return new ScanningImportPageResult(null, file.Token, null);
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Skips null entries and a null array; a file with no token yet (its first part) has no upload to extend.
        /// </summary>
        private static void ExtendImportTimers(params ScanningFileImportData[] files)
        {
            if (files == null)
            {
                return;
            }
            for (int i = 0; i < files.Length; i++)
            {
                if (files[i] != null)
                {
                    UploadManager.ExtendFileTimer(Token.TryParse(files[i].Token));
                }
            }
        }
    }
}
