/*
 * Serves each WOPI files request for a host: it parses the file id, checks the proof key and then
 * the access token, and dispatches to the file, lock, update or user-info APIs. Subclasses supply
 * the id, whether the contents endpoint was hit, logging, token checks and the WopiUtilBase that
 * carries repository services. PostRequest runs after every request that gets past both checks,
 * even when processing throws. Failures map to status codes: 501 for unrecognized ids or
 * operations, 500 for a bad proof key or unexpected errors, 401 for a rejected token and 404 for
 * certain repository errors.
 */
using Obnevio.RepositoryAccess;
using System;
using System.Configuration;
using System.Diagnostics;
using System.Reflection;
using System.Web;
using System.Web.SessionState;

namespace Obnevio.Integration.Wopi
{
  /// <summary>
  /// IReadOnlySessionState makes ASP.NET give this handler read-only session state.
  /// </summary>
  public abstract class WopiFilesHttpHandlerBase : IHttpHandler, IReadOnlySessionState
  {
    public abstract bool IsReusable
    {
      get;
    }

    public abstract string FileId
    {
      get;
    }

    /// <summary>
    /// True when the request targets the file contents; it turns a GET into GetFile instead of
    /// CheckFileInfo and lets PUT through.
    /// </summary>
    public abstract bool HasContents
    {
      get;
    }

    public abstract IWopiLogger Logger
    {
      get;
    }

    static private string s_assemblyVersion;

    /// <summary>
    /// Reads the file version once and caches it in the static field; if that version is null or
    /// empty it is read again on each call.
    /// </summary>
    static private string GetAssemblyVersion()
    {
      if (string.IsNullOrEmpty(s_assemblyVersion))
      {
        FileVersionInfo info = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
        s_assemblyVersion = info.FileVersion;
      }

      return s_assemblyVersion;
    }

    /// <summary>
    /// Builds the scheme and authority the proof is checked against. With no CloudUrlPattern it
    /// uses the request URL directly, not the referrer fallback in WopiUrl; with a pattern it takes
    /// the repository-specific base from WopiUrl.
    /// </summary>
    static private string GetRequestBaseUrl(HttpRequest request, string repository)
    {
      if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["CloudUrlPattern"]))
      {
        Uri uri = request.Url;
        return string.Format("{0}://{1}", uri.Scheme, uri.Authority);
      }

