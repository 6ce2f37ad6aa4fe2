/*
 * Lists the possible signers for the digital signature picker. It reads the logged-in repository's
 * certificate store and takes each certificate's simple name. The names are sorted, trimmed and
 * de-duplicated, then sent to the master page.
 */
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UtilControls;
using Obnevio.WebAccess.Common.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace Obnevio.WebAccess.Dialogs.Pickers
{
  public partial class DigSigsSignerPicker : AngularDialog
  {
    protected override void OnLoad(EventArgs e)
    {
      try
      {
        var dialogData = new Dictionary<string, object>();
        var repo = WebAccessSession.GetSessionObject(this.Page.Session).ConnectionManager.GetLoggedInRepository();

        var certInfoList = GetSortedSignerList(repo);
        dialogData["signers"] = certInfoList;
        
        this.Master.TitleKey = "SELECT_SIGNERS";
        this.Master.DialogData = dialogData;

        base.OnLoad(e);
      }
      catch (Exception ex)
      {
        Logger.LogImportantException(ex);
        throw;
      }
    }

    /// <summary>
    /// Returns one entry per distinct trimmed simple name; a store with no certificates yields an
    /// empty list.
    /// </summary>
    private static List<string> GetSortedSignerList(WARepository repo)
    {
      var certInfoList = new List<string>();

      LfCertificateStore certStore = new LfCertificateStore(repo.Session);
      var certCol = certStore.GetAllCertificates();
      
      foreach (LfX509Certificate cert in certCol)
      {
        certInfoList.Add(cert.Certificate.GetNameInfo(System.Security.Cryptography.X509Certificates.X509NameType.SimpleName, false));
      }

      certInfoList.Sort();
      // Trimming happens after sorting, so the final order follows the untrimmed names. Distinct
      // keeps the first occurrence of each trimmed name, so names that differ only in surrounding
      // spaces collapse to one entry.
      certInfoList = certInfoList.Select(x => x.Trim()).Distinct().ToList();

      return certInfoList;
    }

    public AngularMasterDialog Master { get { return (AngularMasterDialog)this.Page.Master; } }
  }
}
