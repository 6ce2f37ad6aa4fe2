namespace WebAuditReport.ChartControl
{
    /// <summary>
    /// How a chart draws its counts (the chart's style list, in this order).
    /// </summary>
    public enum ChartStyle
    {
        Rectangle,
        Line,
    }
}
