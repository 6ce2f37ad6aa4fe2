namespace Web.Util.Collections
{
    /// <summary>
    /// Used to bin dates into certain intervals.
    /// </summary>
    public enum BinType
    {
        /// <summary>
        /// Bin items updated today.
        /// </summary>
        Today,
    /// <summary>
    /// Bin items updated yesterday.
    /// </summary>
        Yesterday,
    /// <summary>
    /// Bin items updated on Saturday.
    /// </summary>
        Saturday,
    /// <summary>
    /// Bin items updated on Friday.
    /// </summary>
        Friday,
    /// <summary>
    /// Bin items updated on Thursday.
    /// </summary>
        Thursday,
    /// <summary>
    /// Bin items updated on Wednesday.
    /// </summary>
        Wednesday,
    /// <summary>
    /// Bin items updated on Tuesday.
    /// </summary>
        Tuesday,
    /// <summary>
    /// Bin items updated on Monday.
    /// </summary>
        Monday,
    /// <summary>
    /// Bin items updated on Sunday.
    /// </summary>
        Sunday,

    /// <summary>
    /// Bin items updated last week.
    /// </summary>
        LastWeek,
    /// <summary>
    /// Bin items updated two weeks ago.
    /// </summary>
        TwoWeeksAgo,
    /// <summary>
    /// Bin items updated three weeks ago.
    /// </summary>
        ThreeWeeksAgo,
    /// <summary>
    /// Bin items updated earlier this month.
    /// </summary>
        EarlierThisMonth,
    /// <summary>
    /// Bin items updated last month.
    /// </summary>
        LastMonth,
    /// <summary>
    /// Bin items updated earlier.
    /// </summary>
        Older
    }
}
