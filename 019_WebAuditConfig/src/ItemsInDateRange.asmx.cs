/*
 * Script-callable web service that lists the log files loaded for one date range of a repository.
 * GetItemsInDateRange asks the import status service for the loaded files. It wraps each file with
 * the date range id and repository it was called with, and returns the rows as an array. Failures
 * during the lookup are logged and the caller gets whatever was collected before them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.Script.Services;
using System.Web.Services;
using System.Web.UI;
using AuditRemoting;
using AuditCommon;

namespace WebAuditConfig
{
    /// <summary>
    /// One result row: the requested range id and repository are repeated beside each file's info,
    /// so each row carries its own context.
    /// </summary>
    public class EachItemInDateRange
    {
        public string ParentID;
        public string Repository;
        public LogFileInfo lfi;
    }

    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class ItemsInDateRange : System.Web.Services.WebService
    {


        [WebMethod]
        public EachItemInDateRange[] GetItemsInDateRange(string dateRangeId, string Repository)
        {

            List<EachItemInDateRange> eachItem = new List<EachItemInDateRange>();
            // The status object is obtained outside the try block, so a failure here is not caught
            // by the handler below and reaches the caller.
            IImportStatus importStatus = Client.GetImportStatus();
            try
            {
                List<LogFileInfo> allLogFiles = importStatus.GetLoadedFiles(Repository, dateRangeId);
                foreach (LogFileInfo item in allLogFiles)
                {
                    EachItemInDateRange itemInDateRange = new EachItemInDateRange();
                    // now fill the values
                    itemInDateRange.ParentID = dateRangeId;
                    itemInDateRange.Repository = Repository;
                    // get the log file info
                    itemInDateRange.lfi = item;
                    eachItem.Add(itemInDateRange);
                }
            }
            catch (Exception _e)
            {
                // The error is logged and swallowed; the method still returns the list built so
                // far, which is empty if GetLoadedFiles itself failed.
                ErrorPage.Log(_e);
            }
            return eachItem.ToArray();
        }
    }
}
