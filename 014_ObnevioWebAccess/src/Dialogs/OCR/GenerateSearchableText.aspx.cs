/*
 * Sets up the dialog for generating searchable text. After the base load it gives the master page
 * a localized title and an empty data dictionary, and any failure is logged and rethrown.
 */
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UtilControls;
using Obnevio.WebAccess.Resources;
using System;
using System.Collections.Generic;

namespace Obnevio.WebAccess.Dialogs.OCR
{
  public partial class GenerateSearchableText : AngularDialog
  {
    public string RepositoryName;
    public string EntryIds;

    protected override void OnLoad(EventArgs e)
    {
      try
      {
        base.OnLoad(e);
        var dialogData = new Dictionary<string, object>();
        this.Master.TitleKey = StringTable.GetString("GENERATE_SEARCHABLE_TEXT");
        this.Master.DialogData = dialogData;
      }
      catch (Exception ex)
      {
        Logger.LogImportantException(ex);
        // A bare throw keeps the original stack trace after logging.
        throw;
      }
    }

    public AngularMasterDialog Master { get { return (AngularMasterDialog)this.Page.Master; } }
  }
}
