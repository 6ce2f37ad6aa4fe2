/*
 * Tracks temporary file and directory paths with expiry times in process-wide dictionaries, and
 * deletes them once they expire. It also sweeps the configured temp directory for old files that
 * are not tracked. Paths are normalized by removing trailing backslashes and lowercasing before
 * they are used as keys. AddPath sets an expiry from an explicit number of minutes or from a
 * configured default that Initialize reads once. With the default, PingPath renews an expiry at
 * most once every 30 seconds per path. Cleanup admits one run at a time; each run deletes expired
 * tracked paths, sweeps for orphans, then forgets ping times older than eight hours.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Web;
using System.Web.UI;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.WebStorage;

namespace Obnevio.WebAccess.Common
{
    public class TempFileManager
    {
        [Serializable]
        internal class TempFile
        {
            public Guid ApplicationGuid;
            public DateTime Expires;
            public DateTime ExpiresLocal;
        }

        /// <summary>
        /// -1 means not yet read from configuration; Initialize replaces it on first use.
        /// </summary>
        private static int tempFileExpirationMinutes = -1;

        /// <summary>
        /// Case-insensitive, and keys are also lowercased on insert, so the same path in any letter
        /// case is a single entry.
        /// </summary>
        private static ConcurrentDictionary<string, TempFile> tempPaths = new ConcurrentDictionary<string, TempFile>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// Last renewal time per lowercased path, used only to throttle PingPath; Cleanup prunes
        /// it.
        /// </summary>
        private static ConcurrentDictionary<string, DateTime> s_lastPings = new ConcurrentDictionary<string, DateTime>();

        /// <summary>
        /// 0 when idle and 1 while Cleanup runs; changed only through Interlocked.Exchange.
        /// </summary>
        private static int s_tempFileCleanupRunning = 0;

        public static string GetLocalTempFilePath()
        {
            // Only builds a unique name ending in .tmp under the temp directory. It neither
            // creates nor tracks the file.
            return WAConfigHelper.GetTempDirectoryPath() + "\\" + Guid.NewGuid().ToString() + ".tmp";
        }

        public static void Initialize()
        {
            if (tempFileExpirationMinutes == -1)
            {
                // Reads TempFileExpirationMinutes from web configuration, passing a default of 30
                // and bounds of 1 and int.MaxValue.
                tempFileExpirationMinutes = WebServerUtil.GetWebConfigInt("TempFileExpirationMinutes", 30, 1, int.MaxValue);
            }
        }

        public static void AddPath(string path)
        {
            Initialize();
            AddPath(path, tempFileExpirationMinutes);
        }

        public static void AddPath(string path, int expirationMinutes)
        {
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            // Strips every trailing backslash; for example, "C:\T\x\\" becomes "C:\T\x".
            while (path.EndsWith("\\"))
            {
                path = path.Substring(0, path.Length - 1);
            }
            // Re-adding a path replaces its expiry. Cleanup compares Expires, which is in UTC;
            // ExpiresLocal and ApplicationGuid are stored alongside it.
            tempPaths[path.ToLower()] = new TempFile
            {
                ApplicationGuid = WAInstanceManager.GetApplicationInstanceGuid(),
                Expires = DateTime.UtcNow.AddMinutes(expirationMinutes),
                ExpiresLocal = DateTime.Now.AddMinutes(expirationMinutes)
            };
        }

        public static void RemovePath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            while (path.EndsWith("\\"))
            {
                path = path.Substring(0, path.Length - 1);
            }
            TempFile removed = null;
            tempPaths.TryRemove(path.ToLower(), out removed);
        }

        public static bool ContainsPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }
            while (path.EndsWith("\\"))
            {
                path = path.Substring(0, path.Length - 1);
            }
            return tempPaths.ContainsKey(path.ToLower());
        }

        public static void PingPath(string path, int expirationMinutes = -1)
        {
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            try
            {
                if (expirationMinutes == -1)
                {
                    // Ping times are keyed by the lowercased path without trimming trailing
                    // backslashes, unlike tempPaths.
                    if (s_lastPings.TryGetValue(path.ToLower(), out DateTime lastTime))
                    {
                        // A default ping within 30 seconds of the previous one returns without
                        // renewing; explicit expirations always renew.
                        if (DateTime.Now.Subtract(lastTime).TotalSeconds < 30)
                        {
                            return;
                        }
                    }
                    AddPath(path);
                }
                else
                {
                    AddPath(path, expirationMinutes);
                }
                // Records the time for both branches, so an explicit renewal also throttles later
                // default pings.
                s_lastPings[path.ToLower()] = DateTime.Now;
            }
            catch (Exception e)
            {
                Logger.LogCriticalException(e);
            }
        }

        public static void Cleanup()
        {
            // Exchange returns the previous value, so a nonzero result means another run holds the
            // flag and this call exits without work.
            if (Interlocked.Exchange(ref s_tempFileCleanupRunning, 1) != 0)
            {
                return;
            }
            CallTracer.GetCallTracer().TraceMethod();
            Initialize();
            try
            {
                CleanupExpiredFiles();
                CleanupOrphanedFiles();
                // Iterates over a copy so entries can be removed during the loop.
                foreach (KeyValuePair<string, DateTime> kvp in s_lastPings.ToList())
                {
                    if (DateTime.Now.Subtract(kvp.Value).TotalHours > 8)
                    {
                        s_lastPings.TryRemove(kvp.Key, out DateTime removedTime);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogInformationalException(e);
            }
            // Clears the flag after the catch, so a run that logs an exception still lets later
            // runs proceed.
            Interlocked.Exchange(ref s_tempFileCleanupRunning, 0);
        }

        public static void CleanupOrphanedFiles()
        {
            string tempDirectoryPath = WAConfigHelper.GetTempDirectoryPath();
            // Refuses to sweep unless the path contains "webaccesstemp" or "webaccess\temp" in any
            // case. This limits recursive deletion to a dedicated temp folder.
            if (!tempDirectoryPath.ToLower().Contains("webaccesstemp") && !tempDirectoryPath.ToLower().Contains("webaccess\\temp"))
            {
                Logger.LogMessage(Logger.LogLevel.Critical, "TempFileManager skipping folder {0} because it does not contain WebAccessTemp or end with WebAccess\\Temp", new object[]
                {
                    tempDirectoryPath
                });
                return;
            }
            CleanupOrphanedFiles(tempDirectoryPath);
        }

        private static void CleanupOrphanedFiles(string rootFolder)
        {
            try
            {
                // Breadth-first walk over (folder, depth) pairs, with the root at depth 0.
                Queue<Pair> queue = new Queue<Pair>();
                queue.Enqueue(new Pair(rootFolder, 0));
                while (queue.Count > 0)
                {
                    Pair pair = queue.Dequeue();
                    string folderPath = (string)pair.First;
                    int depth = (int)pair.Second;
                    DirectoryInfo directoryInfo = new DirectoryInfo(folderPath);
                    if (directoryInfo != null)
                    {
                        // Counts every listed item, including hidden, system and tracked ones that
                        // are skipped.
                        int itemCount = 0;
                        FileSystemInfo[] fileSystemInfos = directoryInfo.GetFileSystemInfos();
                        foreach (FileSystemInfo fileSystemInfo in fileSystemInfos)
                        {
                            itemCount++;
                            // Pauses 50 ms per item in persistent storage mode, spreading the file
                            // I/O out over time.
                            if (WebStorageUtil.PersistentStorageMode())
                            {
                                Thread.Sleep(50);
                            }
                            try
                            {
                                FileAttributes attributes = fileSystemInfo.Attributes;
                                // Hidden and system items are skipped, and such directories are
                                // not descended into.
                                if ((attributes & FileAttributes.System) == FileAttributes.System || (attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
                                {
                                    continue;
                                }
                                // Tracked paths are left to CleanupExpiredFiles; a tracked
                                // directory is not descended into either.
                                if (TempFileManager.ContainsPath(fileSystemInfo.FullName))
                                {
                                    continue;
                                }
                                if ((attributes & FileAttributes.Directory) == FileAttributes.Directory)
                                {
                                    queue.Enqueue(new Pair(fileSystemInfo.FullName, depth + 1));
                                    continue;
                                }
                                // Untracked files are deleted once their last write is older than
                                // the expiry. With 30 minutes, a file last written 45 minutes ago
                                // is deleted.
                                if (DateTime.UtcNow.Subtract(fileSystemInfo.LastWriteTimeUtc).TotalMinutes > (double)tempFileExpirationMinutes)
                                {
                                    Logger.LogMessage(Logger.LogLevel.Informational, "TempFileManager deleting orphaned file " + fileSystemInfo.FullName, Array.Empty<object>());
                                    fileSystemInfo.Delete();
                                }
                            }
                            catch (Exception e)
                            {
                                Logger.LogImportantException(e);
                            }
                        }
                        // Only folders at depth 2 or deeper are removed, never the root or its
                        // direct children. The folder must also have listed no items and have a
                        // last write older than the expiry. A folder whose files are deleted in
                        // this pass still counted those files, so it can be removed only on a
                        // later run.
                        if (depth > 1 && itemCount == 0 && DateTime.UtcNow.Subtract(directoryInfo.LastWriteTimeUtc).TotalMinutes > (double)tempFileExpirationMinutes)
                        {
                            Logger.LogMessage(Logger.LogLevel.Informational, "TempFileManager deleting orphaned directory " + directoryInfo.FullName, Array.Empty<object>());
                            directoryInfo.Delete();
                        }
                    }
                }
            }
            catch (Exception e2)
            {
                Logger.LogCriticalException(e2);
            }
        }

        public static void CleanupExpiredFiles()
        {
            try
            {
                Dictionary<string, int> deleteAttempt = new Dictionary<string, int>();
                // Works from a snapshot and first records how many seconds each expired path is
                // overdue.
                foreach (KeyValuePair<string, TempFile> kvp in tempPaths.ToArray())
                {
                    if (kvp.Value.Expires < DateTime.UtcNow)
                    {
                        deleteAttempt[kvp.Key] = (int)DateTime.UtcNow.Subtract(kvp.Value.Expires).TotalSeconds;
                    }
                }
                foreach (string path in deleteAttempt.Keys)
                {
                    try
                    {
                        bool success = false;
                        // Directories are deleted recursively. success is set before the delete
                        // call, so a throwing delete skips removal in the catch and the path is
                        // retried next run.
                        if (Directory.Exists(path))
                        {
                            Logger.LogMessage(Logger.LogLevel.Informational, "TempFileManager deleting expired directory " + path, Array.Empty<object>());
                            success = true;
                            Directory.Delete(path, true);
                        }
                        else if (File.Exists(path))
                        {
                            Logger.LogMessage(Logger.LogLevel.Informational, "TempFileManager deleting expired file " + path, Array.Empty<object>());
                            success = true;
                            File.Delete(path);
                        }
                        // When the path no longer exists, the entry is kept until it is overdue by
                        // more than three times the expiry. With 30 minutes, that is 5400 seconds
                        // past Expires.
                        bool shouldRemove = false;
                        if (success)
                        {
                            shouldRemove = true;
                        }
                        else if (deleteAttempt[path] > tempFileExpirationMinutes * 60 * 3)
                        {
                            shouldRemove = true;
                        }
                        if (shouldRemove)
                        {
                            tempPaths.TryRemove(path, out TempFile removed);
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.LogImportantException(e);
                    }
                    // Pauses 50 ms per processed path in persistent storage mode, whether or not
                    // the delete succeeded.
                    if (WebStorageUtil.PersistentStorageMode())
                    {
                        Thread.Sleep(50);
                    }
                }
            }
            catch (Exception e2)
            {
                Logger.LogCriticalException(e2);
            }
        }
    }
}
