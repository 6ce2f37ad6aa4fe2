/*
 * Builds a printable file plan for records-management folders as a serializable tree of name/value
 * pairs, which is handed to an Angular dialog master. OnLoad reads the repository name and a
 * comma-separated id list from the request, picks the label for the permanent flag, then opens
 * each listed folder and passes it to RenderResults. RenderResults walks the folder tree
 * recursively. For each record series, record folder and independent record it reaches, it calls
 * GetRecordFolderInfo to turn that entry's RMInfo into a RecordFolderInfo, which is appended to
 * the shared data field. The permanent label and data must be set in OnLoad before rendering
 * starts, because the builders read them through instance fields rather than parameters.
 */
using System;
using System.Collections.Generic;
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Records;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Dialogs
{
    /// <summary>
    /// Dialog page that gathers records-management details for one or more folders and passes them
    /// to its master page as DialogData, instead of rendering markup itself.
    /// </summary>
    public class PrintFilePlan : AngularDialog
    {
        /// <summary>
        /// Runs the whole request: it resolves the repository, chooses a label, collects the
        /// file-plan data for every requested id, saves the download type and publishes the result.
        /// Any exception is logged and rethrown, so the request still fails visibly.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                // RepositoryName must be assigned before the first use of the Repository property,
                // because that getter resolves and caches the repository from this name. The first
                // access is on the next lines.
                RepositoryName = Request["r"];
                // The ids parameter is a comma-separated list. For example, "12,40" is split into
                // two entries that are each rendered in turn, and their results are appended to
                // the same data object in request order.
                string[] ids = Request["ids"].Split(',');
                var locale = this.Repository.SessionAdapter.GetSessionLocale();
                // Chooses the heading for the permanent attribute once per request.
                // GetRecordFolderInfo uses m_permanentLabel as the attribute name for every record
                // it builds.
                try
                {
                    if (this.Repository.RepositoryOptions.TransferOrAccessionToNARA)
                    {
                        m_permanentLabel = StringTable.GetString("TRANSFER_ACCESSION_TO_NARA");
                    }
                    else
                    {
                        m_permanentLabel = StringTable.GetString("PERMANENT");
                    }
                }
                catch (Exception ex) { m_permanentLabel = StringTable.GetString("PERMANENT"); }
                // A fresh DialogData is created per request. RenderResults only appends to its
                // list, so every folder rendered below adds to this one collection.
                data = new DialogData();
                for (int i = 0; i < ids.Length; i++)
                {
                    int id = -1;
                    int.TryParse(ids[i], out id);
                    if (id != -1)
                        EntryID = id;
                    // The entry is cast straight to FolderInfo, so each id is expected to name a
                    // folder.
                    FolderInfo folder = (FolderInfo)Repository.OpenEntries.GetEntry(EntryID);
                    RenderResults(folder, this.Repository);
                }
                // Records "LIST" as the user's file-plan download type in the cached user
                // settings.
                Repository.SettingsCache.GetUserSettings(this.Repository, true)["[Settings]ExportFilePlanDownloadType"] = "LIST";
                // Hands the collected data to the master dialog, which holds it as DialogData.
                Master.DialogData = data;
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                // A bare throw rethrows the same exception with its stack trace intact after
                // logging.
                throw;
            }
        }

        #region ViewList
        /// <summary>
        /// Recursive walk that decides, from the folder's id and type, which entries become
        /// file-plan rows. The entry with Id 1 only descends into its record-series children. A
        /// record series, or any folder that is not a record folder, descends into child folders
        /// and series. A record folder is a leaf: it adds its own row plus one row per independent
        /// record and does not descend further.
        /// </summary>
        private void RenderResults(FolderInfo folder, WARepository repo)
        {
            //Obnevio Records Management information
            if (folder.Id == 1)
            {
                // The listing requests only the id and entry-type columns, and the filter limits
                // rows to folders, which is all the type check below needs.
                EntryListingSettings listingSettings = new EntryListingSettings();
                listingSettings.AddColumn(SystemColumn.Id);
                listingSettings.AddColumn(SystemColumn.EntryType);
                listingSettings.EntryFilter = EntryTypeFilter.FilterFolder;
                // The listing and each child FolderInfo are disposed by the using blocks, so each
                // level of recursion releases its handles before moving to the next sibling.
                using (var children = folder.OpenFolderListing(listingSettings))
                {
                    foreach (EntryListingRow entry in children)
                    {
                        EntryType type = (EntryType)entry[SystemColumn.EntryType];
                        // Only record series are followed at this level; other child folders under
                        // this entry are skipped.
                        if (type == EntryType.RecordSeries)
                        {
                            using (var subFolder = Folder.GetFolderInfo((int)entry[SystemColumn.Id], folder.Session))
                            {
                                RenderResults(subFolder, repo);
                            }
                        }
                    }
                }
            }
            else if (folder.EntryType == EntryType.RecordSeries || !folder.IsRecordFolder)
            {

                // A series gets its own row, built with false as the second GetRMInfo argument,
                // before its children are scanned. A plain folder adds no row of its own, only
                // rows for what lies below it.
                if (folder.EntryType == EntryType.RecordSeries)
                {
                    RMInfo rmInfo = RMHelper.GetRMInfo(folder, false, repo);
                    data.recordFolderInfo.Add(GetRecordFolderInfo(rmInfo, repo));
                }
                // If this is not a record folder, scan the entire folder
                EntryListingSettings listingSettings = new EntryListingSettings();
                listingSettings.AddColumn(SystemColumn.Id);
                listingSettings.AddColumn(SystemColumn.EntryType);
                listingSettings.EntryFilter = EntryTypeFilter.FilterFolder;

                using (var children = folder.OpenFolderListing(listingSettings))
                {
                    foreach (EntryListingRow entry in children)
                    {
                        EntryType type = (EntryType)entry[SystemColumn.EntryType];
                        // Both plain folders and record series are followed. The recursive call
                        // then re-dispatches on the child's own Id, EntryType and IsRecordFolder.
                        if (type == EntryType.Folder || type == EntryType.RecordSeries)
                        {
                            using (var subFolder = Folder.GetFolderInfo((int)entry[SystemColumn.Id], folder.Session))
                            {
                                RenderResults(subFolder, repo);
                            }
                        }
                    }
                }
            }
            else if (folder.IsRecordFolder)
            {
                // If this is a record folder use the actual methods to get the data
                RMInfo rmInfo = RMHelper.GetRMInfo(folder, true, repo);
                // The folder's row is added before any of its independent-record rows, so the
                // output keeps parent-then-children order.
                data.recordFolderInfo.Add(GetRecordFolderInfo(rmInfo, repo));
                // If the record folder contains independent records, browse these records
                RMInfo[] independentRecords = rmInfo.IndependentRecords;
                // IndependentRecords may be null, in which case only the folder's own row is
                // added.
                if (independentRecords != null)
                {
                    foreach (RMInfo independentRecord in independentRecords)
                    {
                        data.recordFolderInfo.Add(GetRecordFolderInfo(independentRecord, repo));
                    }
                }
            }
        }
        /// <summary>
        /// Converts one RMInfo into display rows. Every label comes from StringTable, and most
        /// values come from the RMInfo as given. Invalid info yields an all-empty RecordFolderInfo
        /// rather than null, so the caller can always add the result. Independent records only get
        /// the record name, the path and the retention-schedule section. Series and record folders
        /// also get basic attributes, freezes and cutoff details.
        /// </summary>
        private RecordFolderInfo GetRecordFolderInfo(RMInfo rmInfo, WARepository repo)
        {
            RecordFolderInfo recordFolderInfo = new RecordFolderInfo();
            if (!rmInfo.IsValid)
                return recordFolderInfo;
            // The entry type string is used as a StringTable key, so the heading is localized
            // while the value is the raw entry name.
            recordFolderInfo.record.Name = StringTable.GetString(rmInfo.EntryTypeString);
            recordFolderInfo.record.Value = rmInfo.EntryName;

            // The path is prefixed with the repository display name through m_repo, which is
            // already set because OnLoad used the Repository property before rendering.
            recordFolderInfo.basicAttributes.Add(new Attribute() { Name = StringTable.GetString("PATH"), Value = m_repo.DisplayName + rmInfo.EntryPath });

            if (!rmInfo.IsIndependentRecord)
            {
                // A series shows its code and description. Other entries show a filing date
                // instead, and only when one is present, formatted as a short date in the session
                // locale.
                if (rmInfo.IsSeries)
                {
                    recordFolderInfo.basicAttributes.Add(new Attribute() { Name = StringTable.GetString("CODE"), Value = rmInfo.Code });
                    recordFolderInfo.basicAttributes.Add(new Attribute() { Name = StringTable.GetString("DESCRIPTION"), Value = rmInfo.SeriesDescription });
                }
                else if (rmInfo.FilingDate != null)
                    recordFolderInfo.basicAttributes.Add(new Attribute() { Name = StringTable.GetString("FILING_DATE"), Value = DateTimeUtil.GetShortDateString(rmInfo.FilingDate.Value, repo.SessionAdapter.GetSessionLocale()) });
                // The attribute name comes from m_permanentLabel chosen in OnLoad, so it reads as
                // either the NARA transfer label or PERMANENT. The value is a localized YES or NO.
                recordFolderInfo.basicAttributes.Add(new Attribute() { Name = m_permanentLabel, Value = StringTable.GetString(rmInfo.IsPermanent ? "YES" : "NO") });
                recordFolderInfo.basicAttributes.Add(new Attribute() { Name = StringTable.GetString("DISPOSITION_AUTHORITY"), Value = rmInfo.Authority });
                // The entry counts as a vital record if it has a review cycle or any defined
                // review interval unit. Either one alone is enough to show YES.
                recordFolderInfo.basicAttributes.Add(new Attribute() { Name = StringTable.GetString("VITAL_RECORD"), Value = StringTable.GetString((rmInfo.HasReviewCycle || rmInfo.ReviewIntervalUnit != ReviewIntervalUnit.Undefined) ? "YES" : "NO") });
                if (rmInfo.HasReviewCycle)
                    recordFolderInfo.basicAttributes.Add(new Attribute() { Name = StringTable.GetString("VITAL_RECORD_REVIEW_CYCLE"), Value = rmInfo.ReviewCycleDescription });
                // Any defined unit other than Days is shown as months. For example, an interval of
                // 3 in Days becomes "3 " followed by the localized DAYS_LOWERCASE text.
                if (rmInfo.ReviewIntervalUnit != ReviewIntervalUnit.Undefined)
                {
                    string intervalString;
                    if (rmInfo.ReviewIntervalUnit == ReviewIntervalUnit.Days)
                        intervalString = StringTable.GetString("DAYS_LOWERCASE");
                    else
                        intervalString = StringTable.GetString("MONTHS_LOWERCASE");
                    recordFolderInfo.basicAttributes.Add(new Attribute() { Name = StringTable.GetString("VITAL_RECORD_REVIEW_INTERVAL"), Value = string.Format("{0} {1}", rmInfo.ReviewInterval.ToString(), intervalString) });
                }
                recordFolderInfo.basicAttributes.Add(new Attribute() { Name = StringTable.GetString("FROZEN"), Value = StringTable.GetString(rmInfo.IsFrozen ? "YES" : "NO") });

                // The freeze heading's value is the number of freezes. Each freeze then becomes a
                // numbered action starting at 1, listing the originating entry's name, the reason
                // and the freeze date.
                recordFolderInfo.freeze.Name = StringTable.GetString("FREEZE");
                recordFolderInfo.freeze.Value = rmInfo.FreezeInfo.Count.ToString();
                for (int i = 0; i < rmInfo.FreezeInfo.Count; i++)
                {
                    FreezeInfo freezeInfo = rmInfo.FreezeInfo[i];
                    // The origin entry is opened through the page's Repository to get its display
                    // name for the FROM_PROMPT row.
                    EntryInfo entry = this.Repository.OpenEntries.GetEntry(freezeInfo.OriginEntryId);
                    Action action = new Action();
                    action.method.Name = StringTable.GetString("FREEZE");
                    action.method.Value = (i + 1).ToString();
                    action.location.Add(new Attribute() { Name = StringTable.GetString("FROM_PROMPT"), Value = entry.Name });
                    action.location.Add(new Attribute() { Name = StringTable.GetString("REASON"), Value = freezeInfo.Reason });
                    action.location.Add(new Attribute() { Name = StringTable.GetString("DATE"), Value = DateTimeUtil.GetShortDateString(freezeInfo.FreezeDate, repo.SessionAdapter.GetSessionLocale()) });
                    recordFolderInfo.freezeList.Add(action);
                }

                // The cutoff section is filled only when a cutoff criterion exists. Otherwise its
                // Attribute and lists stay empty from the constructor.
                if (rmInfo.HasCutoffCriterion)
                {
                    recordFolderInfo.cutoffCriterion.Name = StringTable.GetString("CUTOFF_CRITERION");
                    // Empty or null names and descriptions are turned into String.Empty, so the
                    // serialized values are never null here.
                    recordFolderInfo.cutoffCriterion.Value = !string.IsNullOrEmpty(rmInfo.CutoffName) ? rmInfo.CutoffName : String.Empty;
                    recordFolderInfo.cutoffAttributes.Add(new Attribute() { Name = StringTable.GetString("DESCRIPTION"), Value = !string.IsNullOrEmpty(rmInfo.CutoffDescription) ? rmInfo.CutoffDescription : String.Empty });
                    // The first switch adds the TYPE row. The label key is the enum name in upper
                    // case, so EndOfYear looks up "ENDOFYEAR".
                    switch (rmInfo.CutoffDispositionType)
                    {
                        case RetentionType.EndOfQuarter:
                        case RetentionType.EndOfSemiannual:
                        case RetentionType.EndOfYear:
                        case RetentionType.XMonthsAfterTrigger:
                            // For these four types with at least one criterion event, the type is
                            // followed by a tab and the localized ANY or ALL in parentheses. For
                            // example, EndOfYear with two events and trigger-with-any-event set
                            // shows the ENDOFYEAR text, a tab, then the ANY text in parentheses.
                            if (rmInfo.CutoffCriterionEvents.Count > 0)
                            {
                                recordFolderInfo.cutoffAttributes.Add(new Attribute() { Name = StringTable.GetString("TYPE"), Value = StringTable.GetString(rmInfo.CutoffDispositionType.ToString().ToUpper()) + "\t(" + StringTable.GetString(rmInfo.CutoffTriggerWithAnyEvent ? "ANY" : "ALL") + ")" });
                            }
                            else
                                recordFolderInfo.cutoffAttributes.Add(new Attribute() { Name = StringTable.GetString("TYPE"), Value = StringTable.GetString(rmInfo.CutoffDispositionType.ToString().ToUpper()) });
                            break;
                        default:
                            recordFolderInfo.cutoffAttributes.Add(new Attribute() { Name = StringTable.GetString("TYPE"), Value = StringTable.GetString(rmInfo.CutoffDispositionType.ToString().ToUpper()) });
                            break;
                    }
                    // The second switch adds details specific to each cutoff type. Types not
                    // listed here get only the TYPE and DESCRIPTION rows added above.
                    switch (rmInfo.CutoffDispositionType)
                    {
                        // Document Events
                        case RetentionType.WhenEventDocTransferred:
                            recordFolderInfo.cutoffAttributes.Add(new Attribute() { Name = StringTable.GetString("DOCUMENT_RELATIONSHIP"), Value = rmInfo.CutoffTriggerDocumentRelationship });
                            // A final-disposition trigger needs no location. A transfer trigger
                            // adds its destination, or ANY_LOCATION when no location is set.
                            if (rmInfo.CutoffTriggerAction == RetentionTriggerAction.FinalDispositionTrigger)
                            {
                                recordFolderInfo.cutoffAttributes.Add(new Attribute() { Name = StringTable.GetString("LINKED_DOCUMENT_ACTION"), Value = StringTable.GetString("FINAL_DISPOSITION") });

                            }
                            else
                            {
                                recordFolderInfo.cutoffAttributes.Add(new Attribute() { Name = StringTable.GetString("LINKED_DOCUMENT_ACTION"), Value = StringTable.GetString("TRANSFER") });

                                if (rmInfo.CutoffTriggerLocation == null)
                                {
                                    recordFolderInfo.cutoffAttributes.Add(new Attribute() { Name = StringTable.GetString("LOCATION"), Value = StringTable.GetString("ANY_LOCATION") });

                                }
                                else
                                {
                                    RMLocation location = rmInfo.CutoffTriggerLocation;
                                    // The location name is always shown, even when empty. Each
                                    // further contact field is added only when it has text, so
                                    // absent fields leave no blank rows.
                                    recordFolderInfo.cutoffAttributes.Add(new Attribute() { Name = StringTable.GetString("LOCATION"), Value = !string.IsNullOrEmpty(location.Location) ? location.Location : string.Empty });

                                    if (!string.IsNullOrEmpty(location.Description))
                                        recordFolderInfo.cutoffAttributes.Add(new Attribute() { Name = StringTable.GetString("DESCRIPTION"), Value = location.Description });
                                    if (!string.IsNullOrEmpty(location.Address))
                                        recordFolderInfo.cutoffAttributes.Add(new Attribute() { Name = StringTable.GetString("ADDRESS"), Value = location.Address });
                                    if (!string.IsNullOrEmpty(location.Contact1))
                                        recordFolderInfo.cutoffAttributes.Add(new Attribute() { Name = StringTable.GetString("CONTACT1"), Value = location.Contact1 });
                                    if (!string.IsNullOrEmpty(location.Phone1))
                                        recordFolderInfo.cutoffAttributes.Add(new Attribute() { Name = StringTable.GetString("PHONE1"), Value = location.Phone1 });
                                    if (!string.IsNullOrEmpty(location.Email1))
                                        recordFolderInfo.cutoffAttributes.Add(new Attribute() { Name = StringTable.GetString("EMAIL1"), Value = location.Email1 });
                                    if (!string.IsNullOrEmpty(location.Contact2))
                                        recordFolderInfo.cutoffAttributes.Add(new Attribute() { Name = StringTable.GetString("CONTACT2"), Value = location.Contact2 });
                                    if (!string.IsNullOrEmpty(location.Phone2))
                                        recordFolderInfo.cutoffAttributes.Add(new Attribute() { Name = StringTable.GetString("PHONE2"), Value = location.Phone2 });
                                    if (!string.IsNullOrEmpty(location.Email2))
                                        recordFolderInfo.cutoffAttributes.Add(new Attribute() { Name = StringTable.GetString("EMAIL2"), Value = location.Email2 });
                                    if (!string.IsNullOrEmpty(location.Fax))
                                        recordFolderInfo.cutoffAttributes.Add(new Attribute() { Name = StringTable.GetString("FAX"), Value = location.Fax });
                                }
                            }
                            break;
                        case RetentionType.EndOfQuarter:
                        case RetentionType.EndOfSemiannual:
                        case RetentionType.EndOfYear:
                            // Periodic cutoffs show the cycle description when one exists. Their
                            // events are copied in order, and empty event strings are dropped.
                            if (!string.IsNullOrEmpty(rmInfo.CutoffCycleDescription))
                                recordFolderInfo.cutoffAttributes.Add(new Attribute() { Name = StringTable.GetString("CUTOFF_PERIOD"), Value = rmInfo.CutoffCycleDescription });
                            if (rmInfo.CutoffCriterionEvents.Count > 0)
                            {
                                for (int i = 0; i < rmInfo.CutoffCriterionEvents.Count; i++)
                                {
                                    string cutoffEvent = rmInfo.CutoffCriterionEvents[i];
                                    if (!string.IsNullOrEmpty(cutoffEvent))
                                        recordFolderInfo.cutoffEvents.Add(cutoffEvent);
                                }
                            }
                            break;
                        case RetentionType.WhenEventOccurs:
                            // An interval of 1 uses the singular ONE_MONTH text. Any other value
                            // is placed into the X_MONTHS_FORMATTER pattern, so 6 fills the
                            // pattern's placeholder with 6.
                            if (rmInfo.Interval == 1)
                                recordFolderInfo.cutoffAttributes.Add(new Attribute() { Name = StringTable.GetString("INTERVAL"), Value = StringTable.GetString("ONE_MONTH") });
                            else
                                recordFolderInfo.cutoffAttributes.Add(new Attribute() { Name = StringTable.GetString("INTERVAL"), Value = string.Format(StringTable.GetString("X_MONTHS_FORMATTER"), rmInfo.Interval) });
                            break;
                        case RetentionType.XMonthsAfterTrigger:
                            // Same interval wording as WhenEventOccurs. This type also lists its
                            // non-empty trigger events, matching the ANY/ALL suffix added to its
                            // TYPE row.
                            if (rmInfo.Interval == 1)
                                recordFolderInfo.cutoffAttributes.Add(new Attribute() { Name = StringTable.GetString("INTERVAL"), Value = StringTable.GetString("ONE_MONTH") });
                            else
                                recordFolderInfo.cutoffAttributes.Add(new Attribute() { Name = StringTable.GetString("INTERVAL"), Value = string.Format(StringTable.GetString("X_MONTHS_FORMATTER"), rmInfo.Interval) });
                            if (rmInfo.CutoffCriterionEvents.Count > 0)
                            {
                                for (int i = 0; i < rmInfo.CutoffCriterionEvents.Count; i++)
                                {
                                    string cutoffEvent = rmInfo.CutoffCriterionEvents[i];
                                    if (!string.IsNullOrEmpty(cutoffEvent))
                                        recordFolderInfo.cutoffEvents.Add(cutoffEvent);
                                }
                            }
                            break;
                    }
                }
            }
            // The retention-schedule section is outside the independent-record check, so
            // independent records get it too.
            if (rmInfo.HasRetentionSchedule)
            {
                recordFolderInfo.retentionSchedule.Name = StringTable.GetString("RETENTION_SCHEDULE_LABEL");
                recordFolderInfo.retentionSchedule.Value = !string.IsNullOrEmpty(rmInfo.RetentionName) ? rmInfo.RetentionName : String.Empty;
                recordFolderInfo.retentionAttributes.Add(new Attribute() { Name = StringTable.GetString("DESCRIPTION"), Value = !string.IsNullOrEmpty(rmInfo.RetentionDescription) ? rmInfo.RetentionDescription : String.Empty });
                // Singular or plural is chosen by value. For example, 1 gives "1 " plus
                // MONTH_LOWER, and 24 gives "24 " plus MONTHS_LOWER.
                recordFolderInfo.retentionAttributes.Add(new Attribute() { Name = StringTable.GetString("RETAIN_FOR"), Value = rmInfo.RetentionHoldDuration + " " + StringTable.GetString(rmInfo.RetentionHoldDuration == 1 ? "MONTH_LOWER" : "MONTHS_LOWER") });
                // Each transfer becomes an action numbered from 1, with its location details, its
                // duration in months and its retention instruction text.
                if (rmInfo.RMTransfers.Count > 0)
                {
                    for (int i = 0; i < rmInfo.RMTransfers.Count; i++)
                    {
                        RMTransfer transfer = rmInfo.RMTransfers[i];
                        // The location name row is always added. The remaining contact fields
                        // follow the same add-only-if-non-empty rule used for cutoff and
                        // disposition locations.
                        RMLocation location = transfer.RMLocation;
                        Action action = new Action();
                        action.method.Name = StringTable.GetString("TRANSFER");
                        action.method.Value = (i + 1).ToString();
                        action.location.Add(new Attribute() { Name = StringTable.GetString("LOCATION"), Value = !string.IsNullOrEmpty(location.Location) ? location.Location : string.Empty });
                        if (!string.IsNullOrEmpty(location.Description))
                            action.location.Add(new Attribute() { Name = StringTable.GetString("DESCRIPTION"), Value = location.Description });
                        if (!string.IsNullOrEmpty(location.Address))
                            action.location.Add(new Attribute() { Name = StringTable.GetString("ADDRESS"), Value = location.Address });
                        if (!string.IsNullOrEmpty(location.Contact1))
                            action.location.Add(new Attribute() { Name = StringTable.GetString("CONTACT1"), Value = location.Contact1 });
                        if (!string.IsNullOrEmpty(location.Phone1))
                            action.location.Add(new Attribute() { Name = StringTable.GetString("PHONE1"), Value = location.Phone1 });
                        if (!string.IsNullOrEmpty(location.Email1))
                            action.location.Add(new Attribute() { Name = StringTable.GetString("EMAIL1"), Value = location.Email1 });
                        if (!string.IsNullOrEmpty(location.Contact2))
                            action.location.Add(new Attribute() { Name = StringTable.GetString("CONTACT2"), Value = location.Contact2 });
                        if (!string.IsNullOrEmpty(location.Phone2))
                            action.location.Add(new Attribute() { Name = StringTable.GetString("PHONE2"), Value = location.Phone2 });
                        if (!string.IsNullOrEmpty(location.Email2))
                            action.location.Add(new Attribute() { Name = StringTable.GetString("EMAIL2"), Value = location.Email2 });
                        if (!string.IsNullOrEmpty(location.Fax))
                            action.location.Add(new Attribute() { Name = StringTable.GetString("FAX"), Value = location.Fax });
                        action.location.Add(new Attribute() { Name = StringTable.GetString("DURATION"), Value = transfer.Duration + " " + StringTable.GetString(transfer.Duration == 1 ? "MONTH_LOWER" : "MONTHS_LOWER") });
                        action.location.Add(new Attribute() { Name = StringTable.GetString("RETENTION_INSTRUCTION"), Value = RecordManagementHelper.GetRetentionInstructionsString(transfer.RetentionInstruction) });

                        recordFolderInfo.transfer.Add(action);
                    }
                }
                recordFolderInfo.disposition.method.Name = StringTable.GetString("FINAL_DISPOSITION");
                // Unlike the cutoff type, the final-disposition key is the enum name exactly as
                // ToString returns it, without upper-casing.
                recordFolderInfo.disposition.method.Value = StringTable.GetString(rmInfo.FinalDispositionAction.ToString());
                // A disposition location is optional, so its rows appear only when a location is
                // set.
                if (rmInfo.FinalDispositionLocation != null)
                {
                    RMLocation location = rmInfo.FinalDispositionLocation;
                    recordFolderInfo.disposition.location.Add(new Attribute() { Name = StringTable.GetString("LOCATION"), Value = !string.IsNullOrEmpty(location.Location) ? location.Location : string.Empty });
                    if (!string.IsNullOrEmpty(location.Description))
                        recordFolderInfo.disposition.location.Add(new Attribute() { Name = StringTable.GetString("DESCRIPTION"), Value = location.Description });
                    if (!string.IsNullOrEmpty(location.Address))
                        recordFolderInfo.disposition.location.Add(new Attribute() { Name = StringTable.GetString("ADDRESS"), Value = location.Address });
                    if (!string.IsNullOrEmpty(location.Contact1))
                        recordFolderInfo.disposition.location.Add(new Attribute() { Name = StringTable.GetString("CONTACT1"), Value = location.Contact1 });
                    if (!string.IsNullOrEmpty(location.Phone1))
                        recordFolderInfo.disposition.location.Add(new Attribute() { Name = StringTable.GetString("PHONE1"), Value = location.Phone1 });
                    if (!string.IsNullOrEmpty(location.Email1))
                        recordFolderInfo.disposition.location.Add(new Attribute() { Name = StringTable.GetString("EMAIL1"), Value = location.Email1 });
                    if (!string.IsNullOrEmpty(location.Contact2))
                        recordFolderInfo.disposition.location.Add(new Attribute() { Name = StringTable.GetString("CONTACT2"), Value = location.Contact2 });
                    if (!string.IsNullOrEmpty(location.Phone2))
                        recordFolderInfo.disposition.location.Add(new Attribute() { Name = StringTable.GetString("PHONE2"), Value = location.Phone2 });
                    if (!string.IsNullOrEmpty(location.Email2))
                        recordFolderInfo.disposition.location.Add(new Attribute() { Name = StringTable.GetString("EMAIL2"), Value = location.Email2 });
                    if (!string.IsNullOrEmpty(location.Fax))
                        recordFolderInfo.disposition.location.Add(new Attribute() { Name = StringTable.GetString("FAX"), Value = location.Fax });
                }
                // RETAIN_METADATA is added whether or not a location exists, so the disposition
                // list always has at least this row.
                recordFolderInfo.disposition.location.Add(new Attribute() { Name = StringTable.GetString("RETAIN_METADATA"), Value = StringTable.GetString(rmInfo.KeepMetadata ? "YES" : "NO") });

                // The alternate schedule rows appear only when a name is set. A missing trigger
                // event name is shown as the localized UNDEFINED.
                if (!string.IsNullOrEmpty(rmInfo.AlternateScheduleName))
                {
                    recordFolderInfo.alterRetentionAttributes.Add(new Attribute() { Name = StringTable.GetString("ALTERNATE_RETENTION_SCHEDULE"), Value = rmInfo.AlternateScheduleName });
                    recordFolderInfo.alterRetentionAttributes.Add(new Attribute() { Name = StringTable.GetString("ALTERNATE_RETENTION_SCHEDULE_EVENT"), Value = !string.IsNullOrEmpty(rmInfo.AltTriggerEventName) ? rmInfo.AltTriggerEventName : StringTable.GetString("UNDEFINED") });
                }
            }
            return recordFolderInfo;
        }
        #endregion

        /// <summary>
        /// One labeled value. Every row in the output is a Name/Value pair with an already
        /// localized label.
        /// </summary>
        [Serializable]
        class Attribute
        {
            public string Name { get; set; }
            public string Value { get; set; }
        }

        /// <summary>
        /// A numbered step such as a freeze, transfer or final disposition. The step's heading and
        /// number go in method, and its details go in location.
        /// </summary>
        [Serializable]
        class Action
        {
            public Attribute method;
            public List<Attribute> location;
            /// <summary>
            /// Both members are created here, so callers can set method fields and add location
            /// rows straight away.
            /// </summary>
            public Action()
            {
                method = new Attribute();
                location = new List<Attribute>();
            }
        }

        /// <summary>
        /// Holds all rows for one series, record folder or independent record. Single Attribute
        /// fields hold section headings, and the lists hold each section's rows.
        /// </summary>
        [Serializable]
        class RecordFolderInfo
        {
            public Attribute record;
            public List<Attribute> basicAttributes;
            public Attribute freeze;
            public List<Action> freezeList;
            public Attribute cutoffCriterion;
            public List<Attribute> cutoffAttributes;
            public List<string> cutoffEvents;
            public Attribute retentionSchedule;
            public List<Attribute> retentionAttributes;
            public List<Action> transfer;
            public Action disposition;
            public List<Attribute> alterRetentionAttributes;
            public Attribute retroRetentionSchedule;
            /// <summary>
            /// Every field is created here, so GetRecordFolderInfo can fill any section without
            /// null checks. Sections it skips stay as empty objects.
            /// </summary>
            public RecordFolderInfo()
            {
                record = new Attribute();
                basicAttributes = new List<Attribute>();
                freeze = new Attribute();
                freezeList = new List<Action>();
                cutoffCriterion = new Attribute();
                cutoffAttributes = new List<Attribute>();
                cutoffEvents = new List<string>();
                retentionSchedule = new Attribute();
                retentionAttributes = new List<Attribute>();
                transfer = new List<Action>();
                disposition = new Action();
                alterRetentionAttributes = new List<Attribute>();
                retroRetentionSchedule = new Attribute();
            }
        }

        /// <summary>
        /// The payload passed to the master dialog: one RecordFolderInfo per rendered entry, in the
        /// order RenderResults reached them.
        /// </summary>
        [Serializable]
        class DialogData
        {
            public List<RecordFolderInfo> recordFolderInfo;
            public DialogData()
            {
                recordFolderInfo = new List<RecordFolderInfo>();
            }
        }

        /// <summary>
        /// Created in OnLoad before any rendering. RenderResults appends to it at every level of
        /// recursion.
        /// </summary>
        private DialogData data;

        /// <summary>
        /// Backing cache for the Repository property. GetRecordFolderInfo reads it directly for the
        /// display name.
        /// </summary>
        private WARepository m_repo;
        /// <summary>
        /// Set in OnLoad before rendering. It is used as the name of the permanent attribute for
        /// each non-independent record.
        /// </summary>
        private string m_permanentLabel = "";

        /// <summary>
        /// Resolves the repository on first access from the session and RepositoryName, then
        /// returns the same cached instance for the rest of the request.
        /// </summary>
        protected WARepository Repository
        {
            get
            {
                if (m_repo == null)
                {
                    m_repo = ConnectionManager.GetRepositoryHelper(this.WASession, this.RepositoryName);
                }
                return m_repo;
            }
        }
        public string RepositoryName { get; set; }

        public int EntryID { get; set; }

        /// <summary>
        /// Exposes the page's master cast to AngularMasterDialog, so OnLoad can assign DialogData
        /// to it.
        /// </summary>
        public AngularMasterDialog Master
        {
            get { return (AngularMasterDialog)base.Master; }
        }
    }
}