      return WopiUrl.GetWopiServerBaseUrl(request, repository);
    }

    public void ProcessRequest(HttpContext context)
    {
      HttpRequest request = context.Request;
      HttpResponse response = context.Response;
      HttpSessionState session = context.Session;

      WopiLogger logger = new WopiLogger(Logger);

      try
      {
        // Returning here still runs the outer finally, so the log shows an end message without a
        // start.
        if (!response.IsClientConnected) 
          return;

        logger.LogMessage(request, "WopiHandler: start");

        response.Headers["X-WOPI-ServerVersion"] = GetAssemblyVersion();
        response.Headers["X-WOPI-MachineName"] = System.Environment.MachineName;

        string accessToken = request.QueryString["access_token"];

        string repository;
        int docId;
        int version;
        string fileToken = null;

        WopiFileIdExtractor fileIdExtractor = FileIdExtractor;
        // If only the read-write shape matches, docId keeps the -1 set by the failed first attempt
        // and fileToken is filled in.
        if (!fileIdExtractor.TryExtractWopiUniqueFileId(context, FileId, out repository, out docId, out version))
        {
          if (!fileIdExtractor.TryExtractWopiUniqueFileId(context, FileId, out repository, out fileToken))
          {
            // invalid request
            WopiResponseHandler.GenerateNotImplementedResponse(context);
            return;
          }
        }

        // A missing or non-numeric timestamp header makes long.Parse throw, and the outer catch
        // then answers 500.
        long timeStamp = long.Parse(request.Headers["X-WOPI-TimeStamp"]);
        string proof = request.Headers["X-WOPI-Proof"];
        string proofOld = request.Headers["X-WOPI-ProofOld"];

        string wopiServerBaseUrl = GetRequestBaseUrl(request, repository);
        // RawUrl carries the path and query, so the proof covers the full URL including the access
        // token.
        string url = string.Format("{0}{1}", wopiServerBaseUrl, request.RawUrl);
        if (!WopiProofKeysHelper.Validate(context, logger, accessToken, timeStamp, url, proof, proofOld))
        {
          logger.LogMessage(request, "WopiHandler: invalid proof key");

          response.StatusCode = 500;
          return;
        }
        else
        {
          logger.LogMessage(request, "WopiHandler: valid proof key");
        }

        if (!ValidateAccessToken(repository, accessToken))
        {
          logger.LogMessage(request, "WopiHandler: invalid access token");

          WopiResponseHandler.GenerateUnauthorizedResponse(context);
          return;
        }
        else
        {
          logger.LogMessage(request, "WopiHandler: valid access token");
        }

        // From here on PostRequest runs whatever happens, including when GetWopiUtil throws.
        try
        {
          WopiUtilBase wopiUtil = GetWopiUtil(repository, accessToken);

          // Only read-only ids can arrive with a positive docId; "r_repo_0_1" parses with docId 0
          // and a null fileToken, so it falls through to the unsupported-id 500.
          if (docId > 0)
          {
            // CheckFileInfo / GetFile / PutFile / PutRelativeFile / GetUserInfo / PutUserInfo

            if (string.Equals(request.RequestType, "GET", StringComparison.OrdinalIgnoreCase))
            {
              WopiFileOperation op = HasContents ? WopiFileOperation.GetFile : WopiFileOperation.CheckFileInfo;
              WopiFileApi.Process(context, wopiUtil, docId, version, op);
            }
            else
            {
              string operationType = request.Headers["X-WOPI-Override"];
              logger.LogMessage(request, string.Format("WopiHandler: {0}", operationType));

              switch (operationType)
              {
                case "LOCK":
                case "GET_LOCK":
                case "REFRESH_LOCK":
                case "UNLOCK":
                  // The header text is parsed directly as a WopiLockOperation member name, so
                  // these four case labels must match the enum names.
                  WopiLockApi.Process(context, wopiUtil, docId, (WopiLockOperation)Enum.Parse(typeof(WopiLockOperation), operationType));
                  break;
                case "PUT":
                  if (HasContents)
                    WopiUpdateApi.Process(context, wopiUtil, docId, WopiUpdateOperation.PUT);
                  else
                    response.StatusCode = 501;
                  break;
                case "PUT_RELATIVE":
                  WopiUpdateApi.Process(context, wopiUtil, docId, WopiUpdateOperation.PUT_RELATIVE);
                  break;
                case "PUT_USER_INFO":
                  WopiUserInfoApi.PutUserInfo(context, wopiUtil);
                  break;
                // A missing X-WOPI-Override header gives a null switch value and lands here as
                // well.
                default:
                  response.StatusCode = 501;
                  break;
              }
            }
          }
          else if (!string.IsNullOrEmpty(fileToken))
          {
            // Read-write ids support only GET; any other verb gets 501.
            if (string.Equals(request.RequestType, "GET", StringComparison.OrdinalIgnoreCase))
            {
              WopiFileOperation op = HasContents ? WopiFileOperation.GetFile : WopiFileOperation.CheckFileInfo;
              WopiFileApi.Process(context, wopiUtil, fileToken, op);
            }
            else
            {
              response.StatusCode = 501;
            }
          }
          else
          {
            logger.LogMessage(request, string.Format("WopiHandler: unsupported file Id: {0}", FileId));
            response.StatusCode = 500;
            return;
          }
        }
        finally
        {
          PostRequest(repository, accessToken);
        }
      }
      catch (Exception ex)
      {
        try
        {
          // The exception message goes into the body before the status code is chosen.
          response.Write(ex.Message);

          if (ex is ObnevioRepositoryException)
          {
            ObnevioRepositoryException lex = (ObnevioRepositoryException)ex;
            if (lex.ErrorCode == 9001 || lex.ErrorCode == 9013)
            {
              // not found
              WopiResponseHandler.GenerateNotFoundResponse(context);
              return;
            }
          }
          response.StatusCode = 500;
        }
        catch { }
        finally
        {
          // Logging still runs if writing the response threw, because the empty catch above
          // swallows that second failure.
          logger.LogException(ex);
        }
      }
      finally
      {
        logger.LogMessage(request, "WopiHandler: end");
      }
    }

    /// <summary>
    /// Virtual so a subclass can supply another parser; a new instance is created on each read, so
    /// ProcessRequest reads it once into a local.
    /// </summary>
    public virtual WopiFileIdExtractor FileIdExtractor
    {
      get
      {
        return new WopiFileIdExtractor();
      }
    }

    public abstract bool ValidateAccessToken(string repository, string accessToken);

    public abstract WopiUtilBase GetWopiUtil(string repository, string accessToken);

    public abstract void PostRequest(string repository, string accessToken);
  }
}
