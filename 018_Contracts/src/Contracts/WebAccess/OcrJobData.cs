using System;
using System.Collections.Generic;
using Obnevio.DistributedProcessing.Common;

namespace Contracts.WebAccess
{
    /// <summary>
    /// Status of one OCR job of the user as the OCR status dialog lists it; status is a
    /// DccJobStatus value, the counts and times are display strings.
    /// </summary>
    [Serializable]
    public class OcrJobData
    {
        public int status;
        public string datetime;
        public string jobNo;
        public JobId jobId;
        public string pages;
        public string documents;
        public string duration;
        public List<string> jobErrors;
    }
}
