namespace WebAuditReport
{
    /// <summary>
    /// What the report grid's pager shows: page controls, the count of events, or nothing.
    /// </summary>
    public enum PagerType
    {
        SHOW_PAGER_CONTROL,
        SHOW_PAGER_INFO,
        NO_PAGER_INFO,
    }
}
