/*
 * Serializable progress record: id, account, operation type, start time and percent completed.
 */
using System;

namespace Obnevio.WebAccess.Common.Management
{
    [Serializable()]
    public class WebLongOperation
    {
        public String ID;
        public String AccountName;
        public WebOperationType OperationType;
        public WebDateTime StartedTime;
        public int CompletedPercent;
    }
}
