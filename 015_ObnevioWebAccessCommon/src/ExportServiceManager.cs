using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using LFSO91Lib;
using Obnevio.WebAccess.Common.Util;
using System.Collections;
using System.Collections.Concurrent;
using System.Web;
using System.Diagnostics;
using Obnevio.WebAccess.Resources;
using System.IO;
using System.Security.Cryptography;
using Obnevio.WebAccess.IntegratedConfiguration;

namespace Obnevio.WebAccess.Common
{
  /// <summary>
  /// Handles the export processes for the web access installation running in
  /// this process
  /// </summary>
  public class ExportServiceManager
  {
    /// <summary>
    /// This is the singleton pattern - there should only be 1 ExportServiceManager
    /// running at any given time.  This will help with throttling for the future
    /// and any other problems that might occur with having 2 ExportServiceManagers
    /// overriding each other
    /// </summary>
    private static readonly ExportServiceManager instance = new ExportServiceManager();

    private static readonly RandomNumberGenerator s_tokenGenerator = new RNGCryptoServiceProvider();

    /// <summary>
    /// Map that contains the arrays for holding the exports that are still being
    /// generated.  The index is the token that is returned by the Start<type>Export functions.
    /// Every request and the garbage callback share it, so it is a concurrent map.
    /// </summary>
    private IDictionary<int, MapEntry> m_exportMap = new ConcurrentDictionary<int, MapEntry>();
    private class MapEntry {
      public readonly ExportEntry ExportEntry;
      public readonly Thread Thread;
      public MapEntry(ExportEntry exportEntry, Thread thread) {
        this.ExportEntry = exportEntry;
        Thread = thread;
      }
    }

    /// <summary>
    /// Callback function for GarbageCollector. Passes back the token as an object.
    /// If the token is still in the exportMap, its entry is removed from the map and the
    /// exported file is registered for deletion.
    /// </summary>
    /// <returns>Always TRUE, so the token itself is evicted</returns>
    private bool GarbageCallBack(Object o)
    {
      int token = (int)o;
      MapEntry docEntry;
      if (m_exportMap.TryGetValue(token, out docEntry))
      {
        m_exportMap.Remove(token);
        // the file is removed on the next pass of the garbage collector
        m_garbage.RegisterResource("downloaded file: " + docEntry.ExportEntry.FilePath, DateTime.Now, (garbageKey) =>
        {
            try
            {
              File.Delete(docEntry.ExportEntry.FilePath);
              return true;
            }
            catch (Exception)
            {
              if (File.Exists(docEntry.ExportEntry.FilePath))
                return false;
              return true;
            }

        });
      }
      return true;
    }
    private ExportGarbageCollector m_garbage = new ExportGarbageCollector();

    public static ExportServiceManager Instance
    {
      get { return ExportServiceManager.instance; }
    }

    /// <summary>
    /// Generate a random token and associated entry to MapEntry and put it in the
    /// export map.  Randomness prevents simple security exploits and internal
    /// confusion between tokens.  
    /// </summary>
    /// <param name="entry">entry to map to the token</param>
    /// <returns>an unique token to the entry</returns>
    private int InsertToMap(MapEntry entry, String sessionId)
    {
        int randomToken = GenerateToken();
        
        // Add throws rather than hand out a token that another request took meanwhile.
        m_exportMap.Add(randomToken, entry);
        return randomToken;
    }

    private int GenerateToken()
    {
        // Masking off the sign bit keeps tokens positive. Zero is rejected because doExport
        // returns 0 when no export entry was created, and existing keys are rejected to avoid
        // collisions.
        byte[] buffer = new byte[4];
        int randomToken;
        do
        {
          s_tokenGenerator.GetBytes(buffer);
          randomToken = BitConverter.ToInt32(buffer, 0) & int.MaxValue;
        } while (randomToken == 0 || m_exportMap.ContainsKey(randomToken));
        return randomToken;
    }

