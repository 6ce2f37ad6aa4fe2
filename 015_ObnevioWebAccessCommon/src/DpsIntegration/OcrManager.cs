/*
 * Submits OCR jobs for repository entries to the distributed processing scheduler named in the Web
 * Access configuration, and queries their status. Job arguments come from an OcrJobArgsFactory
 * built from the user's settings. Each public Ocr method sets whether pages that already have text
 * are skipped. RunOcrAsync then submits the job through a client that is created lazily and
 * recreated whenever the configured scheduler address changes.
 */
using Obnevio.DistributedProcessing.Modules.OcrLfEntryModuleInterface;
using LFSO91Lib;
using System;
using DpsUtil = Obnevio.DistributedProcessing.Common;

namespace Obnevio.WebAccess.Common.DccIntegration
{
    public partial class OcrManager
    {
        private DpsUtil.BasicNodeAddress cachedDpsNode;
        private OcrJobArgsFactory ocrJobArgsFactory;
        private DpsUtil.IDpsClient dpsClient;

        public OcrManager(LFConnection lfConnection, UserSettings.UserSettings userSettings)
        {
            cachedDpsNode = default(DpsUtil.BasicNodeAddress);
            ocrJobArgsFactory = new OcrJobArgsFactory(userSettings);
            this.lfConnection = lfConnection;
        }

        /// <summary>
        /// This method calls into the OcrJobArgFactory and creates an OcrEngineOption object with the users ocr settings
        /// </summary>
        /// <param name="userSettings"></param>
        public void UpdateOcrEngine(UserSettings.UserSettings userSettings)
        {
            ocrJobArgsFactory.UpdateOcrEngineOptions(userSettings);
        }

        /// <summary>
        /// Rereads the configuration on every access, so a scheduler change takes effect on the
        /// next call. The old client is closed, with any close error ignored, and a new one is
        /// created for the new address and cached with it.
        /// </summary>
        private DpsUtil.IDpsClient DpsClient
        {
            get
            {
                DpsUtil.BasicNodeAddress dpsNode = GetNodeAddress();
                if (cachedDpsNode.Equals(dpsNode))
                {
                    return dpsClient;
                }
                if (dpsClient!=null)
                {
                    try
                    {
                        dpsClient.Close();
                    }
                    catch
                    {
                    }
                }
                dpsClient = Obnevio.DistributedProcessing.Common.DpsClientFactory.CreateClient(dpsNode);
                cachedDpsNode = dpsNode;
                return dpsClient;
            }
        }

        /// <summary>
        /// Builds the address from the scheduler name and port in the configuration current at the
        /// time of the call.
        /// </summary>
        private static DpsUtil.BasicNodeAddress GetNodeAddress()
        {
            IConfiguration config = Configuration.GetConfiguration();
            DistributedProcessingSettings dpsSettings = config.DistributedProcessingSettings;
            DpsUtil.BasicNodeAddress dpsNode = new DpsUtil.BasicNodeAddress(dpsSettings.SchedulerName, dpsSettings.PortNumber);
            return dpsNode;
        }

        private DpsUtil.JobId RunOcrAsync(OcrJobArgs ocrJobArgs)
        {
            DpsUtil.JobId jobId = new DpsUtil.JobId();
            // At Debug level the engine options are serialized to JSON and logged together with
            // the job id returned by the submission; the job is submitted the same way at every
            // log level.
            if (Logger.EventLogLevel >= Logger.LogLevel.Debug)
            {
                System.Web.Script.Serialization.JavaScriptSerializer jsSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                string ocrOptions = string.Empty;
                if (ocrJobArgs != null && ocrJobArgs.OcrEngineOptions != null)
                {
                        ocrOptions = jsSerializer.Serialize(ocrJobArgs.OcrEngineOptions);
                }
                jobId = this.DpsClient.RunJobAsync(ocrJobArgs);
                Logger.LogMessage(
                     Logger.LogLevel.Debug,
                     String.Format(
                        "OCR options for JobID {0}\n\n{1}",
                        jobId, 
                        ocrOptions));
            }
            else
            {
                jobId = this.DpsClient.RunJobAsync(ocrJobArgs);
            }
            // A returned job id whose group id is invalid is treated as a failed submission and
            // raised as a plain Exception.
            if (jobId.JobGroupId.IsInvalid)
            {
                throw new Exception("OCR job submission failed.");
            }
            return jobId;
        }

        /// <summary>
        /// Processes every page of each entry, including pages that already have text.
        /// </summary>
        public DpsUtil.JobId OcrAllPages(string entryIds)
        {
            //run ocr with the current user settings
            OcrJobArgs ocrJobArgs = ocrJobArgsFactory.CreateOcrJobArgs(entryIds, lfConnection);
            ocrJobArgs.OcrEngineOptions.SkipPagesThatAlreadyHaveText = false;
            return RunOcrAsync(ocrJobArgs);
        }

        /// <summary>
        /// Same as OcrAllPages, except that pages which already have text are skipped.
        /// </summary>
        public DpsUtil.JobId OcrPagesWithoutIndexedText(string entryIds)
        {
            //run ocr with the current user settings
            OcrJobArgs ocrJobArgs = ocrJobArgsFactory.CreateOcrJobArgs(entryIds, lfConnection);
            ocrJobArgs.OcrEngineOptions.SkipPagesThatAlreadyHaveText = true;
            return RunOcrAsync(ocrJobArgs);
        }

        public DpsUtil.JobId OcrPagesWithSpecifiedRange(string entryIds, string pageRange)
        {
            // If the page range does not parse, the factory falls back to all pages of each entry.
            OcrJobArgs ocrJobArgs = ocrJobArgsFactory.CreateOcrJobArgs(entryIds, pageRange, lfConnection);
            ocrJobArgs.OcrEngineOptions.SkipPagesThatAlreadyHaveText = false;
            return RunOcrAsync(ocrJobArgs);
        }

        public DpsUtil.JobData GetJobStatus(DpsUtil.JobId jobId)
        {
            // Queries the current scheduler for the job's data through the client, which may be
            // recreated first if the configuration changed.
            return this.DpsClient.GetData(jobId);
        }

        public DpsUtil.NodeId DpsNodeID
        {
            get
            {
                // Each read asks the node over the network instead of using a stored value.
                return DpsClient.GetNodeInfo().NodeId;
            }
        }
    }
}
