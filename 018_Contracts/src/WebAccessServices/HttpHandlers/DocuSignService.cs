/*
 * Exposes DocuSign operations to web clients for a named repository: checking licensing and
 * API-user validity, listing templates and the address book, recording audit reasons, and sending
 * documents for signature. Sending is asynchronous. SendDocuSignEnvelope starts a background
 * thread and returns a token, and the thread records a DocuSignTaskStatus under that token in the
 * repository's DSSendStatus map. The client then polls CheckDSSendStatus until the task is no
 * longer in progress. Each outgoing document is read as its electronic file or exported to PDF,
 * and is tagged with its entry's UUID. Most public methods pass failures through
 * ErrorHandler.Standardize, while IsDSAPIUserValid and AllowDocuSign log errors and return false.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Web;
using System.Web.Script.Serialization;
using Amazon.DynamoDBv2;
using Contracts;
using Contracts.WebAccess;
using DocusignIntegration;
using DocusignIntegration.DocuSignAPI;
using Obnevio.DocumentServices;
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Audit;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.WebStorage;
using Web.Util.Cloud;

namespace WebAccessServices.HttpHandlers
{
  public class DocuSignService : BaseWAIHttpHandler, System.Web.SessionState.IReadOnlySessionState, IDocuSignService
  {
    [WAWebMethod]
    public Dictionary<string, object> GetDSTemplateInfoById(string repoName, string templateID)
    {
      CallTracer.GetCallTracer().TraceMethod(callerName: "GetDSTemplateInfoById");

      try
      {
        WARepository repo;
        repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
        // Licensing is checked before any DocuSign call, and a failure inside the check itself
        // counts as unlicensed.
        if (!AllowDocuSign(repo))
        {
          throw new Exception("Not licensed for DocuSign integration");
        }

        return DocuSignIntegrationUtil.GetDSTemplateInfoById(repo.DocuSignProxy, templateID);
      }
      catch (Exception e)
      {
        throw ErrorHandler.Standardize(e);
      }
    }

    [WAWebMethod]
    public string SendDocuSignEnvelope(string repoName, int[] ids, string templateID, string subj, string text, Role[] roles)
    {
      CallTracer.GetCallTracer().TraceMethod(callerName: "SendDocuSignEnvelope");
      try
      {
        WARepository repo;
        repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
        if (!AllowDocuSign(repo))
        {
          throw new Exception("Not licensed for DocuSign integration.");
        }

        // A template ID of "-1" is rejected, so only template-based sends proceed.
        if (templateID == "-1")
        {
          throw new Exception("Free form signing not available in this version of Web Access");
        }

        DSProxy docuSignProxy = repo.DocuSignProxy;

        // Get user settings.
        WAUserSettings userSettingsObj = repo.SettingsCache.GetUserSettings(repo, true);
        // Returns as soon as the worker thread starts; the caller passes the returned token to
        // CheckDSSendStatus to learn the outcome.
        return SendDocuSignByTemplate(repoName, ids, templateID, subj, text, roles, WASession, repo, docuSignProxy, userSettingsObj);
      }
      catch (Exception e)
      {
        throw ErrorHandler.Standardize(e);
      }
    }

    [WAWebMethod]
    public DocuSignTaskStatus CheckDSSendStatus(string repoName, string token)
    {
      CallTracer.GetCallTracer().TraceMethod(callerName: "CheckDSSendStatus");
      try
      {
        WARepository repo;
        repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
        DocuSignTaskStatus ts = null;
        // An unknown token throws below, including one already removed by an earlier poll that saw
        // the task finished, so a finished status can be read only once.
        if (repo.DSSendStatus.ContainsKey(token))
        {
          ts = repo.DSSendStatus[token];
          if (!ts.InProgress)
          {
            repo.DSSendStatus.Remove(token); //Remove the token once the task is done so that we don't leak memory from the cache.
          }
        }
        else
        {
          throw new Exception("Unable to look up status of DocuSign send task.");
        }
        // populate the results
        if (ts.Failed)
        {
          Exception exc = ts.GetException();
          if (exc != null)
          {
            if (!String.IsNullOrEmpty(exc.Message))
            {
              throw new Exception(exc.Message);
            }
            throw exc;
          }
        }

        return ts;
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Checks the repository and account against the DynamoDB table whose name comes from the
    /// DocuSignTableName app setting.
    /// </summary>
    private bool HasValidCloudApiUser(string repoName, string acsAccountID)
    {
      IAmazonDynamoDB dyClient = WebStorageUtil.GetDynamoDBClient(WebStorageUtil.GetDynamoDBConfigSettings());
      string dsAPIUTable = System.Configuration.ConfigurationManager.AppSettings["DocuSignTableName"];
      return DSProxyInfo.DSHasValidAPIUserCloud(repoName, acsAccountID, dyClient, dsAPIUTable);
    }

    /// <summary>
    /// Check if the repo's service account has a valid apiUser that we can use for send.
    /// </summary>
    [WAWebMethod]
    public bool IsDSAPIUserValid(string repoName)
    {
      CallTracer.GetCallTracer().TraceMethod(callerName: "IsDSAPIUserValid");
      // Never throws: any error, including missing account claims in cloud mode, is logged and
      // reported as false.
      bool hasDSApiUser;
      try
      {
        // On premises the check needs only the repository name; in cloud mode it also needs the
        // account ID from the caller's claims.
        if (OperationMode.Mode != Mode.Cloud)
          hasDSApiUser = DSProxyInfo.DSHasValidAPIUserOnPremises(repoName);
        else
        {
          string acsAccountId = ClaimsReader.GetCurrentClaims().AccountId;
          if (string.IsNullOrEmpty(acsAccountId))
            throw new Exception(Obnevio.WebAccess.Resources.StringTable.GetString("SERVICE_UNAVAILABLE_NO_CLAIMS"));
          hasDSApiUser = HasValidCloudApiUser(repoName, acsAccountId);
        }
      }
      catch (Exception ex)
      {
        Logger.LogImportantException(ex);
        hasDSApiUser = false;
      }

      return hasDSApiUser;
    }

    /// <summary>
    /// Sets the audit reason for all given entry ids.
    /// </summary>
    /// <param name="ids">The entry ids to set the audit reason for.</param>
    /// <param name="reasonID">The audit reason ID.</param>
    /// <param name="reasonComment">The audit reason comment.</param>
    [WAWebMethod]
    public void SetAuditReason(string repoName, int[] ids, int reasonID, string reasonComment)
    {
      CallTracer.GetCallTracer().TraceMethod(callerName: "SetAuditReason");
      try
      {
        WARepository repo = ConnectionManager.GetConnectionManager(context.Session).GetRepositoryByName(repoName, false);

        // Each id gets its own audit event. If an id fails to open, the loop stops, and events for
        // earlier ids have already been reported.
        foreach (int id in ids)
        {
          DocumentInfo entry = (DocumentInfo)repo.OpenEntries.GetEntry(id, OpenOption.Default, ShortcutOption.FollowShortcut);

          AuditEvent auditEvent = new AuditEvent(AuditEventType.GetRelatedResources, repo.Session);
          auditEvent.AuditReasonId = reasonID;
          auditEvent.Comment = reasonComment;

          auditEvent.ReportAuditEvent(entry);
        }
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Packages the request into a DocuSignTask and runs DoDocuSignTask on a new thread. The token
    /// is a random file name with its dot removed, giving 11 characters, and identifies the task in
    /// DSSendStatus.
    /// </summary>
    static string SendDocuSignByTemplate(String repoName, Int32[] ids, String templateID, String subj, String text, Role[] roles, WebAccessSession WASession, WARepository repo, DSProxy docuSignProxy, WAUserSettings userSettingsObj)
    {
      string token = Path.GetRandomFileName().Replace(".", "");

      DocuSignTask task = new DocuSignTask(repoName, ids, templateID, subj, text, roles, WASession, repo, docuSignProxy, userSettingsObj, token);

      Thread dsThread = new Thread(new ParameterizedThreadStart(DoDocuSignTask));
      // The worker copies the request's culture and UI culture so formatting and localized
      // messages match the caller. As a background thread it does not keep the process alive, and
      // it runs below normal priority.
      dsThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
      dsThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
      dsThread.Name = "Import thread for token:" + token;
      dsThread.IsBackground = true;
      dsThread.Priority = ThreadPriority.BelowNormal;
      dsThread.Start(task);

      return token;
    }

    public DocuSignData GetDocuSignData(string repoName)
    {
      CallTracer.GetCallTracer().TraceMethod(callerName: "GetDocuSignData");
      try
      {
        WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
        DSProxy docuSignProxy = repo.DocuSignProxy;
        DocuSignData data = new DocuSignData();

        EnvelopeTemplateDefinition[] templates = docuSignProxy.GetDocuSignTemplates();

        // Templates are ordered by name with string.CompareTo, which compares using the current
        // culture.
        Array.Sort(templates, delegate (EnvelopeTemplateDefinition a, EnvelopeTemplateDefinition b)
        {
          return a.Name.CompareTo(b.Name);
        });

        data.EnvelopeDefs = templates;

        // Get repo settings.
        // Get audit settings information.
        if (repo.GetAuditReasons(AuditEventType.GetRelatedResources).Count() > 0) // Only check audit settings if audits can exist
        {
          data.AuditOnSuccess = repo.SessionAdapter.SuccessAuditMask.HasFlag(AuditClasses.Cat3AuditSpecial);
          data.AuditOnFailure = repo.SessionAdapter.FailureAuditMask.HasFlag(AuditClasses.Cat3AuditSpecial);
        }
        else
        {
          data.AuditOnSuccess = data.AuditOnFailure = false;
        }

        return data;
      }
      catch (Exception exc)
      {
        throw ErrorHandler.Standardize(exc);
      }
    }

    /// <summary>
    /// Runs on the worker thread. It first stores the status under the token so polls can find it,
    /// then collects document data in the order of the ids and sends the envelope. When the send
    /// reports success, it remembers the template as the user's last choice.
    /// </summary>
    private static void DoDocuSignTask(object task)
    {
      DocuSignTask dsTask = (DocuSignTask)task;
      DocuSignTaskStatus ts = new DocuSignTaskStatus();
      string token = dsTask.m_token;

      try
      {
        ts.Token = token;
        dsTask.m_repo.DSSendStatus[token] = ts;

        List<DocumentData> docDataArray = new List<DocumentData>();
        for (int i = 0; i < dsTask.m_ids.Length; i++)
        {
          int id = dsTask.m_ids[i];
          DocumentInfo doc = (DocumentInfo)dsTask.m_repo.OpenEntries.GetEntry(id, OpenOption.Default, ShortcutOption.FollowShortcut);
          // The index is 1-based: the first document is tagged LFGUID0001 and the 26th LFGUID001A.
          docDataArray.Add(GetDocumentData(doc, i + 1));
        }

        if (dsTask.m_docuSignProxy.SendDocuSignEnvelopeByTemplate(dsTask.m_repoName, docDataArray, dsTask.m_templateID, dsTask.m_subj, dsTask.m_text, dsTask.m_roles))
        {
          RememberLastSelectedTemplate(dsTask.m_templateID, dsTask.m_settingsobj);
        }

        ts.Success = true;
      }
      catch (Exception exc)
      {
        ts.Failed = true;
        Logger.LogImportantException(exc);
        // Only the message is kept, wrapped in a new exception, for CheckDSSendStatus to rethrow.
        ts.SetException(new Exception(exc.Message));
      }
      finally
      {
        // InProgress is cleared in finally on both success and failure, which lets the next
        // CheckDSSendStatus poll return the status and drop the token.
        ts.InProgress = false;
        dsTask.m_repo.DSSendStatus[token] = ts;
      }
    }

    private static void RememberLastSelectedTemplate(String templateID, WAUserSettings userSettingsObj)
    {
      userSettingsObj.LastDSTemplateSelected = templateID;
    }

    [WAWebMethod]
    public Dictionary<string, object> GetAddressBook()
    {
      try
      {
        Dictionary<string, object> d = new Dictionary<string, object>();

        // Uses the session's logged-in repository rather than a repository named by the caller.
        AddressBookItem[] items = WebAccessSession.GetSessionObject(context.Session).ConnectionManager.GetLoggedInRepository().DocuSignProxy.GetAddressBook();

        // A null address book is treated as empty, so the result always has a usersList entry.
        if (items == null)
        {
          items = new AddressBookItem[] { };
        }
        List<DSUser> addressBook = new List<DSUser>();

        foreach (AddressBookItem item in items)
        {
          addressBook.Add(new DSUser(item.AddressBookID, item.UserName, item.Email));
        }

        d["usersList"] = addressBook;
        return d;
      }
      catch (Exception exc)
      {
        throw ErrorHandler.Standardize(exc);
      }
    }

    [WAWebMethod]
    public void CacheLastDocuSignError(string dsError)
    {
      CallTracer.GetCallTracer().TraceMethod(callerName: "CacheLastDocuSignError");
      try
      {
        WebAccessSession waSession = WebAccessSession.GetSessionObject(context.Session);
        DSProxy dsProxy = waSession.ConnectionManager.GetLoggedInRepository().DocuSignProxy;

        // The message is kept on the DocuSign proxy of the session's logged-in repository,
        // overwriting any earlier one.
        dsProxy.DocuSignErrorMsg = dsError;
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Chooses the payload by content: the stored electronic file with its own extension, else all
    /// pages exported as a PDF with annotations, else an empty byte array with an empty extension.
    /// When includeGUID is set, a custom field named LFGUID followed by the index as four hex
    /// digits holds the entry's UUID.
    /// </summary>
    private static DocumentData GetDocumentData(DocumentInfo doc, int indexValue, bool includeGUID = true)
    {
      string extension = "";
      Byte[] docData;
      if (doc.ElecDocumentSize > 0)
      {
        extension = doc.Extension;

        string mimeTypeDummy;
        using (ObnevioReadStream input = (ObnevioReadStream)doc.ReadEdoc(out mimeTypeDummy))
        using (MemoryStream memoryStream = new MemoryStream())
        {
          input.CopyTo(memoryStream);
          docData = memoryStream.ToArray();
        }
      }
      else if (doc.PageCount > 0)
      {
        extension = "pdf";
        DocumentExporter docExporter = new DocumentExporter();
        docExporter.IncludeAnnotations = true;
        PdfExportOptions pdfExportOptions = PdfExportOptions.None;

        using (MemoryStream ms = new MemoryStream())
        {
          docExporter.ExportPdf(doc, doc.AllPages, pdfExportOptions, ms);
          docData = ms.ToArray();
        }
      }
      else
      {
        docData = new byte[] { };
      }

      Dictionary<string, string> customFields = new Dictionary<string, string>();
      if (includeGUID)
      {
        string guidTag = "LFGUID" + indexValue.ToString("X4");
        string guid = doc.Uuid.ToString();
        customFields[guidTag] = guid;
      }

      return new DocumentData(docData, extension)
      {
        CustomFields = customFields,
      };
    }

    /// <summary>
    /// Returns true only when the login info for this repository has the DocuSign flag set. A null
    /// repository, a missing entry (the dictionary indexer throws), or any other error yields
    /// false, and errors are logged.
    /// </summary>
    private bool AllowDocuSign(WARepository repo)
    {
      try
      {
        if (repo != null)
        {
          List<WARepository> repoList = new List<WARepository>();
          repoList.Add(repo);
          Dictionary<string, LoginInfo> loginInfoObjs = ConnectionData.GetLoginInfo(repoList);
          if (loginInfoObjs != null && loginInfoObjs[repo.Name] != null)
          {
            if (loginInfoObjs[repo.Name].DocuSign)
            {
              return true;
            }
          }
        }
      }
      catch (Exception exc)
      {
        Logger.LogImportantException(exc);
      }
      return false;
    }
  }
}
