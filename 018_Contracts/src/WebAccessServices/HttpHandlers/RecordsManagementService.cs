/*
 * Serves the records-management web methods for a repository opened in the caller's web session.
 * Read methods list the defined locations, retention schedules, cutoff instructions and calendar
 * cycles, and build each entry's status, permission flags and life-cycle timeline. Write methods
 * close, reopen, cut off, set event dates, confirm transfers and final disposition, manage freezes
 * and save record, record folder and series properties. Every web method resolves the repository
 * by name from the session and rethrows failures through ErrorHandler.Standardize. Batch methods
 * handle each id on its own and return a dictionary holding hasError, successes and, only when
 * something failed, errors keyed by id. GetPropertyObj turns an entry id into record folder,
 * series or record properties (or null), and many methods branch on the runtime type of that
 * object.
 */
using Contracts.WebAccess;
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Data;
using Obnevio.RepositoryAccess.Records;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.SessionState;
using Web.Util.Collections;
using System.Web.Configuration;
using Util = Obnevio.WebAccess.Common.Util;

namespace WebAccessServices.HttpHandlers
{
    /// <summary>
    /// Every web method reads context.Session to find the repository, and the IRequiresSessionState
    /// and IReadOnlySessionState markers give the handler that session.
    /// </summary>
    public class RecordsManagementService : BaseWAIHttpHandler, IReadOnlySessionState, IRequiresSessionState, Contracts.WebAccess.IRecordsManagementService
    {
        /// <summary>
        /// Always returns both keys: HasRM tells whether the server has the records feature, and
        /// Locations holds every location name, or an empty array when the feature is absent.
        /// </summary>
        [WAWebMethod]
        public Dictionary<string, object> GetAllLocation(string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "GetAllLocation");
            try
            {
                Dictionary<string, object> result = new Dictionary<string, object>();

                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                List<string> locName = new List<string>();

                // The feature is detected by an exact string match in the server's feature list.
                // Without it, no records lookups run at all.
                if (repo.Server.Features.Contains("Records Management"))
                {
                    result["HasRM"] = true;
                    using (LocationInfoReader reader = Location.EnumAll(repo.Session))
                    {
                        foreach (ILocationInfo start in reader)
                        {
                            var locationInfo = (LocationInfo)start;
                            locName.Add(locationInfo.Name);
                        }
                    }
                }
                else
                    result["HasRM"] = false;
                // Locations is assigned outside the feature branch, so callers can read it without
                // first checking HasRM.
                result["Locations"] = locName.ToArray();

                return result;
            }
            catch (Exception e)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Maps each disposition schedule to a display row. Alternate schedule, trigger event and
        /// final location are fetched by id, one repository lookup per referenced id. A server
        /// without the records feature yields an empty list rather than an error.
        /// </summary>
        [WAWebMethod]
        public List<RetentionScheduleInfo> GetAllRetentionSchedule(string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "GetAllRetentionSchedule");
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                if (repo.Server.Features.Contains("Records Management"))
                {
                    // ToList runs inside the using block, so the lazily evaluated Select walks the
                    // reader before it is disposed.
                    using (DispositionScheduleInfoReader reader = DispositionSchedule.EnumAll(repo.Session))
                        return reader.Select(ds =>
                        {
                            RetentionScheduleInfo res = new RetentionScheduleInfo();
                            res.Name = ds.Name;
                            res.Id = ds.Id;
                            // The string table key is the upper-cased enum name of the final
                            // disposition, so a renamed enum member needs a matching key.
                            res.Type = StringTable.GetString(ds.FinalDisposition.ToString().ToUpper());
                            // The duration covers the base retention plus every transfer stage,
                            // formatted as years and months by MakeHoldDurationString.
                            res.For = MakeHoldDurationString(ds);
                            // Superseded gets the YES string for every schedule, whatever the
                            // schedule holds.
                            res.Superseded = StringTable.GetString("YES");
                            // Both metadata-tracking actions show YES and destroying the metadata
                            // shows NO. Any other action leaves Metadata null.
                            switch (ds.DispositionAction)
                            {
                                case RetentionInstructions.EnableMetadataTracking:
                                case RetentionInstructions.EnableMetaDataTrackingDestroyStoredDocumentForDispositionStage:
                                    res.Metadata = StringTable.GetString("YES");
                                    break;
                                case RetentionInstructions.DestroyObnevioMetadata:
                                    res.Metadata = StringTable.GetString("NO");
                                    break;
                            }

                            // An alternate schedule is shown only when the flag is set and the id
                            // is positive. The trigger event is looked up only when its own id is
                            // positive, so Event can stay null while Schedule is filled.
                            if (ds.HasAlternateSchedule && ds.AlternateScheduleId > 0)
                            {
                                var altSchedule = DispositionSchedule.GetInfo(ds.AlternateScheduleId, repo.Session);
                                res.Schedule = altSchedule.Name;
                                if (ds.AlternateScheduleTriggerEventId > 0)
                                {
                                    res.Event = Event.GetInfo(ds.AlternateScheduleTriggerEventId, repo.Session).Name;
                                }
                            }
                            // A final location id of zero or less means there is none, and
                            // Location stays null.
                            if (ds.FinalLocationId > 0)
                            {
                                res.Location = Location.GetInfo(ds.FinalLocationId, repo.Session).Name;
                            }

                            return res;
                        }
                    ).ToList();
                }
                else
                    return new List<RetentionScheduleInfo>();
            }
            catch (Exception e)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Maps each cutoff criterion to a display row. Cycle, relationship and location names are
        /// resolved by id with extra repository lookups. A server without the records feature
        /// yields an empty list.
        /// </summary>
        [WAWebMethod]
        public List<CutoffInstructionInfo> GetAllCutoffInstructions(string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "GetAllCutoffInstructions");
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                if (repo.Server.Features.Contains("Records Management"))
                {
                    using (CutoffCriterionInfoReader reader = CutoffCriterion.EnumAll(repo.Session))
                        return reader.Select(ci =>
                        {
                            CutoffInstructionInfo res = new CutoffInstructionInfo();
                            res.Id = ci.Id;
                            res.Name = ci.Name;
                            // The three event-driven retention types are shown through
                            // RM_EVENT_TYPE_FORMATTER, which combines the type name with ANY or
                            // ALL taken from IsEligibleByAnyEvent. Every other type shows only its
                            // upper-cased enum name looked up in the string table.
                            switch (ci.RetentionType)
                            {
                                case RetentionType.Workflow:
                                case RetentionType.TransferOrAccessionTask:
                                case RetentionType.TimerAndClosed__LEGACY:
                                    res.Type =
                                    string.Format(
                                        StringTable.GetString(
                                            "RM_EVENT_TYPE_FORMATTER"),
                                        StringTable.GetString(ci.RetentionType.ToString().ToUpper()),
                                        StringTable.GetString(
                                            ci.IsEligibleByAnyEvent ?
                                                "ANY"
                                                : "ALL"));
                                    break;
                                default:
                                    res.Type = StringTable.GetString(ci.RetentionType.ToString().ToUpper());
                                    break;
                            }

                            // A cycle id of zero or less leaves Cycle null. Otherwise it reads as
                            // code plus description, for example code FY and description Fiscal
                            // year give "FY (Fiscal year)".
                            if (ci.CalendarCycleId > 0)
                            {
                                CalendarCycleInfo cycle = CalendarCycle.GetInfo(ci.CalendarCycleId, repo.Session);
                                res.Cycle = $"{cycle.Code} ({cycle.Description})";
                            }

                            // Interval 3 gives X_MONTHS_FORMATTER filled with 3, interval 1 gives
                            // the ONE_MONTH string, and 0 or below leaves Interval null.
                            res.Interval =
                                ci.Interval > 1 ?
                                    string.Format(
                                        StringTable.GetString(
                                            "X_MONTHS_FORMATTER"), ci.Interval)
                                    : ci.Interval > 0 ?
                                        StringTable.GetString(
                                            "ONE_MONTH")
                                        : null;
                            // Relationship, linked-action and location fields are filled only for
                            // relationship-triggered criteria. Every other type leaves them null.
                            if (ci != null && ci.RetentionType == RetentionType.Relationship)
                            {
                                // The relationship reads as source label and target label joined
                                // by a colon.
                                if (ci.TriggerLinkTypeId > 0)
                                {
                                    EntryLinkTypeInfo link = EntryLinkType.GetInfo(ci.TriggerLinkTypeId, repo.Session);
                                    res.DocumentRelationship =
                                        $"{link.SourceLabel}:{link.TargetLabel}";
                                }
                                // Every trigger action gets the FINAL_DISPOSITION string. Only
                                // actions other than DestroyRelationship also set Location:
                                // ANY_LOCATION for Destroy, otherwise the name of the trigger
                                // location looked up by id.
                                switch (ci.TriggerAction)
                                {
                                    case RetentionTriggerAction.DestroyRelationship:
                                        res.LinkedDocumentAction =
                                            StringTable.GetString(
                                                "FINAL_DISPOSITION");
                                        break;
                                    default:
                                        res.LinkedDocumentAction =
                                            StringTable.GetString(
                                                "FINAL_DISPOSITION");
                                        if (ci.TriggerAction == RetentionTriggerAction.Destroy)
                                        {
                                            res.Location =
                                                StringTable.GetString(
                                                    "ANY_LOCATION");
                                        }
                                        else
                                        {
                                            LocationInfo location = Location.GetInfo(ci.TriggerLocationId, repo.Session);
                                            res.Location = location.Name;
                                        }
                                        break;
                                }
                            }

                            return res;
                        }
                        ).ToList();
                }
                else
                    return new List<CutoffInstructionInfo>();
            }
            catch (Exception e)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Returns HasRM plus two index-aligned arrays: Codes[i] and Descriptions[i] belong to the
        /// same calendar cycle. Both arrays are present and empty when the feature is missing.
        /// </summary>
        [WAWebMethod]
        public Dictionary<string, object> GetAllCycles(string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "GetAllCycles");
            try
            {
                Dictionary<string, object> result = new Dictionary<string, object>();

                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                List<string> cycleCodes = new List<string>();
                List<string> cycleDescriptions = new List<string>();

                if (repo.Server.Features.Contains("Records Management"))
                {
                    result["HasRM"] = true;
                    using (CalendarCycleInfoReader reader = CalendarCycle.EnumAll(repo.Session))
                    {
                        foreach (ICalendarCycleInfo start in reader)
                        {
                            var cycle = (CalendarCycleInfo)start;

                            cycleCodes.Add(cycle.Code);
                            cycleDescriptions.Add(cycle.Description);
                        }
                    }
                }
                else
                    result["HasRM"] = false;
                result["Codes"] = cycleCodes.ToArray();
                result["Descriptions"] = cycleDescriptions.ToArray();

                return result;
            }
            catch (Exception e)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Same cycles as GetAllCycles, as typed objects that carry their id and a combined "code
        /// (description)" name.
        /// </summary>
        [WAWebMethod]
        public List<ReviewCycleInfo> GetAllCycles2(string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "GetAllCycles2");
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                if (repo.Server.Features.Contains("Records Management"))
                {
                    // ToList is called inside the using block, so the reader is fully enumerated
                    // before it is disposed.
                    using (CalendarCycleInfoReader reader = CalendarCycle.EnumAll(repo.Session))
                        return reader.Select(c =>
                            new ReviewCycleInfo
                            {
                                Name = $"{c.Code} ({c.Description})",
                                Code = c.Code,
                                Description = c.Description,
                                Id = c.Id
                            }).ToList();
                }
                else
                    return new List<ReviewCycleInfo>();
            }
            catch (Exception e)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// flags is a bitmask: 1 loads cutoff instructions, 2 retention schedules, 4 review cycles.
        /// For example, flags 5 (1 + 4) fills the cutoff and cycle lists and leaves the retention
        /// list at its default.
        /// </summary>
        [WAWebMethod]
        public RecordManagementDefinitions GetAllRecordManagementDefinitions(string repoName, int flags)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "GetAllRecordManagementDefinitions");
            try
            {
                RecordManagementDefinitions res = new RecordManagementDefinitions();

                // Each requested list comes from its own web method call, so each one repeats the
                // repository lookup and the feature check.
                if ((flags & 1) > 0)
                {
                    res.CutoffInstructionInfos = GetAllCutoffInstructions(repoName);
                }
                if ((flags & 2) > 0)
                {
                    res.RetentionScheduleInfos = GetAllRetentionSchedule(repoName);
                }
                if ((flags & 4) > 0)
                {
                    res.ReviewCycleInfos = GetAllCycles2(repoName);
                }

                return res;
            }
            catch (Exception e)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Builds one RecordManagementData per requested id, in input order. The output is
        /// index-aligned with entryIds, so callers can pair results by position.
        /// </summary>
        [WAWebMethod]
        public List<RecordManagementData> GetRecordManagementData(string repoName, int[] entryIds)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "GetRecordManagementData");
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                ISessionLocale locale = repo.SessionAdapter.GetSessionLocale();
                // The list is presized to the input length because exactly one element, possibly
                // null, is added per id.
                List<RecordManagementData> res = new List<RecordManagementData>(entryIds.Length);

                foreach (int entryId in entryIds)
                {
                    object properties = RecordsManagementService.GetPropertyObj(entryId, repo, repoName);
                    // A null slot marks an entry without record properties, which keeps later
                    // results at the same index as their ids.
                    if (properties == null)
                    {
                        res.Add(null);
                        continue;
                    }

                    RecordManagementData curr = new RecordManagementData();
                    // Any failure while filling an entry is caught here. Its message goes into
                    // RecordManagementError and the partly filled object is still added in
                    // finally, so one bad entry does not abort the batch.
                    try
                    {
                        // The show and allow flags all come from the same properties object; some
                        // helpers also need the repository for extra lookups.
                        curr.ShowAltRetentionSection = RecordManagementHelper.ShowAltRetentionSection(properties);
                        curr.ShowSetEventDate = RecordManagementHelper.ShowSetEventDate(properties);
                        curr.ShowRetentionTransfer = RecordManagementHelper.ShowRetentionTransfer(properties);
                        curr.ShowRetentionAccession = RecordManagementHelper.ShowRetentionAccession(properties);
                        curr.ShowRetentionDestroy = RecordManagementHelper.ShowRetentionDestroy(properties);
                        curr.AllowClose = RecordManagementHelper.AllowClose(properties);
                        curr.AllowReopen = RecordManagementHelper.AllowReopen(properties);
                        curr.AllowModifyEventDates = RecordManagementHelper.AllowModifyEventDates(properties, repo);
                        curr.AllowCutoff = RecordManagementHelper.AllowCutoff(properties);
                        curr.AllowUncutoff = RecordManagementHelper.AllowUncutoff(properties, repo);
                        curr.AllowExportForTransfer = RecordManagementHelper.AllowExportForTransfer(properties);
                        curr.AllowConfirmTransfer = RecordManagementHelper.AllowConfirmTransfer(properties);
                        curr.AllowDestroy = RecordManagementHelper.AllowDestroy(properties);
                        curr.AllowExportForAccession = RecordManagementHelper.AllowExportForAccession(properties);
                        curr.AllowConfirmAccession = RecordManagementHelper.AllowConfirmAccession(properties);
                        curr.AllowAltRetentionSetEvent = RecordManagementHelper.AllowAltRetentionSetEvent(properties);
                        curr.AllowFreeze = RecordManagementHelper.AllowFreeze(properties, repo);
                        curr.AllowUnfreeze = RecordManagementHelper.AllowUnfreeze(properties, repo);

                        using (EntryInfo entryInfo = Entry.GetEntryInfo(entryId, repo.Session))
                        {
                            string path = entryInfo.Path;
                            // The parent path is the entry path cut just before the last
                            // occurrence of the entry name, without trailing backslashes:
                            // "\A\B\Doc" with name "Doc" gives "\A\B".
                            curr.CurrentPath = path.Substring(0, path.LastIndexOf(entryInfo.Name)).TrimEnd('\\');
                        }

                        curr.CurrentStatus = RecordManagementHelper.GetStatusString(properties);

                        curr.CurrentLocation = RecordManagementHelper.GetCurrentLocation(properties);
                        curr.CriticalEventDate = RecordManagementHelper.CriticalEventDate(properties, locale);
                        curr.CutoffEligibilityDate = RecordManagementHelper.GetCutoffEligDate(properties, locale);

                        // Without a cutoff criterion, CutoffId is 0 and IsEligibleByAnyEvent is
                        // false, so the client gets defined values either way.
                        ICutoffCriterionInfo cutoff = RecordManagementHelper.GetCutoffCriterion(properties);
                        if (cutoff == null)
                        {
                            curr.CutoffId = 0;
                            curr.IsEligibleByAnyEvent = false;
                        }
                        else
                        {
                            curr.CutoffId = cutoff.Id;
                            curr.IsEligibleByAnyEvent = cutoff.IsEligibleByAnyEvent;
                        }

                        curr.FinalDispositionEligibilityDate = RecordManagementHelper.GetFinalDispEligDate(properties, locale);
                        curr.AccessionLocation = RecordManagementHelper.GetAccessionLocation(properties, repo);
                        EventDate altEvent = RecordManagementHelper.GetAltRetentionEvent(properties, repo);

                        if (altEvent != null)
                        {
                            // Date is the long form or null when the event has no date, while
                            // DateString is the short form or an empty string.
                            curr.AltRetentionEvent = new EventDateInfo 
                            { 
                                Name = altEvent.Name, 
                                Id = altEvent.Id, 
                                Date = altEvent.Date.HasValue ? DateTimeUtil.DateTimeToNiceString(altEvent.Date.Value, locale) : null,
                                DateString = altEvent.Date.HasValue ? DateTimeUtil.GetShortDateString(altEvent.Date.Value, locale) : string.Empty
                            };
                        }

                        List<EventDate> evDates = RecordManagementHelper.GetEventDates(properties, repo);
                        if (evDates != null)
                        {
                            // Events stays unset when the helper returns null. A returned list is
                            // mapped with the long date form only.
                            curr.Events = evDates.Select(i => new EventDateInfo 
                            {
                                Id = i.Id, 
                                Name = i.Name,
                                Date = i.Date.HasValue ? DateTimeUtil.DateTimeToNiceString(i.Date.Value, locale) : null,
                            }).ToList();
                        }

                        // The helper returns every transfer stage and reports through the out
                        // parameter which stage is current.
                        curr.Transfers = RecordManagementHelper.GetTransferLocations(properties, repo, locale, out TransferLocation currentTransferLocation).Select(i => new TransferLocationInfo
                        {
                            Id = i.Id,
                            Index = i.Index,
                            Instructions = (int)i.Instructions,
                            LocationId = i.LocationId,
                            LocationName = i.LocationName,
                            RetentionMonths = i.RetentionMonths,
                            Transferred = i.Transferred,
                            ActualDate = i.ActualDate,
                            ActualDateString = i.ActualDateString,
                            ProjectedDate = i.ProjectedDate,
                            ProjectedDateString = i.ProjectedDateString
                        }).ToList();
                        // CurrentTransferLocationId is set only when the helper reported a current
                        // stage; otherwise it keeps its default.
                        if (currentTransferLocation != null)
                        {
                            curr.CurrentTransferLocationId = currentTransferLocation.LocationId;
                        }

                        curr.IsClosed = RecordManagementHelper.IsClosed(properties);
                        curr.IsCutoff = RecordManagementHelper.IsCutoff(properties);
                        curr.ActiveDispositionScheduleId = RecordManagementHelper.GetActiveDispositionScheduleId(properties, repo);
                        curr.IsVitalRecord = RecordManagementHelper.IsVitalRecord(properties);
                        curr.RecordStatus = (int)RecordManagementHelper.GetStatus(properties);

                        // This calls the public web method, which resolves the repository again.
                        // An exception it raises is caught above and ends up in
                        // RecordManagementError.
                        curr.RecordProperties = GetRecordPropertiesData(repoName, entryId);
                    }
                    catch (Exception ex)
                    {
                        curr.RecordManagementError = ex.Message;
                    }
                    finally
                    {
                        res.Add(curr);
                    }
                }

                return res;
            }
            catch (Exception e)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Builds the full properties view for one entry: record flags, filing date, a sorted
        /// life-cycle timeline, freezes, cutoff and retention details, review data and the
        /// disposition authority. Series skip the timeline and the hide-filing-date calculation.
        /// </summary>
        [WAWebMethod]
        public RecordPropertiesData GetRecordPropertiesData(string repoName, int entryId)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "GetRecordPropertiesData");
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                ISessionLocale locale = repo.SessionAdapter.GetSessionLocale();
                EntryInfo entryInfo = repo.OpenEntries.GetEntry(
                    entryId,
                    Util.OpenOption.Default,
                    Util.ShortcutOption.AllowShortcut
                );

                {
                    RMInfo rmInfo = null;
                    // Any entry that is not a document is cast to FolderInfo, so the id must name
                    // a document or a folder-like entry.
                    if (entryInfo.EntryType == EntryType.Document)
                    {
                        rmInfo = RMHelper.GetRMInfo((DocumentInfo)entryInfo, repo);
                    }
                    else
                    {
                        rmInfo = RMHelper.GetRMInfo((FolderInfo)entryInfo, false, repo);
                    }

                    RecordPropertiesData reply = new RecordPropertiesData();
                    reply.Id = entryInfo.Id;
                    reply.IsRecordFolder = rmInfo.IsRecordFolder;
                    reply.UnderRecordFolder = rmInfo.UnderRecordFolder;
                    reply.IsCutoffCriterionInherited = rmInfo.IsCutoffCriterionInherited;
                    reply.IsRetentionInherited = rmInfo.IsRetentionInherited;
                    reply.IsSeries = rmInfo.IsSeries;
                    reply.ParentIsSeries = rmInfo.ParentIsSeries;
                    reply.InRecordSeries = entryInfo.InRecordSeries;
                    reply.IsPermanent = rmInfo.IsPermanent;
                    reply.IsFrozen = rmInfo.IsFrozen;
                    // The option is read in its own try block. A failure is logged and IsNARA
                    // keeps its default instead of failing the whole reply.
                    try
                    {
                        reply.IsNARA = repo.RepositoryOptions.TransferOrAccessionToNARA;
                    }
                    catch (Exception ex)
                    {
                        Logger.LogInformationalException(ex);
                    }
                    reply.Name = rmInfo.SeriesName;
                    reply.Code = rmInfo.Code;
                    reply.Description = rmInfo.SeriesDescription;
                    reply.CutoffTriggerWithAnyEvent = rmInfo.CutoffTriggerWithAnyEvent;

                    // For series this block is skipped, so HideFilingDateAndCutoff stays false and
                    // the filing date and cutoff section are shown.
                    if (!rmInfo.IsSeries)
                    {
                        bool isCutOff;
                        bool isCutoffCriterionInherited;
                        DateTime cutoffDate;
                        IRecordFolderProperties recordFolderProperties = null;
                        if (entryInfo.EntryType == EntryType.Document)
                        {
                            RecordProperties recordProperties = (entryInfo as DocumentInfo).GetRecordProperties();
                            isCutOff = recordProperties.IsCutoff;
                            cutoffDate = recordProperties.CutoffDate;
                            // A document's parent record folder properties, when it has one, are
                            // the reference for deciding whether to hide its inherited cutoff
                            // data.
                            IRecordFolderProperties parentFolderProperties = RecordManagementHelper.TryGetRecordFolderProperties(recordProperties);
                            if (parentFolderProperties != null)
                            {
                                recordFolderProperties = parentFolderProperties;
                            }

                            isCutoffCriterionInherited = recordProperties.IsCutoffCriterionInherited;
                        }
                        else
                        {
                            RecordFolderProperties rfProperties = (entryInfo as FolderInfo).GetRFProperties();
                            isCutOff = rfProperties.IsCutoff;
                            cutoffDate = rfProperties.CutoffDate;
                            recordFolderProperties = rfProperties.RecordFolder.GetRFProperties();
                            // Folders never report an inherited criterion here, so a folder's
                            // filing date and cutoff are always shown.
                            isCutoffCriterionInherited = false;
                        }

                        // Own criterion: show. Inherited with no parent record folder: hide.
                        // Inherited with a parent: hide only when this entry is cut off and the
                        // folder is not, or when the two cutoff dates differ. For example, both
                        // cut off on the same date gives false, so the data is shown.
                        if (!isCutoffCriterionInherited)
                        {
                            reply.HideFilingDateAndCutoff = false;
                        }
                        else if (recordFolderProperties == null)
                        {
                            reply.HideFilingDateAndCutoff = true;
                        }
                        else
                        {
                            reply.HideFilingDateAndCutoff =
                                (isCutOff && !recordFolderProperties.IsCutoff)
                                || !DateTime.Equals(cutoffDate, recordFolderProperties.CutoffDate);
                        }
                    }

                    if (!reply.HideFilingDateAndCutoff)
                    {
                        // An empty string, rather than null, marks a visible filing date that is
                        // not set.
                        if (null != rmInfo.FilingDate)
                        {
                            reply.FilingDate = DateTimeUtil.DateTimeToNiceString(rmInfo.FilingDate.Value, locale);
                        }
                        else
                        {
                            reply.FilingDate = "";
                        }
                    }

                    if (!rmInfo.IsSeries)
                    {
                        // The same properties object used by GetRecordManagementData. It is null
                        // for non-record entries, and the helpers below take it as object.
                        object rmRecordInfo = RecordsManagementService.GetPropertyObj(entryId, repo, repoName);

                        // life cycle info
                        var timeline = new List<TimelineDate>();

                        // filing date
                        if (!reply.HideFilingDateAndCutoff)
                        {
                            // Type codes break ties when dates are equal: -1 filing, 2 event, 3
                            // cutoff eligibility, 4 cutoff, 5 projected transfer, 6 actual
                            // transfer, 7 disposition eligibility, 8 or 9 final disposition and 9
                            // alternate event. Missing dates become default(DateTime) and are
                            // dropped later.
                            timeline.Add(new TimelineDate
                            {
                                Name = StringTable.GetString("FILING_DATE"),
                                Date = rmInfo.FilingDate ?? default(DateTime),
                                Type = -1
                            });
                        }

                        // event dates
                        var evDates = RecordManagementHelper.GetEventDates(rmRecordInfo, repo);
                        if (evDates != null)
                        {
                            // Every event becomes an entry. Undated events get default(DateTime)
                            // and disappear in the filtering step below.
                            timeline.AddRange(evDates.Select(ev => new TimelineDate
                            {
                                Name = ev.Name,
                                Date = ev.Date ?? default(DateTime),
                                Type = 2
                            }));
                        }

                        // cutoff dates
                        if (RecordManagementHelper.GetCutoffDate(rmRecordInfo) == default(DateTime))
                        {
                            // Before cutoff the timeline shows the eligibility date (type 3).
                            // After cutoff it shows the actual date (type 4) and puts the
                            // eligibility date in its description.
                            timeline.Add(new TimelineDate
                            {
                                Name = StringTable.GetString("ELIGIBLE_FOR_CUTOFF"),
                                Date = RecordManagementHelper.GetCutoffEligibilityDate(rmRecordInfo),
                                Type = 3
                            });
                        }
                        else
                        {
                            timeline.Add(new TimelineDate
                            {
                                Name = StringTable.GetString("CUTOFF"),
                                Description = string.Format(
                                StringTable.GetString("ELIGIBLE_FOR_CUTOFF_DATE_FORMATTER"),
                                    DateTimeUtil.GetShortDateString(
                                        RecordManagementHelper.GetCutoffEligibilityDate(rmRecordInfo),
                                        locale)),
                                Date = RecordManagementHelper.GetCutoffDate(rmRecordInfo),
                                Type = 4
                            });
                        }

                        // transfer dates
                        var transfers = RecordManagementHelper.GetTransferLocations(rmRecordInfo, repo, locale, out var transferInfo);
                        // A completed transfer with an actual date shows that date (type 6), and
                        // its description gives the projected date when one exists. Otherwise only
                        // a projected date produces a type 5 entry, and a stage with neither adds
                        // nothing.
                        transfers.ForEach(t =>
                        {
                            if (t.Transferred && t.ActualDate.HasValue)
                            {
                                timeline.Add(new TimelineDate
                                {
                                    Name = string.Format(StringTable.GetString("TRANSFERRED_TO_FORMATTER"), t.LocationName),
                                    Description = string.IsNullOrEmpty(t.ProjectedDateString) ? string.Empty :
                                        string.Format(StringTable.GetString("ELIGIBLE_FOR_TRANSFER_DATE_FORMATTER"), t.ProjectedDateString),
                                    Date = t.ActualDate.Value,
                                    Type = 6
                                });
                            }
                            else
                            {
                                if (t.ProjectedDate.HasValue)
                                {
                                    timeline.Add(new TimelineDate
                                    {
                                        Name = string.Format(StringTable.GetString("ELIGIBLE_FOR_TRANSFER_TO_FORMATTER"), t.LocationName),
                                        Date = t.ProjectedDate.Value,
                                        Type = 5
                                    });
                                }
                            }
                        });

                        // alt retention date
                        var altEvent = RecordManagementHelper.GetAltRetentionEvent(rmRecordInfo, repo);
                        // The alternate retention event appears only when it has a date.
                        if (altEvent != null && altEvent.Date.HasValue)
                        {
                            timeline.Add(new TimelineDate
                            {
                                Name = altEvent.Name,
                                Date = altEvent.Date.Value,
                                Type = 9
                            });
                        }

                        // disposition dates
                        DispositionDate finalDisp = RecordManagementHelper.GetFinalDispositionDate(rmRecordInfo, repo);
                        // With no final disposition record, or one still being tested on a record
                        // folder whose records are already eligible, the timeline shows the
                        // eligibility date (type 7). The label is destruction, accession or
                        // generic disposition depending on the disposition type. For documents the
                        // as-cast yields null, so only the null case applies.
                        if (finalDisp == null ||
                            (finalDisp.DispositionState == DispositionState.BeingTested
                            && (rmRecordInfo as RecordFolderProperties)?.AreRecordsEligibleForDisposition() == true))
                        {
                            var dispType = RecordManagementHelper.GetFinalDispositionType(rmRecordInfo, repo);
                            timeline.Add(new TimelineDate
                            {
                                Name = StringTable.GetString(dispType == Obnevio.RepositoryAccess.Records.DispositionType.Destroy ?
                                                "ELIGIBLE_FOR_DESTRUCTION" :
                                                dispType == Obnevio.RepositoryAccess.Records.DispositionType.Transfer ?
                                                    "ELIGIBLE_FOR_ACCESSION" : "ELIGIBLE_FOR_DISPOSITION"),
                                Date = RecordManagementHelper.GetFinalDispositionEligibilityDate(rmRecordInfo),
                                Type = 7
                            });
                        }
                        else
                        {
                            // Otherwise the disposition record's own name and date are shown, with
                            // the eligibility date in the description. Pending dispositions get
                            // type 9 and all others type 8.
                            var dispType2 = RecordManagementHelper.GetFinalDispositionType(rmRecordInfo, repo);
                            timeline.Add(new TimelineDate
                            {
                                Name = finalDisp.Name,
                                Description =
                                    string.Format(
                                        StringTable.GetString(
                                            dispType2 == Obnevio.RepositoryAccess.Records.DispositionType.Destroy ?
                                                "ELIGIBLE_FOR_DESTRUCTION_DATE_FORMATTER" :
                                                dispType2 == Obnevio.RepositoryAccess.Records.DispositionType.Transfer ?
                                                    "ELIGIBLE_FOR_ACCESSION_DATE_FORMATTER" : "ELIGIBLE_FOR_DISPOSITION_DATE_FORMATTER"),
                                        DateTimeUtil.GetShortDateString(
                                            RecordManagementHelper.GetFinalDispositionEligibilityDate(rmRecordInfo),
                                            locale)),
                                Date = finalDisp.Date ?? default(DateTime),
                                Type = (finalDisp.DispositionState == DispositionState.Pending) ?
                                    9
                                    : 8
                            });
                        }

                        // remove null date items
                        timeline = timeline.Where(i => i.Date != default(DateTime)).ToList();

                        // sorting
                        timeline.Sort((t1, t2) =>
                        {
                            // Order is by date, then type code, then name. For example, a filing
                            // date and an event on the same day list the filing date first because
                            // -1 sorts before 2. Undated items were removed before sorting, so
                            // none of them land at the start.
                            int result = t1.Date.CompareTo(t2.Date);
                            if (result == 0)
                            {
                                result = t1.Type.CompareTo(t2.Type);
                            }
                            if (result == 0)
                            {
                                result = t1.Name.CompareTo(t2.Name);
                            }
                            return result;
                        });

                        // DateString
                        timeline.ForEach(i => i.DateString = DateTimeUtil.GetShortDateString(i.Date, locale));

                        reply.LifeCycleInfo.Timeline = timeline.ToArray();
                    }

                    // Each freeze's origin entry is opened only to show its name next to the
                    // reason, freeze date and origin id.
                    foreach (FreezeInfo fi in rmInfo.FreezeInfo)
                    {
                        var entry = repo.OpenEntries.GetEntry(
                            fi.OriginEntryId,
                            Util.OpenOption.Default,
                            Util.ShortcutOption.AllowShortcut
                        );

                        reply.FreezeInfo.Add(new FreezeStatusInfo
                        {
                            Reason = fi.Reason,
                            Date = DateTimeUtil.GetShortDateString(fi.FreezeDate, locale),
                            Name = entry.Name,
                            Id = fi.OriginEntryId
                        });
                    }

                    if (!reply.HideFilingDateAndCutoff)
                    {
                        // cutoff instruction info
                        reply.CutoffInstructionInfo.Name = rmInfo.CutoffName;
                        reply.CutoffInstructionInfo.Id = rmInfo.CutoffId;
                        // Same type formatting as in GetAllCutoffInstructions, but the values come
                        // from the entry's RMInfo instead of a criterion.
                        switch (rmInfo.CutoffDispositionType)
                        {
                            case RetentionType.Workflow:
                            case RetentionType.TransferOrAccessionTask:
                            case RetentionType.TimerAndClosed__LEGACY:
                                reply.CutoffInstructionInfo.Type =
                                    string.Format(
                                        StringTable.GetString(
                                            "RM_EVENT_TYPE_FORMATTER"),
                                        StringTable.GetString(rmInfo.CutoffDispositionType.ToString().ToUpper()),
                                        StringTable.GetString(
                                            rmInfo.CutoffTriggerWithAnyEvent ?
                                                "ANY"
                                                : "ALL"));
                                break;
                            default:
                                reply.CutoffInstructionInfo.Type = StringTable.GetString(rmInfo.CutoffDispositionType.ToString().ToUpper());
                                break;
                        }

                        // The cycle is shown only when a cycle code exists, as "code
                        // (description)".
                        if (!string.IsNullOrEmpty(rmInfo.CutoffCycleCode))
                        {
                            reply.CutoffInstructionInfo.Cycle =
                                string.Format("{0} ({1})", rmInfo.CutoffCycleCode, rmInfo.CutoffCycleDescription);
                        }

                        reply.CutoffInstructionInfo.Interval =
                            rmInfo.Interval > 1 ?
                                string.Format(
                                    StringTable.GetString(
                                        "X_MONTHS_FORMATTER"), rmInfo.Interval)
                                : rmInfo.Interval > 0 ?
                                    StringTable.GetString(
                                        "ONE_MONTH")
                                    : null;

                        reply.CutoffInstructionInfo.DocumentRelationship = rmInfo.CutoffTriggerDocumentRelationship;

                        // The linked-document action appears only when a relationship string is
                        // set; then it is always the FINAL_DISPOSITION string.
                        reply.CutoffInstructionInfo.LinkedDocumentAction =
                            string.IsNullOrEmpty(rmInfo.CutoffTriggerDocumentRelationship) ? null
                                : StringTable.GetString(
                                    "FINAL_DISPOSITION");

                        // Without a trigger location, Destroy shows ANY_LOCATION and other actions
                        // leave Location null. Otherwise the trigger location's name is used.
                        reply.CutoffInstructionInfo.Location =
                            rmInfo.CutoffTriggerLocation == null ?
                                (rmInfo.CutoffTriggerAction == RetentionTriggerAction.Destroy ?
                                    StringTable.GetString("ANY_LOCATION")
                                    : null)
                                : rmInfo.CutoffTriggerLocation.Location;
                    }

                    // retention schedule info
                    reply.RetentionScheduleInfo.Name = rmInfo.RetentionName;
                    // Retention details are filled for every entry type, series included, whether
                    // or not the cutoff section is hidden.
                    reply.RetentionScheduleInfo.Id = rmInfo.RetentionId;
                    reply.RetentionScheduleInfo.Type = StringTable.GetString(rmInfo.FinalDispositionAction.ToString().ToUpper());
                    // Uses the RMInfo overload, which adds the durations of the entry's transfer
                    // stages to the hold duration.
                    reply.RetentionScheduleInfo.For = MakeHoldDurationString(rmInfo);
                    if (rmInfo.FinalDispositionLocation != null)
                    {
                        reply.RetentionScheduleInfo.Location = rmInfo.FinalDispositionLocation.Location;
                    }
                    reply.RetentionScheduleInfo.Superseded = StringTable.GetString("YES");
                    reply.RetentionScheduleInfo.Event = rmInfo.AltTriggerEventName;
                    // KeepMetadata wins over DeleteMetadata. With neither set, Metadata is null.
                    reply.RetentionScheduleInfo.Metadata =
                        rmInfo.KeepMetadata ? StringTable.GetString("YES")
                            : rmInfo.DeleteMetadata ? StringTable.GetString("NO")
                            : null;
                    reply.RetentionScheduleInfo.Schedule = rmInfo.AlternateScheduleName;

                    // review cycle info
                    reply.VitalRecordsInfo.HasReviewCycle = rmInfo.HasReviewCycle;
                    // The unit and count are copied only when a unit other than None is set;
                    // otherwise they keep their defaults.
                    reply.VitalRecordsInfo.HasReviewInterval = rmInfo.ReviewIntervalUnit != ReviewIntervalUnit.None;
                    if (reply.VitalRecordsInfo.HasReviewInterval)
                    {
                        reply.VitalRecordsInfo.ReviewIntervalUnit = (int)rmInfo.ReviewIntervalUnit;
                        reply.VitalRecordsInfo.ReviewInterval = rmInfo.ReviewInterval;
                    }
                    if (rmInfo.HasReviewCycle)
                    {
                        reply.VitalRecordsInfo.ReviewCycleInfo.Code = rmInfo.ReviewCycleCode;
                        reply.VitalRecordsInfo.ReviewCycleInfo.Description = rmInfo.ReviewCycleDescription;
                        reply.VitalRecordsInfo.ReviewCycleInfo.Name = string.Format("{0} ({1})", rmInfo.ReviewCycleCode, rmInfo.ReviewCycleDescription);
                        reply.VitalRecordsInfo.ReviewCycleInfo.Id = rmInfo.ReviewCycleId;
                    }
                    // DateTime.MinValue means no date, and the string is then left unset.
                    if (rmInfo.LastReviewDate != DateTime.MinValue)
                    {
                        reply.VitalRecordsInfo.LastReviewDate = DateTimeUtil.GetShortDateString(rmInfo.LastReviewDate, locale);
                    }
                    if (rmInfo.NextReviewDate != DateTime.MinValue)
                    {
                        reply.VitalRecordsInfo.NextReviewDate = DateTimeUtil.GetShortDateString(rmInfo.NextReviewDate, locale);
                    }
                    // Also true when NextReviewDate is DateTime.MinValue, because that value
                    // always compares as earlier than now.
                    reply.VitalRecordsInfo.NeedReview = rmInfo.NextReviewDate.CompareTo(DateTime.Now) <= 0;

                    reply.DispositionAuthorityInfo.Authority = rmInfo.Authority;

                    return reply;
                }
            }
            catch (Exception e)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(e);
            }
        }
        /// <summary>
        /// Adds the base retention months to the months of each transfer stage and splits the total
        /// into years and months. For example, 30 base months plus stages of 6 and 12 make 48,
        /// which is 4 years and 0 months.
        /// </summary>
        private string MakeHoldDurationString(IDispositionScheduleInfo dispositionSchedule)
        {
            Obnevio.RepositoryAccess.Records.TransferInfo transfer;
            int months = dispositionSchedule.RetentionMonths;
            {
                int numTransfers = dispositionSchedule.TransferCount;
                // Transfer stages are numbered from 1 to TransferCount, so the loop starts at 1.
                for (int i = 1; i <= numTransfers; ++i)
                {
                    transfer = dispositionSchedule.GetTransfer(i);
                    months += transfer.RetentionMonths;
                }
            }
            // Integer division and remainder: 27 months give 2 years and 3 months.
            int years = months / 12;
            int remainMonths = months % 12;
            return string.Format(
                StringTable.GetString(
                    "YEARS_MONTHS_FORMATTER"), years, remainMonths);
        }
        /// <summary>
        /// Same calculation as the schedule overload, taking the base duration and stage durations
        /// from the entry's RMInfo.
        /// </summary>
        private string MakeHoldDurationString(RMInfo rmInfo)
        {
            int months = rmInfo.RetentionHoldDuration;
            foreach (RMTransfer transfer in rmInfo.RMTransfers)
            {
                months += transfer.Duration;
            }
            int years = months / 12;
            int remainMonths = months % 12;
            return string.Format(
                StringTable.GetString(
                    "YEARS_MONTHS_FORMATTER"), years, remainMonths);
        }

        /// <summary>
        /// Classifies an entry for the cutoff and uncutoff batch methods.
        /// </summary>
        private enum RecordType
        {
            NONE,
            RECORD_FOLDER,
            RECORD
        }

        /// <summary>
        /// A folder counts only when flagged as a record folder and a document only when flagged as
        /// a record. Everything else, series included, is NONE.
        /// </summary>
        private static RecordType GetRecordType(EntryInfo en)
        {
            if (en.EntryType == EntryType.Folder && (en as FolderInfo).IsRecordFolder)
            {
                return RecordType.RECORD_FOLDER;
            }
            else if (en.EntryType == EntryType.Document && (en as DocumentInfo).IsRecord)
            {
                return RecordType.RECORD;
            }
            return RecordType.NONE;
        }

        /// <summary>
        /// Returns record folder properties, series properties or record properties, or null when
        /// the entry is a plain folder or document (or another type). Callers branch on the runtime
        /// type of the result.
        /// </summary>
        private static object GetPropertyObj(int entryId, WARepository repo, string repoName)
        {
            object rmInfo = null;
            var entry = repo.OpenEntries.GetEntry(
                entryId,
                Util.OpenOption.Default,
                Util.ShortcutOption.AllowShortcut
            );
            if (entry.EntryType == EntryType.Folder)
            {
                FolderInfo folder = (FolderInfo)entry;
                // A cached folder not flagged as a record folder is refreshed and checked again,
                // so a stale cached flag does not hide its record folder properties.
                if (!folder.IsRecordFolder)
                    folder.Refresh(true);
                if (folder.IsRecordFolder)
                {
                    rmInfo = folder.GetRFProperties();
                }
            }
            else if (entry.EntryType == EntryType.Series)
            {
                // Series always yield series properties, without a record check.
                rmInfo = Folder.GetRecordSeriesInfo(entryId, entry.Session).GetSeriesProperties();
            }
            else if (entry.EntryType == EntryType.Document)
            {
                DocumentInfo document = (DocumentInfo)entry;
                // Documents get the same refresh-then-recheck treatment as folders before they are
                // treated as non-records.
                if (!document.IsRecord)
                    document.Refresh(true);
                if (document.IsRecord)
                {
                    rmInfo = document.GetRecordProperties();
                }
            }
            return rmInfo;
        }

        /// <summary>
        /// Close multiple folder records
        /// </summary>
        /// <param name="repoName">RepositoryName</param>
        /// <param name="folderIds">list of the entryIds to be closed</param>
        [WAWebMethod]
        public Dictionary<string, object> CloseFolders(string repoName, int[] folderIds)
        {
            // Result shape: hasError, successes with the processed folder ids, and errors mapping
            // id strings to messages only when at least one folder failed.
            Dictionary<string, object> returnDict = new Dictionary<string, object>();

            Dictionary<string, string> errs = null;

            List<object> successes = new List<object>();

            returnDict["hasError"] = false;

            CallTracer.GetCallTracer().TraceMethod(null, "CloseFolders");
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                // The connection is checked once before the loop, so a lost connection fails the
                // whole call instead of every folder.
                repo.CheckConnected();

                for (int i = 0; i < folderIds.Length; i++)
                {
                    FolderInfo folderInfo = null;
                    IRecordFolderProperties rfp = null;
                    try
                    {
                        folderInfo = Folder.GetFolderInfo(folderIds[i], repo.Session);
                        // Folders that are not record folders are left unchanged but still counted
                        // as successes.
                        rfp = folderInfo.IsRecordFolder ? folderInfo.GetRFProperties() : null;
                        if (null != rfp) { rfp.IsClosed = true; rfp.Save(); }

                        successes.Add(folderInfo.Id);
                    }
                    catch (Exception error)
                    {
                        Logger.LogInformationalException(error);
                        if (null == errs)
                        {
                            errs = new Dictionary<string, string>();
                        }
                        // Per-folder failures are logged and recorded, and the loop goes on with
                        // the next id.
                        errs.Add(folderIds[i].ToString(), error.Message);
                        returnDict["hasError"] = true;
                    }
                }
            }
            catch (Exception e)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(e);
            }

            returnDict["successes"] = successes;
            if (null != errs) returnDict["errors"] = errs;

            return returnDict;
        }

        /// <summary>
        /// Reopen multiple folder records
        /// </summary>
        /// <param name="repoName">RepositoryName</param>
        /// <param name="folderIds">list of the entryIds to be reopened</param>
        [WAWebMethod]
        public Dictionary<string, object> ReopenFolders(string repoName, int[] folderIds)
        {
            // Mirrors CloseFolders, with IsClosed set to false and without the connection check.
            Dictionary<string, object> returnDict = new Dictionary<string, object>();

            Dictionary<string, string> errs = null;

            List<object> successes = new List<object>();

            returnDict["hasError"] = false;

            CallTracer.GetCallTracer().TraceMethod(null, "ReopenFolders");
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);

                for (int i = 0; i < folderIds.Length; i++)
                {
                    FolderInfo folderInfo = null;
                    IRecordFolderProperties rfp = null;
                    try
                    {
                        folderInfo = Folder.GetFolderInfo(folderIds[i], repo.Session);
                        rfp = folderInfo.IsRecordFolder ? folderInfo.GetRFProperties() : null;
                        // Non-record folders are again counted as successes without any change.
                        if (null != rfp) { rfp.IsClosed = false; rfp.Save(); }

                        successes.Add(folderInfo.Id);
                    }
                    catch (Exception error)
                    {
                        Logger.LogInformationalException(error);
                        if (null == errs)
                        {
                            errs = new Dictionary<string, string>();
                        }
                        errs.Add(folderIds[i].ToString(), error.Message);
                        returnDict["hasError"] = true;
                    }
                }
            }
            catch (Exception e)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(e);
            }

            returnDict["successes"] = successes;
            if (null != errs) returnDict["errors"] = errs;

            return returnDict;
        }

        /// <summary>
        /// Performs multiple cutoff
        /// </summary>
        /// <param name="repoName">RepositoryName</param>
        /// <param name="entryIds">list of the entryIds to be cut off</param>
        [WAWebMethod]
        public Dictionary<string, object> PerformCutoffMultiple(string repoName, int[] entryIds)
        {
            // Result shape: hasError, successes, performedCutoff (only when at least one id
            // succeeded) and errors (only when one failed).
            Dictionary<string, object> returnDict = new Dictionary<string, object>();

            Dictionary<string, string> errs = null;

            List<int> successes = new List<int>();

            returnDict["hasError"] = false;

            CallTracer.GetCallTracer().TraceMethod(null, "PerformCutoffMultiple");
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);

                for (int i = 0; i < entryIds.Length; i++)
                {
                    try
                    {
                        int entryId = entryIds[i];
                        // Shortcuts are not followed, so a shortcut id is classified by the
                        // shortcut entry itself.
                        var entry = repo.OpenEntries.GetEntry(
                            entryId,
                            Util.OpenOption.Default,
                            Util.ShortcutOption.None);

                        // Record folders are cut off directly. Record documents first drop any
                        // check-out and persistent lock. Other entries are skipped but still
                        // counted as successes.
                        RecordType entryRecordType = GetRecordType(entry);
                        if (entryRecordType == RecordType.RECORD_FOLDER)
                        {
                            entry.Cutoff();
                        }
                        else if (entryRecordType == RecordType.RECORD)
                        {
                            DocumentInfo document = (DocumentInfo)entry;
                            // if the document is checked-out, undo check-out first
                            if (document.IsCheckedOut)
                            {
                                // The check-out is undone before cutoff, so local changes in
                                // progress are discarded.
                                document.UndoCheckOut();
                            }

                            if (document.IsPersistentlyLocked)
                            {
                                // The lock is marked deleted and then saved, which removes it
                                // before the document is cut off.
                                PersistentLock l = document.PersistentLock;
                                l.Delete();
                                l.Save();
                            }

                            document.Cutoff();
                        }

                        successes.Add(entryIds[i]);
                    }
                    catch (Exception error)
                    {
                        Logger.LogInformationalException(error);
                        if (null == errs)
                        {
                            errs = new Dictionary<string, string>();
                        }
                        errs.Add(entryIds[i].ToString(), error.Message);
                        returnDict["hasError"] = true;
                    }
                }
            }
            catch (Exception e)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(e);
            }

            returnDict["successes"] = successes;
            // performedCutoff is set only when at least one id succeeded, which includes
            // non-record entries that were skipped.
            if (null != successes && successes.Count != 0) returnDict["performedCutoff"] = true;
            if (null != errs) returnDict["errors"] = errs;

            return returnDict;
        }

        /// <summary>
        /// Performs multiple uncutoff
        /// </summary>
        /// <param name="repoName">RepositoryName</param>
        /// <param name="entryIds">list of the entryIds to be uncut off</param>
        [WAWebMethod]
        public Dictionary<string, object> PerformUncutoffMultiple(string repoName, int[] entryIds)
        {
            Dictionary<string, object> returnDict = new Dictionary<string, object>();

            Dictionary<string, string> errs = null;

            List<int> successes = new List<int>();

            returnDict["hasError"] = false;

            CallTracer.GetCallTracer().TraceMethod(null, "PerformUncutoffMultiple");
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);

                for (int i = 0; i < entryIds.Length; i++)
                {
                    try
                    {
                        int entryId = entryIds[i];
                        var entry = repo.OpenEntries.GetEntry(
                            entryId,
                            Util.OpenOption.Default,
                            Util.ShortcutOption.None);

                        // Both record folders and records are uncut directly. Other entries are
                        // skipped but still reported as successes.
                        RecordType entryRecordType = GetRecordType(entry);
                        if (entryRecordType != RecordType.NONE)
                        {
                            entry.UnCutoff();
                        }

                        successes.Add(entryIds[i]);
                    }
                    catch (Exception error)
                    {
                        Logger.LogInformationalException(error);
                        if (null == errs)
                        {
                            errs = new Dictionary<string, string>();
                        }
                        errs.Add(entryIds[i].ToString(), error.Message);
                        returnDict["hasError"] = true;
                    }
                }
            }
            catch (Exception e)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(e);
            }

            returnDict["successes"] = successes;
            // performedUncutoff is set only when the successes list is not empty.
            if (null != successes && successes.Count != 0) returnDict["performedUncutoff"] = true;
            if (null != errs) returnDict["errors"] = errs;
            return returnDict;
        }

        /// <summary>
        /// Update the event dates on entries that are record folders
        /// </summary>
        /// <param name="repoName">RepositoryName</param>
        /// <param name="entryIds">list of entryIds to update</param>
        /// <param name="changes">EventDateInfo objects with the id and the new value(date string, can be null)</param>
        [WAWebMethod]
        public void UpdateEventDates(string repoName, int[] entryIds, EventDateInfo[] changes)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "UpdateEventDates");
            try
            {
                // Missing or empty ids or changes return without touching the repository.
                if (null == entryIds || entryIds.Length == 0 || null == changes || changes.Length == 0)
                    return;

                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);

                foreach (var entryId in entryIds)
                {
                    var entry = repo.OpenEntries.GetEntry(
                        entryId,
                        Util.OpenOption.Default,
                        Util.ShortcutOption.AllowShortcut
                    );

                    // Anything that is not a FolderInfo is cast to DocumentInfo. Entries that are
                    // not records or record folders are skipped without error.
                    if (entry as FolderInfo != null) // this entry is a folder
                    {
                        FolderInfo folder = (FolderInfo)entry;
                        IRecordFolderProperties rfp = folder.IsRecordFolder ? folder.GetRFProperties() : null;

                        if (null != rfp)
                        {
                            // loop over each event date the client modified in the dialog and
                            // unset/set it on the record folder
                            foreach (var e in changes)
                            {
                                // Each event is removed first and set again only when a date
                                // string is given, so an empty Date clears that event.
                                rfp.RemoveEvent(e.Id);
                                if (!string.IsNullOrEmpty(e.Date))
                                {
                                    // The date is parsed with the session locale's pattern, and
                                    // only the date part is stored.
                                    rfp.SetEventDate(e.Id, RMHijriDateHelper(repo, e.Date).Date);
                                }
                            }
                            rfp.Save();
                        }
                    }
                    else // this entry is a document
                    {
                        DocumentInfo doc = (DocumentInfo)entry;
                        RecordProperties rp = doc.IsRecord ? doc.GetRecordProperties() : null;

                        if (null != rp)
                        {
                            // loop over each event date the client modified in the dialog and
                            // unset/set it on the record
                            foreach (var e in changes)
                            {
                                rp.RemoveEvent(e.Id);
                                if (!string.IsNullOrEmpty(e.Date))
                                {
                                    rp.SetEventDate(e.Id, RMHijriDateHelper(repo, e.Date).Date);
                                }
                            }
                            rp.Save();
                        }
                    }

                    // Each entry is closed right after saving, so the open-entry cache does not
                    // keep every processed entry.
                    repo.OpenEntries.Close(entryId);
                }
            }
            catch (Exception e)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Unset an event date of the given folder entry
        /// </summary>
        /// <param name="repoName">RepositoryName</param>
        /// <param name="folderId">id of folder to unset an event in</param>
        /// <param name="eventId">id of the event to unset</param>
        [WAWebMethod]
        public bool UnsetEventDate(string repoName, int folderId, int eventId)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "UnsetEventDate");
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);

                var entry = repo.OpenEntries.GetEntry(
                    folderId,
                    Util.OpenOption.Default,
                    Util.ShortcutOption.AllowShortcut
                );

                // A non-folder id fails this cast, and the error is rethrown in standard form.
                FolderInfo folder = (FolderInfo)entry;
                IRecordFolderProperties rfp = folder.IsRecordFolder ? folder.GetRFProperties() : null;

                if (null != rfp)
                {
                    // unset the specified event date
                    rfp.RemoveEvent(eventId);
                    rfp.Save();
                }

                // Returns true even when the folder is not a record folder and nothing was
                // changed.
                return true;
            }
            catch (Exception e)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Update the alt event dates on entries that are record folders
        /// </summary>
        /// <param name="repoName">RepositoryName</param>
        /// <param name="entryIds">list of entryIds to update</param>
        /// <param name="change">EventDateInfo object with the id and the new value(date string, can be null)</param>
        [WAWebMethod]
        public void UpdateAltEventDate(string repoName, int[] entryIds, EventDateInfo change)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "UpdateAltEventDate");
            try
            {
                if (null == entryIds || entryIds.Length == 0 || null == change)
                    return;

                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);

                foreach (var entryId in entryIds)
                {
                    // Plain folders and documents give null properties and are skipped. Series
                    // properties match neither branch and are skipped too.
                    var properties = GetPropertyObj(entryId, repo, repoName);
                    if (properties as RecordFolderProperties != null) // this is for folders
                    {
                        // An empty date unsets the trigger date on folders, while documents get
                        // default(DateTime) instead. Non-empty strings go through
                        // FromDateTimeServerFormat, not the locale-based parser used by
                        // UpdateEventDates.
                        if (string.IsNullOrEmpty(change.Date))
                        {
                            (properties as RecordFolderProperties).UnsetTriggerDate();
                        }
                        else
                        {
                            (properties as RecordFolderProperties).TriggerDate = DateTimeUtil.FromDateTimeServerFormat(change.Date).Date;
                        }
                        (properties as RecordFolderProperties).Save();
                    }
                    else if (properties as RecordProperties != null) // this for documents
                    {
                        if (string.IsNullOrEmpty(change.Date))
                        {
                            (properties as RecordProperties).TriggerDate = default(DateTime);
                        }
                        else
                        {
                            (properties as RecordProperties).TriggerDate =
                                DateTimeUtil.FromDateTimeServerFormat(change.Date).Date;
                        }
                        (properties as RecordProperties).Save();
                    }
                }
            }
            catch (Exception e)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Sets the alt event date of the given record entry
        /// </summary>
        /// <param name="repoName">RepositoryName</param>
        /// <param name="entryId">id of record to set the date on</param>
        /// <param name="newEventDate">the value of the date to set</param>
        [WAWebMethod]
        public bool SetAltEventDate(string repoName, int entryId, DateTime newEventDate)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "SetAltEventDate");
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);

                var properties = GetPropertyObj(entryId, repo, repoName);
                // Entries that are neither record folders nor records are skipped, and the method
                // still returns true.
                if (properties is RecordFolderProperties)
                {
                    (properties as RecordFolderProperties).TriggerDate = newEventDate;
                    (properties as RecordFolderProperties).Save();
                }
                else if (properties is RecordProperties)
                {
                    (properties as RecordProperties).TriggerDate = newEventDate;
                    (properties as RecordProperties).Save();
                }

                return true;
            }
            catch (Exception e)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Unset an alt event date of the given entry
        /// </summary>
        /// <param name="repoName">RepositoryName</param>
        /// <param name="entryId">id of the entry to unset the alt event date on</param>
        [WAWebMethod]
        public bool UnsetAltEventDate(string repoName, int entryId)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "UnsetAltEventDate");
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);

                var propertiesObj = GetPropertyObj(entryId, repo, repoName);
                // Folders use UnsetTriggerDate while records store default(DateTime); both are
                // saved right away.
                if (propertiesObj is RecordFolderProperties)
                {
                    (propertiesObj as RecordFolderProperties).UnsetTriggerDate();
                    (propertiesObj as RecordFolderProperties).Save();
                }
                else if (propertiesObj is RecordProperties)
                {
                    (propertiesObj as RecordProperties).TriggerDate = default(DateTime);
                    (propertiesObj as RecordProperties).Save();
                }

                return true;
            }
            catch (Exception e)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Confirm a folder's final disposition
        /// </summary>
        /// <param name="repoName">RepositoryName</param>
        /// <param name="entryId">entryID</param>
        [WAWebMethod]
        public Dictionary<string, object> ConfirmFinalDisposition(string repoName, int entryId)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "ConfirmFinalDisposition");
            try
            {
                Dictionary<string, object> results = new Dictionary<string, object>();

                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);

                // Properties are read before the entry is opened and confirmed, so the branch
                // below reflects the state before disposition.
                object properties = GetPropertyObj(entryId, repo, repoName);
                var entry = repo.OpenEntries.GetEntry(
                    entryId,
                    Util.OpenOption.Default,
                    Util.ShortcutOption.AllowShortcut
                );
                // The parent id is read before confirming, because the entry may no longer exist
                // afterward.
                int parentId = entry.ParentId;
                if (properties is RecordFolderProperties)
                {
                    RecordFolderProperties rfProperties = (RecordFolderProperties)properties;
                    // If record folder is not eligible for destruction but contains eligible records,
                    // confirm final disposition on all eligible records but the RF itself
                    if (!rfProperties.IsEligibleForFinalDisposition
                        && rfProperties.AreRecordsEligibleForDisposition())
                    {
                        // Per-record failures are logged and skipped. The result then reports the
                        // folder's own id under parentID and rfDestroyed false, without entryId or
                        // entryDestroyed.
                        var eligibleRecords = rfProperties.GetRecordsEligibleForDisposition();
                        foreach (var eligibleRecord in eligibleRecords)
                        {
                            try
                            {
                                var document = Document.GetDocumentInfo(eligibleRecord, repo.Session);
                                document.ConfirmFinalDisposition();
                            }
                            catch (Exception error)
                            {
                                Logger.LogInformationalException(error);
                            }
                        }
                        results["parentID"] = entry.Id;
                        results["rfDestroyed"] = false;
                        return results;
                    }
                    // The entry confirm runs before Save. For entries that are neither record
                    // folders nor records, nothing is confirmed but the result is still built.
                    entry.ConfirmFinalDisposition();
                    try
                    {
                        rfProperties.Save();
                    }
                    catch (ObnevioRepositoryException e)
                    {
                        // for record folders - if they have both entry rules and record folder rules,
                        // confirm final disposition will destroy the record folder and the record folder rule will apply
                        // so save changes will error with no such object
                        // record folders with only entry rules will just save these preferences but will not apply them
                        if (e.ErrorCode != 9001)
                        {
                            throw e;
                        }
                    }
                }
                else if (properties is RecordProperties)
                {
                    entry.ConfirmFinalDisposition();
                }
                try
                {
                    // The entry is reloaded with Refresh. Any failure is taken as the entry having
                    // been destroyed.
                    entry = repo.OpenEntries.GetEntry(
                        entryId,
                        Util.OpenOption.Refresh,
                        Util.ShortcutOption.AllowShortcut
                    );
                }
                catch (Exception)
                {
                    entry = null;
                }

                // Normal result keys: parentID (taken before confirming), entryId and
                // entryDestroyed.
                results["parentID"] = parentId;
                results["entryId"] = entryId;
                results["entryDestroyed"] = entry == null;

                return results;
            }
            catch (Exception e)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Batch form of ConfirmFinalDisposition: one result dictionary per handled id in
        /// successes, and a failure message per id string in errors.
        /// </summary>
        [WAWebMethod]
        public Dictionary<string, object> ConfirmMultipleFinalDispositions(string repoName, string[] entryIds)
        {
            Dictionary<string, object> results = new Dictionary<string, object>();
            Dictionary<string, string> errors = null;
            List<Dictionary<string, object>> successes = new List<Dictionary<string, object>>();
            results["hasError"] = false;

            CallTracer.GetCallTracer().TraceMethod(null, "ConfirmMultipleFinalDispositions");
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);

                for (int i = 0; i < entryIds.Length; i++)
                {
                    object properties = null;
                    EntryInfo entry = null;
                    Dictionary<string, object> success = null;
                    try
                    {
                        // Ids arrive as strings; an id that does not parse fails only that id,
                        // keyed by the original string.
                        int currId = int.Parse(entryIds[i]);
                        properties = GetPropertyObj(currId, repo, repoName);
                        entry = repo.OpenEntries.GetEntry(
                            currId,
                            Util.OpenOption.Default,
                            Util.ShortcutOption.AllowShortcut
                        );
                        int parentId = entry.ParentId;
                        success = new Dictionary<string, object>();

                        if (properties is RecordFolderProperties)
                        {
                            RecordFolderProperties rfProperties = (RecordFolderProperties)properties;
                            // If record folder is not eligible for destruction but contains eligible records,
                            // confirm final disposition on all eligible records but the RF itself
                            if (!rfProperties.IsEligibleForFinalDisposition
                                && rfProperties.AreRecordsEligibleForDisposition())
                            {
                                var eligibleRecords = rfProperties.GetRecordsEligibleForDisposition();
                                foreach (var eligibleRecord in eligibleRecords)
                                {
                                    try
                                    {
                                        var document = Document.GetDocumentInfo(eligibleRecord, repo.Session);
                                        document.ConfirmFinalDisposition();
                                    }
                                    catch (Exception error)
                                    {
                                        Logger.LogInformationalException(error);
                                    }
                                }
                                // Same record-only branch as the single-entry method; continue
                                // skips the reload and the normal result keys.
                                success["parentID"] = entry.Id;
                                success["rfDestroyed"] = false;
                                successes.Add(success);
                                continue;
                            }
                            else
                            {
                                entry.ConfirmFinalDisposition();
                            }
                            try
                            {
                                rfProperties.Save();
                            }
                            catch (ObnevioRepositoryException e)
                            {
                                // for record folders - if they have both entry rules and record folder rules,
                                // confirm final disposition will destroy the record folder and the record folder rule will apply
                                // so save changes will error with no such object
                                // record folders with only entry rules will just save these preferences but will not apply them
                                if (e.ErrorCode != 9001)
                                {
                                    throw e;
                                }
                            }
                        }
                        else if (properties is RecordProperties)
                        {
                            entry.ConfirmFinalDisposition();
                        }
                        try
                        {
                            entry = repo.OpenEntries.GetEntry(
                                currId,
                                Util.OpenOption.Refresh,
                                Util.ShortcutOption.AllowShortcut
                            );
                        }
                        catch (Exception)
                        {
                            entry = null;
                        }
                        success["parentID"] = parentId;
                        success["entryId"] = currId;
                        success["entryDestroyed"] = entry == null;
                        // successes holds one dictionary per handled id, with either the
                        // record-only keys or parentID, entryId and entryDestroyed.
                        successes.Add(success);
                    }
                    catch (Exception error)
                    {
                        Logger.LogInformationalException(error);
                        if (null == errors)
                        {
                            errors = new Dictionary<string, string>();
                        }
                        errors.Add(entryIds[i], error.Message);
                        results["hasError"] = true;
                    }
                }
            }
            catch (Exception e)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(e);
            }
            results["successes"] = successes;
            if (null != errors)
            {
                results["errors"] = errors;
            }
            return results;
        }

        /// <summary>
        /// Freezing always goes through FreezeUnfreezeHelper with freezeRecords true, which creates
        /// or renames one freeze per entry.
        /// </summary>
        [WAWebMethod]
        public Dictionary<string, object> FreezeRecords(string repoName, string[] entryIds, string freezeReason)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "FreezeRecords");
            try
            {
                return FreezeUnfreezeHelper(repoName, entryIds, freezeReason, true);
            }
            catch (Exception e)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// freezeId 0 tells FreezeHelper to create a new freeze holding every given entry.
        /// </summary>
        [WAWebMethod]
        public void NewFreeze(string repoName, int[] entryIds, string freezeReason, DateTime? dueDate)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "NewFreeze");
            try
            {
                FreezeHelper(repoName, entryIds, freezeReason, dueDate, 0);
            }
            catch (Exception e)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(e);
            }
        }

        [WAWebMethod]
        public void AddEntriesToFreeze(string repoName, int[] entryIds, string freezeIdString)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "AddEntriesToFreeze");
            try
            {
                // A freeze id string that does not parse fails the call before any entry is added.
                int freezeId = int.Parse(freezeIdString);
                FreezeHelper(repoName, entryIds, null, null, freezeId);
            }
            catch (Exception e)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// freezeId 0 creates and saves a new freeze with the reason, optional due date and
        /// entries. Any other id adds to that existing freeze only the entries it does not already
        /// list.
        /// </summary>
        public void FreezeHelper(string repoName, int[] entryIds, string freezeReason, DateTime? dueDate, int freezeId)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "FreezeHelper");
            WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
            if (freezeId == 0)
            {
                FreezeInfo freeze = new FreezeInfo(repo.Session);
                freeze.Reason = freezeReason;
                // Without a due date, ExpectedEndDate keeps the value a new FreezeInfo starts
                // with.
                if (dueDate.HasValue) freeze.ExpectedEndDate = (DateTime)dueDate;
                freeze.AddEntries(entryIds);
                freeze.Save();
                return;
            }
            FreezeInfo info = Freeze.GetInfo(freezeId, repo.Session);
            List<int> entriesNotInFreeze = new List<int>();
            foreach (int id in entryIds)
            {
                // Ids already in the freeze are filtered out, and the multi-entry call runs only
                // when something is left.
                if (!info.EntryIds.Contains(id))
                {
                    entriesNotInFreeze.Add(id);
                }
            }
            if (entriesNotInFreeze.Count > 0)
            {
                Freeze.FreezeMultiEntries(entriesNotInFreeze.ToArray(), freezeId, repo.Session);
            }
            return;
        }

        /// <summary>
        /// Freezes that list an entry directly, kept apart from those that reach it through another
        /// entry.
        /// </summary>
        public class ApplicableFreezes
        {
            public List<SimplifiedFreezeData> directFreezes;
            public List<SimplifiedFreezeData> inheritedFreezes;

            public ApplicableFreezes(List<SimplifiedFreezeData> directFreezes, List<SimplifiedFreezeData> inheritedFreezes)
            {
                this.directFreezes = directFreezes;
                this.inheritedFreezes = inheritedFreezes;
            }
            /// <summary>
            /// The parameterless constructor starts with two empty lists, so callers can add
            /// without null checks.
            /// </summary>
            public ApplicableFreezes()
            {
                this.directFreezes = new List<SimplifiedFreezeData>();
                this.inheritedFreezes = new List<SimplifiedFreezeData>();
            }
        }

        /// <summary>
        /// Collects, across all given entries, the freezes that list at least one of them directly.
        /// A HashSet of freeze ids keeps each freeze once, and inheritedFreezes is always returned
        /// empty.
        /// </summary>
        public static ApplicableFreezes GetAllDirectFreezesForEntries(WARepository repo, int[] entryIds)
        {
            var directFreezes = new List<SimplifiedFreezeData>();
            var appliedFreezeIds = new HashSet<int>();
            foreach (var id in entryIds)
            {
                var freezes = Freeze.GetFreezes(id, repo.Session);
                foreach (FreezeInfo f in freezes)
                {
                    // A freeze is skipped when it was already added or when it does not list this
                    // entry itself, which leaves out freezes that only reach the entry from
                    // elsewhere.
                    if (appliedFreezeIds.Contains(f.FreezeId) || !f.EntryIds.Contains(id)) continue;
                    var freeze = new SimplifiedFreezeData(f.FreezeId, f.Reason);
                    directFreezes.Add(freeze);
                    appliedFreezeIds.Add(f.FreezeId);
                }
            }
            return new ApplicableFreezes(directFreezes, new List<SimplifiedFreezeData>());
        }

        /// <summary>
        /// Splits one entry's freezes by whether the freeze lists the entry itself (direct) or not
        /// (inherited).
        /// </summary>
        public static ApplicableFreezes GetAllFreezesForEntry(WARepository repo, int entryId)
        {
            var allFreezesCollection = Freeze.GetFreezes(entryId, repo.Session);
            var directFreezes = new List<SimplifiedFreezeData>();
            var inheritedFreezes = new List<SimplifiedFreezeData>();
            foreach (FreezeInfo f in allFreezesCollection)
            {
                var freeze = new SimplifiedFreezeData(f.FreezeId, f.Reason);
                if (f.EntryIds.Contains(entryId))
                {
                    directFreezes.Add(freeze);
                }
                else
                {
                    inheritedFreezes.Add(freeze);
                }
            }
            return new ApplicableFreezes(directFreezes, inheritedFreezes);
        }

        /// <summary>
        /// Minimal id and reason pair used by ApplicableFreezes.
        /// </summary>
        public class SimplifiedFreezeData
        {
            public int id;
            public string reason;
            public SimplifiedFreezeData(int id, string reason)
            {
                this.id = id;
                this.reason = reason;
            }
        }

        /// <summary>
        /// More than one entry uses the intersection path, exactly one uses a direct unfreeze per
        /// freeze, and an empty array does nothing.
        /// </summary>
        [WAWebMethod]
        public void RemoveFreezesFromEntries(string repoName, int[] freezeIds, int[] entryIds)
        {
            try
            {
                var repo = ConnectionManager.GetRepositoryHelper(WASession, repoName);
                if (entryIds.Count() > 1)
                {
                    RemoveFreezesFromMultipleEntries(repo, freezeIds, entryIds);
                }
                else if (entryIds.Count() == 1)
                {
                    int entryId = entryIds[0];
                    RemoveFreezesFromOneEntry(repo, freezeIds, entryId);
                }
            }
            catch (Exception e)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// For each freeze, only entries it actually lists are passed to UnfreezeMultiEntries, so
        /// ids outside the freeze are ignored.
        /// </summary>
        private void RemoveFreezesFromMultipleEntries(WARepository repo, int[] freezeIds, int[] entryIds)
        {
            foreach (int i in freezeIds)
            {
                var freezeEntries = Freeze.GetInfo(i, repo.Session).EntryIds;
                // Intersect also removes duplicate ids from entryIds.
                var idsToUnfreeze = entryIds.Intersect(freezeEntries);
                Freeze.UnfreezeMultiEntries(idsToUnfreeze.ToArray(), i, repo.Session);
            }
        }

        /// <summary>
        /// Each freeze is removed from the single entry with its own call.
        /// </summary>
        private void RemoveFreezesFromOneEntry(WARepository repo, int[] freezeIds, int entryId)
        {
            foreach (int i in freezeIds)
            {
                Freeze.Unfreeze(entryId, i, repo.Session);
            }
        }

        [WAWebMethod]
        public void DeleteFreezes(string repoName, int[] freezeIds)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "DeleteFreezes");
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                DeleteFreezesHelper(repoName, freezeIds, repo);
            }
            catch (Exception e)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Deletes each freeze by id in turn. A failure stops the loop, leaving earlier deletions
        /// done.
        /// </summary>
        private void DeleteFreezesHelper(string repoName, int[] freezeIds, WARepository repo)
        {
            foreach (int i in freezeIds)
            {
                Freeze.Delete(i, repo.Session);
            }
        }

        /// <summary>
        /// Editing form data: dates are preformatted strings, and oldReason starts equal to reason.
        /// </summary>
        public class FreezeDataForEditing
        {
            public int id { get; set; }
            public string reason { get; set; }
            public string expectedEndDate { get; set; }
            public string expectedEndTime { get; set; }
            public string freezeDate { get; set; }
            public string repoName { get; set; }
            public string oldReason { get; set; }
        }

        /// <summary>
        /// Loads a freeze into the editing form shape. An end date of DateTime.MaxValue means none
        /// and gives empty strings.
        /// </summary>
        public static FreezeDataForEditing GetFreezeDataForEditing(WARepository repo, int freezeId)
        {
            var freeze = Freeze.GetInfo(freezeId, repo.Session);
            string expectedEndDate = "";
            string expectedEndTime = "";
            string freezeDate = "";
            if (freeze.ExpectedEndDate != DateTime.MaxValue)
            {
                // Fixed year/month/day and 24-hour formats, not the session locale.
                expectedEndDate = freeze.ExpectedEndDate.ToString("yyyy/MM/dd");
                expectedEndTime = freeze.ExpectedEndDate.ToString("HH:mm:ss");
            }
            // Orders the frozen entries by date ascending and takes the first, that is the
            // earliest. First requires at least one frozen entry.
            FrozenEntry mostRecentFrozenEntry = freeze.FrozenEntries.OrderBy(x => x.FrozenDate.Date).First();
            var d = mostRecentFrozenEntry.FrozenDate;
            if (d != DateTime.MaxValue)
            {
                freezeDate = d.ToString("yyyy/MM/dd");
            }
            return new FreezeDataForEditing
            {
                id = freezeId,
                reason = freeze.Reason,
                expectedEndDate = expectedEndDate,
                expectedEndTime = expectedEndTime,
                freezeDate = freezeDate,
                oldReason = freeze.Reason,
                repoName = repo.Name
            };
        }

        /// <summary>
        /// The end date and time arrive as separate strings and are combined by
        /// SaveFreezeChangesHelper.
        /// </summary>
        [WAWebMethod]
        public void SaveFreezeChanges(string repoName, int freezeId, string reason, string expectedEndDate, string expectedEndTime)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "SaveFreezeChanges");
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                SaveFreezeChangesHelper(repo, freezeId, reason, expectedEndDate, expectedEndTime);
            }
            catch (Exception e)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(e);
            }
        }

        private void SaveFreezeChangesHelper(WARepository repo, int freezeId, string reason, string expectedEndDate, string expectedEndTime)
        {
            var freeze = Freeze.GetInfo(freezeId, repo.Session);
            // DateTime.MaxValue is the value for no expected end, matching the check in
            // GetFreezeDataForEditing.
            DateTime newExpectedEndDate = DateTime.MaxValue;
            if (!string.IsNullOrEmpty(expectedEndDate))
            {
                // Date and time are joined with a space and parsed with the current thread
                // culture. An empty time leaves a trailing space, and the result is midnight.
                newExpectedEndDate = DateTime.Parse(expectedEndDate + " " + expectedEndTime);
            }
            freeze.Reason = reason;
            freeze.ExpectedEndDate = newExpectedEndDate;
            Freeze.Update(freezeId, freeze, repo.Session);
        }

        /// <summary>
        /// Helps freeze and unfreeze records.
        /// When unfreezing, if a record has a freeze associated with it,
        /// update the freeze
        /// </summary>
        /// <param name="repoName">repository name</param>
        /// <param name="entryIds">entryIds of the records to freeze</param>
        /// <param name="freezeReason">the reason the records are to be frozen</param>
        /// <param name="freezeRecords">boolean value that determines whether records are being frozen (true) or unfrozen (false)</param>
        /// <returns></returns>
        private Dictionary<string, object> FreezeUnfreezeHelper(string repoName, string[] entryIds, string freezeReason, bool freezeRecords)
        {
            // For each entry, finds the freeze whose origin is that entry. Freezing creates it or
            // updates its reason; unfreezing removes the entry from it. Results use the usual
            // hasError, successes and errors shape keyed by the id strings.
            Dictionary<string, object> returnDict = new Dictionary<string, object>();

            Dictionary<string, string> errs = null;

            List<string> successes = new List<string>();

            returnDict["hasError"] = false;

            CallTracer.GetCallTracer().TraceMethod(null, "FreezeUnfreezeHelper");
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                repo.CheckConnected();

                for (int i = 0; i < entryIds.Length; i++)
                {
                    EntryInfo entry = null;
                    try
                    {
                        int currId = int.Parse(entryIds[i]);
                        entry = repo.OpenEntries.GetEntry(
                            currId,
                            Util.OpenOption.Default,
                            Util.ShortcutOption.AllowShortcut
                        );
                        FreezeCollection freezes = Freeze.GetFreezes(entry.Id, repo.Session);
                        if (freezeRecords)
                        {
                            // Only a freeze originating at this entry is reused. Freezes inherited
                            // from elsewhere do not stop a new one from being created.
                            IFreezeInfo f = freezes.Where(freeze => freeze.OriginEntryId == entry.Id).FirstOrDefault();
                            if (null == f)
                            {
                                f = Freeze.Create(entry.Id, freezeReason, repo.Session);
                            }
                            else
                            {
                                f.Reason = freezeReason;
                                f.Save();
                            }
                        }
                        else
                        {
                            // Unfreezing touches only a freeze originating at this entry, and an
                            // entry without one still counts as a success.
                            IFreezeInfo f = freezes.Where(freeze => freeze.OriginEntryId == entry.Id).FirstOrDefault();
                            if (null != f)
                            {
                                f.DeleteEntry(entry.Id);
                                f.Save();
                            }
                        }

                        successes.Add(entryIds[i]);
                    }
                    catch (Exception error)
                    {
                        Logger.LogInformationalException(error);
                        if (null == errs)
                        {
                            errs = new Dictionary<string, string>();
                        }
                        errs.Add(entryIds[i], error.Message);
                        returnDict["hasError"] = true;
                    }
                }
            }
            catch (Exception e)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(e);
            }

            returnDict["successes"] = successes;
            if (null != errs) returnDict["errors"] = errs;

            return returnDict;
        }

        [WAWebMethod]
        public List<FreezeStatusInfo> GetAllFreezes(string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "GetAllFreezes");
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                return GetAllFreezesHelper(repo);
            }
            catch (Exception e)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Returns every freeze with id, reason, end date and earliest frozen date as date-only
        /// strings. An end date of DateTime.MaxValue gives an empty string.
        /// </summary>
        public static List<FreezeStatusInfo> GetAllFreezesHelper(WARepository repo)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "GetAllFreezesHelper");
            try
            {
                List<FreezeStatusInfo> freezes = new List<FreezeStatusInfo>();
                // OrderBy is stable, so sorting by reason and then by end date gives end date
                // first, with reason breaking ties.
                List<IFreezeInfo> allFreezes = Freeze.EnumAll(repo.Session)
                    .OrderBy(x => x.Reason).OrderBy(x => x.ExpectedEndDate.Date).ToList();
                foreach (FreezeInfo f in allFreezes)
                {
                    string endDate = "";
                    string date = "";
                    if (f.ExpectedEndDate != DateTime.MaxValue)
                    {
                        // Takes the date part of the current culture's ToString output by cutting
                        // at the first space.
                        endDate = f.ExpectedEndDate.ToString().Split(' ')[0];
                    }
                    // The freeze is refreshed before its frozen entries are read, so the list
                    // comes from the repository and not from the enumeration snapshot.
                    f.Refresh(false);
                    // Ascending order by date makes First the earliest frozen entry. A freeze
                    // without entries would fail here.
                    FrozenEntry mostRecentEntry = f.FrozenEntries.OrderBy(x => x.FrozenDate.Date).First();
                    var d = mostRecentEntry.FrozenDate;
                    if (d != DateTime.MaxValue)
                    {
                        date = d.ToString().Split(' ')[0];
                    }
                    freezes.Add(new FreezeStatusInfo
                    {
                        Id = f.FreezeId,
                        Reason = f.Reason,
                        EndDate = endDate,
                        Date = date
                    });
                }
                return freezes;
            }
            catch (Exception e)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Sets the last review date on each record, resolving shortcuts to their targets. Failures
        /// are collected per id string.
        /// </summary>
        [WAWebMethod]
        public Dictionary<string, object> ReviewVitalRecords(string repoName, string[] entryIds, string reviewDate)
        {
            Dictionary<string, object> returnDict = new Dictionary<string, object>();

            Dictionary<string, string> errs = null;

            List<string> successes = new List<string>();

            returnDict["hasError"] = false;

            CallTracer.GetCallTracer().TraceMethod(null, "ReviewVitalRecords");
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);

                for (int i = 0; i < entryIds.Length; i++)
                {
                    EntryInfo entry = null;
                    DocumentInfo document = null;
                    try
                    {
                        int currId = int.Parse(entryIds[i]);
                        entry = repo.OpenEntries.GetEntry(
                            currId,
                            Util.OpenOption.Default,
                            Util.ShortcutOption.AllowShortcut
                        );
                        // A shortcut is replaced by its target. The cast requires a document, so
                        // folders fail and are reported in errors.
                        if (entry.EntryType == EntryType.Shortcut)
                        {
                            document = (DocumentInfo)Entry.GetShortcutTarget(currId, repo.Session);
                        }
                        else
                        {
                            document = (DocumentInfo)entry;
                        }

                        // The review date is parsed inside the loop, so a bad date string gives an
                        // error for every id instead of one overall failure.
                        DateTime result = DateTimeUtil.NiceStringToDateTime(reviewDate, repo.SessionAdapter.GetSessionLocale());
                        var rp = document.GetRecordProperties();
                        rp.LastReviewDate = result;
                        rp.Save();
                        successes.Add(entryIds[i]);
                    }
                    catch (Exception error)
                    {
                        Logger.LogInformationalException(error);
                        if (null == errs)
                        {
                            errs = new Dictionary<string, string>();
                        }
                        errs.Add(entryIds[i], error.Message);
                        returnDict["hasError"] = true;
                    }
                }
            }
            catch (Exception e)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(e);
            }

            returnDict["successes"] = successes;
            if (null != errs) returnDict["errors"] = errs;

            return returnDict;
        }

        /// <summary>
        /// Returns true when at least one descendant entry with the pdf extension exists under the
        /// folder.
        /// </summary>
        [WAWebMethod]
        public bool FolderContainsPDF(string repoName, int folderId)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "FolderContainsPDF");
            try
            {
                bool contains = false;
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                FolderInfo entry = (FolderInfo)repo.OpenEntries.GetEntry(
                    folderId,
                    Util.OpenOption.Default,
                    Util.ShortcutOption.None);
                // The folder path is placed in the query as a quoted literal, with each single
                // quote doubled so it stays one literal. A null path becomes an empty string.
                using (var connection = new LfConnection(repo.Session))
                using (var command = new LfCommand("select e.entry_id from lf.entry e where e.extension = 'pdf' and is_descendantof(e.path, '" + (entry.Path ?? string.Empty).Replace("'", "''") + "') = 1", connection))
                using (var reader = command.ExecuteReader())
                {
                    // One row is enough, so the reader is never read past the first match.
                    if (reader.Read())
                        contains = true;
                }
                return contains;
            }
            catch (Exception e)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Only the first id is used. It projects the final-disposition eligibility date and the
        /// transfer stages for the given cutoff date, and non-records return an empty eligibility
        /// string without Transfers.
        /// </summary>
        private Dictionary<string, object> GetCalculatedRetentionFromCutoff(WARepository repo, string repoName, string[] entryIds, DateTime date)
        {
            Dictionary<string, object> results = new Dictionary<string, object>();
            var manager = ConnectionManager.GetConnectionManager(context.Session);
            ISessionLocale sessionLocale = repo.SessionAdapter.GetSessionLocale();

            int id = int.Parse(entryIds[0]);
            string cutoffEligString = string.Empty;
            object properties = null;

            EntryInfo entry = repo.OpenEntries.GetEntry(
                id,
                Util.OpenOption.Default,
                Util.ShortcutOption.AllowShortcut
            );
            // Both record folders and records compute the eligibility date the same way; they
            // differ only in which properties object feeds the transfer projection.
            if (entry.EntryType == EntryType.Folder && (entry as FolderInfo).IsRecordFolder)
            {
                var rfProperties = ((FolderInfo)entry).GetRFProperties();
                cutoffEligString = Util.DateTimeUtil.GetShortDateString(entry.CalculateDispositionEligibilityDate(date), sessionLocale);
                properties = rfProperties;
            }
            else if (entry.EntryType == EntryType.Document && (entry as DocumentInfo).IsRecord)
            {
                var rp = ((DocumentInfo)entry).GetRecordProperties();
                cutoffEligString = Util.DateTimeUtil.GetShortDateString(entry.CalculateDispositionEligibilityDate(date), sessionLocale);
                properties = rp;
            }

            if (properties != null)
            {
                results.Add("Transfers", RecordManagementHelper.GetProjectedTransferLocations(properties, repo, date, sessionLocale));
            }

            // FinalDispEligibilityDate is always present, while Transfers is present only for
            // records and record folders.
            results.Add("FinalDispEligibilityDate", cutoffEligString);

            return results;
        }

        /// <summary>
        /// A null cutoff date returns null without opening the repository.
        /// </summary>
        [WAWebMethod]
        public object CutoffProjection(string repoName, string[] entryIds, DateTime? cutoffDate)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "CutoffProjection");
            try
            {
                if (cutoffDate != null)
                {
                    WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                    return GetCalculatedRetentionFromCutoff(repo, repoName, entryIds, (DateTime)cutoffDate);
                }

                return null;
            }
            catch (Exception e)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Only the first id is used, and only record folders produce dates; other entries get
        /// empty strings. The array is matched by position to the cutoff criterion's event ids and
        /// must be at least that long.
        /// </summary>
        private Dictionary<string, object> GetCalculatedRetentionFromEvents(WARepository repo, string repoName, string[] ids, object[] array)
        {
            Dictionary<string, object> results = new Dictionary<string, object>();
            int id = int.Parse(ids[0]);
            DateTime? cutoffEligDate = null;
            string finalDispEligString = "";
            string cutoffEligString = "";
            object properties = null;

            EntryInfo entry = repo.OpenEntries.GetEntry(
                id,
                Util.OpenOption.Default,
                Util.ShortcutOption.AllowShortcut
            );
            if (entry.EntryType == EntryType.Folder && (entry as FolderInfo).IsRecordFolder)
            {
                FolderInfo folder = (FolderInfo)entry;
                IRecordFolderProperties rfProperties = folder.GetRFProperties();
                Dictionary<int, DateTime> eventDates = new Dictionary<int, DateTime>();

                // grab only event dates that are valid for this cutoff criterion. ignore all other ones
                var cutoffCriterion = rfProperties.GetCutoffCriterion();
                int i = 0;
                // array[i] belongs to the i-th event id of the criterion. Null slots are left out,
                // so that event counts as unset in the calculation.
                foreach (int eventId in cutoffCriterion.EventIds)
                {
                    if (array[i] != null)
                    {
                        eventDates[eventId] = (DateTime)array[i];
                    }
                    i++;
                }

                object cutoffEligDateObj = null;
                // A failed cutoff calculation is swallowed, leaving the date empty rather than
                // failing the projection.
                try
                {
                    cutoffEligDateObj = folder.CalculateCutoffEligibility(eventDates);
                }
                catch (Exception)
                {
                    cutoffEligDateObj = null;
                }
                if (cutoffEligDateObj != null)
                {
                    cutoffEligDate = (DateTime)cutoffEligDateObj;
                }

                object finalDispEligDateObj = null;
                try
                {
                    finalDispEligDateObj = folder.CalculateDispositionEligibilityDate(eventDates);
                }
                catch (Exception)
                {
                    finalDispEligDateObj = null;
                }
                // The final disposition date is formatted with the session locale. A failed
                // calculation leaves an empty string.
                if (finalDispEligDateObj != null)
                {
                    finalDispEligString =
                        entry.Session.GetSessionLocale().Format((DateTime)finalDispEligDateObj);
                }

                properties = folder.IsRecordFolder ? rfProperties : null;
            }

            // Transfers and CutoffEligibilityDate are filled only when a cutoff eligibility date
            // could be computed.
            if (properties != null && cutoffEligDate.HasValue)
            {
                ISessionLocale sessionLocale = entry.Session.GetSessionLocale();
                cutoffEligString = sessionLocale.Format(cutoffEligDate.Value);
                results["Transfers"] = Obnevio.WebAccess.Common.RecordManagementHelper.GetProjectedTransferLocations(properties, repo, cutoffEligDate.Value, sessionLocale);
            }

            // Both date keys are always present, as empty strings when nothing was computed.
            results.Add("CutoffEligibilityDate", cutoffEligString);
            results.Add("FinalDispEligibilityDate", finalDispEligString);
            return results;
        }

        /// <summary>
        /// A null dates array returns null. Otherwise each nullable date becomes a boxed DateTime
        /// or null before projection.
        /// </summary>
        [WAWebMethod]
        public object EventProjection(string repoName, string[] ids, DateTime?[] dates)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "EventProjection");
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                if (dates != null)
                {
                    return GetCalculatedRetentionFromEvents(repo, repoName, ids, dates.Select(d => d == null ? null : (object)d.Value).ToArray());
                }

                return null;
            }
            catch (Exception e)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(e);
            }
        }

        // use this in all lf.record and lf.record_folder and lf.record_series params, 
        // also in UpdateEventDates and UpdateAltEventDate
        public static DateTime RMHijriDateHelper(Obnevio.WebAccess.Common.WARepository repo, string dateString)
        {
            // Parses with the session's own short date pattern unchanged.
            return RMHijriDateHelper(repo, dateString, null);
        }

        // format override = "d" or "G" (new Hijri) or "dd/mm/yyyy" (old Hijri)
        public static DateTime RMHijriDateHelper(Obnevio.WebAccess.Common.WARepository repo, string dateString, string formatOverride)
        {
            // The original pattern is saved first so the finally block can restore it.
            ISessionLocale sessionLocale = repo.SessionAdapter.GetSessionLocale();
            string originalFormat = sessionLocale.ShortDatePattern;
            try
            {
                // The override is saved to the session locale before parsing, so it takes effect
                // for the Parse call.
                if (!string.IsNullOrEmpty(formatOverride))
                {
                    sessionLocale.ShortDatePattern = formatOverride;
                    sessionLocale.Save();
                }

                return (DateTime)sessionLocale.Parse(dateString);
            }
            finally
            {
                // The pattern is restored and saved even when parsing throws, and also when no
                // override was applied.
                sessionLocale.ShortDatePattern = originalFormat;
                sessionLocale.Save();
            }
        }

        /// <summary>
        /// Computes each document's next review date from the given date, drops duplicates, sorts
        /// ascending and formats each as a short date. Every id must open as a document.
        /// </summary>
        protected string[] VRRDP_GetCalculatedDates(WARepository repo, string[] entryIds, DateTime date)
        {
            List<DateTime> dates = new List<DateTime>();
            for (int i = 0; i < entryIds.Length; i++)
            {
                DateTime newDate = ((DocumentInfo)repo.OpenEntries.GetEntry(
                    int.Parse(entryIds[i]),
                    Util.OpenOption.Default,
                    Util.ShortcutOption.AllowShortcut
                )).CalculateNextReviewDate(date);
                // Duplicate dates are skipped, so two documents on the same review cycle give one
                // string.
                if (!dates.Contains(newDate))
                {
                    dates.Add(newDate);
                }
            }
            dates.Sort();
            List<string> returnData = new List<string>();
            foreach (DateTime newDate in dates)
            {
                returnData.Add(Obnevio.WebAccess.Common.Util.DateTimeUtil.GetShortDateString(newDate, repo.SessionAdapter.GetSessionLocale()));
            }
            return returnData.ToArray();
        }

        [WAWebMethod]
        public string[] GetNextVitalRecordDate(string dateString, string repoName, string[] entryIds)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "GetNextVitalRecordDate");
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);

                // The date string is parsed with the session locale before the dates are computed.
                DateTime date = (DateTime)repo.SessionAdapter.GetSessionLocale().Parse(dateString);
                return VRRDP_GetCalculatedDates(repo, entryIds, date);
            }
            catch (Exception e)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Applies only the keys present in dict to one document: clearRecord, filingDate,
        /// retentionId and cutoffId.
        /// </summary>
        private void SaveRecordProperties(WARepository repo, DocumentInfo doc, Dictionary<string, object> dict)
        {
            // The document is made a record before the other keys are checked, even when
            // clearRecord then unsets it.
            if (!doc.IsRecord) doc.SetRecord();

            string clearRecord;
            // When clearRecord is present, its value is ignored: the record flag is removed and no
            // other key is applied.
            if (dict.TryGetValue("clearRecord", out clearRecord))
            {
                doc.UnsetRecord();
                return;
            }

            RecordProperties recProperties = doc.GetRecordProperties();
            string fDate;

            // filing date
            if (dict.TryGetValue("filingDate", out fDate))
            {
                // The filing date is parsed with the session pattern and saved at once, before the
                // other fields.
                recProperties.FilingDate = RecordsManagementService.RMHijriDateHelper(repo, fDate);
                recProperties.Save();
            }

            // retention
            int retId = 0;
            // A positive id is looked up and its own Id stored. Zero or negative ids are stored
            // unchanged.
            if (dict.TryGetValue("retentionId", out retId))
            {
                recProperties.DispositionScheduleId =
                    retId > 0 ? DispositionSchedule.GetInfo(retId, repo.Session).Id : retId;
            }

            // cutoff
            int cutoffId = 0;
            // The cutoff id is stored unchanged, including zero.
            if (dict.TryGetValue("cutoffId", out cutoffId))
            {
                recProperties.CutoffCriterionId = cutoffId;
            }

            recProperties.Save();
        }

        /// <summary>
        /// Same flow as the document version for record folders, plus disposition authority,
        /// permanence and review settings.
        /// </summary>
        private void SaveRecordFolderProperties(WARepository repo, FolderInfo folder, Dictionary<string, object> dict)
        {
            if (!folder.IsRecordFolder)
                folder.SetRecordFolder();

            string clearRecord;
            if (dict.TryGetValue("clearRecord", out clearRecord))
            {
                folder.UnsetRecordFolder();
                return;
            }

            IRecordFolderProperties rf_props = folder.GetRFProperties();

            string fDate, dispAuth;

            // filing date
            if (dict.TryGetValue("filingDate", out fDate))
            {
                rf_props.FilingDate = RecordsManagementService.RMHijriDateHelper(repo, fDate);
                rf_props.Save();
            }

            // disposition authority
            if (dict.TryGetValue("dispositionAuthority", out dispAuth))
            {
                // A null or empty authority is stored as an empty string; others are trimmed.
                rf_props.DispositionAuthority = string.IsNullOrEmpty(dispAuth) ? string.Empty : dispAuth.Trim();
            }

            // permanent
            bool isPermanent;
            if (dict.TryGetValue("isPermanent", out isPermanent))
            {
                rf_props.IsPermanent = isPermanent;
            }

            // review interval
            string rInterval;
            int rIntUnit = -1;
            int ri = -1;
            bool hasReviewInterval = false;
            bool hasRUnit = false;
            // A review interval counts only when it parses as an integer above zero. For example,
            // "6" sets ri to 6, while "0" or "abc" do not count.
            if (dict.TryGetValue("reviewInterval", out rInterval))
            {
                if (int.TryParse(rInterval, out ri) && ri > 0)
                {
                    hasReviewInterval = true;
                }
            }
            // A unit counts only when it is a defined ReviewIntervalUnit value and not 0.
            if (dict.TryGetValue("reviewIntervalUnit", out rIntUnit) && Enum.IsDefined(typeof(ReviewIntervalUnit), rIntUnit) && rIntUnit != 0)
            {
                hasRUnit = true;
            }
            // A valid interval or unit takes priority over the review cycle. For example,
            // reviewInterval "0" with no unit and no positive reviewCycleId resets both the
            // interval and the cycle to 0.
            if (hasReviewInterval || hasRUnit)
            {
                if (hasRUnit)
                {
                    rf_props.ReviewIntervalUnit = (ReviewIntervalUnit)rIntUnit;
                }
                if (hasReviewInterval)
                {
                    rf_props.ReviewInterval = ri;
                }
            }
            else
            {
                int reviewCycleId;
                if (dict.TryGetValue("reviewCycleId", out reviewCycleId) && reviewCycleId > 0)
                {
                    rf_props.ReviewCycleId = reviewCycleId;
                }
                else if (dict.TryGetValue("reviewCycleId", out reviewCycleId) || dict.TryGetValue("reviewInterval", out rInterval))
                {
                    rf_props.ReviewInterval = 0;
                    rf_props.ReviewCycleId = 0;
                }
            }

            // retention
            int retId = 0;
            // The folder stores the retention id without the lookup the document version does.
            if (dict.TryGetValue("retentionId", out retId))
            {
                rf_props.DispositionScheduleId = retId;
            }

            // cutoff
            int cutoffId = 0;
            if (dict.TryGetValue("cutoffId", out cutoffId))
            {
                rf_props.CutoffCriterionId = cutoffId;
            }

            rf_props.Save();
        }

        /// <summary>
        /// Creates a series under folderId, or renames and recodes an existing one, then applies
        /// the same property keys as for record folders. If anything fails, it undoes the create,
        /// rename or recode and rethrows; finally it unlocks and disposes the series.
        /// </summary>
        private void SaveRecordSeriesProperties(WARepository repo, int folderId, Dictionary<string, object> dict)
        {
            RecordSeriesProperties rs_props = null;
            RecordSeriesInfo rs_info = null;

            string oldcode = null;
            string oldname = null;
            bool renamed = false, recoded = false, create = false;

            try
            {
                // create defaults to false when the key is missing.
                if (!dict.TryGetValue("create", out create))
                {
                    create = false;
                }

                string code;
                // The code is trimmed at both ends, while the name below is trimmed only at the
                // end.
                if (dict.TryGetValue("code", out code))
                {
                    if (code != null)
                        code = code.Trim();
                }

                string name;
                if (dict.TryGetValue("name", out name))
                {
                    if (name != null)
                        name = name.TrimEnd();
                }

                // Create:
                // if we're creating a new series
                if (create)
                {
                    FolderInfo folder = (FolderInfo)Entry.GetEntryInfo(folderId, repo.Session);

                    if (string.IsNullOrEmpty(name))
                        name = string.Empty;
                    if (string.IsNullOrEmpty(code))
                        code = string.Empty;

                    // The series name is the code and name joined by a space and trimmed. Code
                    // "A1" and name "Payroll" give "A1 Payroll", and an empty code gives
                    // "Payroll".
                    string newSeriesName = string.Format("{0} {1}", code, name).Trim();

                    // create series
                    rs_info = Folder.GetRecordSeriesInfo(
                      Folder.CreateRecordSeries(
                      folder, newSeriesName,
                      code, Obnevio.RepositoryAccess.EntryNameOption.None, repo.Session),
                      repo.Session);
                    rs_props = rs_info.GetSeriesProperties();
                    // The code is set on the info object and written by the Save call after the
                    // description.
                    rs_info.Code = code;

                } // rename and/or change the code
                else
                {
                    rs_info = Folder.GetRecordSeriesInfo(folderId, repo.Session);
                    rs_props = rs_info.GetSeriesProperties();

                    // With neither code nor name given, the series keeps its name and code, and
                    // only the other keys apply.
                    if (!string.IsNullOrEmpty(code) || !string.IsNullOrEmpty(name))
                    {
                        oldname = rs_info.Name;
                        oldcode = rs_info.Code;
                        if (string.IsNullOrEmpty(name))
                        {
                            name = oldname;
                        }
                        if (string.IsNullOrEmpty(code))
                        {
                            code = oldcode;
                        }
                        string newSeriesName = string.Format("{0} {1}", code, name).Trim();

                        // The new name is compared with the old full name. A missing new part is
                        // filled from the old values before building it.
                        if (newSeriesName != oldname)
                        {
                            rs_info.RenameTo(newSeriesName);
                            // After a rename the series info and properties are reloaded, and
                            // later changes go to the renamed series.
                            rs_info = Folder.GetRecordSeriesInfo(folderId, repo.Session);
                            rs_props = rs_info.GetSeriesProperties();
                            renamed = true;
                        }

                        // recoded and renamed let the catch block undo exactly what was changed.
                        if (code != oldcode)
                        {
                            rs_info.Code = code;
                            recoded = true;
                        }
                    }
                }

                string comment;
                if (dict.TryGetValue("description", out comment))
                {
                    // An empty description is ignored, so the comment cannot be cleared this way.
                    if (!string.IsNullOrEmpty(comment))
                        rs_info.Comment = comment;
                }

                // This save commits the new code and comment before the series properties are set.
                rs_info.Save();

                string dispAuth;
                if (dict.TryGetValue("dispositionAuthority", out dispAuth))
                {
                    rs_props.DispositionAuthority = string.IsNullOrEmpty(dispAuth) ? string.Empty : dispAuth.Trim();
                }

                bool isPermanent;
                if (dict.TryGetValue("isPermanent", out isPermanent))
                {
                    rs_props.IsPermanent = isPermanent;
                }

                string rInterval;
                int rIntUnit = -1;
                int ri = -1;
                bool hasReviewInterval = false;
                bool hasRUnit = false;
                if (dict.TryGetValue("reviewInterval", out rInterval))
                {
                    if (int.TryParse(rInterval, out ri) && ri > 0)
                    {
                        hasReviewInterval = true;
                    }
                }
                // Same interval, unit and cycle priority as in SaveRecordFolderProperties.
                if (dict.TryGetValue("reviewIntervalUnit", out rIntUnit) && Enum.IsDefined(typeof(ReviewIntervalUnit), rIntUnit) && rIntUnit != 0)
                {
                    hasRUnit = true;
                }
                if (hasReviewInterval || hasRUnit)
                {
                    if (hasRUnit)
                    {
                        rs_props.ReviewIntervalUnit = (ReviewIntervalUnit)rIntUnit;
                    }
                    if (hasReviewInterval)
                    {
                        rs_props.ReviewInterval = ri;
                    }
                }
                else
                {
                    int reviewCycleId;
                    if (dict.TryGetValue("reviewCycleId", out reviewCycleId) && reviewCycleId > 0)
                    {
                        rs_props.ReviewCycleId = reviewCycleId;
                    }
                    else if (dict.TryGetValue("reviewCycleId", out reviewCycleId) || dict.TryGetValue("reviewInterval", out rInterval))
                    {
                        rs_props.ReviewInterval = 0;
                        rs_props.ReviewCycleId = 0;
                    }
                }

                int retId = 0;
                if (dict.TryGetValue("retentionId", out retId))
                {
                    rs_props.DispositionScheduleId = retId;
                }

                int cutoffId = 0;
                if (dict.TryGetValue("cutoffId", out cutoffId))
                {
                    rs_props.CutoffCriterionId = cutoffId;
                }

                bool propagate;
                // With propagate true, SaveCascading also applies the series values below the
                // series. Otherwise only the series itself is saved.
                if (dict.TryGetValue("propagate", out propagate) && propagate)
                {
                    rs_props.SaveCascading();
                }
                else
                {
                    rs_props.Save();
                }
            }
            catch (Exception err)
            {
                // Undoing is best effort: undo errors are logged, and the finally below always
                // rethrows the original error in standard form.
                try
                {
                    // undo the changes to the series
                    if (null != rs_info)
                    {
                        // A series created in this call is deleted. For an existing one, the old
                        // name and code are put back only when they were changed.
                        if (create)
                        {
                            rs_info.Delete();
                            rs_info.Save();
                        }
                        else
                        {
                            if (renamed && !string.IsNullOrEmpty(oldname))
                            {
                                rs_info.RenameTo(oldname);
                            }
                            if (recoded)
                            {
                                rs_info.Code = oldcode;
                                rs_info.Save();
                            }
                        }
                    }
                }
                catch (Exception undoError)
                {
                    Logger.LogInformationalException(undoError);
                }
                finally
                {
                    throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(err);
                }
            }
            finally
            {
                // The series is unlocked when locked and always disposed. Errors here are logged
                // rather than thrown.
                try
                {
                    if (rs_info.IsLocked)
                    {
                        rs_info.Unlock();
                    }
                    rs_info.Dispose();
                }
                // ignore errors that are closing errors 
                catch (Exception releaseError)
                {
                    Logger.LogInformationalException(releaseError);
                }
            }
        }

        /// <summary>
        /// Save record properties.
        /// Takes a dictionary with the objects in a similar way
        /// as CreateRecordSeries for all applicable inputs.
        /// 
        /// Only changes the values provided in the hash
        /// 
        /// This method additionally supports propagation of values from the current
        /// record folder hierarchy downwards. A boolean value can be sent as "propagate"
        /// and also supports child types to be passed and in this case the changes will reflect
        /// on the children of given type in addition to the current entry id provided.
        /// 
        /// Additionally, if the type of the entry is a series it can be created using the "create"
        /// field in the propagation dictionary. This method will throw useful exceptions if there
        /// were errors in processing this request.
        /// </summary>
        /// <param name="repoName">Name of the repository</param>
        /// <param name="entryIds">Entry IDs</param>
        /// <param name="dict">Key-Value pairs</param>
        [WAWebMethod]
        public void SaveRecordProperties(string repoName, int[] entryIds, Dictionary<string, object> dict)
        {
            // Tracing, repository lookup and the connection check happen outside the try, so their
            // failures are not standardized.
            CallTracer.GetCallTracer().TraceMethod(null, "SaveRecordProperties");

            WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
            repo.CheckConnected();
            // Without the ManageRecord privilege the call returns without saving anything and
            // without an error.
            if (!repo.SessionAdapter.HasAnyPrivileges(Privileges.ManageRecord))
                return;

            try
            {
                foreach (int entryId in entryIds)
                {
                    EntryInfo entry = repo.OpenEntries.GetEntry(
                        entryId,
                        Util.OpenOption.Default,
                        Util.ShortcutOption.AllowShortcut
                    );

                    // delegate to respective method
                    if (entry.EntryType == EntryType.Document)
                    {
                        // Documents, series, the root entry (id 1) and everything else each go to
                        // their own save method; everything else is cast to FolderInfo.
                        SaveRecordProperties(repo, (DocumentInfo)entry, dict);
                    }
                    else if (entry.EntryType == EntryType.Series)
                    {
                        SaveRecordSeriesProperties(repo, entry.Id, dict);
                    }
                    else if (entry.Id == 1)
                    {
                        // A hack to see that the repository root is show as a Folder when we query the properties.
                        // Ideally we should fix the response to return the typename from the SDK call.
                        SaveRecordSeriesProperties(repo, entry.Id, dict);
                    }
                    else
                    {
                        SaveRecordFolderProperties(repo, (FolderInfo)entry, dict);
                    }

                    // close here instead of changing session to make it go faster
                    repo.OpenEntries.Close(entryId);
                }
            }
            catch (Exception e)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Confirm transfer
        /// </summary>
        /// <param name="repoName">RepositoryName</param>
        /// <param name="entryIds">EntryIds</param>
        /// <param name="index">Index of Transfer Location</param>
        [WAWebMethod]
        public void TransferConfirm(string repoName, int[] entryIds, int index)
        {
            // Confirms transfer stage index on each record folder or record. Other entries are
            // skipped.
            CallTracer.GetCallTracer().TraceMethod(null, "TransferConfirm");
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                // The repository is resolved before the empty check, so an unknown repository
                // fails even when there are no ids.
                if (entryIds == null || entryIds.Length == 0)
                    return;

                foreach (var entryId in entryIds)
                {
                    var entry = repo.OpenEntries.GetEntry(
                        entryId,
                        Util.OpenOption.Default,
                        Util.ShortcutOption.AllowShortcut
                    );
                    if (entry.EntryType == EntryType.Folder && (entry as FolderInfo).IsRecordFolder)
                    {
                        FolderInfo fldr = (FolderInfo)entry;
                        if (fldr.IsRecordFolder)
                        {
                            IRecordFolderProperties rfProperties = fldr.GetRFProperties();
                            // The stage is looked up by index in the folder's disposition
                            // schedule; stages are numbered from 1, as in MakeHoldDurationString.
                            Obnevio.RepositoryAccess.Records.TransferInfo transfer =
                                DispositionSchedule.GetInfo(rfProperties.DispositionScheduleId, repo.Session)
                                .GetTransfer(index);

                            // A folder that may confirm a transfer is confirmed as a whole.
                            // Otherwise, when only its records are eligible, just those records
                            // are confirmed.
                            if (Obnevio.WebAccess.Common.RecordManagementHelper.AllowConfirmTransfer(rfProperties))
                            {
                                entry.ConfirmTransfer(transfer.Id);
                            }
                            else if (rfProperties.AreRecordsEligibleForTransfer())
                            {
                                fldr.ConfirmTransferForRecords(transfer.Id);
                            }
                        }
                    }
                    else if (entry.EntryType == EntryType.Document && (entry as DocumentInfo).IsRecord)
                    {
                        DocumentInfo doc = (DocumentInfo)entry;

                        // Records look up the stage in their own disposition schedule, without a
                        // permission check.
                        Obnevio.RepositoryAccess.Records.TransferInfo transfer = DispositionSchedule.GetInfo(
                            doc.GetRecordProperties().DispositionScheduleId, repo.Session)
                            .GetTransfer(index);
                        doc.ConfirmTransfer(transfer.Id);
                    }
                }
            }
            catch (Exception e)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Returns true only when the first row of the folder listing is a series.
        /// </summary>
        [WAWebMethod]
        public bool SeriesHasSubseries(string repoName, int entryId)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "SeriesHasSubseries");
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                FolderInfo series = Folder.GetFolderInfo(entryId, repo.Session);
                EntryListingSettings settings = new EntryListingSettings();
                // The listing is disposed when the using block ends, including on the early
                // return.
                using (FolderListing listing = series.OpenFolderListing(settings, 1))
                {
                    // Only row 1 is examined. An empty listing or a first row that is not a series
                    // gives false.
                    if (listing.RowCount > 0 && (EntryType)listing.GetDatum(1, SystemColumn.EntryType) == EntryType.Series)
                    {
                        return true;
                    }
                }

                return false;
            }
            catch (Exception e)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(e);
            }
        }
    }
}
