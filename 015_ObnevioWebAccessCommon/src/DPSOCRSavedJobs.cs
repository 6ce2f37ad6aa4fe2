using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using Obnevio.DistributedProcessing.Common;
using Obnevio.WebAccess.Common.DccIntegration;
using Obnevio.WebAccess.Common.UserSettings;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The OCR jobs the user sent to one scheduler, kept in the user's settings
    /// ("[DPSOCR]Jobs-&lt;scheduler&gt;", a JSON list) so the job list survives the session.
    /// Add and FilterCheckingStatus change the list here; Update writes it back.
    /// </summary>
    public class DPSOCRSavedJobs
    {
        private readonly string m_attribute;
        private readonly List<DPSJobStatusInfo> m_jobs;

        public DPSOCRSavedJobs(string schedulerHost, WARepository repo)
            : this(schedulerHost, repo.SettingsCache.GetUserSettings(repo, true)[AttributeName(schedulerHost)])
        {
        }

        public DPSOCRSavedJobs(UserSettings.UserSettings settings, string schedulerHost)
            : this(schedulerHost, settings[AttributeName(schedulerHost)])
        {
        }

        private DPSOCRSavedJobs(string schedulerHost, string stored)
        {
            m_attribute = AttributeName(schedulerHost);
            m_jobs = string.IsNullOrEmpty(stored) ? new List<DPSJobStatusInfo>() : new JavaScriptSerializer().Deserialize<List<DPSJobStatusInfo>>(stored);
        }

        private static string AttributeName(string schedulerHost)
        {
            return "[DPSOCR]Jobs-" + schedulerHost;
        }

        public IEnumerable<DPSJobStatusInfo> Get()
        {
            return m_jobs;
        }

        public void Add(DPSJobStatusInfo job)
        {
            m_jobs.Add(job);
        }

        /// <summary>Drops the jobs that finished (or are unknown to the scheduler) longer ago than the limit.</summary>
        public void FilterCheckingStatus(OcrManager manager, TimeSpan limit)
        {
            DateTime oldest = DateTime.UtcNow - limit;
            m_jobs.RemoveAll(job =>
            {
                if (job.time >= oldest)
                {
                    return false;
                }
                JobData data = manager.GetJobStatus(job.id);
                return data == null || data.JobStatus == null || data.JobStatus.Done || data.JobStatus.HasFailed || data.JobStatus.IsCancelled;
            });
        }

        public void Update(WARepository repo)
        {
            WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);
            settings[m_attribute] = new JavaScriptSerializer().Serialize(m_jobs);
            settings.Update();
        }
    }
}
