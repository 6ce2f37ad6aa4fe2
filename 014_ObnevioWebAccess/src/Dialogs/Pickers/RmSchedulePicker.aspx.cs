/*
 * Sends the retention schedule picker an id and name pair for each disposition schedule in the
 * repository named by the r query value, with a localized title.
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
  public partial class RmSchedulePicker : AngularDialog
  {
    /// <summary>
    /// Holds the id and name of one disposition schedule as sent to the picker.
    /// </summary>
    public struct RetentionScheduleStruct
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
        using (var dispositionScheduleReader = DispositionSchedule.EnumAll(
          (
            WASession.ConnectionManager.GetRepositoryByName(repoName, false)
          ).Session))
        {
          // ToList runs inside the using block, so every schedule is read before the reader is
          // disposed.
          dialogData["schedules"] = dispositionScheduleReader.Select((IDispositionScheduleInfo dsi) => { return new RetentionScheduleStruct { id = dsi.Id, name = dsi.Name }; }).ToList();
        }
        this.Master.TitleKey = Resources.StringTable.GetString("RETENTION_SCHEDULE");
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
