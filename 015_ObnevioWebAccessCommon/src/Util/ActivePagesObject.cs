/*
 * Pairs a set of document pages with a string ID, a flag for whether the pages came from open
 * documents, and a check time.
 */
using System;

namespace Obnevio.WebAccess.Common.Util
{
  public class ActivePagesObject
  {
    public LFSO91Lib.LFDocumentPages ActivePages;
    public bool ActivePagesFromOpenDocs;
    public string ActivePagesID;
    /// <summary>
    /// The DateTime.MinValue initializer is always overwritten, because the only constructor
    /// assigns this field.
    /// </summary>
    public DateTime ActivePagesChecked = DateTime.MinValue;

    public ActivePagesObject(LFSO91Lib.LFDocumentPages activePages, bool activePagesFromOpenDocs, string activePagesID, DateTime activePagesChecked)
    {
      ActivePages = activePages;
      ActivePagesFromOpenDocs = activePagesFromOpenDocs;
      ActivePagesID = activePagesID;
      ActivePagesChecked = activePagesChecked;
    }
  }
}
