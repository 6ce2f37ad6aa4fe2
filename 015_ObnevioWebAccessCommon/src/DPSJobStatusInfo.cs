using System;
using System.Collections.Generic;
using Obnevio.DistributedProcessing.Common;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// An OCR job the user sent to the distributed processing scheduler: its id, when it was
    /// sent, the documents it covers and their page count.
    /// </summary>
    public class DPSJobStatusInfo
    {
        public JobId id;
        public DateTime time;
        public List<int> docs;
        public int pages;
        public string clientJobKey;

        public DPSJobStatusInfo()
        {
        }

        public DPSJobStatusInfo(JobId jobId, DateTime sentTime, List<int> documentIds, int pageCount)
        {
            id = jobId;
            time = sentTime;
            docs = documentIds;
            pages = pageCount;
        }
    }
}
