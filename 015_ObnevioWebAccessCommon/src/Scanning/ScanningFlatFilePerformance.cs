/*
 * Collects scanning counters in memory and keeps a flat text file rewritten with their current
 * values. The first notification of any kind opens the file and starts a repeating timer, and each
 * tick overwrites the whole file from the start. The file path and tick interval come from the
 * attributes dictionary, usually filled by the two-argument constructor. Notification methods only
 * change the counters, and the timer's Elapsed handler does all file writing.
 */
using System;
using System.IO;
using System.Timers;
using System.Collections.Generic;
using System.Text;

namespace Obnevio.WebAccess.Common.Scanning
{
    /// <summary>
    /// Logs flat file entries about the performance of Scanning Services.
    /// </summary>
    public class ScanningFlatFilePerformance : IScanningPerformance
    {
        private object fileLock = new object();
        private FileStream fileStream;
        private StreamWriter streamWriter;
        private System.Timers.Timer timer;
        /// <summary>
        /// Backing store for File and Timer under the keys "file" and "timer"; the parameterless
        /// constructor leaves it empty so both fall back to defaults.
        /// </summary>
        private Dictionary<string, object> attributes = new Dictionary<string, object>();
        private long totalLogins;
        private long currentLogins;
        private long totalDocuments;
        private long totalScanningCalls;
        private long totalPageImports;
        private long currentPageImports;
        private long totalPageFileImports;
        private long currentPageFileImports;
        private long totalSessionTimeouts;

        public ScanningFlatFilePerformance()
        {
        }

        /// <summary>
        /// timerInterval becomes the System.Timers.Timer interval in milliseconds.
        /// </summary>
        public ScanningFlatFilePerformance(string file, int timerInterval)
        {
            attributes["file"] = file;
            attributes["timer"] = timerInterval;
        }

        protected internal Dictionary<string, object> Attributes
        {
            get
            {
                return attributes;
            }
        }

        protected internal string File
        {
            get
            {
                if (!attributes.ContainsKey("file"))
                {
                    return null;
                }
                return (string)attributes["file"];
            }
            set
            {
                attributes["file"] = value;
            }
        }

        protected internal int Timer
        {
            get
            {
                if (!attributes.ContainsKey("timer"))
                {
                    // No "timer" entry means a 200 ms tick.
                    return 200;
                }
                return (int)attributes["timer"];
            }
            set
            {
                attributes["timer"] = value;
            }
        }

        /// <summary>
        /// Double-checked lock: the outer null test skips locking once set up, and the inner test
        /// keeps two racing first calls from each opening the file and starting a timer.
        /// </summary>
        private void Initialize()
        {
            if (fileStream == null)
            {
                lock (fileLock)
                {
                    if (fileStream == null)
                    {
                        if (String.IsNullOrEmpty(File))
                        {
                            // A null or empty path is replaced by a new temp file, and the path is
                            // stored back so File reports where output goes.
                            File = Path.GetTempFileName();
                        }

                        // OpenOrCreate keeps any existing content, and WriteFile later truncates
                        // it to the latest snapshot.
                        fileStream = new System.IO.FileStream(File, FileMode.OpenOrCreate);
                        streamWriter = new StreamWriter(fileStream, System.Text.Encoding.UTF8);

                        timer = new System.Timers.Timer(Timer);
                        timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
                        // AutoReset is left at its default of true, so Elapsed keeps firing every
                        // Timer milliseconds.
                        timer.Enabled = true;
                    }
                }
            }
        }

        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            WriteFile();
        }

        private void WriteFile()
        {
            //Move to beginning of file.
            fileStream.Seek(0, System.IO.SeekOrigin.Begin);

            streamWriter.WriteLine("Total Logins: {0}", totalLogins);
            streamWriter.WriteLine("Current Logins: {0}", currentLogins);
            streamWriter.WriteLine("Total Documents: {0}", totalDocuments);
            streamWriter.WriteLine("Total Scanning Calls: {0}", totalScanningCalls);
            streamWriter.WriteLine("Total Page Imports: {0}", totalPageImports);
            streamWriter.WriteLine("Current Page Imports: {0}", currentPageImports);
            streamWriter.WriteLine("Total Page File Imports: {0}", totalPageFileImports);
            streamWriter.WriteLine("Current Page File Imports: {0}", currentPageFileImports);
            streamWriter.WriteLine("Total Session Timeouts: {0}", totalSessionTimeouts);

            //Flush stream writer and stream.
            streamWriter.Flush();
            // The writer must be flushed before SetLength below, because Position only counts
            // bytes that have reached the stream.
            fileStream.Flush();

            //Drop any leftover text from a longer previous write.
            fileStream.SetLength(fileStream.Position);
        }

        #region IScanningPerformance Members

        /// <summary>
        /// Each notification calls Initialize first, so whichever event arrives first starts the
        /// file and timer.
        /// </summary>
        void IScanningPerformance.NotifyScanningLogin()
        {
            Initialize();
            totalLogins++;
            currentLogins++;
        }

        void IScanningPerformance.NotifyScanningLogout()
        {
            Initialize();
            currentLogins--;
        }

        void IScanningPerformance.NotifyDocumentCreated()
        {
            Initialize();
            totalDocuments++;
        }

        void IScanningPerformance.NotifyScanningCall()
        {
            Initialize();
            totalScanningCalls++;
        }

        /// <summary>
        /// pages moves the file-import counters, while the page-import counters move by one per
        /// call; importing 5 pages adds 5 to totalPageFileImports and 1 to totalPageImports.
        /// </summary>
        void IScanningPerformance.NotifyPageImport(long pages)
        {
            Initialize();
            currentPageFileImports += pages;
            totalPageFileImports += pages;
            totalPageImports++;
            currentPageImports++;
        }

        /// <summary>
        /// Passing the same pages value as the matching NotifyPageImport returns both current
        /// counters to their earlier values.
        /// </summary>
        void IScanningPerformance.NotifyPageImportEnded(long pages)
        {
            Initialize();
            currentPageFileImports -= pages;
            currentPageImports--;
        }

        /// <summary>
        /// A timeout reduces currentLogins like a logout and also counts as a session timeout.
        /// </summary>
        void IScanningPerformance.NotifyScanSessionTimeout()
        {
            Initialize();
            currentLogins--;
            totalSessionTimeouts++;
        }

        #endregion
    }
}
