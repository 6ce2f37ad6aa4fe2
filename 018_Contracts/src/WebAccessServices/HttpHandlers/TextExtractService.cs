/*
 * Exposes session-bound web methods for text extraction and OCR on repository entries. Each method
 * resolves a repository by name from the session and delegates the real work to a manager object.
 * Any exception is rethrown through the shared error standardizer. The three OCR starters follow
 * the same order: start the job, count the image pages it should cover using entries with
 * shortcuts resolved, then persist a job-status record with that count. Persisting the status is
 * best effort, so a job that started still counts as started even if its record could not be
 * saved.
 */
using System;
using System.Collections.Generic;
using Contracts.WebAccess;
using Obnevio.DistributedProcessing.Common;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.DccIntegration;
using Obnevio.WebAccess.Common.Util;
using Util = Obnevio.WebAccess.Common.Util;
using DccUtilities = Obnevio.WebAccess.Common.DccIntegration.DpsUtilities;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Resources;

namespace WebAccessServices.HttpHandlers
{
    /// <summary>
    /// Summary description for TextExtractService
    /// </summary>
    public class TextExtractService : BaseWAIHttpHandler, System.Web.SessionState.IRequiresSessionState, ITextExtractService
    {
        #region ITextExtractService Members
        /// <summary>
        /// Checks the completion status using a token
        /// </summary>
        /// <param name="token">The token</param>
        /// <returns>ExtractProgress instance</returns>
        [WAWebMethod]
        public ExtractProgress CheckCompletionStatus(string repoName, string token)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                // The token identifies an extraction started earlier by GenerateText, and the
                // manager reports that job's current state for this repository.
                WARepository repo = ConnectionManager.GetRepositoryHelper(this.context.Session, repoName);

                ExtractProgress progress = TextExtractManager.Instance.GetCompletionStatus(token, repo);

                if (progress.importState == ExtractState.COMPLETE)
                {
                    // Open pages in the repository's page cache are closed only once extraction
                    // reports COMPLETE; polls that return any other state leave the cache
                    // untouched.
                    repo.PageCache.ClosePages();
                }

