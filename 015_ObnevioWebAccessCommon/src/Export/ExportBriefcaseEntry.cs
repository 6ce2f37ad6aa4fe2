/*
 * Builds a briefcase export for one web-access export job on a worker thread, tracking progress
 * and outcome in the shared Status object. StartExportFunc reads the job arguments, waits for an
 * audit reason when one is needed, checks cancellation and export rights, then hands off to
 * ExportAsBriefcase. ExportAsBriefcase names the briefcase, configures it through
 * configureBriefcaseExporter, turns the requested IDs (including the negative virtual-folder IDs)
 * into entries, and starts an asynchronous export into a temp file. It polls that export until it
 * finishes or is cancelled, then stores the file and any warning log. CancelExport and the
 * finalizer close the shared exporter from other threads; CancelExport also queues leftover files
 * for deletion.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Threading;
using System.Web;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Security;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common.Export
{
    /// <summary>
    /// Only the fields not marked NonSerialized, such as m_recurse, survive when an entry is
    /// serialized; the exporter and garbage collector must be supplied again on each new instance.
    /// </summary>
    [Serializable]
    public class ExportBriefcaseEntry : ExportEntry
    {
        /// <summary>
        /// Set by ExportAsBriefcase and read by CancelExport and the finalizer, so it stays null
        /// until an export has actually begun.
        /// </summary>
        [NonSerialized]
        BriefcaseExporter m_briefcaseExporter = null;

        /// <remarks>non-documented API</remarks>
        [NonSerialized]
        ExportGarbageCollector m_garbage = null;

        /// <summary>
        /// Defaults to recursing into folders; ExportAsBriefcase replaces it with the export
        /// option's RecurseFolders whenever an option is found for BriefcaseExportOptToken.
        /// </summary>
        bool m_recurse = true;

        /// <remarks>non-documented API</remarks>
        internal ExportBriefcaseEntry(WARepository repo, Token token, ExportGarbageCollector garbage, Token BriefcaseExportOptToken)
            : base(repo, token)
        {
            // The garbage collector is kept because CancelExport uses it to schedule deletion of
            // briefcase files that cannot be removed at once.
            m_garbage = garbage;
            // -1 means no records transfer change unless a caller sets another index before the
            // export runs.
            this.RmLocTransIdx = -1;
            this.BriefcaseExportOptToken = BriefcaseExportOptToken;
        }

        /// <summary>
        /// Releases the exporter if the object is collected without an explicit close; any failure
        /// is logged and swallowed so that no exception escapes the finalizer.
        /// </summary>
        ~ExportBriefcaseEntry()
        {
            try
            {
                if (this.m_briefcaseExporter != null)
                {
                    this.m_briefcaseExporter.Close();
                }
            }
            catch (Exception e)
            {
                Logger.LogInformationalException(e);
            }
        }

        /// <summary>
        /// Specifies the index into the Prepare Records for Transfer Locations collection
        /// to pull the RecordTransferId. This is used to change transfer status for specific locations.
        /// /// If the value is -1, no change. -2 to operate on all.
        /// </summary>
        public int RmLocTransIdx { get; set; }

        /// <summary>
        /// True to force the RM data to be included in the export if possible.
        /// </summary>
        public bool ForceRMData { get; set; }

        /// <summary>
        /// returns the token for the briefcaseexportoption of the entry, used to generate unique ID for the export status.
        /// </summary>
        public Token BriefcaseExportOptToken { get; set; }

        /// <summary>
        /// The entry point for the non-blocking thread.
        /// </summary>
        protected override void StartExportFunc(SingleExportEntryArgs args)
        {
            // The worker task is pinged during long steps and disposed when the export ends,
            // whether it succeeds or fails.
            using (var workerTask = new WAWorkerTask("ExportBriefcaseEntry", this.m_aspSessionId, this.Token, 30))
            {
                try
                {
                    // Link local variables to thread arguments
                    ExportType type = args.ExportType;
                    string[] IDArray = args.Ids;
                    WARepository repo = args.WARepository;
                    System.Collections.Generic.List<int>[] pages = args.Pages;
                    string wmTag = args.Watermark;
                    Listings.RecordsSubview subview = args.Subview;
                    Search search = args.SearchObj;
                    // Only the format string "RM" turns on ForceRMData, which
                    // configureBriefcaseExporter later checks before applying records transfer
                    // settings.
                    ForceRMData = args.Format == "RM";

                    // Update ExportStatus
                    SaveState();

                    // Wait until user-specified audit reason
                    if (NeedsAuditReason(repo, AuditClasses.EXPORTED_LF_BRIEFCASE, Obnevio.RepositoryAccess.Audit.AuditEventType.ExportedLFBriefcase))
                        WaitOnAuditReason(repo);

                    // Cancellation is checked after the audit wait because the user may cancel
                    // while that wait is blocking.
                    if (IsCanceled())
                    {
                        // Cancel if not to process
                        Status.State = ExportState.FAILED;
                        SaveState();
                        return;
                    }

                    // Security check for "Allow Export" access right
                    if (!SecurityUtil.CalculateAllowExport(repo, IDArray))
                    {
                        // This exception is caught below, so a missing export right ends as a
                        // FAILED status carrying the localized message rather than as a crash.
                        throw new Exception(StringTable.GetString("NO_EXPORT_RIGHTS_EXCEPTION"));
                    }

                    // From this point ExportAsBriefcase owns all status changes, including its own
                    // failure handling.
                    ExportAsBriefcase(repo, IDArray, Token, search, workerTask, RmLocTransIdx, subview);
                }
                catch (Exception exc)
                {
                    // Any failure before or during the handoff is normalized, prefixed with the
                    // localized error prompt, and saved as the failure message.
                    Exception e = ErrorHandler.Standardize(exc);
                    Status.State = ExportState.FAILED;
                    string failMsg = StringTable.GetString("ERROR_PROMPT") + e.Message;
                    Status.FailMsg = failMsg;
                    SaveState();
                }
            }
        }

        //actual entry point to create and export briefcase
        //many sources, one destination
        void ExportAsBriefcase(WARepository repo, string[] EntryIDArray, Token token, Search searchObj, WAWorkerTask workerTask, int rmLocTransferIndex, Listings.RecordsSubview subview)
        {
            // Collects the final outcome; the outer finally writes it to Status.State, so every
            // exit path, including early returns, ends in one recorded state.
            ExportState state = ExportState.NOT_STARTED;

            try
            {
                Status.State = ExportState.EXPORTING;
                SaveState();

                // create briefcase
                m_briefcaseExporter = new BriefcaseExporter(repo.Session);
                // The option can be null; each later use checks for that and falls back to user
                // settings or defaults.
                var briefcaseExportOpt = BriefcaseExportOption.LookupByOptionsToken(repo, BriefcaseExportOptToken);
                
                // Name priority: a search export is always named as search results; next comes a
                // non-empty option name; only then is the name taken from the selected IDs.
                if (searchObj != null)
                {
                    //using search results as name
                    m_name = StringTable.GetString("SEARCH_RESULTS");
                }
                else if(briefcaseExportOpt != null && !string.IsNullOrEmpty(briefcaseExportOpt.Name))
                {
                    m_name = briefcaseExportOpt.Name;
                }
                else
                {
                    if (EntryIDArray.Length == 1)
                    {
                        //if only one export target, use its name
                        int id = int.Parse(EntryIDArray[0]);
                        // Negative IDs stand for virtual folders: -4 recent, -5 in use, -6
                        // starred, -7 records view; any other ID is looked up as a real entry.
                        if (id == -4) //If it is the recent entries folder
                        {
                            m_name = StringTable.GetString("RECENT");
                        }
                        else if (id == -5) //If it is the documents in use folder
                        {
                            m_name = StringTable.GetString("DOCUMENTS_IN_USE");
                        }
                        else if (id == -6) //If it is the starred items folder
                        {
                            m_name = StringTable.GetString("STARRED_ITEMS");
                        }
                        else if (id == -7) //If it is the records view
                        {
                            m_name = Listings.GetRecordsSubviewFriendlyName(subview);
                        }
                        else
                        {
                            EntryInfo ei = Entry.GetEntryInfo(id, repo.Session);
                            m_name = ei.Name;
                        }
                    }
                    else
                    {
                        //multiple export targets, use generic name
                        m_name = StringTable.GetString("SELECTED_ENTRIES");
                    }
                }

                //sanitize the Briefcase name
                char[] invalidChars = Path.GetInvalidFileNameChars();
                // Each invalid file-name character becomes an underscore; for example "Q1/Q2"
                // becomes "Q1_Q2" because '/' is invalid in file names.
                for (int i = 0; i < invalidChars.Length; i++)
                {
                    m_name = m_name.Replace(invalidChars[i], '_');
                }

                m_briefcaseExporter.BriefcaseName = m_name;

                //if there is a password in the export options, add it to the briefcase
                if ((briefcaseExportOpt != null) && briefcaseExportOpt.ApplyPassword)
                {
                    // The password is applied only when the option exists and has ApplyPassword
                    // set.
                    m_briefcaseExporter.AddPassword(briefcaseExportOpt.PasswordString);
                }

                //if there is an audit reason
                if (this.ExportReasonID != -1)
                {
                    // -1 means no audit reason was chosen, so the exporter's audit reason is left
                    // unset.
                    m_briefcaseExporter.AuditReasonId = this.ExportReasonID;
                }

                //set recurse
                if (briefcaseExportOpt != null)
                {
                    // This must happen before the entries are added, because the AddEntry and
                    // AddSearch calls below read m_recurse.
                    m_recurse = briefcaseExportOpt.RecurseFolders;
                }

                // configure the briefcase settings
                configureBriefcaseExporter(repo, m_briefcaseExporter, EntryIDArray, rmLocTransferIndex, briefcaseExportOpt);

                // Configuration can take time, so cancellation is checked again before any IDs are
                // expanded.
                if (IsCanceled())
                {
                    state = ExportState.FAILED;
                    Status.State = ExportState.FAILED;
                    SaveState();
                    return;
                }
                else
                {
                    workerTask.PingTask();
                }

                // Holds the concrete entry IDs after the virtual-folder IDs have been expanded; an
                // ID can appear more than once if it is both selected and inside a virtual folder.
                List<int> idList = new List<int>();

                // Needed here only for RecentDocumentLimit in the recent-entries expansion.
                WAUserSettings userSettings = repo.SettingsCache.GetUserSettings(repo, true);

                foreach (string IDString in EntryIDArray)
                {
                    int curID = int.Parse(IDString);
                    // Negative IDs never reach idList directly; each one is either expanded into
                    // real IDs or skipped.
                    if (curID < 0)
                    {
                        if (curID == -4) //recent entries folder
                        {
                            // Flushing first makes recently opened documents that are still
                            // buffered part of the listing.
                            repo.RecentEntryBuffer.FlushRecentDocuments(repo);
                            EntryListingSettings listSettings = new EntryListingSettings();
                            listSettings.AddColumn(SystemColumn.Id);
                            listSettings.AddColumn(SystemColumn.Name);
                            listSettings.AddColumn(SystemColumn.EntryType);
                            using (UserAreaEntryListing autoUAEL = repo.RecentDocuments.GetEntryListing(listSettings))
                            {
                                // Listing rows are 1-based, hence i + 1; for example 40 recent
                                // rows with a limit of 25 adds only rows 1 to 25.
                                for (int i = 0; i < Math.Min(autoUAEL.RowCount, userSettings.RecentDocumentLimit); i++)
                                {
                                    EntryListingRow row = autoUAEL.GetRowData(i + 1);
                                    idList.Add((int)row[SystemColumn.Id]);
                                }
                            }
                            continue;
                        }
                        else if (curID == -5) //documents in use folder
                        {
                            // Every document the helper reports as in use is added by its ID.
                            foreach (Obnevio.WebAccess.Common.Listings.LockedDocClass ld in 
                                Obnevio.WebAccess.Common.Listings.GetDocsInUseHelper(repo, true, false).docList)
                            {
                                idList.Add(ld.id);
                            }
                            continue;
                        }
                        else if(curID == -6) //starred items folder
                        {
                            EntryListingSettings listSettings = new EntryListingSettings();
                            listSettings.AddColumn(SystemColumn.Id);
                            listSettings.AddColumn(SystemColumn.Name);
                            listSettings.AddColumn(SystemColumn.EntryType);
                            using (UserAreaEntryListing autoUAEL = repo.StarredEntries.GetEntryListing(listSettings))
                            {
                                for (int i = 0; i < autoUAEL.RowCount; i++)
                                {
                                    EntryListingRow row = autoUAEL.GetRowData(i + 1);
                                    idList.Add((int)row[SystemColumn.Id]);
                                }
                            }
                            continue;
                        }
                        else if (curID == -7) //records view
                        {
                            // The records view has no stored folder, so its search is rebuilt from
                            // the subview and the session locale and run to completion before
                            // reading the results.
                            var searchCommand = Listings.GetRecordsViewSearchCommand(subview, repo.SessionAdapter.GetSessionLocale());
                            using(var search = new Search(repo.Session, searchCommand))
                            {
                                search.BeginRun(true);
                                var listingSettings = new SearchListingSettings();
                                listingSettings.AddColumn(SystemColumn.Id);
                                listingSettings.AddColumn(SystemColumn.Name);
                                listingSettings.AddColumn(SystemColumn.EntryType);
                                using (SearchResultListing autoRes = search.GetResultListing(listingSettings))
                                {
                                    for (int i = 0; i < autoRes.RowCount; i++)
                                    {
                                        var row = autoRes.GetRowData(i + 1);
                                        idList.Add((int)row[SystemColumn.Id]);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Negative IDs with no known meaning are ignored.
                            continue;
                        }
                    }
                    else
                    {
                        idList.Add(curID);
                    }
                }

                // An empty list is allowed only when a search supplies the entries itself.
                if (idList.Count == 0 && searchObj == null)
                {
                    throw new Exception(StringTable.GetString("NO_ENTRIES_SELECTED"));
                }

                foreach (int EntryID in idList)
                {
                    // Shortcuts are resolved to their targets before the type check; entries that
                    // are neither documents nor folders or shortcuts are skipped.
                    EntryInfo ent = GetReferencedEntry(Entry.GetEntryInfo(EntryID, repo.Session));
                    if (ent.EntryType == EntryType.Document)
                    {
                        m_briefcaseExporter.AddEntry(ent);
                    }
                    else if (ent.EntryType == EntryType.Folder || ent.EntryType == EntryType.Shortcut)
                    {
                        // Folders and resolved shortcuts are added as folders, recursing or not
                        // according to m_recurse.
                        m_briefcaseExporter.AddEntry((FolderInfo)ent, m_recurse ? BriefcaseSourceOptions.Recurse : BriefcaseSourceOptions.DoNotRecurse);
                    }
                }

                if (searchObj != null)
                {
                    // The search results are added after the individual entries and use the same
                    // recursion setting.
                    m_briefcaseExporter.AddSearch(searchObj, m_recurse ? BriefcaseSourceOptions.Recurse : BriefcaseSourceOptions.DoNotRecurse);
                }

                // create temp location to hold exported briefcase
                string tempPath = TempFileManager.GetLocalTempFilePath();
                // Registering the path lets the temp file manager track the file; PingPath below
                // keeps it from expiring during a long export.
                TempFileManager.AddPath(tempPath);

                //calling begin export
                IAsyncResult exportResult = m_briefcaseExporter.BeginExport(tempPath, null, null);
                // The long operation may not exist yet right after BeginExport, so the loop
                // retries fetching it until it appears.
                LongOperation op = m_briefcaseExporter.GetLongOperation();

                try
                {
                    // Polls every three seconds until the asynchronous export completes or the job
                    // is cancelled.
                    while (!exportResult.IsCompleted)
                    {
                        if (op == null)
                        {
                            op = m_briefcaseExporter.GetLongOperation();
                        }
                        else
                        {
                            op.Refresh();

                            // Progress is capped at 100; a reported 130 is stored as 100.
                            int completion = (op.PercentComplete > 100) ? 100 : op.PercentComplete;
                            Status.Completion = completion;
                            SaveState();
                        }

                        if (IsCanceled())
                        {
                            state = ExportState.FAILED;
                            Status.State = ExportState.FAILED;
                            SaveState();

                            // The backend operation is cancelled only if it was obtained; the temp
                            // file is then deleted from a timer callback.
                            if (op != null)
                                op.Cancel();

                            //clean partial file and menu itself if the exporter has stopped
                            //Timer allows the function to return immediately while the operation cleanup occurs in the background
                            Timer cleanup = null;
                            // The due time of five seconds with a period of -1 ms makes the timer
                            // fire once; cleanup is declared first so that the callback can
                            // dispose its own timer.
                            cleanup = new Timer((unused) =>
                            {
                                try
                                {
                                    File.Delete(tempPath);
                                }
                                catch { } //Whether or not the file actually gets removed doesn't matter, just try

                                cleanup.Dispose();
                            }, null, TimeSpan.FromSeconds(5), TimeSpan.FromMilliseconds(-1));
                            // Returning here still runs the inner finally (log capture, close,
                            // temp path removal) and the outer finally, which records FAILED.
                            return;
                        }
                        else
                        {
                            //ping current task
                            workerTask.PingTask();

                            // update temp path so it doesn't get deleted while the export is in progress
                            TempFileManager.PingPath(tempPath, -1);

                            System.Threading.Thread.Sleep(3000);
                        }
                    }

                    // Completion is forced to 100 because the last poll may have seen a lower
                    // value before the export finished.
                    Status.Completion = 100;

                    //complete the export
                    // IMPORTANT: We must call EndExport on an IAsyncResult to ensure that backend
                    //  resources are cleaned up properly.
                    m_briefcaseExporter.EndExport(exportResult);

                    // The finished file is handed to the data store before the inner finally
                    // removes the temp path.
                    DataStore.SetFileContents(this, tempPath);
                    SaveState();

                }
                catch (Exception ex)
                {
                    // An error while waiting, ending or storing marks the job failed without
                    // rethrowing, so the success block after the finally is skipped.
                    Logger.LogInformationalException(ex);
                    state = ExportState.FAILED;
                    Status.FailMsg = string.Format("{0}", ex.Message);
                    SaveState();
                }
                finally
                {
                    //need to update the short-lived lo
                    if (op == null)
                    {
                        // A fast export can finish before any poll obtains the operation, so it is
                        // fetched here to read warnings.
                        op = m_briefcaseExporter.GetLongOperation();
                    }

                    if(op != null)
                    {
                        op.Refresh();
                        // A warning log is reported only when there are warnings and the operation
                        // has a log.
                        Status.hasWarningLog = (op.WarningCount > 0 && op.HasLog);
                        SaveState();

                        //get log
                        if (Status.hasWarningLog)
                        {
                            // The log is copied under a fresh token to a local path, uploaded, and
                            // its token saved in Status so the log can be fetched later.
                            var logToken = Token.NewToken();
                            var logpath = LogDataStore.GetLogPathByToken(logToken);

                            using (var s1 = op.GetLogFile())
                            using (var s2 = File.OpenWrite(logpath))
                            {
                                s1.CopyTo(s2);
                            }

                            LogDataStore.GetLogDataStore().UploadLog(logToken, logpath);
                            Status.LogToken = logToken;
                        }
                    }

                    // The exporter is closed on every path through the inner try, including
                    // cancellation and failure.
                    m_briefcaseExporter.Close();

                    // clean up temp file
                    TempFileManager.RemovePath(tempPath);
                }

                // Only a run that never set FAILED is marked EXPORTED and given the briefcase file
                // extension and MIME type.
                if (state != ExportState.FAILED)
                {
                    state = ExportState.EXPORTED;
                    Extension = ".lfb";
                    MimeType = "application/briefcase";
                    SaveState();
                }
            }
            catch (System.Threading.ThreadAbortException e)
            {
                // A thread abort is recorded as a failure with its message but, unlike other
                // exceptions, is not logged.
                state = ExportState.FAILED;
                Status.FailMsg = string.Format("{0}", e.Message);
                SaveState();
            }
            catch (Exception e)
            {
                Logger.LogInformationalException(e);
                state = ExportState.FAILED;
                Status.FailMsg = string.Format("{0}", e.Message);
                SaveState();
            }
            finally
            {
                //Delete the export option
                BriefcaseExportOption.Delete(repo, token);
                // The final state is written after the export option is deleted, on every path,
                // including each early return.
                Status.State = state;
                SaveState();
            }
        }

        //configure the briefcase export including things like version history, annotations, etc
        void configureBriefcaseExporter(WARepository repo, BriefcaseExporter briefcaseExporter, string[] EntryIDArray, int rmLocTransferIndex, BriefcaseExportOption overrideOpts)
        {
            // Export contents come from the user's briefcase settings, while signing and folder
            // structure prefer the export option when one exists.
            WAUserSettings usrSettings = repo.SettingsCache.GetUserSettings(repo, true);
            // (the older API's BasicSettings were read here and not used; on the job's thread there is no request whose session they could be read in)

            briefcaseExporter.ExcludeAnnotations = !usrSettings.ExportBriefcaseAnnotations;
            briefcaseExporter.ExcludeShortcuts = !usrSettings.ExportBriefcaseShortcuts;
            briefcaseExporter.ExcludeElectronicDocuments = !usrSettings.ExportBriefcaseEdocs;
            briefcaseExporter.ExcludeImages = !usrSettings.ExportBriefcaseImages;
            briefcaseExporter.ExcludeText = !usrSettings.ExportBriefcaseText;
            briefcaseExporter.ExcludeRecordsManagementData = !usrSettings.ExportBriefcaseRMData;
            briefcaseExporter.IncludeWorkingCopy = usrSettings.ExportBriefcaseWorkingCopy;
            // For example, an option with SignAfterExport true on a repository without digital
            // signatures still gives PrepareForClientSignature false.
            bool shouldSignBriefcaseOnExport = overrideOpts == null ? usrSettings.SignBriefcaseOnExport : overrideOpts.SignAfterExport;
            if (shouldSignBriefcaseOnExport && repo.HasDigitalSignatures)
            {
                briefcaseExporter.PrepareForClientSignature = true;
            }
            else
            {
                briefcaseExporter.PrepareForClientSignature = false;
            }

            // Document signatures are included only when the repository supports them and the user
            // setting asks for them.
            if (repo.HasDigitalSignatures)
            {
                briefcaseExporter.IncludeDocumentSignatures = usrSettings.ExportBriefcaseSignatures;
            }
            else
            {
                briefcaseExporter.IncludeDocumentSignatures = false;
            }
            briefcaseExporter.IncludeVersionHistory = usrSettings.ExportBriefcaseVersionHist;
            // Records transfer settings apply only to a forced RM export of exactly one selected
            // ID that parses as a positive number and resolves to a record folder.
            if (ForceRMData && EntryIDArray.Length == 1)
            {
                int folderID;
                if (int.TryParse(EntryIDArray[0], out folderID) && folderID > 0)
                {
                    EntryInfo entry = GetReferencedEntry(Entry.GetEntryInfo(folderID, repo.Session));
                    if (entry != null && entry.EntryType == EntryType.Folder)
                    {
                        FolderInfo innerFolder = (FolderInfo) entry;
                        if (innerFolder.IsRecordFolder)
                        {
                            // -1 keeps the folder's default transfer: the active disposition
                            // schedule's transfer whose location matches the folder's location; if
                            // none matches, no transfer ID is set.
                            if (rmLocTransferIndex == -1)
                            {
                                //do not do any transfer
                                briefcaseExporter.RecordsForAccession = false;
                                //use default behavior
                                var rfProps = innerFolder.GetRFProperties();
                                //NOTE: There is a bug in the 9.1 repository libraries that cause GetTransfer() to fail to initialize the transfer location.
                                //Path to loc enumerates the locations. We use the location id to get the transfer location's id, which we will use
                                //for briefcase exports.
                                int locationId = rfProps.LocationId;
                                var transferLoc = rfProps.GetActiveDispositionSchedule().Transfers.Where((t) => t.LocationId == locationId).FirstOrDefault();
                                if (transferLoc != null)
                                {
                                    briefcaseExporter.RecordTransferId = transferLoc.Id;
                                }
                            }
                            else if (rmLocTransferIndex == -2)
                            {
                                // -2 marks all records for accession instead of choosing one
                                // transfer.
                                briefcaseExporter.RecordsForAccession = true;
                            }
                            else
                            {
                                // Any other value is passed to GetTransfer as an index into the
                                // active schedule's transfers, and that transfer's ID is used.
                                briefcaseExporter.RecordsForAccession = false;

                                briefcaseExporter.RecordTransferId = innerFolder.GetRFProperties().GetActiveDispositionSchedule().GetTransfer(rmLocTransferIndex).Id;
                            }
                        }
                    }
                }
            }

            briefcaseExporter.RedactDocuments = usrSettings.ExportBriefcaseRedactImages;

            // Folder structure follows the export option when present, otherwise the user setting.
            briefcaseExporter.PreserveFolderStructure = overrideOpts == null ? usrSettings.ExportBriefcasePreserveFolderStructure : overrideOpts.PreserveStructure;
        }

        /// <summary>
        /// Use official cancel mechanism and close the exporter if successful
        /// </summary>
        public override void CancelExport()
        {
            // With no exporter yet, only the base cancel runs.
            if (m_briefcaseExporter != null)
            {
                // The name is read and cleaned before Close, while the exporter still holds it.
                string briefcaseName = m_briefcaseExporter.BriefcaseName;
                briefcaseName = StringUtil.RemoveIllegalFileNameChar(briefcaseName);

                try
                {
                    // A failed close is logged so that the file cleanup and the base cancel still
                    // run.
                    m_briefcaseExporter.Close();
                }
                catch (Exception e)
                {
                    Logger.LogInformationalException(e);
                }

                // The resource key joins the name with this entry's token, so cancels of jobs with
                // the same briefcase name get different keys.
                if (!string.IsNullOrEmpty(briefcaseName) && File.Exists(briefcaseName))
                {
                    // Briefcase File is still in use by the LfMon.exeor has not yet deleted it
                    // Give it 5 minutes before forcing it.
                    m_garbage.RegisterResource(briefcaseName + "_" + this.Token.ToString(), DateTime.Now, (key) =>
                    {
                        // The callback's return value tells the garbage collector whether to stop:
                        // true ends it, false asks for another attempt later.
                        try
                        {
                            File.Delete(briefcaseName);
                            return true; // Done and no more retrying
                        }
                        catch (Exception e)
                        {
                            Logger.LogInformationalException(e);
                            if (File.Exists(briefcaseName))
                            {
                                // If the file is still there, it is probably held by another
                                // process, so another attempt is requested.
                                return false; // Retry: Just in case an other process is still using it.
                            }

                            // If deletion failed but the file is already gone, further retries
                            // would do nothing.
                            return true; // Not StandardException => retrying is useless.
                        }
                    });
                }

            }

            // The base cancel runs whether or not an exporter exists.
            base.CancelExport();
        }
    }
}
