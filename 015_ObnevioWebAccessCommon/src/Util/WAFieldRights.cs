namespace Obnevio.WebAccess.Common.Util
{
  /// <summary>
  /// Encapsulation of field rights for a given user field
  /// </summary>
  public class WAFieldRights
  {
    /// <summary>
    /// Whether the user can read this field
    /// </summary>
    public readonly bool CanRead;

    /// <summary>
    /// Whether the user can write on this field
    /// </summary>
    public readonly bool CanWrite;

    /// <summary>
    /// Whether the user can write once on this field
    /// </summary>
    public readonly bool CanWriteOnce;

    /// <summary>
    /// Constructor for WAFieldRights
    /// </summary>
    public WAFieldRights(bool canRead, bool canWrite, bool canWriteOnce)
    {
      // Rights are fixed at construction, since all three fields are readonly.
      this.CanRead = canRead;
      this.CanWrite = canWrite;
      this.CanWriteOnce = canWriteOnce;
    }
  }
}
