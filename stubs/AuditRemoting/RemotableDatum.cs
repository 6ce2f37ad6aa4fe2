// Stand-in for the audit service's chart point: an x value, the series value (null without a series) and the count of events.
using System;

namespace AuditRemoting
{
    [Serializable]
    public class RemotableDatum
    {
        public object XAxis;
        public object Series;
        public int Value;
    }
}
