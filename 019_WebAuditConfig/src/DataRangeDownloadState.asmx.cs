/*
 * Reports how far the import of a date range in a repository has got, as a script-callable web
 * service. GetDataRangeDownloadState loads every item in the range and folds each item's load
 * percentage into a single ImportStatus, while gap items only raise the HasGaps flag.
 */
using System.ComponentModel;
using System.Web;
using System.Web.Services;
using System.Web.Script.Services;
using AuditRemoting;

namespace WebAuditConfig
{
    /// <summary>
    /// ScriptService lets client script call this service, and GenerateScriptType makes the
    /// ImportStatus values available to that script.
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [GenerateScriptType(typeof(ImportStatus))]
    [ScriptService]
    [ToolboxItem(false)]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class DataRangeDownloadState : WebService
    {
        /// <summary>
        /// Result returned to the caller: the combined import state plus whether any gap item was
        /// found.
        /// </summary>
        public class Status
        {
            public ImportStatus State;
            public bool HasGaps;
        }

        /// <summary>
        /// State is Finished to start with and Running can never be left once reached. All items at
        /// 0% give Pending, all at 100% give Finished, and a mix of 0% and 100% gives Running: for
        /// example [100, 0] goes Finished, Failed, Running. Items at -1 are skipped, and an empty
        /// range returns Finished with no gaps.
        /// </summary>
        [WebMethod]
        public Status GetDataRangeDownloadState(string Repository, string dateRangeId)
        {
            ItemsInDateRange itemsInRange = new ItemsInDateRange();
            EachItemInDateRange[] items = itemsInRange.GetItemsInDateRange(dateRangeId, Repository);

            Status status = new Status();
            status.State = ImportStatus.Finished;
            status.HasGaps = false;

            foreach (EachItemInDateRange item in items)
            {
                // A partly loaded item puts the whole range into Running.
                if (item.lfi.PercentLoaded > 0 && item.lfi.PercentLoaded < 100)
                {
                    status.State = ImportStatus.Running;
                }
                else if (item.lfi.LogType == LogFileInfoType.Gap)
                    status.HasGaps = true;
                else if (item.lfi.PercentLoaded != -1)
                {
                    // An unloaded item moves Finished to Pending, or Failed (all done so far) to
                    // Running.
                    if (item.lfi.PercentLoaded == 0)
                    {
                        if (status.State == ImportStatus.Failed)
                            status.State = ImportStatus.Running;
                        else if (status.State == ImportStatus.Finished)
                            status.State = ImportStatus.Pending;
                    }
                    else //percentloaded == 100
                    {
                        // A fully loaded item moves Pending to Running, or Finished to the Failed
                        // marker.
                        if( status.State == ImportStatus.Pending )
                            status.State = ImportStatus.Running;
                        else if (status.State == ImportStatus.Finished)
                            status.State = ImportStatus.Failed;
                    }
                }
            }

            // Failed only marks that every loaded item so far was at 100%, so the range is complete.
            if (status.State == ImportStatus.Failed)
                status.State = ImportStatus.Finished;

            return status;
        }
    }
}
