/*
 * Builds a briefcase (.lfb) export for a web session and reports the outcome only through
 * m_status, never by throwing. StartExportFunc unpacks a positional ArrayList, handles the audit
 * reason and the export-rights check, then hands off to ExportAsBriefcase. That method creates a
 * random temp file and gets a briefcase exporter from the database. It adds the requested entries
 * or search, then applies password, audit reason and user export settings through
 * configureBriefcaseExporter. It then copies the exporter's output into the file in 64 KB reads
 * while updating the completion percentage. The exporter is kept in a field so CancelExport can
 * close it and hand the file path to the ExportGarbageCollector given to the constructor.
 */
using System;
using System.Web.SessionState;
using System.Collections;
using System.Collections.Generic;
using System.Data;

using LFSO91Lib;
using Obnevio.WebAccess.Resources;
using Obnevio.Util;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.Security;
using Obnevio.WebAccess.Common.UserSettings;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// One instance drives one briefcase export; the briefcaseExporter field and forceRMData are
    /// set during StartExportFunc and read later by configureBriefcaseExporter and CancelExport.
    /// </summary>
    public class ExportBriefcaseEntry : ExportEntry
    {
        /// <summary>
        /// Stays null until ExportAsBriefcase asks the database for an exporter, so a CancelExport
        /// before that point does nothing.
        /// </summary>
        private ILFBriefcaseExporter briefcaseExporter = null;
        /// <summary>
        /// True when the caller passed "RM" at index 10; it forces RM data into the briefcase and
        /// enables the record-folder transfer handling in configureBriefcaseExporter.
        /// </summary>
        private bool forceRMData;
        /// <summary>
        /// Receives the briefcase file path when an export is cancelled, together with a delete
        /// callback.
        /// </summary>
        private ExportGarbageCollector m_garbage;

        internal ExportBriefcaseEntry(ExportGarbageCollector garbage)
        {
            m_garbage = garbage;
        }

        public override void StartExportFunc(object data)
        {
            try
            {
                // The list is positional: 0 database, 1 export type, 2 entry IDs as strings, 3
                // export token, 4 HTTP session, 5 temp directory, 6 page ranges, 7 comment, 9
                // search, 10 "RM" flag, 11 optional transfer index; a wrong type at any index
                // throws InvalidCastException and the export is marked FAILED below.
                ArrayList info = (ArrayList)data;

                LFDatabase                      db              = (LFDatabase)  info[0];
                ExportType                      exportType      = (ExportType)  info[1];
                string[]                        EntryIDArray    = (string[])    info[2];
                int                             token           = (int)         info[3];
                HttpSessionState                session         = (HttpSessionState) info[4];
                string                          tempDirPath     = (string)      info[5];
                List<int>[]                     pageRanges      = (List<int>[]) info[6];
                string                          comment         = (string)      info[7];
                LFSearch                        searchObj       = (LFSearch)    info[9];

                // String.Equals is an ordinal, case-sensitive compare, so only exactly "RM" sets
                // the flag; a null at index 10 leaves it false.
                forceRMData = String.Equals((string)info[10], "RM");

                // -1 is the default when the list has fewer than 12 items;
                // configureBriefcaseExporter reads -1 as "use the folder's last transfer", -2 as
                // "for accession" and any other value as an index into the retention schedule's
                // transfers.
                int rmLocTransferIndex = -1;
                if (info.Count >= 12)
                {
                    rmLocTransferIndex = (int)info[11];
                }

                // The audit reason is settled before the rights check and the export;
                // ExportAsBriefcase later matches ExportReasonID against the reasons of this same
                // briefcase event.
                if (NeedsAuditReason(db, LFSO91Lib.Audit_Event.LFAUDIT_EVENT_BRIEFCASE_EXPORTED))
                {
                    WaitOnAuditReason(db);
                }

                // Rights are checked for the whole ID list at once, so one entry without export
                // rights fails the entire briefcase.
                if (!SecurityUtil.CalculateAllowExport(db, EntryIDArray))
                {
                    throw new Exception(StringTable.GetString("NO_EXPORT_RIGHTS_EXCEPTION"));
                }

                ExportAsBriefcase(db, EntryIDArray, token, searchObj, session, tempDirPath, rmLocTransferIndex);
            }
            catch (Exception ex)
            {
                // Exceptions raised in ExportAsBriefcase's own try block are caught there; this
                // catch mainly covers unpacking, the audit wait and the rights check, and prefixes
                // the message with the ERROR_PROMPT string.
                Exception exceptionToThrow = ErrorHandler.Standardize(ex);
                m_status.State = ExportState.FAILED;
                string failMsg = StringTable.GetString("ERROR_PROMPT") + exceptionToThrow.Message;
                m_status.FailMsg = failMsg;
            }
        }

        /// <summary>
        /// Takes the same arguments StartExportFunc unpacked; all outcomes, including failures, end
        /// up in m_status through the finally block.
        /// </summary>
        private void ExportAsBriefcase(LFDatabase db, string[] EntryIDArray, int token, LFSearch searchObj, HttpSessionState session, string tempDirPath, int rmLocTransIdx)
        {
            /*
             * This function exports the specified entries as Briefcase
             */
            System.IO.FileStream filestream = null;
            System.IO.BinaryWriter writer = null;
            // Kept local and copied into m_status.State only in the finally block, so callers see
            // EXPORTING for the whole run and then EXPORTED or FAILED in one step.
            ExportState state = ExportState.NOT_STARTED;

            WebAccessSession waSession;
            BriefcaseExportOption briefcaseOptions;
            try
            {
                m_status.State = ExportState.EXPORTING;
                // A random name in the temp directory; FileMode.CreateNew raises an IOException if
                // the file already exists, which the outer catch turns into FAILED.
                m_filePath = System.IO.Path.Combine(tempDirPath, System.IO.Path.GetRandomFileName());
                filestream = System.IO.File.Open(m_filePath, System.IO.FileMode.CreateNew);
                writer = new System.IO.BinaryWriter(filestream);

                // Stored in the field rather than a local so CancelExport can reach the running
                // exporter.
                briefcaseExporter = db.GetBriefcaseExporter();

                // CancelExport reads BriefcaseName back to find the file to delete.
                briefcaseExporter.BriefcaseName = m_filePath;
                #region briefcase item name
                waSession = null;
                briefcaseOptions = null;
                waSession = WebAccessSession.GetSessionObject(session);
                if (waSession != null)
                {
                    briefcaseOptions = waSession.GetBriefcaseExportOptionByExportToken(token);
                }

                // Name precedence: a search export is always called SEARCH_RESULTS, then a
                // non-empty name from the session's briefcase options, then the name of the only
                // entry, then SELECTED_ENTRIES.
                if (searchObj != null)
                {
                    m_name = StringTable.GetString("SEARCH_RESULTS");
                }
                else if (briefcaseOptions != null && !string.IsNullOrEmpty(briefcaseOptions.Name))
                {
                    m_name = briefcaseOptions.Name;
                }
                else if (EntryIDArray.Length == 1)
                {
                    // Int32.Parse throws FormatException on a non-numeric ID; that lands in the
                    // outer catch and fails the export.
                    ILFEntry onlyEntryBeingExported = db.GetEntryByID(Int32.Parse(EntryIDArray[0]));
                    m_name = onlyEntryBeingExported.Name;
                    onlyEntryBeingExported.Dispose();
                }
                else
                {
                    m_name = StringTable.GetString("SELECTED_ENTRIES");
                }
                // Every character that is not allowed in a file name becomes '_', for example
                // "Q1/Q2" becomes "Q1_Q2".
                char[] invalidChars = System.IO.Path.GetInvalidFileNameChars();
                for (int i = 0; i < invalidChars.Length; i++)
                {
                    m_name = m_name.Replace(invalidChars[i], '_');
                }
                #endregion

                #region add entries/search/skipID to briefcase

                // Entries are added in the order given; a shortcut is replaced by the entry it
                // refers to, and types other than document, folder and task folder are skipped
                // without error.
                foreach (string entryID in EntryIDArray)
                {
                    int id = Int32.Parse(entryID);
                    ILFEntry entryToAdd = db.GetEntryByID(id);
                    if (entryToAdd.EntryType == Entry_Type.LFSHORTCUT)
                    {
                        entryToAdd = ((entryToAdd as LFSO91Lib.LFShortcut) as LFSO91Lib.ILFShortcut).EntryReferenced;
                    }

                    if (entryToAdd.EntryType == Entry_Type.LFDocument)
                    {
                        briefcaseExporter.AddEntry(entryToAdd);
                    }
                    else if (entryToAdd.EntryType == Entry_Type.LFFolder || entryToAdd.EntryType == Entry_Type.LFTaskFolder)
                    {
                        briefcaseExporter.AddFolder((LFFolder)entryToAdd);
                    }
                    entryToAdd.Dispose();
                }
                // A search, when present, is added after the individual entries.
                if (searchObj != null)
                {
                    briefcaseExporter.AddSearch(searchObj);
                }
                #endregion

                #region set password if required
                // A password is only applied from the per-token session options; without options
                // the briefcase has none.
                if (briefcaseOptions != null && briefcaseOptions.ApplyPassword)
                {
                    briefcaseExporter.AddPassword(briefcaseOptions.PasswordString);
                }
                #endregion

                #region add audit reason
                // -1 means no reason was chosen. The reason list is looked up under the
                // briefcase event, the same event used when waiting above.
                if (ExportReasonID != -1)
                {
                    // If no reason in the collection has the chosen ID, neither AuditReason nor
                    // CommentText is set.
                    LFSO91Lib.ILFCollection reasons = GetExportAuditReasons(db, LFSO91Lib.Audit_Event.LFAUDIT_EVENT_BRIEFCASE_EXPORTED);
 
                    foreach (LFAuditReason reason in reasons)
                    {
                        if (reason.ID == ExportReasonID)
                        {
                            briefcaseExporter.AuditReason = reason;
                            briefcaseExporter.CommentText = ExportComment;
                            break;
                        }
                    }
                }
			    #endregion
                
                #region get preferences
                // Runs after entries, search, password and audit reason are set and before Open,
                // because the exporter must be fully configured before it starts producing data.
                configureBriefcaseExporter(db, briefcaseExporter, session, EntryIDArray, rmLocTransIdx, briefcaseOptions);
                #endregion

                #region set IncludeFolderTree
                // This runs after configureBriefcaseExporter, so for a non-search export it
                // overrides the user's folder-structure setting and the folder tree is left out.
                if (searchObj == null)
                {
                    briefcaseExporter.IncludeFolderTree = false;
                }

                #endregion

                // Open must precede ReadData; the inner finally closes and disposes the exporter
                // whether reading succeeds or fails.
                briefcaseExporter.Open();
                #region finishes exporting

                try
                {
                    #region export data and write to file
                    // Progress is polled only every few reads; the interval adapts between checks
                    // based on the ticks elapsed since the previous check.
                    int progressGetCounter = 0;
                    int progressInterval = 5;
                    long timeStampTicks = System.DateTime.Now.Ticks;
                    // 65536 bytes per read; a read that returns fewer bytes than this ends the
                    // loop, while an exactly full read always triggers another.
                    int requestSize = 1024 * 64; // 64 KB
                    int exportSize = 0;
                    byte[] exportBytes;
                    do
                    {
                        // read data and export to file
                        exportBytes = (byte[])briefcaseExporter.ReadData(requestSize);
                        exportSize = exportBytes.Length;
                        // Each chunk is written and flushed straight away, so the temp file grows
                        // as the exporter produces data.
                        writer.Write(exportBytes);
                        writer.Flush();

                        // check progress periodically
                        if (progressGetCounter++ == progressInterval)
                        {
                            // The post-increment compare means a check happens on every (interval
                            // + 1)th read, for example every 6th read with the initial interval of
                            // 5.
                            progressGetCounter = 0;
                            int percent = Math.Min(briefcaseExporter.GetProgress(), 100); //sometimes progress reports > 100, so we'll restrict that
                            m_status.Completion = percent;
                            long timeElapsed = System.DateTime.Now.Ticks - timeStampTicks;
                            if (timeElapsed > 3000)
                            {
                                // More than 3000 ticks since the last check: the interval drops by
                                // one with a floor of 1, for example 5 becomes 4 and 1 stays 1.
                                progressInterval = Math.Max(1, --progressInterval);
                            }
                            else if (timeElapsed < 2000)
                            {
                                // Fewer than 2000 ticks: the interval grows by a tenth plus one
                                // with a floor of 3, for example 5 becomes 5 + 0 + 1 = 6, 20
                                // becomes 23, and 1 becomes 3.
                                progressInterval = Math.Max(3, progressInterval + progressInterval / 10 + 1);
                            }
                            // The baseline is reset after each check, so elapsed time is measured
                            // between consecutive checks only.
                            timeStampTicks = System.DateTime.Now.Ticks;
                        }
                    }
                    while (requestSize == exportSize);
                    #endregion
                }
                catch (Exception ex)
                {
                    // Only the local state is changed here; the status becomes FAILED when the
                    // outer finally copies it.
                    state = ExportState.FAILED;
                    m_status.FailMsg = String.Format("{0}", ex.Message);
                }
                finally
                {
                    #region get warning status
                    // Warnings are recorded even when reading failed, before the exporter is
                    // closed and its log becomes unavailable.
                    m_status.warningCount = briefcaseExporter.WarningCount;
                    m_status.hasWarningLog = m_status.warningCount > 0 && briefcaseExporter.HasLog;
                    if (m_status.hasWarningLog)
                    {
                        LFSO91Lib.LFLogFileReadStream logStream = null;
                        try
                        {
                            logStream = briefcaseExporter.LogFileReadStream;
                            logStream.Open();
                            // The log path is built from the session ID and the export token
                            // inside tempDirPath.
                            string logFilePath = System.IO.Path.Combine(tempDirPath, StringUtil.GetLogPathByToken(session.SessionID, token.ToString()));
                            logStream.Export(logFilePath);
                        }
                        catch (Exception)
                        { }
                        finally
                        {
                            // The log stream is closed even if Open or Export threw; log errors
                            // are swallowed so they never change the export's state.
                            if (logStream != null)
                            { logStream.Close(); }
                        }
                    }
                    #endregion


                    // If Close or Dispose throws, the outer catch marks the export FAILED.
                    briefcaseExporter.Close();
                    briefcaseExporter.Dispose();
                }
                #endregion
               
                #region assign temppath for exporteditem
                // Extension and MIME type are set only when the read loop completed without an
                // exception.
                if (state != ExportState.FAILED)
                {
                    state = ExportState.EXPORTED;
                    m_extension = ".lfb";
                    m_mimeType = "application/briefcase";
                }
                #endregion
                #region catch exception
            }
            catch (System.Threading.ThreadAbortException ae)
            {
                // On .NET Framework the runtime re-raises ThreadAbortException after this block,
                // but the finally still runs and records FAILED.
                state = ExportState.FAILED;
                m_status.FailMsg = String.Format("{0}", ae.Message);
            }
            catch (Exception ex)
            {
                state = ExportState.FAILED;
                m_status.FailMsg = String.Format("{0}", ex.Message);
            }
            #endregion
            #region finally
            finally
            {
                //close the writer
                if (writer != null)
                {
                    // Closing the BinaryWriter also closes the FileStream it wraps.
                    writer.Close();
                }

                //clear this EA token so that save per user session does not get made again
                WebAccessSession waExportSessionObject = WebAccessSession.GetSessionObject(session);
                // The per-token briefcase options are removed and the current token reset on every
                // outcome, so a later export cannot reuse them.
                if (waExportSessionObject != null)
                {
                    waExportSessionObject.CurBriefcaseExportOptToken = 0;
                    waExportSessionObject.RemoveBriefcaseExportOptionByExportToken(token);
                }

                // This is the single place where the final state is published.
                m_status.State = state;
            }
            #endregion
        }//end function: ExportAsBriefcase

        /// <summary>
        /// Reads the user's briefcase export settings and copies them onto the exporter; a setting
        /// that is null or empty leaves the exporter's own default in place.
        /// </summary>
        private void configureBriefcaseExporter(LFSO91Lib.LFDatabase db, LFSO91Lib.ILFBriefcaseExporter briefcaseExporter, System.Web.SessionState.HttpSessionState session, string[] EntryIDArray, int rmLocTransferIndex, BriefcaseExportOption overrideOpts)
        {
            WebAccessSession settingsSession = WebAccessSession.GetSessionObject(session);
            // settingsSession comes from the HTTP session and is used for the user settings lookup
            // without a null check.
            UserSettings.UserSettings settings = settingsSession.ConnectionManager.GetUserSettings(db, settingsSession);
            BasicSettings basicSettings = new BasicSettings(settings);

            string optAnnotations = basicSettings.GetExportSetting(UserSettings.ValidSettingsKeys.ExportBriefcaseAnnotations.ToString());
            string optShortcuts = basicSettings.GetExportSetting(UserSettings.ValidSettingsKeys.ExportBriefcaseShortcuts.ToString());
            string optElectDocs = basicSettings.GetExportSetting(UserSettings.ValidSettingsKeys.ExportBriefcaseElectDocs.ToString());
            string optImages = basicSettings.GetExportSetting(UserSettings.ValidSettingsKeys.ExportBriefcaseImages.ToString());
            string optText = basicSettings.GetExportSetting(UserSettings.ValidSettingsKeys.ExportBriefcaseText.ToString());
            string optSubfolders = basicSettings.GetExportSetting(UserSettings.ValidSettingsKeys.ExportBriefcaseSubfolders.ToString());
            string optRedact = basicSettings.GetExportSetting(UserSettings.ValidSettingsKeys.ExportBriefcaseRedactImages.ToString());
            string optFolderStructure = basicSettings.GetExportSetting(UserSettings.ValidSettingsKeys.ExportBriefcaseFolderStructure.ToString());
            // When RM data is forced, the stored setting is ignored and "1" is used instead.
            string optRMData = forceRMData ? "1" : basicSettings.GetExportSetting(UserSettings.ValidSettingsKeys.ExportBriefcaseRMData.ToString());
            string optSignatures = basicSettings.GetExportSetting(UserSettings.ValidSettingsKeys.ExportBriefcaseSignatures.ToString());
					        
			string optVersionHist = basicSettings.GetExportSetting(UserSettings.ValidSettingsKeys.ExportBriefcaseVersionHist.ToString());

            // Settings are integer strings turned into booleans, nonzero meaning true: "1" gives
            // ExcludeAnnotations = false, "0" gives true; a non-numeric value throws
            // FormatException and fails the export.
            if (!string.IsNullOrEmpty(optAnnotations))
            {
                int val = System.Convert.ToInt32(optAnnotations);
                briefcaseExporter.ExcludeAnnotations = !System.Convert.ToBoolean(val);
            }

            if (!string.IsNullOrEmpty(optShortcuts))
            {
                int val = System.Convert.ToInt32(optShortcuts);
                briefcaseExporter.ExcludeShortcuts = !System.Convert.ToBoolean(val);
            }

            if (!string.IsNullOrEmpty(optElectDocs))
            {
                int val = System.Convert.ToInt32(optElectDocs);
                briefcaseExporter.ExcludeElectFiles = !System.Convert.ToBoolean(val);
            }

            if (!string.IsNullOrEmpty(optImages))
            {
                int val = System.Convert.ToInt32(optImages);
                briefcaseExporter.ExcludeImages = !System.Convert.ToBoolean(val);
            }

            if (!string.IsNullOrEmpty(optText))
            {
                int val = System.Convert.ToInt32(optText);
                briefcaseExporter.ExcludeText = !System.Convert.ToBoolean(val);
            }

            if (!string.IsNullOrEmpty(optRMData))
            {
                int val = System.Convert.ToInt32(optRMData);
                briefcaseExporter.IncludeRMData = System.Convert.ToBoolean(val);
            }

            bool sign;
            // Options stored for this export token decide signing; only without them does the
            // SignBriefcaseOnExport user setting count.
            if (overrideOpts == null)
            { sign = StringUtil.IsYesTrueOrOne(settings["[SETTINGS]SignBriefcaseOnExport"]); }
            else
            { sign = overrideOpts.SignAfterExport; }

            // Preparing for client signature requires both the server's "Digital Signature"
            // feature and the sign choice.
            if (db.Server.HasFeature("Digital Signature") && sign)
            {
                briefcaseExporter.PrepareForClientSignature = true;
            }
            else
            {
                briefcaseExporter.PrepareForClientSignature = false;
            }

            // With the feature, document signatures default to included and the user setting can
            // turn them off; without it they are always excluded.
            if (db.Server.HasFeature("Digital Signature"))
            {
                briefcaseExporter.IncludeDocumentSignatures = true;
                if (!string.IsNullOrEmpty(optSignatures))
                {
                    int val = System.Convert.ToInt32(optSignatures);
                    briefcaseExporter.IncludeDocumentSignatures = System.Convert.ToBoolean(val);
                }
            }
            else
            {
                briefcaseExporter.IncludeDocumentSignatures = false;
            }
						
            // version handling
            briefcaseExporter.IncludeVersionHistory = !StringUtil.IsNoFalseOrZero(optVersionHist);
            
            #region configure RM setting
            // Only a single-entry RM export is checked, and only a plain record folder (or a
            // shortcut to one) qualifies; task folders and documents keep the global setting.
            if (forceRMData && EntryIDArray.Length == 1) //this (if the user is exporting from within an RM folder) will possibly override the global setting
            {
                int id = -1;
                if (Int32.TryParse(EntryIDArray[0], out id))
                {
                    ILFEntry entryToCheck = db.GetEntryByID(id);
                    entryToCheck = entryToCheck.EntryType == Entry_Type.LFSHORTCUT ? (entryToCheck as LFSO91Lib.ILFShortcut).EntryReferenced : entryToCheck;
                    if (entryToCheck != null && entryToCheck.EntryType == Entry_Type.LFFolder)
                    {
                        ILFFolder folderToCheck = (ILFFolder)entryToCheck;
                        if (folderToCheck.IsRecordFolder)
                        {
                            #region do something. code is long so it's written in the if block
                            if (rmLocTransferIndex == -1)
                            {
                                briefcaseExporter.RMForAccession = false;
                                // With the default -1, the transfer ID comes from the folder's
                                // last transfer, and stays unset when the folder has none.
                                LFTransfer folderTransfer = folderToCheck.RecordFolderProperties.LastTransfer;
                                if (folderTransfer != null)
                                {
                                    briefcaseExporter.RMTransferID = folderTransfer.ID;
                                }
                            }
                            else if (rmLocTransferIndex == -2)
                            {
                                briefcaseExporter.RMForAccession = true;
                            }
                            else
                            {
                                // Any index other than -1 and -2 is passed to get_Transfer on the
                                // folder's retention schedule, and that transfer's ID is used.
                                briefcaseExporter.RMForAccession = false;
                                ///NOTE: THIS CODE IS ADVANCED/DANGEROUS. Set RMTransferID to null (Nothing) if: (1) you don't want to export ALZ but want LFB with RM properties, or (2) don't care about RM properties (no LFB export because no Transfer selected)
                                briefcaseExporter.RMTransferID = folderToCheck.RecordFolderProperties.RetentionSchedule.get_Transfer(rmLocTransferIndex).ID;
                            }
                            #endregion
                        }//end if(folderToCheck.IsRecordFolder)
                    }//end if(folderToCheck is a folder)
                }//end if(id is int)
            }//end configure RM setting
            #endregion

            #region configure SubFolders
            if (!string.IsNullOrEmpty(optSubfolders))
            {
                int val = System.Convert.ToInt32(optSubfolders);
                briefcaseExporter.RecurseSubfolders = System.Convert.ToBoolean(val);
            }
            #endregion

            #region configure RedactFiles
            if (!string.IsNullOrEmpty(optRedact))
            {
                int val = System.Convert.ToInt32(optRedact);
                briefcaseExporter.RedactFiles = System.Convert.ToBoolean(val);
            }
            #endregion

            #region configure FolderStructure
            // This value is overridden to false in ExportAsBriefcase for non-search exports, since
            // that assignment runs after this method.
            if (!string.IsNullOrEmpty(optFolderStructure))
            {
                int val = System.Convert.ToInt32(optFolderStructure);
                briefcaseExporter.IncludeFolderTree = System.Convert.ToBoolean(val);
            }
            #endregion
        }

        // This function cancels any running export
        public override void CancelExport()
        {
            // Nothing is done, not even base.CancelExport, when no exporter has been created yet.
            if (briefcaseExporter != null)
            {
                // Stop export
                string exportedBriefcasePath = briefcaseExporter.BriefcaseName;
                // The path is read before Close and Dispose; errors are swallowed because the
                // export thread's finally may already have closed and disposed this exporter.
                try
                {
                    briefcaseExporter.Close();
                    briefcaseExporter.Dispose();
                }
                catch (Exception)
                { }

                if (!string.IsNullOrEmpty(exportedBriefcasePath) && System.IO.File.Exists(exportedBriefcasePath))
                {
                    // The callback returns true once the file is deleted or no longer exists, and
                    // false while a failed delete leaves it in place.
                    m_garbage.RegisterResource("exported briefcase: " + exportedBriefcasePath, System.DateTime.Now,
                        key =>
                        {
                            try
                            {
                                System.IO.File.Delete(exportedBriefcasePath);
                                return true;
                            }
                            catch (Exception)
                            {
                                if (System.IO.File.Exists(exportedBriefcasePath))
                                { return false; }

                                return true;
                            }
                        });
                }
                base.CancelExport();
            }
        }
    }
}
