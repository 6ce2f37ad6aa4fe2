// Stand-in for the repository's older COM API (LFSO91Lib): the LFAuditEvent object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFAuditEvent
    {
        public void SetAuditReason(LFAuditReason p0)
        {
            throw new System.NotSupportedException("LFAuditEvent.SetAuditReason is not kept by the repository store stand-in.");
        }
        public Audit_Event EventType { get; set; }
        public object Format { get; set; }
        public string PageRange { get; set; }
        public string Watermark { get; set; }
        public void ReportAuditEvent(object p0, string p1)
        {
            throw new System.NotSupportedException("LFAuditEvent.ReportAuditEvent is not kept by the repository store stand-in.");
        }
    }
}
