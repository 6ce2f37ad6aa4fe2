namespace WebAuditReport
{
    /// <summary>
    /// The width of a chart's time buckets (the chart's time unit list, in this order).
    /// </summary>
    public enum DateTimeUnit
    {
        Hour,
        Day,
        Week,
        Month,
        Year,
    }
}
