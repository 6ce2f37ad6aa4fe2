/*
 * Preselects the printable listing layout from the user's PrintListingOptionsStyle setting for the
 * repository named by the r query value. The layout goes to the master page with the title key.
 */
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.UtilControls;
using System;
using System.Collections.Generic;

namespace Obnevio.WebAccess.Dialogs.Pickers
{
  public partial class PrintableListingTypePicker : AngularDialog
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
        string settingvalue = currentRepo.SettingsCache.GetUserSettings(currentRepo, true)["[Settings]PrintListingOptionsStyle"];
        // Only the setting value "1" selects list; every other value selects table.
        var listingType = settingvalue == "1" ? "list" : "table";
        dialogData["listingType"] = listingType;
        this.Master.TitleKey = "PRINT_LISTING_OPTIONS";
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
