using System;
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Records;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// A records management location as the dialogs and reports show it.
    /// </summary>
    public class RMLocation
    {
        public String Location = String.Empty;
        public String Description = String.Empty;
        public String Address = String.Empty;
        public String Contact1 = String.Empty;
        public String Phone1 = String.Empty;
        public String Email1 = String.Empty;
        public String Contact2 = String.Empty;
        public String Phone2 = String.Empty;
        public String Email2 = String.Empty;
        public String Fax = String.Empty;

        public RMLocation(LocationInfo location)
        {
            Location = location.Name;
            Description = location.Description;
            Address = location.Address;
            Contact1 = location.Contact1;
            Phone1 = location.Phone1;
            Email1 = location.Email1;
            Contact2 = location.Contact2;
            Phone2 = location.Phone2;
            Email2 = location.Email2;
            Fax = location.Fax;
        }
    }

    /// <summary>
    /// One transfer of a retention schedule: how many months the records stay at the location.
    /// </summary>
    public class RMTransfer
    {
        public Int32 Duration = 0;
        public RMLocation RMLocation = null;
        public RetentionInstructions RetentionInstruction = RetentionInstructions.Indeterminate;

        public RMTransfer(TransferInfo transfer, ISession session)
        {
            Duration = transfer.RetentionMonths;
            RetentionInstruction = transfer.Instructions;
            RMLocation = new RMLocation(Location.GetInfo(transfer.LocationId, session));
        }
    }

    /// <summary>
    /// The records management information of a record series, record folder or record, flattened for
    /// the dialogs, the records management service and the file plan: its review, cutoff criterion,
    /// retention schedule and freezes. A record takes review, cutoff, permanence, authority and filing
    /// date from its record folder, and its retention from its own schedule when it has one.
    /// </summary>
    public partial class RMInfo
    {
        public Boolean IsValid = false;
        public Boolean IsSeries = false;
        public Boolean IsRecordFolder = false;
        public Boolean UnderRecordFolder = false;
        public Boolean ParentIsSeries = false;
        public Boolean IsPermanent = false;
        public Boolean IsFrozen = false;
        public Boolean IsCutoffCriterionInherited = false;
        public Boolean IsRetentionInherited = false;

        public String SeriesName;
        public String EntryName;
        public String EntryPath;
        public String Authority;
        public String Code;
        public String SeriesDescription;

        public Boolean HasReviewCycle = false;
        public Int32 ReviewCycleId = 0;
        public String ReviewCycleCode;
        public String ReviewCycleDescription;
        public ReviewIntervalUnit ReviewIntervalUnit = ReviewIntervalUnit.None;
        public Int32 ReviewInterval = 0;
        public DateTime LastReviewDate = DateTime.MinValue;
        public DateTime NextReviewDate = DateTime.MinValue;

        public DateTime? FilingDate;

        public Boolean HasCutoffCriterion = false;
        public Int32 CutoffId = 0;
        public String CutoffName;
        public String CutoffDescription;
        public String CutoffCycleCode;
        public String CutoffCycleDescription;
        public List<String> CutoffCriterionEvents = new List<String>();
        public RetentionType CutoffDispositionType = RetentionType.Unknown;
        public Boolean CutoffTriggerWithAnyEvent = false;
        public String CutoffTriggerDocumentRelationship;
        public RetentionTriggerAction CutoffTriggerAction;
        public RMLocation CutoffTriggerLocation = null;
        public Int32 Interval = 0;

        public Boolean HasRetentionSchedule = false;
        public Int32 RetentionId = 0;
        public String RetentionName;
        public String RetentionDescription;
        public Int32 RetentionHoldDuration = 0;
        public List<RMTransfer> RMTransfers = new List<RMTransfer>();
        public DispositionType FinalDispositionAction = DispositionType.Indeterminate;
        public RMLocation FinalDispositionLocation = null;
        public Boolean KeepMetadata = false;
        public Boolean DeleteMetadata = false;
        public Boolean RequireSuperseded = false;
        public String AlternateScheduleName;
        public String AltTriggerEventName;

        public List<FreezeInfo> FreezeInfo = new List<FreezeInfo>();

        /// <summary>The records of a record folder that have a schedule of their own; null when there are none.</summary>
        public RMInfo[] IndependentRecords = null;
        public Boolean IsIndependentRecord = false;

        public String EntryTypeString;

        private RMInfo(EntryInfo entry)
        {
            IsValid = true;
            EntryName = entry.Name;
            EntryPath = entry.Path;
            switch (entry.EntryType)
            {
                case EntryType.Document:
                    EntryTypeString = Resources.StringTable.GetString("DOCUMENT");
                    break;
                case EntryType.RecordSeries:
                    EntryTypeString = Resources.StringTable.GetString("RECORD_SERIES");
                    break;
                default:
                    EntryTypeString = Resources.StringTable.GetString("RECORD_FOLDER");
                    break;
            }
            EntryInfo parent = entry.Id == 1 ? null : entry.GetParentFolder();
            ParentIsSeries = parent != null && parent.EntryType == EntryType.RecordSeries;
            FreezeInfo = Freeze.GetFreezes(entry.Id, entry.Session).Cast<FreezeInfo>().ToList();
            IsFrozen = FreezeInfo.Count > 0;
        }

        /// <summary>A record series: its code, name (without the code), description and the defaults for its record folders.</summary>
        internal RMInfo(RecordSeriesInfo series)
            : this((EntryInfo)series)
        {
            IsSeries = true;
            RecordSeriesProperties rsp = series.GetSeriesProperties();
            Code = rsp.Code;
            // A series is named "{code} {name}"; the name alone is shown so that it can be edited.
            SeriesName = series.Name;
            if (Code.Length > 0 && SeriesName.IndexOf(Code) == 0)
            {
                SeriesName = SeriesName.Substring(Code.Length).Trim();
            }
            SeriesDescription = series.Comment;
            IsPermanent = rsp.IsPermanent;
            Authority = rsp.DispositionAuthority;
            FillReview(rsp.GetReviewCycle(), rsp.ReviewIntervalUnit, rsp.ReviewInterval);
            FillCutoff(rsp.CutoffCriterionId > 0 ? CutoffCriterion.GetInfo(rsp.CutoffCriterionId, series.Session) : null, series.Session);
            FillRetention(rsp.DispositionScheduleId, series.Session);
        }

        /// <summary>A record folder, with its independent records when asked for.</summary>
        internal RMInfo(FolderInfo folder, bool withIndependentRecords)
            : this((EntryInfo)folder)
        {
            IsRecordFolder = true;
            RecordFolderProperties rfp = folder.GetRFProperties();
            IsPermanent = rfp.IsPermanent;
            Authority = rfp.DispositionAuthority;
            FilingDate = rfp.FilingDate == default(DateTime) ? (DateTime?)null : rfp.FilingDate;
            FillReview(rfp.GetReviewCycle(), rfp.ReviewIntervalUnit, rfp.ReviewInterval);
            FillCutoff(rfp.GetCutoffCriterion(), folder.Session);
            FillRetention(rfp.ActiveDispositionScheduleId, folder.Session);
            if (withIndependentRecords)
            {
                var records = new List<RMInfo>();
                foreach (EntryInfo e in IndependentRecordEntries(folder))
                {
                    records.Add(new RMInfo((DocumentInfo)e, true));
                }
                IndependentRecords = records.Count > 0 ? records.ToArray() : null;
            }
        }

        /// <summary>A record. An independent record (listed under its folder) shows only its own retention.</summary>
        internal RMInfo(DocumentInfo document, bool independent)
            : this((EntryInfo)document)
        {
            IsIndependentRecord = independent;
            UnderRecordFolder = true;
            RecordProperties rp = document.GetRecordProperties();
            RecordFolderProperties rfp = rp.GetRecordFolderInfo().GetRFProperties();
            IsCutoffCriterionInherited = rp.IsCutoffCriterionInherited;
            IsRetentionInherited = rp.DispositionScheduleId == 0;
            if (!independent)
            {
                FillReview(rfp.GetReviewCycle(), rfp.ReviewIntervalUnit, rfp.ReviewInterval);
                int cutoffId = rp.IsCutoffCriterionInherited ? rfp.CutoffCriterionId : rp.CutoffCriterionId;
                FillCutoff(cutoffId > 0 ? CutoffCriterion.GetInfo(cutoffId, document.Session) : null, document.Session);
                LastReviewDate = rp.LastReviewDate;
                if (HasReviewCycle || ReviewIntervalUnit != ReviewIntervalUnit.None)
                {
                    NextReviewDate = document.CalculateNextReviewDate(LastReviewDate != DateTime.MinValue ? LastReviewDate : rp.FilingDate);
                }
            }
            else
            {
                IsFrozen = false;
                FreezeInfo.Clear();
            }
            FillRetention(rp.ActiveDispositionScheduleId, document.Session);
            IsPermanent = rfp.IsPermanent;
            Authority = rfp.DispositionAuthority;
            FilingDate = rp.FilingDate == default(DateTime) ? (DateTime?)null : rp.FilingDate;
        }

        private static IEnumerable<EntryInfo> IndependentRecordEntries(FolderInfo folder)
        {
            var listing = new EntryListingSettings();
            listing.AddColumn(SystemColumn.Id);
            listing.AddColumn(SystemColumn.EntryType);
            var found = new List<EntryInfo>();
            using (FolderListing rows = folder.OpenFolderListing(listing))
            {
                foreach (EntryListingRow row in rows)
                {
                    EntryInfo e = Entry.GetEntryInfo((int)row[SystemColumn.Id], folder.Session);
                    var document = e as DocumentInfo;
                    if (document != null && document.IsRecord && document.GetRecordProperties().DispositionScheduleId != 0)
                    {
                        found.Add(document);
                    }
                    else if (e.EntryType == EntryType.Folder && !((FolderInfo)e).IsRecordFolder)
                    {
                        found.AddRange(IndependentRecordEntries((FolderInfo)e));
                    }
                }
            }
            return found;
        }

        private void FillReview(CalendarCycleInfo reviewCycle, ReviewIntervalUnit unit, int interval)
        {
            HasReviewCycle = reviewCycle != null;
            if (HasReviewCycle)
            {
                ReviewCycleId = reviewCycle.Id;
                ReviewCycleCode = reviewCycle.Code;
                ReviewCycleDescription = reviewCycle.Description;
            }
            else if (unit != ReviewIntervalUnit.None)
            {
                ReviewIntervalUnit = unit;
                ReviewInterval = interval;
            }
        }

        private void FillCutoff(ICutoffCriterionInfo cutoff, ISession session)
        {
            if (cutoff == null)
            {
                return;
            }
            HasCutoffCriterion = true;
            CutoffId = cutoff.Id;
            CutoffName = cutoff.Name;
            CutoffDescription = cutoff.Description;
            CutoffDispositionType = cutoff.RetentionType;
            CutoffTriggerWithAnyEvent = cutoff.IsEligibleByAnyEvent;
            if (cutoff.CalendarCycleId > 0)
            {
                CalendarCycleInfo cycle = CalendarCycle.GetInfo(cutoff.CalendarCycleId, session);
                CutoffCycleCode = cycle.Code;
                CutoffCycleDescription = cycle.Description;
            }
            if (cutoff.RetentionType == RetentionType.LinkedDisposition)
            {
                // The relationship is shown as "source:target", for example "Original:Revision".
                if (cutoff.TriggerLinkTypeId > 0)
                {
                    EntryLinkTypeInfo link = EntryLinkType.GetInfo(cutoff.TriggerLinkTypeId, session);
                    CutoffTriggerDocumentRelationship = link.SourceLabel + ":" + link.TargetLabel;
                }
                CutoffTriggerAction = cutoff.TriggerAction;
                if (cutoff.TriggerAction == RetentionTriggerAction.TransferSpecifiedLocation && cutoff.TriggerLocationId > 0)
                {
                    CutoffTriggerLocation = new RMLocation(Location.GetInfo(cutoff.TriggerLocationId, session));
                }
            }
            else if (cutoff.RetentionType == RetentionType.Interval || cutoff.RetentionType == RetentionType.IntervalAndEvent)
            {
                Interval = cutoff.Interval;
            }
            foreach (int eventId in cutoff.EventIds)
            {
                CutoffCriterionEvents.Add(Event.GetInfo(eventId, session).Name);
            }
        }

        private void FillRetention(int scheduleId, ISession session)
        {
            if (scheduleId <= 0)
            {
                return;
            }
            DispositionScheduleInfo schedule = DispositionSchedule.GetInfo(scheduleId, session);
            HasRetentionSchedule = true;
            RetentionId = schedule.Id;
            RetentionName = schedule.Name;
            RetentionDescription = schedule.Description;
            RetentionHoldDuration = schedule.RetentionMonths;
            foreach (TransferInfo transfer in schedule.Transfers)
            {
                RMTransfers.Add(new RMTransfer(transfer, session));
            }
            FinalDispositionAction = schedule.FinalDisposition;
            if (schedule.FinalLocationId > 0)
            {
                FinalDispositionLocation = new RMLocation(Location.GetInfo(schedule.FinalLocationId, session));
            }
            KeepMetadata = schedule.DispositionAction == RetentionInstructions.RetainMetaData || schedule.DispositionAction == RetentionInstructions.RetainAllData;
            DeleteMetadata = schedule.DispositionAction == RetentionInstructions.Destroy;
            if (schedule.HasAlternateSchedule)
            {
                AlternateScheduleName = DispositionSchedule.GetInfo(schedule.AlternateScheduleId, session).Name;
                if (schedule.AlternateScheduleTriggerEventId > 0)
                {
                    AltTriggerEventName = Event.GetInfo(schedule.AlternateScheduleTriggerEventId, session).Name;
                }
            }
        }
    }

    /// <summary>
    /// Reads the records management information of repository entries into RMInfo objects.
    /// </summary>
    public class RMHelper
    {
        /// <summary>
        /// A record series or record folder; any other folder is read as the record folder it is in.
        /// </summary>
        public static RMInfo GetRMInfo(FolderInfo folder, bool withIndependentRecords, WARepository repo)
        {
            if (folder.EntryType == EntryType.RecordSeries)
            {
                return new RMInfo(Folder.GetRecordSeriesInfo(folder.Id, repo.Session));
            }
            return new RMInfo(folder, withIndependentRecords);
        }

        public static RMInfo GetRMInfo(DocumentInfo document, WARepository repo)
        {
            return new RMInfo(document, false);
        }
    }
}