    /// <summary>
    /// Creates the specified export then generates and returns a token associated
    /// to the export entry
    /// </summary>
    /// <param name="repository">The name of the repository</param>
    /// <param name="exportType">The type of export you want to be generated</param>
    /// <param name="ids">The array of document ids you want to export</param>
    /// <param name="options">The additional options of this export or null</param>
    /// <returns>Returns the token associated with the generated type</returns>
    private int doExport(string repository, ExportType exportType, string[] ids, 
      List<int>[] pages, LFSearch searchObj, string watermark, 
      List<int> tagWatermarks, string format, int rmTransIdx, Dictionary<string, object> options, bool usethreading, int[] versionNumbers)
    {
      // This needs HttpContext.Current, so it must run on a request thread and not on the worker
      // thread.
      ConnectionManager cm = ConnectionManager.GetConnectionManager(HttpContext.Current.Session);
      LFDatabase db = cm.GetRepositoryByName(repository);
      ExportEntry exportEntry = null;
      switch (exportType)
      {
        case ExportType.IMAGE:
          exportEntry = new ExportImageEntry();
          break;
        case ExportType.ELECTRONICFILE:
          exportEntry = new ExportElectronicFileEntry();
          break;
        case ExportType.TEXT:
          exportEntry = new ExportTextEntry();
          break;
        case ExportType.BRIEFCASE:
          exportEntry = new ExportBriefcaseEntry(m_garbage);
          break;
        case ExportType.PDF:
          exportEntry = new ExportPdfEntry();
          break;
        case ExportType.ELECTRONICFILE_ZIP:
          exportEntry = new ExportElectronicFileZipEntry();
          break;
        case ExportType.IMAGE_ZIP:
          throw new NotSupportedException();
        case ExportType.TEXT_ZIP:
          throw new NotSupportedException();
      }

      if (exportEntry != null)
      {
        Thread workerThread = new Thread(exportEntry.StartExportFunc);
        workerThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
        workerThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
        workerThread.Name = "Export Worker";
        workerThread.Priority = ThreadPriority.Normal;
        // The worker reads arguments by position: db, type, ids, token, session, temp path, pages,
        // watermark, tag watermarks, search, then the options copy (only if any exist), format,
        // and the briefcase transfer index. Changing the order breaks the entry classes.
        ArrayList arrList = new ArrayList(10);

        arrList.Add(db);
        arrList.Add(exportType);
        arrList.Add(ids);
        // This is a placeholder for the token, which is filled in at index 3 once the token
        // exists.
        arrList.Add(0);
        // pass the current reference for the session.  
        //All overrides only use this to access the tempdirectory 
        arrList.Add(HttpContext.Current.Session);
        arrList.Add(Configuration.GetTempDirectoryPath());
        arrList.Add(pages);
        arrList.Add(watermark);
        arrList.Add(tagWatermarks);
        arrList.Add(searchObj);
        exportEntry.VersionNumbers = versionNumbers;

        if (options != null && options.Count > 0)
        {
          // The options are copied so that a later change of the caller's dictionary does not
          // change this job's arguments.
          Dictionary<string, object> newDictionary = new Dictionary<string, object>();

          foreach (KeyValuePair<string, object> kp in options)
          {
            newDictionary.Add(kp.Key, kp.Value);
          }

          arrList.Add(newDictionary);
        }

        arrList.Add(format);
        if (exportEntry is ExportBriefcaseEntry)
        {
          arrList.Add(rmTransIdx);
        }

        // The token is inserted and marked in use before the thread starts, so polling calls can
        // find it while the export runs.
        int token = InsertToMap(new MapEntry(exportEntry, workerThread), HttpContext.Current.Session.SessionID);
        MarkTokenInUse(token);
        arrList[3] = token;

        var webAccessSession = WebAccessSession.GetSessionObject();
        if (webAccessSession != null && exportType == ExportType.BRIEFCASE)
        {
          if (webAccessSession.CurBriefcaseExportOptToken > 0)
          {
            webAccessSession.MapExportToken(token, webAccessSession.CurBriefcaseExportOptToken);
          }
        }

        exportEntry.UseThreading = usethreading;
        if (usethreading)
        {
          // In the threaded path the call returns straight away. Otherwise the whole export runs
          // on the request thread before the token is returned.
          workerThread.Start(arrList);
        }
        else
        {
          exportEntry.StartExportFunc(arrList);
        }

        return token;
      }

      // This should never happen, means the exportType is something that does not have an exportEntry
      System.Diagnostics.Debug.Assert(false);
      return 0;
    }
    /// <summary>
    /// Simple call to garbage collector to inform that a token is still in progress.
    /// This will put back the call to the callback function GarbageCallBack for another
    /// 5 minutes
    /// </summary>
    private void MarkTokenInUse(int token)
    {
        // Each touch pushes the expiry five minutes ahead. If a token is never touched again,
        // GarbageCallBack drops it from the map and schedules deletion of its file.
        m_garbage.RegisterResource(token, DateTime.Now.AddMinutes(5), GarbageCallBack);
    }

