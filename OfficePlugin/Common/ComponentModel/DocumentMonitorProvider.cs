using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Obnevio.OfficePlugin.Base;
using Obnevio.OfficePlugin.Base.Utility;

namespace Obnevio.OfficePlugin.Common.ComponentModel
{
    public delegate void MonitorHandler(DocIdentity docId, string fullPath);

    /// <summary>The active document and its local file.</summary>
    public class MonitorInfo
    {
        public DocIdentity DocumentId { get; set; }
        public string FullPath { get; set; }
    }

    public interface IMonitorHost
    {
        MonitorInfo GetMonitorInfo();
    }

    /// <summary>
    /// Watches the host's active document every few seconds (MonitorInterval): a changed file
    /// means the user saved it (AfterSave), a new path that it was saved as another file
    /// (AfterSaveAs); otherwise unsaved changes since the last repository save are offered for a
    /// scheduled save (Schedule). Nothing is reported in silent mode.
    /// </summary>
    public sealed class DocumentMonitorProvider : IDisposable
    {
        private readonly IMonitorHost host;
        private readonly Dictionary<DocIdentity, Tuple<string, string>> checksums = new Dictionary<DocIdentity, Tuple<string, string>>();
        private Timer timer;
        private int busy;

        public DocumentMonitorProvider(IMonitorHost host)
        {
            this.host = host;
            var interval = TimeSpan.FromSeconds(OPSettings.MonitorInterval);
            timer = new Timer(Tick, null, interval, interval);
        }

        public event MonitorHandler AfterSave;
        public event MonitorHandler AfterSaveAs;
        public event MonitorHandler Schedule;

        public bool SilentMode { get; set; }

        private static string Checksum(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return string.Empty;
            var info = new FileInfo(path);
            return info.Length + "@" + info.LastWriteTimeUtc.Ticks;
        }

        /// <summary>
        /// Takes the document's file as it is now as seen, so that a save the add-in made itself
        /// is not reported.
        /// </summary>
        public void ResetMonitorChecksum(MonitorInfo info)
        {
            if (info == null || info.DocumentId == null)
                return;
            lock (checksums)
                checksums[info.DocumentId] = Tuple.Create(info.FullPath, Checksum(info.FullPath));
        }

        private void Tick(object state)
        {
            if (SilentMode || Interlocked.Exchange(ref busy, 1) == 1)
                return;
            try
            {
                var info = host.GetMonitorInfo();
                if (info == null || info.DocumentId == null)
                    return;
                var checksum = Checksum(info.FullPath);
                Tuple<string, string> seen;
                lock (checksums)
                {
                    checksums.TryGetValue(info.DocumentId, out seen);
                    checksums[info.DocumentId] = Tuple.Create(info.FullPath, checksum);
                }
                if (seen == null)
                    return;
                MonitorHandler handler = null;
                if (!LongPath.AreTheSamePath(seen.Item1, info.FullPath))
                    handler = AfterSaveAs;
                else if (seen.Item2 != checksum)
                    handler = AfterSave;
                else if (info.DocumentId.HasChangesFromLastSuccessSave)
                    handler = Schedule;
                if (handler != null)
                    handler(info.DocumentId, info.FullPath);
            }
            catch (Exception ex)
            {
                EventLogger.TraceDebug(ex);
            }
            finally
            {
                Interlocked.Exchange(ref busy, 0);
            }
        }

        public void Dispose()
        {
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }
        }
    }
}
