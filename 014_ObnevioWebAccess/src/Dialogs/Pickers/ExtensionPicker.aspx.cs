/*
 * Supplies the extension picker with every extension the repository named by the r query value
 * reports, plus a "." entry appended at the end, and sets the picker title.
 */
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.WebAccess.Dialogs.Pickers
{
  public partial class ExtensionPicker : AngularDialog
  {
    protected override void OnLoad(EventArgs e)
    {
      try
      {
        var dialogData = new Dictionary<string, object>();
        var repoName = Request["r"];

        List<string> extensionList = Obnevio.RepositoryAccess.Repository.GetAllExtensions(ConnectionManager.GetConnectionManager(Context.Session).GetRepositoryByName(repoName, false).Session).ToList();
        // The "." entry is added after the repository's extensions even when that list is empty,
        // so the picker has at least one item.
        extensionList.Add(".");
        dialogData["extensions"] = extensionList;
        
        this.Master.TitleKey = "SELECT_EXTENSIONS";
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