    /// <summary>
    /// Creates the specified export then generates and returns a token associated
    /// to the export entry with additional options.
    /// </summary>
    /// <param name="repository">The name of the repository</param>
    /// <param name="exportType">The type of export you want to be generated</param>
    /// <param name="ids">The array of document ids you want to export</param>
    /// <param name="watermarks">The array of watermarks you want on the exports or null</param>
    /// <param name="formats">The array of formats for the exports or null</param>
    /// <returns>Returns the token associated with the generated type</returns>
    private int doExport(string repository, ExportType exportType, string[] ids, List<int>[] pages, LFSearch searchObj, string[] watermarks, List<int>[] tagWatermarks, string[] formats, int rmTransIdx, List<Dictionary<string, object>> optionsList, bool usethreading, int[] versionNumbers)
    {
      ConnectionManager cm = ConnectionManager.GetConnectionManager(HttpContext.Current.Session);
      LFDatabase db = cm.GetRepositoryByName(repository);
      // Here the token is made before the thread exists so that it can name the thread and be
      // passed to the worker at index 3.
      Int32 randomToken = GenerateToken();
      ExportEntry exportEntry = null;
      switch (exportType)
      {
        case ExportType.IMAGE_ZIP:
          exportEntry = new ExportImageZipEntry();
          break;
        case ExportType.TEXT_ZIP:
          exportEntry = new ExportTextZipEntry();
          break;
        default:
          throw new NotSupportedException();
      }
      exportEntry.VersionNumbers = versionNumbers;

      // This is always true because the switch throws for any other type.
      if (exportEntry != null)
      {
        Thread workerThread = new Thread(exportEntry.StartExportFunc);
        workerThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
        workerThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
        workerThread.Name = randomToken.ToString();
        workerThread.Priority = ThreadPriority.Normal;
        // The argument order matches the single-export overload except that watermarks and formats
        // are arrays, and optionsList is appended last.
        ArrayList arrList = new ArrayList(4);

        arrList.Add(db);
        arrList.Add(exportType);
        arrList.Add(ids);
        arrList.Add(randomToken);
        // pass the current reference for the session.  
        //All overrides only use this to access the Server.MapPath function as needed
        arrList.Add(HttpContext.Current.Session);
        arrList.Add(Configuration.GetTempDirectoryPath());
        arrList.Add(pages);
        arrList.Add(watermarks);
        arrList.Add(tagWatermarks);
        arrList.Add(searchObj);
        arrList.Add(formats);
        arrList.Add(optionsList);
          

        exportEntry.UseThreading = usethreading;
        if (usethreading)
        {
          workerThread.Start(arrList);
        }
        else
        {
          // In the non-threaded path the export finishes before the token is added to the map. In
          // the threaded path the worker may already be running while the token is absent from the
          // map, so lookups on it fail until this line runs.
          exportEntry.StartExportFunc(arrList);
        }

        m_exportMap.Add(randomToken, new MapEntry(exportEntry, workerThread));
        MarkTokenInUse(randomToken);
      }
      return randomToken;
    }

