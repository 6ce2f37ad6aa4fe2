/*
 * Preselects the export delimiter in the delimiter picker. The choice comes from the user's
 * ListExportDelimiter setting in the repository named by the r query value, and it goes to the
 * master page along with the title key.
 */
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.UtilControls;
using System;
using System.Collections.Generic;

namespace Obnevio.WebAccess.Dialogs.Pickers
{
  public partial class DelimiterPicker : AngularDialog
  {
    protected Localizer Localizer1;
    protected Localizer Localizer2;

    protected override void OnLoad(EventArgs e)
    {
      try
      {
        var dialogData = new Dictionary<string, object>();
        var repoName = Request["r"];
        WARepository currentRepo = ConnectionManager.GetConnectionManager(Context.Session).GetRepositoryByName(repoName, false);
        string settingvalue = currentRepo.SettingsCache.GetUserSettings(currentRepo, true)["[Settings]ListExportDelimiter"];
        // Only the exact setting value "9" maps to tab; any other string value maps to comma.
        string delimiter = settingvalue == "9" ? "tab" : "comma";
        dialogData["delimiter"] = delimiter;
        this.Master.TitleKey = "CHOOSE_DELIMITER";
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
