/*
 * Prepares the dialog that offers the Office integration installer. Failures while looking up the
 * installer path or size become an error message for the page instead of an exception. The update
 * flag picks the prompt and title, and the action picks an optional export message. An edit URL is
 * computed only when an edit action exists for the file extension. The error and edit URL go to
 * the master page before the base load runs.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;

using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using Web.Util;
using System.Linq;

namespace Obnevio.WebAccess.Dialogs.OfficePlugin
{
  public partial class Publish : AngularDialog
  {
    /// <summary>
    /// Comes straight from the action query value; CheckOut and CheckIn choose their own export
    /// messages, and any other value gets the export message.
    /// </summary>
    public string action; // CheckIn, CheckOut, Export
    protected HtmlAnchor DownloadButton;
    private string m_downloadMessage;
    private string m_exportMessage;

    /// <summary>
    /// Data packets for the Angular page
    /// </summary>
    [Serializable]
    private class DialogData
    {
      public string errorMessage = "";
      public string officeEditUrl = string.Empty;
    }

    protected override void OnLoad(EventArgs e)
    {
      try
      {
        bool isUpdate = StringUtil.GetBooleanValue(Request["update"], false);
        action = Request["action"];

        string installSize = "";
        string errorMessage = "";
        string downloadPath = "";
        try
        {
          downloadPath = PluginUtil.GetPluginInstallPath(Server, Plugin.OfficePlugin);
          long size = PluginUtil.GetPluginInstallSize(Server, Plugin.OfficePlugin);
          // A size of -1 leaves installSize empty, so the install prompt is formatted without a
          // size.
          if (size != -1)
            installSize = Utils.ConvertBytesToString(size);
        }
        catch (Exception ex)
        {
          if (ex is System.IO.FileNotFoundException)
          {
            // downloadPath holds whatever GetPluginInstallPath returned before the failure; its
            // last backslash-separated segment becomes the file name, so a path ending in
            // \Plugins\setup.exe yields setup.exe.
            string installerFileName = downloadPath.Split('\\').Last();
            errorMessage = string.Format(StringTable.GetString("COULD_NOT_FIND_FILE_FORMATTER"),
              installerFileName);
          }
          else
            errorMessage = ex.Message;
          Logger.LogCriticalException(ex);
        }

        // Assigned even after a failed lookup, in which case the link gets whatever path was
        // obtained.
        DownloadButton.HRef = downloadPath;

        if (isUpdate)
        {
          m_downloadMessage = StringTable.GetString("OFFICE_INTEGRATION_UPGRADE_PROMPT");
          this.Master.TitleKey = "OFFICE_INTEGRATION_PUBLISH_UPGRADE_TITLE";
        }
        else
        {
          m_downloadMessage = string.Format(StringTable.GetString("OFFICE_INTEGRATION_DOWNLOAD_PROMPT"), installSize);
          this.Master.TitleKey = "OFFICE_INTEGRATION_INSTALL_TITLE";
        }

        if (StringUtil.GetBooleanValue(Request["showExportLink"], false))
        {
          if (action == "CheckOut")
            m_exportMessage = StringTable.GetString("OFFICE_INTEGRATION_INSTALL_JUST_CHECKOUT");
          else if (action == "CheckIn")
            m_exportMessage = StringTable.GetString("OFFICE_INTEGRATION_INSTALL_JUST_CHECKIN");
          else
            m_exportMessage = StringTable.GetString("OFFICE_INTEGRATION_INSTALL_JUST_EXPORT");
        }

        var repoName = Request["r"];
        // int.Parse throws on a missing or non-numeric id, and the outer catch logs and rethrows
        // that exception.
        var entryId = int.Parse(Request["id"]);
        var extension = Request["ext"];
        // The host edit URL is built only when WopiHelper returns a non-empty edit action URL for
        // the extension; otherwise the dialog receives an empty string.
        var officeEditUrl = string.IsNullOrEmpty(Common.Wopi.WopiHelper.GetActionUrl(extension, Obnevio.Integration.Wopi.WopiAction.Edit)) ? string.Empty : Common.Wopi.WopiHelper.GetHostEditUrl(this.Context, repoName, entryId, extension);

        this.Master.DialogData = new DialogData { errorMessage = errorMessage, officeEditUrl = officeEditUrl };

        // The base load runs last here, after the master page already has its title and data.
        base.OnLoad(e);
      }
      catch (Exception ex)
      {
        Logger.LogImportantException(ex);
        throw;
      }
    }

    protected string DownloadMessage { get { return m_downloadMessage; } }
    protected string ExportMessage { get { return m_exportMessage; } }

    public AngularMasterDialog Master { get { return (AngularMasterDialog)this.Page.Master; } }
  }
}