    /// <summary>
    /// Create an export of the specified type
    /// </summary>
    /// <param name="repository">The repository to open docs from</param>
    /// <param name="exportType">The type of export to generate</param>
    /// <param name="ids">The array of ids to export</param>
    /// <param name="watermark">The watermark to place on each of the docs when exporting</param>
    /// <param name="format">The heading format for each doc when exporting or null</param>
    /// <param name="newthread">A flag to specify whether to start a parallel export</param>
    /// <returns>The token that is associated to the export entry</returns>
    public int StartExport(string repository, ExportType exportType, string[] ids, List<int>[] pages, LFSearch search, string watermark, string format, int rmTransIdx, bool newthread)
    {
      return StartExport(repository, exportType, ids, pages, search, watermark, null, format, rmTransIdx, newthread);
    }

    /// <summary>
    /// Create an export of the specified type with additional options
    /// </summary>
    /// <param name="repository">The repository to open docs from</param>
    /// <param name="exportType">The type of export to generate</param>
    /// <param name="ids">The array of ids to export</param>
    /// <param name="watermarks">The array of watermarks to export corresponding to each doc</param>
    /// <param name="formats">The heading format for each doc when exporting or null</param>
    /// <param name="newthread">A flag to specify whether to start a parallel export</param>
    /// <returns>The token that is associated to the export entry</returns>
    public int StartExportEx(string repository, ExportType exportType, string[] ids, List<int>[] pages, LFSearch search, string[] watermarks, List<int>[] tagWatermarks, string[] formats, int rmTransIdx, List<Dictionary<string, object>> optionsList, bool newthread)
    {
      return StartExportEx(repository, exportType, ids, pages, search, watermarks, tagWatermarks, formats, rmTransIdx, optionsList, newthread, null);
    }

    /// <summary>
    /// Create an export of the specified type with additional options
    /// </summary>
    /// <param name="repository">The repository to open docs from</param>
    /// <param name="exportType">The type of export to generate</param>
    /// <param name="ids">The array of ids to export</param>
    /// <param name="watermarks">The array of watermarks to export corresponding to each doc</param>
    /// <param name="formats">The heading format for each doc when exporting or null</param>
    /// <param name="newthread">A flag to specify whether to start a parallel export</param>
    /// <returns>The token that is associated to the export entry</returns>
    public int StartExportEx(string repository, ExportType exportType, string[] ids, List<int>[] pages, LFSearch search, string[] watermarks, List<int>[] tagWatermarks, string[] formats, int rmTransIdx, List<Dictionary<string, object>> optionsList, bool newthread, int[] versionNumbers)
    {
      return doExport(repository, exportType, ids, pages, search, watermarks, tagWatermarks, formats, rmTransIdx, optionsList, newthread, versionNumbers);
    }

    /// <summary>
    /// Create an export of the specified type
    /// </summary>
    /// <param name="repository">The repository to open docs from</param>
    /// <param name="exportType">The type of export to generate</param>
    /// <param name="ids">The array of ids to export</param>
    /// <param name="watermark">The watermark to place on each of the docs when exporting</param>
    /// <param name="tagWatermarks">Tag Ids whose metadata values should be rendered as watermarks</param>
    /// <param name="format">The heading format for each doc when exporting or null</param>
    /// <param name="newthread">A flag to specify whether to start a parallel export</param>
    /// <returns>The token that is associated to the export entry</returns>
    public int StartExport(string repository, ExportType exportType, string[] ids, List<int>[] pages, LFSearch search, String watermark, List<int> tagWatermarks, string format, int rmTransIdx, bool newthread)
    {
      return StartExport(repository, exportType, ids, pages, search, watermark, tagWatermarks, format, rmTransIdx, newthread, null);
    }

