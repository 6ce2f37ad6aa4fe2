namespace WebAuditConfig
{
    /// <summary>
    /// A date range of the wizard: Type is a RangeType; for ABSOLUTE the times are dates, for
    /// BYAGE StartTime is the number of days as a string.
    /// </summary>
    public class WizardSearchableDataInfo
    {
        public int Type { get; set; }
        public object StartTime { get; set; }
        public object EndTime { get; set; }
    }
}