                return progress;
            }
            catch (Exception ex)
            {
                throw Util.ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Generates text for an entry
        /// </summary>
        /// <returns>a TextExtractProgress with Token that user can use to check the status of this text generation process</returns>
        [WAWebMethod]
        public Dictionary<string, object> GenerateText(string repoName, int documentId)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                // Returns the manager's dictionary as is. Its contents, including the token that
                // callers later pass to CheckCompletionStatus or CancelTextExtract, are produced
                // entirely by TextExtractManager.
                return TextExtractManager.Instance.StartTextExtract(repoName, documentId);
            }
            catch (Exception ex)
            {
                throw Util.ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Cancel a text extraction process.
        ///
        /// Text extraction process is given a token which has all information like what entry ID is being processed.
        /// </summary>
        [WAWebMethod]
        public void CancelTextExtract(string repoName, string token)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                var repo = ConnectionManager.GetConnectionManager(System.Web.HttpContext.Current.Session).GetRepositoryByName(repoName);

                // Token.Parse turns the caller's string back into a token, so a malformed token
                // fails here and reaches the client as a standardized error.
                TextExtractManager.Instance.CancelTextExtract(Token.Parse(token), repo);
            }
            catch (Exception ex)
            {
                throw Util.ErrorHandler.Standardize(ex);
            }
        }

        [WAWebMethod]
        public string Restart(string repoName, string importId, string password)
        {
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(this.context.Session, repoName);
                // The import identifier is parsed as a token, and the password goes unchanged to
                // the PDF importer; the restarted job's identifier is returned as a string.
                return PdfImporterManager.Restart(Token.Parse(importId), repo, password).ToString();
            }
            catch (Exception ex)
            {
                throw Util.ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Starts the OCR Job for the entryIds
        /// </summary>
        /// <param name="entryIds"></param>
        /// <param name="repoName"></param>
        [WAWebMethod]
        public void StartOcrJob(string entryIds, string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod();

            try
            {
                var repo = WebAccessSession.GetSessionObject(this.context.Session).ConnectionManager.GetRepositoryByName(repoName);
                WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo);

                // When OCR is hidden, the method returns without error and without starting
                // anything, so callers cannot tell this case apart from a successful start.
                if (!HiddenFeatures.GetHiddenFeatures().HideOCR)
                {
                    // Return a failure is required information is not available.
                    if (string.IsNullOrEmpty(entryIds))
                    {
                        // A null or empty entry list fails before any job is created; the catch
                        // below converts this into a standardized error.
                        throw new ArgumentException("No entries specified");
                    }

                    // Start the OCR Job
                    JobId jobInfo = repo.OcrManager.OcrAllPages(repo, settings, entryIds);

                    // Persisting the OCR job status
                    int totalPages = GetImagePageCount(repo, DccUtilities.ExpandRange(entryIds));
                    // Status is stored only after the job has started. The page total covers every
                    // page reported by LocationsPageCount across the expanded entry list.
                    StoreJobStatus(jobInfo, entryIds, repoName, totalPages);
                }
            }
            catch (Exception e)
            {
                throw Util.ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Starts the OCR Job for the entryIds
        /// </summary>
        /// <param name="entryIds"></param>
        /// <param name="repoName"></param>
        [WAWebMethod]
        public void StartOcrJobForPagesWithoutText(string entryIds, string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod();

            try
            {
                var repo = WebAccessSession.GetSessionObject(this.context.Session).ConnectionManager.GetRepositoryByName(repoName);
                WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo);

                // Same gating and validation as StartOcrJob; only the OCR call and the way pages
                // are counted differ.
                if (!HiddenFeatures.GetHiddenFeatures().HideOCR)
                {
                    // Return a failure is required information is not available.
                    if (string.IsNullOrEmpty(entryIds))
                    {
                        throw new ArgumentException("No entries specified");
                    }

                    // Start the OCR Job
                    JobId jobInfo = repo.OcrManager.OcrPagesWithoutIndexedText(repo, settings, entryIds);

                    // Persisting the OCR job status
                    int totalPages = GetImagePageWithNoTextCount(repo, DccUtilities.ExpandRange(entryIds));
                    // Here the stored total counts only pages that have no text, which matches the
                    // job that OCRs only pages without indexed text.
                    StoreJobStatus(jobInfo, entryIds, repoName, totalPages);
                }
            }
            catch (Exception e)
            {
                throw Util.ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Starts the OCR job for the specified entry and pages
        /// </summary>
        /// <param name="entryIds"></param>
        /// <param name="pageRanges"></param>
        /// <param name="repoName"></param>
        [WAWebMethod]
        public void StartOcrForSpecifiedPages(string entryIds, string pageRanges, string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod();

            try
            {
                var repo = WebAccessSession.GetSessionObject(this.context.Session).ConnectionManager.GetRepositoryByName(repoName);
                WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo);

                if (!HiddenFeatures.GetHiddenFeatures().HideOCR)
                {
                    // Return a failure is required information is not available.
                    if (string.IsNullOrEmpty(entryIds))
                    {
                        throw new ArgumentException("No entries specified");
                    }


                    // Unlike the other starters, this one also passes a page-range string, and the
                    // same ranges feed the page count below. A null or empty pageRanges string is
                    // not checked here.
                    JobId jobInfo = repo.OcrManager.OcrPagesWithSpecifiedRange(repo, settings, entryIds, pageRanges);

                    // Both strings are expanded into integer lists. If the page list is empty, the
                    // count helper returns 0 and a job status with zero pages is still stored.
                    int totalPages = GetImagePageCountWithRange(repo, DccUtilities.ExpandRange(entryIds),DccUtilities.ExpandRange(pageRanges));
                    StoreJobStatus(jobInfo, entryIds, repoName, totalPages);
                }
            }
            catch (Exception e)
            {
                throw Util.ErrorHandler.Standardize(e);
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Checks which entry has images
        /// </summary>
        /// <param name="entryIds"></param>
        /// <param name="repoName"></param>
        /// <returns>A boolean array indicating if an entry has image</returns>
        [WAWebMethod]
        public bool[] CheckImageForEachEntry(int[] entryIds, string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod();

            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(this.context.Session, repoName);
                // The output array is index-aligned with entryIds, so output[i] tells whether
                // entryIds[i] has an image. An empty input gives an empty array.
                bool[] output = new bool[entryIds.Length];
                var folderListingSettings = new EntryListingSettings();
                // The listing requests only the HAS_IMAGE column, so each per-entry lookup fetches
                // just that value.
                folderListingSettings.AddColumn(SystemColumn.HAS_IMAGE);
                for (int i = 0; i < entryIds.Length; i++)
                {
                    SingleEntryListing listings = repo.SingleEntryListingCache.RetrieveGenericEntryListing(repo, entryIds[i], folderListingSettings);

                    // Reads HAS_IMAGE from row 1 of that entry's single-entry listing. The cast
                    // assumes the datum is a bool, and any other value throws and is standardized.
                    output[i] = (bool)listings.GetDatum(1, SystemColumn.HAS_IMAGE);
                }
                return output;
            }
            catch (Exception e)
            {
                throw Util.ErrorHandler.Standardize(e);
            }
        }

        #endregion

        #region Private helper methods
        /// <summary>
        /// Sums LocationsPageCount over entries that resolve to a DocumentInfo. Non-document
        /// entries add 0, and a null or empty list returns 0.
        /// </summary>
        private int GetImagePageCount(WARepository repo, List<int> entryIDs)
        {
            const int zero = 0;
            int totalPageCount = zero;
            if (entryIDs == null || entryIDs.Count == zero)
                return totalPageCount;

            foreach (int entryId in entryIDs)
            {
                // Shortcuts are followed first, so a shortcut to a document counts that document's
                // pages.
                DocumentInfo documentInfo = GetEffectiveEntry(repo, entryId) as DocumentInfo;

                if(documentInfo != null)
                {
                    DocumentStatistics stats = documentInfo.GetStatistics();
                    totalPageCount += stats.LocationsPageCount;
                }
            }

            return totalPageCount;
        }

        private int GetImagePageWithNoTextCount(WARepository repo, List<int> entryIDs)
        {
            const int zero = 0;
            int totalPageCount = zero;
            if (entryIDs == null || entryIDs.Count == zero)
                return totalPageCount;

            foreach (int entryId in entryIDs)
            {
                EntryInfo entry = GetEffectiveEntry(repo, entryId);
                if (entry.EntryType == EntryType.Document)
                {
                    DocumentInfo doc = entry as DocumentInfo;
                    if (doc != null)
                    {
                        DocumentStatistics stats = doc.GetStatistics();
                        // Pages lacking text equal all pages minus text pages; for example, a
                        // 10-page document with 4 text pages adds 6.
                        totalPageCount += stats.PageCount - stats.TextPageCount;
                    }
                }
            }

            return totalPageCount;
        }

        /// <summary>
        /// Counts each requested page number that falls within a document's page count and has
        /// image data greater than 0. Example: a 3-page document with pageRanges [2, 3, 5] skips 5
        /// and adds at most 2.
        /// </summary>
        private int GetImagePageCountWithRange(WARepository repo, List<int> entryIDs,List<int> pageRanges)
        {
            const int zero = 0;
            int totalPageCount = zero;
            // An empty or null list of entries or pages returns 0 without loading any entry.
            if (entryIDs == null || entryIDs.Count == zero || pageRanges == null || pageRanges.Count == zero)
                return totalPageCount;

            foreach (int entryId in entryIDs)
            {
                EntryInfo entry = GetEffectiveEntry(repo, entryId);
                if (entry.EntryType == EntryType.Document)
                {
                    DocumentInfo doc = entry as DocumentInfo;
                    if (doc != null)
                    {
                        int pageCounts = doc.PageCount;
                        foreach (int pageNumber in pageRanges)
                        {
                            // The page-count comparison runs first, so GetPageInfo is never called
                            // for page numbers above the document's last page.
                            if (pageCounts >= pageNumber && doc.GetPageInfo(pageNumber).ImageDataSize > 0)
                            {
                                totalPageCount++;
                            }
                        }
                    }
                }
            }

            return totalPageCount;
        }

        /// <summary>
        /// Resolves one level of shortcut: a shortcut is replaced by its target's info, and any
        /// other entry type is returned unchanged.
        /// </summary>
        private EntryInfo GetEffectiveEntry(WARepository repo, int entryID)
        {
            EntryInfo entry = Entry.GetEntryInfo(entryID, repo.Session);

            if (entry.EntryType == EntryType.Shortcut)
            {
                entry = Entry.GetShortcutTarget(entry.Id, repo.Session);
            }

            return entry;
        }

        /// <summary>
        /// Records a newly started OCR job with a UTC start time, the expanded entry IDs and the
        /// expected page total, then saves the record to the repository. Any failure is logged with
        /// the job ID and not rethrown, so the calling web method still succeeds.
        /// </summary>
        private void StoreJobStatus(JobId jobId, string entryIds, string repoName, int totalPages)
        {
            try
            {
                var repo = WASession.ConnectionManager.GetRepositoryByName(repoName);
                List<int> entryIDs = DccUtilities.ExpandRange(entryIds);
                DPSJobStatusInfo dpsJobStatusInfo = new DPSJobStatusInfo(jobId, DateTime.Now.ToUniversalTime(), entryIDs, totalPages);
                // A fresh saved-jobs object is created for each store, and Update(repo) is what
                // persists the added record.
                DPSOCRSavedJobs dpsOcrSavedJobs = CreateDpsOcrSavedJobs(repoName);
                dpsOcrSavedJobs.Add(dpsJobStatusInfo);

                dpsOcrSavedJobs.Update(repo);
            }
            catch
            {
                Logger.LogMessage(Logger.LogLevel.Important, StringTable.GetString("JOB_STATUS_NOT_UPDATED_INFO"), jobId.ToString());
            }
        }

        private DPSOCRSavedJobs CreateDpsOcrSavedJobs(string repoName)
        {
            var repo = WebAccessSession.GetSessionObject(this.context.Session).ConnectionManager.GetRepositoryByName(repoName);
            WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo);

            // The saved-jobs object is tied to the host name of the OCR manager's processing node
            // and to this repository.
            return new DPSOCRSavedJobs(repo.OcrManager.DpsNodeID.HostName, repo);
        }
        #endregion
    }
}