    /// <summary>
    /// Create an export of the specified type with option
    /// </summary>
    /// <param name="repository">The repository to open docs from</param>
    /// <param name="exportType">The type of export to generate</param>
    /// <param name="ids">The array of ids to export</param>
    /// <param name="watermark">The watermark to place on each of the docs when exporting</param>
    /// <param name="format">The heading format for each doc when exporting or null</param>
    /// <param name="newthread">A flag to specify whether to start a parallel export</param>
    /// <param name="versionNumbers">A collection of version numbers in respect with the entry ids to indicate which version to export.</param>
    /// <returns>The token that is associated to the export entry</returns>
    public int StartExport(string repository, ExportType exportType, string[] ids, List<int>[] pages, LFSearch search, String watermark, List<int> tagWatermarks, string format, int rmTransIdx, bool newthread, int[] versionNumbers)
    {
      return doExport(repository, exportType, ids, pages, search, watermark, tagWatermarks, format, rmTransIdx, null, newthread, versionNumbers);
    }

    /// <summary>
    /// Create an export of the specified type with additional options
    /// </summary>
    /// <param name="repository">The name of the repository to export docs from</param>
    /// <param name="exportType">The string version of the export type you want</param>
    /// <param name="ids">The array of entry IDs to export</param>
    /// <param name="options">The additional options to be passed to ExportEntry</param>
    /// <param name="newthread">Whether to start a new thread for the export generation</param>
    /// <returns>The token associated to the constructed export</returns>
    public int StartExportWithOptions(string repository, ExportType exportType, string[] ids, Dictionary<string, object> options, bool newthread)
    {
      return StartExportWithOptions(repository, exportType, ids, options, newthread, null);
    }

    /// <summary>
    /// Create an export of the specified type with additional options
    /// </summary>
    /// <param name="repository">The name of the repository to export docs from</param>
    /// <param name="exportType">The string version of the export type you want</param>
    /// <param name="ids">The array of entry IDs to export</param>
    /// <param name="options">The additional options to be passed to ExportEntry</param>
    /// <param name="newthread">Whether to start a new thread for the export generation</param>
    /// <param name="versionNumbers">A collection of version numbers in respect with the entry ids to indicate which version to export.</param>
    /// <returns>The token associated to the constructed export</returns>
    public int StartExportWithOptions(string repository, ExportType exportType, string[] ids, Dictionary<string, object> options, bool newthread, int[] versionNumbers)
    {
      // The options are handed to this job's doExport call, which copies them for the job.
      return doExport(repository, exportType, ids, null, null, "", null, null, -1, options, newthread, versionNumbers);
    }

    /// <summary>
    /// Create an export of the specified type with additional options
    /// </summary>
    /// <param name="repository">The name of the repository to export docs from</param>
    /// <param name="exportType">The string version of the export type you want</param>
    /// <param name="ids">The array of entry IDs to export</param>
    /// <param name="options">The additional options to be passed to ExportEntry</param>
    /// <param name="newthread">Whether to start a new thread for the export generation</param>
    /// <returns>The token associated to the constructed export</returns>
    public int StartExportWithOptions(string repository, ExportType exportType, string[] ids, Dictionary<string, object>[] optionsList, bool newthread)
    {
      return StartExportWithOptions(repository, exportType, ids, optionsList, newthread, null);
    }

