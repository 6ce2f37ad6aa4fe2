/*
 * Converts records-management data from LFSO91Lib entries into plain objects with public fields.
 * RMHelper.GetRMInfo picks an RMInfo constructor by kind of entry: record series, record folder,
 * or record properties for other folders and documents. Each public RMInfo constructor first runs
 * the private one, which resets flags, creates the cutoff-event and transfer lists and sets a
 * localized entry-type label. It then calls FillData with the review cycle, cutoff, retention and
 * freeze data for that kind. Record folders also build a list of independent records, each its own
 * RMInfo, and RMTransfer and RMLocation copy transfer and location data field by field.
 */
using System;
using System.Collections.Generic;
using System.Text;

using LFSO91Lib;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Copies an LFLocation's name, description, address, two contacts and fax into strings;
    /// Location takes the LFLocation's Name.
    /// </summary>
    public class RMLocation
    {
        public string Location = String.Empty;
        public string Description = String.Empty;
        public string Address = String.Empty;
        public string Contact1 = String.Empty;
        public string Phone1 = String.Empty;
        public string Email1 = String.Empty;
        public string Contact2 = String.Empty;
        public string Phone2 = String.Empty;
        public string Email2 = String.Empty;
        public string Fax = String.Empty;

        /// <summary>
        /// Private, so an RMLocation can only be made from an LFLocation through the public
        /// constructor, which chains here.
        /// </summary>
        private RMLocation()
        {
            //Nothing;
        }

        /// <summary>
        /// Every member of location is read with no null check, so callers pass a non-null
        /// location; FillData checks FinalDispositionLocation before calling this.
        /// </summary>
        public RMLocation(LFLocation location)
            : this()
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
    /// One transfer step of a retention schedule: how long, the retention instruction, and the
    /// destination location wrapped in an RMLocation.
    /// </summary>
    public class RMTransfer
    {
        public Int32 Duration = 0;
        public RMLocation RMLocation = null;
        public Retention_Instruction RetentionInstruction = Retention_Instruction.Retention_Instruction_None;

        private RMTransfer()
        {
            //Nothing
        }
        
        public RMTransfer(LFTransfer transfer)
            : this()
        {
            Duration = transfer.Duration;
            RetentionInstruction = transfer.RetentionInstructions;
            // A new RMLocation is built for each transfer, so transfer.Location is read as soon as
            // the transfer is converted.
            RMLocation = new RMLocation(transfer.Location);
        }
        

    }

    /// <summary>
    /// Flat view of an entry's records-management state; groups of fields keep their defaults when
    /// the matching data is absent, and the Has flags show which groups FillData filled.
    /// </summary>
    public class RMInfo
    {
        public Boolean IsValid = false;
        public Boolean IsSeries = false;
        public Boolean IsRecordFolder = false;
        public Boolean IsPermanent = false;
        public Boolean IsFrozen = false;

        public String SeriesName;
        public String EntryName;
        public String EntryPath;
        public String Authority;
        public String Code;
        public String SeriesDescription;

        public Boolean HasReviewCycle = false;
        public String ReviewCycleCode;
        public String ReviewCycleDescription;
        public Review_Interval_Unit ReviewIntervalUnit = Review_Interval_Unit.Review_Interval_Unit_None;
        public Int32 ReviewInterval = 0;

        public System.DateTime FilingDate;

        public Boolean HasCutoffCriterion = false;
        
        //Cutoff Criterion Data
        public String CutoffName;
        public String CutoffDescription;
        public String CutoffCycleDescription;
        /// <summary>
        /// Names of the cutoff criterion's events in the criterion's order; an empty list, not
        /// null, when there is no criterion.
        /// </summary>
        public List<String> CutoffCriterionEvents;
        public Disposition_Type CutoffDispositionType;
        public Boolean CutoffTriggerWithAnyEvent = false;
        public String CutoffTriggerDocumentRelationship;
        public Disposition_Trigger_Action CutoffTriggerAction;
        public RMLocation CutoffTriggerLocation = null;
        /// <summary>
        /// Set only for the RecordInterval and DateEvent cutoff types; stays 0 for every other
        /// type.
        /// </summary>
        public Int32 Interval = 0;

        public String RetentionName;
        public String RetentionDescription;
        public Int32 RetentionHoldDuration = 0;
        /// <summary>
        /// One RMTransfer per transfer of the primary retention schedule; empty when there is no
        /// schedule or no transfers.
        /// </summary>
        public List<RMTransfer> RMTransfers;
        public Disposition_Action FinalDispositionAction;
        public RMLocation FinalDispositionLocation = null;
        public Boolean KeepMetadata = false;
        public Boolean RequireSuperseded = false;

        public String AlternateScheduleName;
        public String AltTriggerEventName;

        public String RetroScheduleName;


        //ScheduleInfo
        public Boolean HasRetentionSchedule = false;
        public Boolean HasRetroRetentionSchedule = false;
        
        /// <summary>
        /// Null unless a record folder's independent-record collection is non-empty; then it holds
        /// one RMInfo for each independent record that has a retention schedule, so the list can
        /// still be empty.
        /// </summary>
        public List<RMInfo> IndependentRecords = null;

        public Boolean IsIndependentRecord = false;

        public String EntryTypeString;

        /// <summary>
        /// Shared start of every public constructor: resets state and picks the label from the
        /// resource table by key; any entry type other than file, folder or series throws
        /// NotImplementedException.
        /// </summary>
        private RMInfo(ILFEntry entry)
        {
            IsSeries = false;
            IsRecordFolder = false;
            IsValid = false;
            CutoffCriterionEvents = new List<String>();
            RMTransfers = new List<RMTransfer>();
            HasCutoffCriterion = false;
            HasRetentionSchedule = false;
            HasRetroRetentionSchedule = false;

            Interval = 0;

            IndependentRecords = null;
            // Must be false here; the record constructor sets it afterwards but before FillData,
            // which reads it.
            IsIndependentRecord = false;

            switch (entry.EntryType)
            {
                case Entry_Type.Entry_Type_File:
                    EntryTypeString = Resources.StringTable.GetString("DOCUMENT");
                    break;
                case Entry_Type.Entry_Type_Folder:
                    EntryTypeString = Resources.StringTable.GetString("RECORD_FOLDER");
                    break;
                case Entry_Type.Entry_Type_Series:
                    EntryTypeString = Resources.StringTable.GetString("RECORD_SERIES");
                    break;
                default:
                    throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Record series carry no retroactive schedule, so null is passed and
        /// HasRetroRetentionSchedule stays false.
        /// </summary>
        public RMInfo(ILFEntry entry, LFRecordSeriesProperties rsp)
            : this(entry)
        {
            IsValid = true;
            IsSeries = true;
            IsRecordFolder = false;

            EntryName = entry.Name;
            EntryPath = entry.FullPath;

            FillData(rsp.ReviewCycle, rsp.CutoffCriterion, rsp.RetentionSchedule, null, rsp.FreezeData, rsp.ReviewIntervalUnit, rsp.ReviewInterval);

            IsPermanent = rsp.IsPermanent;
            Authority = rsp.Authority;
            Code = rsp.Code;
            
            
            /*************************************************************
             * Record Series Name is of the form {code} {name}
             * ===============================================
             * we want to separate this information so that we can allow the user to 
             * just change the name and concatonate back to the original.
             *************************************************************/
            SeriesName = rsp.Name;
            //if there is a code and the name begins with {code}, then remove this {code} from the name field
            if (Code.Length > 0 && SeriesName.IndexOf(Code) == 0)
            {
                // Example: Code "100" and name "100 Invoices" gives " Invoices" after Substring
                // and "Invoices" after Trim; a name not starting with the code is kept whole.
                SeriesName = SeriesName.Substring(Code.Length);

                //get rid of trailing and leading spaces
                SeriesName = SeriesName.Trim();
            }

            // The series description comes from the entry's comment, not from the series
            // properties.
            SeriesDescription = entry.Comment;
        }

        /// <summary>
        /// Record folders fill both primary and retroactive schedules and collect independent
        /// records; Code and SeriesName are left unset.
        /// </summary>
        public RMInfo(ILFEntry entry, LFRecordFolderProperties rfp)
            : this(entry)
        {
            IsValid = true;
            IsSeries = false;
            IsRecordFolder = true;
           

            EntryName = entry.Name;
            EntryPath = entry.FullPath;

            FillData(rfp.ReviewCycle, rfp.CutoffCriterion, rfp.RetentionSchedule, rfp.RetroRetentionSchedule, rfp.FreezeData, rfp.ReviewIntervalUnit, rfp.ReviewInterval);

            // Each independent record becomes an RMInfo through the three-argument record
            // constructor with independent set to true.
            FillIndependentRecords(rfp);
            
            IsPermanent = rfp.IsPermanent;
            Authority = rfp.Authority;

            FilingDate = rfp.FilingDate;
        }

        /// <summary>
        /// Review cycle, cutoff, review interval, permanence, authority and filing date come from
        /// the parent record folder; retention, retroactive schedule and freeze data come from the
        /// record itself.
        /// </summary>
        public RMInfo(ILFEntry entry, LFRecordProperties rp, Boolean independent)
            : this(entry)
        {
            IsValid = true;
            IsSeries = false;
            IsRecordFolder = false;
            

            EntryName = entry.Name;
            EntryPath = entry.FullPath;
            // Must be set before FillData: when true, FillData skips the review-cycle, freeze and
            // cutoff groups and fills only schedule data.
            IsIndependentRecord = independent;
            LFRecordFolderProperties rfp = rp.RecordFolder.RecordFolderProperties;
            
            FillData(rfp.ReviewCycle, rfp.CutoffCriterion, rp.RetentionSchedule, rp.RetroRetentionSchedule, rp.FreezeData, rfp.ReviewIntervalUnit, rfp.ReviewInterval);
            
            IsPermanent = rfp.IsPermanent;
            Authority = rfp.Authority;
            FilingDate = rfp.FilingDate;
        }

        /// <summary>
        /// A record reached this way is treated as not independent.
        /// </summary>
        public RMInfo(ILFEntry entry, LFRecordProperties rp) : this(entry, rp, false)
        {
        }

        /// <summary>
        /// Fills the review-cycle, freeze and cutoff groups only for entries that are not
        /// independent records; the primary and retroactive schedule groups are filled for every
        /// entry.
        /// </summary>
        private void FillData(LFCycle reviewCycle, LFCutoffCriterion cutoffCriterion, LFRetentionSchedule retentionSchedule, LFRetentionSchedule retroRetentionSchedule, LFFreezeData freezeData, Review_Interval_Unit reviewIntervalUnit, Int32 reviewInterval)
        {
            if (!IsIndependentRecord)
            {
                HasReviewCycle = (reviewCycle != null);

                // A review cycle wins over a bare interval: ReviewIntervalUnit and ReviewInterval
                // are set only when there is no cycle and the unit is not None.
                if (HasReviewCycle)
                {
                    ReviewCycleCode = reviewCycle.Code;
                    ReviewCycleDescription = reviewCycle.Description;
                }
                else if (reviewIntervalUnit != Review_Interval_Unit.Review_Interval_Unit_None)
                {
                    ReviewIntervalUnit = reviewIntervalUnit;
                    ReviewInterval = reviewInterval;
                }

                // Frozen only when freeze data exists and holds at least one item.
                IsFrozen = freezeData != null && freezeData.Count > 0;

                if (cutoffCriterion != null)
                {
                    HasCutoffCriterion = true;

                    CutoffName = cutoffCriterion.Name;
                    CutoffDescription = cutoffCriterion.Description;
                    CutoffDispositionType = cutoffCriterion.Type;
                    CutoffTriggerWithAnyEvent = cutoffCriterion.IsTriggerWithAnyEvent;

                    // The cutoff type decides which extra fields are filled: cycle types fill the
                    // cycle description, the document type fills the relationship and trigger
                    // action, and interval and date-event types fill Interval.
                    if (CutoffDispositionType == Disposition_Type.Disposition_Type_Cycle ||
                        CutoffDispositionType == Disposition_Type.Disposition_Type_Event_Cycle)
                    {
                        LFCycle cycle = cutoffCriterion.Cycle;

                        if (cycle != null)
                        {
                            CutoffCycleDescription = cycle.Description;
                        }
                    }
                    else if (CutoffDispositionType == Disposition_Type.Disposition_Type_Document)
                    {
                        LFLinkType linkType = cutoffCriterion.TriggerLinkType;
                        // Joins both link-type names with a colon, so source "Original" and target
                        // "Copy" give "Original:Copy".
                        CutoffTriggerDocumentRelationship = linkType.SourceName + ":" + linkType.TargetName;
                        CutoffTriggerAction = cutoffCriterion.TriggerAction;

                        // A trigger location is kept only for the move-or-copy action; for other
                        // actions CutoffTriggerLocation stays null.
                        if (CutoffTriggerAction == Disposition_Trigger_Action.Disposition_Trigger_Action_MoveOrCopy)
                        {
                            CutoffTriggerLocation = new RMLocation(cutoffCriterion.TriggerLocation);
                        }
                    }
                    else if (CutoffDispositionType == Disposition_Type.Disposition_Type_RecordInterval || CutoffDispositionType == Disposition_Type.Disposition_Type_DateEvent)
                    {
                        Interval = cutoffCriterion.Interval;
                    }


                    /*************************************************************************
                    * There are a variety of different cutoff trigger types, with a variety
                    * of different cutoff triggers.
                    * We store the list of events in the cutoffCriterion if necessary
                    *************************************************************************/
                    for (Int32 eventIndex = 1; eventIndex <= cutoffCriterion.Count; eventIndex++)
                    {
                        // The criterion's events are indexed from 1 through Count, so a count of 3
                        // reads items 1, 2 and 3.
                        CutoffCriterionEvents.Add(cutoffCriterion[eventIndex].Name);
                    }
                }
            }


            if (retentionSchedule != null)
            {
                /**
                * Within Retention Schedule, there can be one primary schedule, there can be an list
                * of default schedules (i.e. all described by the Retention Schedule)
                * 
                * However, there is only ever one retroactive retention schedule
                **/
                HasRetentionSchedule = true;

                RetentionName = retentionSchedule.Name;
                RetentionDescription = retentionSchedule.Description;
                RetentionHoldDuration = retentionSchedule.HoldDuration;

                // Transfers are also indexed from 1 through TransferCount inclusive.
                for (Int32 transferIndex = 1; transferIndex <= retentionSchedule.TransferCount; transferIndex++)
                {
                    RMTransfers.Add(new RMTransfer(retentionSchedule.get_Transfer(transferIndex)));
                }

                FinalDispositionAction = retentionSchedule.FinalDispositionAction;

                if (retentionSchedule.FinalDispositionLocation != null)
                {
                    FinalDispositionLocation = new RMLocation(retentionSchedule.FinalDispositionLocation);
                }

                // True only when the instruction equals Keep; any other value gives false.
                KeepMetadata = (retentionSchedule.KeepMetadata == Retention_Instruction.Retention_Instruction_Keep);

                // Always false after filling; nothing in this code reads it from the schedule.
                RequireSuperseded = false;

                ILFRetentionSchedule alternateSchedule = retentionSchedule.AltRetentionSchedule;

                if (alternateSchedule != null)
                {
                    AlternateScheduleName = alternateSchedule.Name;

                    // The trigger event is read from the primary schedule, and only when an
                    // alternate schedule exists.
                    ILFEvent triggerEvent = retentionSchedule.TriggerEvent;
                    if (triggerEvent != null)
                    {
                        AltTriggerEventName = triggerEvent.Name;
                    }
                }
            }

            if (retroRetentionSchedule != null)
            {
                HasRetroRetentionSchedule = true;

                // Only the retroactive schedule's name is kept.
                RetroScheduleName = retroRetentionSchedule.Name;
            }
        }

        /// <summary>
        /// Leaves IndependentRecords null when the collection is null or empty; otherwise creates
        /// the list and adds only records with a retention schedule.
        /// </summary>
        private void FillIndependentRecords(LFRecordFolderProperties rfp)
        {
            ILFCollection collection = rfp.GetIndependentRecords();

            if (collection == null || collection.Count == 0)
            {
                return;
            }

            IndependentRecords = new List<RMInfo>();

            foreach (ILFRecordProperties r in collection)
            {
                ILFRetentionSchedule rs = r.RetentionSchedule;
                if (rs != null)
                {
                    // The record is cast to ILFEntry and converted from that entry's own
                    // RecordProperties.
                    ILFEntry entry = (ILFEntry)r.Record;
                    IndependentRecords.Add(new RMInfo(entry, entry.RecordProperties, true));
                }
            }
        }
    }

    /// <summary>
    /// This class provides data access helper functions to convert records management
    /// information in an LFSO SDK entity into a simpler data object which is more
    /// easily adapted to the clientside webaccess system
    /// </summary>
    public class RMHelper
    {
        /// <summary>
        /// Series is checked before record folder; a folder that is neither is converted through
        /// its record properties.
        /// </summary>
        public static RMInfo GetRMInfo(LFFolder folder)
        {
            if (folder.IsRecordSeries)
            {
                return new RMInfo((ILFEntry)folder, folder.RecordSeriesProperties);
            }

            if (folder.IsRecordFolder)
            {
                return new RMInfo((ILFEntry)folder, folder.RecordFolderProperties);
            }

            return new RMInfo((ILFEntry)folder, folder.RecordProperties);
        }

        /// <summary>
        /// Documents are always converted as records, never as independent ones.
        /// </summary>
        public static RMInfo GetRMInfo(LFDocument doc)
        {
            return new RMInfo((ILFEntry)doc, doc.RecordProperties);
        }

    }
}
