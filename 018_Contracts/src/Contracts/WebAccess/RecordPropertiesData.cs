using System;
using System.Collections.Generic;

namespace Contracts.WebAccess
{
    /// <summary>
    /// Records-management properties of a record series, record folder or record, as shown in the
    /// record properties dialog.
    /// </summary>
    [Serializable]
    public class RecordPropertiesData
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public string FilingDate { get; set; }
        public bool IsSeries { get; set; }
        public bool IsRecordFolder { get; set; }
        public bool ParentIsSeries { get; set; }
        public bool InRecordSeries { get; set; }
        public bool UnderRecordFolder { get; set; }
        public bool IsPermanent { get; set; }
        public bool IsFrozen { get; set; }
        public bool IsNARA { get; set; }
        public bool IsRetentionInherited { get; set; }
        public bool IsCutoffCriterionInherited { get; set; }
        public bool CutoffTriggerWithAnyEvent { get; set; }
        public bool HideFilingDateAndCutoff { get; set; }
        public LifeCycleInfo LifeCycleInfo { get; set; } = new LifeCycleInfo();
        public List<FreezeStatusInfo> FreezeInfo { get; set; } = new List<FreezeStatusInfo>();
        public CutoffInstructionInfo CutoffInstructionInfo { get; set; } = new CutoffInstructionInfo();
        public RetentionScheduleInfo RetentionScheduleInfo { get; set; } = new RetentionScheduleInfo();
        public VitalRecordsInfo VitalRecordsInfo { get; set; } = new VitalRecordsInfo();
        public DispositionAuthorityInfo DispositionAuthorityInfo { get; set; } = new DispositionAuthorityInfo();
    }
}