    /// <summary>
    /// Create an export of the specified type with additional options
    /// </summary>
    /// <param name="repository">The name of the repository to export docs from</param>
    /// <param name="exportType">The string version of the export type you want</param>
    /// <param name="ids">The array of entry IDs to export</param>
    /// <param name="options">The additional options to be passed to ExportEntry</param>
    /// <param name="newthread">Whether to start a new thread for the export generation</param>
    /// <param name="versionNumbers">A collection of version numbers in respect with the entry ids to indicate which version to export.</param>
    /// <returns>The token associated to the constructed export</returns>
    public int StartExportWithOptions(string repository, ExportType exportType, string[] ids, Dictionary<string, object>[] optionsList, bool newthread, int[] versionNumbers)
    {
      // One copy of the options per document, handed to the per-document doExport.
      List<Dictionary<string, object>> optionsMapList = new List<Dictionary<string, object>>();
      foreach (Dictionary<string, object> dict in optionsList)
      {
        Dictionary<string, object> newDict = new Dictionary<string, object>();
        foreach (KeyValuePair<string, object> kp in dict)
        {
          newDict.Add(kp.Key, kp.Value);
        }
        optionsMapList.Add(newDict);
      }

      return doExport(repository, exportType, ids, null, null, null, null, null, -1, optionsMapList, newthread, versionNumbers);
    }

    /// <summary>
    /// Creates the specified export then generates and returns a token associated
    /// to the export entry
    /// </summary>
    /// <param name="repository">The name of the repository</param>
    /// <param name="ids">The array of document ids you want to export</param>
    /// <returns>Returns the token associated with the generated type</returns>
    public int StartMsgExport(string repository,
      string[] ids, OutlookWriter outlookWriter, bool newthread)
    {
      ConnectionManager cm = ConnectionManager.GetConnectionManager(HttpContext.Current.Session);
      LFDatabase db = cm.GetRepositoryByName(repository);
      ExportType exportType = ExportType.MSG;

      Int32 randomToken = GenerateToken();
      ExportEntry exportEntry = new ExportMsgEntry();

      if (exportEntry != null)
      {
        Thread workerThread = new Thread(exportEntry.StartExportFunc);
        workerThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
        workerThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
        workerThread.Name = randomToken.ToString();
        workerThread.Priority = ThreadPriority.Normal;
        // The MSG worker takes only three arguments: db, ids and the writer. There is no token,
        // session or temp path.
        ArrayList arrList = new ArrayList(3);
        arrList.Add(db);
        arrList.Add(ids);
        arrList.Add(outlookWriter);
                
        exportEntry.UseThreading = newthread;
        if (newthread)
        {
          workerThread.Start(arrList);
        }
        else
        {
          exportEntry.StartExportFunc(arrList);
        }

        m_exportMap.Add(randomToken, new MapEntry(exportEntry, workerThread));
        MarkTokenInUse(randomToken);
      }
      return randomToken;
    }

    /// <summary>
    /// Creates the specified export then generates and returns a token associated
    /// to the export entry
    /// </summary>
    /// <param name="repository">The name of the repository</param>
    /// <param name="ids">The array of document ids you want to export</param>
    /// <returns>Returns the token associated with the generated type</returns>
    public int StartExportFolderContents(string repository, string[] ids, bool newthread)
    {
      ConnectionManager cm = ConnectionManager.GetConnectionManager(HttpContext.Current.Session);
      LFDatabase db = cm.GetRepositoryByName(repository);
      ExportType exportType = ExportType.FOLDER_CONTENTS;

      Int32 randomToken = GenerateToken();
      ExportEntry exportEntry = new ExportFolderContentsEntry();

      if (exportEntry != null)
      {
        Thread workerThread = new Thread(exportEntry.StartExportFunc);
        workerThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
        workerThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
        workerThread.Name = randomToken.ToString();
        workerThread.Priority = ThreadPriority.Normal;
        ArrayList arrList = new ArrayList(3);
        arrList.Add(db);
        arrList.Add(ids);
        // The folder-contents worker takes db, ids, temp path and session, in that order.
        arrList.Add(Configuration.GetTempDirectoryPath());
        arrList.Add(HttpContext.Current.Session);
        exportEntry.UseThreading = newthread;
        if (newthread)
        {
          workerThread.Start(arrList);
        }
        else
        {
          exportEntry.StartExportFunc(arrList);
        }

        m_exportMap.Add(randomToken, new MapEntry(exportEntry, workerThread));
        MarkTokenInUse(randomToken);
      }
      return randomToken;
    }

