using System;
using System.Collections.Concurrent;
using System.IO;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The web app's clean-up of uploaded files: delayed removals after each request, and uploads
    /// that no request has used for longer than the temp file expiry (aborted uploads).
    /// </summary>
    public partial class UploadManager
    {
        private static readonly ConcurrentDictionary<Token, DateTime> s_removeAt = new ConcurrentDictionary<Token, DateTime>();

        /// <summary>Signatures read from uploaded briefcases, by the upload's token; dropped with the upload.</summary>
        private static readonly ConcurrentDictionary<Token, object> s_briefcaseSignatures = new ConcurrentDictionary<Token, object>();

        /// <summary>Removes the files whose delayed removal (RemoveEntryDelayed) is due.</summary>
        public static void DelayedDelete()
        {
            DateTime now = DateTime.UtcNow;
            foreach (var pending in s_removeAt)
            {
                DateTime due;
                if (pending.Value <= now && s_removeAt.TryRemove(pending.Key, out due))
                {
                    RemoveFile(pending.Key);
                }
            }
        }

        /// <summary>
        /// Removes due delayed removals and the uploads not written or read for longer than the
        /// temp file expiry (web.config TempFileExpirationMinutes, 30 by default).
        /// </summary>
        public static void Cleanup()
        {
            DelayedDelete();
            DateTime oldest = DateTime.UtcNow.AddMinutes(-WebServerUtil.GetWebConfigInt("TempFileExpirationMinutes", 30, 1, int.MaxValue));
            foreach (var upload in s_files)
            {
                FileInfo file = new FileInfo(upload.Value.Path);
                if (!file.Exists || (file.LastWriteTimeUtc < oldest && file.LastAccessTimeUtc < oldest))
                {
                    RemoveFile(upload.Key);
                }
            }
        }

        /// <summary>Drops the briefcase signatures of uploads that are no longer kept.</summary>
        public static void CleanupBriefcaseSignatures()
        {
            foreach (Token token in s_briefcaseSignatures.Keys)
            {
                if (!s_files.ContainsKey(token))
                {
                    object removed;
                    s_briefcaseSignatures.TryRemove(token, out removed);
                }
            }
        }
    }
}
