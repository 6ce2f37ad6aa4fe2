/*
 * Answers retention-management questions for a records UI about either a record folder or a single
 * record: which disposition actions the current user may take, which sections to show, and the
 * display text and table rows for dates, status and transfer steps. Each public method takes an
 * untyped object, tests it against ILFRecordFolderProperties first and ILFRecordProperties second,
 * and hands it to a private overload for that type; any other input, including null, gets false,
 * an empty string or an empty list. Folder overloads combine the folder's cutoff criterion, freeze
 * data, retention schedule, the user's effective rights on the folder and the connection's
 * manage-retention privilege. Record overloads mirror them, with several fixed results and some
 * checks that read the owning folder's properties. The class has no fields, so every answer comes
 * from calls made on that invocation.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Obnevio.WebAccess.Common.Util;
using LFSO91Lib;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// All members are static and the class keeps no fields, so calls can run in any order and
    /// share no state.
    /// </summary>
    public class RecordFolderHelper
    {
        /// <summary>
        /// The folder interface is tested before the record interface, so an object implementing
        /// both is handled as a folder; null fails both `is` tests and yields false, the same as an
        /// unrelated type.
        /// </summary>
        public static bool AllowClose(object prop)
        {
            if (prop is ILFRecordFolderProperties)
            {
                return AllowClose(prop as ILFRecordFolderProperties);
            }
            else if (prop is ILFRecordProperties)
            {
                return AllowClose(prop as ILFRecordProperties);
            }
            return false;
        }

        public static bool AllowReopen(object prop)
        {
            if (prop is ILFRecordFolderProperties)
            {
                return AllowReopen(prop as ILFRecordFolderProperties);
            }
            else if (prop is ILFRecordProperties)
            {
                return AllowReopen(prop as ILFRecordProperties);
            }
            return false;
        }

        public static bool AllowModifyEventDates(object prop)
        {
            if (prop is ILFRecordFolderProperties)
            {
                return AllowModifyEventDates(prop as ILFRecordFolderProperties);
            }
            else if (prop is ILFRecordProperties)
            {
                return AllowModifyEventDates(prop as ILFRecordProperties);
            }
            return false;
        }

        public static bool AllowCutoff(object prop)
        {
            if (prop is ILFRecordFolderProperties)
            {
                return AllowCutoff(prop as ILFRecordFolderProperties);
            }
            else if (prop is ILFRecordProperties)
            {
                return AllowCutoff(prop as ILFRecordProperties);
            }
            return false;
        }


        public static bool AllowUncutoff(object prop)
        {
            if (prop is ILFRecordFolderProperties)
            {
                return AllowUncutoff(prop as ILFRecordFolderProperties);
            }
            else if (prop is ILFRecordProperties)
            {
                return AllowUncutoff(prop as ILFRecordProperties);
            }
            return false;
        }

        public static bool AllowExportForTransfer(object prop)
        {
            if (prop is ILFRecordFolderProperties)
            {
                return AllowExportForTransfer(prop as ILFRecordFolderProperties);
            }
            else if (prop is ILFRecordProperties)
            {
                return AllowExportForTransfer(prop as ILFRecordProperties);
            }
            return false;
        }

        public static bool AllowConfirmTransfer(object prop)
        {
            if (prop is ILFRecordFolderProperties)
            {
                return AllowConfirmTransfer(prop as ILFRecordFolderProperties);
            }
            else if (prop is ILFRecordProperties)
            {
                return AllowConfirmTransfer(prop as ILFRecordProperties);
            }
            return false;
        }

        public static bool AllowDestroy(object prop)
        {
            if (prop is ILFRecordFolderProperties)
            {
                return AllowDestroy(prop as ILFRecordFolderProperties);
            }
            else if (prop is ILFRecordProperties)
            {
                return AllowDestroy(prop as ILFRecordProperties);
            }
            return false;
        }

        public static bool AllowExportForAccession(object prop)
        {
            if (prop is ILFRecordFolderProperties)
            {
                return AllowExportForAccession(prop as ILFRecordFolderProperties);
            }
            else if (prop is ILFRecordProperties)
            {
                return AllowExportForAccession(prop as ILFRecordProperties);
            }
            return false;
        }

        public static bool AllowConfirmAccession(object prop)
        {
            if (prop is ILFRecordFolderProperties)
            {
                return AllowConfirmAccession(prop as ILFRecordFolderProperties);
            }
            else if (prop is ILFRecordProperties)
            {
                return AllowConfirmAccession(prop as ILFRecordProperties);
            }
            return false;
        }

        /// <summary>
        /// Unknown input gives an empty list, but a record gives null because the record overload
        /// returns null, so callers have to handle both an empty list and null.
        /// </summary>
        public static List<List<object>> GetEventDateData(object prop)
        {
            if (prop is ILFRecordFolderProperties)
            {
                return GetEventDateData(prop as ILFRecordFolderProperties);
            }
            else if (prop is ILFRecordProperties)
            {
                return GetEventDateData(prop as ILFRecordProperties);
            }
            return new List<List<object>>();
        }

        /// <summary>
        /// A record and a folder use different state orders and strings, so the same disposition
        /// state can produce different text depending on which interface the object implements.
        /// </summary>
        public static string GetStatusString(object prop)
        {
            if (prop is ILFRecordFolderProperties)
            {
                return GetStatusString(prop as ILFRecordFolderProperties);
            }
            else if (prop is ILFRecordProperties)
            {
                return GetStatusString(prop as ILFRecordProperties);
            }
            return string.Empty;
        }

        /// <summary>
        /// For a record the answer is always an empty string, because the record overload returns
        /// one unconditionally.
        /// </summary>
        public static string CriticalEventDate(object prop)
        {
            if (prop is ILFRecordFolderProperties)
            {
                return CriticalEventDate(prop as ILFRecordFolderProperties);
            }
            else if (prop is ILFRecordProperties)
            {
                return CriticalEventDate(prop as ILFRecordProperties);
            }
            return string.Empty;
        }

        public static string GetCurrentLocation(object prop)
        {
            if (prop is ILFRecordFolderProperties)
            {
                return GetCurrentLocation(prop as ILFRecordFolderProperties);
            }
            else if (prop is ILFRecordProperties)
            {
                return GetCurrentLocation(prop as ILFRecordProperties);
            }
            return string.Empty;
        }

        public static string GetCutoffEligDate(object prop)
        {
            if (prop is ILFRecordFolderProperties)
            {
                return GetCutoffEligDate(prop as ILFRecordFolderProperties);
            }
            else if (prop is ILFRecordProperties)
            {
                return GetCutoffEligDate(prop as ILFRecordProperties);
            }
            return string.Empty;
        }

        public static string GetFinalDispEligDate(object prop)
        {
            if (prop is ILFRecordFolderProperties)
            {
                return GetFinalDispEligDate(prop as ILFRecordFolderProperties);
            }
            else if (prop is ILFRecordProperties)
            {
                return GetFinalDispEligDate(prop as ILFRecordProperties);
            }
            return string.Empty;
        }

        public static string GetCurrentTransferLocation(object prop)
        {
            if (prop is ILFRecordFolderProperties)
            {
                return GetCurrentTransferLocation(prop as ILFRecordFolderProperties);
            }
            else if (prop is ILFRecordProperties)
            {
                return GetCurrentTransferLocation(prop as ILFRecordProperties);
            }
            return string.Empty;
        }

        public static string GetCurrentTransferInstruction(object prop)
        {
            if (prop is ILFRecordFolderProperties)
            {
                return GetCurrentTransferInstruction(prop as ILFRecordFolderProperties);
            }
            else if (prop is ILFRecordProperties)
            {
                return GetCurrentTransferInstruction(prop as ILFRecordProperties);
            }
            return string.Empty;
        }

        public static string GetAccessionLocation(object prop)
        {
            if (prop is ILFRecordFolderProperties)
            {
                return GetAccessionLocation(prop as ILFRecordFolderProperties);
            }
            else if (prop is ILFRecordProperties)
            {
                return GetAccessionLocation(prop as ILFRecordProperties);
            }
            return string.Empty;
        }

        public static List<List<object>> GetTransferLocationData(object prop)
        {
            if (prop is ILFRecordFolderProperties)
            {
                return GetTransferLocationData(prop as ILFRecordFolderProperties);
            }
            else if (prop is ILFRecordProperties)
            {
                return GetTransferLocationData(prop as ILFRecordProperties);
            }
            return new List<List<object>>();
        }

        /// <summary>
        /// Unlike the other wrappers, this forwards to the two-argument GetTransferLocationData
        /// overloads; the DateTime converts implicitly to a DateTime? with a value, which switches
        /// those overloads into projection mode and changes the row layout to two cells.
        /// </summary>
        public static List<List<object>> GetProjectedTransferLocationData(object prop, DateTime projectedDate)
        {
            if (prop is ILFRecordFolderProperties)
            {
                return GetTransferLocationData(prop as ILFRecordFolderProperties, projectedDate);
            }
            else if (prop is ILFRecordProperties)
            {
                return GetTransferLocationData(prop as ILFRecordProperties, projectedDate);
            }
            return new List<List<object>>();
        }

        public static bool ShowAltRetentionSection(object prop)
        {
            if (prop is ILFRecordFolderProperties)
            {
                return ShowAltRetentionSection(prop as ILFRecordFolderProperties);
            }
            else if (prop is ILFRecordProperties)
            {
                return ShowAltRetentionSection(prop as ILFRecordProperties);
            }
            return false;
        }

        /// <summary>
        /// For a record this is always false; only a folder with an event-type cutoff criterion can
        /// return true.
        /// </summary>
        public static bool ShowSetEventDate(object prop)
        {
            if (prop is ILFRecordFolderProperties)
            {
                return ShowSetEventDate(prop as ILFRecordFolderProperties);
            }
            else if (prop is ILFRecordProperties)
            {
                return ShowSetEventDate(prop as ILFRecordProperties);
            }
            return false;
        }

        public static bool ShowRetentionTransfer(object prop)
        {
            if (prop is ILFRecordFolderProperties)
            {
                return ShowRetentionTransfer(prop as ILFRecordFolderProperties);
            }
            else if (prop is ILFRecordProperties)
            {
                return ShowRetentionTransfer(prop as ILFRecordProperties);
            }
            return false;
        }

        public static bool ShowRetentionAccession(object prop)
        {
            if (prop is ILFRecordFolderProperties)
            {
                return ShowRetentionAccession(prop as ILFRecordFolderProperties);
            }
            else if (prop is ILFRecordProperties)
            {
                return ShowRetentionAccession(prop as ILFRecordProperties);
            }
            return false;
        }

        public static bool ShowRetentionDestroy(object prop)
        {
            if (prop is ILFRecordFolderProperties)
            {
                return ShowRetentionDestroy(prop as ILFRecordFolderProperties);
            }
            else if (prop is ILFRecordProperties)
            {
                return ShowRetentionDestroy(prop as ILFRecordProperties);
            }
            return false;
        }

        public static string GetAltRetentionEvent(object prop)
        {
            if (prop is ILFRecordFolderProperties)
            {
                return GetAltRetentionEvent(prop as ILFRecordFolderProperties);
            }
            else if (prop is ILFRecordProperties)
            {
                return GetAltRetentionEvent(prop as ILFRecordProperties);
            }
            return string.Empty;
        }

        public static string GetAltEventDateString(object prop)
        {
            if (prop is ILFRecordFolderProperties)
            {
                return GetAltEventDateString(prop as ILFRecordFolderProperties);
            }
            else if (prop is ILFRecordProperties)
            {
                return GetAltEventDateString(prop as ILFRecordProperties);
            }
            return string.Empty;
        }

        /// <summary>
        /// Both overloads check the edit right on a folder: the folder itself, or the folder that
        /// owns the record.
        /// </summary>
        public static bool AllowAltRetentionSetEvent(object prop)
        {
            if (prop is ILFRecordFolderProperties)
            {
                return AllowAltRetentionSetEvent(prop as ILFRecordFolderProperties);
            }
            else if (prop is ILFRecordProperties)
            {
                return AllowAltRetentionSetEvent(prop as ILFRecordProperties);
            }
            return false;
        }

        public static bool AllowAltRetentionUnsetEvent(object prop)
        {
            if (prop is ILFRecordFolderProperties)
            {
                return AllowAltRetentionUnsetEvent(prop as ILFRecordFolderProperties);
            }
            else if (prop is ILFRecordProperties)
            {
                return AllowAltRetentionUnsetEvent(prop as ILFRecordProperties);
            }
            return false;
        }

        public static bool IsCutoff(object prop)
        {
            if (prop is ILFRecordFolderProperties)
            {
                return IsCutoff(prop as ILFRecordFolderProperties);
            }
            else if (prop is ILFRecordProperties)
            {
                return IsCutoff(prop as ILFRecordProperties);
            }
            return false;
        }

        public static bool HasRetentionSchedule(object prop)
        {
            if (prop is ILFRecordFolderProperties)
            {
                return HasRetentionSchedule(prop as ILFRecordFolderProperties);
            }
            else if (prop is ILFRecordProperties)
            {
                return HasRetentionSchedule(prop as ILFRecordProperties);
            }
            return false;
        }

        public static bool RetainMetadataAtDisposition(object prop)
        {
            if (prop is ILFRecordFolderProperties)
            {
                return RetainMetadataAtDisposition(prop as ILFRecordFolderProperties);
            }
            else if (prop is ILFRecordProperties)
            {
                return RetainMetadataAtDisposition(prop as ILFRecordProperties);
            }
            return false;
        }

        #region Private Methods
        #region RecordFolder RM Query Methods
        /// <summary>
        /// Requires an open folder with no freeze entries, then answers with whether the
        /// connection's user has RightManageGroups in the folder's effective rights, not the
        /// connection privilege that GetHasRMPriv reads. The rights lookup runs before the state
        /// test, so it executes even when the result ends up false.
        /// </summary>
        private static bool AllowClose(ILFRecordFolderProperties prop)
        {
            string userName = prop.Database.CurrentConnection.UserName;
            bool hasManageRetentionPriv = prop.RecordFolder.get_EffectiveRightsByName(userName).get_HasRight(Access_Right.RightManageGroups);
            // Not closed and not frozen
            if (!prop.IsClosed && prop.FreezeData.Count == 0)
            {
                return hasManageRetentionPriv;
            }
            return false;
        }

        /// <summary>
        /// An Event or CompoundEvent cutoff criterion with a critical event date already set blocks
        /// reopening before any rights lookup is made; a Compound criterion is not covered by this
        /// early exit.
        /// </summary>
        private static bool AllowReopen(ILFRecordFolderProperties prop)
        {
            if (prop.CutoffCriterion != null)
            {
                if (prop.CutoffCriterion.Type == Disposition_Type.Event || prop.CutoffCriterion.Type == Disposition_Type.CompoundEvent)
                {
                    if (prop.CriticalEventDate is DateTime)
                    {
                        return false;
                    }
                }
            }

            // Past the early exit, the folder must be closed, not cut off and free of freeze
            // entries, and the user needs RightManageGroups on the folder.
            string userName = prop.Database.CurrentConnection.UserName;
            bool hasManageRetentionPriv = prop.RecordFolder.get_EffectiveRightsByName(userName).get_HasRight(Access_Right.RightManageGroups);
            // Folder is closed and not cutoff
            if (prop.IsClosed && !prop.IsCutoff && prop.FreezeData.Count == 0)
            {
                return hasManageRetentionPriv;
            }
            return false;
        }

        /// <summary>
        /// Editing event dates needs a criterion of type Event, CompoundEvent or Compound; a null
        /// criterion or any other type, such as CreationDate, returns false before cutoff, freeze
        /// or rights are examined.
        /// </summary>
        private static bool AllowModifyEventDates(ILFRecordFolderProperties prop)
        {
            // don't show set event date is cutoff criterion is null
            if (prop.CutoffCriterion != null)
            {
                if (prop.CutoffCriterion.Type != Disposition_Type.Event &&
                    prop.CutoffCriterion.Type != Disposition_Type.CompoundEvent &&
                    prop.CutoffCriterion.Type != Disposition_Type.Compound)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            // Set event date links should not have if the folder is cutoff
            if (prop.IsCutoff)
            {
                return false;
            }

            // Any freeze entry at all blocks editing, even one added after event dates were set.
            if (prop.FreezeData.Count > 0)
            {
                return false;
            }
            
            // Unlike close and reopen, this checks RightEdit on the folder, so a user with edit
            // rights but no group-management right can still edit event dates.
            string userName = prop.Database.CurrentConnection.UserName;
            return prop.RecordFolder.get_EffectiveRightsByName(userName).get_HasRight(Access_Right.RightEdit);
        }

        /// <summary>
        /// Cutoff needs a folder not yet cut off, flagged eligible for cutoff by its properties,
        /// and unfrozen; the connection-wide manage-retention privilege then decides the answer.
        /// </summary>
        private static bool AllowCutoff(ILFRecordFolderProperties prop)
        {
            bool hasManageRetentionPriv = GetHasRMPriv(prop);
            if (!prop.IsCutoff && prop.IsEligibleForCutOff && prop.FreezeData.Count == 0)
            {
                return hasManageRetentionPriv;
            }
            return false;
        }

        /// <summary>
        /// Uncutoff is refused once the folder has been transferred, and while it is frozen; the
        /// folder must currently be cut off.
        /// </summary>
        private static bool AllowUncutoff(ILFRecordFolderProperties prop)
        {
            bool hasManageRetentionPriv = GetHasRMPriv(prop);
            if (prop.IsCutoff && !prop.HasBeenTransferred && prop.FreezeData.Count == 0)
            {
                return hasManageRetentionPriv;
            }
            return false;
        }

        /// <summary>
        /// No freeze check is made here. The null test on RetentionSchedule comes before
        /// TransferCount in the &amp;&amp; chain, so short-circuiting prevents reading
        /// TransferCount from a missing schedule. Export stays allowed for PartiallyFinalized.
        /// </summary>
        private static bool AllowExportForTransfer(ILFRecordFolderProperties prop)
        {
            bool hasManageRetentionPriv = GetHasRMPriv(prop);
            return ( hasManageRetentionPriv &&
                prop.IsCutoff &&
                prop.RetentionSchedule != null &&
                prop.RetentionSchedule.TransferCount > 0 &&
                prop.DispositionState != Disposition_State.Finalized);
        }

        /// <summary>
        /// Same condition as AllowExportForTransfer with PartiallyFinalized also excluded, so
        /// confirming is possible in strictly fewer states than exporting.
        /// </summary>
        private static bool AllowConfirmTransfer(ILFRecordFolderProperties prop)
        {
            bool hasManageRetentionPriv = GetHasRMPriv(prop);
            return ( hasManageRetentionPriv &&
                prop.IsCutoff &&
                prop.RetentionSchedule != null &&
                prop.RetentionSchedule.TransferCount > 0 &&
                prop.DispositionState != Disposition_State.Finalized &&
                prop.DispositionState != Disposition_State.PartiallyFinalized);
        }

        /// <summary>
        /// Example with the privilege held: folder eligible but carrying one freeze entry and
        /// AreRecordsEligibleForDisp() true gives true; the same folder with
        /// AreRecordsEligibleForDisp() false gives false; without the privilege the result is false
        /// in every case.
        /// </summary>
        private static bool AllowDestroy(ILFRecordFolderProperties prop)
        {
            bool hasManageRetentionPriv = GetHasRMPriv(prop);
            // As for accession, the privilege check wraps both branches, and the freeze check
            // applies only to the folder's own eligibility.
            return (hasManageRetentionPriv && 
                (prop.IsEligibleForFinalDisposition &&
                 prop.FreezeData.Count == 0 ||
                 prop.AreRecordsEligibleForDisp()));
        }

        /// <summary>
        /// Same condition as AllowDestroy and AllowConfirmAccession, so all three return the same
        /// value for a given folder and user.
        /// </summary>
        private static bool AllowExportForAccession(ILFRecordFolderProperties prop)
        {
            bool hasManageRetentionPriv = GetHasRMPriv(prop);
            return ( hasManageRetentionPriv &&
                (prop.IsEligibleForFinalDisposition &&
                 prop.FreezeData.Count == 0 ||
                 prop.AreRecordsEligibleForDisp()));
        }

        private static bool AllowConfirmAccession(ILFRecordFolderProperties prop)
        {
            bool hasManageRetentionPriv = GetHasRMPriv(prop);
            return ( hasManageRetentionPriv &&
                (prop.IsEligibleForFinalDisposition &&
                 prop.FreezeData.Count == 0 ||
                 prop.AreRecordsEligibleForDisp()));
        }

        /// <summary>
        /// Builds one row per event in the cutoff criterion, in the criterion's enumeration order.
        /// A null criterion or a CreationDate criterion gives an empty list, never null.
        /// </summary>
        private static List<List<object>> GetEventDateData(ILFRecordFolderProperties prop)
        {
            List<List<object>> returnValue = new List<List<object>>();
            if (prop.CutoffCriterion != null)
            {
                if (prop.CutoffCriterion.Type == Disposition_Type.CreationDate)
                {
                    return returnValue;
                }
            }

            if (prop.CutoffCriterion != null)
            {
                // The foreach casts each enumerated element to LFEvent; the event object is passed
                // back to get_EventDate to look up that event's date on this folder.
                foreach (LFEvent eventType in prop.CutoffCriterion)
                {
                    List<object> eventData = new List<object>();
                    eventData.Add(eventType.Name);
                    object eventDateObj = prop.get_EventDate(eventType);
                    // get_EventDate returns object; anything other than a boxed DateTime,
                    // including null, counts as no date set.
                    if (eventDateObj is DateTime)
                    {
                        DateTime eventDate = (DateTime)eventDateObj;
                        eventData.Add(DateTimeUtil.GetShortDateString(eventDate));
                        // Each row always has three cells: event name, short display string, and
                        // the raw DateTime or null, so callers can index cells by position whether
                        // or not a date is set.
                        eventData.Add(eventDate);
                    }
                    else
                    {
                        eventData.Add(string.Empty);
                        eventData.Add(null);
                    }

                    returnValue.Add(eventData);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Chooses one localized status by precedence: partially finalized, finalized, eligible for
        /// final disposition, transferred, cut off, eligible for cutoff, event date set but not
        /// eligible, closed, active. The first three return at once; only the later states can gain
        /// the suffix about contained records.
        /// </summary>
        private static string GetStatusString(ILFRecordFolderProperties prop)
        {
            Disposition_State dState = prop.DispositionState;
            string statusDesc = string.Empty;
            string extraMsg;

            // Finalized states are tested before eligibility, so a finalized folder never reports
            // itself as eligible for disposition.
            if (dState == Disposition_State.PartiallyFinalized)
            {
                // These branches read RetentionSchedule.FinalDispositionAction directly, so a
                // folder in these states is expected to have a schedule.
                Disposition_Action action = prop.RetentionSchedule.FinalDispositionAction;

                switch (action)
                {
                    case Disposition_Action.Accession :
                        statusDesc = Resources.StringTable.GetString("PARTIAL_ACCESSION");
                        break;
                    case Disposition_Action.Destruction :
                        statusDesc = Resources.StringTable.GetString("PARTIAL_DESTRUCTION");
                        break;
                    case Disposition_Action.NoSpecificAction :
                    // NoSpecificAction and any action value not listed fall through to
                    // INDETERMINATE.
                    default :
                        statusDesc = Resources.StringTable.GetString("INDETERMINATE");
                        break;
                }

                return statusDesc;
            }
            else if (dState == Disposition_State.Finalized)
            {
                Disposition_Action action = prop.RetentionSchedule.FinalDispositionAction;

                switch (action)
                {
                    case Disposition_Action.Accession :
                        statusDesc = Resources.StringTable.GetString("ACCESSIONED");
                        break;
                    case Disposition_Action.Destruction :
                        statusDesc = Resources.StringTable.GetString("DESTROYED");
                        break;
                    case Disposition_Action.NoSpecificAction :
                    default :
                        statusDesc = Resources.StringTable.GetString("INDETERMINATE");
                        break;
                }

                return statusDesc;
            }

            // Return a string indicating whether or not this volume or if this volume contains record folders or records that are eligible to be destroyed
            if (prop.IsEligibleForFinalDisposition)
            {
                Disposition_Action action = prop.RetentionSchedule.FinalDispositionAction;

                switch (action)
                {
                    case Disposition_Action.Accession :
                        statusDesc = Resources.StringTable.GetString("ELIGIBLE_FOR_ACCESSION");
                        break;
                    case Disposition_Action.Destruction :
                        statusDesc = Resources.StringTable.GetString("ELIGIBLE_FOR_DESTRUCTION");
                        break;
                    case Disposition_Action.NoSpecificAction :
                    default :
                        statusDesc = Resources.StringTable.GetString("INDETERMINATE");
                        break;
                }

                return statusDesc;
            }

            // Gets the status string based on the record folder's disposition state
            if (prop.HasBeenTransferred)
            {
                statusDesc = Resources.StringTable.GetString("TRANSFERRED");
            }
            else if (prop.IsCutoff)
            {
                statusDesc = Resources.StringTable.GetString("CUTOFF");
            }
            else if (prop.IsEligibleForCutOff)
            {
                statusDesc = Resources.StringTable.GetString("ELIGIBLE_FOR_CUTOFF");
            }
            else if (CutoffEventDatesSet(prop))
            {
                // Reached only when the folder is not transferred, not cut off and not eligible
                // for cutoff; CutoffEventDatesSet also repeats the eligibility test itself.
                statusDesc = Resources.StringTable.GetString("EVENT_DATE_SET_NOT_ELIGIBLE_FOR_CUTOFF");
            }

            else if (prop.IsClosed)
            {
                statusDesc = Resources.StringTable.GetString("CLOSED");
            }

            else
            {
                statusDesc = Resources.StringTable.GetString("ACTIVE");
            }

            // append any extra messages based on the data we've gotten so far
            if (prop.AreRecordsEligibleForDisp())
            {
                // The initial empty value is replaced in every switch branch, so extraMsg always
                // holds localized text when it is formatted.
                extraMsg = "";
                switch (prop.RetentionSchedule.FinalDispositionAction)
                {
                    case Disposition_Action.Accession:
                        extraMsg = Resources.StringTable.GetString("SOME_RECORDS_ELIGIBLE_FOR_ACCESSION");
                        break;
                    case Disposition_Action.Destruction:
                        extraMsg = Resources.StringTable.GetString("SOME_RECORDS_ELIGIBLE_FOR_DESTRUCTION");
                        break;
                    default:
                        extraMsg = Resources.StringTable.GetString("SOME_RECORDS_ELIGIBLE_FOR_DISPOSITION");
                        break;
                }

                // Example: a cut-off folder with an Accession action gives the CUTOFF text, a
                // space-hyphen-space separator, then the SOME_RECORDS_ELIGIBLE_FOR_ACCESSION text.
                statusDesc = string.Format("{0} - {1}", statusDesc, extraMsg);
            }

            return statusDesc;
        }

        /// <summary>
        /// The critical event date is an object; only a boxed DateTime produces text, anything else
        /// gives an empty string.
        /// </summary>
        private static string CriticalEventDate(ILFRecordFolderProperties prop)
        {
            string returnValue = string.Empty;
            if (prop.CriticalEventDate is DateTime)
            {
                returnValue = DateTimeUtil.GetShortDateString((DateTime)prop.CriticalEventDate);
            }
            return returnValue;
        }

        /// <summary>
        /// A missing location gives an empty string rather than null.
        /// </summary>
        private static string GetCurrentLocation(ILFRecordFolderProperties prop)
        {
            if (prop.Location != null)
            {
                return prop.Location.Name;
            }
            return string.Empty;
        }

        /// <summary>
        /// Same pattern as CriticalEventDate: a boxed DateTime is formatted with
        /// DateTimeUtil.GetShortDateString, any other value gives an empty string.
        /// </summary>
        private static string GetCutoffEligDate(ILFRecordFolderProperties prop)
        {
            if (prop.CutoffEligDate is DateTime)
            {
                 return DateTimeUtil.GetShortDateString((DateTime)prop.CutoffEligDate);
            }
            return string.Empty;
        }

        private static string GetFinalDispEligDate(ILFRecordFolderProperties prop)
        {
            if (prop.FinalDispEligDate is DateTime)
            {
                return DateTimeUtil.GetShortDateString((DateTime)prop.FinalDispEligDate);
            }
            return string.Empty;
        }

        /// <summary>
        /// A null LastTransfer returns early; any exception while reading the location name, such
        /// as from a null Location, is swallowed and also yields an empty string.
        /// </summary>
        private static string GetCurrentTransferLocation(ILFRecordFolderProperties prop)
        {
            if (prop.LastTransfer == null)
            {
                return string.Empty;
            }
            try
            {
                return prop.LastTransfer.Location.Name;
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// The last transfer's instruction goes through GetRetentionInstructionsString, so a caught
        /// failure and an instruction with no mapped text both appear as an empty string.
        /// </summary>
        private static string GetCurrentTransferInstruction(ILFRecordFolderProperties prop)
        {
            if (prop.LastTransfer == null)
            {
                return string.Empty;
            }
            try
            {
                return GetRetentionInstructionsString(prop.LastTransfer.RetentionInstructions);
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// There are no null checks: a missing schedule or final disposition location throws inside
        /// the try and becomes an empty string.
        /// </summary>
        private static string GetAccessionLocation(ILFRecordFolderProperties prop)
        {
            try
            {
                return prop.RetentionSchedule.FinalDispositionLocation.Name;
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }

        private static bool CutoffEventDatesSet(ILFRecordFolderProperties prop)
        {
            LFCutoffCriterion criteria = prop.CutoffCriterion;
            if (criteria != null)
            {
                // This returns true only when the criterion type is event, compound-event or
                // compound, a critical event date exists, and the folder is not yet eligible for
                // cutoff. It is the condition for the "event date set, not eligible" status.
                if (prop.CutoffCriterion.Type == Disposition_Type.Event ||
                    prop.CutoffCriterion.Type == Disposition_Type.CompoundEvent ||
                    prop.CutoffCriterion.Type == Disposition_Type.Compound)
                {
                    if (prop.CriticalEventDate is DateTime)
                    {
                        if (!prop.IsEligibleForCutOff)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Passing null selects the non-projected mode, which shows actual eligibility and transfer
        /// dates and marks the last transfer performed.
        /// </summary>
        private static List<List<object>> GetTransferLocationData(ILFRecordFolderProperties prop)
        {
            return GetTransferLocationData(prop, null);
        }

        /// <summary>
        /// Builds one row per transfer step, from 1 to TransferCount. Without projectedDate each
        /// row is [location, eligible date, transfer date]; with it each row is [location,
        /// projected date] taken from CalcTransferDates. An exception that escapes the loop stops
        /// it and returns the rows built so far.
        /// </summary>
        private static List<List<object>> GetTransferLocationData(ILFRecordFolderProperties prop, DateTime? projectedDate)
        {
            LFRetentionSchedule rm = prop.RetentionSchedule;
            List<List<object>> returnData = new List<List<object>>();

            Array transferDates = null; 
            try
            {
                bool enableTransferDates = false;
                // In projection mode a failing CalcTransferDates leaves transferDates null, so
                // every row gets an empty date cell instead of the table being abandoned.
                if (projectedDate.HasValue)
                {
                    enableTransferDates = true;
                    try
                    {
                        transferDates = prop.CalcTransferDates(projectedDate.Value);
                    }
                    catch (Exception)
                    {
                        transferDates = null;
                    }
                }
                else if (prop.CutoffEligDate is DateTime)   // If the record has transfer eligible dates, then it must also have a transfer date
                {
                    enableTransferDates = true;
                }

                // Reading HoldDuration dereferences rm, so a folder without a schedule throws here
                // into the outer catch and the method returns an empty list.
                int holdDuration = rm.HoldDuration;
                int lastTransferIndex = -1;
                // The last-transfer marker is computed only for actual data; in projection mode
                // lastTransferIndex stays -1 and no image tags are added.
                if (!projectedDate.HasValue)
                {
                    if (prop.LastTransfer != null)
                    {
                        // The returned index is compared directly with the loop counter, which
                        // starts at 1 like the index passed to get_Transfer.
                        lastTransferIndex = prop.RetentionSchedule.get_IndexOfTransfer(prop.LastTransfer);
                    }
                }

                for (int transferIndex = 1; transferIndex <= rm.TransferCount; transferIndex++)
                {
                    LFTransfer transfer = rm.get_Transfer(transferIndex);
                    string transferLocation = transfer.Location.Name;

                    if (lastTransferIndex >= 0) // lastTransferIndex is -1 if the volume wasn't transferred
                    {
                        // Once the folder has a last transfer, every row gets an image so the
                        // names line up: a blank image on other rows, and the current image, or
                        // its right-to-left variant when the _DIRECTION resource is "rtl", on the
                        // matching row. Example: TransferCount 3 and lastTransferIndex 2 give
                        // blank, current, blank.
                        string imagePath = "..\\Assets\\images\\rm\\blank.gif";
                        if (transferIndex == lastTransferIndex)
                        {
                            if (Obnevio.WebAccess.Resources.StringTable.GetString("_DIRECTION") == "rtl")
                            {
                                imagePath = "..\\Assets\\images\\rm\\current_rtl.gif";
                            }
                            else
                            {
                                imagePath = "..\\Assets\\images\\rm\\current.gif";
                            }
                        }
                        // The location cell becomes HTML: an img tag, one space, then the location
                        // name as given.
                        transferLocation = "<img src=\"" + imagePath + "\" style=\"vertical-align:middle\" /> " + transferLocation;
                    }

                    List<object> transferData = new List<object>();
                    transferData.Add(transferLocation);
                    if (projectedDate.HasValue)
                    {
                        if (transferDates == null)
                        {
                            transferData.Add("");
                        }
                        else
                        {
                            try
                            {
                                // The projected array is read from index 0, hence transferIndex -
                                // 1; a too-short array, a null element or a Date that is not a
                                // DateTime throws and is caught per row as an empty cell.
                                LFTransferDate transferDate = (LFTransferDate)transferDates.GetValue(transferIndex - 1);
                                transferData.Add(DateTimeUtil.GetShortDateString((DateTime)transferDate.Date));
                            }
                            catch (Exception)
                            {
                                transferData.Add("");
                            }
                        }
                    }
                    else
                    {
                        // Each non-projected row always gets exactly two date cells, filled with
                        // empty strings where a date is missing, so every row is three cells wide.
                        bool transferSet = false;
                        // The eligible date is attempted only when a cutoff eligibility date
                        // exists; a non-DateTime return makes the unboxing cast throw, which is
                        // caught and leaves transferSet false.
                        if (enableTransferDates)
                        {
                            try
                            {
                                DateTime transferEligibleDate = (DateTime)prop.get_TransferEligDate(transfer);
                                transferData.Add(DateTimeUtil.GetShortDateString(transferEligibleDate));
                                transferSet = true;
                            }
                            catch (Exception)
                            {
                            }
                        }
                        if (!transferSet)
                        {
                            transferData.Add("");
                        }

                        // The actual transfer date is attempted whether or not enableTransferDates
                        // is set.
                        transferSet = false;
                        try
                        {
                            DateTime transferDate = (DateTime)prop.get_TransferDate(transfer);
                            transferData.Add(DateTimeUtil.GetShortDateString(transferDate));
                            transferSet = true;
                        }
                        catch (Exception)
                        {
                        }
                        if (!transferSet)
                        {
                            transferData.Add("");
                        }
                    }

                    returnData.Add(transferData);
                }
            }
            catch (Exception)
            {
            }
            return returnData;
        }

        /// <summary>
        /// The schedule is null-tested before AltRetentionSchedule is read; a retro schedule alone
        /// is enough to show the section.
        /// </summary>
        private static bool ShowAltRetentionSection(ILFRecordFolderProperties prop)
        {
            return (prop.RetentionSchedule != null && prop.RetentionSchedule.AltRetentionSchedule != null) ||
                prop.RetroRetentionSchedule != null;
        }

        /// <summary>
        /// Uses the same criterion-type test as AllowModifyEventDates but skips the cutoff, freeze
        /// and rights checks, so the section can show while editing is refused.
        /// </summary>
        private static bool ShowSetEventDate(ILFRecordFolderProperties prop)
        {
            bool returnValue = true;
            if ((prop.CutoffCriterion == null) ||
                ((prop.CutoffCriterion.Type != Disposition_Type.Event) &&
                (prop.CutoffCriterion.Type != Disposition_Type.CompoundEvent) &&
                (prop.CutoffCriterion.Type != Disposition_Type.Compound)))
            {
                returnValue = false;
            }
            return returnValue;
        }

        /// <summary>
        /// True only when a schedule exists and defines at least one transfer step.
        /// </summary>
        private static bool ShowRetentionTransfer(ILFRecordFolderProperties prop)
        {
            bool returnValue = false;
            if (
                (prop.RetentionSchedule != null) &&
                (prop.RetentionSchedule.TransferCount > 0))
            {
                returnValue = true;
            }
            return returnValue;
        }

        /// <summary>
        /// Accession and Destruction are exclusive values of the same property, so this and
        /// ShowRetentionDestroy are never both true.
        /// </summary>
        private static bool ShowRetentionAccession(ILFRecordFolderProperties prop)
        {
            bool returnValue = false;
            if (
                (prop.RetentionSchedule != null) &&
                (prop.RetentionSchedule.FinalDispositionAction == Disposition_Action.Accession))
            {
                returnValue = true;
            }
            return returnValue;
        }

        private static bool ShowRetentionDestroy(ILFRecordFolderProperties prop)
        {
            bool returnValue = false;
            if (
                (prop.RetentionSchedule != null) &&
                (prop.RetentionSchedule.FinalDispositionAction == Disposition_Action.Destruction))
            {
                returnValue = true;
            }
            return returnValue;
        }

        /// <summary>
        /// The retro schedule wins when present. If it exists but has no trigger event, the result
        /// is empty; the main schedule is consulted only when there is no retro schedule at all.
        /// </summary>
        private static string GetAltRetentionEvent(ILFRecordFolderProperties prop)
        {
            string returnValue = string.Empty;
            ILFRetentionSchedule rm = prop.RetroRetentionSchedule;
            if (rm == null)
            {
                rm = prop.RetentionSchedule;
            }

            if ((rm != null) && (rm.TriggerEvent != null))
            {
                returnValue = rm.TriggerEvent.Name;
            }
            return returnValue;
        }

        /// <summary>
        /// The trigger date is an object; only a boxed DateTime is formatted, so null or any other
        /// value gives an empty string.
        /// </summary>
        private static string GetAltEventDateString(ILFRecordFolderProperties prop)
        {
            string returnValue = string.Empty;
            object triggerDateObj = prop.TriggerDate;
            if (triggerDateObj is DateTime)
            {
                returnValue = DateTimeUtil.GetShortDateString((DateTime)triggerDateObj);
            }
            return returnValue;
        }

        /// <summary>
        /// The answer rests on RightEdit on the folder plus the presence of an alternate or retro
        /// schedule, the same schedule test as ShowAltRetentionSection.
        /// </summary>
        private static bool AllowAltRetentionSetEvent(ILFRecordFolderProperties prop)
        {
            bool hasManageRetentionPriv = GetHasRMPriv(prop);

            string userName = prop.Database.CurrentConnection.UserName;
            bool hasEditPriv = prop.RecordFolder.get_EffectiveRightsByName(userName).get_HasRight(Access_Right.RightEdit);

            // Alternate retention was set on a record folder
            return (hasEditPriv && ((prop.RetentionSchedule != null && prop.RetentionSchedule.AltRetentionSchedule != null) || prop.RetroRetentionSchedule != null));
        }

        /// <summary>
        /// Unsetting additionally needs a trigger date, detected as a non-empty result from
        /// GetAltEventDateString.
        /// </summary>
        private static bool AllowAltRetentionUnsetEvent(ILFRecordFolderProperties prop)
        {
            return AllowAltRetentionSetEvent(prop) && !string.IsNullOrEmpty(GetAltEventDateString(prop));
        }

        private static bool IsCutoff(ILFRecordFolderProperties prop)
        {
            return prop.IsCutoff;
        }

        private static bool HasRetentionSchedule(ILFRecordFolderProperties prop)
        {
            return prop.RetentionSchedule != null;
        }

        /// <summary>
        /// True only for KeepMetadata equal to Metadata; other instructions such as AllData give
        /// false, as does a missing schedule.
        /// </summary>
        private static bool RetainMetadataAtDisposition(ILFRecordFolderProperties prop)
        {
            return (prop.RetentionSchedule != null && prop.RetentionSchedule.KeepMetadata == Retention_Instruction.Metadata);
        }

        /// <summary>
        /// This is a privilege of the current connection, independent of the folder's access
        /// rights; both overloads of GetHasRMPriv read it the same way.
        /// </summary>
        private static bool GetHasRMPriv(ILFRecordFolderProperties prop)
        {
            return prop.Database.CurrentConnection.get_HasPrivilege(Privilege.PrivilegeManageRetention);
        }
        #endregion

        #region Record RM Query Methods. Record RM Information is primarily cached so these methods do not query the server.
        /// <summary>
        /// Records never allow close, reopen or event-date editing through this helper; these three
        /// overloads return false unconditionally.
        /// </summary>
        private static bool AllowClose(ILFRecordProperties prop)
        {
            return false;
        }

        private static bool AllowReopen(ILFRecordProperties prop)
        {
            return false;
        }

        private static bool AllowModifyEventDates(ILFRecordProperties prop)
        {
            return false;
        }

        /// <summary>
        /// Same rule as the folder cutoff check, applied to the record's own state and freeze
        /// entries.
        /// </summary>
        private static bool AllowCutoff(ILFRecordProperties prop)
        {
            bool hasManageRetentionPriv = GetHasRMPriv(prop);
            if (!prop.IsCutoff && prop.IsEligibleForCutOff && prop.FreezeData.Count == 0)
            {
                return hasManageRetentionPriv;
            }
            return false;
        }

        /// <summary>
        /// The owning folder's properties are read before the test, so the record must belong to a
        /// folder. Uncutoff is refused when the record has any last transfer, is frozen, or its
        /// folder is itself cut off.
        /// </summary>
        private static bool AllowUncutoff(ILFRecordProperties prop)
        {
            ILFRecordFolderProperties folderProp = prop.RecordFolder.RecordFolderProperties;
            bool hasManageRetentionPriv = GetHasRMPriv(prop);
            if (prop.IsCutoff && prop.FreezeData.Count == 0 && prop.LastTransfer == null && !folderProp.IsCutoff)
            {
                return hasManageRetentionPriv;
            }
            return false;
        }

        /// <summary>
        /// Same conditions as the folder export check, read from the record's own schedule and
        /// state.
        /// </summary>
        private static bool AllowExportForTransfer(ILFRecordProperties prop)
        {
            bool hasManageRetentionPriv = GetHasRMPriv(prop);
            return (hasManageRetentionPriv &&
                prop.IsCutoff &&
                prop.RetentionSchedule != null &&
                prop.RetentionSchedule.TransferCount > 0 &&
                prop.DispositionState != Disposition_State.Finalized);
        }

        private static bool AllowConfirmTransfer(ILFRecordProperties prop)
        {
            bool hasManageRetentionPriv = GetHasRMPriv(prop);
            return (hasManageRetentionPriv &&
                prop.IsCutoff &&
                prop.RetentionSchedule != null &&
                prop.RetentionSchedule.TransferCount > 0 &&
                prop.DispositionState != Disposition_State.Finalized &&
                prop.DispositionState != Disposition_State.PartiallyFinalized);
        }

        /// <summary>
        /// Unlike the folder version there is no branch for contained items: the record itself must
        /// be eligible for final disposition and have no freeze entries.
        /// </summary>
        private static bool AllowDestroy(ILFRecordProperties prop)
        {
            bool hasManageRetentionPriv = GetHasRMPriv(prop);
            return hasManageRetentionPriv &&
                prop.IsEligibleForFinalDisposition &&
                prop.FreezeData.Count == 0;
        }

        /// <summary>
        /// Same condition as the record AllowDestroy and AllowConfirmAccession.
        /// </summary>
        private static bool AllowExportForAccession(ILFRecordProperties prop)
        {
            bool hasManageRetentionPriv = GetHasRMPriv(prop);
            return hasManageRetentionPriv &&
                prop.IsEligibleForFinalDisposition &&
                prop.FreezeData.Count == 0;
        }

        private static bool AllowConfirmAccession(ILFRecordProperties prop)
        {
            bool hasManageRetentionPriv = GetHasRMPriv(prop);
            return hasManageRetentionPriv &&
                prop.IsEligibleForFinalDisposition &&
                prop.FreezeData.Count == 0;
        }

        /// <summary>
        /// Returns null, not an empty list; the public GetEventDateData passes that null straight
        /// to the caller.
        /// </summary>
        private static List<List<object>> GetEventDateData(ILFRecordProperties prop)
        {
            return null;
        }

        /// <summary>
        /// Follows the folder order for finalized and eligibility states, then differs: transferred
        /// means a non-null LastTransfer, a RECORD_FOLDER_CUTOFF state covers a record whose folder
        /// alone is cut off, there is no CLOSED state and no suffix is appended.
        /// </summary>
        private static string GetStatusString(ILFRecordProperties prop)
        {
            string statusDesc = string.Empty;
            // Requires RecordFolder to be non-null, since its properties are read before any state
            // test.
            ILFRecordFolderProperties folderProp = prop.RecordFolder.RecordFolderProperties;
            Disposition_State dState = prop.DispositionState;

            if (dState == Disposition_State.PartiallyFinalized)
            {
                // As in the folder version, these branches read the schedule without a null test,
                // so a record in these states is expected to have one.
                Disposition_Action action = prop.RetentionSchedule.FinalDispositionAction;

                switch (action)
                {
                    case Disposition_Action.Accession :
                        statusDesc = Resources.StringTable.GetString("PARTIAL_ACCESSION");
                        break;
                    case Disposition_Action.Destruction :
                        statusDesc = Resources.StringTable.GetString("PARTIAL_DESTRUCTION");
                        break;
                    case Disposition_Action.NoSpecificAction :
                    default :
                        statusDesc = Resources.StringTable.GetString("INDETERMINATE");
                        break;
                }

                return statusDesc;
            }
            else if (dState == Disposition_State.Finalized)
            {
                Disposition_Action action = prop.RetentionSchedule.FinalDispositionAction;

                switch (action)
                {
                    case Disposition_Action.Accession :
                        statusDesc = Resources.StringTable.GetString("ACCESSIONED");
                        break;
                    case Disposition_Action.Destruction :
                        statusDesc = Resources.StringTable.GetString("DESTROYED");
                        break;
                    case Disposition_Action.NoSpecificAction :
                    default :
                        statusDesc = Resources.StringTable.GetString("INDETERMINATE");
                        break;
                }

                return statusDesc;
            }

            if (prop.IsEligibleForFinalDisposition)
            {
                Disposition_Action action = prop.RetentionSchedule.FinalDispositionAction;

                switch (action)
                {
                    case Disposition_Action.Accession :
                        statusDesc = Resources.StringTable.GetString("ELIGIBLE_FOR_ACCESSION");
                        break;
                    case Disposition_Action.Destruction :
                        statusDesc = Resources.StringTable.GetString("ELIGIBLE_FOR_DESTRUCTION");
                        break;
                    case Disposition_Action.NoSpecificAction :
                    default :
                        statusDesc = Resources.StringTable.GetString("INDETERMINATE");
                        break;
                }

                return statusDesc;
            }

            if (prop.LastTransfer != null)
            {
                return Resources.StringTable.GetString("TRANSFERRED");
            }
            else if (prop.IsCutoff)
            {
                return Resources.StringTable.GetString("CUTOFF");
            }
            else if (folderProp.IsCutoff)
            {
                return Resources.StringTable.GetString("RECORD_FOLDER_CUTOFF");
            }
            else if (prop.IsEligibleForCutOff)
            {
                return Resources.StringTable.GetString("ELIGIBLE_FOR_CUTOFF");
            }
            else if (CutoffEventDatesSet(prop))
            {
                return Resources.StringTable.GetString("EVENT_DATE_SET_NOT_ELIGIBLE_FOR_CUTOFF");
            }

            statusDesc = Resources.StringTable.GetString("ACTIVE");
            return statusDesc;
        }

        /// <summary>
        /// Records have no critical event date in this helper, so this is always an empty string.
        /// </summary>
        private static string CriticalEventDate(ILFRecordProperties prop)
        {
            return string.Empty;
        }

        private static string GetCurrentLocation(ILFRecordProperties prop)
        {
            if (prop.Location != null)
            {
                return prop.Location.Name;
            }
            return string.Empty;
        }

        private static string GetCutoffEligDate(ILFRecordProperties prop)
        {
            if (prop.CutoffEligDate is DateTime)
            {
                return DateTimeUtil.GetShortDateString((DateTime)prop.CutoffEligDate);
            }
            return string.Empty;
        }

        private static string GetFinalDispEligDate(ILFRecordProperties prop)
        {
            if (prop.FinalDispEligDate is DateTime)
            {
                return DateTimeUtil.GetShortDateString((DateTime)prop.FinalDispEligDate);
            }
            return string.Empty;
        }

        /// <summary>
        /// There is no null check: a null LastTransfer or Location throws inside the try and yields
        /// an empty string.
        /// </summary>
        private static string GetCurrentTransferLocation(ILFRecordProperties prop)
        {
            try
            {
                return prop.LastTransfer.Location.Name;
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }

        private static string GetCurrentTransferInstruction(ILFRecordProperties prop)
        {
            try
            {
                return GetRetentionInstructionsString(prop.LastTransfer.RetentionInstructions);
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// A missing schedule or final disposition location is caught and reported as an empty
        /// string.
        /// </summary>
        private static string GetAccessionLocation(ILFRecordProperties prop)
        {
            try
            {
                return prop.RetentionSchedule.FinalDispositionLocation.Name;
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// Always false, so the record status never reports an event date set but not eligible.
        /// </summary>
        private static bool CutoffEventDatesSet(ILFRecordProperties prop)
        {
            return false;
        }

        private static List<List<object>> GetTransferLocationData(ILFRecordProperties prop)
        {
            return GetTransferLocationData(prop, null);
        }

        /// <summary>
        /// Same row layout as the folder version, with two differences: a null schedule returns the
        /// empty list at once, and the last-transfer marker is computed in projection mode as well.
        /// </summary>
        private static List<List<object>> GetTransferLocationData(ILFRecordProperties prop, DateTime? projectedDate)
        {
            LFRetentionSchedule rm = prop.RetentionSchedule;
            List<List<object>> returnData = new List<List<object>>();
            if (rm == null)
            {
                return returnData;
            }

            Array transferDates = null;
            try
            {
                bool enableTransferDates = false;
                if (projectedDate.HasValue)
                {
                    enableTransferDates = true;
                    try
                    {
                        transferDates = prop.CalcTransferDates(projectedDate.Value);
                    }
                    catch (Exception)
                    {
                        transferDates = null;
                    }
                }
                else if (prop.CutoffEligDate is DateTime)   // If the record has transfer eligible dates, then it must also have a transfer date
                {
                    enableTransferDates = true;
                }

                // rm is known to be non-null here, so this read cannot fail for a missing
                // schedule.
                int holdDuration = rm.HoldDuration;
                int lastTransferIndex = -1;

                // Unlike the folder version this is not limited to non-projected mode, so
                // projected rows can also carry image tags when the record has a last transfer.
                if (prop.LastTransfer != null)
                {
                    lastTransferIndex = prop.RetentionSchedule.get_IndexOfTransfer(prop.LastTransfer);
                }

                for (int transferIndex = 1; transferIndex <= rm.TransferCount; transferIndex++)
                {
                    LFTransfer transfer = rm.get_Transfer(transferIndex);
                    string transferLocation = transfer.Location.Name;

                    if (lastTransferIndex >= 0) // lastTransferIndex is -1 if the volume wasn't transferred
                    {
                        string imagePath = "..\\Assets\\images\\rm\\blank.gif";
                        if (transferIndex == lastTransferIndex)
                        {
                            if (Obnevio.WebAccess.Resources.StringTable.GetString("_DIRECTION") == "rtl")
                            {
                                imagePath = "..\\Assets\\images\\rm\\current_rtl.gif";
                            }
                            else
                            {
                                imagePath = "..\\Assets\\images\\rm\\current.gif";
                            }
                        }
                        transferLocation = "<img src=\"" + imagePath + "\" style=\"vertical-align:middle\" /> " + transferLocation;
                    }

                    List<object> transferData = new List<object>();
                    transferData.Add(transferLocation);

                    if (projectedDate.HasValue)
                    {
                        if (transferDates == null)
                        {
                            transferData.Add("");
                        }
                        else
                        {
                            try
                            {
                                // Index shifted by one because the projected array starts at 0
                                // while transfer steps start at 1; any failure becomes an empty
                                // cell for this row only.
                                LFTransferDate transferDate = (LFTransferDate)transferDates.GetValue(transferIndex - 1);
                                transferData.Add(DateTimeUtil.GetShortDateString((DateTime)transferDate.Date));
                            }
                            catch (Exception)
                            {
                                transferData.Add("");
                            }
                        }
                    }
                    else
                    {
                        bool transferSet = false;
                        // A non-DateTime eligibility value makes the unboxing cast throw; the
                        // catch leaves the cell to be filled with an empty string below.
                        if (enableTransferDates)
                        {
                            try
                            {
                                DateTime transferEligibleDate = (DateTime)prop.get_TransferEligDate(transfer);
                                transferData.Add(DateTimeUtil.GetShortDateString(transferEligibleDate));
                                transferSet = true;
                            }
                            catch (Exception)
                            {
                            }
                        }
                        if (!transferSet)
                        {
                            transferData.Add("");
                        }

                        transferSet = false;
                        try
                        {
                            DateTime transferDate = (DateTime)prop.get_TransferDate(transfer);
                            transferData.Add(DateTimeUtil.GetShortDateString(transferDate));
                            transferSet = true;
                        }
                        catch (Exception)
                        {
                        }
                        if (!transferSet)
                        {
                            transferData.Add("");
                        }
                    }

                    returnData.Add(transferData);
                }
            }
            catch (Exception)
            {
            }
            return returnData;
        }

        /// <summary>
        /// Same test as the folder overload, read from the record's own schedules.
        /// </summary>
        private static bool ShowAltRetentionSection(ILFRecordProperties prop)
        {
            return (prop.RetentionSchedule != null && prop.RetentionSchedule.AltRetentionSchedule != null) ||
                prop.RetroRetentionSchedule != null;
        }

        /// <summary>
        /// Records never show the set-event-date control here.
        /// </summary>
        private static bool ShowSetEventDate(ILFRecordProperties prop)
        {
            return false;
        }

        private static bool ShowRetentionTransfer(ILFRecordProperties prop)
        {
            bool returnValue = false;
            if (prop.RetentionSchedule != null && prop.RetentionSchedule.TransferCount > 0)
            {
                returnValue = true;
            }
            return returnValue;
        }

        private static bool ShowRetentionAccession(ILFRecordProperties prop)
        {
            bool returnValue = false;
            if (prop.RetentionSchedule != null && prop.RetentionSchedule.FinalDispositionAction == Disposition_Action.Accession)
            {
                returnValue = true;
            }
            return returnValue;
        }

        private static bool ShowRetentionDestroy(ILFRecordProperties prop)
        {
            bool returnValue = false;
            if (prop.RetentionSchedule != null && prop.RetentionSchedule.FinalDispositionAction == Disposition_Action.Destruction)
            {
                returnValue = true;
            }
            return returnValue;
        }

        /// <summary>
        /// Retro schedule first; a retro schedule without a trigger event gives an empty string
        /// without falling back to the main schedule.
        /// </summary>
        private static string GetAltRetentionEvent(ILFRecordProperties prop)
        {
            string returnValue = string.Empty;
            ILFRetentionSchedule rm = prop.RetroRetentionSchedule;
            if (rm == null)
            {
                rm = prop.RetentionSchedule;
            }
            if ((rm != null) && (rm.TriggerEvent != null))
            {
                returnValue = rm.TriggerEvent.Name;
            }
            return returnValue;
        }

        private static string GetAltEventDateString(ILFRecordProperties prop)
        {
            string returnValue = string.Empty;
            object triggerDateObj = prop.TriggerDate;
            if (triggerDateObj is DateTime)
            {
                returnValue = DateTimeUtil.GetShortDateString((DateTime)triggerDateObj);
            }
            return returnValue;
        }

        /// <summary>
        /// The edit right is read from the owning folder's effective rights, not from the record,
        /// so rights granted only on the record do not count here.
        /// </summary>
        private static bool AllowAltRetentionSetEvent(ILFRecordProperties prop)
        {
            bool hasManageRetentionPriv = GetHasRMPriv(prop);

            string userName = prop.Database.CurrentConnection.UserName;
            bool hasEditPriv = prop.RecordFolder.get_EffectiveRightsByName(userName).get_HasRight(Access_Right.RightEdit);

            return hasEditPriv && ((prop.RetentionSchedule != null && prop.RetentionSchedule.AltRetentionSchedule != null) || prop.RetroRetentionSchedule != null);
        }

        /// <summary>
        /// Needs both the set permission and a formatted trigger date.
        /// </summary>
        private static bool AllowAltRetentionUnsetEvent(ILFRecordProperties prop)
        {
            return AllowAltRetentionSetEvent(prop) && !string.IsNullOrEmpty(GetAltEventDateString(prop));
        }

        private static bool IsCutoff(ILFRecordProperties prop)
        {
            return prop.IsCutoff;
        }

        private static bool HasRetentionSchedule(ILFRecordProperties prop)
        {
            return prop.RetentionSchedule != null;
        }

        /// <summary>
        /// True only when a schedule exists and its KeepMetadata is Metadata.
        /// </summary>
        private static bool RetainMetadataAtDisposition(ILFRecordProperties prop)
        {
            return (prop.RetentionSchedule != null && prop.RetentionSchedule.KeepMetadata == Retention_Instruction.Metadata);
        }

        private static bool GetHasRMPriv(ILFRecordProperties prop)
        {
            return prop.Database.CurrentConnection.get_HasPrivilege(Privilege.PrivilegeManageRetention);
        }
        #endregion
        #endregion

        /// <summary>
        /// Maps a retention instruction to localized text. AllDispositionData and any value not
        /// listed return an empty string, which the transfer-instruction getters pass through
        /// unchanged.
        /// </summary>
        public static string GetRetentionInstructionsString(Retention_Instruction ri)
        {
            string returnValue = string.Empty;
            switch (ri)
            {
                case Retention_Instruction.Disposition:
                    returnValue = Resources.StringTable.GetString("DESTROY_RECORDS");
                    break;
                case Retention_Instruction.Metadata:
                    returnValue = Resources.StringTable.GetString("RETAIN_METADATA");
                    break;
                case Retention_Instruction.AllDispositionData:
                    returnValue = string.Empty;
                    break;
                case Retention_Instruction.AllData:
                    returnValue = Resources.StringTable.GetString("RETAIN_ALL_DATA");
                    break;
            }
            return returnValue;
        }
    }
}