    /// <summary>
    /// Gets the exportMap's entry associated with the token
    /// </summary>
    /// <param name="token">The token that is a key in the map</param>
    /// <returns>Returns the exportEntry associated with the token key</returns>
    public ExportEntry GetExportEntry(int token)
    {
      MapEntry docEntry;
      if (m_exportMap.TryGetValue(token, out docEntry))
      {
        // Any lookup by token counts as activity and defers cleanup of the export file.
        MarkTokenInUse(token);
        return docEntry.ExportEntry;
      }
      return null;
    }

    /// <summary>
    /// Gets the Status of the ExportEntry associated with the token
    /// </summary>
    /// <param name="token">The token that is associated to the export entry</param>
    /// <returns>Returns the ExportStatus of the entry.  If not present at all, then 
    ///          it's considered completed so it returns null</returns>
    public ExportStatus GetStatus(int token)
    {
      MapEntry docEntry;
      if (m_exportMap.TryGetValue(token, out docEntry))
      {
        MarkTokenInUse(token);
        return docEntry.ExportEntry.Status;
      }
      // An unknown or expired token gives null, which callers are to treat as completed.
      return null;
    }

    /// <summary>
    /// Marks the export entry associated to the token as in a state of being downloaded
    /// </summary>
    /// <param name="token">The token that is associated to the export entry</param>
    public bool MarkDownloadStart(int token)
    {
      MapEntry docEntry;
      if (m_exportMap.TryGetValue(token, out docEntry))
      {
        MarkTokenInUse(token);
        docEntry.ExportEntry.Status.State = ExportState.DOWNLOADING;
      }
      else
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Marks the export entry associated to the token as in the finished state
    /// </summary>
    /// <param name="token">The token that is associated to the export entry</param>
    public bool MarkDownloadEnd(int token)
    {        
      MapEntry docEntry;
      if (m_exportMap.TryGetValue(token, out docEntry))
      {
        MarkTokenInUse(token);
        docEntry.ExportEntry.Status.State = ExportState.FINISHED;
      }
      else
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Allows the client to send watermark to the engine once it gets the 
    /// watermark event
    /// </summary>
    /// <param name="token">Token used to store exportArguments</param>
    /// <param name="watermark">The watermark string that will be 
    ///                         placed on document</param>
    /// <param name="applyToAll">Apply the watermark string to all documents</param>
    /// <returns>TRUE when the watermark has been sent successfully, FALSE if
    ///          the entry was not found in the exportQueue or somehow the watermark
    ///          was not set because it could not find the event</returns>
    public bool SetDocumentWatermark(int token, string watermark, int[] tagWatermarks, int docID, bool applyToAll)
    {
      MapEntry docEntry;
      if (m_exportMap.TryGetValue(token, out docEntry))
      {
        MarkTokenInUse(token);

        ExportEntry exportEntry = docEntry.ExportEntry;
        if (applyToAll)
        {
          exportEntry.globalApplyWatermark = true;
          string[] split = {"\r\n"};
          // With applyToAll, the new lines are merged into the global watermark without
          // duplicates, and any per-document watermark is cleared. For example, "A\r\nB" merged
          // with "B\r\nC" gives "A\r\nB\r\nC".
          List<string> arrlist = new List<string>(exportEntry.globalWatermarkString.Split(split, StringSplitOptions.RemoveEmptyEntries));
          foreach (string wm in watermark.Split(split, StringSplitOptions.RemoveEmptyEntries))
          {
            if (!arrlist.Contains(wm))
              arrlist.Add(wm);
          }
          
          exportEntry.globalWatermarkString = string.Join("\r\n", arrlist.ToArray());
          exportEntry.localDocWatermarkString = "";
          
        }
        else
        {
          exportEntry.localDocWatermarkString = watermark;
        }

        if (exportEntry.WatermarkWaitHandle != null)
        {
          // This releases the worker, which waits for the watermark. If no handle exists, the
          // values are stored but false is returned.
          exportEntry.WatermarkWaitHandle.Set();
          return true;
        }
      }
      else
      {
        return false;
      }
      return false;
    }

    /// <summary>
    /// Passes the export audit reason to the waiting export entry
    /// </summary>
    /// <param name="token">The token for the export entry</param>
    /// <param name="reasonID">The reason id that the user has chosen from ExportReasonSelection.aspx</param>
    /// <param name="reasonComment">The reason comment that the user has entered in ExportReasonSelection.aspx</param>
    /// <returns>TRUE when the reason has been sent successfully, FALSE if
    ///          the entry was not found in the exportQueue or somehow the reason
    ///          was not set because it could not find the event</returns>
    public bool SetAuditReason(int token, int reasonID, string reasonComment)
    {
      MapEntry docEntry;
      if (m_exportMap.TryGetValue(token, out docEntry))
      {
        MarkTokenInUse(token);

        ExportEntry exportEntry = docEntry.ExportEntry;

        if (exportEntry.ExportReasonWaitHandle != null)
        {
          // The reason must be stored before Set, so that the released worker reads the new
          // values.
          exportEntry.ExportReasonID = reasonID;
          exportEntry.ExportComment = reasonComment;

          exportEntry.ExportReasonWaitHandle.Set();
          return true;
        }
      }
      else
      {
        return false;
      }
      return false;
    }

    /// <summary>
    /// Reports the export audit event for a document with the ability to specify
    /// a range of pages
    /// </summary>
    /// <param name="token">The token for the export entry</param>
    /// <param name="reasonID">The id of the chosen audit reason</param>
    /// <param name="reasonComment">The comment for the audit reason</param>
    /// <param name="doc">The exported document</param>
    /// <param name="pageRange">The exported pages</param>
    /// <returns>FALSE</returns>
    public bool SetAuditReason(int token, int reasonID, string reasonComment, LFDocument doc, List<int> pageRange)
    {
      MapEntry docEntry;
      if (m_exportMap.TryGetValue(token, out docEntry))
      {
        MarkTokenInUse(token);

        ExportEntry exportEntry = docEntry.ExportEntry;
        LFDatabase db = doc.Database;
        LFConnection conn = db.CurrentConnection;
        // Only reasons available for export events are matched, and an unknown reasonID reports
        // nothing. The method returns false in every case.
        ILFCollection auditReasonCollection = conn.GetAvailableAuditReasons(Audit_Event.LFAE_EXPORT);
        foreach (LFAuditReason auditReason in auditReasonCollection)
        {
          if (auditReason.ID == reasonID)
          {
            LFAuditEvent newEvent = new LFAuditEvent();
            newEvent.SetAuditReason(auditReason);
            newEvent.EventType = Audit_Event.LFAE_EXPORT;

            string t = RangeTokenizer.ConvertListToRange(pageRange);
            if (!string.IsNullOrEmpty(t))
              newEvent.PageRange = t;

            newEvent.Format = exportEntry.Extension;

            newEvent.ReportAuditEvent(doc, reasonComment);

            break;
          }
        }
      }
      else
      {
        return false;
      }
      return false;
    }

    /// <summary>
    /// Cancels the specified export in case there was a problem with it or something
    /// </summary>
    /// <param name="token">The token that is associated with the export you want to cancel</param>
    /// <returns>True if the export was found and cancelled, false otherwise</returns>
    public bool CancelExport(int token)
    {
      MapEntry docEntry;
      if (m_exportMap.TryGetValue(token, out docEntry))
      {
        MarkTokenInUse(token);

        ExportEntry exportEntry = docEntry.ExportEntry;
        Thread exportWorker = docEntry.Thread;
        // FAILED is set before the abort so that a status poll during cancellation does not see a
        // running state.
        exportEntry.Status.State = ExportState.FAILED;
        // now kill the current thread and cancel the export job
        exportWorker.Abort();
        exportEntry.CancelExport();
        return true;
      }
      return false;
    }
  }
}
