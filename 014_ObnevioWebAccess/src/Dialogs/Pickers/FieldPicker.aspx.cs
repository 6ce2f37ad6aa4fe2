/*
 * Loads the basic field definitions for the repository named by the r query value through
 * MetadataService. It sends them under FieldsInfo to the field picker with a localized title.
 */
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.WebAccess.Dialogs.Pickers
{
  public partial class FieldPicker : AngularDialog
  {
    protected override void OnLoad(EventArgs e)
    {
      try
      {
        var dialogData = new Dictionary<string, object>();
        var repoName = Request["r"];

        var webacessSession = WebAccessSession.GetSessionObject(this.Page.Session);
        var waRepository = ConnectionManager.GetConnectionManager(Context.Session).GetRepositoryByName(repoName, false);

        // The helper receives the web access session and the repository name, and its result is
        // copied into a list before storing.
        var fieldsInfo = WebAccessServices.HttpHandlers.MetadataService.GetAllBasicFieldDefinitionsHelper(webacessSession, repoName).ToList();
        dialogData["FieldsInfo"] = fieldsInfo;
        
        this.Master.TitleKey = Resources.StringTable.GetString("FIELDS");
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
