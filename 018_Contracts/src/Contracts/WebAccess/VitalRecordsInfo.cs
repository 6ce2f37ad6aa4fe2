using System;

namespace Contracts.WebAccess
{
    /// <summary>
    /// The vital records review of a record folder or record: its review cycle or interval and the
    /// last and next review dates (short date strings).
    /// </summary>
    [Serializable]
    public class VitalRecordsInfo
    {
        public bool HasReviewCycle { get; set; }
        public bool HasReviewInterval { get; set; }
        public int ReviewIntervalUnit { get; set; }
        public int ReviewInterval { get; set; }
        public ReviewCycleInfo ReviewCycleInfo { get; set; } = new ReviewCycleInfo();
        public string LastReviewDate { get; set; }
        public string NextReviewDate { get; set; }
        public bool NeedReview { get; set; }
    }
}
