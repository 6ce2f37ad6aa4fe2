/*
 * Fills the location picker with id and name pairs for every location in the repository named by
 * the r query value. The picker is titled with the localized current location string.
 */
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess.Records;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Dialogs.Pickers
{
  public partial class RmLocationPicker : AngularDialog
  {
    public struct LocationStruct
    {
      public int id;
      public string name;
    }

    protected override void OnLoad(EventArgs e)
    {
      try
      {

        var dialogData = new Dictionary<string, object>();
        var repoName = Request["r"];
        // The reader is obtained before the using statement, and the using casts it to
        // IDisposable. If that cast yields null, the using block simply skips disposal.
        var locationReader = Location.EnumAll(WASession.ConnectionManager.GetRepositoryByName(repoName, false).Session);
        // Locations are sent as id and name pairs; the projection runs before the reader
        // is closed.
        using (locationReader as IDisposable)
        {
          dialogData["locations"] = locationReader.Select((ILocationInfo li) => { return new LocationStruct { id = li.Id, name = li.Name }; }).ToList();
        }
        this.Master.TitleKey = Resources.StringTable.GetString("CURRENT_LOCATION");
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
