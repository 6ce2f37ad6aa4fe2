/*
 * Builds the data for the OCR job status dialog. When the distributed computing cluster is
 * disabled in configuration, it sends only an error flag and a message. Otherwise it asks the
 * integration service for the jobs within the configured status timeout, and sends them together
 * with a readable form of that timeout. Connection errors propagate so that the login dialog can
 * appear, while other lookup failures become an error message. The title and data go to the master
 * page in every case that does not throw.
 */
using Contracts.WebAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UtilControls;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using WebAccessServices.HttpHandlers;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.WebAccess.Dialogs.OCR
{
  public partial class OcrStatus : AngularDialog
  {
    protected override void OnLoad(EventArgs e)
    {
      try
      {
        base.OnLoad(e);
        var dialogData = new Dictionary<string, object>();

        WAConfiguration conf = WAConfigHelper.GetConfiguration();

        // Show a message that OCR is not enabled
        if (!conf.DistributedComputingClusterSettings.Enabled)
        {
          dialogData["hasErrors"] = true;
          dialogData["errorMessage"] = StringTable.GetString("ERROR_DCC_NOT_ENABLED");
        }
        else
        {
          WebAccessSession session = WebAccessSession.GetSessionObject(this.Page.Session);
          // The same timeout drives both the job query and the displayed timespan, so the list and
          // its label agree: a setting of 90 becomes TimeSpan.FromMinutes(90) for the label and 90
          // for the query.
          int statusTimeoutInMinutes = conf.DistributedComputingClusterSettings.StatusTimeoutInMinutes;

          try
          {
            List<OcrJobData> ocrJobData = DCCIntegrationService.GetOcrJobData(session, statusTimeoutInMinutes);
            // The list is converted to an array before storing, so the dialog data holds its own
            // copy of the jobs.
            dialogData["ocrJobData"] = ocrJobData.ToArray();
            dialogData["statusTimespan"] = DateTimeUtil.PrettyPrintTimeSpan(TimeSpan.FromMinutes(statusTimeoutInMinutes));
          }
          catch (Exception ex)
          {
            ex = ErrorHandler.Standardize(ex);

            // If the server throws an invalid connection error we want to show the login dialog
            if (ErrorHandler.IsInvalidConnectionError(ex))
              throw ex;

            // If the server throws an exception parsing the job data, show an error message
            dialogData["hasErrors"] = true;
            dialogData["errorMessage"] = StringTable.GetString("ERROR_LOADING_DCC_JOB_DATA");
          }
        }

        this.Master.TitleKey = "OCR_JOB_STATUS";
        this.Master.DialogData = dialogData;
      }
      catch (Exception ex)
      {
        // The invalid connection error rethrown in the inner catch also passes through here, so it
        // is logged before it propagates.
        Logger.LogImportantException(ex);
        throw;
      }
    }

    public AngularMasterDialog Master { get { return (AngularMasterDialog)this.Page.Master; } }
  }
}
