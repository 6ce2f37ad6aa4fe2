/*
 * Exposes a web method that stores a maximum folder count for the folder tree in the cached
 * session info of the caller's ASP.NET session. It persists the value with Save and rethrows any
 * failure as a standardized exception.
 */
using System;
using Common = Obnevio.WebAccess.Common;
using Util = Obnevio.WebAccess.Common.Util;
using Contracts.WebAccess;

namespace WebAccessServices.HttpHandlers
{
  /// <summary>
  /// Handles the folder tree view settings of the listings.
  /// </summary>
  public class ListingsServiceW : BaseWAIHttpHandler, System.Web.SessionState.IReadOnlySessionState, System.Web.SessionState.IRequiresSessionState, IListingsServiceW
  {
        [WAWebMethod]
        public bool FTC_SetMaxFolder(int maxFolderSize)
    {
      Common.CallTracer.GetCallTracer().TraceMethod(null);
      try
      {
        // The session info is looked up by the current ASP.NET session ID.
        Util.WebAccessSessionInfo wasinfo = Util.WebAccessSessionInfo.GetCachedSessionInfo(context.Session.SessionID, false);
        wasinfo.TreeMaxFolders = maxFolderSize;
        wasinfo.Save();
        // Success is reported as true; a failure throws from the catch below instead of returning
        // false.
        return true;
      }
      catch (Exception e)
      {
        throw Util.ErrorHandler.Standardize(e);
      }
    }
  } // class ListingsServiceW
}
