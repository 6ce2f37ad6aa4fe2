/*
 * Sets the title key for the signing progress dialog after the base load, logging and rethrowing
 * any failure; it assigns no dialog data.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UtilControls;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Dialogs.Signing
{
  public partial class Running : AngularDialog
  {
    protected Localizer Localizer1;

    protected override void OnLoad(EventArgs e)
    {
      try
      {
        base.OnLoad(e);
        this.Master.TitleKey = "SIGNING_RUNNING_TITLE";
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
