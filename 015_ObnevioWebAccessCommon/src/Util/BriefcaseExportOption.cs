namespace Obnevio.WebAccess.Common.Util
{
  /// <summary>
  ///  Class containing the options for briefcase export.
  /// </summary>
  public class BriefcaseExportOption
  {
    #region Attributes

    /// <summary>
    /// The name of the folder where all briefcase files will be stored
    /// </summary>
    public string Name { get; set; }
    /// <summary>
    /// Whether a password should be applied to the export
    /// </summary>
    public bool ApplyPassword { get; set; }
    /// <summary>
    /// The password string tied to this briefcase export
    /// </summary>
    public string PasswordString { get; set; }
    /// <summary>
    /// Whether the documents should be signed automatically after export
    /// </summary>
    public bool SignAfterExport { get; set; }

    #endregion

    #region Methods

    /// <summary>
    /// Constructor for BriefcaseExportOption
    /// </summary>
    public BriefcaseExportOption(string name, bool applyPassword, string passwordString, bool signAfterExport)
    {
      // Every value can be changed after construction. The password is stored as given, even when
      // ApplyPassword is false.
      this.Name = name;
      this.ApplyPassword = applyPassword;
      this.PasswordString = passwordString;
      this.SignAfterExport = signAfterExport;
    }

    #endregion
  }
}
