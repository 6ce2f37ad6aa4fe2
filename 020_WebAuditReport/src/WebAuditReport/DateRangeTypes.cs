namespace WebAuditReport
{
    /// <summary>
    /// The kinds of date range of a date filter, by their number in older saved ranges ("type#start#end").
    /// </summary>
    public enum DateRangeTypes
    {
        RANGE,
        BEGINNING,
        ENDING,
        BYAGE,
    }
}
