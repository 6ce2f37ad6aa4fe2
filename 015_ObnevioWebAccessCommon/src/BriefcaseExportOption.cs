/*
 * Stores the export options for a briefcase in the repository's web storage under a fresh token,
 * so later requests only need to carry the token. CreateInstance writes the options under
 * "BriefcaseExportOptions/" plus the token and returns the token, and LookupByOptionsToken reads
 * them back. Delete goes through a separate "BriefcaseExportOptionsToken/" cell, which maps an
 * export token to the options token, and then clears both cells.
 */
namespace Obnevio.WebAccess.Common
{
  using System;
  using Obnevio.WebAccess;

  [Serializable]
  public class BriefcaseExportOption
  {
    #region public properties
    public string Name { get; set; }
    public bool ApplyPassword { get; set; }
    public string PasswordString { get; set; }
    public bool SignAfterExport { get; set; }
    public bool RecurseFolders { get; set; }
    public bool PreserveStructure { get; set; }
    #endregion

    #region public static methods
    public static Common.Util.Token CreateInstance(WARepository repo, string name, bool applyPassword, string passwordString, bool signAfterExport, bool recurseFolders, bool preserveStructure)
    {
      Util.Token exportToken = Util.Token.NewToken();
      repo.WebStorage.GetStorage<BriefcaseExportOption>("BriefcaseExportOptions/" + exportToken).Write(new BriefcaseExportOption(name, applyPassword, passwordString, signAfterExport, recurseFolders, preserveStructure));
      return exportToken;
    }
    #endregion

    #region private constructor
    /// <summary>
    /// The constructor is private, so in the code here instances come only from CreateInstance,
    /// which stores each one at once.
    /// </summary>
    private BriefcaseExportOption(string name, bool applyPassword, string passwordString, bool signAfterExport, bool recurseFolders, bool preserveStructure)
    {
      Name = name;
      ApplyPassword = applyPassword;
      PasswordString = passwordString;
      SignAfterExport = signAfterExport;
      RecurseFolders = recurseFolders;
      PreserveStructure = preserveStructure;
    }
    #endregion

    #region public static methods
    public static BriefcaseExportOption LookupByOptionsToken(WARepository repo, Util.Token optionsToken)
    {
      // A null repository or a null token returns null without touching storage.
      if (optionsToken == null || repo == null) { return null; }
      else { return repo.WebStorage.GetStorage<BriefcaseExportOption>("BriefcaseExportOptions/" + optionsToken).Read(); }
    }

    public static void Delete(WARepository repo, Util.Token exportToken)
    {
      WebStorage.IStateServer webStorage = repo.WebStorage;
      WebStorage.IStorageCell<string> storageStringFactory;
      storageStringFactory = webStorage.GetStorage<string>(@"BriefcaseExportOptionsToken/" + exportToken);
      string briefcaseExportOptionsToken = storageStringFactory.Read();
      // Writing null clears the token mapping; the options token read just before is still used to
      // clear the options cell.
      storageStringFactory.Write(null);

      webStorage.SetStorage<BriefcaseExportOption>(@"BriefcaseExportOptions/" + briefcaseExportOptionsToken, null);
    }
    #endregion
  }
}
