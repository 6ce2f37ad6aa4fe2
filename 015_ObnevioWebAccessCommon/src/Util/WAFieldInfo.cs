/*
 * Holds a field's name, ID and field type as read-only values.
 */
using System;

namespace Obnevio.WebAccess.Common.Util
{
  public class WAFieldInfo
  {
    public readonly int ID;
    public readonly string Name;
    public readonly LFSO91Lib.Field_Type Type;

    /// <summary>
    /// Internal, so only code in this assembly can create instances.
    /// </summary>
    internal WAFieldInfo(string name, int id, LFSO91Lib.Field_Type type)
    {
      this.ID = id;
      this.Name = name;
      this.Type = type;
    }
  }
}
