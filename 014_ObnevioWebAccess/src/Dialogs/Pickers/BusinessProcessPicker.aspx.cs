/*
 * Fills the business process picker. It fetches the processes of the repository named by the r
 * query value and sends only their names, as an array, to the master page with a localized title.
 */
using Contracts;
using Contracts.WebAccess;
using Obnevio.WebAccess.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.WebAccess.Dialogs.Pickers
{
  public partial class BusinessProcessPicker : AngularDialog
  {
    protected override void OnLoad(EventArgs e)
    {
      try
      {
        var dialogData = new Dictionary<string, object>();
        var repoName = Request["r"];
        // The three boolean flags are passed unchanged to GetProcessesHelper, which decides which
        // processes come back.
        var businessProcesses = WebAccessServices.HttpHandlers.BusinessProcessService.GetProcessesHelper(this.Context, repoName, true, false, true);
        var businessProcessesNames = businessProcesses.Select(bp => bp.Name).ToArray();
        dialogData["businessProcessNames"] = businessProcessesNames;
        this.Master.TitleKey = Obnevio.WebAccess.Resources.StringTable.GetString("BUSINESS_PROCESS_NAME");
        this.Master.DialogData = dialogData;

        base.OnLoad(e);
      }
      catch (Exception ex)
      {
        Logger.LogImportantException(ex);
        throw;
      }
    }

    public AngularMasterDialog Master { get { return (AngularMasterDialog)this.Page.Master; } }
  }
}
