/*
 * Prepares the signing plugin download dialog. It records the install path, turns a missing
 * installer into a formatted error message, and formats the download prompt with the install size
 * when that size is known. The path and any error go to the master page. Failures while checking
 * the file or its size become the error message instead of stopping the page.
 */
using System;
using System.Web.UI;

using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using Web.Util;

namespace Obnevio.WebAccess.Dialogs.Signing
{
  public partial class Publish : AngularDialog
  {
    /// <summary>
    /// Set on each load from the plugin install path, before any file checks.
    /// </summary>
    protected string installLocation;
    protected string downloadMessage = "";

    [Serializable]
    private class DialogData
    {
      public DialogData(string _installLocation)
      {
        installLocation = _installLocation;
      }

      public string installLocation;
      /// <summary>
      /// Filled from the string table each time a packet is constructed.
      /// </summary>
      public string downloadTitle = StringTable.GetString("SIGN_DOWNLOAD_TITLE");
      public string errorMessage = "";
    }

    protected override void OnLoad(System.EventArgs e)
    {
      try
      {
        base.OnLoad(e);
        string errorMessage = "";
        string installSizeString = "";

        installLocation = PluginUtil.GetPluginInstallPath(Server, Plugin.Signing);
        try
        {
          if (!PluginUtil.CheckIfPluginInstallFileExists(Server, Plugin.Signing))
          {
            string installerFileName = PluginUtil.GetPluginInstallerName(Plugin.Signing);
            errorMessage = string.Format(StringTable.GetString("COULD_NOT_FIND_FILE_FORMATTER"), installerFileName);
          }
          // The size is still looked up after a failed file check, and a size of -1 leaves the
          // size text in the prompt empty.
          long installSize = PluginUtil.GetPluginInstallSize(Server, Plugin.Signing);
          if (installSize != -1)
            installSizeString = Utils.ConvertBytesToString(installSize);
        }
        catch (Exception ex)
        {
          errorMessage = ex.Message;
          Logger.LogCriticalException(ex);
        }

        downloadMessage = string.Format(StringTable.GetString("CLICK_TO_DOWNLOAD_SIGNING_FORMATTER"), installSizeString);
        this.Master.DialogData = new DialogData(installLocation) { errorMessage = errorMessage };
        this.Master.TitleKey = "SIGNING_PUBLISH_TITLE";
      }
      catch (Exception ex)
      {
        Logger.LogImportantException(ex);
        throw;
      }
    }

    protected string DownloadMessage { get { return downloadMessage; } }

    public AngularMasterDialog Master { get { return (AngularMasterDialog)this.Page.Master; } }
  }
}
