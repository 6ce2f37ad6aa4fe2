/*
 * Bundles a document ID and a modification time with three integer-keyed tables: one mapping IDs
 * to strings and two mapping IDs to lists of IDs. The constructor keeps the given dictionaries by
 * reference rather than copying them.
 */
using System;
using System.Collections.Generic;

namespace Obnevio.WebAccess.Common.Util
{
  /// <summary>
  ///  Class for the signature target cache.
  /// </summary>
  public class SignatureTargetCacheObj
  {
    public int docID;
    public DateTime lastModifyTime;
    public Dictionary<int, string> idSubject_Table;
    public Dictionary<int, List<int>> countersigned_Table;
    public Dictionary<int, List<int>> whosigned_Table;

    public SignatureTargetCacheObj(int _docID, DateTime _lastModifyTime, Dictionary<int, string> _idSubject_Table, Dictionary<int, List<int>> _countersigned_Table, Dictionary<int, List<int>> _whosigned_Table)
    {
      docID = _docID;
      lastModifyTime = _lastModifyTime;
      idSubject_Table = _idSubject_Table;
      countersigned_Table = _countersigned_Table;
      whosigned_Table = _whosigned_Table;
    }
  }
}
