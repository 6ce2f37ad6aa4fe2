/*
 * Lists every cutoff instruction of the logged-in repository for the picker, reduced to id and
 * name pairs, and sets the title key.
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
  public partial class RmCutoffInstructionPicker : AngularDialog
  {
    /// <summary>
    /// Carries only the id and name of each instruction into the dialog data.
    /// </summary>
    public struct InstructionStruct
    {
      public int id;
      public string name;
    }

    protected override void OnLoad(EventArgs e)
    {
      try
      {
        var dialogData = new Dictionary<string, object>();
        // The session comes from the logged-in repository, not from an r query value as in the
        // location and schedule pickers.
        using (CutoffCriterionInfoReader cir = CutoffCriterion.EnumAll(WASession.ConnectionManager.GetLoggedInRepository().Session))
        {
          // The projection is materialized before the reader is closed.
          dialogData["instructions"] = cir.Select((ICutoffCriterionInfo ci) => new InstructionStruct { id = ci.Id, name = ci.Name }).ToList();
        }
        this.Master.TitleKey = "SELECT_CUTOFF_INSTRUCTIONS";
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
