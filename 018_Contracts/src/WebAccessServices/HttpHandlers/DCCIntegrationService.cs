/*
 * Reports the OCR jobs saved for the repository the session is logged into, and resolves a job's
 * document IDs to names. The saved job list comes from DPSOCRSavedJobs, keyed by the OCR manager's
 * DPS host name. The OcrManager supplies each job's live status, which is turned into an
 * OcrJobData record holding a status code, local submit time, page and document counts, duration
 * and error messages. The web methods send all exceptions through ErrorHandler.Standardize, and
 * the handler asks only for read-only session access.
 */
using System;
using System.Web;
using System.Linq;
using System.Collections.Generic;

using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.Security;
using Newtonsoft.Json;
using Obnevio.WebAccess.Resources;
using Obnevio.WebAccess.Common.DccIntegration;
using System.Web.SessionState;
using Contracts.WebAccess;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.DistributedProcessing.Common;
using Obnevio.DistributedProcessing.Common.Utilities;
using Obnevio.RepositoryAccess;

namespace WebAccessServices.HttpHandlers
{
    public class DCCIntegrationService : BaseWAIHttpHandler, IReadOnlySessionState, IRequiresSessionState, IDCCIntegrationService
    {
        [WAWebMethod]
        public OcrJobData[] GetOcrJobInfo()
        {
            CallTracer.GetCallTracer().TraceMethod(null, "GetOcrJobInfo");
            try
            {
                // Zero means no trimming, so the saved job log is neither filtered nor written
                // back from this call.
                int trimJobLogLimitMinutes = 0;
                return GetOcrJobData(WebAccessSession.GetSessionObject(context.Session), trimJobLogLimitMinutes).ToArray();
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        [WAWebMethod]
        public string[] GetDocumentNamesByJobID(int jobID)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "GetDocumentNamesByJobID");

            try
            {
                WARepository repo = WASession.ConnectionManager.GetLoggedInRepository();
                repo.SettingsCache.GetUserSettings(repo, true);
                DPSOCRSavedJobs savedJobs = new DPSOCRSavedJobs(repo.OcrManager.DpsNodeID.HostName, repo);
                // Only the first saved job whose JobNo matches is used; when none matches the
                // method returns null rather than an empty array.
                var matchingJob = savedJobs.Get().FirstOrDefault(x => x.id.JobNo == jobID);
                if (matchingJob != null) {
                    return GetDocumentNames(matchingJob.docs, repo).ToArray();
                }
                return null;
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Throws a ConnectionException with an empty message when no repository is logged in,
        /// before anything else is touched.
        /// </summary>
        public static List<OcrJobData> GetOcrJobData(WebAccessSession waSession, int trimJobLogLimitMinutes = 0) {
            if (string.IsNullOrEmpty(waSession.ConnectionManager.GetLoggedInRepositoryName())) {
                throw new ConnectionException("");
            }

            List<OcrJobData> result = new List<OcrJobData>();

            WARepository repo = waSession.ConnectionManager.GetLoggedInRepository();
            repo.SettingsCache.GetUserSettings(repo, true);

            OcrManager manager = repo.OcrManager;
            DPSOCRSavedJobs savedJobs = new DPSOCRSavedJobs(manager.DpsNodeID.HostName, repo);
            // A positive limit filters the saved jobs through the manager and then persists the
            // shortened list with Update, before the list is read below.
            if (trimJobLogLimitMinutes > 0) {
                savedJobs.FilterCheckingStatus(manager, TimeSpan.FromMinutes(trimJobLogLimitMinutes));
                savedJobs.Update(repo);
            }
            foreach (DPSJobStatusInfo statusInfo in savedJobs.Get()) {
                JobId jobId = statusInfo.id;
                // The client job key is stored as a serialized string and must be deserialized
                // onto the JobId before the manager is asked for its status.
                if (!String.IsNullOrEmpty(statusInfo.clientJobKey)) {
                    jobId.ClientJobKey = DataContractSerializerUtility.Deserialize<ClientJobKey>(statusInfo.clientJobKey);
                }

                JobData jobData = manager.GetJobStatus(jobId);
                // Jobs for which the manager returns no data are left out of the result, so it can
                // be shorter than the saved list.
                if (jobData != null) {
                    JobPerformanceInfo jobInfo = jobData.JobPerformanceInfo;
                    // A job with no end time is still running, so its duration is measured up to
                    // now: a start of 10:00 read at 10:05 gives five minutes.
                    DateTime endTime = jobInfo.EndTime.HasValue ? jobInfo.EndTime.Value : DateTime.Now;
                    result.Add(new OcrJobData {
                        status = (int)GetJobStatus(jobData.JobStatus),
                        datetime = String.Format("{0} {1}", statusInfo.time.ToLocalTime().ToString("MMM d yyyy"), statusInfo.time.ToLocalTime().ToString("T")),
                        jobNo = statusInfo.id.JobNo.ToString(),
                        jobId = statusInfo.id,
                        pages = statusInfo.pages.ToString(),
                        documents = statusInfo.docs.Count.ToString(),
                        duration = DateTimeUtil.PrettyPrintTimeSpan(endTime.Subtract(jobInfo.StartTime)),
                        jobErrors = GetJobErrors(jobData.JobStatus)
                    });
                }
            }

            return result;
        }

        /// <summary>
        /// The checks run in a fixed order, so a job that has failed and is also paused reports
        /// Failed, and a cancelled job that is not done reports Cancelled rather than Queued.
        /// </summary>
        private static DccJobStatus GetJobStatus(JobStatus status)
        {
            if (status.HasFailed) {
                return DccJobStatus.Failed;
            } else if (status.IsCancelled) {
                return DccJobStatus.Cancelled;
            } else if (status.IsPaused) {
                return DccJobStatus.Paused;
            } else if (status.IsImpeded) {
                return DccJobStatus.Impeded;
            } else if (!status.Done) {
                return DccJobStatus.Queued;
            } else if(status.Done && !status.HasFailed) {
                return DccJobStatus.Success;
            }
            return DccJobStatus.Unknown;
        }

        /// <summary>
        /// Only non-terminating task errors are collected; the list is empty when there are none.
        /// </summary>
        private static List<String> GetJobErrors(JobStatus status) {
            List<string> errors = new List<string>();
            foreach (TaskError error in status.NonTerminatingTaskErrors) {
                errors.Add(error.Message);
            }
            return errors;
        }

        /// <summary>
        /// Returns one name per ID in input order. A failed lookup, including an entry that is not
        /// a DocumentInfo, is logged and replaced by the localized placeholder, so positions stay
        /// aligned with the IDs. Any failure outside the per-entry handler, such as a null ID list,
        /// is logged and returns whatever was collected so far.
        /// </summary>
        public static List<string> GetDocumentNames(List<int> documentIDs, WARepository repo) {
            List<string> result = new List<string>();
            try {
                foreach (int entryID in documentIDs) {
                    try {
                        DocumentInfo document = (DocumentInfo)repo.OpenEntries.GetEntry(entryID, OpenOption.CurrentVersion, ShortcutOption.Dereferenced);
                        result.Add(document.Name);
                    } catch (Exception ex) {
                        Logger.LogImportantException(ex);
                        result.Add(StringTable.GetString("DOCUMENT_NAME_LOOKUP_FAILURE_DEFAULT"));
                    }
                }
            } catch (Exception ex) {
                Logger.LogImportantException(ex);
            }
            return result;
        }

    }
}
