/*
 * Lists every event in the logged-in repository for the event picker as id and name pairs, and
 * sets the title key.
 */
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Records;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.WebAccess.Dialogs.Pickers
{
  public partial class RmEventPicker : AngularDialog
  {
    /// <summary>
    /// Holds just the id and name sent to the picker for each event.
    /// </summary>
    public struct EventStruct
    {
      public int id;
      public string name;
    }

    protected override void OnLoad(EventArgs e)
    {
      try
      {
        var dialogData = new Dictionary<string, object>();
        // The connection comes from the logged-in repository of WASession, so no repository name
        // is read from the request.
        using (EventInfoReader eir = Event.EnumAll(WASession.ConnectionManager.GetLoggedInRepository().Session))
        {
          // The projection is materialized before the reader is disposed.
          dialogData["events"] = eir.Select((IEventInfo ei) => new EventStruct { id = ei.Id, name = ei.Name }).ToList();
        }
        this.Master.TitleKey = "SELECT_EVENTS";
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
