using Obnevio.WebAccess.Common.Imaging;
using Obnevio.WebAccess.Common.Util;
using System;
using System.Threading;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// Defines a queued export job consisting of a job key and DoExport object.
    /// </summary>
    internal sealed class ExportJob
    {
        /// <summary>
        /// The key of this job.
        /// </summary>
        public string JobKey { get; private set; }

        /// <summary>
        /// Jobs with equal priority fall back to TimeStamp order.
        /// </summary>
        public int Priority { get; set; }

        /// <summary>
        /// The timestamp is used to decide what's the priority of the job.
        /// If two jobs have the same priority, the one that was added earlier will be proceed first.
        /// </summary>
        public DateTime TimeStamp { get; private set; }

        /// <summary>
        /// The DoExport object which contains the parameters of creating the export.
        /// </summary>
        public DoExport DoExportObj { get; private set; }

        /// <summary>
        /// The System.Threading.EventWaitHandle object. Use the object to set off the completion signal of the export.
        /// </summary>
        public EventWaitHandle EventWaitHandleObj { get; private set; }

        public ExportJob(string jobKey, int priority, DoExport doExportObj, EventWaitHandle eventWaitHandleObj)
        {
            this.JobKey = jobKey;
            this.Priority = priority;
            // The timestamp is local time, taken when the job is created, not when it is queued or
            // run.
            this.TimeStamp = DateTime.Now;
            this.DoExportObj = doExportObj;
            // DoJob does not signal this handle; whoever runs the job must set it.
            this.EventWaitHandleObj = eventWaitHandleObj;
        }

        /// <summary>
        /// Proceed the export job.
        /// </summary>
        public void DoJob()
        {
            // Exceptions from the export propagate to the caller.
            this.DoExportObj.DoExportJob();
        }
    }
}
