using System;

namespace Contracts.WebAccess
{
    /// <summary>
    /// One transfer step of a record's retention schedule; Instructions is the retention
    /// instruction as a number, the dates come both as values and as display strings.
    /// </summary>
    [Serializable]
    public class TransferLocationInfo
    {
        public int Id { get; set; }
        public int Index { get; set; }
        public int Instructions { get; set; }
        public int LocationId { get; set; }
        public string LocationName { get; set; }
        public int RetentionMonths { get; set; }
        public bool Transferred { get; set; }
        public DateTime? ActualDate { get; set; }
        public string ActualDateString { get; set; }
        public DateTime? ProjectedDate { get; set; }
        public string ProjectedDateString { get; set; }
    }
}
